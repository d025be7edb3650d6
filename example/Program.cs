using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. It registers the two scenes, loads the menu and turns typed
/// lines into input until input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Register();
        Engine.Load(0);
        Engine.Frame();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Console.Write(Command(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// The build's scene list, layers and the store's price list.
    /// </summary>
    public static void Register()
    {
        Engine.scenes[0] = MenuScene.Build;
        Engine.scenes[1] = GameScene.Build;
        LayerMask.names[8] = "plane";
        string[] prices = { "$0.99", "$2.99", "$4.99", "$7.99" };
        for (int i = 0; i < prices.Length; i++)
        {
            UnityPurchasing.prices[MenuScene.packIds[i]] = prices[i];
        }
    }

    /// <summary>
    /// Runs one typed line and returns what it prints.
    /// </summary>
    public static string Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        float cx = UnityEngine.Screen.width / 2f, cy = UnityEngine.Screen.height / 2f;
        switch (w.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                Engine.Run(F(1));
                break;
            case "swipe":
                Input.Press(cx, cy);
                Engine.Frame();
                Input.Release(cx + F(1), cy + F(2));
                Engine.Frame();
                break;
            case "press":
                Input.Press(F(1), F(2));
                Engine.Frame();
                break;
            case "move":
                Input.mousePosition = new Vector3(F(1), F(2));
                Engine.Frame();
                break;
            case "release":
                Input.Release(F(1), F(2));
                Engine.Frame();
                break;
            case "back":
                Input.Back();
                Engine.Frame();
                break;
            case "click":
                Click(w[1], w.ElementAtOrDefault(2));
                Engine.Frame();
                break;
            case "popup":
                MNRateUsPopup.Answer(w[1]);
                break;
            case "show":
                return Show();
            default:
                return "unknown command: " + w[0] + "\n";
        }
        return "";
    }

    /// <summary>
    /// A button press: the public method Type.Method on the active object holding that component.
    /// </summary>
    static void Click(string target, string arg)
    {
        string[] parts = target.Split('.');
        Type type = typeof(Program).Assembly.GetType(parts[0]) ?? throw new ArgumentException("no such component: " + parts[0]);
        Component holder = Engine.Find(type) ?? throw new ArgumentException("nothing active holds " + parts[0]);
        MethodInfo m = type.GetMethods().First(x => x.Name == parts[1] && x.GetParameters().Count(p => !p.HasDefaultValue) <= (arg == null ? 0 : 1));
        object[] args = m.GetParameters().Select((p, i) => i == 0 && arg != null ? Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
        m.Invoke(holder, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    /// <summary>
    /// What the screen shows: each active text, and in the game scene each active top-level object.
    /// </summary>
    static string Show()
    {
        StringBuilder s = new StringBuilder();
        foreach (GameObject g in Engine.Live.ToList())
        {
            Text t = g.GetComponent<Text>();
            if (t != null)
            {
                s.AppendLine(g.name + ": " + t.text);
            }
        }
        foreach (GameObject g in Engine.Live.Where(g => Engine.scene == 1 && g.transform.parent == null))
        {
            s.AppendLine(g.name + " at " + g.transform.position);
        }
        return s.ToString();
    }
}
