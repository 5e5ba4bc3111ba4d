/*
 * Gives a shorthand for building dictionaries: Map.Of adds each Entry.Create pair in order, and
 * because it uses Add, a repeated key throws instead of replacing the earlier value.
 */
using System.Collections.Generic;

namespace Utils.Collections
{
    public class Map<K, V> : Dictionary<K, V>
    {
    }

    public static class Map
    {
        public static Map<K, V> Of<K, V>(params KeyValuePair<K, V>[] entries)
        {
            var map = new Map<K, V>();
            foreach (var entry in entries) map.Add(entry.Key, entry.Value);
            return map;
        }
    }

    public static class Entry
    {
        public static KeyValuePair<K, V> Create<K, V>(K key, V value)
        {
            return new KeyValuePair<K, V>(key, value);
        }
    }
}
