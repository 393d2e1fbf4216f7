/*
 * A small publish-subscribe registry keyed by data type. Each DataFlow<T> holds a list of T items
 * and a list of trackers, and UpdateData hands the whole list to every tracker. DataController
 * keeps the flows as dictionary keys, starts with one flow for Cat and one for Spot, and routes
 * each tracker to the flow whose type matches.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
namespace TalnoNex {
    public interface IData {
        /// <summary>
        /// Cat implements this explicitly by returning its own runtime type.
        /// </summary>
        System.Type GetType();
    }

    public interface IType {
        System.Type GetDataType();
    }

    public class DataFlow<T> : IType where T : IData
    {
        private List<IReactive<T>> trackers = new List<IReactive<T>>();
        [ShowInInspector]
        private List<T> datas = new List<T>();

        public void AddData(T data) {
            datas.Add(data);
        }

        public void UpdateData() {
            trackers.ForEach(x =>{
                x.OnDataUpdate(datas);
            });
        }

        public void AssignTracker(IReactive<T> tracker) {
            trackers.Add(tracker);
        }

        public void RemoveTracker(IReactive<T> tracker) {
            trackers.Remove(tracker);
        }

        public System.Type GetDataType()
        {
            return typeof(T);
        }
    }

    public class DataController : SerializedMonoBehaviour {
        //not support serialize dictionary. use odin instead.
        public Dictionary<object, object> dataFlows = new Dictionary<object, object>();

        void Start() {
            var catDataFlow = new DataFlow<Cat>();
            var spotDataFlow = new DataFlow<Spot>();

            AddDataFlow(catDataFlow);
            AddDataFlow(spotDataFlow);
        }

        /// <summary>
        /// Dictionary.Add throws if the same flow object is added twice.
        /// </summary>
        public void AddDataFlow<T>(DataFlow<T> dataFlow) where T : IData {
            dataFlows.Add(dataFlow, new List<IReactive<T>>());
        }
        
        /// <summary>
        /// Attaches the tracker to the first flow whose data type is T and stops. If there is none,
        /// it creates a new flow holding the tracker and registers it.
        /// </summary>
        public void AddTracker<T>(IReactive<T> tracker) where T : IData {
            foreach(var dataFlow in dataFlows) {
                var data = (IType)dataFlow.Key;
                if(typeof(T).Equals(data.GetDataType())) {
                    ((DataFlow<T>)dataFlow.Key).AssignTracker(tracker);
                    return;
                }
            }
            var newFlow = new DataFlow<T>();
            newFlow.AssignTracker(tracker);
            dataFlows.Add(newFlow, new List<IReactive<T>>());
        }

        /// <summary>
        /// Unlike AddTracker, this checks every flow of type T.
        /// </summary>
        public void RemoveTracker<T>(IReactive<T> tracker) where T : IData {
            foreach(var dataFlow in dataFlows) {
                if(typeof(T).Equals(((IType)dataFlow.Key).GetDataType())) {
                    ((DataFlow<T>)dataFlow.Key).RemoveTracker(tracker);
                }
            }
        }
    }
}
