using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the scenes the way example/ does, from a fresh save, and drives them with its commands.
/// </summary>
public static class Play
{
    public static void Menu(bool firstRun = false)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        if (!firstRun)
        {
            PlayerPrefs.SetInt("firstRun", 1);
        }
        Program.Register();
        Engine.Load(0);
        Engine.Frame();
    }

    public static void Game(bool firstRun = false)
    {
        Menu(firstRun);
        Do("click MenuSceneUICTR.LoadGameScene", "wait 0.1");
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Command(line);
        }
    }

    public static string Text(string name)
    {
        return Engine.Live.FirstOrDefault(g => g.name == name)?.GetComponent<Text>()?.text;
    }

    public static bool Shown(string name)
    {
        return Engine.Live.Any(g => g.name == name);
    }
}
