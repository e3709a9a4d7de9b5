// Stand-in for the Unity engine: objects, game objects, components, behaviours and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        int m_InstanceID = Interlocked.Increment(ref s_NextId);
        string m_Name = string.Empty;
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        // Unity's objects compare equal to null once destroyed, and test false as a bool.
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && m_Destroyed);
        }

        public override int GetHashCode() { return m_InstanceID; }

        // The object goes at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) EngineLoop.ScheduleDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_DontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

        // Only components on objects active in the hierarchy are found, as in Unity.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.s_GameObjects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (go is T found) return found;
                foreach (Component c in go.m_Components)
                {
                    if (c is T t) return t;
                }
            }
            return null;
        }

        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Every field is copied here, shallowly and including non-serialized ones, whereas
                // Unity copies an object such as a ScriptableObject through its serializer.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_InstanceID = Interlocked.Increment(ref s_NextId);
                copy.m_Name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, typeof(Object), map);
            }
            if (parent != null) root.transform.Attach(parent);
            if (root.activeInHierarchy) EngineLoop.Activate(root);
            return (Object)map[original];
        }

        // Builds the new objects and components without running any of their code yet.
        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name);
            copy.m_Active = source.m_Active;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            for (int i = 1; i < source.m_Components.Count; i++)
            {
                Component c = source.m_Components[i];
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                CopyTree(child.gameObject, map).transform.Attach(copy.transform);
            }
            return copy;
        }

        // Copies what Unity serializes: public or [SerializeField] instance fields, not
        // [NonSerialized] or readonly ones, declared below the given base type.
        internal static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != stop; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    if (TryCopy(f.GetValue(from), map, out object value)) f.SetValue(to, value);
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        // Plain classes are copied when they are the project's own [Serializable] ones, not the
        // framework's (Dictionary and the like are [Serializable] too but Unity does not store them).
        internal static bool IsSerializableClass(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? string.Empty).StartsWith("System");
        }

        static bool TryCopy(object value, Dictionary<object, object> map, out object result)
        {
            result = value;
            // A null plain-class field stays null in the clone here, whereas Unity's serializer
            // fills a null field of a [Serializable] class type with a new instance.
            if (value == null || value is string) return true;
            if (value is Object o)
            {
                if (map.TryGetValue(o, out object mapped)) result = mapped;
                return true;
            }
            Type t = value.GetType();
            // Any struct is copied whole here, private and [NonSerialized] fields included and
            // whether or not it is [Serializable]; Unity carries over only [Serializable] structs
            // and only their serialized fields.
            if (t.IsValueType) return true;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    TryCopy(array.GetValue(i), map, out object item);
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object element in (IList)value)
                {
                    TryCopy(element, map, out object item);
                    list.Add(item);
                }
                result = list;
                return true;
            }
            // The copy takes the value's runtime type, so a derived instance stays derived in the
            // clone; Unity, without [SerializeReference], stores such a field by its declared
            // type.
            if (IsSerializableClass(t))
            {
                object copy = CreateInstance(t);
                CopyFields(value, copy, typeof(object), map);
                result = copy;
                return true;
            }
            return false;
        }

        internal static object CreateInstance(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_DontDestroyOnLoad;

        // Every object's transform is a RectTransform, so GetComponent<RectTransform>() always works.
        public GameObject(string name)
        {
            this.name = name;
            Attach(new RectTransform());
            EngineLoop.s_GameObjects.Add(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }

        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    if (!t.gameObject.m_Active) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            bool now = activeInHierarchy;
            if (!was && now) EngineLoop.Activate(this);
            else if (was && !now) EngineLoop.Deactivate(this);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.s_Behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // Awake and OnEnable run at once when the object is active, as in Unity.
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return transform;
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) EngineLoop.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t) return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
            {
                if (c is T t) list.Add(t);
            }
            foreach (Transform child in go.transform.m_Children) Collect(child.gameObject, includeInactive, list);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject.transform; } }

        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) EngineLoop.EnabledChanged(mb);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        // Life-cycle state: Awake called, OnEnable called since the last disabling, Start called.
        internal bool m_Awoken, m_EnableNotified, m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }

        public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }

        Coroutine StartCoroutine(string methodName, object value, bool hasValue)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, hasValue ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!m_GameObject.activeInHierarchy) return EngineLoop.StartCoroutine(this, null, methodName);
            var routine = (IEnumerator)EngineLoop.Call(this, m, hasValue ? new[] { value } : null);
            return routine == null ? null : EngineLoop.StartCoroutine(this, routine, methodName);
        }

        // By name it stops only the coroutines started by name, as in Unity.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_Coroutines.ToArray())
            {
                if (c.m_MethodName == methodName) EngineLoop.StopCoroutine(c);
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) EngineLoop.StopCoroutine(c);
        }

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time); }

        public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
    }
}
