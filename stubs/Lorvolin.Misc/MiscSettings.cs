/*
 * Stand-in store for the values the maker's firmware and drivers hold (model numbers, device enable table, NVRAM,
 * ETM fan policy, EC replies, battery and PC information): one plain key=value file, Misc.ini in the local
 * application-data folder under Lorvolin. A get reads the file, a set rewrites the key; a missing key reads as null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Lorvolin.Misc
{
    public static class MiscSettings
    {
        public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lorvolin", "Misc.ini");

        internal static string Get(string key)
        {
            if (!File.Exists(FilePath)) { return null; }
            string line = File.ReadAllLines(FilePath).LastOrDefault(l => KeyOf(l) == key);
            return line?.Substring(line.IndexOf('=') + 1).Trim();
        }

        internal static void Set(string key, string value)
        {
            List<string> lines = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Where(l => KeyOf(l) != key).ToList() : new List<string>();
            lines.Add(key + "=" + value);
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>
        /// The comma-separated numbers kept under key, as many as count; missing ones are 0.
        /// </summary>
        internal static uint[] GetNumbers(string key, int count)
        {
            uint[] values = new uint[count];
            string[] parts = (Get(key) ?? "").Split(',');
            for (int i = 0; i < count && i < parts.Length; i++)
            {
                uint.TryParse(parts[i].Trim(), out values[i]);
            }
            return values;
        }

        private static string KeyOf(string line)
        {
            int i = line.IndexOf('=');
            return i < 0 ? null : line.Substring(0, i).Trim();
        }
    }
}
