/*
 * Runs the coin-mission checks in the menu. It adds coins to the three lifetime totals, refreshes
 * the mission bars, and moves each coin mission in state 3 to state 1 once its total is met. Start
 * passes 0, so coins already counted are checked when the menu opens.
 */
using UnityEngine;

public class MenuMissionsCtr : MonoBehaviour
{
	public static MenuMissionsCtr instance;

	private void Awake()
	{
		instance = this;
		CheckOpenCoinsQuest();
	}

	private void Start()
	{
		CheckEarnedCoins(0);
	}

	public void CheckOpenCoinsQuest()
	{
		// Zeroes "totalCoins" unless mission 2, 5 or 11 is in state 3.
		CheckMissions("totalCoins", 2, 5, 11);
	}

	public void CheckEarnedCoins(int newCoins)
	{
		int totalCoins1 = PlayerPrefs.GetInt("totalCoins1", 0);
		PlayerPrefs.SetInt("totalCoins1", totalCoins1 + newCoins);
		totalCoins1 += newCoins;
		int totalCoins2 = PlayerPrefs.GetInt("totalCoins2", 0);
		PlayerPrefs.SetInt("totalCoins2", totalCoins2 + newCoins);
		totalCoins2 += newCoins;
		int totalCoins3 = PlayerPrefs.GetInt("totalCoins3", 0);
		PlayerPrefs.SetInt("totalCoins3", totalCoins3 + newCoins);
		totalCoins3 += newCoins;
		CheckOpenCoinsQuest();
		MissionsCtr.instance.UpdateBars();
		if (totalCoins3 >= 2000)
		{
			EnableMission(11, "totalCoins3");
		}
		if (totalCoins2 >= 500)
		{
			EnableMission(5, "totalCoins2");
		}
		if (totalCoins1 >= 50)
		{
			EnableMission(2, "totalCoins1");
		}
	}

	private void EnableMission(int id, string key)
	{
		if (PlayerPrefs.GetInt(id + "mission", 0) == 3)
		{
			PlayerPrefs.SetInt(key, 0);
			PlayerPrefs.SetInt(id + "mission", 1);
			// Refreshes the bars again after a mission's state changes.
			MissionsCtr.instance.UpdateBars();
		}
	}

	private void CheckMissions(string key, params int[] ids)
	{
		foreach (int id in ids)
		{
			if (PlayerPrefs.GetInt(id + "mission", 0) == 3)
			{
				return;
			}
		}
		PlayerPrefs.SetInt(key, 0);
	}
}
