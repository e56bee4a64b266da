/*
 * Stand-in for the Unity engine: only the members the game's scripts call. Objects register on
 * creation; the host drives frames through Engine (Awake on AddComponent, Start before the first
 * Update, coroutines and delayed destroys in scaled game time). Art and audio are blank placeholders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;
        static int ids;
        readonly int id = ++ids;

        public int GetInstanceID() { return id; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned here, and it is rebuilt from its prefab text; Unity
            // also clones components and objects built in code.
            return Prefab.Build(((GameObject)original).prefab, true, "(Clone)");
        }
        public static void Destroy(Object obj, float t = 0) { Engine.Destroy(obj, t); }
        public static Object[] FindObjectsOfType(Type type)
        {
            Component[] found = Engine.Live<Component>().Where(type.IsInstanceOfType).ToArray();
            Array typed = Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return (Object[])typed;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string prefab;
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform), false);
            Engine.objects.Add(this);
        }
        /// <summary>
        /// Only the flag changes, which GameObject.Find checks; unlike Unity, children stay active,
        /// OnEnable and OnDisable are not called, and Update keeps running.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T), true); }
        internal Component AddComponent(Type type, bool awake)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (awake) Engine.Call(c, "Awake");
            return c;
        }
        /// <summary>
        /// Matches the exact name only; Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeSelf); }
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToList()) Engine.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Engine.AnyInstance).Invoke(this, null));
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;
        public Transform parent
        {
            get { return _parent; }
            // The local position is kept, so the world position moves; Unity's parent setter keeps
            // the world position.
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }
        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
    }

    public class Camera : Behaviour
    {
        public float depth;
        // Screen and world units are one here.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class Screen { public static int height = 640; }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static int Range(int min, int max) { return rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A real HTTP GET. GAME_HOSTS ("name=host:port,...") maps a host name to this machine.</summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly Task<string> download;
        public WWW(string url) { download = Get(url); }
        static async Task<string> Get(string url)
        {
            UriBuilder uri = new UriBuilder(url);
            foreach (string[] map in (Environment.GetEnvironmentVariable("GAME_HOSTS") ?? "").Split(',').Select(m => m.Split('=')))
                if (map[0] == uri.Host) { string[] hostPort = map[1].Split(':'); uri.Host = hostPort[0]; uri.Port = int.Parse(hostPort[1]); }
            try { return await http.GetStringAsync(uri.Uri); }
            catch (Exception) { return string.Empty; }
        }
        /// <summary>Blocks until the download ends; empty when it failed.</summary>
        public string text { get { return download.Result; } }
    }

    public static class PlayerPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, string> Read()
        {
            // Every call reads the file and every set rewrites it at once; Unity keeps preferences
            // in memory until they are saved.
            return File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }
        public static string GetString(string key) { return Read().TryGetValue(key, out string value) ? value : string.Empty; }
        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Application
    {
        /// <summary>GAME_SAVE_DIR, or "save" in the working folder.</summary>
        public static string persistentDataPath = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save";
        public static string loadedLevelName;
        /// <summary>
        /// Only prints the script; no JavaScript runs, unlike Unity's web player.
        /// </summary>
        public static void ExternalEval(string script) { Console.WriteLine("ExternalEval: " + script); }
        /// <summary>
        /// Only prints, so the program keeps running after the call.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); }
        /// <summary>
        /// Only records and prints the name; unlike Unity, no scene is loaded and the current
        /// objects stay.
        /// </summary>
        public static void LoadLevel(string name) { loadedLevelName = name; Console.WriteLine("LoadLevel: " + name); }
    }

    /// <summary>Reads Resources/PATH.prefab (see Prefab) or Resources/PATH.txt beside the build.</summary>
    public static class Resources
    {
        static string Dir { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        public static Object Load(string path)
        {
            string file = Path.Combine(Dir, path);
            if (File.Exists(file + ".prefab")) return Prefab.Build(File.ReadAllText(file + ".prefab"), false);
            if (File.Exists(file + ".txt")) return new TextAsset { name = path, text = File.ReadAllText(file + ".txt") };
            return null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        public static T[] LoadAll<T>(string folder) where T : Component
        {
            return Directory.GetFiles(Path.Combine(Dir, folder), "*.prefab")
                .Select(f => ((GameObject)Load(Path.Combine(folder, Path.GetFileNameWithoutExtension(f)))).GetComponent<T>())
                .Where(c => c != null).ToArray();
        }
    }

    public class TextAsset : Object { public string text; }
    public class Texture : Object { public int width = 256, height = 256; }
    public class Material : Object { public Texture mainTexture = new Texture(); }
    public class Font : Object
    {
        public Material material = new Material();
        /// <summary>Every character asked for, in order.</summary>
        public string requested = string.Empty;
        /// <summary>
        /// Only records the characters; unlike Unity, no glyphs are added to the texture.
        /// </summary>
        public void RequestCharactersInTexture(string characters) { requested += characters; }
    }
    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1, pitch = 1;
        public void Play() { Console.WriteLine("Music: play " + clip?.name); }
        public void Stop() { Console.WriteLine("Music: stop " + clip?.name); }
    }
}
