using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers on lists and dictionaries.
/// </summary>
public static class ListAndDictionaryExtensions
{
    /// <summary>
    /// A random element of the list (UnityEngine.Random), or default for an empty list.
    /// </summary>
    public static T GetRandomItem<T>(this List<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }

        return list[Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Sets the value of the key, whether it is there or not.
    /// </summary>
    public static void AddOrReplace<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        dictionary[key] = value;
    }

    /// <summary>
    /// Adds to the count of the key, or sets it when the key is missing.
    /// </summary>
    public static void AddToValueOrCreate<TKey>(this Dictionary<TKey, int> dictionary, TKey key, int add)
    {
        int value;
        if (dictionary.TryGetValue(key, out value))
        {
            dictionary[key] = value + add;
        }
        else
        {
            dictionary[key] = add;
        }
    }

    /// <summary>
    /// The value of the key, or the fallback when the key is missing.
    /// </summary>
    public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue fallback)
    {
        TValue value;
        if (dictionary.TryGetValue(key, out value))
        {
            return value;
        }

        return fallback;
    }
}
