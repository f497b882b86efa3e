// Stand-in for Unity's time, input, camera, screen, devices, save, resources, scenes, events,
// yield instructions and inspector attributes (not Unity's code). The host sets the input and
// the screen; devices print one line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 seconds in this stub, unlike Unity, where deltaTime is
        /// the measured length of the previous frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only prints a line in this stub; Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { Console.WriteLine("[Vibrate]"); }
    }

    public static class Application
    {
        public static string version = "1.0";
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are writable fields here with fixed starting values; in Unity they are read-only
        /// properties of the real display.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum KeyCode { None, D }
    /// <summary>
    /// There is no Canceled phase here, unlike Unity's TouchPhase.
    /// </summary>
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        private static bool s_Down, s_Up, s_Held, s_Moved;
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

        // The host's side: a press, a move and a release of the finger, and a key for one frame.
        public static void Press(Vector2 position)
        {
            mousePosition = position;
            s_Down = s_Held = true;
        }

        public static void Move(Vector2 position)
        {
            s_Moved = position != (Vector2)mousePosition;
            mousePosition = position;
        }

        public static void Release()
        {
            s_Up = s_Held;
            s_Held = false;
        }

        public static void PressKey(KeyCode key) { s_Keys.Add(key); }

        internal static void EndFrame()
        {
            s_Down = s_Up = s_Moved = false;
            s_Keys.Clear();
        }

        /// <summary>
        /// Only button 0 ever answers true in this stub; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
        public static int touchCount { get { return s_Held || s_Up ? 1 : 0; } }

        /// <summary>
        /// The index is ignored here, while Unity throws for an index at or past touchCount.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            TouchPhase phase = s_Down ? TouchPhase.Began : s_Up ? TouchPhase.Ended : s_Moved ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { phase = phase, position = mousePosition };
        }
    }

    // An orthographic camera; screen pixels have their origin at the bottom left.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        private float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

        /// <summary>
        /// Only an unrotated orthographic camera is handled here, while Unity also applies the
        /// camera's rotation and perspective projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }

    // Values live in memory, read at first use from the file the host names, written by Save.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept in a tab-separated text file here, unlike Unity, which uses the
        /// platform's own preference storage.
        /// </summary>
        private static string s_FilePath = "playerprefs.txt";
        private static Dictionary<string, object> s_Values;

        public static string FilePath
        {
            get { return s_FilePath; }
            set { s_FilePath = value; s_Values = null; }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(s_FilePath))
                    foreach (string[] f in File.ReadAllLines(s_FilePath).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                        s_Values[f[0]] = f[1] == "i" ? int.Parse(f[2]) : f[1] == "f" ? float.Parse(f[2], CultureInfo.InvariantCulture) : (object)f[2];
                return s_Values;
            }
        }

        private static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }

        /// <summary>
        /// Values reach the file only when Save is called, whereas Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(s_FilePath, Values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s")
                + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    // An asset the host registered under the path, else a TextAsset from Resources/ beside the program.
    public static class Resources
    {
        public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        /// <summary>
        /// Besides registered assets, only TextAssets are made here; Unity loads any asset type
        /// from Resources.
        /// </summary>
        public static Object Load(string path)
        {
            if (Assets.TryGetValue(path, out Object asset)) return asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        internal float m_Until;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<System.Collections.IEnumerator> m_Stack = new Stack<System.Collections.IEnumerator>();
        internal object m_Wait;
        internal int m_StepFrame;
        internal bool m_Done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int m_Scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored and nothing adds the required component, unlike Unity, where
        /// AddComponent also adds the required type.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in m_Listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.Networking
{
    // Only named in a using of LoadingController.
    internal static class NetworkingNamespace { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // The host registers the build list: one builder a scene, which makes its objects.
    public static class SceneManager
    {
        public static readonly List<Action> BuildList = new List<Action>();
        internal static int s_Active = -1;
        private static readonly List<AsyncOperation> s_Loading = new List<AsyncOperation>();

        public static Scene GetActiveScene() { return new Scene { buildIndex = s_Active }; }

        public static void LoadScene(int buildIndex)
        {
            if (Engine.s_InFrame) Engine.s_PendingScene = buildIndex;
            else LoadNow(buildIndex);
        }

        public static AsyncOperation LoadSceneAsync(int buildIndex)
        {
            var operation = new AsyncOperation { m_Scene = buildIndex };
            s_Loading.Add(operation);
            return operation;
        }

        // Loading takes one frame; activation waits for allowSceneActivation.
        internal static void UpdateAsync()
        {
            foreach (AsyncOperation operation in s_Loading.ToArray())
            {
                if (operation.progress < 0.9f) operation.progress = 0.9f;
                else if (operation.allowSceneActivation)
                {
                    s_Loading.Remove(operation);
                    LoadScene(operation.m_Scene);
                    operation.progress = 1;
                    operation.isDone = true;
                }
            }
        }

        internal static void LoadNow(int buildIndex)
        {
            foreach (GameObject go in Engine.s_Objects.Where(o => o.transform.parent == null && !o.m_Persistent && !o.m_Asset).ToArray())
                Engine.DestroyNow(go);
            foreach (GameObject go in Engine.s_Objects.Where(o => o.m_Asset).ToArray()) Engine.DestroyNow(go);
            s_Active = buildIndex;
            int before = Engine.s_Objects.Count;
            Engine.s_Building = true;
            BuildList[buildIndex]();
            Engine.s_Building = false;
            Engine.AwakenAll(Engine.s_Objects.Skip(before).Where(o => o.transform.parent == null));
        }
    }
}
