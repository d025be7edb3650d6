// Stand-in for the Unity engine (not the engine itself): its object model, Object, GameObject,
// Component, Behaviour and MonoBehaviour, with only what the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        [NonSerialized] internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Unlike == here and unlike Unity's Equals, a destroyed object does not equal null through
        /// Equals; only the same reference matches.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Clone(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Activated(copy);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // The cast means only a GameObject can be destroyed here and a Component throws
            // InvalidCastException, while Unity's Destroy also takes a component and removes just
            // that component.
            Engine.destroyQueue.Add((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        public int layer;
        public Transform transform;
        [NonSerialized] internal bool active = true, kept, live = true;
        [NonSerialized] internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            Type t = Array.Find(types, typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            transform = (Transform)AddComponent(t);
            foreach (Type other in types)
            {
                if (other != t)
                {
                    AddComponent(other);
                }
            }
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && live && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }
            List<GameObject> wasActive = Engine.ActiveTree(this);
            active = value;
            if (value)
            {
                Engine.Activated(this);
            }
            else
            {
                Engine.Deactivated(wasActive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)AddComponent(typeof(T));
            if (activeInHierarchy && !Engine.building)
            {
                Engine.Wake(c as MonoBehaviour);
            }
            return c;
        }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Engine.InitSerialized(c);
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)components.Find(c => c is T);
        }

        public void SendMessage(string methodName)
        {
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    Engine.Call(c as MonoBehaviour, methodName);
                }
            }
        }

        public void BroadcastMessage(string methodName)
        {
            foreach (GameObject g in Engine.ActiveTree(this))
            {
                g.SendMessage(methodName);
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public new string name
        {
            get { return gameObject.name; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public void BroadcastMessage(string methodName)
        {
            gameObject.BroadcastMessage(methodName);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, begun;

        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            Engine.Run(this, null, routine);
        }

        public void StartCoroutine(string methodName, object value = null)
        {
            Engine.Run(this, methodName, (System.Collections.IEnumerator)Engine.Call(this, methodName, value));
        }

        public void StopCoroutine(string methodName)
        {
            Engine.routines.ForEach(r => r.done |= r.owner == this && r.name == methodName);
        }
    }
}
