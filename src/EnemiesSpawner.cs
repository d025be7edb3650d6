/*
 * Runs the endless spawning of mobs, freeze and mass-kill pickups, coins and the king skeleton,
 * reusing an inactive instance before it instantiates a new one. Start copies world 1's settings
 * from LevelBuilder, then three coroutines loop, each on its own delay. After the first Start,
 * OnEnable restarts them, so disabling and re-enabling the object pauses and resumes spawning.
 * Each Spawner step narrows the spawn-delay range and raises the mobs' speed factor in
 * LevelBuilder. A king spawn takes one spawn point out of use until UnlockAllSpawnPoints puts it
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemiesSpawner : MonoBehaviour
{
	private enum Types
	{
		Mob,
		Coin,
		Freeze
	}

	private Types spType;

	public float freezeDelay;

	public float bombDelay;

	/// <summary>
	/// Points where mobs, coins and spells appear. SpawnKingSkel removes one entry while a king is
	/// present, so the indices shift during that time.
	/// </summary>
	public List<Transform> spawnPoints;

	public List<Transform> kingSkelSpawnPoints;

	/// <summary>
	/// The spawn point removed by SpawnKingSkel, kept so that it can be reinserted.
	/// </summary>
	private Transform locked;

	/// <summary>
	/// The former index of the locked point, so that reinsertion restores the list's order.
	/// </summary>
	private int lockedindex;

	public GameObject kingSkel;

	public int scoreToSpawn;

	public bool spawnedKing;

	private bool spawnKing;

	public GameObject[] mobTypes;

	public GameObject coin;

	public GameObject freezeSpell;

	public GameObject massKillSpell;

	private int kingSpawns = 1;

	private float mobChance = 100f;

	public float mobsMaxSpawnDelay;

	public float mobsMinSpawnDelay;

	/// <summary>
	/// One pool per mob type, in the same order as mobTypes. SpawnMob searches the chosen type's
	/// pool for an inactive instance to reuse.
	/// </summary>
	public List<List<GameObject>> mobsT;

	public List<GameObject> allObjs;

	public List<GameObject> mobs;

	public List<GameObject> coins;

	public List<GameObject> freezes;

	public List<GameObject> massKills;

	/// <summary>
	/// Width of each mob type's slice of the roll range. With 4 types it is 0.25.
	/// </summary>
	private float oneMobFullChance;

	/// <summary>
	/// Sum of the delays Spawner has waited, used as elapsed play time when choosing mob types.
	/// </summary>
	private float time;

	/// <summary>
	/// OnEnable runs before the first Start, so this flag keeps it from starting the coroutines
	/// before the settings are loaded, or a second time.
	/// </summary>
	private bool started;

	public static EnemiesSpawner instance;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// SetWorld must run before the reads below, because they take the world's values from
		// LevelBuilder's fields.
		LevelBuilder.instance.SetWorld(1);
		mobTypes = LevelBuilder.instance.mobs;
		mobsT = new List<List<GameObject>>();
		for (int i = 0; i < mobTypes.Length; i++)
		{
			mobsT.Add(new List<GameObject>());
		}
		mobsMaxSpawnDelay = LevelBuilder.instance.mobsSpawnDelay.maxVal;
		mobsMinSpawnDelay = LevelBuilder.instance.mobsSpawnDelay.maxVal;
		// With no mob types this divides by zero.
		oneMobFullChance = 1f / mobTypes.Length;
		// The upgrade percentage moves the delay from maxVal at 0% to minVal at 100%. For example,
		// max 30, min 10 and 50% give 20 seconds.
		freezeDelay = Mathf.Lerp(SpellsCtr.instance.freezeDelay.maxVal, SpellsCtr.instance.freezeDelay.minVal, SkillsData.instance.freezePerc / 100f);
		bombDelay = Mathf.Lerp(SpellsCtr.instance.bombDelay.maxVal, SpellsCtr.instance.bombDelay.minVal, SkillsData.instance.bombPerc / 100f);
		// In the tutorial nothing spawns on its own until OnEnable runs again.
		if (!TutorialCtr.instance.tutor)
		{
			StartCoroutine("Spawner");
			StartCoroutine("FreezeSpawner");
			StartCoroutine("MassKillSpawner");
		}
		started = true;
	}

	private void OnEnable()
	{
		if (started)
		{
			StartCoroutine("Spawner");
			StartCoroutine("FreezeSpawner");
			StartCoroutine("MassKillSpawner");
		}
	}

	/// <summary>
	/// Each step waits a random delay. It then spawns a king if the score has reached LingSkelCtr's
	/// threshold and no king is present; otherwise it spawns a mob. The threshold advances at once,
	/// so the next king needs more score.
	/// </summary>
	private IEnumerator Spawner()
	{
		while (true)
		{
			float randDelay = Random.Range(mobsMinSpawnDelay, mobsMaxSpawnDelay);
			yield return new WaitForSeconds(randDelay);
			if (PlayerCtr.instance.score >= LingSkelCtr.instance.nextSpawnScore && !spawnedKing)
			{
				spawnedKing = true;
				LingSkelCtr.instance.UpdateNextSpawnScore();
				kingSpawns++;
				SpawnKingSkel();
			}
			else
			{
				SpawnMob();
			}
			time += randDelay;
			// Both speed-ups scale by the current maximum delay, not by the random delay actually
			// waited.
			SpeedUpSpawnDelay(mobsMaxSpawnDelay);
			speedUpMobsSpeed(mobsMaxSpawnDelay);
		}
	}

	private IEnumerator FreezeSpawner()
	{
		while (true)
		{
			yield return new WaitForSeconds(freezeDelay);
			SpawnFreeze();
		}
	}

	private IEnumerator MassKillSpawner()
	{
		while (true)
		{
			yield return new WaitForSeconds(bombDelay);
			SpawnMassKill();
		}
	}

	private void CheckHeroDeath()
	{
		if (PlayerCtr.instance.died)
		{
			StopCoroutine("Spawner");
			StopCoroutine("CoinsSpawner");
			StopCoroutine("FreezeSpawner");
			StopCoroutine("MassKillSpawner");
		}
	}

	/// <summary>
	/// Shrinks both bounds by their per-second rates times lastTime, and keeps each bound no lower
	/// than the world's minimum delay. For example, a rate of 0.01 and lastTime 2 take 0.02 s off
	/// per step.
	/// </summary>
	private void SpeedUpSpawnDelay(float lastTime)
	{
		mobsMinSpawnDelay -= LevelBuilder.instance.spawnMinDelPS * lastTime;
		mobsMaxSpawnDelay -= LevelBuilder.instance.spawnMaxDelPS * lastTime;
		if (mobsMinSpawnDelay < LevelBuilder.instance.mobsSpawnDelay.minVal)
		{
			mobsMinSpawnDelay = LevelBuilder.instance.mobsSpawnDelay.minVal;
		}
		if (mobsMaxSpawnDelay < LevelBuilder.instance.mobsSpawnDelay.minVal)
		{
			mobsMaxSpawnDelay = LevelBuilder.instance.mobsSpawnDelay.minVal;
		}
	}

	/// <summary>
	/// Writes into LevelBuilder's speed factor, so the increase accumulates over the whole run and
	/// stops at maxVal.
	/// </summary>
	private void speedUpMobsSpeed(float lastTime)
	{
		LevelBuilder.instance.mobsSpeedFactor.minVal += LevelBuilder.instance.speedFactorPerSec * lastTime;
		if (LevelBuilder.instance.mobsSpeedFactor.minVal > LevelBuilder.instance.mobsSpeedFactor.maxVal)
		{
			LevelBuilder.instance.mobsSpeedFactor.minVal = LevelBuilder.instance.mobsSpeedFactor.maxVal;
		}
	}

	/// <summary>
	/// Feeds elapsed time (clamped to 0..1 of timeForAllMobs) into the curve to get the roll's
	/// upper bound. It then returns the first type whose cumulative slice holds the roll; the last
	/// type takes any higher roll. With 3 types, a reach of 0.5 and a roll of 0.4, it returns type
	/// 1. A low reach early on keeps spawns among the first types.
	/// </summary>
	private int SetMobOfChance()
	{
		float val = Mathf.Clamp01(time / LevelBuilder.instance.timeForAllMobs);
		float reach = LevelBuilder.instance.mobsSpawnChance.Evaluate(val);
		float roll = Random.Range(0f, reach);
		for (int i = 0; i < mobTypes.Length; i++)
		{
			if (i < mobTypes.Length - 1)
			{
				if (roll <= oneMobFullChance * (i + 1))
				{
					return i;
				}
			}
			else
			{
				return i;
			}
		}
		// Reached only when mobTypes is empty.
		return 0;
	}

	/// <summary>
	/// sp of -1 picks a random point; any other value is an index into the current spawnPoints
	/// list.
	/// </summary>
	private void Respawn(GameObject obj, int sp = -1)
	{
		int index;
		if (sp == -1)
			index = Random.Range(0, spawnPoints.Count);
		else
			index = sp;
		obj.transform.position = spawnPoints[index].position;
		obj.SetActive(true);
	}

	private void Respawn(GameObject obj, Vector3 sp)
	{
		obj.transform.position = sp;
		obj.SetActive(true);
	}



	private void Spawn(int type, List<GameObject> list, int sp = -1)
	{
		int index;
		if (sp == -1) 
			index = Random.Range(0, spawnPoints.Count);
		else 
			index = sp;
		GameObject mob = Object.Instantiate(mobTypes[type], spawnPoints[index].position,
			Quaternion.identity);
		// The new mob joins its type's pool, so later SpawnMob calls can reuse it once it is
		// inactive.
		mobsT[type].Add(mob);
		mobs.Add(mob);
		allObjs.Add(mob);
	}

	private void Spawn(GameObject obj, List<GameObject> list, int sp = -1)
	{
		int index;
		if (sp == -1)
			index = Random.Range(0, spawnPoints.Count);
		else
			index = sp;
		GameObject spawned = Object.Instantiate(obj, spawnPoints[index].position, Quaternion.identity);
		list.Add(spawned);
		allObjs.Add(spawned);
	}

	private void Spawn(GameObject obj, List<GameObject> list, Vector3 sp)
	{
		GameObject spawned = Object.Instantiate(obj, sp, Quaternion.identity);
		list.Add(spawned);
		allObjs.Add(spawned);
	}

	/// <summary>
	/// Reuses the first inactive instance of the chosen type and instantiates a new one only when
	/// every pooled instance is active.
	/// </summary>
	public void SpawnMob(int sp = -1)
	{
		int type = SetMobOfChance();
		foreach (GameObject mob in mobsT[type])
		{
			if (!mob.activeInHierarchy)
			{
				Respawn(mob, sp);
				return;
			}
		}
		Spawn(type, mobs, sp);
	}

	private void SpawnCoin(int sp)
	{
		foreach (GameObject coin in coins)
		{
			if (!coin.activeInHierarchy)
			{
				Respawn(coin, sp);
				return;
			}
		}
		Spawn(coin, coins, sp);
	}

	public void SpawnCoin(Vector3 sp)
	{
		foreach (GameObject coin in coins)
		{
			if (!coin.activeInHierarchy)
			{
				Respawn(coin, sp);
				return;
			}
		}
		Spawn(coin, coins, sp);
	}

	private void SpawnFreeze()
	{
		foreach (GameObject freeze in freezes)
		{
			if (!freeze.activeInHierarchy)
			{
				Respawn(freeze);
				return;
			}
		}
		Spawn(freezeSpell, freezes);
	}

	private void SpawnMassKill()
	{
		foreach (GameObject massKill in massKills)
		{
			if (!massKill.activeInHierarchy)
			{
				Respawn(massKill);
				return;
			}
		}
		Spawn(massKillSpell, massKills);
	}

	/// <summary>
	/// King point 0 removes spawnPoints[1] and keeps the king unrotated; any other point removes
	/// spawnPoints[2] and turns the king 270° about Y. This needs at least three spawn points. The
	/// removed point stays out of every spawn until UnlockAllSpawnPoints.
	/// </summary>
	public void SpawnKingSkel()
	{
		int index = Random.Range(0, kingSkelSpawnPoints.Count);
		Vector3 eulers;
		if (index == 0)
		{
			locked = spawnPoints[1];
			spawnPoints.RemoveAt(1);
			lockedindex = 1;
			eulers = Vector3.zero;
		}
		else
		{
			locked = spawnPoints[2];
			spawnPoints.RemoveAt(2);
			lockedindex = 2;
			eulers = new Vector3(0f, 270f, 0f);
		}
		Object.Instantiate(kingSkel, kingSkelSpawnPoints[index].position, Quaternion.Euler(eulers));
	}

	/// <summary>
	/// Puts the locked point back at its old index, so fixed sp indices refer to the same points
	/// again.
	/// </summary>
	public void UnlockAllSpawnPoints()
	{
		spawnPoints.Insert(lockedindex, locked);
		locked = null;
	}
}
