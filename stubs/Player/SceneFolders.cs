// The scenes the game loads by name. The engine builds a scene from its scene file; here a scene is a
// folder, Assets/Scenes/<SceneName>/, and each *.json file in it is one root object of the scene, in the
// prefab form that the engine stand-in reads (stubs/UnityEngine/AssetJson.cs). Loading the scene makes
// every root, in the order of the file names, as a live object named like its file (or its "name"),
// and only then do Awake and OnEnable reach the scene's objects, as when a scene file loads.
// A field refers to an object of its own root as in a prefab ({ "ref": "Child/Path" }, "" the root
// itself), to an object of another root of the scene by a path that starts with that root's name
// ({ "ref": "OtherRoot/Child" }), and to an asset by { "asset": "Resources-relative/path" }.
//
// One folder serves every stadium: Assets/Scenes/Stadium/ builds each scene "Stadium_<ABBR>_<D|N>"
// that the level list (Assets/Resources/Game.BuildTargets.json) names, with "{ABBR}" in its files
// replaced by the team abbreviation and "{TIME}" by D (day) or N (night).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Player
{
    public static class SceneFolders
    {
        /// <summary>The first scene of the build: its DeviceCheck loads Bootstrap.</summary>
        public const string EntryScene = "DeviceCheck";

        public const string StadiumFolder = "Stadium";

        private const string kLevelList = "Resources/Game.BuildTargets.json";

        private static readonly Regex s_StadiumName = new Regex("^Stadium_(?<abbr>.+)_(?<time>[DN])$");

        /// <summary>Registers a builder for every scene folder and every stadium of the level list;
        /// returns the scene names.</summary>
        public static List<string> RegisterAll(string assetsPath)
        {
            List<string> names = new List<string>();
            string scenes = Path.Combine(assetsPath, "Scenes");
            if (!Directory.Exists(scenes)) return names;

            string[] folders = Directory.GetDirectories(scenes);
            Array.Sort(folders, StringComparer.Ordinal);
            foreach (string folder in folders)
            {
                string name = Path.GetFileName(folder);
                if (name == StadiumFolder) continue;
                string dir = folder;
                SceneManager.RegisterScene(name, () => Build(name, dir, null));
                names.Add(name);
            }

            string stadium = Path.Combine(scenes, StadiumFolder);
            if (Directory.Exists(stadium))
            {
                foreach (string name in StadiumNames(Path.Combine(assetsPath, kLevelList)))
                {
                    if (names.Contains(name)) continue;
                    Match m = s_StadiumName.Match(name);
                    string abbr = m.Groups["abbr"].Value, time = m.Groups["time"].Value;
                    SceneManager.RegisterScene(name, () => Build(name, stadium, json => json.Replace("{ABBR}", abbr).Replace("{TIME}", time)));
                    names.Add(name);
                }
            }
            return names;
        }

        /// <summary>The stadium scene names (layers "Stadium_<ABBR>_<D|N>") of the level list.</summary>
        private static List<string> StadiumNames(string levelList)
        {
            List<string> names = new List<string>();
            if (!File.Exists(levelList)) return names;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(levelList), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                if (!doc.RootElement.TryGetProperty("fields", out JsonElement fields) || !fields.TryGetProperty("LevelList", out JsonElement levels)
                    || levels.ValueKind != JsonValueKind.Array) return names;
                foreach (JsonElement level in levels.EnumerateArray())
                {
                    if (!level.TryGetProperty("Layers", out JsonElement layers) || layers.ValueKind != JsonValueKind.Array) continue;
                    foreach (JsonElement layer in layers.EnumerateArray())
                    {
                        if (!layer.TryGetProperty("Name", out JsonElement n) || n.ValueKind != JsonValueKind.String) continue;
                        string name = n.GetString();
                        if (s_StadiumName.IsMatch(name) && !names.Contains(name)) names.Add(name);
                    }
                }
            }
            return names;
        }

        /// <summary>Makes the roots of a scene folder. Runs inside the scene load, so Awake waits for the end.
        /// The roots are read together, as the children of one prefab, so that a field of one root may
        /// refer to another root's objects; then each becomes a root of its own.</summary>
        private static void Build(string sceneName, string folder, Func<string, string> fill)
        {
            string[] files = Directory.GetFiles(folder, "*.json");
            Array.Sort(files, StringComparer.Ordinal);
            List<JsonObject> roots = new List<JsonObject>();
            foreach (string file in files)
            {
                string json = File.ReadAllText(file);
                if (fill != null) json = fill(json);
                JsonObject root = ParseRoot(sceneName, file, json);
                if (root != null) roots.Add(root);
            }
            if (roots.Count == 0) return;

            foreach (JsonObject root in roots) RewriteRefs(root, root, (string)root["name"]);
            JsonArray children = new JsonArray();
            foreach (JsonObject root in roots) children.Add(root);
            JsonObject scene = new JsonObject { ["name"] = "scene:" + sceneName, ["children"] = children };

            string key = "scene:" + sceneName;
            string bundleJson = "{\"assets\":{" + JsonSerializer.Serialize(key) + ":" + scene.ToJsonString() + "}}";
            AssetBundle bundle = AssetBundle.LoadFromMemory(Encoding.UTF8.GetBytes(bundleJson));
            if (bundle == null) return;
            try
            {
                GameObject prefab = bundle.LoadAsset<GameObject>(key);
                if (prefab == null) return;
                GameObject made = (GameObject)Object.Instantiate(prefab);
                List<Transform> madeRoots = new List<Transform>();
                for (int i = 0; i < made.transform.childCount; i++) madeRoots.Add(made.transform.GetChild(i));
                foreach (Transform t in madeRoots) t.SetParent(null);
                Object.DestroyImmediate(made);
            }
            finally
            {
                bundle.Unload(true);
            }
        }

        /// <summary>A root file as a JSON object named like its file (unless it names itself); null, logged, when it is no prefab.</summary>
        private static JsonObject ParseRoot(string sceneName, string file, string json)
        {
            JsonNode node;
            try
            {
                node = JsonNode.Parse(json, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                Debug.LogError("Scene '" + sceneName + "': " + Path.GetFileName(file) + " is not valid JSON: " + e.Message);
                return null;
            }
            JsonObject root = node as JsonObject;
            if (root == null || root.ContainsKey("type"))
            {
                Debug.LogError("Scene '" + sceneName + "': " + Path.GetFileName(file) + " is no prefab (an object with \"components\" or \"children\").");
                return null;
            }
            if (!(root["name"] is JsonValue n) || n.GetValueKind() != JsonValueKind.String) root["name"] = Path.GetFileNameWithoutExtension(file);
            return root;
        }

        /// <summary>Makes each { "ref": path } of a root a path from the scene's roots: a path found in the
        /// root itself (as in a prefab: "" is the root) gets the root's name in front; any other path is
        /// taken to start with the name of another root.</summary>
        private static void RewriteRefs(JsonNode node, JsonObject root, string rootName)
        {
            if (node is JsonObject obj)
            {
                if (obj["ref"] is JsonValue r && r.GetValueKind() == JsonValueKind.String)
                {
                    string path = ((string)r).Trim('/');
                    if (path.Length == 0 || path == ".") obj["ref"] = rootName;
                    else if (InTree(root, path)) obj["ref"] = rootName + "/" + path;
                }
                foreach (KeyValuePair<string, JsonNode> kv in new List<KeyValuePair<string, JsonNode>>(obj))
                    if (kv.Value != null) RewriteRefs(kv.Value, root, rootName);
            }
            else if (node is JsonArray arr)
            {
                foreach (JsonNode item in arr)
                    if (item != null) RewriteRefs(item, root, rootName);
            }
        }

        /// <summary>True when the path names an object under the root (by the "children" names).</summary>
        private static bool InTree(JsonObject root, string path)
        {
            JsonObject at = root;
            foreach (string part in path.Split('/'))
            {
                JsonObject next = null;
                if (at["children"] is JsonArray children)
                    foreach (JsonNode child in children)
                        if (child is JsonObject c && c["name"] is JsonValue v && v.GetValueKind() == JsonValueKind.String && (string)v == part) { next = c; break; }
                if (next == null) return false;
                at = next;
            }
            return true;
        }
    }
}
