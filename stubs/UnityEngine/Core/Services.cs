// Stand-in for Unity's PlayerPrefs, Resources and Application (no engine here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // Kept in a text file: $PLAYERPREFS_PATH, else ~/.program/playerprefs.txt. Read when first needed, written on each Set.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values; // string or int

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = value ?? ""; Write(); }

        public static void SetInt(string key, int value) { Values[key] = value; Write(); }

        internal static void Unload() { values = null; }

        private static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".program", "playerprefs.txt")
                    : path;
            }
        }

        // One entry a line: "i" or "s", key and value, tab separated (tabs, newlines and backslashes escaped).
        private static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        string key = Unescape(parts[1]), value = Unescape(parts[2]);
                        if (parts[0] == "s") values[key] = value;
                        else if (parts[0] == "i" && int.TryParse(value, out int i)) values[key] = i;
                    }
                return values;
            }
        }

        private static void Write()
        {
            var lines = new List<string>();
            foreach (var pair in values)
                lines.Add((pair.Value is int ? "i" : "s") + "\t" + Escape(pair.Key) + "\t" + Escape(pair.Value.ToString()));
            string path = FilePath, dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(path, lines);
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    // Assets the host registered under a path (Engine.RegisterResource); a missing path gives null.
    public static class Resources
    {
        public static Object Load(string path) { return Engine.Load(path); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Engine.Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object { return Engine.Load(path) as T; }
    }

    public static class Application
    {
        // The level is swapped at the end of the frame, by the builder the host registered under that name.
        public static void LoadLevel(string name) { Engine.RequestLevel(name); }

        public static void Quit() { Engine.quitRequested = true; }
    }
}
