// Stand-in for the Unity engine (not the engine itself): PlayerPrefs, kept in a plain file
// (playerprefs.txt, a "key<TAB>i|s<TAB>value" line each) in the working folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string file = "playerprefs.txt";
        static Dictionary<string, object> data;

        static Dictionary<string, object> Data
        {
            get
            {
                if (data == null)
                {
                    data = new Dictionary<string, object>();
                    foreach (string[] f in File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')) : Enumerable.Empty<string[]>())
                    {
                        data[f[0]] = f[1] == "i" ? int.Parse(f[2]) : f[2];
                    }
                }
                return data;
            }
        }

        static void Set(string key, object value)
        {
            Data[key] = value;
            // Every set rewrites the whole file at once, while Unity keeps changes in memory until
            // Save or quit.
            File.WriteAllLines(file, data.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            Data.Clear();
            File.Delete(file);
        }
    }
}
