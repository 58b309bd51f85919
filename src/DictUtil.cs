/*
 * Extension helpers that build new dictionaries from an existing dictionary or from a list. Every
 * result is filled with Dictionary.Add, so two items that end up with the same key throw an
 * ArgumentException.
 */
using System;
using System.Collections.Generic;


public static class DictUtil
{
    public static Dictionary<K, V2> Map<K, V1, V2>(this Dictionary<K, V1> dict, Func<V1, V2> func)
    {
        // Keeps each key and maps only the value, reusing the pair-mapping overload below.
        return Map(dict, pair => new KeyValuePair<K, V2>(pair.Key, func(pair.Value)));
    }

    public static Dictionary<K2, V2> Map<K1, V1, K2, V2>(this Dictionary<K1, V1> dict, Func<KeyValuePair<K1, V1>, KeyValuePair<K2, V2>> func)
    {
        var resultDict = new Dictionary<K2, V2>();
        foreach (var pair in dict)
        {
            KeyValuePair<K2, V2> newPair = func(pair);
            resultDict.Add(newPair.Key, newPair.Value);
        }
        return resultDict;
    }

    public static Dictionary<K, V> ToDict<K, V>(IList<V> list, Func<V, K> keySelector)
    {
        var resultDict = new Dictionary<K, V>();
        foreach (V item in list)
        {
            resultDict.Add(keySelector(item), item);
        }
        return resultDict;
    }
}
