// Stand-in for Firebase Analytics for Unity (Firebase.Analytics): the user properties and events given are kept, in order;
// they may come from any thread, as the real SDK's may.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public sealed class Parameter
    {
        internal string Name { get; }
        internal object Value { get; }

        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        internal sealed class LoggedEvent
        {
            public string Name;
            public Parameter[] Parameters;
        }

        private static readonly object s_Lock = new object();
        /// <summary>
        /// Events and user properties are only kept in memory here, and Events and UserProperties
        /// hand back copies; the Firebase SDK sends them to its backend and offers no way to read
        /// them back.
        /// </summary>
        private static readonly List<LoggedEvent> s_Events = new List<LoggedEvent>();
        private static readonly Dictionary<string, string> s_UserProperties = new Dictionary<string, string>();

        internal static LoggedEvent[] Events { get { lock (s_Lock) return s_Events.ToArray(); } }

        internal static Dictionary<string, string> UserProperties { get { lock (s_Lock) return new Dictionary<string, string>(s_UserProperties); } }

        internal static void Reset()
        {
            lock (s_Lock)
            {
                s_Events.Clear();
                s_UserProperties.Clear();
            }
        }

        public static void SetUserProperty(string name, string property)
        {
            lock (s_Lock) s_UserProperties[name] = property;
        }

        public static void LogEvent(string name) => LogEvent(name, new Parameter[0]);

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            lock (s_Lock) s_Events.Add(new LoggedEvent { Name = name, Parameters = parameters });
        }
    }
}
