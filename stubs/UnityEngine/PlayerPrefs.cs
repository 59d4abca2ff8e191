// Stand-in for the Unity engine: PlayerPrefs, kept in memory and written through to EngineHost.PrefsFile.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
        internal static string file;

        // Each Get answers the default when the key holds another type.
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void SetInt(string key, int value) => Put(key, value);
        public static void SetFloat(string key, float value) => Put(key, value);
        public static void SetString(string key, string value) => Put(key, value);

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        public static void Save()
        {
            if (file != null)
                File.WriteAllText(file, JsonConvert.SerializeObject(values, settings));
        }

        /// <summary>
        /// Each set or delete writes the whole file at once here; Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        static void Put(string key, object value)
        {
            values[key] = value;
            Save();
        }

        // Names the file and loads it (nothing saved when it does not exist yet).
        internal static void Open(string path)
        {
            file = path;
            if (path == null)
                return;
            values.Clear();
            if (!File.Exists(path))
                return;
            foreach (var pair in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path), settings))
                values[pair.Key] = pair.Value is long l ? (int)l : pair.Value is double d ? (float)d : (object)pair.Value?.ToString();
        }

        internal static void Reset()
        {
            values.Clear();
            file = null;
        }
    }
}
