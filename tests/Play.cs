using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the scenes the way example/ does, from a fresh save, and drives them with its commands.
/// </summary>
public static class Play
{
    public static readonly Dictionary<PlayerCtr.Dir, string> swipes = new Dictionary<PlayerCtr.Dir, string>
    {
        [PlayerCtr.Dir.LEFT] = "swipe -50 -40",
        [PlayerCtr.Dir.RIGHT] = "swipe 50 40",
        [PlayerCtr.Dir.UP] = "swipe -50 40",
        [PlayerCtr.Dir.DOWN] = "swipe 50 -40"
    };

    /// <summary>
    /// The side of each spawn point, in the scene's order.
    /// </summary>
    public static readonly PlayerCtr.Dir[] sides = { PlayerCtr.Dir.LEFT, PlayerCtr.Dir.RIGHT, PlayerCtr.Dir.UP, PlayerCtr.Dir.DOWN };

    public static void Menu(bool firstRun = false)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        UnityPurchasing.payResult = false;
        PlayGamesScript.posted.Clear();
        MNRateUsPopup.current = null;
        Random.InitState(7);
        if (!firstRun)
        {
            PlayerPrefs.SetInt("firstRun", 1);
        }
        Program.Register();
        Engine.Load(0);
        Engine.Frame();
    }

    /// <summary>
    /// A run from the menu; quiet stops the spawner so a test sends its own mobs.
    /// </summary>
    public static void Game(bool firstRun = false, bool quiet = true)
    {
        Menu(firstRun);
        Do("click MenuSceneUICTR.LoadGameScene", "wait 0.1");
        if (quiet)
        {
            GameController.instance.StopSpawn();
        }
    }

    /// <summary>
    /// Loads the menu scene again, keeping the save.
    /// </summary>
    public static void Reload()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Do("wait 0.1");
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Command(line);
        }
    }

    /// <summary>
    /// Sends a mob from a spawn point and strikes it once it is in reach.
    /// </summary>
    public static GameObject Kill(int spawnPoint)
    {
        EnemiesSpawner.instance.SpawnMob(spawnPoint);
        GameObject mob = EnemiesSpawner.instance.mobs.Last(m => m.activeInHierarchy);
        Do("wait 4.5", swipes[sides[spawnPoint]], "wait 0.3");
        return mob;
    }

    /// <summary>
    /// Kills one mob, which drops a coin, then lets the next one kill the hero; the results show.
    /// </summary>
    public static void DieWithOneCoin()
    {
        SkillsData.instance.coinsChance = 100;
        Kill(0);
        EnemiesSpawner.instance.SpawnMob(1);
        Do("wait 7.2");
    }

    /// <summary>
    /// The side of the hero a position lies on; mobs come along the x or the z axis.
    /// </summary>
    public static PlayerCtr.Dir Side(Vector3 p)
    {
        return p.z == 0 ? (p.x < 0 ? PlayerCtr.Dir.LEFT : PlayerCtr.Dir.RIGHT) : (p.z > 0 ? PlayerCtr.Dir.UP : PlayerCtr.Dir.DOWN);
    }

    public static string Text(string name)
    {
        return Engine.Live.FirstOrDefault(g => g.name == name)?.GetComponent<Text>()?.text;
    }

    public static bool Shown(string name)
    {
        return Engine.Live.Any(g => g.name == name);
    }

    public static GameObject[] Active(List<GameObject> pool)
    {
        return pool.Where(g => g.activeInHierarchy).ToArray();
    }
}
