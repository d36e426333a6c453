// Stand-in for the Unity engine: the part of its API that the game's scripts call, run as play
// mode would (objects, life cycle, scenes, frames, input, coroutines, messages). Physics and
// drawing are not simulated. Host plays the part of Unity's player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static Object Live(Object o) => o is null || o.destroyed ? null : o;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object o)
        {
            // Destruction happens at once here and calls no OnDestroy, unlike Unity, which
            // destroys after the current frame's updates and calls OnDestroy.
            o.destroyed = true;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (var c in g.components) c.destroyed = true;
                g.transform.parent = null;
                Host.objects.Remove(g);
            }
        }

        /// <summary>
        /// A component here throws on the cast, unlike Unity, which keeps the component's
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>Copies the tree with its components' fields; fields that point inside the tree point to the copy.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, null, map);
            // Every field is copied here, private and unserialized ones too, unlike Unity, which
            // copies only serialized fields.
            foreach (var (from, to) in map)
                if (from is Component && !(from is Transform))
                    for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            var value = f.GetValue(from);
                            f.SetValue(to, value is Object o && map.TryGetValue(o, out var inCopy) ? inCopy : value);
                        }
            copy.transform.position = position;
            Host.Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, unlike Unity, which appends (Clone).
            var copy = new GameObject(g.name) { tag = g.tag, activeSelf = g.activeSelf };
            copy.transform.parent = parent;
            copy.transform.position = g.transform.position;
            copy.transform.localScale = g.transform.localScale;
            map[g] = copy;
            map[g.transform] = copy.transform;
            foreach (var c in g.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (var child in g.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool asset, kept;
        public string tag = "Untagged";
        public Transform transform;
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        internal bool Active => activeSelf && (transform.parent == null || transform.parent.gameObject.Active);
        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;
        internal IEnumerable<GameObject> Tree(bool all) => all || activeSelf
            ? transform.children.SelectMany(c => c.gameObject.Tree(all)).Prepend(this)
            : Enumerable.Empty<GameObject>();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Host.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Wake(this);
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A message that nothing handles is dropped silently here, unlike Unity, which by
            // default logs an error when no receiver is found.
            foreach (var c in components.ToArray()) Host.Call(c, methodName, value);
        }

        public static GameObject Find(string name) => Host.Live.FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Host.Live.FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            gameObject.Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Only a direct child's name matches here, unlike Unity, which also takes a path such as
        /// a/b.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            // Every yield here waits one frame whatever it yields, unlike Unity, which honours
            // yields such as WaitForSeconds; nothing is returned.
            if (routine.MoveNext()) Host.routines.Add((this, routine));
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            var asset = new T();
            Host.assets.Add(asset);
            return asset;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The path is ignored here and every asset made with CreateInstance is returned, unlike
        /// Unity, which loads only assets under that Resources path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object => Host.assets.OfType<T>().ToArray();
    }

    /// <summary>The host's part: scenes by build index, frames, keys and the Horizontal axis.</summary>
    public static class Host
    {
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static float horizontal;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<ScriptableObject> assets = new List<ScriptableObject>();
        internal static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
        internal static int? pendingScene;
        internal static int activeScene;
        static bool building;

        internal static IEnumerable<GameObject> Live => objects.Where(g => g.Active && !g.Root.asset);

        /// <summary>A prefab: an asset outside every scene, never updated or found.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        public static void Press(KeyCode key) => keysNext.Add(key);

        /// <summary>Ends everything: objects, kept ones and prefabs too, assets, scenes and input.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) Object.Destroy(g);
            assets.Clear();
            routines.Clear();
            scenes.Clear();
            keysNext.Clear();
            pendingScene = null;
            horizontal = 0;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            (keysDown, keysNext) = (keysNext, new HashSet<KeyCode>());
            if (pendingScene is int index)
            {
                pendingScene = null;
                Load(index);
            }
            var resumed = routines.ToArray();
            var behaviours = Live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.started))
                if (Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in behaviours.Where(b => b.started)) if (Runs(b)) Call(b, "Update");
            foreach (var r in resumed)
                if (r.owner == null || !r.routine.MoveNext()) routines.Remove(r);
        }

        static bool Runs(MonoBehaviour b) => b != null && b.enabled && b.gameObject.Active;

        static void Load(int index)
        {
            foreach (var g in objects.ToArray())
                if (g.transform.parent == null && !g.asset && !g.kept) Object.Destroy(g);
            activeScene = index;
            building = true;
            scenes[index]();
            building = false;
            foreach (var g in objects.Where(g => g.transform.parent == null).ToArray()) Wake(g);
        }

        internal static void Wake(GameObject g)
        {
            if (building || g.Root.asset || !g.Active) return;
            foreach (var c in g.Tree(false).SelectMany(o => o.components).ToArray())
                if (!c.awoken && c != null)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
        }

        internal static void Call(Component c, string name, object value = null)
        {
            var method = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { B, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
        /// <summary>
        /// An axis other than Horizontal gives 0 here, unlike Unity, which throws for an axis that
        /// is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axisName == "Horizontal" ? Host.horizontal : 0;
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Quit only raises quitting here and play goes on, unlike a Unity player, which closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;
        public RigidbodyType2D bodyType;
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds => default;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// The bounds here are centred on the origin, unlike Unity, whose bounds are centred on the
        /// collider in world space.
        /// </summary>
        public override Bounds bounds => new Bounds { extents = new Vector3(size.x / 2, size.y / 2, 0) };
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[] shape = new Vector2[0];
        public Vector2[] points { get => (Vector2[])shape.Clone(); set => shape = (Vector2[])value.Clone(); }
    }

    public struct Bounds
    {
        public Vector3 extents;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color green => new Color(0, 1, 0);
        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public class SerializeField : Attribute { }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the start of the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.activeScene };
    }
}
