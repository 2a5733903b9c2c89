/*
 * Keeps integer values by key in memory and writes them to a text file in Unity's persistent data
 * folder. Load replaces memory with the file's contents, and Save writes every value back.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PixelEngine
{
    // Integer values by key, kept in a file of key=value lines.
    public static class PixSaveState
    {
        private static Dictionary<string, int> values = new Dictionary<string, int>();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "SaveState.txt"); }
        }

        public static void Load()
        {
            values.Clear();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    // Only the first two parts count; a line with no '=' or a value that is not an
                    // integer throws.
                    string[] parts = line.Split('=');
                    values[parts[0]] = int.Parse(parts[1]);
                }
            }
        }

        public static void Save()
        {
            // Created first so WriteAllLines does not fail when the folder does not exist yet.
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }

        public static int GetInt(string key)
        {
            int value;
            // Unset keys read as 0.
            return values.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }
}
