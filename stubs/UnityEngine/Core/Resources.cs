// Stand-in for the Unity engine: Resources.Load / LoadAll reading Resources/<path>.json (format in README).
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, JsonData> parsed = new Dictionary<string, JsonData>();

        /// <summary>
        /// Unity has no Root, since its resources are built into the player; here they are read as
        /// JSON files from the folder named by GAME_RESOURCES_DIR or, when that is unset, the
        /// Resources folder beside the program.
        /// </summary>
        public static string Root
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "Resources") : dir;
            }
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type) => Pick(LoadAsset(Normalize(path)), type);

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
        }

        public static Object[] LoadAll(string path, Type type)
        {
            List<Object> list = new List<Object>();
            string dir = Path.Combine(Root, Normalize(path));
            if (!Directory.Exists(dir))
            {
                Object single = Load(path, type);
                return single == null ? new Object[0] : new[] { single };
            }
            List<string> files = new List<string>(Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            foreach (string f in files)
            {
                string rel = Path.GetRelativePath(Root, f);
                Object o = Pick(LoadAsset(Normalize(rel.Substring(0, rel.Length - 5))), type);
                if (o != null)
                    list.Add(o);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Unity's Resources has no Exists; this only checks for the file
        /// Resources/&lt;path&gt;.json.
        /// </summary>
        public static bool Exists(string path) => File.Exists(Path.Combine(Root, Normalize(path) + ".json"));

        // The plain JSON of Resources/<path>.json (no asset is made), read once; null when there is no such file.
        internal static JsonData ReadJson(string path)
        {
            path = Normalize(path);
            if (!parsed.TryGetValue(path, out JsonData data))
            {
                string file = Path.Combine(Root, path + ".json");
                parsed[path] = data = File.Exists(file) ? JsonMapper.ToObject(File.ReadAllText(file)) : null;
            }
            return data;
        }

        static string Normalize(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        static Object Pick(Object asset, Type type)
        {
            if (asset == null)
                return null;
            if (type.IsInstanceOfType(asset))
                return asset;
            if (asset is GameObject go && (typeof(Component).IsAssignableFrom(type) || type.IsInterface))
                return go.GetComponent(type);
            return null;
        }

        static Object LoadAsset(string path)
        {
            if (cache.TryGetValue(path, out Object cached) && cached)
                return cached;
            JsonData data;
            try
            {
                data = ReadJson(path);
            }
            catch (Exception e)
            {
                Debug.LogError("Resources: bad asset " + path + ": " + e.Message);
                return null;
            }
            if (data == null)
                return null;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object asset = AssetFiller.Build(data, name, o => cache[path] = o);
            if (asset != null)
                asset.assetPath = path;
            return asset;
        }
    }
}
