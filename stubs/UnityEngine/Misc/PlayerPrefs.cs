// Stand-in for the Unity engine: PlayerPrefs, kept in prefs.json under Application.persistentDataPath,
// loaded once and written through on every change.
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "prefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = Load();
                return values;
            }
        }

        static Dictionary<string, object> Load()
        {
            var d = new Dictionary<string, object>();
            if (!File.Exists(FilePath))
                return d;
            JsonData root = JsonMapper.ToObject(File.ReadAllText(FilePath));
            foreach (string kind in new[] { "int", "float", "string" })
            {
                if (!root.ContainsKey(kind))
                    continue;
                JsonData group = root[kind];
                foreach (string key in group.Keys)
                {
                    JsonData v = group[key];
                    if (kind == "string")
                        d[key] = (string)v;
                    else if (kind == "int")
                        d[key] = v.IsLong ? (int)(long)v : (int)v;
                    else
                        d[key] = (float)(v.IsDouble ? (double)v : v.IsLong ? (long)v : (int)v);
                }
            }
            return d;
        }

        static void Write()
        {
            var root = new JsonData();
            root.SetJsonType(JsonType.Object);
            foreach (string kind in new[] { "int", "float", "string" })
            {
                var group = new JsonData();
                group.SetJsonType(JsonType.Object);
                root[kind] = group;
            }
            foreach (var pair in values)
            {
                if (pair.Value is int i)
                    root["int"][pair.Key] = i;
                else if (pair.Value is float f)
                    root["float"][pair.Key] = (double)f;
                else
                    root["string"][pair.Key] = (string)pair.Value;
            }
            string tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, root.ToJson());
            File.Move(tmp, FilePath, true);
        }

        static void Set(string key, object value)
        {
            lock (gate)
            {
                Values[key] = value;
                Write();
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (gate)
            {
                return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        public static bool HasKey(string key)
        {
            lock (gate)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                if (Values.Remove(key))
                    Write();
            }
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                Values.Clear();
                Write();
            }
        }

        /// <summary>
        /// This Save is empty because Set, DeleteKey and DeleteAll already write each change to
        /// prefs.json; Unity keeps changes in memory until Save or quit.
        /// </summary>
        public static void Save()
        {
        }
    }
}
