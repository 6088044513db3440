// Stand-in for Unity's Android Java bridge: no Android here, so every object is a placeholder and no app is installed.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The Java class, field or call this placeholder stands for.</summary>
        private readonly string source;

        internal AndroidJavaObject(string source)
        {
            this.source = source;
        }

        /// <summary>Object-returning calls give a new placeholder; getLaunchIntentForPackage gives null (the package is not installed).</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && methodName != "getLaunchIntentForPackage")
            {
                return (T)(object)new AndroidJavaObject(source + "." + methodName + "()");
            }
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(source + "." + fieldName);
            }
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
