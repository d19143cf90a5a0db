// A stand-in for Unity's engine, not Unity: only the members this game's scripts and its host call.
// Engine.RunFrame plays one frame as Unity would: Start and Update by reflection, bodies moved, collisions sent,
// destroyed objects removed, then a LoadScene asked for during the frame carried out by the host's builder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, UpArrow, DownArrow, LeftArrow, RightArrow }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public Vector3 normalized { get { float length = MathF.Sqrt(x * x + y * y + z * z); return length > 0 ? this * (1 / length) : this; } }
    }

    public static class Mathf { public static float Pow(float f, float p) => MathF.Pow(f, p); }
    public static class Random { static readonly System.Random random = new(); public static int Range(int min, int max) => random.Next(min, max); }
    public static class Time { public static float deltaTime { get; internal set; } }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new(), before = new();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(int, int)> ignored = new();
        internal static (int, int) Pair(int layer1, int layer2) => (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
        public static void IgnoreLayerCollision(int layer1, int layer2) => ignored.Add(Pair(layer1, layer2));
    }

    public class Object
    {
        public virtual string name { get; set; }
        public static GameObject Instantiate(GameObject original) => original.Clone();
        public static void Destroy(GameObject obj) => obj.destroyed = true;
        public static void DestroyImmediate(GameObject obj) => Engine.objects.Remove(obj);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component CloneTo(GameObject copy) { var component = (Component)MemberwiseClone(); component.gameObject = copy; return component; }
    }

    public class Behaviour : Component { public bool enabled = true; }
    public class MonoBehaviour : Behaviour { }
    public class Transform : Component { public Vector3 position; public Transform parent; }

    public class GameObject : Object
    {
        internal bool destroyed;
        internal readonly List<Component> components = new();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;

        // A prefab is kept out of the scene: never updated, found or collided.
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            AddComponent<Transform>();
            if (!prefab) Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() { var component = new T { gameObject = this }; components.Add(component); return component; }
        /// <summary>
        /// A method that no component has is skipped without notice here; Unity by default logs an
        /// error when a message finds no receiver.
        /// </summary>
        public void SendMessage(string methodName) { foreach (var component in components.ToList()) Engine.Call(component, methodName); }
        /// <summary>
        /// A tag that is not defined gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(o => o.tag == tag).ToArray();

        internal GameObject Clone()
        {
            var copy = new GameObject(name + "(Clone)") { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.components.Clear();
            copy.components.AddRange(components.Select(c => c.CloneTo(copy)));
            return copy;
        }
    }

    public class AudioClip : Object { }
    public class AudioSource : Component
    {
        public AudioClip clip;
        public readonly List<AudioClip> played = new();
        /// <summary>
        /// Only records the clip for the host's report; nothing is played, unlike Unity.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }
    public class Animator : Component
    {
        public readonly List<string> triggers = new();
        /// <summary>
        /// Only records the name; no animation state changes, unlike Unity's Animator.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
    }
    // Mass 1, no gravity, no drag: a force acts for one fixed step of 0.02 s.
    public class Rigidbody2D : Component
    {
        public Vector3 velocity;
        public void AddForce(Vector3 force) => velocity += force * 0.02f;
    }
    public class Collision2D
    {
        internal Collision2D(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    // The host's side of the stand-in: it sets the scene builder and plays the frames.
    public static class Engine
    {
        public static Action<int> SceneBuilder;
        internal static readonly List<GameObject> objects = new();
        internal static int buildIndex;
        static int pending = -1;
        static bool inFrame;
        static readonly HashSet<Component> started = new();
        static HashSet<(GameObject, GameObject)> touching = new();

        internal static void Call(Component component, string method, params object[] args) =>
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, args);

        internal static void Load(int index)
        {
            if (inFrame) { pending = index; return; }
            objects.Clear();
            touching.Clear();
            Input.held.Clear();
            buildIndex = index;
            SceneBuilder(index);
            StartScripts();
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => o.activeSelf && !o.destroyed);

        // Unity calls Start once, before a script's first Update.
        static List<MonoBehaviour> StartScripts()
        {
            var scripts = Live().SelectMany(o => o.components).OfType<MonoBehaviour>().Where(s => s.enabled).ToList();
            foreach (var script in scripts) if (started.Add(script)) Call(script, "Start");
            return scripts;
        }

        public static void RunFrame(float deltaTime, IEnumerable<KeyCode> keys)
        {
            inFrame = true;
            Time.deltaTime = deltaTime;
            Input.before = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            foreach (var script in StartScripts()) if (objects.Contains(script.gameObject)) Call(script, "Update");

            var bodies = Live().Where(o => o.GetComponent<Rigidbody2D>() != null).ToList();
            foreach (var body in bodies) body.transform.position += body.GetComponent<Rigidbody2D>().velocity * deltaTime;
            var now = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < bodies.Count; i++)
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    GameObject a = bodies[i], b = bodies[j];
                    Vector3 apart = a.transform.position - b.transform.position;
                    // Any two bodies whose centres are under 1 unit apart on both axes touch here;
                    // Unity needs Collider2D shapes, and this stub has none.
                    if (Physics2D.ignored.Contains(Physics2D.Pair(a.layer, b.layer)) || Math.Abs(apart.x) >= 1 || Math.Abs(apart.y) >= 1) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (var component in a.components.ToList()) Call(component, "OnCollisionEnter2D", new Collision2D(b));
                    foreach (var component in b.components.ToList()) Call(component, "OnCollisionEnter2D", new Collision2D(a));
                }
            touching = now;
            objects.RemoveAll(o => o.destroyed);
            inFrame = false;
            if (pending >= 0) { int index = pending; pending = -1; Load(index); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex => Engine.buildIndex;
        public GameObject[] GetRootGameObjects() => Engine.objects.Where(o => o.transform.parent == null && !o.destroyed).ToArray();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
        /// <summary>
        /// Outside a frame the scene is built at once here, and during a frame at that frame's end;
        /// Unity completes LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
    }
}
