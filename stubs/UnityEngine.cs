// A plain stand-in for the Unity engine, written from what the scripts in src/ call; it is not Unity.
// It holds objects, components, a 2D transform, box colliders, contacts, linecasts, coroutines and a
// frame step (see Engine.cs). It draws nothing, plays no sound or animation clip, has no gravity and no
// collision response; rotation is kept as Euler angles and plays no part in positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string ownName;
        public virtual string name { get => ownName; set => ownName = value; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Clones a GameObject with its children and components; the clone's root is active.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = Copy(original as GameObject, null, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var part)) f.SetValue(c, part);
            root.transform.position = position;
            root.transform.rotation = rotation;
            root.SetActive(true);
            return root as T;
        }

        static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name) { tag = g.tag };
            c.activeSelf = parent != null && g.activeSelf;
            c.transform.parent = parent;
            c.transform.localPosition = g.transform.localPosition;
            c.transform.localScale = g.transform.localScale;
            c.transform.rotation = g.transform.rotation;
            map[g] = c;
            map[g.transform] = c.transform;
            foreach (var k in g.comps.Where(k => k is not Transform))
            {
                var clone = (Component)k.MemberwiseClone();
                clone.gameObject = c;
                if (clone is Animator a) a.values = new Dictionary<string, float>(a.values);
                c.comps.Add(clone);
                map[k] = clone;
            }
            foreach (var child in g.transform.children.ToArray()) Copy(child.gameObject, c.transform, map);
            return c;
        }

        /// <summary>Takes the object out at once: a GameObject with its children, or one component.</summary>
        public static void Destroy(Object o)
        {
            if (!o) return;
            o.destroyed = true;
            if (o is GameObject g)
            {
                foreach (var k in g.comps) k.destroyed = true;
                foreach (var child in g.transform.children.ToArray()) Destroy(child.gameObject);
                g.transform.parent = null;
                Engine.objects.Remove(g);
            }
            else if (o is Component k) k.gameObject.comps.Remove(k);
        }

        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        internal List<Component> comps = new List<Component>();
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Engine.Enable(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            comps.Add(c);
            if (c is MonoBehaviour m && activeInHierarchy) Engine.Call(m, "OnEnable");
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public bool CompareTag(string t) => tag == t;
        public static GameObject FindGameObjectWithTag(string t) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == t);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield now; the frame step resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>Positions follow the parent's position and scale; rotation is the object's own.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        Transform up;

        public Transform parent
        {
            get => up;
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }

        Vector3 lossyScale => up == null ? localScale : Vector3.Scale(up.lossyScale, localScale);

        // The setter divides by a parent's scale of 1 or -1, the only scales that this game gives a parent.
        public Vector3 position
        {
            get => up == null ? localPosition : up.position + Vector3.Scale(up.lossyScale, localPosition);
            set => localPosition = up == null ? value : Vector3.Scale(up.lossyScale, value - up.position);
        }

        internal Vector2 halfScale => new Vector2(Math.Abs(lossyScale.x), Math.Abs(lossyScale.y)) * 0.5f;
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public void Translate(Vector3 translation) => localPosition += translation;
        public void Rotate(Vector3 eulers) => rotation = Quaternion.Euler(rotation.eulerAngles + eulers);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        // Equal within 1e-5 of each other, as the engine compares vectors.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta || m == 0 ? target : current + d * (maxDistanceDelta / m);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>Held as Euler angles in degrees, each kept in [0, 360).</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
        static float Wrap(float a) => (a % 360 + 360) % 360;
        public static Quaternion Euler(Vector3 e) => new Quaternion { eulerAngles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)) };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    /// <summary>A straight curve between two keys, held flat outside them.</summary>
    public class AnimationCurve
    {
        float t0, v0, t1, v1;
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };
        public float Evaluate(float time) => v0 + (v1 - v0) * Math.Clamp((time - t0) / (t1 - t0), 0, 1);
    }

    public static class Time
    {
        public static float deltaTime => 1 / 60f;
        public static float time { get; internal set; }
    }

    public enum KeyCode { Tab, Return, Escape, Space, E, R, KeypadEnter }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKeyDown => down.Count > 0;
    }

    /// <summary>Holds parameters only: the host plays the clips' events.</summary>
    public class Animator : Behaviour
    {
        internal Dictionary<string, float> values = new Dictionary<string, float>();
        public void SetBool(string n, bool value) => values[n] = value ? 1 : 0;
        public bool GetBool(string n) => values.GetValueOrDefault(n) != 0;
        public void SetFloat(string n, float value) => values[n] = value;
        public float GetFloat(string n) => values.GetValueOrDefault(n);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    /// <summary>A dynamic body moves by its velocity each frame; mass is 1.</summary>
    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal abstract (Vector2 min, Vector2 max) Bounds();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override (Vector2 min, Vector2 max) Bounds()
        {
            Vector2 c = transform.position, h = transform.halfScale;
            return (new Vector2(c.x - size.x * h.x, c.y - size.y * h.y), new Vector2(c.x + size.x * h.x, c.y + size.y * h.y));
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>The nearest enabled solid collider that the segment crosses, skipping those it starts inside.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
        {
            var hit = new RaycastHit2D();
            float best = 2;
            foreach (var c in Engine.Live<Collider2D>().Where(c => !c.isTrigger))
            {
                var (min, max) = c.Bounds();
                float enter = 0, leave = 1;
                bool inside = true;
                foreach (var (s, e, lo, hi) in new[] { (start.x, end.x, min.x, max.x), (start.y, end.y, min.y, max.y) })
                {
                    inside &= s > lo && s < hi;
                    if (s == e) { if (s < lo || s > hi) leave = -1; continue; }
                    float a = (lo - s) / (e - s), b = (hi - s) / (e - s);
                    enter = Math.Max(enter, Math.Min(a, b));
                    leave = Math.Min(leave, Math.Max(a, b));
                }
                if (!inside && enter <= leave && enter < best) { best = enter; hit.collider = c; }
            }
            return hit;
        }
    }

    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception e) => Log($"{e.GetType().Name}: {e.Message} (in {e.TargetSite?.DeclaringType?.Name}.{e.TargetSite?.Name})");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    /// <summary>Kept in memory for as long as the program runs.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => ints.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        /// <summary>Set by Quit: the host ends.</summary>
        public static bool quitRequested { get; private set; }
        public static void Quit() => quitRequested = true;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        /// <summary>What a click on the button calls, as wired in the scene.</summary>
        public Action onClick;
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
        /// <summary>The scene is emptied and built anew at the end of the frame, or at the next step.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}

namespace UnityStandardAssets._2D
{
    /// <summary>The engine's walking asset: not rebuilt, so it does nothing.</summary>
    public class Platformer2DUserControl : UnityEngine.MonoBehaviour { }

    /// <summary>The engine's character asset: not rebuilt, so it does nothing.</summary>
    public class PlatformerCharacter2D : UnityEngine.MonoBehaviour { }
}
