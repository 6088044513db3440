// Stand-in for Firebase Analytics: each logged event prints one line.
using System.Text;

namespace Firebase.Analytics
{
    /// <summary>
    /// Firebase's Parameter also accepts a double value; this stub accepts only string and long.
    /// </summary>
    public class Parameter
    {
        internal readonly string name;
        internal readonly object value;

        public Parameter(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public Parameter(string name, long value)
        {
            this.name = name;
            this.value = value;
        }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            StringBuilder line = new StringBuilder("[Firebase] ").Append(name);
            foreach (Parameter parameter in parameters)
            {
                line.Append(' ').Append(parameter.name).Append('=').Append(parameter.value);
            }
            UnityEngine.Debug.Log(line.ToString());
        }
    }
}
