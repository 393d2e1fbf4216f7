using System.Collections.Generic;
namespace TalnoNex {
    /// <summary>
    /// Hears a data flow's items each time the flow is updated.
    /// </summary>
    public interface IReactive<T> {
        void OnDataUpdate(List<T> datas);
    }
}
