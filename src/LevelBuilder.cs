/*
 * Keeps one settings set per world and copies the chosen world's values into its own public
 * fields, which the spawner reads. Worlds count from 1, so world n uses element n-1.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelBuilder : MonoBehaviour
{
	/// <summary>
	/// Per-world tuning: mob prefabs in the order of the roll slices, the spawn-delay range and its
	/// per-second shrink rates, the time for the chance curve to reach its end, and the speed
	/// factor with its per-second growth.
	/// </summary>
	[System.Serializable]
	public class LevelSettings
	{
		public GameObject[] mobs;

		public MinMaxSlider mobsSpawnDelay;

		public float spawnMinDelPS;

		public float spawnMaxDelPS;

		public float percToNextMob;

		public float timeForAllMobs;

		public AnimationCurve mobsSpawnChance;

		public MinMaxSlider mobsSpeedFactor;

		public float speedFactorPerSec;
	}

	public List<LevelSettings> lvlSettingsList;

	public GameObject[] mobs;

	public MinMaxSlider mobsSpawnDelay;
	public float spawnMinDelPS;
	public float spawnMaxDelPS;

	public float percToNextMob;

	public float timeForAllMobs;

	public AnimationCurve mobsSpawnChance;

	/// <summary>
	/// EnemiesSpawner raises this field's minVal during play.
	/// </summary>
	public MinMaxSlider mobsSpeedFactor;

	public int currentWorld;

	public float speedFactorPerSec;

	public static LevelBuilder instance;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// worldIndex must lie between 1 and the list's count.
	/// </summary>
	public void SetWorld(int worldIndex)
	{
		currentWorld = worldIndex;
		mobs = lvlSettingsList[worldIndex - 1].mobs;
		mobsSpawnDelay = lvlSettingsList[worldIndex - 1].mobsSpawnDelay;
		percToNextMob = lvlSettingsList[worldIndex - 1].percToNextMob;
		spawnMinDelPS = lvlSettingsList[worldIndex - 1].spawnMinDelPS;
		spawnMaxDelPS = lvlSettingsList[worldIndex - 1].spawnMaxDelPS;
		mobsSpeedFactor = lvlSettingsList[worldIndex - 1].mobsSpeedFactor;
		speedFactorPerSec = lvlSettingsList[worldIndex - 1].speedFactorPerSec;
		mobsSpawnChance = lvlSettingsList[worldIndex - 1].mobsSpawnChance;
		timeForAllMobs = lvlSettingsList[worldIndex - 1].timeForAllMobs;
	}
}
