// Stand-in for the outside services the game talks to: Unity Analytics
// (UnityEngine.Analytics.Analytics), the Android Java bridge (UnityEngine.AndroidJavaClass,
// AndroidJavaObject, AndroidJNI) of a phone with no Java side. Each prints what it would send.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        InvalidData
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        /// <summary>Prints "analytics: event key=value key=value".</summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string line = "analytics: " + customEventName;
            if (eventData != null && eventData.Count > 0)
            {
                line += " " + string.Join(" ", eventData.Select(pair =>
                    pair.Key + "=" + System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
            }
            System.Console.WriteLine(line);
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// A Java object on a phone with no Java side: every call prints "android: class.member" and
    /// answers with an empty object, 0, false or "".
    /// </summary>
    public class AndroidJavaObject : System.IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Print(methodName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Print(methodName);
            return Empty<T>();
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Print(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print(methodName);
            return Empty<T>();
        }

        public T Get<T>(string fieldName)
        {
            Print(fieldName);
            return Empty<T>();
        }

        public T GetStatic<T>(string fieldName)
        {
            Print(fieldName);
            return Empty<T>();
        }

        public void Dispose()
        {
        }

        private void Print(string member)
        {
            System.Console.WriteLine("android: " + className + "." + member);
        }

        private static T Empty<T>()
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject("java.lang.Object");
            }
            if (typeof(T) == typeof(string)) return (T)(object)string.Empty;
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    /// <summary>Raw JNI of a phone with no Java side: prints "android: AndroidJNI.method", answers 0.</summary>
    public static class AndroidJNI
    {
        public static System.IntPtr FindClass(string name)
        {
            System.Console.WriteLine("android: AndroidJNI.FindClass");
            return System.IntPtr.Zero;
        }

        public static System.IntPtr GetStaticFieldID(System.IntPtr clazz, string name, string sig)
        {
            System.Console.WriteLine("android: AndroidJNI.GetStaticFieldID");
            return System.IntPtr.Zero;
        }

        public static int GetStaticIntField(System.IntPtr clazz, System.IntPtr fieldID)
        {
            System.Console.WriteLine("android: AndroidJNI.GetStaticIntField");
            return 0;
        }
    }
}
