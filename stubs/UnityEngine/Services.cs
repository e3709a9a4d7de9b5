// Stand-in for the Unity engine: input, screen, application, debug log, GUI and attributes.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    // Key presses and the pointer come from EngineLoop.PressKey and SetMouse and take effect at
    // the start of the next frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        internal static Vector3 s_PendingMousePosition;
        internal static bool s_PendingMouse;
        static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static Vector3 s_MousePosition;
        static bool s_Mouse, s_MouseUp;

        internal static void NextFrame()
        {
            s_Keys = new HashSet<KeyCode>(s_PendingKeys);
            s_PendingKeys.Clear();
            s_MouseUp = !s_PendingMouse && s_Mouse;
            s_Mouse = s_PendingMouse;
            s_MousePosition = s_PendingMousePosition;
        }

        internal static void Reset()
        {
            s_PendingKeys.Clear();
            s_Keys.Clear();
            s_PendingMousePosition = s_MousePosition = Vector3.zero;
            s_PendingMouse = s_Mouse = s_MouseUp = false;
        }

        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }

        /// <summary>
        /// Only button 0 is ever pressed in this stub; Unity also reports the right (1) and middle
        /// (2) buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

        public static Vector3 mousePosition { get { return s_MousePosition; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Width, height and dpi are settable fixed values here; in Unity they are read-only and
        /// come from the device.
        /// </summary>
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

        /// <summary>
        /// Settable here, like internetReachability; both are read-only in Unity.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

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
        }
    }

    // Messages go to standard error; listeners hear them on the main thread (messages from other
    // threads are handed over at the next frame).
    public static class Debug
    {
        /// <summary>
        /// Log, warning and error messages reach listeners with an empty stack trace here; Unity by
        /// default passes the calling stack.
        /// </summary>
        public static void Log(object message) { Write(LogType.Log, Text(message), string.Empty); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message), string.Empty); }
        public static void LogError(object message) { Write(LogType.Error, Text(message), string.Empty); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }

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
}
