using System.Collections.Generic;
using BravaRex.Common;

namespace BravaRex.XtuApplication
{
    /// <summary>
    /// Represents the tuning aggregation.
    /// </summary>
    public interface ITuningAggregation
    {
        /// <summary>
        /// Gets the tuning control data.
        /// </summary>
        IEnumerable<TuningControlData> TuningControls { get; }

        /// <summary>
        /// Writes the specified tuning control value.
        /// </summary>
        /// <param name="controlId">The control id.</param>
        /// <param name="value">The value.</param>
        /// <param name="skipRealTime">if set to <c>true</c> [skip real time].</param>
        /// <returns>Success of the operation.</returns>
        bool Write(uint controlId, decimal value, bool skipRealTime);
    }
}
