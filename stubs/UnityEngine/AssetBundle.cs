// Stand-in for UnityEngine.AssetBundle (engine): a bundle of assets loaded from a file or from bytes.
// The game reads its bundles from Application.streamingAssetsPath + "/Bundles/Android/..." (see
// ResourceStreamer and GameFramework.Bundle), as bytes that it may first cut out of an archive.
// A bundle here is a UTF-8 JSON file (with any extension, e.g. ".unity3d") listing its assets by name:
//   { "assets": {
//       "__mainAsset__": { "type": "AssetBundleContent", "fields": { "Content": [ "TeamAssets/X" ] } },
//       "TeamAssets/X":  { "name": "X", "components": [ ... ] },           prefab (see AssetJson.cs)
//       "Data/Table":    { "type": "Full.Type.Name", "fields": { ... } },  ScriptableObject/engine object
//       "Text/Notes":    { "text": "plain text" },                         TextAsset
//       "Art/Logo":      { "file": "Art/Logo.png" }                        a file under Assets/, read as
//   } }                                                                    Resources reads it
// Asset names match exactly, else without regard to case, else by their last path segment. Inside a
// bundle, { "asset": "name" } refers first to an asset of the same bundle, then to Resources. Art asked
// for by its type that the bundle lacks loads as a blank placeholder, as with Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, string> m_Json = new Dictionary<string, string>(StringComparer.Ordinal);
        private readonly List<string> m_Names = new List<string>();
        private readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>(StringComparer.Ordinal);
        private readonly HashSet<string> m_Loading = new HashSet<string>();
        private bool m_Unloaded;

        private AssetBundle() { }

        // ---- loading a bundle ----

        public static AssetBundle LoadFromFile(string path)
        {
            byte[] bytes;
            try { bytes = File.ReadAllBytes(path); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return Read(bytes, path);
        }

        public static AssetBundle LoadFromMemory(byte[] binary) => Read(binary, "memory");

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => new AssetBundleCreateRequest(binary);

        internal static AssetBundle Read(byte[] bytes, string source)
        {
            if (bytes == null || bytes.Length == 0)
            {
                Debug.LogError("Error while loading an AssetBundle from " + source + ": no data.");
                return null;
            }
            using (JsonDocument doc = AssetJson.Parse(Resources.DecodeText(bytes), "AssetBundle (" + source + ")"))
            {
                if (doc == null) return null;
                if (doc.RootElement.ValueKind != JsonValueKind.Object || !doc.RootElement.TryGetProperty("assets", out JsonElement assets)
                    || assets.ValueKind != JsonValueKind.Object)
                {
                    Debug.LogError("Error while loading an AssetBundle from " + source + ": no \"assets\" object.");
                    return null;
                }
                AssetBundle bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(source) };
                foreach (JsonProperty p in assets.EnumerateObject())
                {
                    if (!bundle.m_Json.ContainsKey(p.Name)) bundle.m_Names.Add(p.Name);
                    bundle.m_Json[p.Name] = p.Value.GetRawText();
                }
                return bundle;
            }
        }

        // ---- its assets ----

        public string[] GetAllAssetNames() => m_Names.ToArray();

        public bool Contains(string name) => FindName(name) != null;

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        public Object LoadAsset(string name, Type type)
        {
            // A null type falls back to Object in this stub; Unity throws on a null type.
            Type wanted = type ?? typeof(Object);
            if (m_Unloaded)
            {
                Debug.LogError("The AssetBundle '" + this.name + "' has been unloaded: cannot load '" + name + "'.");
                return null;
            }
            // Unity throws on a null or empty name; this stub just looks the name up.
            string key = FindName(name);
            if (key != null)
            {
                Object typed = Resources.AsType(LoadByKey(key, wanted), wanted);
                if (typed != null) return typed;
            }
            if (Resources.IsArt(wanted))
            {
                string placeholderKey = "placeholder:" + wanted.FullName + ":" + name;
                if (!m_Loaded.TryGetValue(placeholderKey, out Object placeholder) || placeholder == null)
                    m_Loaded[placeholderKey] = placeholder = Resources.Placeholder(wanted, AssetJson.LastSegment(name));
                return placeholder;
            }
            return null;
        }

        public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest(this, name, typeof(Object));

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => new AssetBundleRequest(this, name, typeof(T));

        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest(this, name, type);

        public Object[] LoadAllAssets() => LoadAllAssets(typeof(Object));

        public T[] LoadAllAssets<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in LoadAllAssets(typeof(T))) result.Add((T)o);
            return result.ToArray();
        }

        public Object[] LoadAllAssets(Type type)
        {
            List<Object> result = new List<Object>();
            if (m_Unloaded) return result.ToArray();
            foreach (string key in m_Names)
            {
                Object o = Resources.AsType(LoadByKey(key, type), type);
                if (o != null) result.Add(o);
            }
            return result.ToArray();
        }

        /// <summary>Frees the bundle; with true, the assets loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_Unloaded) return;
            m_Unloaded = true;
            if (unloadAllLoadedObjects)
                foreach (Object o in m_Loaded.Values)
                    if (o != null) DestroyImmediate(o, true);
            m_Loaded.Clear();
            m_Json.Clear();
        }

        // ---- the stand-in's work ----

        private string FindName(string name)
        {
            if (name == null) return null;
            if (m_Json.ContainsKey(name)) return name;
            foreach (string n in m_Names) if (string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) return n;
            foreach (string n in m_Names)
                if (string.Equals(Path.GetFileNameWithoutExtension(n), name, StringComparison.OrdinalIgnoreCase)) return n;
            return null;
        }

        private Object LoadByKey(string key, Type wanted)
        {
            string cacheKey = key + (wanted == typeof(TextAsset) ? ":text" : "");
            if (m_Loaded.TryGetValue(cacheKey, out Object cached) && cached != null) return cached;
            if (!m_Loading.Add(cacheKey))
            {
                Debug.LogError("AssetBundle '" + name + "': asset '" + key + "' refers back to itself.");
                return null;
            }
            try
            {
                Object asset = ReadAsset(key, wanted);
                if (asset != null) m_Loaded[cacheKey] = asset;
                return asset;
            }
            finally { m_Loading.Remove(cacheKey); }
        }

        private Object ReadAsset(string key, Type wanted)
        {
            Func<string, Type, Object> loadOther = (n, t) => (FindName(n) != null ? LoadAsset(n, t) : null) ?? Resources.Load(n, t);
            using (JsonDocument doc = AssetJson.Parse(m_Json[key], "AssetBundle " + name + ": " + key))
            {
                if (doc == null) return null;
                JsonElement root = doc.RootElement;
                if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("text", out JsonElement text) && text.ValueKind == JsonValueKind.String)
                    return new TextAsset(text.GetString()) { name = AssetJson.LastSegment(key) };
                if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("file", out JsonElement file) && file.ValueKind == JsonValueKind.String)
                {
                    string path = Path.Combine(Resources.AssetsRoot, file.GetString());
                    if (!File.Exists(path))
                    {
                        Debug.LogError("AssetBundle '" + name + "': asset '" + key + "' names a missing file: " + path);
                        return null;
                    }
                    return Resources.LoadFile(path, wanted, key, loadOther);
                }
                if (wanted == typeof(TextAsset)) return new TextAsset(m_Json[key]) { name = AssetJson.LastSegment(key) };
                return AssetJson.ReadAsset(root, key, loadOther);
            }
        }
    }
}
