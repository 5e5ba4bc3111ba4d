using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DevTools
{
    /// <summary>
    /// Settings from application.properties, shipped beside the game: one key=value a line.
    /// </summary>
    public static class ApplicationProperties
    {
        private static readonly Dictionary<string, string> properties = Load("application.properties");

        /// <summary>
        /// Reads a key=value file shipped beside the game; the strings file has the same form.
        /// </summary>
        public static Dictionary<string, string> Load(string fileName)
        {
            return File.ReadLines(Path.Combine(AppContext.BaseDirectory, fileName))
                .Where(line => line.Contains('='))
                .Select(line => line.Split('=', 2))
                .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());
        }

        public static string GetString(string key)
        {
            return properties[key];
        }

        public static int GetInt(string key)
        {
            return int.Parse(properties[key]);
        }

        public static bool GetBool(string key)
        {
            return bool.Parse(properties[key]);
        }
    }
}
