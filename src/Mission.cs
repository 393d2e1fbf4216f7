/*
 * Declares the missions set up in a MissionCollection asset, each with a type, an ID, a goal count
 * and a reward. It also declares the player's progress on one mission, which names its mission by
 * type and ID and records whether the reward is claimed, and a list that wraps those records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MissionType
{
    Daily,
    Achievement
}

public enum RewardType
{
    Gold,
    Diamonds
}

public enum RewardItem
{
    Gold,
    Diamond,
    NormalSpot,
    FishingSpot
}

[Serializable]
public class Mission
{
    public MissionType missionType;
    public int ID;
    public string description;
    public int target;
    public RewardType rewardType;
    public int rewardValue;
}

[CreateAssetMenu]
public class MissionCollection : ScriptableObject
{
    public List<Mission> list = new List<Mission>();
}

/// <summary>
/// The player's progress on one mission, saved in MissionData.json.
/// </summary>
[Serializable]
public class MissionData
{
    public MissionType missionType;
    public int missionID;
    public int process;
    public bool isClaimed;

    /// <summary>
    /// isClaimed is left false, so a new progress record starts unclaimed.
    /// </summary>
    public MissionData(MissionType missionType, int missionID, int process)
    {
        this.missionType = missionType;
        this.missionID = missionID;
        this.process = process;
    }
}

public class MissionDataList
{
    public List<MissionData> list = new List<MissionData>();
}
