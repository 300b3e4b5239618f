// Stand-in for the Unity engine (UnityEngine): not Unity, a plain replacement with only the members that
// the game's scripts and the example call. Objects, components, the lifecycle messages (Awake, Start,
// Update, OnTriggerEnter, OnDestroy), coroutines and Invoke run as the scripts expect; sounds,
// vibration and rendering are the device's and do nothing here. The host's side (frames, scenes,
// touches, buttons) is the class Engine at the end of this file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Unity delays the actual destruction until after the current Update loop, but this stub
        /// destroys at once, so the object already compares equal to null on the caller's next
        /// line.
        /// </summary>
        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).keep = true;
        }

        // a destroyed object compares equal to null, as in Unity
        public static bool operator ==(Object a, Object b)
        {
            bool a_null = a is null || a.destroyed, b_null = b is null || b.destroyed;
            if (a_null || b_null) return a_null && b_null;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal bool keep;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Unity adds a component for each listed type. This stub only checks whether
            // RectTransform is listed, to pick the kind of transform, and adds none of the other
            // types.
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Unity sends OnEnable and OnDisable to the object's behaviours here; this stub sends
            // neither. It only wakes scripts that have not had Awake yet, or drops coroutines of
            // objects that are now inactive.
            if (Engine.building) return;
            if (value) Engine.Wake(this);
            else Engine.StopRoutines();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (!Engine.building && activeInHierarchy) Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wake_at;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        }

        // stops that routine only where this behaviour runs it
        public void StopCoroutine(IEnumerator routine) { Engine.routines.RemoveAll(r => ReferenceEquals(r.owner, this) && r.routine == routine); }

        public void Invoke(string methodName, float time)
        {
            MethodInfo m = Engine.Method(GetType(), methodName);
            if (m == null || m.GetParameters().Length > 0)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Engine.invokes.Add((this, m, Engine.time + time));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.Euler(0, 0, 0);
        Transform parent_;

        /// <summary>
        /// Only the parent link is kept. Position is a separate world value for each object and is
        /// never combined with the parent's, so, unlike Unity, a child does not move when its
        /// parent moves.
        /// </summary>
        public Transform parent
        {
            get => parent_;
            set
            {
                parent_?.gameObject.children.Remove(gameObject);
                parent_ = value;
                value?.gameObject.children.Add(gameObject);
            }
        }

        public void Translate(float x, float y, float z, Space relativeTo)
        {
            Vector3 v = new Vector3(x, y, z);
            position = position + (relativeTo == Space.Self ? rotation * v : v);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A Vector3 in this stub, where Unity's RectTransform.anchoredPosition is a Vector2.
        /// </summary>
        public Vector3 anchoredPosition;
    }

    public enum Space { World, Self }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            if (m <= maxDistanceDelta || m == 0f) return target;
            return current + d * (maxDistanceDelta / m);
        }

        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Quaternion
    {
        readonly float x, y, z, w;
        Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        static Quaternion Axis(float degrees, float ax, float ay, float az)
        {
            double h = degrees * Math.PI / 360;
            float s = (float)Math.Sin(h);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
        }

        // Unity's order: z, then x, then y
        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                                  a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                                  a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                                  a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    // art and sound: placeholders that carry a name
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class RuntimeAnimatorController : Object { public RuntimeAnimatorController(string name) { this.name = name; } }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool playOnAwake = true;
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>
        /// Any name is accepted and stored, since no controller defines the parameters; Unity warns
        /// and ignores a parameter that the controller does not have.
        /// </summary>
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public bool enabled = true;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class CapsuleCollider : Collider { }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, so everything is lost when the process ends; Unity saves
        /// PlayerPrefs on the device across sessions.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return prefs.TryGetValue(key, out object v) && v is float f ? f : 0f; }
        public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public enum RuntimePlatform { Android }
    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Stationary, Ended }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub; Unity reports the platform the player really runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static event Action quitting;
        /// <summary>
        /// Only raises quitting here, and the program goes on; Unity closes the application.
        /// </summary>
        public static void Quit() { quitting?.Invoke(); }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public struct Touch
    {
        public Vector3 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch? touch;
        internal static KeyCode? key;
        public static int touchCount => touch.HasValue ? 1 : 0;
        /// <summary>
        /// The index is ignored and touchCount is at most 1 in this stub; Unity tracks several
        /// fingers, one Touch for each index.
        /// </summary>
        public static Touch GetTouch(int index) { return touch.Value; }
        public static bool GetKeyDown(KeyCode key) { return Input.key == key; }
    }

    // The host's side: what Unity's player does with the scenes and what a person does on the phone.
    // One thread: every script call runs inside a task on MainLoop, so that a continuation a script
    // starts (GetValueAsync().ContinueWithOnMainThread, or ContinueWith) is queued here and runs right
    // after the frame.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, MethodInfo method, double at)> invokes = new List<(MonoBehaviour, MethodInfo, double)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly MainLoop loop = new MainLoop();
        internal static TaskScheduler main_thread => loop;
        static string pending_scene;
        internal static bool building;
        internal static double time;
        internal static string active_scene = "";

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        // destroys every object, kept ones too, and clears the input: a new start of the game
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Destroy(go);
            routines.Clear();
            invokes.Clear();
            pending_scene = null;
            Input.touch = null;
            Input.key = null;
            active_scene = "";
        }

        internal static MethodInfo Method(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo m = type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (m != null) return m;
            }
            return null;
        }

        // a script's exception is logged and the game goes on, as in Unity
        static void Send(Component target, string message, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), message);
            if (m == null || m.GetParameters().Length != args.Length) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static void Call(Action action)
        {
            Task task = new Task(action);
            task.RunSynchronously(loop);
            if (task.IsFaulted) ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
        }

        internal static void Wake(GameObject root)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy || !IsUnder(go, root)) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && go.activeInHierarchy)
                    {
                        mb.awoken = true;
                        Send(mb, "Awake");
                    }
            }
        }

        static bool IsUnder(GameObject go, GameObject root)
        {
            if (root == null) return true;
            for (Transform t = go.transform; t != null; t = t.parent)
                if (ReferenceEquals(t.gameObject, root)) return true;
            return false;
        }

        // OnDestroy goes to each script that was awoken
        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                objects.Remove(go);
                foreach (Component c in go.components) c.destroyed = true;
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                foreach (GameObject child in go.children.ToArray()) Destroy(child);
            }
            else if (obj is Component comp)
            {
                comp.gameObject.components.Remove(comp);
                if (comp is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
            }
            StopRoutines();
        }

        // an inactive or destroyed object's coroutines stop; a destroyed one's invokes too
        internal static void StopRoutines()
        {
            routines.RemoveAll(r => r.owner.destroyed || !r.owner.gameObject.activeInHierarchy);
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            routines.Remove(c);
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); return; }
            if (!more || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) return;
            c.wake_at = time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            routines.Add(c);
        }

        public static void Load(string scene)
        {
            if (!scenes.TryGetValue(scene, out Action build))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Call(() =>
            {
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null && !go.keep) Destroy(go);
                active_scene = scene;
                building = true;
                try { build(); }
                finally { building = false; }
                Wake(null);
            });
        }

        internal static void LoadAtEndOfFrame(string scene) { pending_scene = scene; }

        // one frame of dt seconds: Start, Update, due coroutines and invokes, then the continuations
        // of the tasks started, then the input of this frame ends and a scene asked for is loaded
        public static void Frame(float dt)
        {
            Call(() =>
            {
                Time.deltaTime = dt;
                time += dt;
                List<MonoBehaviour> scripts = new List<MonoBehaviour>();
                foreach (GameObject go in objects.ToArray())
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb) scripts.Add(mb);
                foreach (MonoBehaviour mb in scripts)
                    if (Runs(mb) && mb.awoken && !mb.started)
                    {
                        mb.started = true;
                        Send(mb, "Start");
                    }
                foreach (MonoBehaviour mb in scripts)
                    if (Runs(mb) && mb.started) Send(mb, "Update");
                foreach (Coroutine c in routines.ToArray())
                    if (routines.Contains(c) && c.wake_at <= time + 1e-6) Step(c);
                foreach (var i in invokes.ToArray())
                    if (i.at <= time + 1e-6 && invokes.Remove(i) && !i.owner.destroyed)
                    {
                        try { i.method.Invoke(i.owner, null); }
                        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                    }
                loop.Drain();
            });
            Input.key = null;
            if (Input.touch is Touch t)
                Input.touch = t.phase == TouchPhase.Ended ? null : new Touch { position = t.position, phase = TouchPhase.Stationary };
            if (pending_scene != null)
            {
                string scene = pending_scene;
                pending_scene = null;
                Load(scene);
            }
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        public static void Run(float seconds, float dt = 1f / 30)
        {
            for (int n = (int)Math.Round(seconds / dt); n > 0; n--) Frame(dt);
        }

        // a finger on the screen, moved, lifted (the lift is seen for one frame, as TouchPhase.Ended)
        public static void TouchDown(Vector3 position) { Input.touch = new Touch { position = position, phase = TouchPhase.Began }; }
        public static void TouchUp() { if (Input.touch is Touch t) Input.touch = new Touch { position = t.position, phase = TouchPhase.Ended }; }
        public static void PressKey(KeyCode key) { Input.key = key; }

        // a press calls the button's handler only while the Button is enabled and its object active
        public static bool Press(GameObject target)
        {
            UI.Button button = target.GetComponent<UI.Button>();
            if (button == null || !button.enabled || !target.activeInHierarchy) return false;
            Call(() =>
            {
                try { button.onClick.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
            });
            return true;
        }

        // two objects touch: OnTriggerEnter goes to each side's scripts with the other's collider
        public static bool Contact(GameObject a, GameObject b)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (ca == null || cb == null || !ca.enabled || !cb.enabled || !a.activeInHierarchy || !b.activeInHierarchy) return false;
            Call(() =>
            {
                foreach (Component c in a.components.ToArray())
                    if (c is MonoBehaviour) Send(c, "OnTriggerEnter", cb);
                foreach (Component c in b.components.ToArray())
                    if (c is MonoBehaviour) Send(c, "OnTriggerEnter", ca);
            });
            return true;
        }

        sealed class MainLoop : TaskScheduler
        {
            readonly Queue<Task> queue = new Queue<Task>();
            protected override void QueueTask(Task task) { lock (queue) queue.Enqueue(task); }
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) { return !taskWasPreviouslyQueued && TryExecuteTask(task); }
            protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }

            internal void Drain()
            {
                while (true)
                {
                    Task task;
                    lock (queue)
                    {
                        if (queue.Count == 0) return;
                        task = queue.Dequeue();
                    }
                    TryExecuteTask(task);
                    if (task.IsFaulted) Debug.LogException(task.Exception.InnerException);
                }
            }
        }
    }
}
