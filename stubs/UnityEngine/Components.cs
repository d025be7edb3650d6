// Stand-in for the Unity engine (not the engine itself): the built-in components and helpers the
// game's scripts use. Nothing is drawn; sounds and logs are written as lines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The animation events that an Animator's clips hold, per trigger.</summary>
    public class RuntimeAnimatorController : Object
    {
        public List<(string trigger, float time, string function)> events = new List<(string, float, string)>();

        public RuntimeAnimatorController On(string trigger, float time, string function)
        {
            events.Add((trigger, time, function));
            return this;
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] public List<string> triggers = new List<string>();
        [NonSerialized] List<(float left, string function)> pending = new List<(float, string)>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            foreach (var e in runtimeAnimatorController?.events.Where(e => e.trigger == name) ?? Enumerable.Empty<(string, float, string)>())
            {
                pending.Add((e.Item2, e.Item3));
                Engine.animators.Add(this);
            }
        }

        // Events are sent to the Animator's object at their times, at the Animator's speed.
        internal void Step()
        {
            if (!gameObject.activeInHierarchy || destroyed)
            {
                pending.Clear();
            }
            else if (enabled)
            {
                pending = pending.Select(p => (p.left - Time.deltaTime * speed, p.function)).ToList();
                while (pending.Count > 0 && pending.Min(p => p.left) <= 0)
                {
                    var next = pending.OrderBy(p => p.left).First();
                    pending.Remove(next);
                    gameObject.SendMessage(next.function);
                }
            }
            if (pending.Count == 0)
            {
                Engine.animators.Remove(this);
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            Console.WriteLine("sound: " + clip?.name);
        }

        public void Stop()
        {
            Console.WriteLine("sound stops: " + clip?.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine("sound: " + oneShot?.name);
        }
    }

    /// <summary>An orthographic view of 100 pixels a unit, centred on the screen.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => (Camera)Engine.Find(typeof(Camera));

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * new Vector3((position.x - Screen.width / 2f) / 100, (position.y - Screen.height / 2f) / 100, position.z);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class LayerMask
    {
        public static string[] names = new string[32];

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Sum(n => 1 << Array.IndexOf(names, n));
        }
    }

    public static class Physics
    {
        /// <summary>Hits the nearest plane, through an active object on a masked layer, facing along its forward.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (GameObject g in Engine.Live.Where(g => (layerMask & 1 << g.layer) != 0))
            {
                Vector3 normal = g.transform.forward;
                float facing = Vector3.Dot(direction, normal);
                float t = Math.Abs(facing) < 1e-6f ? -1 : Vector3.Dot(g.transform.position - origin, normal) / facing;
                if (t >= 0 && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo.point = origin + direction * t;
                }
            }
            return best < float.MaxValue;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public class TextAreaAttribute : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            listeners.ForEach(l => l());
        }
    }
}
