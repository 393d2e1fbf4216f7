/*
 * Abstract base for pooling: subclasses spawn objects by prefab or name at a position and count
 * live instances; Init does nothing.
 */
using UnityEngine;

using EasyPeasyPooling;
public abstract class PoolService : IGameService
{
    protected PoolService() { }

    public abstract GameObject CreateObject(GameObject prefab, Vector3 position);
    public abstract GameObject CreateObject(string name, Vector3 position);
    public abstract int GetTotalAliveInPool(GameObject prefab);
    public abstract int GetTotalAliveInPool(string name);
    public void Init()
    {
    }
}
