// Stand-in for the Unity engine, not Unity's code: the frame loop, coroutines, scene loading, time,
// input and the other engine services the game's scripts call. Host is not Unity's API: it is the
// hook the example and the tests use to do the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator iterator;
            public int frame;
            public double resumeAt;
            public bool done;
        }

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static string pendingScene;
        private static int frameCount;
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static double time;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Every live object, active or not, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => GameObject.all.ToArray();

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>The key goes down in the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        /// <summary>Destroys every object, kept ones too, and starts time again at zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                go.Destroy();
            }
            routines.Clear();
            pressed.Clear();
            down.Clear();
            pendingScene = null;
            time = 0;
            QuitRequested = false;
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                // An unknown scene name throws in this stub, while Unity logs an error instead.
                throw new ArgumentException("No scene named " + name);
            }
            pendingScene = name;
        }

        /// <summary>
        /// One frame: a pending scene load, then Awake and Start where due, Update, and the coroutines
        /// whose wait is over.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            if (pendingScene != null)
            {
                foreach (GameObject go in Objects)
                {
                    if (!go.transform.root.gameObject.kept)
                    {
                        go.Destroy();
                    }
                }
                Action build = scenes[pendingScene];
                pendingScene = null;
                build();
            }

            frameCount++;
            time += seconds;
            Time.deltaTime = seconds;
            down = pressed;
            pressed = new HashSet<KeyCode>();

            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in Objects)
            {
                if (go.activeInHierarchy)
                {
                    behaviours.AddRange(go.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c));
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                // Awake waits for the next RunFrame in this stub, as Start does. Unity calls Awake
                // as soon as a component is added to an active object.
                if (!b.awoken && b)
                {
                    b.Wake();
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && b.enabled && b && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.enabled && b && b.gameObject.activeInHierarchy)
                {
                    b.Send("Update");
                }
            }

            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                {
                    r.done = true;
                }
                if (!r.done && r.frame < frameCount && time + 1e-5 >= r.resumeAt)
                {
                    Step(r);
                }
            }
            routines.RemoveAll(r => r.done);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator iterator)
        {
            Routine r = new Routine { owner = owner, iterator = iterator };
            routines.Add(r);
            Step(r);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.ForEach(r => r.done |= r.owner == owner);
        }

        private static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.iterator.MoveNext();
            }
            catch
            {
                r.done = true;
                throw;
            }
            r.done |= !more;
            r.frame = frameCount;
            r.resumeAt = time + (r.iterator.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time => (float)Host.time;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Escape exists in this stub, unlike Unity's full KeyCode set, so a key command
        /// naming any other key fails to parse.
        /// </summary>
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.down.Contains(key);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>Max excluded.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(random.Next() / (double)(int.MaxValue - 1));
        }
    }

    /// <summary>Kept in memory for the process.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            // This stub only prints the URL, while Unity would open it.
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Unity closes the player. In this stub the current frame goes on, and only Program's
            // loop stops, on QuitRequested.
            Console.WriteLine("Application.Quit");
            Host.QuitRequested = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is made before the next frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Host.LoadScene(sceneName);
        }
    }
}
