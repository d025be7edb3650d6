/*
 * Coordinates the mission bars in the missions panel. Start refreshes every bar and the star
 * counter, and bars call back into it to refresh all bars, recheck open states or record a watched
 * ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionsCtr : MonoBehaviour
{
    public Text starsText;
    public GameObject reminder;

    public MissionBar[] bars;

    public static MissionsCtr instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        UpdateBars();
        UpdateStarsText();
    }

    public void UpdateBars()
    {
        // The reminder is hidden first; any bar whose CheckForOpen finds an open mission shows it
        // again.
        reminder.SetActive(false);

        foreach(MissionBar b in bars)
        {
            b.UpdateBar();
        }
    }

    public void CheckOpenMissions()
    {
        foreach (MissionBar b in bars)
        {
            b.CheckForOpen();
        }
    }

    public void UpdateStarsText()
    {
        starsText.text = PlayerPrefs.GetInt("starsOpened", 0) + "/" + MissionsData.instance.description.Count;
    }
    public void AddAd()
    {
        foreach (MissionBar b in bars)
        {
            // Slots with missionID -1 are skipped, so only missions that are shown gain a watched
            // ad.
            if (b.missionID >= 0)
            {
                PlayerPrefs.SetInt(b.missionID + "adsWatched", PlayerPrefs.GetInt(b.missionID + "adsWatched", 0) + 1);
            }
        }
    }
}
