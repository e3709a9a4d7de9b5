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
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly ConcurrentQueue<Action> s_MainThreadLogs = new ConcurrentQueue<Action>();
        internal static int s_MainThread = Thread.CurrentThread.ManagedThreadId;
        static int s_PendingScene = -1;
        internal static int s_ActiveScene;
        static bool s_InFrame, s_PastEndOfFrame;

        sealed class InvokeCall
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public double time;
            public float repeat;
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
            s_InFrame = true;
            s_PastEndOfFrame = false;
            Time.s_FrameCount++;
            Time.s_Time += deltaTime;
            Time.s_DeltaTime = deltaTime;
            Input.NextFrame();
            while (s_MainThreadLogs.TryDequeue(out Action log)) log();

            RunStarts();
            RunEach("FixedUpdate");
            RunEach("Update");
            RunInvokes();
            RunCoroutines(false);
            RunEach("LateUpdate");
            GuiLabels.Clear();
            RunEach("OnGUI");
            s_PastEndOfFrame = true;
            RunCoroutines(true);
            RunDestroys();
            if (s_PendingScene >= 0)
            {
                int scene = s_PendingScene;
                s_PendingScene = -1;
                LoadSceneNow(scene);
            }
            s_GameObjects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
            s_InFrame = false;
        }

        // Destroys every object (their OnDisable/OnDestroy run) and clears the engine's state;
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
            s_InFrame = s_PastEndOfFrame = false;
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
            EventSystems.EventSystem.current = null;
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
            if (m == null) return;
            object result = Call(mb, m, null);
            if (result is IEnumerator routine && name == "Start") StartCoroutine(mb, routine, null);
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

        // The object just stopped being active in the hierarchy: OnDisable, and its behaviours'
        // coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (mb.m_EnableNotified)
                {
                    mb.m_EnableNotified = false;
                    Message(mb, "OnDisable");
                }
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
            else if (mb.m_EnableNotified)
            {
                mb.m_EnableNotified = false;
                Message(mb, "OnDisable");
            }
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

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + delay));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, double> pair in s_Destroys.ToArray())
            {
                if (pair.Value > Time.s_Time) continue;
                s_Destroys.Remove(pair);
                if (!pair.Key.m_Destroyed) DestroyNow(pair.Key);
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
                if (c is MonoBehaviour mb && mb.m_EnableNotified)
                {
                    mb.m_EnableNotified = false;
                    Message(mb, "OnDisable");
                }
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
                co.m_ResumeFrame = y is WaitForEndOfFrame && s_InFrame && !s_PastEndOfFrame ? Time.s_FrameCount : Time.s_FrameCount + 1;
                if (y is WaitForSeconds wait) co.m_ResumeTime = Time.s_Time + wait.m_Seconds;
                if (y is Coroutine || y is AsyncOperation) co.m_ResumeFrame = Time.s_FrameCount;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Finished || (co.m_Wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (Time.s_FrameCount < co.m_ResumeFrame) continue;
                if (co.m_Wait is WaitForSeconds && Time.s_Time < co.m_ResumeTime) continue;
                if (co.m_Wait is Coroutine other && !other.m_Finished) continue;
                if (co.m_Wait is AsyncOperation op && !op.isDone) continue;
                Step(co);
            }
        }

        // Invoke -----------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            MethodInfo m = FindMethod(owner.GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeCall { owner = owner, method = m, time = Time.s_Time + time, repeat = repeatRate, frame = Time.s_FrameCount });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeCall call in s_Invokes)
            {
                if (call.owner == owner && (methodName == null || call.method.Name == methodName)) call.cancelled = true;
            }
            s_Invokes.RemoveAll(call => call.cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            return s_Invokes.Exists(call => !call.cancelled && call.owner == owner && (methodName == null || call.method.Name == methodName));
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in s_Invokes.ToArray())
            {
                if (call.cancelled || call.owner.m_Destroyed || call.frame >= Time.s_FrameCount || call.time > Time.s_Time) continue;
                if (call.repeat > 0f) call.time += call.repeat;
                else
                {
                    call.cancelled = true;
                    s_Invokes.Remove(call);
                }
                Call(call.owner, call.method, null);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal bool m_Finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }
    }

    // Game time: Time.time at the yield plus the seconds.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }

        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;

        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }

        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get { return true; } }

        public virtual float progress { get { return isDone ? 1f : 0f; } }
    }

    public static class Time
    {
        internal static double s_Time;
        internal static float s_DeltaTime;
        internal static int s_FrameCount;
        static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();

        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_DeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
        public static int frameCount { get { return s_FrameCount; } }

        internal static void Reset()
        {
            s_Time = 0;
            s_DeltaTime = 0;
            s_FrameCount = 0;
            s_Clock.Restart();
        }
    }
}
