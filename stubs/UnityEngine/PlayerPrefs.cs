// Stand-in for the game engine's PlayerPrefs: integer records kept in a file. The file is the one
// that the PLAYERPREFS_FILE environment variable names (PlayerPrefs.txt in the working folder when it
// is unset); Save writes it, and the next start reads it back.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string loadedPath;

        static string FilePath()
        {
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            return string.IsNullOrEmpty(path) ? "PlayerPrefs.txt" : path;
        }

        static void Load()
        {
            string path = FilePath();
            if (path == loadedPath)
            {
                return;
            }
            loadedPath = path;
            values.Clear();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length == 2 && int.TryParse(parts[1], out int value))
                    {
                        values[parts[0]] = value;
                    }
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            Load();
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Load();
            values[key] = value;
        }

        public static void Save()
        {
            Load();
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(loadedPath, lines);
        }
    }
}
