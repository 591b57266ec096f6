// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI): a plain object tree with a frame
// loop, Invoke, box triggers, PlayerPrefs in a text file and rooms built by the host program.
// Only the members that src/ and the host call; Unity itself cannot run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    /// <summary>The engine's part: the loaded room's objects, the clock, frames and room loading.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Rooms = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal const int FramesPerSecond = 50;
        static int Frames;
        internal static double Clock => Frames / (double)FramesPerSecond;
        internal static readonly List<(MonoBehaviour script, string method, double due)> Invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<GameObject> Doomed = new List<GameObject>();
        internal static string NextRoom;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void Load(string room)
        {
            Objects.Clear(); Invokes.Clear(); Doomed.Clear(); touching.Clear();
            NextRoom = null;
            Application.loadedLevelName = room;
            Rooms[room]();
            WakeAll();
            Console.WriteLine("room " + room);
        }

        static void WakeAll()
        {
            foreach (var root in Objects.Where(go => go.transform.parent == null).ToList()) Wake(root);
        }

        internal static void Wake(GameObject root)
        {
            if (!root.activeInHierarchy) return;
            foreach (var script in root.GetComponents<MonoBehaviour>().Where(s => !s.awake))
            {
                script.awake = true;
                Send(script, "Awake");
            }
            foreach (var child in root.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Send(MonoBehaviour script, string method, params object[] args)
        {
            var info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info?.Invoke(script, info.GetParameters().Length == 0 ? null : args);
        }

        static IEnumerable<MonoBehaviour> Live(Func<MonoBehaviour, bool> which) =>
            Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<MonoBehaviour>()).Where(which).ToList();

        /// <summary>One frame: Awake/Start/Update, the due Invokes, the trigger pass, then the frame's end.</summary>
        public static void Frame()
        {
            Frames++;
            WakeAll();
            foreach (var script in Live(s => !s.started)) { script.started = true; Send(script, "Start"); }
            foreach (var script in Live(s => s.started)) Send(script, "Update");
            foreach (var call in Invokes.Where(i => i.due <= Clock).OrderBy(i => i.due).ToList())
            {
                Invokes.Remove(call);
                Send(call.script, call.method);
            }
            // Trigger messages come after Update and the due Invokes, where Unity sends them in
            // its physics step before Update.
            Triggers();
            EndFrame();
        }

        static void Triggers()
        {
            var boxes = Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Collider>()).Where(c => c != null).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (Overlap(boxes[i], boxes[j])) now.Add((boxes[i], boxes[j]));
            foreach (var pair in now)
            {
                if (!touching.Contains(pair)) Touch(pair, "OnTriggerEnter");
                Touch(pair, "OnTriggerStay");
            }
            foreach (var pair in touching.Where(p => !now.Contains(p))) Touch(pair, "OnTriggerExit");
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 p = a.transform.position, q = b.transform.position;
            return Math.Abs(p.x - q.x) * 2 < a.size.x + b.size.x && Math.Abs(p.y - q.y) * 2 < a.size.y + b.size.y
                && Math.Abs(p.z - q.z) * 2 < a.size.z + b.size.z;
        }

        static void Touch((Collider a, Collider b) pair, string message)
        {
            foreach (var script in pair.a.gameObject.GetComponents<MonoBehaviour>()) Send(script, message, pair.b);
            foreach (var script in pair.b.gameObject.GetComponents<MonoBehaviour>()) Send(script, message, pair.a);
        }

        /// <summary>The frame's end: destroyed objects go, then a room that was asked for loads.</summary>
        public static void EndFrame()
        {
            foreach (var go in Doomed.ToList()) Remove(go);
            Doomed.Clear();
            if (NextRoom != null) Load(NextRoom);
        }

        static void Remove(GameObject go)
        {
            go.transform.parent?.children.Remove(go.transform);
            Objects.Remove(go);
            Invokes.RemoveAll(i => i.script.gameObject == go);
            foreach (var child in go.transform.children.ToList()) Remove(child.gameObject);
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Builds a fresh object from the builder registered under the marker's name instead of
        /// copying the given object as Unity does; only markers from Resources.Load pass the cast.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var prefab = (Prefab)original ?? throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject copy = Engine.Prefabs[prefab.name]();
            copy.name = prefab.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            Engine.Wake(copy);
            return copy;
        }

        /// <summary>
        /// Only GameObjects can be destroyed here: a component fails the cast, where Unity would
        /// remove just that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Doomed.Add((GameObject)obj);
    }

    class Prefab : Object { }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool active = true;
        public readonly Transform transform;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void Invoke(string methodName, float time) => Engine.Invokes.Add((this, methodName, Engine.Clock + time));
        public bool IsInvoking(string methodName) => Engine.Invokes.Any(i => i.script == this && i.method == methodName);
    }

    public class Transform : Component, IEnumerable
    {
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Adds only the parent's position, ignoring its rotation and scale, which Unity's
            // world position includes.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// Angles are summed as plain numbers and never wrapped: two turns of 200 about y read 400
        /// here, where Unity's eulerAngles would give 40.
        /// </summary>
        public void Rotate(Vector3 eulers) => localRotation.eulerAngles += eulers;
        public void Translate(float x, float y, float z) => localPosition += new Vector3(x, y, z);
        /// <summary>
        /// Matches direct children by name only, while Unity's Find also follows a path such as
        /// a/b.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        public Transform GetChild(int index) => children[index];
        public int GetChildCount() => children.Count;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta) return target;
            Vector3 d = target - current;
            float k = maxDistanceDelta / distance;
            return current + new Vector3(d.x * k, d.y * k, d.z * k);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
    }

    /// <summary>A rotation kept as its Euler angles.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int RandomRange(int min, int max) => random.Next(min, max);
    }

    /// <summary>Kept in a text file, a key and a value a line; CLAW_PREFS names it.</summary>
    public static class PlayerPrefs
    {
        static string File => Environment.GetEnvironmentVariable("CLAW_PREFS") ?? "playerprefs.txt";

        static Dictionary<string, string> Read() => !System.IO.File.Exists(File) ? new Dictionary<string, string>()
            : System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]);

        static void Write(string key, object value)
        {
            var all = Read();
            all[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            System.IO.File.WriteAllLines(File, all.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static string GetString(string key) => Read().TryGetValue(key, out var v) ? v : "";
        public static int GetInt(string key) => int.TryParse(GetString(key), out var v) ? v : 0;
        public static float GetFloat(string key) => float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
        public static void SetString(string key, string value) => Write(key, value);
        public static void SetInt(string key, int value) => Write(key, value);
        public static void SetFloat(string key, float value) => Write(key, value);
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.Prefabs.ContainsKey(path) ? new Prefab { name = path } : null;
    }

    /// <summary>CLAW_PLATFORM names the platform (Android, IPhonePlayer), the desktop player by default.</summary>
    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        public static RuntimePlatform platform =>
            Enum.TryParse(Environment.GetEnvironmentVariable("CLAW_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer;

        public static void LoadLevel(string name) => Engine.NextRoom = name;
        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 s, one frame at 50 per second, where Unity measures each frame.
        /// </summary>
        public static float deltaTime => 1f / Engine.FramesPerSecond;
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get => transform.position; set => transform.position = value; }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field that gives back the assigned material, where Unity's getter hands out a
        /// copy for this renderer.
        /// </summary>
        public Material material;
    }

    /// <summary>A box of this size around its object's position.</summary>
    public class Collider : Component
    {
        /// <summary>
        /// Boxes never turn or scale, and every overlapping pair gets trigger messages, without the
        /// trigger flag or Rigidbody that Unity asks for.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision { }

    public class Animator : Component
    {
        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public void SetInteger(string name, int value) => integers[name] = value;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
