// Stand-in for UnityEngine.Resources (engine): loads assets by path from the folder Assets/Resources/.
// Where Assets/ is: Resources.AssetsRoot, a stand-in setting for the start program and tests (the full
// path of the Assets folder); left unset, it is Application.dataPath when that folder exists, else found
// by searching upward from the current directory (then from the program's own folder) for a folder that
// holds "Assets".
// A path names a file under Assets/Resources/ without its extension ("UI/Popup" -> UI/Popup.json):
//   .json         a prefab or ScriptableObject in the form described in AssetJson.cs (or, asked for as
//                 a TextAsset, its text);
//   .png/.jpg/.jpeg/.tga  a blank Texture2D of the image's size;
//   anything else (.txt, .xml, .bytes, .csv ...)  a TextAsset.
// Art asked for by its type (Texture, Material, Mesh, AudioClip, Font, Sprite, Shader, ...) that is not
// there loads as a blank placeholder of that type; a missing prefab or data asset is null, with a
// warning in the log. A path loads once: later loads give the same object until UnloadAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class Resources
    {
        private static readonly object s_Lock = new object();
        private static string s_AssetsRoot;
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.Ordinal);
        private static readonly HashSet<string> s_Loading = new HashSet<string>();

        private static readonly string[] kImageExtensions = { ".png", ".jpg", ".jpeg", ".tga" };

        // ---- stand-in API ----

        /// <summary>Stand-in's own: the full path of the Assets folder every asset is read from.</summary>
        public static string AssetsRoot
        {
            get
            {
                lock (s_Lock)
                {
                    if (s_AssetsRoot == null) s_AssetsRoot = SearchAssetsFolder();
                    return s_AssetsRoot;
                }
            }
            set
            {
                lock (s_Lock)
                {
                    s_AssetsRoot = value == null ? null : Path.GetFullPath(value);
                    s_Cache.Clear();
                }
            }
        }

        private static string SearchAssetsFolder()
        {
            if (Directory.Exists(Application.dataPath)) return Path.GetFullPath(Application.dataPath);
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string candidate = Path.Combine(d.FullName, "Assets");
                    if (Directory.Exists(candidate)) return candidate;
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        }

        // ---- engine API ----

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type wanted = systemTypeInstance ?? typeof(Object);
            lock (s_Lock)
            {
                string file = FindAssetFile(Path.Combine(AssetsRoot, "Resources"), path, wanted);
                if (file != null)
                {
                    string key = file + (wanted == typeof(TextAsset) ? ":text" : "");
                    if (!s_Cache.TryGetValue(key, out Object asset) || asset == null)
                    {
                        if (!s_Loading.Add(key))
                        {
                            Debug.LogError("Resources.Load: 'Resources/" + path + "' refers back to itself.");
                            return null;
                        }
                        try { asset = LoadFile(file, wanted, path, (p, t) => Load(p, t)); }
                        finally { s_Loading.Remove(key); }
                        if (asset != null) s_Cache[key] = asset;
                    }
                    Object typed = AsType(asset, wanted);
                    if (typed != null) return typed;
                }
                if (IsArt(wanted))
                {
                    string placeholderKey = "placeholder:" + wanted.FullName + ":" + path;
                    if (!s_Cache.TryGetValue(placeholderKey, out Object placeholder) || placeholder == null)
                        s_Cache[placeholderKey] = placeholder = Placeholder(wanted, AssetJson.LastSegment(path));
                    return placeholder;
                }
            }
            Debug.LogWarning("Resources.Load: no " + (wanted == typeof(Object) ? "asset" : wanted.Name) + " at 'Resources/" + path + "'.");
            return null;
        }

        public static ResourceRequest LoadAsync(string path) => new ResourceRequest(path, typeof(Object));

        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(path, type);

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(path, typeof(T));

        /// <summary>Forgets a loaded asset: the next load of its path reads it again.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            if (assetToUnload is GameObject || assetToUnload is Component)
            {
                Debug.LogError("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components or AssetBundles");
                return;
            }
            if (ReferenceEquals(assetToUnload, null)) return;
            lock (s_Lock)
            {
                List<string> keys = new List<string>();
                foreach (KeyValuePair<string, Object> kv in s_Cache)
                    if (ReferenceEquals(kv.Value, assetToUnload)) keys.Add(kv.Key);
                foreach (string k in keys) s_Cache.Remove(k);
            }
        }

        /// <summary>Nothing is held that the game could still miss, so there is nothing to free: done at once.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        // ---- shared with AssetBundle ----

        /// <summary>The asset as the wanted type: itself, or for a component type the component on a prefab's root.</summary>
        internal static Object AsType(Object asset, Type wanted)
        {
            if (asset == null) return null;
            if (wanted.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(wanted)) return go.GetComponent(wanted);
            return null;
        }

        /// <summary>Engine art (textures, materials, meshes, sounds, fonts ...): what a blank placeholder stands in for when missing.</summary>
        internal static bool IsArt(Type t)
            => typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && t.Assembly == typeof(Object).Assembly
               && t.Namespace == "UnityEngine" && !typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t)
               && !typeof(ScriptableObject).IsAssignableFrom(t) && !typeof(TextAsset).IsAssignableFrom(t)
               && !typeof(AssetBundle).IsAssignableFrom(t);

        internal static Object Placeholder(Type t, string name)
        {
            Object o;
            if (t == typeof(Texture) || t == typeof(Texture2D)) o = new Texture2D(1, 1);
            else if (t.IsAbstract) return null;
            else o = (Object)AssetJson.CreateInstance(t);
            if (o != null) o.name = name;
            return o;
        }

        /// <summary>The file for an asset path (the name without extension) in a folder, matched exactly
        /// or else without regard to case; when several files share the name, the one that suits the
        /// wanted type.</summary>
        internal static string FindAssetFile(string folder, string path, Type wanted)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
            string dir = folder;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                dir = MatchEntry(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], parts[i]);
                if (dir == null) return null;
            }
            if (!Directory.Exists(dir)) return null;
            string name = parts[parts.Length - 1];
            List<string> files = new List<string>();
            foreach (string f in Directory.GetFiles(dir))
                if (!f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase) && Path.GetFileNameWithoutExtension(f) == name) files.Add(f);
            if (files.Count == 0)
                foreach (string f in Directory.GetFiles(dir))
                    if (!f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)
                        && string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) files.Add(f);
            if (files.Count == 0) return null;
            files.Sort(StringComparer.Ordinal);
            bool wantsImage = typeof(Texture).IsAssignableFrom(wanted) || wanted == typeof(Sprite);
            bool wantsText = wanted == typeof(TextAsset);
            foreach (string f in files)
            {
                bool image = IsImage(f), json = IsJson(f);
                if (wantsImage ? image : wantsText ? !image : json) return f;
            }
            return files[0];
        }

        private static string MatchEntry(string[] entries, string name)
        {
            foreach (string e in entries) if (Path.GetFileName(e) == name) return e;
            foreach (string e in entries) if (string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase)) return e;
            return null;
        }

        private static bool IsImage(string file)
            => Array.IndexOf(kImageExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;

        private static bool IsJson(string file)
            => string.Equals(Path.GetExtension(file), ".json", StringComparison.OrdinalIgnoreCase);

        /// <summary>Reads one asset file by its kind (see the top of this file); null, logged, when it cannot.</summary>
        internal static Object LoadFile(string file, Type wanted, string assetName, Func<string, Type, Object> loadAsset)
        {
            byte[] bytes;
            try { bytes = File.ReadAllBytes(file); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.LogError("Cannot read asset '" + file + "': " + e.Message);
                return null;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            if (IsImage(file) && wanted != typeof(TextAsset)) return ImageTexture(bytes, name);
            if (IsJson(file) && wanted != typeof(TextAsset)) return LoadJson(DecodeText(bytes), wanted, assetName, loadAsset);
            return new TextAsset(bytes) { name = name };
        }

        /// <summary>A JSON asset (AssetJson's forms) or, asked for as a TextAsset, its text.</summary>
        internal static Object LoadJson(string json, Type wanted, string assetName, Func<string, Type, Object> loadAsset)
        {
            if (wanted == typeof(TextAsset)) return new TextAsset(Encoding.UTF8.GetBytes(json)) { name = AssetJson.LastSegment(assetName) };
            using (System.Text.Json.JsonDocument doc = AssetJson.Parse(json, assetName))
                return doc == null ? null : AssetJson.ReadAsset(doc.RootElement, assetName, loadAsset);
        }

        internal static string DecodeText(byte[] bytes)
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) return reader.ReadToEnd();
        }

        /// <summary>A blank texture of the image's size (read from a PNG or JPEG header; 1 x 1 otherwise).</summary>
        internal static Texture2D ImageTexture(byte[] b, string name)
        {
            int width = 1, height = 1;
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
            }
            else if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                // JPEG: walk the segments up to a start-of-frame marker, which holds the size.
                int i = 2;
                while (i + 9 < b.Length && b[i] == 0xFF)
                {
                    int marker = b[i + 1];
                    int length = (b[i + 2] << 8) | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = (b[i + 5] << 8) | b[i + 6];
                        width = (b[i + 7] << 8) | b[i + 8];
                        break;
                    }
                    i += 2 + length;
                }
            }
            return new Texture2D(Math.Max(1, width), Math.Max(1, height)) { name = name };
        }
    }
}
