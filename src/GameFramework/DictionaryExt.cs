using System.Collections.Generic;

namespace GameFramework
{
    public static class DictionaryExt
    {
        /// <summary>
        /// Removes from the dictionary every key that the other dictionary holds, whatever value
        /// it maps to.
        /// </summary>
        public static void Remove<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Dictionary<TKey, TValue> other)
        {
            foreach (TKey key in other.Keys)
            {
                dictionary.Remove(key);
            }
        }
    }
}
