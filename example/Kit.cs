/*
 * Factory helpers shared by both scene builders; each makes a named GameObject, optionally
 * parented and hidden, and returns it or the component added to it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the scene files would hold: helpers that make the scenes' objects.
/// </summary>
public static class Kit
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        // A null parent leaves the object at the root, and false keeps its local values as they
        // are.
        g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    public static GameObject At(string name, Transform parent, float x, float y, float z)
    {
        GameObject g = Obj(name, parent);
        // The position is set after parenting, so x, y and z are world coordinates even under a
        // moved parent.
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    public static Text Text(string name, Transform parent, string text = "", bool active = true)
    {
        Text t = Obj(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Animator Anim(GameObject g, RuntimeAnimatorController controller = null)
    {
        Animator a = g.AddComponent<Animator>();
        a.runtimeAnimatorController = controller;
        return a;
    }

    public static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    public static MinMaxSlider Range(float min, float max)
    {
        return new MinMaxSlider { minVal = min, maxVal = max };
    }
}
