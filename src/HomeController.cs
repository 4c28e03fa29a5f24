using UnityEngine;

/// <summary>
/// All home controller provide methods for buttons.
/// </summary>
public class HomeController : MonoBehaviour
{
    /// <summary>
    /// Init.
    /// </summary>
    private void Start()
    {
    }
    /// <summary>
    /// Check esc key.
    /// </summary>
    private void Update()
    {
        // On the home screen the back key quits the application.
        Panel.CheckBackButton(() =>
        {
            Application.Quit();
        });
    }
}
