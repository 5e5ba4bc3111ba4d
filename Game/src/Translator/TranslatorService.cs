using System.Collections.Generic;
using DevTools;

namespace Translator
{
    /// <summary>
    /// Texts from strings.properties, shipped beside the game; an unknown key shows as itself.
    /// </summary>
    public static class TranslatorService
    {
        private static readonly Dictionary<string, string> texts = ApplicationProperties.Load("strings.properties");

        public static string Get(string key)
        {
            return texts.TryGetValue(key, out var text) ? text : key;
        }
    }
}
