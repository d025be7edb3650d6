using UnityEngine;

/// <summary>
/// Shows its badge while the saved coins reach the cheapest upgrade's price.
/// </summary>
public class UpgradesReminderCtr : MonoBehaviour
{
    public GameObject reminder;

    public static UpgradesReminderCtr instance;

    private void Awake()
    {
        instance = this;
    }

    public void UpdateReminder()
    {
        reminder.SetActive(PlayerPrefs.GetInt("coins", 0) >= CrossSceneData.instance.minUpgradePrice);
    }

    public void Recheck()
    {
        UpdateReminder();
    }
}
