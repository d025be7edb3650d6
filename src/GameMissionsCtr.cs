/*
 * Tracks kills of five mob kinds and lifetime coin totals against missions whose state is kept in
 * PlayerPrefs as "<id>mission". State 3 is the only state this code advances: when the threshold
 * is met, EnableMission sets the mission to 1 and zeroes its progress key. CheckMissions zeroes a
 * progress key whenever none of its missions is in state 3, so progress keeps only while one of
 * them is open. Kill counters load from and save to those same keys.
 */
using UnityEngine;

public class GameMissionsCtr : MonoBehaviour
{
	public int CaterpilsKilled;

	public string catersKey;

	public int SkeletonsKilled;

	public string skelsKey;

	public int SkelWarriorsKilled;

	public string skellWarrKey;

	public int BatsKilled;

	public string batKey;

	public int FatDragonsKilled;

	public string fatDragKey;

	public bool newMissionUnlocked;

	public static GameMissionsCtr instance;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// Missions are checked before the counters load, so a key reset here reads back as 0.
		UpdateMissions();
		GetData();
	}

	public void UpdateMissions()
	{
		// Each mob kind has three mission ids, met at 50, 100 and 200 kills in CheckKilledMobs.
		CheckMissions(catersKey, 0, 7, 13);
		CheckMissions(skelsKey, 1, 8, 14);
		CheckMissions(skellWarrKey, 3, 9, 15);
		CheckMissions(batKey, 4, 10, 16);
		CheckMissions(fatDragKey, 6, 12, 17);
		CheckMissions("totalCoins1", 2);
		CheckMissions("totalCoins2", 5);
		CheckMissions("totalCoins3", 11);
	}

	public void GetData()
	{
		CaterpilsKilled = PlayerPrefs.GetInt(catersKey, 0);
		SkeletonsKilled = PlayerPrefs.GetInt(skelsKey, 0);
		SkelWarriorsKilled = PlayerPrefs.GetInt(skellWarrKey, 0);
		BatsKilled = PlayerPrefs.GetInt(batKey, 0);
		FatDragonsKilled = PlayerPrefs.GetInt(fatDragKey, 0);
	}

	public void SaveData()
	{
		PlayerPrefs.SetInt(catersKey, CaterpilsKilled);
		PlayerPrefs.SetInt(skelsKey, SkeletonsKilled);
		PlayerPrefs.SetInt(skellWarrKey, SkelWarriorsKilled);
		PlayerPrefs.SetInt(batKey, BatsKilled);
		PlayerPrefs.SetInt(fatDragKey, FatDragonsKilled);
	}

	/// <summary>
	/// Levels 1 to 5 map to the five counters; any other level is ignored.
	/// </summary>
	public void AddMobToKills(int mobLvl)
	{
		switch (mobLvl)
		{
		case 1:
			CaterpilsKilled++;
			break;
		case 2:
			SkeletonsKilled++;
			break;
		case 3:
			SkelWarriorsKilled++;
			break;
		case 4:
			BatsKilled++;
			break;
		case 5:
			FatDragonsKilled++;
			break;
		}
	}

	public void CheckKilledMobs()
	{
		// The reset only clears PlayerPrefs while the counter stays, so reaching 200 can also
		// complete the 100 and 50 missions in the same call if they are in state 3.
		if (CaterpilsKilled >= 200)
		{
			EnableMission(13, catersKey);
		}
		if (CaterpilsKilled >= 100)
		{
			EnableMission(7, catersKey);
		}
		if (CaterpilsKilled >= 50)
		{
			EnableMission(0, catersKey);
		}
		if (SkeletonsKilled >= 200)
		{
			EnableMission(14, skelsKey);
		}
		if (SkeletonsKilled >= 100)
		{
			EnableMission(8, skelsKey);
		}
		if (SkeletonsKilled >= 50)
		{
			EnableMission(1, skelsKey);
		}
		if (SkelWarriorsKilled >= 200)
		{
			EnableMission(15, skellWarrKey);
		}
		if (SkelWarriorsKilled >= 100)
		{
			EnableMission(9, skellWarrKey);
		}
		if (SkelWarriorsKilled >= 50)
		{
			EnableMission(3, skellWarrKey);
		}
		if (BatsKilled >= 200)
		{
			EnableMission(16, batKey);
		}
		if (BatsKilled >= 100)
		{
			EnableMission(10, batKey);
		}
		if (BatsKilled >= 50)
		{
			EnableMission(4, batKey);
		}
		if (FatDragonsKilled >= 200)
		{
			EnableMission(17, fatDragKey);
		}
		if (FatDragonsKilled >= 100)
		{
			EnableMission(12, fatDragKey);
		}
		if (FatDragonsKilled >= 50)
		{
			EnableMission(6, fatDragKey);
		}
	}

	/// <summary>
	/// Adds the run's coins to three separate totals, then checks them against 2000, 500 and 50.
	/// For example, a total of 40 plus 15 coins gives 55, which meets the 50 tier.
	/// </summary>
	public void CheckEarnedCoins()
	{
		int totalCoins1 = PlayerPrefs.GetInt("totalCoins1", 0);
		PlayerPrefs.SetInt("totalCoins1", totalCoins1 + GameController.instance.coinsFromGame);
		totalCoins1 += GameController.instance.coinsFromGame;
		int totalCoins2 = PlayerPrefs.GetInt("totalCoins2", 0);
		PlayerPrefs.SetInt("totalCoins2", totalCoins2 + GameController.instance.coinsFromGame);
		totalCoins2 += GameController.instance.coinsFromGame;
		int totalCoins3 = PlayerPrefs.GetInt("totalCoins3", 0);
		PlayerPrefs.SetInt("totalCoins3", totalCoins3 + GameController.instance.coinsFromGame);
		totalCoins3 += GameController.instance.coinsFromGame;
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
		// Only a mission in state 3 changes, so repeated calls leave progress alone.
		if (PlayerPrefs.GetInt(id + "mission", 0) == 3)
		{
			PlayerPrefs.SetInt(key, 0);
			newMissionUnlocked = true;
			PlayerPrefs.SetInt(id + "mission", 1);
		}
	}

	/// <summary>
	/// Resets the key unless at least one of the listed missions is in state 3.
	/// </summary>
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
