// Stand-in for the Unity engine (UnityEngine): not the engine, a plain host that lets the game's scripts run
// on this machine. It keeps one scene of GameObjects, sends the scripts' messages, and runs a frame loop of
// 0.02 s with Invokes, coroutines and destroys; the console player in example/ builds the scene and gives
// the input through Host. Only what the game calls is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// The engine's own loop: the scene, the frame, the input and the Resources; the player and the tests drive it.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 0.02f;
        public static bool Quit { get; internal set; }
        public static int Exceptions { get; internal set; }
        internal static double time, levelStart;
        internal static bool mouseDown;
        internal static Vector3 mousePosition;
        internal static KeyCode keyDown;
        internal static int holding;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(double at, MonoBehaviour owner, string method)> invokes = new List<(double, MonoBehaviour, string)>();
        static readonly List<(double at, Action action)> timers = new List<(double, Action)>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Unloads the scene there was; what is made until EndScene gets no messages.</summary>
        public static void BeginScene(int seed = 1)
        {
            Unload();
            holding = 1;
            Quit = false;
            levelStart = time;
            Random.InitState(seed);
        }

        /// <summary>Every active component of the scene gets Awake, then OnEnable; Start comes on the first frame.</summary>
        public static void EndScene()
        {
            holding = 0;
            Activate(objects.Where(g => g.transform.parent == null).ToList());
        }

        public static void Unload()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList())
                DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            invokes.Clear();
            timers.Clear();
            toDestroy.Clear();
            resources.Clear();
            LeanTween.Clear();
        }

        /// <summary>Makes the object an asset outside the scene, as a prefab is: never updated or found, copied by Instantiate.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            var go = obj as GameObject ?? ((Component)(object)obj).gameObject;
            go.transform.SetParent(null, false);
            foreach (var g in Tree(go))
            {
                g.asset = true;
                objects.Remove(g);
                behaviours.RemoveAll(b => b.gameObject == g);
            }
            return obj;
        }

        /// <summary>Registers an asset for Resources.Load under the name.</summary>
        public static void AddResource(string name, Object asset) { resources[name] = asset; }

        /// <summary>One frame; the UI's event, such as a click, comes after the frame's Starts, as the engine's event system does.</summary>
        public static void Step(Action ui = null)
        {
            time += FrameTime;
            foreach (var t in timers.Where(t => t.at <= time + 1e-6).ToList())
            {
                timers.Remove(t);
                Guard(t.action);
            }
            foreach (var i in invokes.Where(i => i.at <= time + 1e-6).ToList())
            {
                invokes.Remove(i);
                if (i.owner == null)
                    continue;
                var m = Find(i.owner.GetType(), i.method);
                if (m == null)
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else
                    Guard(() => m.Invoke(i.owner, null));
            }
            // Coroutines resume before Start and Update here; in Unity, yield null and
            // WaitForSeconds resume after Update.
            foreach (var r in routines.ToList())
                if (!r.done && Ready(r))
                    Advance(r);
            routines.RemoveAll(r => r.done);
            for (bool any = true; any;)
            {
                any = false;
                foreach (var b in behaviours.ToList())
                    if (!b.started && b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                    {
                        b.started = any = true;
                        Send(b, "Start");
                    }
            }
            if (ui != null)
                Guard(ui);
            foreach (var name in new[] { "FixedUpdate", "Update" })
                foreach (var b in behaviours.Where(Live).ToList())
                    if (Live(b))
                        Send(b, name);
            LeanTween.Update(FrameTime);
            while (toDestroy.Count > 0)
            {
                var o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            mouseDown = false;
            keyDown = KeyCode.None;
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0 && !Quit; n--)
                Step();
        }

        /// <summary>A touch at a world point, held for one frame.</summary>
        public static void Tap(float x, float y)
        {
            mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
            mouseDown = true;
            Step();
        }

        /// <summary>A key down for one frame.</summary>
        public static void Key(KeyCode key)
        {
            keyDown = key;
            Step();
        }

        internal static void Later(float seconds, Action action) { timers.Add((time + seconds, action)); }

        static bool Live(MonoBehaviour b) { return b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
                foreach (var g in Tree(c.gameObject))
                    yield return g;
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found))
                return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = found;
        }

        /// <summary>Sends a message as Unity does: the most derived method of that name, private or not; an IEnumerator it returns runs as a coroutine.</summary>
        internal static bool Send(MonoBehaviour b, string name)
        {
            var m = Find(b.GetType(), name);
            if (m == null)
                return false;
            Guard(() =>
            {
                if (m.Invoke(b, null) is IEnumerator e)
                    b.StartCoroutine(e);
            });
            return true;
        }

        internal static void Created(GameObject go)
        {
            if (!go.asset)
                objects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b && !c.gameObject.asset)
            {
                behaviours.Add(b);
                if (holding == 0 && c.gameObject.activeInHierarchy)
                    Activate(new List<GameObject> { c.gameObject }, b);
            }
        }

        static void Activate(List<GameObject> roots, MonoBehaviour only = null)
        {
            var list = roots.SelectMany(Tree).Where(g => g.activeInHierarchy && !g.asset)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => only == null || b == only).ToList();
            foreach (var b in list)
                if (!b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            foreach (var b in list)
                if (!b.on && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.on = true;
                    Send(b, "OnEnable");
                }
        }

        static void Deactivate(GameObject root)
        {
            foreach (var b in Tree(root).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                Disable(b);
        }

        static void Disable(MonoBehaviour b)
        {
            if (b.on)
            {
                b.on = false;
                Send(b, "OnDisable");
            }
            if (!b.gameObject.activeInHierarchy || b.destroyed)
                foreach (var r in routines.Where(r => r.owner == b))
                    r.done = true;
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            if (holding > 0 || go.asset || was == go.activeInHierarchy)
                return;
            if (was)
                Deactivate(go);
            else
                Activate(new List<GameObject> { go });
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (holding > 0 || b.gameObject.asset || !b.awoken || !b.gameObject.activeInHierarchy)
                return;
            if (b.enabled && !b.on)
            {
                b.on = true;
                Send(b, "OnEnable");
            }
            else if (!b.enabled)
                Disable(b);
        }

        internal static void Destroy(Object o)
        {
            if (!(o is null) && !o.destroyed && !toDestroy.Contains(o))
                toDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed)
                return;
            if (o is GameObject go)
            {
                var tree = Tree(go).ToList();
                foreach (var g in tree)
                    foreach (var c in g.components.ToList())
                        DestroyNow(c);
                foreach (var g in tree)
                {
                    g.destroyed = g.transform.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
            }
            else if (o is Component c)
            {
                // Destroying a Transform is skipped without a word here; Unity also refuses it but
                // logs an error.
                if (c is Transform)
                    return;
                if (c is MonoBehaviour b)
                {
                    b.destroyed = true;
                    Disable(b);
                    if (b.awoken)
                        Send(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
                o.destroyed = true;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            routines.Add(c);
            Advance(c);
            return c;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _: return time + 1e-6 >= c.resumeAt;
                case WaitUntil u: return u.predicate();
                case Coroutine inner: return inner.done;
                default: return true;
            }
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
                c.wait = c.routine.Current;
                if (c.wait is WaitForSeconds w)
                    c.resumeAt = time + w.seconds;
                else if (c.wait is IEnumerator e)
                    c.wait = Start(c.owner, e);
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) { invokes.Add((time + delay, owner, method)); }

        /// <summary>Instantiate: copies the whole hierarchy, its components made with their constructors and their serialized fields copied, references inside it pointing at the copies.</summary>
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            holding++;
            var copy = CopyTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
                copy.transform.SetParent(parent, false);
            copy.transform.localPosition = parent != null && !worldPositionStays ? source.transform.localPosition : source.transform.position;
            if (parent != null && worldPositionStays)
                copy.transform.position = source.transform.position;
            holding--;
            if (holding == 0 && copy.activeInHierarchy)
                Activate(new List<GameObject> { copy });
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var copy = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                map[c] = copy;
                Added(copy);
            }
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, Map(f.GetValue(from), map));
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++)
                    n.SetValue(Map(a.GetValue(i), map), i);
                return n;
            }
            // Arrays get a fresh copy, but lists and other reference fields stay shared between
            // original and copy, whereas Unity gives the copy its own serialized lists and
            // serializable objects.
            return value is Array plain ? plain.Clone() : value;
        }

        internal static T Load<T>(string name) where T : Object
        {
            if (resources.TryGetValue(name, out var found))
                return found as T ?? (found as GameObject)?.GetComponent<T>();
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".json");
            if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)) || !File.Exists(file))
                return null;
            var asset = (T)JsonSerializer.Deserialize(File.ReadAllText(file), typeof(T), new JsonSerializerOptions { IncludeFields = true });
            asset.name = name;
            resources[name] = asset;
            return asset;
        }
    }

    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, true); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Host.Clone(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Host.Clone(original, parent, worldPositionStays); }
        public static void Destroy(Object obj) { Host.Destroy(obj); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Host.Created(this);
            foreach (var t in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
                AddComponent(t);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null)
                    AddComponent(r.type);
            var c = Attach((Component)Activator.CreateInstance(type, true));
            Host.Added(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T GetComponentInChildren<T>()
        {
            return Host.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Host.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            Host.ActivationChanged(this, was);
        }

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                received |= Host.Send(b, methodName);
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

        /// <summary>
        /// Rotation is not modeled: the world position is the parent's position plus the local
        /// position scaled by the parent's lossy scale, whereas Unity also applies rotation.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var world = position;
            bool was = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
                position = world;
            Host.ActivationChanged(gameObject, was);
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        [SerializeField] bool behaviourEnabled = true;

        public bool enabled
        {
            get { return behaviourEnabled; }
            set
            {
                if (behaviourEnabled == value)
                    return;
                behaviourEnabled = value;
                if (this is MonoBehaviour b)
                    Host.EnabledChanged(b);
            }
        }

        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, on, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.Start(this, routine); }
        public void Invoke(string methodName, float time) { Host.Invoke(this, methodName, time); }
    }

    public class ScriptableObject : Object { }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double resumeAt;
        internal bool done;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public static class Resources
    {
        /// <summary>
        /// Finds only assets given to Host.AddResource, or a ScriptableObject read from a JSON file
        /// under Resources beside the program; anything else gives null, where Unity loads any
        /// asset kind from a Resources folder.
        /// </summary>
        public static T Load<T>(string path) where T : Object { return Host.Load<T>(path); }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at the frame length, where Unity's varies with each frame's real duration.
        /// </summary>
        public static float deltaTime { get { return Host.FrameTime; } }
        public static float timeSinceLevelLoad { get { return (float)(Host.time - Host.levelStart); } }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Host.mousePosition; } }
        /// <summary>
        /// Only button 0 is ever down; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && Host.mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && Host.keyDown == key; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 screen; Unity reports the real window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Application
    {
        /// <summary>
        /// Logs and sets Host.Quit, which stops Host.Run, rather than closing the application as
        /// Unity's player does.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.Quit = true;
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// Prints instead of vibrating a device.
        /// </summary>
        public static void Vibrate() { Console.WriteLine("(vibrate)"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        public static void LogException(Exception exception)
        {
            Host.Exceptions++;
            Console.WriteLine("Exception: " + exception);
        }
    }

    /// <summary>Kept in memory; the player loads and saves them as a file of key=value lines.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }

        public static void LoadFile(string path)
        {
            ints.Clear();
            if (File.Exists(path))
                foreach (var line in File.ReadAllLines(path).Where(l => l.Contains('=')))
                    ints[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
        }

        public static void SaveFile(string path) { File.WriteAllLines(path, ints.Select(p => p.Key + "=" + p.Value)); }
    }

    /// <summary>Seeded, so every run is the same.</summary>
    public static class Random
    {
        static System.Random rng = new System.Random(1);

        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// Never returns max, unlike Unity's float Range, which can return either end.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = rng.NextDouble() * 2 * Math.PI, radius = Math.Sqrt(rng.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}
