/*
 * Stores game settings by key. Find never returns null, so callers can use the result directly.
 */
using System.Collections.Generic;
using Domain;

namespace Common
{
    public class GameSettings : IGameSettings
    {
        private IDictionary<string, string> _settings = new Dictionary<string, string>();

        public GameSettings()
        {
        }

        public void Add(string key, string val)
        {
            if (string.IsNullOrEmpty(key)) return;
            // A second Add with the same key replaces the earlier value.
            _settings[key] = val;
        }

        public string Find(string key)
        {
            string val;
            // An empty key, an unknown key or a null value all give an empty string.
            if (string.IsNullOrEmpty(key) || !_settings.TryGetValue(key, out val) || val == null) return string.Empty;
            return val;
        }

        public void Clear()
        {
            _settings.Clear();
        }
    }
}
