// Stand-in for the Unity engine: only the members that src/ and the console host in example/ call.
// It does the engine's work in plain C#: scenes built by the host, Unity's messages, coroutines on
// scaled time and frames. It draws, plays and simulates nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's loop for the host: the scenes in build order, the objects of the current scene,
    /// the running coroutines, scaled time and the pending scene load.
    /// </summary>
    public static class Engine
    {
        public static (string name, Action build)[] scenes;
        public static string scene;
        public static List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static List<GameObject> building;
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Action> nextFrame = new List<Action>();
        internal static double now;
        internal static string pending;

        /// <summary>
        /// Starts the game afresh at build index 0, as the player opens it.
        /// </summary>
        public static void Boot((string name, Action build)[] builds)
        {
            scenes = builds;
            objects = new List<GameObject>();
            nextFrame.Clear();
            now = 0;
            quit = false;
            Time.timeScale = 1;
            pending = builds[0].name;
            Settle();
        }

        public static void Frame(float seconds)
        {
            now += seconds * Time.timeScale;
            StartNew();
            foreach (MonoBehaviour b in Behaviours())
            {
                b.Send("Update");
            }
            foreach (Coroutine c in routines.Where(c => now >= c.wake - 1e-6).ToList())
            {
                if (!c.stopped)
                {
                    c.Step();
                }
            }
            List<Action> due = nextFrame.ToList();
            nextFrame.Clear();
            due.ForEach(a => a());
            Settle();
        }

        /// <summary>
        /// Loads the scene last asked for, if any: the old one is disabled, destroyed and dropped, the
        /// new one built, then Awake and OnEnable go to each active object and Start to all of them.
        /// </summary>
        public static void Settle()
        {
            if (pending == null)
            {
                return;
            }
            string name = pending;
            pending = null;
            Behaviours().ForEach(b => b.Send("OnDisable"));
            objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList().ForEach(b => b.Send("OnDestroy"));
            routines.Clear();
            building = new List<GameObject>();
            scenes.First(s => s.name == name).build();
            objects = building;
            building = null;
            scene = name;
            objects.Where(o => o.activeSelf).ToList().ForEach(o => o.Enable());
            StartNew();
        }

        static void StartNew()
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }
    }

    public class Object
    {
        public string name;

        public static Object FindObjectOfType(Type type)
        {
            return Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            if (Engine.building != null)
            {
                Engine.building.Add(this);
            }
        }

        public bool activeSelf { get; private set; }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Sends the message to every behaviour on this object, private methods too.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // A behaviour without the method is skipped silently in this stub, whereas Unity's
            // SendMessage by default logs an error when no behaviour on the object receives it.
            components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send(methodName, value));
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            activeSelf = value;
            if (!Engine.objects.Contains(this))
            {
                return;
            }
            if (value)
            {
                Enable();
                return;
            }
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>())
            {
                b.Send("OnDisable");
                Engine.routines.Where(c => c.owner == b).ToList().ForEach(c => c.Stop());
            }
        }

        internal void Enable()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    b.Send("Awake");
                }
                b.Send("OnEnable");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);
    }

    public class Collider : Component
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal void Send(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(this, args);
            }
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return Run((IEnumerator)method.Invoke(this, null), methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Run(routine, null);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.routines.Where(c => c.owner == this && c.name == methodName).ToList().ForEach(c => c.Stop());
        }

        public static void print(object message)
        {
            // Writes straight to the console in this stub; Unity's print goes to the log as
            // Debug.Log does.
            Console.WriteLine(message);
        }

        Coroutine Run(IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine { owner = this, name = methodName, body = routine };
            Engine.routines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    /// <summary>
    /// A running coroutine: it resumes on the first frame at or after its wake time in scaled time.
    /// </summary>
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator body;
        internal double wake;
        internal bool stopped;

        /// <summary>
        /// Only WaitForSeconds sets a wake time; any other yielded value keeps the old one, so the
        /// coroutine resumes on the next frame, whereas Unity waits for a yielded nested coroutine
        /// to finish.
        /// </summary>
        internal void Step()
        {
            if (!body.MoveNext())
            {
                Stop();
            }
            else if (body.Current is WaitForSeconds)
            {
                wake = Engine.now + ((WaitForSeconds)body.Current).seconds;
            }
        }

        internal void Stop()
        {
            stopped = true;
            Engine.routines.Remove(this);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ", " + w + ")";
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the process, so they carry over between Host.Start calls
        /// but are never written to disk as Unity writes them.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1;
    }

    public static class Application
    {
        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.LoadScene(index);
        }

        public static void OpenURL(string url)
        {
            // Prints the address in this stub instead of opening it as Unity does.
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            // Only sets a flag that the host's input loop reads, where Unity closes the running
            // player.
            Engine.quit = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A load is only asked for here; Engine.Settle does it at the end of the frame or command.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.pending = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pending = Engine.scenes[sceneBuildIndex].name;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }
}
