/*
 * Keeps game data in two string-keyed dictionaries: persistenceData for values read from JSON
 * files under the DataGame folder, and temporaryData for values added at runtime. Loads copy
 * default data to disk on first use and then parse it with Newtonsoft.Json. Each single-object
 * load also records its mapping, and SaveAll serializes every recorded mapping back to its file.
 * Lookups check persistenceData before temporaryData.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.IO;
using Sirenix.Serialization;
using Newtonsoft.Json;

public class DataProviderService : DataService
{
    public Dictionary<string, object> persistenceData = new Dictionary<string, object>();
    public Dictionary<string, object> temporaryData = new Dictionary<string, object>();
    /// <summary>
    /// Filled only by LoadSingleData, and SaveAll writes only these, so lists from LoadMultipleData
    /// and values from AddSingleData are not written by it.
    /// </summary>
    [SerializeField] List<DataMapping> mappingList = new List<DataMapping>();

    public override void Init()
    {
        if (mappingList == null) mappingList = new List<DataMapping>();
        CreateStoredFolder();
    }
    void CreateStoredFolder()
    {
        string path = Application.persistentDataPath + "/DataGame";
        if (!File.Exists(path)) Directory.CreateDirectory(path);
    }
    public override void AddSingleData(string key, object value)
    {
        temporaryData.Add(key, value);
    }
    /// <summary>
    /// Only replaces keys that already exist in either dictionary; unknown keys are ignored. A
    /// temporary key's new value goes into persistenceData, where it shadows the old entry because
    /// lookups check that dictionary first. It is still not written by SaveAll.
    /// </summary>
    public void SetSingleData(string key, object value)
    {
        if (persistenceData.ContainsKey(key))
        {
            persistenceData[key] = value;
            return;
        }
        if (temporaryData.ContainsKey(key))
        {
            persistenceData[key] = value;
            return;
        }
    }
    /// <summary>
    /// A key stored with a different type is skipped rather than cast, so the search moves on and
    /// ends in default(T), for example null for a class.
    /// </summary>
    public override T GetSingleData<T>(string key)
    {
        foreach (KeyValuePair<string, object> pair in persistenceData)
        {
            if (string.Equals(key, pair.Key))
            {
                if (pair.Value is T)
                {
                    return (T)pair.Value;
                }
            }
        }
        foreach (KeyValuePair<string, object> pair in temporaryData)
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
    public override void LoadSingleData<T>(DataMapping mapping)
    {
        string text = string.Empty;
        // A storedPath of "PData" resolves to <persistentDataPath>/DataGame/PData.json.
        var path = mapping.storedPath.GetPath() + ".json";
        Debug.Log(path);
        if (!File.Exists(path))
        {
            Debug.Log("file not exist");
            // A default path of "-" serializes a fresh instance of T; otherwise the text of a
            // TextAsset from Resources is used. Either way the text is written to disk first, so
            // the next run reads the file instead.
            if (mapping.defaultPath.Equals("-"))
            {
                text = JsonConvert.SerializeObject(Activator.CreateInstance<T>());
            }
            else
            {
                text = Resources.Load<TextAsset>(mapping.defaultPath).text;
            }
            using (StreamWriter sw = new StreamWriter(path))
            {
                sw.Write(text);
            }
        }
        else
        {
            Debug.Log("file exist");
            using (StreamReader sr = new StreamReader(path))
            {
                text = sr.ReadToEnd();
            }
        }

        T t = JsonConvert.DeserializeObject<T>(text);
        // Add throws if the key was already loaded, and since this runs before the mapping is
        // recorded, a failed load leaves SaveAll's list unchanged.
        persistenceData.Add(mapping.key, t);

        mappingList.Add(mapping);
    }
    public override List<T> GetDataArray<T>(string key, List<T> def = null)
    {
        foreach (KeyValuePair<string, object> pair in persistenceData)
        {
            if (string.Equals(key, pair.Key))
            {
                if (pair.Value is List<T>)
                {
                    return (List<T>)pair.Value;
                }
            }
        }
        return null;

    }

    public override void LoadMultipleData<T>(DataMapping mapping)
    {
        // Here storedPath names a folder of .json files rather than a single file.
        var path = mapping.storedPath.GetPath();

        List<T> tList = new List<T>();
        if (!Directory.Exists(path))
        {
            // First run: every TextAsset under the Resources folder defaultPath is copied to
            // <name>.json and parsed from its text.
            TextAsset[] files = Resources.LoadAll<TextAsset>(mapping.defaultPath);
            Directory.CreateDirectory(path);
            for (int i = 0; i < files.Length; i++)
            {
                using (StreamWriter sw = new StreamWriter(path + "/" + files[i].name + ".json"))
                {
                    sw.Write(files[i].text);
                }
                T t = JsonConvert.DeserializeObject<T>(files[i].text);
                tList.Add(t);
            }
        }
        else
        {
            DirectoryInfo levelDirectoryPath = new DirectoryInfo(path);
            // Files are parsed in the order GetFiles returns them, which sets the order of the
            // resulting list.
            FileInfo[] files = levelDirectoryPath.GetFiles("*.json");
            for (int i = 0; i < files.Length; i++)
            {
                using (StreamReader sr = new StreamReader(files[i].FullName))
                {
                    string json = sr.ReadToEnd();
                    T t = JsonConvert.DeserializeObject<T>(json);
                    tList.Add(t);
                }
            }
        }
        persistenceData.Add(mapping.key, tList);
    }
    public override void SaveAll()
    {
        for (int i = 0; i < mappingList.Count; i++)
        {
            // Every recorded mapping key has an entry, because LoadSingleData adds the data before
            // recording the mapping.
            object data = persistenceData[mappingList[i].key];
            string json = JsonConvert.SerializeObject(data);
            var path = mappingList[i].storedPath.GetPath() + ".json";
            using (StreamWriter sw = new StreamWriter(path))
            {
                sw.Write(json);
            }
            if (!File.Exists(path))
            {
                json = JsonConvert.SerializeObject(data);
                using (StreamWriter sw = new StreamWriter(path))
                {
                    sw.Write(json);
                }
            }

        }
    }
}
