// The scenes the game loads by name. The engine builds a scene from its scene file; here a scene is a
// folder, Assets/Scenes/<SceneName>/, and each *.json file in it is one root object of the scene, in the
// prefab form that the engine stand-in reads (stubs/UnityEngine/AssetJson.cs). Loading the scene makes
// every root, in the order of the file names, as a live object named like its file (or its "name"),
// and only then do Awake and OnEnable reach the scene's objects, as when a scene file loads.
// A root's fields may refer to objects of the same root ({ "ref": "Child/Path" }) and to assets
// ({ "asset": "Resources-relative/path" }), not to other roots.
//
// One folder serves every stadium: Assets/Scenes/Stadium/ builds each scene "Stadium_<ABBR>_<D|N>"
// that the level list (Assets/Resources/Game.BuildTargets.json) names, with "{ABBR}" in its files
// replaced by the team abbreviation and "{TIME}" by D (day) or N (night).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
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

        /// <summary>Makes the roots of a scene folder. Runs inside the scene load, so Awake waits for the end.</summary>
        private static void Build(string sceneName, string folder, Func<string, string> fill)
        {
            string[] files = Directory.GetFiles(folder, "*.json");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                string json = File.ReadAllText(file);
                if (fill != null) json = fill(json);
                string fileName = Path.GetFileNameWithoutExtension(file);
                string rootName = RootName(json, fileName);
                if (rootName == null)
                {
                    Debug.LogError("Scene '" + sceneName + "': " + Path.GetFileName(file) + " is not a JSON object.");
                    continue;
                }
                GameObject root = MakeRoot(sceneName, fileName, json);
                if (root != null) root.name = rootName;
            }
        }

        /// <summary>The root's "name", else the file name; null when the text is no JSON object.</summary>
        private static string RootName(string json, string fileName)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object) return null;
                    return doc.RootElement.TryGetProperty("name", out JsonElement n) && n.ValueKind == JsonValueKind.String ? n.GetString() : fileName;
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>Reads the root through the engine stand-in's prefab reader (as a one-asset bundle) and
        /// makes its live copy. The asset's key is no path, so that the root's { "asset": ... } fields
        /// find their Resources assets rather than the root itself.</summary>
        private static GameObject MakeRoot(string sceneName, string fileName, string json)
        {
            string key = "scene:" + sceneName + ":" + fileName;
            StringBuilder bundleJson = new StringBuilder();
            bundleJson.Append("{\"assets\":{").Append(JsonSerializer.Serialize(key)).Append(':').Append(json).Append("}}");
            AssetBundle bundle = AssetBundle.LoadFromMemory(Encoding.UTF8.GetBytes(bundleJson.ToString()));
            if (bundle == null) return null;
            try
            {
                GameObject prefab = bundle.LoadAsset<GameObject>(key);
                if (prefab == null)
                {
                    Debug.LogError("Scene '" + sceneName + "': " + fileName + ".json is no prefab (an object with \"components\" or \"children\").");
                    return null;
                }
                return (GameObject)Object.Instantiate(prefab);
            }
            finally
            {
                bundle.Unload(true);
            }
        }
    }
}
