using UnityEngine;

/// <summary>
/// The daily quest overlay's ready mark shows once its timer's day has turned.
/// </summary>
public class DailyQuestCtr : MonoBehaviour
{
    public daysTimer timer;
    public GameObject readyMark;

    public static DailyQuestCtr instance;

    private void Awake()
    {
        instance = this;
    }

    public void UpdateBars()
    {
        readyMark.SetActive(timer.daysGone() >= 0);
    }
}
