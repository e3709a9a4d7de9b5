// Stand-in for the Unity engine: the frame loop and the driver the host and the tests use.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Called by a pending SceneManager.LoadScene(n) once the old scene's objects are gone.
        public static Action<int> SceneBuilder;

        public static List<string> PlayedSounds = new List<string>();

        public static List<string> GuiLabels = new List<string>();

        public static object CurrentActivity;

        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
        static readonly List<Object> s_Destroys = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly ConcurrentQueue<Action> s_MainThreadLogs = new ConcurrentQueue<Action>();
        internal static int s_MainThread = Thread.CurrentThread.ManagedThreadId;
        static int s_PendingScene = -1;
        internal static int s_ActiveScene;

        sealed class InvokeCall
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public double time;
            public int frame;
            public bool cancelled;
        }

        public static List<GameObject> RootObjects { get { return Roots(); } }

        internal static List<GameObject> Roots()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in s_GameObjects)
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null) roots.Add(go);
            }
            return roots;
        }

        public static void PressKey(KeyCode key) { Input.s_PendingKeys.Add(key); }

        public static void SetMouse(Vector3 position, bool pressed)
        {
            Input.s_PendingMousePosition = position;
            Input.s_PendingMouse = pressed;
        }

        public static void RunFrame(float deltaTime)
        {
            s_MainThread = Thread.CurrentThread.ManagedThreadId;
            Time.s_FrameCount++;
            Time.s_Time += deltaTime;
            Time.s_DeltaTime = deltaTime;
            Input.NextFrame();
            while (s_MainThreadLogs.TryDequeue(out Action log)) log();

            RunStarts();
            // FixedUpdate runs exactly once per frame here, whatever deltaTime is, while Unity
            // runs it as many times as its fixed timestep fits into the elapsed time, which can be
            // zero or several.
            RunEach("FixedUpdate");
            RunEach("Update");
            RunInvokes();
            RunCoroutines();
            RunEach("LateUpdate");
            GuiLabels.Clear();
            RunEach("OnGUI");
            RunDestroys();
            if (s_PendingScene >= 0)
            {
                int scene = s_PendingScene;
                s_PendingScene = -1;
                LoadSceneNow(scene);
            }
            s_GameObjects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        // Destroys every object (their OnDestroy runs) and clears the engine's state;
        // SceneBuilder, ResourcesPath and PlayerPrefs.FilePath are settings and stay.
        public static void Reset()
        {
            foreach (GameObject go in Roots()) DestroyNow(go);
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            while (s_MainThreadLogs.TryDequeue(out _)) { }
            s_PendingScene = -1;
            s_ActiveScene = 0;
            PlayedSounds.Clear();
            GuiLabels.Clear();
            CurrentActivity = null;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            PlayerPrefs.DropCache();
            Resources.s_Cache.Clear();
            Random.Reset();
        }

        internal static void LoadScene(int sceneBuildIndex) { s_PendingScene = sceneBuildIndex; }

        static void LoadSceneNow(int scene)
        {
            foreach (GameObject go in Roots())
            {
                if (!go.m_DontDestroyOnLoad) DestroyNow(go);
            }
            s_ActiveScene = scene;
            if (SceneBuilder != null) SceneBuilder(scene);
        }

        // Life cycle -------------------------------------------------------------------------

        // Finds a method by name on the type or its bases, private ones included, as Unity does.
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }

        // Exceptions from game code are logged, as Unity does, and do not stop the frame.
        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static void Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m != null) Call(mb, m, null);
        }

        // Awake, then OnEnable when enabled, for one behaviour whose object is active.
        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Message(mb, "Awake");
            }
            if (mb.enabled && !mb.m_EnableNotified && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_EnableNotified = true;
                Message(mb, "OnEnable");
            }
        }

        // The object just became active in the hierarchy: wake it and its active children.
        internal static void Activate(GameObject go)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb) Wake(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_Active) Activate(child.gameObject);
            }
        }

        // The object just stopped being active in the hierarchy: its behaviours' coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                mb.m_EnableNotified = false;
                mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_Active) Deactivate(child.gameObject);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled) Wake(mb);
            else mb.m_EnableNotified = false;
        }

        // Start runs for every behaviour that is awake, enabled and active and has not started,
        // including those a Start creates.
        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Destroyed || mb.m_Started || !mb.m_EnableNotified) continue;
                    mb.m_Started = true;
                    any = true;
                    Message(mb, "Start");
                }
            }
        }

        static void RunEach(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Started && mb.m_EnableNotified) Message(mb, message);
            }
        }

        // Destroying -------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj) { s_Destroys.Add(obj); }

        static void RunDestroys()
        {
            Object[] due = s_Destroys.ToArray();
            s_Destroys.Clear();
            foreach (Object obj in due)
            {
                if (!obj.m_Destroyed) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                go.transform.Attach(null);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            go.m_Destroyed = true;
        }

        // OnDestroy only for behaviours that were awoken, as in Unity.
        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_Awoken) Message(mb, "OnDestroy");
                mb.StopAllCoroutines();
                CancelInvoke(mb, null);
            }
            c.m_Destroyed = true;
        }

        // Coroutines -------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            owner.m_Coroutines.Add(co);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co.m_Finished) return;
            co.m_Finished = true;
            co.m_Owner.m_Coroutines.Remove(co);
            s_Coroutines.Remove(co);
        }

        // Runs the coroutine to its next yield; a nested IEnumerator runs inside it and a finished
        // one hands back to its caller at once.
        static void Step(Coroutine co)
        {
            while (!co.m_Finished)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    StopCoroutine(co);
                    return;
                }
                if (co.m_Finished) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count > 0) continue;
                    StopCoroutine(co);
                    foreach (Coroutine waiter in s_Coroutines.ToArray())
                    {
                        if (waiter.m_Wait == co && !waiter.m_Finished) Step(waiter);
                    }
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other && other.m_Finished) continue;
                co.m_Wait = y;
                co.m_ResumeFrame = Time.s_FrameCount + 1;
                if (y is WaitForSeconds wait) co.m_ResumeTime = Time.s_Time + wait.m_Seconds;
                if (y is Coroutine || y is AsyncOperation) co.m_ResumeFrame = Time.s_FrameCount;
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Finished) continue;
                if (Time.s_FrameCount < co.m_ResumeFrame) continue;
                if (co.m_Wait is WaitForSeconds && Time.s_Time < co.m_ResumeTime) continue;
                if (co.m_Wait is Coroutine other && !other.m_Finished) continue;
                if (co.m_Wait is AsyncOperation op && !op.isDone) continue;
                Step(co);
            }
        }

        // Invoke -----------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            MethodInfo m = FindMethod(owner.GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeCall { owner = owner, method = m, time = Time.s_Time + time, frame = Time.s_FrameCount });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeCall call in s_Invokes)
            {
                if (call.owner == owner && (methodName == null || call.method.Name == methodName)) call.cancelled = true;
            }
            s_Invokes.RemoveAll(call => call.cancelled);
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in s_Invokes.ToArray())
            {
                if (call.cancelled || call.owner.m_Destroyed || call.frame >= Time.s_FrameCount || call.time > Time.s_Time) continue;
                s_Invokes.Remove(call);
                Call(call.owner, call.method, null);
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal bool m_Finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }
    }

    // Game time: the time at the yield plus the seconds.
    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation
    {
        /// <summary>
        /// Always true unless a subclass overrides it, so a coroutine yielding a plain
        /// AsyncOperation resumes at once; in Unity isDone reports whether the operation has
        /// actually finished.
        /// </summary>
        public virtual bool isDone { get { return true; } }
    }

    public static class Time
    {
        internal static double s_Time;
        internal static float s_DeltaTime;
        internal static int s_FrameCount;

        public static float deltaTime { get { return s_DeltaTime; } }

        internal static void Reset()
        {
            s_Time = 0;
            s_DeltaTime = 0;
            s_FrameCount = 0;
        }
    }
}
