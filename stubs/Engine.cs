// Stand-in for the Unity engine and its UI: only what src/ and example/ call. Engine runs the scene's messages, frames and coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static bool loaded;

        public static void NewScene()
        {
            objects.Clear();
            routines.Clear();
            loaded = false;
            Time.timeScale = 1;
            Time.timeSinceLevelLoad = 0;
        }

        public static void LoadScene()
        {
            loaded = true;
            objects.Where(o => o.transform.parent == null && o.activeSelf).ToList().ForEach(Enable);
        }

        public static void Frame(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.timeSinceLevelLoad += Time.deltaTime;
            foreach (MonoBehaviour b in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
            {
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
                Call(b, "Update");
            }
            foreach (Coroutine c in routines.ToArray())
            {
                if (!c.done && (c.wait -= c.realtime ? dt : Time.deltaTime) <= 0)
                {
                    c.Next();
                }
            }
            routines.RemoveAll(c => c.done);
        }

        internal static object Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(o, args);

        internal static void Enable(GameObject o)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awake)
                {
                    b.awake = true;
                    Call(b, "Awake");
                }
                if (!b.on)
                {
                    b.on = true;
                    Call(b, "OnEnable");
                }
            }
            foreach (Transform t in o.transform.children.ToList().Where(t => t.gameObject.activeSelf))
            {
                Enable(t.gameObject);
            }
        }

        internal static void Disable(GameObject o)
        {
            // No OnDisable is called here, unlike Unity, which calls it on each enabled behaviour
            // whose object goes inactive.
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>())
            {
                b.on = false;
                routines.ForEach(c => c.done |= c.owner == b);
            }
            o.transform.children.ForEach(t => Disable(t.gameObject));
        }
    }

    public class Object
    {
        public virtual string name { get; set; }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = new Transform { gameObject = this, parent = parent };
            parent?.children.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (Engine.loaded && activeInHierarchy != was)
            {
                if (value) Engine.Enable(this); else Engine.Disable(this);
            }
        }

        /// <summary>
        /// Adding a component after LoadScene calls neither Awake nor OnEnable in this stub, unlike
        /// Unity, which calls them at once on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        /// <summary>
        /// Includes components on inactive children, unlike Unity, whose default skips them.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => GetComponents<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// A method no component has is silently skipped, unlike Unity's SendMessage, which by
        /// default logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                Engine.Call(c, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
    }

    public class Transform : Component
    {
        /// <summary>
        /// position and eulerAngles ignore the parent here, unlike Unity, where they are world
        /// values combined through the hierarchy.
        /// </summary>
        public Vector3 position, localEulerAngles, localScale = Vector3.one;
        public Transform parent;
        public List<Transform> children = new List<Transform>();
        public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, on, started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName), methodName);

        /// <summary>
        /// Starts even on an inactive object, unlike Unity, which refuses to.
        /// </summary>
        private Coroutine StartCoroutine(IEnumerator routine, string method)
        {
            Coroutine c = new Coroutine { routine = routine, owner = this, method = method };
            Engine.routines.Add(c);
            c.Next();
            return c;
        }

        public void StopCoroutine(string methodName) => Engine.routines.ForEach(c => c.done |= c.owner == this && c.method == methodName);

        public void StopCoroutine(Coroutine routine) => routine.done = true;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string method;
        internal float wait;
        internal bool realtime, done;

        internal void Next()
        {
            done |= !routine.MoveNext();
            // Only WaitForSeconds delays; a yielded IEnumerator or Coroutine resumes next frame,
            // unlike Unity, which waits for it to finish.
            WaitForSeconds w = routine.Current as WaitForSeconds;
            wait = w == null ? 0 : w.seconds;
            realtime = w is WaitForSecondsRealtime;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds) { }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, unscaledDeltaTime, timeSinceLevelLoad;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogError(object message) => Log(message);
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * System.Math.Clamp(t, 0, 1);
        public static int RoundToInt(float f) => (int)System.Math.Round(f);
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() => $"({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public class AnimationCurve
    {
        private float t0, v0, t1, v1;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };

        public float Evaluate(float time) => Mathf.Lerp(v0, v1, (time - t0) / (t1 - t0));
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }
    public class ScriptableObject : Object { }
    public class Collider : Component { }
    public class SerializeField : System.Attribute { }

    public class CreateAssetMenuAttribute : System.Attribute
    {
        public string menuName;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Only logs the clip and volume; Unity plays the sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("sound " + clip.name + " " + volumeScale);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private System.Action listeners;
            public void AddListener(System.Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }
}
