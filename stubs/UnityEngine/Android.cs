// Stand-in for the Unity engine: the Android bridge. The phone's side (its Java classes, channel SDKs,
// device information) is not here: each call made is kept in AndroidJavaObject.CallLog and answered
// with its type's default; nothing logs in or pays on its own. The phone's calls back into the game
// come through AndroidJavaProxy.Invoke or GameObject.SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public struct jvalue
    {
        public IntPtr l;
    }

    public class AndroidJavaObject : IDisposable
    {
        // Every call made to a Java object or class: "className.method(arg, ...)".
        public static readonly List<string> CallLog = new List<string>();

        readonly string m_className;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_className = className;
            Record("<init>", args);
        }

        void Record(string method, object[] args)
        {
            string[] parts = Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a.ToString());
            lock (CallLog)
            {
                CallLog.Add(m_className + "." + method + "(" + string.Join(", ", parts) + ")");
            }
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default(T);
        }

        public T Get<T>(string fieldName)
        {
            Record(fieldName, null);
            return default(T);
        }

        public void Set<T>(string fieldName, T val)
        {
            Record(fieldName, new object[] { val });
        }

        public T GetStatic<T>(string fieldName)
        {
            Record(fieldName, null);
            return default(T);
        }

        public IntPtr GetRawObject()
        {
            return IntPtr.Zero;
        }

        public IntPtr GetRawClass()
        {
            return IntPtr.Zero;
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    // A C# object that implements a Java interface: the Java side's calls come to Invoke, which calls
    // the method of the same name.
    public class AndroidJavaProxy
    {
        readonly string m_javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            m_javaInterface = javaInterface;
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name == methodName && m.GetParameters().Length == args.Length)
                {
                    return m.Invoke(this, args) as AndroidJavaObject;
                }
            }
            throw new Exception("No such proxy method: " + m_javaInterface + "." + methodName);
        }
    }

    public static class AndroidJNIHelper
    {
        public static jvalue[] CreateJNIArgArray(object[] args)
        {
            return new jvalue[args.Length];
        }

        public static void DeleteJNIArgArray(object[] args, jvalue[] jniArgs)
        {
        }
    }

    public static class AndroidJNI
    {
        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
        {
            return IntPtr.Zero;
        }

        public static int CallIntMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            return 0;
        }

        public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            return null;
        }
    }
}
