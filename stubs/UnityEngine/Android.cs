// Stand-in for the Unity engine: the Java bridge, reaching .NET objects by method name.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal object m_Object;

        internal AndroidJavaObject(object wrapped) { m_Object = wrapped; }

        public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(m_Object, methodName, args)); }

        protected virtual Type StaticType { get { return m_Object.GetType(); } }

        public virtual T GetStatic<T>(string fieldName)
        {
            FieldInfo f = StaticType.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (f == null) throw new InvalidOperationException("No such field: " + fieldName);
            return Convert<T>(f.GetValue(null));
        }

        static T Convert<T>(object result)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)(result == null ? null : new AndroidJavaObject(result));
            if (result == null) return default(T);
            return result is T t ? t : (T)System.Convert.ChangeType(result, typeof(T));
        }

        static bool Accepts(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length) return false;
            for (int i = 0; i < args.Length; i++)
            {
                Type p = parameters[i].ParameterType;
                if (args[i] == null ? p.IsValueType : !p.IsInstanceOfType(args[i])) return false;
            }
            return true;
        }

        static object Invoke(object target, string methodName, object[] args)
        {
            args = args ?? new object[0];
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] is AndroidJavaObject o) args[i] = o.m_Object;
            }
            Type type = target.GetType();
            MethodInfo method = Array.Find(type.GetMethods(BindingFlags.Public | BindingFlags.Instance), m => m.Name == methodName && Accepts(m.GetParameters(), args));
            if (method == null) throw new InvalidOperationException("No such method: " + type.Name + "." + methodName);
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }
    }

    // The class "com.unity3d.player.UnityPlayer" gives the activity as its "currentActivity";
    // other classes are looked up among the loaded .NET types by full name.
    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string m_ClassName;

        public AndroidJavaClass(string className) : base(null) { m_ClassName = className; }

        protected override Type StaticType
        {
            get
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = a.GetType(m_ClassName);
                    if (t != null) return t;
                }
                throw new InvalidOperationException("No such class: " + m_ClassName);
            }
        }

        public override T GetStatic<T>(string fieldName)
        {
            if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (T)(object)(EngineLoop.CurrentActivity == null ? null : new AndroidJavaObject(EngineLoop.CurrentActivity));
            }
            return base.GetStatic<T>(fieldName);
        }
    }
}
