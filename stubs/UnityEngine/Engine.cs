// Stand-in for the engine (UnityEngine), which is not rebuilt: the host's frame loop (Engine),
// messages, coroutines, the clock and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side: Step runs one frame, Run runs frames of 1/30 s, Reset empties everything.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Time passes only when the host calls Step, which runs Start for behaviours not yet
        /// started, then Update, then coroutines due this frame, then those waiting for the end of
        /// the frame, and last the destroys queued during the frame.
        /// </summary>
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Object> s_toDestroy = new List<Object>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        private static double s_time;
        private static int s_frame;

        public static void Step(float deltaTime)
        {
            s_frame++;
            s_time += deltaTime;
            Time.frameCount = s_frame;
            Time.time = (float)s_time;
            Time.realtimeSinceStartup = (float)s_time;
            Time.deltaTime = deltaTime;
            Graphics.Calls.Clear();
            Input.BeginFrame();
            MonoBehaviour[] behaviours = s_objects.ToArray().SelectMany(go => go.m_components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.m_startDone && behaviour.isActiveAndEnabled)
                {
                    behaviour.m_startDone = true;
                    Call(behaviour, "Start", 0, null);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.m_startDone && behaviour.isActiveAndEnabled)
                {
                    Call(behaviour, "Update", 0, null);
                }
            }
            foreach (Coroutine routine in s_coroutines.ToArray())
            {
                if (routine.m_waitingFor == null && !routine.m_endOfFrame && routine.m_frame < s_frame && s_time >= routine.m_resumeAt)
                {
                    Advance(routine);
                }
            }
            foreach (Coroutine routine in s_coroutines.ToArray())
            {
                if (routine.m_endOfFrame)
                {
                    Advance(routine);
                }
            }
            foreach (Object obj in s_toDestroy.ToArray())
            {
                Object.DestroyImmediate(obj);
            }
            s_toDestroy.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds * 30 - 0.001); i > 0; i--)
            {
                Step(1f / 30);
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                go.m_components.ForEach(component => component.m_destroyed = true);
            }
            s_objects.Clear();
            s_toDestroy.Clear();
            s_coroutines.Clear();
            s_time = 0;
            s_frame = 0;
            Time.time = 0;
            Time.realtimeSinceStartup = 0;
            Time.frameCount = 0;
            Time.deltaTime = 0;
            Graphics.Calls.Clear();
            Resources.Clear();
            Debug.Lines.Clear();
            Input.Clear();
            Application.platform = RuntimePlatform.WindowsEditor;
            Application.Clear();
            PlayerPrefs.s_values.Clear();
        }

        /// <summary>
        /// Calls the method of that name, whatever its access, that takes up to maxParameters
        /// arguments; an IEnumerator it returns runs as a coroutine, an exception is logged.
        /// </summary>
        internal static void Call(Component target, string methodName, int maxParameters, object value)
        {
            MethodInfo method = FindMethod(target.GetType(), methodName, maxParameters);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
                if (result is IEnumerator && target is MonoBehaviour)
                {
                    ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
        }

        private static MethodInfo FindMethod(Type type, string methodName, int maxParameters)
        {
            string key = type.FullName + "." + methodName + "/" + maxParameters;
            MethodInfo found;
            if (!s_methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= maxParameters);
                }
                s_methods[key] = found;
            }
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine);
            s_coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            s_coroutines.RemoveAll(routine => ReferenceEquals(routine.m_owner, owner));
        }

        // Runs the routine up to its next yield and notes what it waits for.
        private static void Advance(Coroutine coroutine)
        {
            while (true)
            {
                coroutine.m_frame = s_frame;
                coroutine.m_waitingFor = null;
                coroutine.m_endOfFrame = false;
                bool more;
                try
                {
                    more = coroutine.m_routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (!more)
                {
                    s_coroutines.Remove(coroutine);
                    coroutine.m_done = true;
                    Coroutine waiter = coroutine.m_waiter;
                    if (waiter != null && s_coroutines.Contains(waiter))
                    {
                        Advance(waiter);
                    }
                    return;
                }
                object current = coroutine.m_routine.Current;
                Coroutine child = current is IEnumerator ? coroutine.m_owner.StartCoroutine((IEnumerator)current) : current as Coroutine;
                if (child != null && !child.m_done)
                {
                    coroutine.m_waitingFor = child;
                    child.m_waiter = coroutine;
                    return;
                }
                if (child == null)
                {
                    coroutine.m_resumeAt = current is WaitForSeconds ? s_time + ((WaitForSeconds)current).m_seconds : 0;
                    coroutine.m_endOfFrame = current is WaitForEndOfFrame;
                    return;
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal Coroutine m_waitingFor;
        internal Coroutine m_waiter;
        internal double m_resumeAt;
        internal bool m_endOfFrame;
        internal bool m_done;
        internal int m_frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        // The host's clock stands for real time as well.
        public static float realtimeSinceStartup { get; internal set; }

        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// The asset database: the host registers assets with Add; an asset is outside the scene.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        public static void Add(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null)
            {
                go.m_asset = true;
                go.RefreshLifecycle();
            }
            s_assets[path] = asset;
        }

        /// <summary>
        /// A registered asset, else a file shipped under a Resources folder beside the program, as a
        /// TextAsset (the path has no extension), else null.
        /// </summary>
        public static Object Load(string path)
        {
            Object asset;
            if (s_assets.TryGetValue(path, out asset))
            {
                return asset;
            }
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }
            TextAsset text = new TextAsset();
            text.name = Path.GetFileName(path);
            text.text = File.ReadAllText(file);
            return text;
        }

        // Memory is not modelled, so there is nothing to unload.
        public static void UnloadUnusedAssets()
        {
        }

        internal static void Clear()
        {
            s_assets.Clear();
        }
    }

    /// <summary>
    /// The engine log: every logged line is kept in Lines for the host to read.
    /// </summary>
    public static class Debug
    {
        public static readonly List<string> Lines = new List<string>();

        public static void Log(object message)
        {
            Lines.Add(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            // Warnings, like errors and exceptions below, go into Lines as plain text with no
            // level kept, whereas Unity marks each console entry as a log, warning, error or
            // exception.
            Log(message);
        }

        public static void LogError(object message)
        {
            Log(message);
        }

        public static void LogException(Exception exception)
        {
            Log(exception);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();

        // From min up to max, max excluded.
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_random.Next(min, max);
        }

        // From min to max.
        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max itself is never returned here, whereas Unity's
            // float Range can return max.
            return min + (float)s_random.NextDouble() * (max - min);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    /// <summary>
    /// The host presses a key with Press: it is down during the next frame only.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();

        public static void Press(KeyCode key)
        {
            s_pressed.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_down.Contains(key);
        }

        internal static void BeginFrame()
        {
            s_down.Clear();
            s_down.UnionWith(s_pressed);
            s_pressed.Clear();
        }

        internal static void Clear()
        {
            s_pressed.Clear();
            s_down.Clear();
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        // The URLs the game asked the device to open, for the host to read.
        public static readonly List<string> OpenedURLs = new List<string>();

        // The host sets the platform the game believes it runs on.
        public static RuntimePlatform platform { get; set; }

        public static string loadedLevelName { get; private set; }

        /// <summary>
        /// Scenes are not rebuilt: the level's name is set and, at the end of the frame, every scene
        /// object not kept with DontDestroyOnLoad is destroyed.
        /// </summary>
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            foreach (GameObject go in Engine.s_objects.ToArray())
            {
                if (go.transform.parent == null && !go.m_asset && !go.m_keptOnLoad)
                {
                    Object.Destroy(go);
                }
            }
        }

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
        }

        internal static void Clear()
        {
            loadedLevelName = "";
            OpenedURLs.Clear();
        }
    }

    /// <summary>
    /// Saved settings, kept in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public static void SetString(string key, string value)
        {
            s_values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return s_values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    // An inspector heading: no inspector here.
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
