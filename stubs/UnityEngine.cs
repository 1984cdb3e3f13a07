// Stand-in for the core of the Unity engine (UnityEngine), not Unity itself: only the members that
// the game's scripts, the host and the replacements call, with the life cycle and frame loop that
// the scripts rest on. Engine, Input.Hold and SceneManager's builders are the host's own handles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static T[] FindObjectsOfType<T>() where T : Component =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag;
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Sends no OnEnable or OnDisable, unlike Unity. The only message it brings is Awake, for
        /// behaviours not yet woken.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name, gameObject = this };
            components.Add(component);
            Engine.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// Any tag string matches here; Unity throws for a tag the project does not define.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        /// <summary>
        /// With no receiver nothing happens here; Unity's SendMessage logs an error by default.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Call(methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? FindObjectsOfType<Transform>().Where(t => t.parent == transform).Select(t => t.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        // Sends a message to a method of that name, private ones and those of base classes too.
        internal void Call(string message)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null)
                {
                    method.Invoke(this, null);
                    return;
                }
            }
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A world position that does not follow the parent. In Unity, moving a parent moves its
        /// children.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
        double yaw;

        // The scripts turn about Y only.
        public Vector3 right => new Vector3((float)Math.Cos(yaw), 0, -(float)Math.Sin(yaw));
        public Vector3 up => new Vector3(0, 1, 0);

        /// <summary>
        /// x and z are ignored here; Unity turns about all three axes.
        /// </summary>
        public void Rotate(float x, float y, float z) => yaw += y * Math.PI / 180;

        public Transform Find(string name) => GameObject.all.FirstOrDefault(g => g.transform.parent == this && g.name == name)?.transform;
    }

    /// <summary>
    /// The host's handle on the engine: one Frame call runs one frame of 0.02 s.
    /// </summary>
    public static class Engine
    {
        public static int frame;
        internal static bool building;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
            public int frame;
        }

        static List<Routine> routines = new List<Routine>();

        // Awake for every active behaviour that has not woken, unless a scene is being built.
        internal static void Wake()
        {
            if (building)
            {
                return;
            }
            foreach (GameObject g in GameObject.all.ToArray())
            {
                foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!behaviour.awoken && g.activeInHierarchy)
                    {
                        behaviour.awoken = true;
                        behaviour.Call("Awake");
                    }
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Resume(routine))
            {
                routines.Add(routine);
            }
        }

        static bool Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                return false;
            }
            routine.wait = routine.body.Current is WaitForSeconds w ? w.seconds : 0;
            routine.frame = frame;
            return true;
        }

        public static void Frame()
        {
            frame++;
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate");
                Physics2D.Step();
            }
            Send("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.frame == frame)
                {
                    continue;
                }
                routine.wait -= Time.deltaTime;
                if (!routine.owner.gameObject.activeInHierarchy || routine.wait <= 0 && !Resume(routine))
                {
                    routines.Remove(routine);
                }
            }
            if (Time.deltaTime > 0)
            {
                foreach (Animator animator in Object.FindObjectsOfType<Animator>())
                {
                    animator.Step(Time.deltaTime);
                }
            }
            Send("LateUpdate");
            SceneManagement.SceneManager.LoadPending();
        }

        // Start comes before a behaviour's first message of a frame.
        static void Send(string message)
        {
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call(message);
                }
            }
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

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Every frame is a fixed 0.02 s, so one FixedUpdate runs per frame at any positive time
        /// scale. In Unity, frame lengths follow real time, and FixedUpdate may run zero or several
        /// times a frame.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public enum KeyCode { Space, J, Escape }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static int pressedFrame;

        /// <summary>
        /// The host's handle: these keys are held from the next frame on, pressed anew then.
        /// </summary>
        public static void Hold(IEnumerable<KeyCode> keys)
        {
            held = new HashSet<KeyCode>(keys);
            pressedFrame = Engine.frame + 1;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => GetKey(key) && Engine.frame == pressedFrame;
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and returns; Unity ends the player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only and lost when the process ends; Unity stores them persistently.
        /// </summary>
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Screen
    {
        public const int width = 1920, height = 1080;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 up => new Vector2(0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 way = target - current;
            float distance = way.magnitude;
            return distance <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / distance);
        }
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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0, 1);
    }

    public struct Bounds
    {
        public Vector3 extents;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class SerializeField : Attribute { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public Vector3 ScreenToWorldPoint(Vector3 point) => new Vector3(
            transform.position.x + (point.x * 2 / Screen.width - 1) * orthographicSize * Screen.width / Screen.height,
            transform.position.y + (point.y * 2 / Screen.height - 1) * orthographicSize,
            point.z);
    }

    public class SpriteRenderer : Component
    {
        public Vector2 size;
        public Bounds bounds => new Bounds { extents = size * 0.5f };
    }

    /// <summary>
    /// A blank, named placeholder.
    /// </summary>
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true from then on. In Unity it turns false when a clip that does not
        /// loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
