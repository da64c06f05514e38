/*
 * Lets JsonUtility save a dictionary: OnBeforeSerialize copies the pairs into the parallel keys
 * and values lists, and OnAfterDeserialize rebuilds the dictionary from them. Reads and writes go
 * to the dictionary; the lists are current only after serializing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dictionary that JsonUtility can save: the pairs are kept as two lists, keys and values.
/// </summary>
[Serializable]
public class SerializableDictionary<TKey, TValue> : ISerializationCallbackReceiver
{
    public List<TKey> keys = new List<TKey>();
    public List<TValue> values = new List<TValue>();

    [NonSerialized]
    private Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();

    public TValue this[TKey key]
    {
        get { return dictionary[key]; }
        set { dictionary[key] = value; }
    }

    public bool Contains(TKey key)
    {
        return dictionary.ContainsKey(key);
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so changes made through it are saved too.
    /// </summary>
    public Dictionary<TKey, TValue> GetDict()
    {
        return dictionary;
    }

    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(dictionary.Keys);
        values = new List<TValue>(dictionary.Values);
    }

    public void OnAfterDeserialize()
    {
        dictionary = new Dictionary<TKey, TValue>();
        // Keys and values are paired by index; a repeated key keeps the last value.
        for (int i = 0; i < keys.Count; i++)
        {
            dictionary[keys[i]] = values[i];
        }
    }
}
