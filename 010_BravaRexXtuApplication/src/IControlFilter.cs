namespace BravaRex.XtuApplication
{
    using System.Collections.Generic;
    using Common;

    /// <summary>
    /// Interface to the control filtering layer
    /// </summary>
    public interface IControlFilter
    {
        /// <summary>
        /// Filters the list of controls based on implementation
        /// </summary>
        /// <param name="controlList">Incoming control list</param>
        /// <returns>Filtered list</returns>
        IList<TuningControlData> FilterControlList(IList<TuningControlData> controlList);
    }
}
