// Stand-in for the Unity engine, not Unity's code: objects, components and the messages the game's
// scripts rely on, with only the members they call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public string tag = "Untagged";

        public bool activeSelf { get; private set; } = true;

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        /// <summary>
        /// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable, and Awake
        /// the first time an inactive object becomes active.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Only Awake is sent here; Unity also calls OnEnable on an enabled behaviour added to
            // an active object.
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Wake();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>Only objects active in the hierarchy are found, as in Unity.</summary>
        public static GameObject Find(string name)
        {
            // Names are compared whole here, while Unity's GameObject.Find also follows a name
            // with slashes as a path down the hierarchy.
            return all.Find(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return all.Find(g => g.tag == tag && g.activeInHierarchy);
        }

        internal void Destroy()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Transform root => parent == null ? this : parent.root;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>A direct child by name, active or not.</summary>
        public Transform Find(string n)
        {
            // A name with slashes matches nothing here, while Unity's Transform.Find follows it as
            // a path.
            return children.Find(c => c.name == n);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken;
        internal bool started;

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this);
        }

        internal void Wake()
        {
            awoken = true;
            Send("Awake");
        }

        /// <summary>Calls a message method by name, private or public, declared on this class or a base.</summary>
        internal void Send(string message)
        {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
            {
                for (Type t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(GetType(), message)] = method;
            }
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
