/*
 * Stores objects under string keys for later lookup by type.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ObjectReferenceService : IGameService
{
    public Dictionary<string, object> loadedData = new Dictionary<string, object>();
    public void Init()
    {
    }

    public void AddReference<T>(string key, T _object)
    {
        // Dictionary.Add throws on a key that is already present.
        loadedData.Add(key, _object);
    }
    /// <summary>
    /// Scans all pairs; a missing key or a value of another type returns default(T).
    /// </summary>
    public T GetObject<T>(string key)
    {
        foreach (KeyValuePair<string, object> pair in loadedData)
        {
            if (string.Equals(key, pair.Key))
            {
                if (pair.Value is T)
                {
                    return (T)pair.Value;
                }
            }
        }
        return default(T);
    }

}
