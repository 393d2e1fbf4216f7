/*
 * Declares the data service contract, a helper that resolves names under the DataGame folder of
 * persistentDataPath, and the mapping that links an in-memory key to a default source and a stored
 * path.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class DataService : IGameService
{
    protected DataService() { }

    public abstract void LoadMultipleData<T>(DataMapping mapping);

    public abstract void LoadSingleData<T>(DataMapping mapping);
    public abstract T GetSingleData<T>(string key);
    public abstract void AddSingleData(string key, object value);
    public abstract List<T> GetDataArray<T>(string Key, List<T> def = null);
    public abstract void SaveAll();

    public abstract void Init();
}

public static class FileExtension
{
    public static string GetPath(this string path)
    {
        return Application.persistentDataPath + "/DataGame/" + path;
    }
}

public struct DataMapping
{
    public string key;
    public string defaultPath;
    public string storedPath;
    /// <summary>
    /// defaultPath is a Resources path or "-"; storedPath is relative to the DataGame folder.
    /// </summary>
    public DataMapping(string key, string defaultPath, string storedPath)
    {
        this.key = key;
        this.defaultPath = defaultPath;
        this.storedPath = storedPath;
    }
}
