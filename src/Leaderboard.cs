using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The leaderboard in the game.
/// Update records at a fixed interval. 
/// </summary>
public class Leaderboard : MonoBehaviour
{
    /// <summary>
    /// Actors parent.
    /// The leaderboard will search actors from here.
    /// </summary>
    public Transform playerParent;
    /// <summary>
    /// The first record in leaderboard.
    /// All records come from it through instantiate.
    /// </summary>
    private Transform firstRecord;
    /// <summary>
    /// The update interval of leaderboard.
    /// </summary>
    public float updateInterval = 0.5f;
    /// <summary>
    /// Init.
    /// </summary>
    private void Start()
    {
        // The first child is the template and stays the top spot. It shows a rank image, while
        // clones show a rank number.
        firstRecord = transform.GetChild(0);
        firstRecord.Find("Rank/Image").gameObject.SetActive(true);
        firstRecord.Find("Rank/Text").gameObject.SetActive(false);
        StartCoroutine(UpdateRecords());
    }
    /// <summary>
    /// Update.
    /// </summary>
    private void Update()
    {

    }
    /// <summary>
    /// Update records at the update interval.
    /// </summary>
    private IEnumerator UpdateRecords()
    {
        // Runs until this object is disabled or destroyed. The interval is reread each pass.
        while (true)
        {
            /// Search actors.
            Actor[] actors = playerParent.GetComponentsInChildren<Actor>(true);
            /// Create records according to the number of actors.
            for (int i = transform.childCount; i < actors.Length; i++)
            {
                // Records are only added for the shortfall and are never destroyed. Surplus
                // records are hidden below instead.
                GameObject go = Instantiate(firstRecord.gameObject);
                go.transform.SetParent(transform, false);
                go.transform.Find("Rank/Image").gameObject.SetActive(false);
                go.transform.Find("Rank/Text").gameObject.SetActive(true);
            }
            /// Sort actors.
            Actor.SortByKills(actors);
            /// Update records.
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform record = transform.GetChild(i);
                if (i < actors.Length)
                {
                    Actor actor = actors[i];
                    // Rank is written back to the actor 0-based, while the display below is
                    // 1-based.
                    actor.rank = i;
                    record.gameObject.SetActive(true);
                    /// Update rank.
                    Text text = record.Find("Rank/Text").GetComponent<Text>();
                    text.text = (i + 1).ToString();
                    text.color = actor.color;
                    /// Update name.
                    Text name = record.Find("Name").GetComponent<Text>();
                    name.text = actor.nickname;
                    name.color = actor.color;
                    /// Update kills.
                    Text kills = record.Find("Kills").GetComponent<Text>();
                    kills.text = actor.kills.ToString();
                    kills.color = actor.color;
                    /// Highlight self.
                    Image image = record.GetComponent<Image>();
                    // Only the player's row gets a visible background at half alpha. Other rows
                    // get alpha 0.
                    image.color = actor.color.NewA(actor is Player ? 0.5f : 0);
                }
                else
                {
                    record.gameObject.SetActive(false);
                }
            }
            yield return new WaitForSeconds(updateInterval);
        }
    }
}
