/*
 * Plain save types: SpotDataSave holds the SpotData list stored under SLOT_DATA, one entry per
 * occupied spot with its cat level, spot id and egg flag; TileData holds a tile's state.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class SpotDataSave
{
    public List<SpotData> list = new List<SpotData>();
}
[Serializable]
public class SpotData
{
    public int catLevel = 1;
    public int id;
    public bool isEgg;
    public SpotData(int level, int _id, bool _isEgg)
    {
        catLevel = level;
        id = _id;
        isEgg = _isEgg;
    }
}
public class TileData
{
    public Vector2Int ID;
    public bool isUnlocked;
    
    public int gemLevel;
    public string price;
    public TileData(int level, int x, int y)
    {
        gemLevel = level;
        ID.x = x;
        ID.y = y;
    }
}
