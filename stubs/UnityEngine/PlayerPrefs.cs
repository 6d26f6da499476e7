// Stand-in for UnityEngine.PlayerPrefs: keys kept in memory and written by Save (and on quit) to a JSON file
// in Application.persistentDataPath, read back from there on the next start.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads the JSON file on first use and again whenever Application.persistentDataPath changes,
    /// dropping unsaved values; each Set deletes the key from all three typed maps first, so a key
    /// holds one type, and DeleteAll only empties memory until Save writes.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;
        static string storeFile;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Values
        {
            get
            {
                if (store == null || storeFile != FilePath)
                {
                    storeFile = FilePath;
                    store = File.Exists(storeFile) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(storeFile)) : new Store();
                }
                return store;
            }
        }

        // Host side: forget what is in memory, so the next read comes from the file.
        internal static void Unload() { store = null; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Values.ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { float v; return Values.floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Values.strings.TryGetValue(key, out v) ? v : defaultValue; }

        public static void SetInt(string key, int value) { DeleteKey(key); Values.ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); Values.floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); Values.strings[key] = value; }

        public static void DeleteKey(string key)
        {
            Store s = Values;
            s.ints.Remove(key);
            s.floats.Remove(key);
            s.strings.Remove(key);
        }

        public static void DeleteAll() { store = new Store(); storeFile = FilePath; }

        public static void Save()
        {
            Store s = Values;
            Directory.CreateDirectory(Path.GetDirectoryName(storeFile));
            File.WriteAllText(storeFile, JsonConvert.SerializeObject(s, Formatting.Indented));
        }
    }
}
