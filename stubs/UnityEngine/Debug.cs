// Part of the stand-in for the Unity engine: Debug (log lines go to a file beside the prefs, like
// Unity's Player.log, never to the console) and PlayerPrefs (kept in memory, written to a text file
// by Save: one key a line, "type<TAB>key<TAB>value" with \ tab and newlines escaped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        static StreamWriter writer;

        /// <summary>Starts a fresh log at path.</summary>
        internal static void Open(string path)
        {
            writer?.Dispose();
            writer = new StreamWriter(new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
        }

        /// <summary>
        /// Messages logged before Open are dropped in this stub, and no stack trace is written with
        /// any entry, unlike Unity's player log.
        /// </summary>
        static void Write(string kind, object message) => writer?.WriteLine(kind + ": " + (message == null ? "Null" : message.ToString()));

        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogException(Exception exception) => Write("Exception", exception);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        /// <summary>Forgets everything and reads the file at p (a missing file or null path: empty).</summary>
        internal static void Load(string p)
        {
            values.Clear();
            path = p;
            if (p == null || !File.Exists(p)) return;
            foreach (string line in File.ReadAllLines(p))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), v = Unescape(parts[2]);
                var inv = CultureInfo.InvariantCulture;
                switch (parts[0])
                {
                    case "i": if (int.TryParse(v, NumberStyles.Integer, inv, out int i)) values[key] = i; break;
                    case "f": if (float.TryParse(v, NumberStyles.Float, inv, out float f)) values[key] = f; break;
                    case "s": values[key] = v; break;
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static bool HasKey(string key) => values.ContainsKey(key);

        /// <summary>Writes every key to the file given to Host.Reset (nothing without one).</summary>
        public static void Save()
        {
            // With no path given to Load, nothing is written and the values stay only in memory,
            // unlike Unity, whose Save stores them on the device.
            if (path == null) return;
            var sb = new StringBuilder();
            var keys = new List<string>(values.Keys);
            keys.Sort(StringComparer.Ordinal);
            foreach (string k in keys)
            {
                object v = values[k];
                string type = v is int ? "i" : v is float ? "f" : "s";
                string text = v is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(k)).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(path, sb.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }
    }
}
