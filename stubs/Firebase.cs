// Stand-in for Firebase Analytics (Firebase.Analytics): events are logged here and printed; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        readonly string text;
        public Parameter(string name, long value) { text = name + "=" + value; }
        public Parameter(string name, string value) { text = name + "=" + value; }
        public override string ToString() { return text; }
    }

    public static class FirebaseAnalytics
    {
        public const string EventLevelUp = "level_up";
        public const string ParameterLevel = "level";

        // Every event logged since the program started, as "name(parameters)".
        public static readonly List<string> loggedEvents = new List<string>();

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string logged = name + "(" + string.Join(", ", (object[])parameters) + ")";
            loggedEvents.Add(logged);
            Debug.Log("[analytics] " + logged);
        }
    }
}
