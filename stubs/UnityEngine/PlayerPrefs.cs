// Stand-in for the Unity engine: PlayerPrefs, a typed key → int/float/string store kept in
// <persistentDataPath>/PlayerPrefs.txt (one "int|float|string<TAB>key<TAB>value" line each; \t \n \\ escaped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static readonly object s_Lock = new object();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return s_Values;
                foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]), v = Unescape(p[2]);
                    if (p[0] == "int" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) s_Values[key] = i;
                    else if (p[0] == "float" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) s_Values[key] = f;
                    else if (p[0] == "string") s_Values[key] = v;
                }
                return s_Values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        static void Set(string key, object value)
        {
            // In this stub every set rewrites the whole file at once, whereas Unity keeps changes
            // in memory and writes them to disk on the public PlayerPrefs.Save or when the
            // application quits; Save here is private.
            lock (s_Lock) { Values[key ?? ""] = value; Save(); }
        }
        static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock) return key != null && Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static bool HasKey(string key) { lock (s_Lock) return key != null && Values.ContainsKey(key); }

        static void Save()
        {
            lock (s_Lock)
            {
                StringBuilder b = new StringBuilder();
                foreach (var kv in Values)
                {
                    string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                    string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                    b.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
                }
                File.WriteAllText(FilePath, b.ToString(), new UTF8Encoding(false));
            }
        }
    }
}
