// Stand-in for UnityEngine.RemoteSettings: answers with the caller's default unless a test set a value; Updated is raised when a test pushes.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Test-facing calls: <see cref="Set"/> stores a remote value (read at once by the getters),
    /// <see cref="Push"/> raises Updated as a finished fetch would. Engine.Reset clears the values
    /// and the Updated subscribers.
    /// </summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static RemoteSettings()
        {
            Engine.Resetting += () =>
            {
                values.Clear();
                Updated = null;
            };
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return values.TryGetValue(key, out value) ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return values.TryGetValue(key, out value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        /// <summary>Test-facing: sets a remote value.</summary>
        public static void Set(string key, object value)
        {
            values[key] = value;
        }

        /// <summary>Test-facing: raises Updated, as when new remote values arrive.</summary>
        public static void Push()
        {
            if (Updated != null)
            {
                Updated();
            }
        }
    }
}
