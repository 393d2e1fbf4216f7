/*
 * Maps each tracked object to a combined callback delegate, and UpdateObject invokes every
 * callback registered for that object.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class TrackingService : IGameService
{
    [SerializeField] Dictionary<ITracking, System.Action> values = new Dictionary<ITracking, Action>();
    public void Init()
    {
        Debug.Log("init");
        // Replacing the dictionary drops any registrations made before Init.
        values = new Dictionary<ITracking, Action>();
        
    }
    public void AddTracking(ITracking _object, System.Action callBack)
    {
        if (values.ContainsKey(_object))
        {
            values[_object] += callBack;
        }
        else
            values.Add(_object, callBack);
    }
    public void RemoveTracking(ITracking _object, System.Action callBack)
    {
        if (values.ContainsKey(_object))
        {
            // Removing the last callback leaves the key with a null delegate, which UpdateObject
            // skips through ?.Invoke.
            values[_object] -= callBack;
        }
    }
    public void UpdateObject(ITracking _object)
    {
        if (values.ContainsKey(_object))
        {
            values[_object]?.Invoke();
        }
    }

}
