using System;
using System.Collections.Generic;
using UnityEngine;

public enum PoolID
{
    Cat,
    UnlockCat,
    CollectCoin
}

[Serializable]
public class PoolPrefab
{
    public PoolID id;
    public GameObject prefab;
}

/// <summary>
/// Hands out an inactive instance made earlier for the same id (Recycle parks cats under this
/// object), or else a new instance of the id's prefab.
/// </summary>
public class PoolingSystem : Singleton<PoolingSystem>
{
    public List<PoolPrefab> prefabs = new List<PoolPrefab>();
    private Dictionary<PoolID, List<GameObject>> pools = new Dictionary<PoolID, List<GameObject>>();

    public GameObject CreateNewObjectInPool(PoolID id)
    {
        if (!pools.ContainsKey(id))
        {
            pools.Add(id, new List<GameObject>());
        }
        var pooled = pools[id].Find(x => x != null && !x.activeSelf);
        if (pooled != null)
        {
            pooled.transform.SetParent(null);
            pooled.SetActive(true);
            return pooled;
        }
        var newObject = Instantiate(prefabs.Find(x => x.id == id).prefab);
        pools[id].Add(newObject);
        return newObject;
    }
}
