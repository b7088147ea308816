// Stand-in for the Unity engine: the frame loop that the start program drives, messages called by
// name, time, input, the screen, the camera, PlayerPrefs, logging and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Stand-in only: what Unity's player loop does, one fixed frame at a time.</summary>
    public static class Engine
    {
        /// <summary>
        /// Each frame advances a fixed 0.02 s, and deltaTime always returns that value. Unity's
        /// deltaTime is instead the measured time of the last frame.
        /// </summary>
        public const float frameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static bool loading, inFrame;
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Start for new behaviours, physics, then the UI's events (such as a button's click) and
        /// every Update, coroutines, then destruction.
        /// </summary>
        public static void Frame(Action uiEvents = null)
        {
            inFrame = true;
            Time.now += frameTime;
            foreach (var mb in Behaviours().Where(mb => !mb.started && mb.enabled))
            {
                mb.started = true;
                Send(mb, "Start");
            }
            Physics.Simulate();
            uiEvents?.Invoke();
            foreach (var mb in Behaviours().Where(mb => mb.started && mb.enabled)) Send(mb, "Update");
            foreach (var mb in Behaviours())
                foreach (var c in mb.coroutines.ToList())
                    if (!c.done && c.Ready) Step(mb, c);
            DestroyMarked();
            Input.EndFrame();
            inFrame = false;
            SceneManagement.SceneManager.LoadPending();
        }

        static List<MonoBehaviour> Behaviours() =>
            components.OfType<MonoBehaviour>().Where(mb => !mb.destroyed && mb.gameObject.activeInHierarchy).ToList();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message on one component by name, private ones too; an exception is logged.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            var method = FindMethod(c.GetType(), message);
            if (method == null || method.GetParameters().Length != args.Length) return;
            try
            {
                method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void SendToObject(GameObject g, string message, object arg)
        {
            foreach (var c in g.components.OfType<MonoBehaviour>().ToList()) Send(c, message, arg);
        }

        internal static void Activate(GameObject g)
        {
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) Activate(mb);
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled) Send(mb, "OnEnable");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, name = name };
            owner.coroutines.Add(c);
            Step(owner, c);
            return c;
        }

        static void Step(MonoBehaviour owner, Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.Stop(owner);
                return;
            }
            c.wait = c.routine.Current;
            // Here WaitForSecondsRealtime counts the same frame time as WaitForSeconds, while in
            // Unity it runs on unscaled real time.
            c.resumeAt = Time.now + (c.wait is WaitForSeconds w ? w.seconds : c.wait is WaitForSecondsRealtime r ? r.seconds : 0);
        }

        internal static GameObject Clone(GameObject original, Vector3? position = null, Quaternion? rotation = null)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(original, null, map);
            copy.transform.position = position ?? original.transform.position;
            copy.transform.rotation = rotation ?? original.transform.rotation;
            // References inside the copied tree point at the copies, as Unity does.
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
            if (!loading)
                foreach (var g in copy.Subtree().Where(g => g.activeInHierarchy).ToList()) Activate(g);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = g;
            map[source.transform] = g.transform;
            g.SetActive(source.activeSelf);
            g.transform.parent = parent;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.rotation = source.transform.rotation;
            g.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
                map[c] = c.CloneFor(g);
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        internal static void MarkForDestroy(Object obj) => toDestroy.Add(obj);

        static void DestroyMarked()
        {
            var marked = toDestroy.ToList();
            toDestroy.Clear();
            foreach (var obj in marked.Where(o => !o.destroyed))
            {
                if (obj is GameObject g)
                {
                    var tree = g.Subtree().ToList();
                    foreach (var mb in tree.SelectMany(t => t.components).OfType<MonoBehaviour>().ToList()) Remove(mb);
                    foreach (var t in tree)
                    {
                        foreach (var c in t.components) Remove(c);
                        t.destroyed = true;
                        objects.Remove(t);
                    }
                    g.transform.parent?.children.Remove(g.transform);
                }
                else if (obj is Component c)
                {
                    Remove(c);
                    c.gameObject.components.Remove(c);
                }
            }
        }

        static void Remove(Component c)
        {
            if (c.destroyed) return;
            c.destroyed = true;
            components.Remove(c);
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.awoken) Send(mb, "OnDestroy");
            }
        }

        /// <summary>Clears the scene for a new load: OnDestroy on what is awake, then nothing is left.</summary>
        internal static void Clear()
        {
            foreach (var c in components.ToList()) Remove(c);
            foreach (var g in objects) g.destroyed = true;
            objects.Clear();
            toDestroy.Clear();
            Physics.Clear();
        }

        /// <summary>Awake and OnEnable for every active object once a scene is built.</summary>
        internal static void AwakeAll()
        {
            foreach (var g in objects.Where(g => g.activeInHierarchy).ToList()) Activate(g);
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime => Engine.frameTime;
    }

    public struct Touch
    {
        public int fingerId;
    }

    public static class Input
    {
        static bool down, up;
        internal static bool overUI;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>
        /// Any index returns a touch here, whether or not a finger is down; Unity throws for an
        /// index past the current touch count.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { fingerId = index };

        /// <summary>Stand-in only: the press of a tap, on the play field or on the UI.</summary>
        public static void Press(bool onUI = false)
        {
            down = true;
            overUI = onUI;
        }

        /// <summary>Stand-in only: the release of a tap.</summary>
        public static void Release() => up = true;

        internal static void EndFrame() => down = up = false;
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1080 by 1920 here, where Unity reports the size of the actual screen or window.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    /// <summary>Kept in the JSON file that PLAYERPREFS_PATH names, so values outlive the program.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ??
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "endless-runner", "playerprefs.json");

        static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        /// <summary>
        /// Every set rewrites the whole file and every get reads it again, unlike Unity, which
        /// keeps values in memory and writes them to its own storage on Save or on quit.
        /// </summary>
        static void Write(string key, string value)
        {
            var all = Read();
            all[key] = value;
            Save(all);
        }

        static void Save(Dictionary<string, string> all)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static int GetInt(string key) => Read().TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0;
        public static void SetInt(string key, int value) => Write(key, value.ToString());
        public static string GetString(string key) => Read().TryGetValue(key, out var v) ? v : "";
        public static void SetString(string key, string value) => Write(key, value);
        public static void DeleteAll() => Save(new Dictionary<string, string>());
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);

        /// <summary>
        /// Prints only the type, the message and the first stack line, where Unity logs the full
        /// stack trace.
        /// </summary>
        public static void LogException(Exception e) =>
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        static string pending;

        /// <summary>Stand-in only: builds the named scene in code, as the start program registers it.</summary>
        public static Action<string> loader;

        public static Scene GetActiveScene() => active;

        /// <summary>Within a frame the load happens when the frame ends.</summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
            // Outside a frame the scene is built at once, before LoadScene returns; Unity always
            // completes the load in a later frame.
            if (!Engine.inFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            active.name = pending;
            pending = null;
            Engine.Clear();
            Engine.loading = true;
            try
            {
                loader(active.name);
            }
            finally
            {
                Engine.loading = false;
            }
            Engine.AwakeAll();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>True when the tap that the start program made was on the UI.</summary>
        public bool IsPointerOverGameObject(int pointerId) => Input.overUI;

        /// <summary>
        /// Selects nothing in this stub, where Unity's EventSystem makes the given object the
        /// selected one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { }
    }
}
