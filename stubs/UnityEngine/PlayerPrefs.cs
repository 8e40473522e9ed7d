// Stand-in for the Unity engine (UnityEngine.dll): PlayerPrefs. Not Unity's code; only the members
// Card Slugger calls. The values live in the file Engine.PlayerPrefsFile, one "key<TAB>value" a line
// (backslash, tab, CR and LF escaped as \\ \t \r \n), read at first use and written on each change.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, string>();
            if (!File.Exists(Engine.PlayerPrefsFile)) return values;
            foreach (string line in File.ReadAllLines(Engine.PlayerPrefsFile))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
            }
            return values;
        }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values().TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values()[key] = value ?? string.Empty;
            Save();
        }

        public static void DeleteKey(string key)
        {
            if (Values().Remove(key)) Save();
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> p in Values()) sb.Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value)).Append('\n');
            string dir = Path.GetDirectoryName(Path.GetFullPath(Engine.PlayerPrefsFile));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Engine.PlayerPrefsFile, sb.ToString());
        }

        // The next use reads the file again (Engine.Reset, or a new file name).
        internal static void Forget() { values = null; }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'r' ? '\r' : n == 'n' ? '\n' : n);
            }
            return sb.ToString();
        }
    }
}
