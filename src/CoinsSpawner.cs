using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools the "+N" coin popups: the first inactive one is reused before a new one is made.
/// </summary>
public class CoinsSpawner : MonoBehaviour
{
    public GameObject coinPrefab;
    public List<GameObject> coins;

    public static CoinsSpawner instance;

    private void Awake()
    {
        instance = this;
    }

    public void Spawn(Vector3 pos, int count)
    {
        GameObject coin = coins.Find(c => !c.activeInHierarchy);
        if (coin == null)
        {
            coin = Instantiate(coinPrefab, pos, Quaternion.identity);
            coins.Add(coin);
        }
        coin.transform.position = pos;
        coin.SetActive(true);
        coin.GetComponent<DropCoin>().UpdateCountText(count);
    }
}
