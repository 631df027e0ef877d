// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>Key/value store kept as JSON in &lt;persistentDataPath&gt;/PlayerPrefs.json; Save writes it.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                string file = FilePath;
                if (values == null || loadedFrom != file)
                {
                    values = new Dictionary<string, object>();
                    loadedFrom = file;
                    if (File.Exists(file))
                    {
                        foreach (JProperty p in JObject.Parse(File.ReadAllText(file)).Properties())
                        {
                            values[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value
                                : p.Value.Type == JTokenType.Float ? (object)(float)p.Value
                                : (string)p.Value;
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : "";
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void Save()
        {
            var json = new JObject();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                json[kv.Key] = JToken.FromObject(kv.Value);
            }
            File.WriteAllText(FilePath, json.ToString());
        }

        internal static void Forget()
        {
            values = null;
        }
    }
}
