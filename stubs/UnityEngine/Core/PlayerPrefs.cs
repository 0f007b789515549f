// Stand-in for the Unity engine: PlayerPrefs, kept in playerprefs.txt under
// Application.persistentDataPath (one key a line: type, key, value, tab separated and escaped).
// Read on first use after an engine reset, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.txt";

        // key -> type ('i', 'f' or 's') and the value as text; null until read.
        internal static Dictionary<string, KeyValuePair<char, string>> s_store;

        public static int GetInt(string key, int defaultValue = 0)
        {
            string text = Get(key, 'i');
            return text == null ? defaultValue : int.Parse(text, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string text = Get(key, 'f');
            return text == null ? defaultValue : float.Parse(text, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string text = Get(key, 's');
            return text ?? defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, 's', value ?? string.Empty);
        }

        public static void DeleteAll()
        {
            Store.Clear();
            Write();
        }

        #region Store

        private static Dictionary<string, KeyValuePair<char, string>> Store
        {
            get
            {
                if (s_store == null)
                {
                    s_store = Read();
                }
                return s_store;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        // A value stored under another type reads as missing, as in Unity.
        private static string Get(string key, char type)
        {
            KeyValuePair<char, string> entry;
            return Store.TryGetValue(key, out entry) && entry.Key == type ? entry.Value : null;
        }

        private static void Set(string key, char type, string value)
        {
            KeyValuePair<char, string> entry;
            if (Store.TryGetValue(key, out entry) && entry.Key == type && entry.Value == value)
            {
                return;
            }
            Store[key] = new KeyValuePair<char, string>(type, value);
            // Unity keeps changes in memory until PlayerPrefs.Save or a normal quit.
            Write();
        }

        private static Dictionary<string, KeyValuePair<char, string>> Read()
        {
            Dictionary<string, KeyValuePair<char, string>> store = new Dictionary<string, KeyValuePair<char, string>>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return store;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3 && parts[0].Length == 1)
                {
                    store[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
                }
            }
            return store;
        }

        private static void Write()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> entry in Store)
            {
                text.Append(entry.Value.Key).Append('\t').Append(Escape(entry.Key)).Append('\t').Append(Escape(entry.Value.Value)).Append('\n');
            }
            string path = FilePath;
            File.WriteAllText(path + ".tmp", text.ToString());
            File.Move(path + ".tmp", path, true);
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder result = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char next = s[++i];
                    result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }

        #endregion
    }
}
