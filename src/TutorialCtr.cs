using System.Collections;
using UnityEngine;

/// <summary>
/// First-run tutorial: one mob at a time from spawn points 0 to 3 (left, right, up, down); the hint
/// for its side shows when it reaches the hero, and killing it sends the next one.
/// </summary>
public class TutorialCtr : MonoBehaviour
{
    public bool tutor;
    public int spawnPoint;

    public GameObject leftHint;
    public GameObject rightHint;
    public GameObject upHint;
    public GameObject downHint;

    public static TutorialCtr instance;

    private void Awake()
    {
        instance = this;
        tutor = PlayerPrefs.GetInt("firstRun", 0) != 1;
    }

    private void Start()
    {
        if (tutor)
        {
            StartCoroutine("SendNext");
        }
    }

    /// <summary>
    /// The mob is sent a frame later: at the start the spawner's Start has not set up its lists yet,
    /// and after a kill the hero's strike is still going through them.
    /// </summary>
    private IEnumerator SendNext()
    {
        yield return null;
        EnemiesSpawner.instance.SpawnMob(spawnPoint);
    }

    public void StopAll()
    {
        foreach (GameObject mob in EnemiesSpawner.instance.mobs)
        {
            if (mob.activeInHierarchy)
            {
                mob.GetComponent<mob1>().anims.speed = 0;
            }
        }
        Hint().SetActive(true);
    }

    public void SpawnNew()
    {
        Hint().SetActive(false);
        spawnPoint++;
        if (spawnPoint > 3)
        {
            tutor = false;
            GameController.instance.BeginSpawn();
        }
        else
        {
            StartCoroutine("SendNext");
        }
    }

    private GameObject Hint()
    {
        GameObject[] hints = { leftHint, rightHint, upHint, downHint };
        return hints[spawnPoint];
    }
}
