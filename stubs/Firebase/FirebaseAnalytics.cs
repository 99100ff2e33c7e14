// Stand-in for Firebase Analytics' FirebaseAnalytics and Parameter (SDK not available here): each event is written to the log with its parameters.
using System.Globalization;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        // Logged as "FirebaseAnalytics.LogEvent name".
        public static void LogEvent(string name)
        {
            Debug.Log("FirebaseAnalytics.LogEvent " + name);
        }

        // Logged as "FirebaseAnalytics.LogEvent name key=value key=value".
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string line = "FirebaseAnalytics.LogEvent " + name;
            if (parameters != null)
            {
                foreach (Parameter parameter in parameters)
                {
                    line += " " + parameter;
                }
            }
            Debug.Log(line);
        }
    }

    public class Parameter
    {
        private readonly string name;
        private readonly string value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            name = parameterName;
            value = parameterValue.ToString(CultureInfo.InvariantCulture);
        }

        public Parameter(string parameterName, double parameterValue)
        {
            name = parameterName;
            value = parameterValue.ToString(CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return name + "=" + value;
        }
    }
}
