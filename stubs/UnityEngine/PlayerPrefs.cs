// Stand-in for UnityEngine.PlayerPrefs (engine): small typed key/value settings, kept in the file
// PlayerPrefs.json under Application.persistentDataPath (written at every change and on Save).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Entry
        {
            public string Type { get; set; }
            public string Value { get; set; }
        }

        private static Dictionary<string, Entry> s_Entries;
        private static string s_LoadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, Entry> Entries
        {
            get
            {
                string path = FilePath;
                if (s_Entries == null || s_LoadedFrom != path)
                {
                    s_LoadedFrom = path;
                    s_Entries = new Dictionary<string, Entry>();
                    if (File.Exists(path))
                    {
                        try
                        {
                            s_Entries = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path)) ?? new Dictionary<string, Entry>();
                        }
                        catch (JsonException e)
                        {
                            Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message);
                        }
                    }
                }
                return s_Entries;
            }
        }

        private static void Set(string key, string type, string value)
        {
            Entries[key] = new Entry { Type = type, Value = value };
            // Unlike Unity, which holds changed preferences in memory until Save is called or the
            // application quits, this stub rewrites the whole file after every Set. Each SetInt,
            // SetFloat or SetString call therefore costs a file write.
            Save();
        }

        private static bool TryGet(string key, string type, out string value)
        {
            value = null;
            if (key == null || !Entries.TryGetValue(key, out Entry e) || e.Type != type) return false;
            value = e.Value;
            return true;
        }

        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue)
            => TryGet(key, "int", out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));

        public static float GetFloat(string key) => GetFloat(key, 0f);

        public static float GetFloat(string key, float defaultValue)
            => TryGet(key, "float", out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetString(string key, string value) => Set(key, "string", value ?? "");

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue)
            => TryGet(key, "string", out string v) ? v : defaultValue;

        public static bool HasKey(string key) => key != null && Entries.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            // As with Set, a removal here (and DeleteAll below) goes to disk at once, whereas
            // Unity waits for Save or quit.
            if (key != null && Entries.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Entries.Clear();
            Save();
        }

        public static void Save()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonSerializer.Serialize(Entries));
            }
            catch (IOException e)
            {
                Debug.LogWarning("PlayerPrefs not saved: " + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                Debug.LogWarning("PlayerPrefs not saved: " + e.Message);
            }
        }
    }
}
