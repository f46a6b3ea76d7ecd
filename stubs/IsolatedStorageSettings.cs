/*
 * Stand-in for the phone's System.IO.IsolatedStorage.IsolatedStorageSettings, for the tests that
 * run the app's data part off the phone. It holds the application settings in memory, keyed by
 * name, with only the members the app's code calls. The phone runtime is not rebuilt here.
 */
using System.Collections.Generic;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private static readonly IsolatedStorageSettings applicationSettings = new IsolatedStorageSettings();
        private readonly Dictionary<string, object> settings = new Dictionary<string, object>();

        private IsolatedStorageSettings()
        {
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return applicationSettings; }
        }

        public int Count
        {
            get { return settings.Count; }
        }

        public object this[string key]
        {
            get { return settings[key]; }
            set { settings[key] = value; }
        }

        public bool Contains(string key)
        {
            return settings.ContainsKey(key);
        }

        public bool Remove(string key)
        {
            return settings.Remove(key);
        }
    }
}
