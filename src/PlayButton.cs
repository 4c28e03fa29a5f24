/*
 * Wires the home play button to open the first guide panel in debug mode or on first run, and
 * otherwise to load the game scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// When play button on home panel click.
/// </summary>
public class PlayButton : MonoBehaviour
{
    /// <summary>
    /// Init.
    /// </summary>
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (GameManager.instance.debug)
            {
                Panel.Open("Guide1");
            }
            else if (EzPrefs.GetInt("Guide", 0, true) == 0)
            {
                // Setting the flag first means later clicks skip the guide.
                EzPrefs.SetInt("Guide", 1, true);
                Panel.Open("Guide1");
            }
            else
            {
                GameManager.instance.LoadScene("Game");
            }
        });
    }
}
