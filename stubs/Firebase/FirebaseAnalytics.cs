// Stand-in for Firebase.Analytics.FirebaseAnalytics: records events, screens and user properties in memory instead of sending them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>
    /// What a run logged is kept in <see cref="Events"/>, <see cref="Screens"/> and
    /// <see cref="UserProperties"/>, cleared by Engine.Reset. Test-facing: while
    /// <see cref="FailCalls"/> is true every call throws and records nothing, as a broken analytics
    /// service would.
    /// </summary>
    public static class FirebaseAnalytics
    {
        public class LoggedEvent
        {
            public string Name;
            public Parameter[] Parameters;
        }

        public class LoggedScreen
        {
            public string ScreenName;
            public string ScreenClass;
        }

        public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();
        public static readonly List<LoggedScreen> Screens = new List<LoggedScreen>();
        /// <summary>Every SetUserProperty call in order, as name/value pairs.</summary>
        public static readonly List<KeyValuePair<string, string>> UserProperties = new List<KeyValuePair<string, string>>();

        /// <summary>Test-facing: makes every call throw until set back to false.</summary>
        public static bool FailCalls;

        static FirebaseAnalytics()
        {
            Engine.Resetting += () =>
            {
                Events.Clear();
                Screens.Clear();
                UserProperties.Clear();
                FailCalls = false;
            };
        }

        public static void LogEvent(string name)
        {
            Record(name, new Parameter[0]);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Record(name, new[] { new Parameter(parameterName, parameterValue) });
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            Record(name, new[] { new Parameter(parameterName, parameterValue) });
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            Record(name, new[] { new Parameter(parameterName, parameterValue) });
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Record(name, new[] { new Parameter(parameterName, (long)parameterValue) });
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Record(name, parameters ?? new Parameter[0]);
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            ThrowIfFailing();
            Screens.Add(new LoggedScreen { ScreenName = screenName, ScreenClass = screenClass });
        }

        public static void SetUserProperty(string name, string property)
        {
            ThrowIfFailing();
            UserProperties.Add(new KeyValuePair<string, string>(name, property));
        }

        private static void Record(string name, Parameter[] parameters)
        {
            ThrowIfFailing();
            Events.Add(new LoggedEvent { Name = name, Parameters = (Parameter[])parameters.Clone() });
        }

        private static void ThrowIfFailing()
        {
            if (FailCalls)
            {
                throw new InvalidOperationException("Firebase Analytics is unavailable");
            }
        }
    }
}
