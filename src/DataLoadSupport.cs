/*
 * Seeds the data service at startup. After Init, it registers fixed in-memory values and Resources
 * assets under string keys. It then loads three JSON save files from disk, creating each from its
 * default when absent. When the loaded mission list is null or empty, it is filled from the
 * mission collection, so that collection must already be registered.
 */
using System;
using System.Collections.Generic;
using Sirenix.Serialization;
using UnityEngine;

public class DataLoadSupport : MonoBehaviour
{
    [OdinSerialize] public List<SOForLoad> soForLoads;
    [OdinSerialize] public List<JsonForLoad> jsonForLoads;
    public ServiceCenter serviceCenter;

    private void Awake() {
        DataService dataService = serviceCenter.GetService<DataService>();
        dataService.Init();
        // Keys go through Dictionary.Add, so registering the same key twice throws.
        dataService.AddSingleData("X2_DATA", new GoldX2Data(3, 150, false, 0, 1800f));
        dataService.AddSingleData("X5_DATA", new GoldX5Data(3, 60, false, 0));
        dataService.AddSingleData("CAT_DATA_COLLECTION", Resources.Load("Cat Data Collection"));
        dataService.AddSingleData("CAT_PRICE", Resources.Load("CatPrice"));
        dataService.AddSingleData("MERGE_EXP", Resources.Load("MergeEXP"));
        dataService.AddSingleData("LEVEL_ARCHIVERMENT", Resources.Load("EXPAndRewards"));
        dataService.AddSingleData("TEMPLATE", Resources.Load("Template List"));
        dataService.AddSingleData("MiSSION_COLLECTION", Resources.Load("Mission Collection"));
        dataService.AddSingleData("BOOSTER_COLLECTION", Resources.Load("Booster Collection"));

        // The "-" default path makes a missing file start as a newly constructed object: on first
        // run PData.json is written from a new PlayerData and then read back.
        dataService.LoadSingleData<PlayerData>(new DataMapping("PLAYER_DATA", "-", "PData"));
        dataService.LoadSingleData<SpotDataSave>(new DataMapping("SLOT_DATA", "-", "SpotData"));
        dataService.LoadSingleData<MissionDataList>(new DataMapping("MISSION_DATA", "-","MissionData"));
      
        var missionData = dataService.GetSingleData<MissionDataList>("MISSION_DATA");
        if (missionData.list == null || missionData.list.Count == 0)
        {
            Debug.Log("Assign data");
            // A saved file whose list reads as null gets a new list to fill.
            if (missionData.list == null) missionData.list = new List<MissionData>();
            var missions = dataService.GetSingleData<MissionCollection>("MiSSION_COLLECTION").list;
            // Each collection entry becomes one MissionData with its type, its ID and 0 as the
            // third argument. The filled list reaches disk later through SaveAll, because
            // MISSION_DATA is a loaded mapping.
            missions.ForEach(mission =>
            {
                missionData.list.Add(new MissionData(mission.missionType, mission.ID, 0));
            });
        }
    }
}
[System.Serializable]
public class SOForLoad
{
    public object data;
    public string key;
}
[System.Serializable]
public class IntForLoad
{
    public int value;
    public string key;
}
[System.Serializable]
public class JsonForLoad
{
    public Type _type;
    public string key;
    public string defaultPath;
    public string storedPath;
}
