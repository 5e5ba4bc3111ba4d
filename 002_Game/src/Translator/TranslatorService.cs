using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Translator
{
    /// <summary>
    /// Texts from strings.properties, shipped beside the game; an unknown key shows as itself.
    /// </summary>
    public static class TranslatorService
    {
        private static readonly Dictionary<string, string> texts =
            File.ReadLines(Path.Combine(AppContext.BaseDirectory, "strings.properties"))
                .Where(line => line.Contains('='))
                .Select(line => line.Split('=', 2))
                .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());

        public static string Get(string key)
        {
            return texts.TryGetValue(key, out var text) ? text : key;
        }
    }
}
