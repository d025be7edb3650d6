/*
 * Keeps the score at which the next king appears and how many coins it drops. Each update adds
 * otherSpawnScore to the score, and adds increaseCoinsCount to the coins up to maxCoinsCount. For
 * example, a start of 10, a step of 5 and a max of 20 give 10, 15, 20, 20.
 */
using UnityEngine;

public class LingSkelCtr : MonoBehaviour
{
	public int firstSpawnScore;
	public int otherSpawnScore;
	public int startCoinsCount;
	public int maxCoinsCount;
	public int increaseCoinsCount;
	[HideInInspector]
	public int nextSpawnScore;
	[HideInInspector]
	public int coinsCount;
	public static LingSkelCtr instance;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		nextSpawnScore = firstSpawnScore;
		coinsCount = startCoinsCount;
	}

	public void UpdateNextSpawnScore()
	{
		nextSpawnScore += otherSpawnScore;
	}

	public void UpdateNextSpawnCoinsCount()
	{
		coinsCount += increaseCoinsCount;
		if (coinsCount > maxCoinsCount)
		{
			coinsCount = maxCoinsCount;
		}
	}
}
