/*
 * Runs a king skeleton's short life. After a brief wait it shakes the camera, kills nearby mobs
 * and drops coins one at a time. It then triggers its run animation, restores the spawner's locked
 * point and destroys itself. Clearing spawnedKing lets EnemiesSpawner spawn another king.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KingSkeleton : MonoBehaviour
{
	public MinMaxSlider coinsRange;
	public Transform spawnPoint;
	public float spwanDelay;
	public Animator anims;
	public ParticleSystem particles;
	public static KingSkeleton instance;
	public float mobsKillDist;

	private void Awake()
	{
		instance = this;
	}

	private IEnumerator Start()
	{
		PlayerCtr.instance.coinsMultiplier = 1;
		yield return new WaitForSeconds(0.26f);
		PlayerCtr.instance.camShaker1.DoShake(0.4f, 0.05f, true);
		KillCloseMobs();
		particles.Play();
		int i = Mathf.RoundToInt(coinsRange.getRandomValue());
		// The coin count comes from LingSkelCtr, and it grows after each king.
		for (int j = 0; j < LingSkelCtr.instance.coinsCount; j++)
		{
			yield return new WaitForSeconds(spwanDelay);
			EnemiesSpawner.instance.SpawnCoin(transform.position);
		}
		particles.Stop();
		anims.SetTrigger("run");
		// Advances the count for the next king only after this king's coins are out.
		LingSkelCtr.instance.UpdateNextSpawnCoinsCount();
		yield return new WaitForSeconds(0.6f);
		EnemiesSpawner.instance.UnlockAllSpawnPoints();
		EnemiesSpawner.instance.spawnedKing = false;
		Object.Destroy(gameObject);
	}

	private void UpdateRotation()
	{
		transform.rotation = Quaternion.LookRotation(transform.position - PlayerCtr.instance.transform.position);
	}

	private void KillCloseMobs()
	{
		foreach (GameObject mob in EnemiesSpawner.instance.mobs)
		{
			// Only active mobs within mobsKillDist die.
			if (mob.activeInHierarchy && Mathf.Abs(Vector3.Distance(transform.position, mob.transform.position)) <= mobsKillDist)
			{
				mob.GetComponent<mob1>().Die(transform.position, false);
			}
		}
	}
}
