// Stand-in for Unity's player loop and the static services the scripts call: scenes, frames,
// coroutines, contacts, Time, Input, Resources, PlayerPrefs, Debug, Application and Random.
// The host (the example) builds the scenes, feeds the input and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The scenes of the build, each built in code by the host.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string activeScene, pendingScene;

        public static IEnumerable<GameObject> Objects => objects;
        public static bool Quitting { get; internal set; }

        /// <summary>The program starts at this scene.</summary>
        public static void Start(string scene)
        {
            Quitting = false;
            Time.timeScale = 1f;
            Load(scene);
        }

        private static void Load(string scene)
        {
            objects.Clear();
            coroutines.Clear();
            pendingScene = null;
            activeScene = scene;
            Scenes[scene]();
        }

        /// <summary>
        /// One frame: the host's events of this frame (contacts, clicks, animation), Start once
        /// before a behaviour's first Update, Update, the coroutines that are due in scaled time,
        /// then the engine's own components. A scene load takes effect at its end; the result says
        /// whether one did.
        /// </summary>
        public static bool Frame(float seconds, Action events = null)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            try
            {
                events?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started)) behaviour.Call("Update");
            foreach (Coroutine routine in coroutines.ToArray())
            {
                GameObject owner = routine.owner.gameObject;
                if (!objects.Contains(owner) || !owner.activeInHierarchy) coroutines.Remove(routine);
                else if (Time.time >= routine.resumeAt && !routine.Step()) coroutines.Remove(routine);
            }
            foreach (GameObject o in objects.Where(o => o.activeInHierarchy).ToArray())
            {
                foreach (Component component in o.GetComponents<Component>()) component.Tick(Time.deltaTime);
            }
            Input.EndFrame();
            if (pendingScene == null) return false;
            Load(pendingScene);
            return true;
        }

        private static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            if (coroutine.Step()) coroutines.Add(coroutine);
            return coroutine;
        }

        /// <summary>
        /// A comes into contact with B: with a trigger among them each gets OnTriggerEnter with the
        /// other's collider, else each gets OnCollisionEnter.
        /// </summary>
        public static void Touch(GameObject a, GameObject b)
        {
            Collider first = a.GetComponent<Collider>(), second = b.GetComponent<Collider>();
            if (first == null || second == null) return;
            if (first.isTrigger || second.isTrigger)
            {
                a.SendMessage("OnTriggerEnter", second);
                b.SendMessage("OnTriggerEnter", first);
            }
            else
            {
                a.SendMessage("OnCollisionEnter", new Collision(b));
                b.SendMessage("OnCollisionEnter", new Collision(a));
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;

        /// <summary>Runs to the next yield; false once the routine has ended or failed.</summary>
        internal bool Step()
        {
            try
            {
                if (!routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            resumeAt = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        internal static float time;
    }

    public enum KeyCode { B, G, H, P, R, X, Escape }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<int> buttonsHeld = new HashSet<int>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButton(int button) => buttonsHeld.Contains(button);

        /// <summary>The host's side: a key goes down, or a mouse button is held, for the next frame.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void HoldMouseButton(int button) => buttonsHeld.Add(button);

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsHeld.Clear();
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The host's side: what the Resources folder holds. A prefab is kept out of the scene.</summary>
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            (asset as GameObject)?.Remove();
        }

        /// <summary>A sound nobody added is a blank clip named after its file.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out Object asset)) return asset as T;
            return typeof(T) == typeof(AudioClip) ? new AudioClip { name = Path.GetFileName(path) } as T : null;
        }
    }

    /// <summary>Kept in the file that PLAYER_PREFS_FILE names, written at each change.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string loadedFrom;

        private static string FilePath => Environment.GetEnvironmentVariable("PLAYER_PREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "playerprefs.txt");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values.Clear();
                if (!File.Exists(loadedFrom)) return values;
                foreach (string[] entry in File.ReadAllLines(loadedFrom).Select(l => l.Split('\t')))
                {
                    values[entry[1]] = entry[0] == "int" ? (object)int.Parse(entry[2]) : float.Parse(entry[2], CultureInfo.InvariantCulture);
                }
                return values;
            }
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out object value) && value is int i ? i : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out object value) && value is float f ? f : 0f;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);

        private static void Set(string key, object value)
        {
            if (Values.TryGetValue(key, out object old) && old.Equals(value)) return;
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedFrom)));
            File.WriteAllLines(loadedFrom, values.Select(v =>
                (v.Value is int ? "int" : "float") + "\t" + v.Key + "\t" + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>A script's exception is logged and the frame goes on, as in Unity.</summary>
        internal static void LogException(Exception exception) => Log(exception.GetType().Name + ": " + exception.Message);
    }

    public static class Application
    {
        /// <summary>Ends the frame loop; the host then stops.</summary>
        public static void Quit() => Engine.Quitting = true;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>The max is left out.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
