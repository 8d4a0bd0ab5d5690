// Stand-in for Unity's UnityEngine.PlayerPrefs: a JSON file under Application.persistentDataPath (headless engine for .NET; not Unity's code).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly object s_Lock = new object();
        private static Dictionary<string, object> s_Values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, object>();
                    string path = FilePath;
                    if (File.Exists(path))
                    {
                        try
                        {
                            foreach (KeyValuePair<string, JToken> pair in JObject.Parse(File.ReadAllText(path)))
                            {
                                JToken v = pair.Value;
                                if (v.Type == JTokenType.Integer)
                                {
                                    s_Values[pair.Key] = v.Value<int>();
                                }
                                else if (v.Type == JTokenType.Float)
                                {
                                    s_Values[pair.Key] = v.Value<float>();
                                }
                                else if (v.Type == JTokenType.String)
                                {
                                    s_Values[pair.Key] = v.Value<string>();
                                }
                            }
                        }
                        catch (JsonException e)
                        {
                            Debug.LogWarning("PlayerPrefs file is damaged and was ignored: " + e.Message);
                        }
                    }
                }
                return s_Values;
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock)
            {
                object value;
                return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
            }
        }

        private static void Set(string key, object value)
        {
            lock (s_Lock)
            {
                Values[key] = value;
            }
        }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                Values.Remove(key);
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values.Clear();
            }
        }

        /// <summary>
        /// Unity also writes the prefs to disk when the application quits. This class writes the
        /// file only in Save.
        /// </summary>
        public static void Save()
        {
            lock (s_Lock)
            {
                if (s_Values == null)
                {
                    return;
                }
                JObject root = new JObject();
                foreach (KeyValuePair<string, object> pair in s_Values)
                {
                    root[pair.Key] = JToken.FromObject(pair.Value);
                }
                string path = FilePath;
                string temp = path + ".tmp";
                File.WriteAllText(temp, root.ToString(Formatting.Indented));
                File.Move(temp, path, true);
            }
        }
    }
}
