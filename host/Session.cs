using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The start's settings: the server's sign-in URI, the PlayerPrefs file, the Facebook user of
    /// the sign-in stand-in (none: a Facebook login is cancelled), real milliseconds per frame, the
    /// remote settings the plugin answers (none: the game's defaults) and the on-screen log's level.
    /// </summary>
    public class Settings
    {
        public string Server = "http://127.0.0.1:8700/";
        public string PrefsFile = "prefs.json";
        public string FacebookUser;
        public int FrameMs = 33;
        public Dictionary<string, string> OnlineConfig = new Dictionary<string, string>();
        public LogLevel LogLevel = LogLevel.None;
    }

    /// <summary>
    /// One run of the game: Start resets the world and boots it, Execute runs one typed command
    /// (each followed by frames) and returns what it printed.
    /// </summary>
    public class Session
    {
        public const float FrameTime = 1f / 30f;
        const int FramesAfterCommand = 5;

        public Settings Settings { get; private set; }
        public AndroidPlugin.PluginActivity Activity { get; private set; }
        public bool Quit { get; private set; }

        public void Start(Settings settings)
        {
            Settings = settings;
            Quit = false;
            Stop();
            EngineLoop.Reset();
            // The game's own statics survive a reset of the engine.
            NetWorkManager.IsConnectPVP = NetWorkManager.IsGameGuide = NetWorkManager.IsGameLocal = NetWorkManager.IsGameBot = false;
            NetWorkManager.IsGameFacebook = NetWorkManager.IsPlayerMatched = NetWorkManager.IsPlayerHost = NetWorkManager.IsP2Connected = false;
            PVPSdk.PVP.Config.HttpUri = settings.Server;
            PlayerPrefs.FilePath = settings.PrefsFile;
            FB.StandInUser = settings.FacebookUser;
            FB.LogOut();
            Application.platform = RuntimePlatform.Android;
            Activity = new AndroidPlugin.PluginActivity();
            foreach (KeyValuePair<string, string> setting in settings.OnlineConfig) Activity.OnlineConfig[setting.Key] = setting.Value;
            EngineLoop.CurrentActivity = Activity;
            EngineLoop.SceneBuilder = SceneBuilder.Build;
            SceneManager.LoadScene(0);
            for (int i = 0; i < 600 && SceneManager.GetActiveScene().buildIndex != 1; i++) Frames(1);
            LogManager log = UnityEngine.Object.FindObjectOfType<LogManager>();
            if (log != null) log.Level = settings.LogLevel;
            // Booting ends with the first sign-in answer (connected or failed), which takes real time.
            bool answered = false;
            Action<NetWorkManager.ResponseType, bool> onResponse = (type, ok) => answered |= type == NetWorkManager.ResponseType.LOGIN;
            if (NetWorkManager.Instance != null) NetWorkManager.Instance.onResponse += onResponse;
            RunUntil(() => answered, 10);
            if (NetWorkManager.Instance != null) NetWorkManager.Instance.onResponse -= onResponse;
            Frames(FramesAfterCommand);
        }

        /// <summary>
        /// Runs frames until the condition holds or that many real seconds have passed; tells
        /// whether it holds. For waits on the network, whose answers take real time.
        /// </summary>
        public bool RunUntil(Func<bool> condition, float realSeconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > realSeconds) return false;
                Frames(1);
                if (Settings.FrameMs <= 0) Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>
        /// Drops the connection to the game server, as closing the app does.
        /// </summary>
        public void Stop()
        {
            PVPSdk.PVPGlobal.player?.OpLoginOut();
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.RunFrame(FrameTime);
                if (Settings.FrameMs > 0) Thread.Sleep(Settings.FrameMs);
            }
        }

        public string Execute(string line)
        {
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return string.Empty;
            try
            {
                switch (w[0])
                {
                    case "tap" when w.Length >= 3:
                        return Tap(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                    case "swipe" when w.Length == 2:
                        return Swipe(w[1]);
                    case "drag" when w.Length == 3:
                        return Drag(w[1], Number(w[2]));
                    case "scroll" when w.Length == 3:
                        return Scroll(w[1], Number(w[2]));
                    case "key" when w.Length == 2 && w[1] == "escape":
                        EngineLoop.PressKey(KeyCode.Escape);
                        Frames(FramesAfterCommand);
                        return string.Empty;
                    case "wait" when w.Length == 2:
                        Frames(Mathf.RoundToInt(Number(w[1]) / FrameTime));
                        return string.Empty;
                    case "screen":
                        return ScreenPrinter.Print();
                    case "quit":
                        Stop();
                        Quit = true;
                        return string.Empty;
                }
                return "error: unknown command: " + line.Trim() + "\n";
            }
            catch (FormatException)
            {
                return "error: not a number: " + line.Trim() + "\n";
            }
        }

        // A button: calls the public method on every component of the object that has it, with
        // the argument converted to its parameter's type, as a Unity button's listener does.
        string Tap(string objectName, string method, string arg)
        {
            GameObject go = Find(objectName);
            if (go == null) return "error: no active object " + objectName + "\n";
            string result = string.Empty;
            bool found = false;
            foreach (Component c in go.GetComponents<Component>())
            {
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Where(x => x.Name == method && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
                if (m == null) continue;
                found = true;
                try
                {
                    m.Invoke(c, m.GetParameters().Select(p => Argument(p.ParameterType, arg)).ToArray());
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                    result += "error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n";
                }
            }
            if (!found) return "error: no method " + method + " on " + objectName + "\n";
            Frames(FramesAfterCommand);
            return result;
        }

        static object Argument(Type type, string arg)
        {
            if (typeof(BaseEventData).IsAssignableFrom(type)) return new PointerEventData(null);
            if (arg == null) throw new FormatException();
            return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        // Presses on the first letter block, enters each next one with the pointer held (each
        // letter takes a block not yet used in this swipe), then releases.
        string Swipe(string letters)
        {
            ControlContainerController wheel = ControlContainerController._instance;
            var blocks = new List<GameObject>();
            foreach (char letter in letters.ToUpperInvariant())
            {
                GameObject block = wheel == null ? null : wheel.blockGoArr.FirstOrDefault(b => b != null && b.GetComponent<BlockController>().letter == letter && !blocks.Contains(b));
                if (block == null) return "error: no letter block " + letter + "\n";
                blocks.Add(block);
            }
            Camera camera = GameLayerController._instance.camera;
            for (int i = 0; i < blocks.Count; i++)
            {
                Vector3 point = camera.WorldToScreenPoint(blocks[i].transform.position);
                EngineLoop.SetMouse(point, true);
                Frames(1);
                var data = new PointerEventData(null) { position = point };
                if (i == 0) ExecuteEvents.Execute(blocks[i], data, ExecuteEvents.pointerDownHandler);
                else ExecuteEvents.Execute(blocks[i], data, ExecuteEvents.pointerEnterHandler);
            }
            Frames(1);
            EngineLoop.SetMouse(Input.mousePosition, false);
            Frames(FramesAfterCommand);
            return string.Empty;
        }

        // Begin drag, one drag moving the view by dx, end drag, heard by every handler on the object.
        string Drag(string objectName, float dx)
        {
            GameObject go = Find(objectName);
            if (go == null) return "error: no active object " + objectName + "\n";
            var data = new PointerEventData(null) { delta = new Vector2(dx, 0), dragging = true };
            ExecuteEvents.Execute(go, data, ExecuteEvents.initializePotentialDrag);
            ExecuteEvents.Execute(go, data, ExecuteEvents.beginDragHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.endDragHandler);
            Frames(FramesAfterCommand);
            return string.Empty;
        }

        string Scroll(string objectName, float position)
        {
            ScrollRect scroll = Find(objectName)?.GetComponent<ScrollRect>();
            if (scroll == null) return "error: no active scroll view " + objectName + "\n";
            if (scroll.vertical) scroll.verticalNormalizedPosition = position;
            else scroll.horizontalNormalizedPosition = position;
            Frames(FramesAfterCommand);
            return string.Empty;
        }

        /// <summary>
        /// The active object with that name, or whose path ends with that path ("HomeLayer",
        /// "Canvas/HomeLayer"); "NAME#2" is the third such object.
        /// </summary>
        public static GameObject Find(string name)
        {
            int index = 0;
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index)) name = name.Substring(0, hash);
            var found = new List<GameObject>();
            foreach (GameObject root in EngineLoop.RootObjects) Collect(root.transform, root.name, name, found);
            return index < found.Count ? found[index] : null;
        }

        static void Collect(Transform t, string path, string name, List<GameObject> found)
        {
            if (!t.gameObject.activeSelf) return;
            if (path == name || path.EndsWith("/" + name)) found.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), path + "/" + t.GetChild(i).name, name, found);
        }

        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    }
}
