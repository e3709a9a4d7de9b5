// Stand-in for the Unity engine: input, screen, application, debug log, GUI and attributes.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    // Key presses and the pointer come from EngineLoop.PressKey and SetMouse and take effect at
    // the start of the next frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        internal static Vector3 s_PendingMousePosition;
        internal static bool s_PendingMouse;
        static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static Vector3 s_MousePosition;
        static bool s_Mouse, s_MouseDown, s_MouseUp;

        internal static void NextFrame()
        {
            s_Keys = new HashSet<KeyCode>(s_PendingKeys);
            s_PendingKeys.Clear();
            s_MouseDown = s_PendingMouse && !s_Mouse;
            s_MouseUp = !s_PendingMouse && s_Mouse;
            s_Mouse = s_PendingMouse;
            s_MousePosition = s_PendingMousePosition;
        }

        internal static void Reset()
        {
            s_PendingKeys.Clear();
            s_Keys.Clear();
            s_PendingMousePosition = s_MousePosition = Vector3.zero;
            s_PendingMouse = s_Mouse = s_MouseDown = s_MouseUp = false;
        }

        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }

        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }

        public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static int touchCount { get { return 0; } }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 440f;

        internal static void Reset()
        {
            width = 1080;
            height = 1920;
            dpi = 440f;
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static bool isPlaying { get { return true; } }

        // Set by Quit for the host to read.
        public static bool quitRequested { get; private set; }

        public static void Quit() { quitRequested = true; }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null) return;
            try
            {
                handler(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            platform = RuntimePlatform.LinuxPlayer;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            quitRequested = false;
        }
    }

    // Messages go to standard error; listeners hear them on the main thread (messages from other
    // threads are handed over at the next frame).
    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, Text(message), string.Empty); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message), string.Empty); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, Text(message), string.Empty); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }

        public static void LogException(Exception exception, Object context) { LogException(exception); }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        static void Write(LogType type, string condition, string stackTrace)
        {
            Console.Error.WriteLine(type == LogType.Log ? condition : type + ": " + condition + (stackTrace.Length > 0 ? "\n" + stackTrace : string.Empty));
            if (Thread.CurrentThread.ManagedThreadId == EngineLoop.s_MainThread) Application.Raise(condition, stackTrace, type);
            else EngineLoop.s_MainThreadLogs.Enqueue(() => Application.Raise(condition, stackTrace, type));
        }
    }

    // Labels drawn during OnGUI are kept in EngineLoop.GuiLabels for the frame.
    public class GUI
    {
        public static void Label(Rect position, string text) { EngineLoop.GuiLabels.Add(text); }

        public static void Label(Rect position, string text, GUIStyle style) { EngineLoop.GuiLabels.Add(text); }
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public sealed class HideInInspector : Attribute { }

    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public readonly float height;

        public SpaceAttribute() { height = 8f; }

        public SpaceAttribute(float height) { this.height = height; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute() { }

        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    // AddComponent adds the required components first, as Unity does.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0, m_Type1, m_Type2;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }

        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
            : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
