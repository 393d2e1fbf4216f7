// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, Application, Resources, Debug, Screen,
// Input and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    // Kept in persistentDataPath/PlayerPrefs.json as {"ints":{},"floats":{},"strings":{}}.
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store store;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store S
        {
            get
            {
                string path = FilePath;
                if (store == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : null;
                    store = store ?? new Store();
                }
                return store;
            }
        }

        internal static void Reload() => store = null;
        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => S.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out string v) ? v : defaultValue;
        /// <summary>
        /// Each Set call, and DeleteKey, writes the whole JSON file at once, while Unity's
        /// PlayerPrefs keeps changes in memory until Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) => Set(key, () => S.ints[key] = value);
        public static void SetFloat(string key, float value) => Set(key, () => S.floats[key] = value);
        public static void SetString(string key, string value) => Set(key, () => S.strings[key] = value);
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void DeleteKey(string key) => Set(key, () => { });

        public static void DeleteAll()
        {
            store = new Store();
            loadedFrom = FilePath;
            Save();
        }

        // Replaces the key (a key holds one type) and writes the file.
        private static void Set(string key, Action put)
        {
            S.ints.Remove(key);
            S.floats.Remove(key);
            S.strings.Remove(key);
            put();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(S, Formatting.Indented));
        }
    }

    public static class Application
    {
        private static string dataPath;

        /// <summary>
        /// Unlike Unity, where this property is read-only, it can be set here. It defaults to the
        /// GAME_DATA_PATH environment variable when that is non-empty, and any non-null value set
        /// also creates that folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    persistentDataPath = string.IsNullOrEmpty(env) ? Path.Combine(home, ".config", "unity3d", "DefaultCompany", "Game") : env;
                }
                return dataPath;
            }
            set
            {
                dataPath = value;
                if (value != null)
                {
                    Directory.CreateDirectory(value);
                }
            }
        }

        // As on a device, so the ad code paths run.
        public static bool isEditor => false;
    }

    // Assets are JSON files under Resources/ beside the program. A top-level "$asset" names the
    // ScriptableObject type to fill; any other file is a TextAsset.
    public static class Resources
    {
        private static readonly Dictionary<string, Type> assetTypes = new Dictionary<string, Type>();
        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new AssetReferenceConverter() } });

        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            string file = Path.Combine(Root, path + ".json");
            return File.Exists(file) ? FromFile(file, false) : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Root, path + ".json");
            return File.Exists(file) ? FromFile(file, typeof(T) == typeof(TextAsset)) as T : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir))
            {
                return new T[0];
            }
            return Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories)
                .OrderBy(f => Path.GetFileNameWithoutExtension(f), StringComparer.Ordinal)
                .Select(f => FromFile(f, typeof(T) == typeof(TextAsset)) as T)
                .Where(a => a != null)
                .ToArray();
        }

        private static Object FromFile(string file, bool asText)
        {
            string text = File.ReadAllText(file);
            string name = Path.GetFileNameWithoutExtension(file);
            JObject json = null;
            if (!asText && text.TrimStart().StartsWith("{"))
            {
                try
                {
                    json = JObject.Load(new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None });
                }
                catch (JsonException)
                {
                }
            }
            if (json != null && json["$asset"] is JValue typeName && typeName.Type == JTokenType.String)
            {
                Type type = FindType((string)typeName);
                if (type == null)
                {
                    throw new InvalidOperationException("Unknown asset type '" + typeName + "' in " + file);
                }
                json.Remove("$asset");
                ScriptableObject asset = ScriptableObject.CreateInstance(type);
                serializer.Populate(json.CreateReader(), asset);
                asset.name = name;
                return asset;
            }
            return new TextAsset(text) { name = name };
        }

        private static Type FindType(string name)
        {
            if (!assetTypes.TryGetValue(name, out Type found))
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (System.Reflection.ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    found = found ?? types.FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(ScriptableObject).IsAssignableFrom(t));
                }
                if (found != null)
                {
                    assetTypes[name] = found;
                }
            }
            return found;
        }

        // Inside an asset, a sprite or other asset field may be given as a name string, or as an
        // object whose members are filled in.
        private class AssetReferenceConverter : JsonConverter
        {
            public override bool CanWrite => false;
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject);

            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer s)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                var asset = (Object)Activator.CreateInstance(t, true);
                if (reader.TokenType == JsonToken.String)
                {
                    asset.name = (string)reader.Value;
                }
                else
                {
                    s.Populate(reader, asset);
                }
                return asset;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer s) => throw new NotSupportedException();
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard error, where Unity sends them to its console and log.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 and settable, while Unity's Screen.width and height are read-only
        /// and report the real screen.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Input
    {
        /// <summary>
        /// Set by the host and otherwise zero, while Unity's Input.mousePosition is read-only and
        /// follows the real pointer.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
    }

    public struct LayerMask
    {
        /// <summary>
        /// The names are fixed in code, with Rail at 8, where Unity reads the project's layer
        /// settings; an unknown name gives -1 in both.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                case "Rail": return 8;
                default: return -1;
            }
        }
    }
}
