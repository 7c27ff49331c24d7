// Stand-in for UnityEngine.PlayerPrefs: values kept in memory and written to a plain file in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Read lazily from the file of the current data path; null until then.
        private static Dictionary<string, object> _values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        // One line a key: type letter, key, value, tab-separated and escaped.
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('\t');
                            string value = Uri.UnescapeDataString(parts[2]);
                            _values[Uri.UnescapeDataString(parts[1])] = parts[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
                                : parts[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                        }
                    }
                }
                return _values;
            }
        }

        public static int GetInt(string aKey, int aDefault = 0)
        {
            object value;
            return Values.TryGetValue(aKey, out value) && value is int ? (int)value : aDefault;
        }

        public static float GetFloat(string aKey, float aDefault = 0f)
        {
            object value;
            return Values.TryGetValue(aKey, out value) && value is float ? (float)value : aDefault;
        }

        public static string GetString(string aKey, string aDefault = "")
        {
            object value;
            return Values.TryGetValue(aKey, out value) && value is string ? (string)value : aDefault;
        }

        public static void SetInt(string aKey, int aValue)
        {
            Set(aKey, aValue);
        }

        public static void SetFloat(string aKey, float aValue)
        {
            Set(aKey, aValue);
        }

        public static void SetString(string aKey, string aValue)
        {
            Set(aKey, aValue);
        }

        public static bool HasKey(string aKey)
        {
            return Values.ContainsKey(aKey);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                lines.Add(type + "\t" + Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(value));
            }
            File.WriteAllLines(FilePath, lines);
        }

        private static void Set(string aKey, object aValue)
        {
            Values[aKey] = aValue;
            // Every set, and DeleteAll too, writes the whole file at once, while Unity keeps
            // changes in memory until Save or the app quits.
            Save();
        }

        internal static void ResetState()
        {
            _values = null;
        }
    }
}
