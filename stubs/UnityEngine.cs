// Stand-in for the game engine (UnityEngine): objects, components, their lifecycle, coroutines,
// messages, time, scenes and prefs, as far as the game's scripts use them. Nothing is rendered.
// The host (the example and the tests) drives it with Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Alive(Object o) => (object)o != null && !o.destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => !Alive(a) || !Alive(b) ? !Alive(a) && !Alive(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name; Unity's ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object o) => Engine.destroyQueue.Add(o);

        public static void DontDestroyOnLoad(Object o)
        {
            var g = o is Component c ? c.gameObject : o as GameObject;
            if ((object)g != null) g.kept = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            var copy = Engine.Clone(source, null, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var comp in map.Values.OfType<Component>())
                foreach (var f in Engine.Fields(comp.GetType()))
                    if (f.GetValue(comp) is Object r && map.TryGetValue(r, out var mapped)) f.SetValue(comp, mapped);
            copy.SetActive(source.activeSelf);
            return original is Component ? (T)map[original] : (T)(Object)copy;
        }

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() => Engine.Live().SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        internal bool active = true;
        /// <summary>
        /// Any string can be set as a tag here; Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        /// <summary>A Transform type among components (RectTransform) becomes the object's transform.</summary>
        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            var t = components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            transform = (Transform)Activator.CreateInstance(t);
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (var c in components.Where(c => !typeof(Transform).IsAssignableFrom(c))) AddComponent(c);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m && activeInHierarchy) Engine.Wake(m);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>() => activeInHierarchy
            ? components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray()
            : new T[0];

        public void SendMessage(string methodName, object value = null)
        {
            // If no behaviour has the method, nothing happens here; Unity's default option
            // requires a receiver and logs an error in that case.
            foreach (var m in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(m, methodName, value);
        }

        public void SendMessageUpwards(string methodName, object value = null)
        {
            for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
        public void SendMessageUpwards(string methodName, object value = null) => gameObject.SendMessageUpwards(methodName, value);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy)
                {
                    if (value) Engine.Wake(m);
                    else Engine.Disable(m);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in Engine.coroutines.Where(c => c.routine == routine)) co.done = true;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int frame;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        /// <summary>
        /// Matches only a direct child by its exact name; Unity's lookup also takes a
        /// slash-separated path through descendants.
        /// </summary>
        public Transform FindChild(string n) => children.FirstOrDefault(c => c.name == n);
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null) { localPosition = value; return; }
                var v = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                var s = parent.lossyScale;
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        /// <summary>Keeps the world position and rotation unless worldPositionStays is false.</summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var pos = position;
            var rot = rotation;
            bool was = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (!was && gameObject.activeInHierarchy) Engine.Activate(gameObject);
            else if (was && !gameObject.activeInHierarchy) Engine.Deactivate(gameObject);
        }

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void Translate(Vector3 translation) => position += TransformDirection(translation);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    /// <summary>The host's side of the stand-in: frames, scenes, keys and messages to everything.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly List<Action> posted = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;
        static string pendingScene;

        /// <summary>The scene last loaded.</summary>
        public static string Scene { get; private set; }
        /// <summary>Called with the scene's name when a scene loads, so the host can build it.</summary>
        public static event Action<string> SceneLoaded;

        /// <summary>One frame: Start, posted work, FixedUpdate, Update, coroutines, LateUpdate, then destroys and a scene load.</summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            var work = posted.ToArray();
            posted.Clear();
            foreach (var m in Behaviours())
                if (!m.started && Runs(m)) { m.started = true; Call(m, "Start"); }
            foreach (var a in work) a();
            // FixedUpdate runs exactly once per Step whatever the deltaTime; Unity calls it zero
            // or several times a frame to keep a fixed timestep.
            foreach (var m in Behaviours()) if (m.started && Runs(m)) Call(m, "FixedUpdate");
            foreach (var m in Behaviours()) if (m.started && Runs(m)) Call(m, "Update");
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.frame < frame && Time.time >= co.resumeAt) Advance(co);
            coroutines.RemoveAll(c => c.done);
            foreach (var m in Behaviours()) if (m.started && Runs(m)) Call(m, "LateUpdate");
            keys.Clear();
            foreach (var o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        /// <summary>Runs the action in the next Step, after Start and before FixedUpdate; one posted during a Step waits for the one after.</summary>
        public static void Post(Action action) => posted.Add(action);

        public static void PressKey(KeyCode key) => keys.Add(key);

        /// <summary>Sends a message to every behaviour of every active object.</summary>
        public static void Broadcast(string methodName, object value = null)
        {
            foreach (var g in Live()) g.SendMessage(methodName, value);
        }

        /// <summary>Loads a scene now: what DontDestroyOnLoad did not keep goes.</summary>
        public static void LoadScene(string sceneName)
        {
            pendingScene = null;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToArray()) DestroyNow(g);
            Time.timeSinceLevelLoad = 0;
            Scene = sceneName;
            SceneLoaded?.Invoke(sceneName);
        }

        internal static void RequestScene(string sceneName) => pendingScene = sceneName;

        /// <summary>Removes every object and all time, keys and prefs, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(g);
            coroutines.Clear(); destroyQueue.Clear(); posted.Clear(); keys.Clear();
            pendingScene = Scene = null;
            Time.time = Time.deltaTime = Time.timeSinceLevelLoad = 0;
            PlayerPrefs.DeleteAll();
        }

        /// <summary>Takes the object and its children out of the scene.</summary>
        internal static GameObject Unlist(GameObject g)
        {
            objects.Remove(g);
            foreach (var child in g.transform.children) Unlist(child.gameObject);
            return g;
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToArray();
        static MonoBehaviour[] Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        static bool Runs(MonoBehaviour m) => m.enabled && !m.destroyed && m.gameObject.activeInHierarchy;

        internal static void Activate(GameObject g)
        {
            foreach (var m in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!g.activeInHierarchy) return;
                Wake(m);
            }
            foreach (var child in g.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
            if (m.enabled && !m.live && m.gameObject.activeInHierarchy) { m.live = true; Call(m, "OnEnable"); }
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            foreach (var m in g.components.OfType<MonoBehaviour>().ToArray()) Disable(m);
            foreach (var co in coroutines.Where(c => c.owner.gameObject == g)) co.done = true;
        }

        internal static void Disable(MonoBehaviour m)
        {
            if (m.live) { m.live = false; Call(m, "OnDisable"); }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            // No OnDestroy is ever called here, and a component destroyed on its own gets no
            // OnDisable either; Unity calls both.
            if (o is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; return; }
            var g = (GameObject)o;
            if (g.activeInHierarchy) Deactivate(g);
            foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (var comp in g.components) comp.destroyed = true;
            foreach (var co in coroutines.Where(co => co.owner.gameObject == g)) co.done = true;
            g.transform.parent?.children.Remove(g.transform);
            g.destroyed = true;
            objects.Remove(g);
        }

        internal static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
                return;
            }
            co.frame = frame;
            // Any yielded value other than WaitForSeconds, including a nested Coroutine, resumes
            // on the next Step; in Unity, yielding a Coroutine waits until that coroutine
            // finishes.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        /// <summary>Calls a method by name, public or not, with no argument or one; one that returns IEnumerator is started as a coroutine.</summary>
        internal static void Call(MonoBehaviour m, string name, object value = null)
        {
            var key = (m.GetType(), name);
            if (!methods.TryGetValue(key, out var mi))
            {
                for (var t = m.GetType(); mi == null && t != null; t = t.BaseType)
                    mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = mi;
            }
            if (mi == null) return;
            try
            {
                if (mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator routine) m.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name, source.transform.GetType()) { tag = source.tag };
            copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            var t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (t is RectTransform rt) rt.rect = ((RectTransform)source.transform).rect;
            if (parent != null) t.SetParent(parent);
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                // Copies every instance field, private ones included; Unity's Instantiate copies
                // only serialized fields, so private state that is not serialized starts at its
                // default there.
                foreach (var f in Fields(c.GetType())) f.SetValue(n, f.GetValue(c));
                if (n is MonoBehaviour m) m.awoken = m.started = m.live = false;
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children.ToArray())
                Clone(child.gameObject, t, map).SetActive(child.gameObject.activeSelf);
            return copy;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Engine.RequestScene(name);
    }

    /// <summary>The prefabs by name, as the host registers them; each builder returns its object inactive.</summary>
    public static class Resources
    {
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();

        /// <summary>The prefab as an asset: out of the scene, so never woken or found; Instantiate makes a live copy of it.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // A path with no registered builder throws KeyNotFoundException here, where Unity's
            // Resources.Load returns null. Each call also builds a new object, where Unity returns
            // the same loaded asset.
            var asset = Engine.Unlist(Prefabs[path]());
            asset.active = true;
            return asset as T;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process; Unity stores PlayerPrefs on disk, so they
        /// survive between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public enum KeyCode { None, Space }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class Random
    {
        /// <summary>
        /// A fixed seed of 1 makes every run give the same sequence; Unity seeds its generator
        /// differently at each start.
        /// </summary>
        static readonly System.Random random = new System.Random(1);
        /// <summary>
        /// Never returns max, since NextDouble stays below 1; Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Abs(float v) => Math.Abs(v);
        public static float Sign(float v) => v >= 0 ? 1 : -1;
        public static int FloorToInt(float v) => (int)Math.Floor(v);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
