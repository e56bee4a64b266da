/*
 * Stand-in for the Unity engine's player loop and scene loading. The host builds scenes with Load
 * and drives frames with Step or Run; Reset clears the scene between runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1 / 60f;
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<float, Object>> pending = new List<KeyValuePair<float, Object>>();
        static int frame;

        class Routine
        {
            public Object owner;
            public IEnumerator body;
            public int frame;
            public Func<bool> ready;
        }

        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            pending.Clear();
            Time.time = 0;
            Time.timeScale = 1;
        }

        /// <summary>Builds a scene's objects from the prefab text format and runs their Awake.</summary>
        public static GameObject Load(string scene) { return Prefab.Build(scene, true); }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step();
        }

        public static void Step()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (b == null || !b.enabled || !b.gameObject.activeSelf) continue;
                if (!b.started) { b.started = true; Call(b, "Start"); }
                Call(b, "Update");
            }
            foreach (Routine r in routines.ToList())
                if (r.owner != null && r.frame < frame && r.ready()) Advance(r);
            routines.RemoveAll(r => r.owner == null);
            foreach (KeyValuePair<float, Object> p in pending.Where(p => p.Key <= Time.time).ToList())
            {
                pending.Remove(p);
                Destroy(p.Value, 0);
            }
        }

        internal static IEnumerable<T> Live<T>()
        {
            return objects.ToList().SelectMany(g => g.components).OfType<T>().ToList();
        }

        /// <summary>Calls a method by name, if the component has it; an exception is logged, as Unity does.</summary>
        internal static void Call(Component c, string method, params object[] args)
        {
            MethodInfo m = c.GetType().GetMethod(method, AnyInstance, null, args.Select(a => a.GetType()).ToArray(), null);
            try { m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.Log(e); }
        }

        internal static void StartCoroutine(Object owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        // Runs to the next yield: null waits a frame, WaitForSeconds scaled time, a WWW its download.
        static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { r.owner = null; return; }
            }
            catch (Exception e) { Debug.Log(e); r.owner = null; return; }
            r.frame = frame;
            object wait = r.body.Current;
            float until = Time.time + (wait is WaitForSeconds w ? w.seconds : 0);
            r.ready = wait is WWW www ? () => www.text != null : () => Time.time >= until;
        }

        internal static void Destroy(Object obj, float delay)
        {
            GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
            if (delay > 0) { pending.Add(new KeyValuePair<float, Object>(Time.time + delay, g)); return; }
            if (g.destroyed) return;
            g.destroyed = true;
            objects.Remove(g);
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform.children.ToList()) Destroy(child.gameObject, 0);
        }
    }

    /// <summary>
    /// The plain-text prefab and scene format. One line an object, "Name: Component ..." or
    /// "Name &lt; Parent: Component ...", then one line a field, "Name.field = value" or
    /// "Name.Component.field = value". A value names an object of the text (or its component of the
    /// field's type), a Resources path, a number, enum or text; arrays are comma lists; any other
    /// engine object named is a blank placeholder of that name. Lines starting with # are comments.
    /// </summary>
    internal static class Prefab
    {
        internal static GameObject Build(string text, bool live, string suffix = "")
        {
            Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
            GameObject root = null;
            List<string> lines = text.Split('\n').Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")).ToList();
            foreach (string line in lines.Where(l => !l.Contains('=')))
            {
                string[] head = line.Split(':');
                string[] names = head[0].Split('<').Select(n => n.Trim()).ToArray();
                GameObject g = new GameObject(names[0]);
                if (names.Length > 1) g.transform.parent = made[names[1]].transform;
                foreach (string type in head[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)) g.AddComponent(TypeNamed(type), false);
                made[names[0]] = g;
                root = root ?? g;
            }
            foreach (string line in lines.Where(l => l.Contains('=')))
            {
                string[] kv = line.Split('=', 2).Select(s => s.Trim()).ToArray();
                string[] path = kv[0].Split('.');
                string field = path[path.Length - 1];
                Component c = made[path[0]].components.First(x => (path.Length < 3 || x.GetType().Name == path[1]) && x.GetType().GetField(field) != null);
                FieldInfo f = c.GetType().GetField(field);
                f.SetValue(c, Value(f.FieldType, kv[1], made));
            }
            root.prefab = text;
            root.name += suffix;
            foreach (GameObject g in made.Values)
            {
                if (!live) { Engine.objects.Remove(g); continue; }
                foreach (Component c in g.components.ToList()) Engine.Call(c, "Awake");
            }
            return root;
        }

        static object Value(Type type, string value, Dictionary<string, GameObject> made)
        {
            if (type.IsArray)
            {
                string[] items = value.Split(',');
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Value(type.GetElementType(), items[i].Trim(), made), i);
                return array;
            }
            // An object of another loaded scene, such as the kept "AudioSource", is found by name.
            GameObject named = made.TryGetValue(value, out GameObject g) ? g : GameObject.Find(value);
            if (type == typeof(GameObject)) return named;
            if (typeof(Component).IsAssignableFrom(type)) return named.GetComponent(type);
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object asset = Resources.Load(value);
                if (!type.IsInstanceOfType(asset)) asset = (Object)Activator.CreateInstance(type);
                asset.name = value;
                return asset;
            }
            return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        static Type TypeNamed(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => a.GetExportedTypes())
                .First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }
    }
}
