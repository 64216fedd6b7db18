using System.Collections.Generic;
using BravaRex.Common;

namespace BravaRex.XtuApplication
{
    /// <summary>
    /// Abstracts the ability to detect the run-time state of one-way controls and update the application
    /// controls accordingly.
    /// </summary>
    public interface IOneWayRunTimeControls
    {
        /// <summary>
        /// Updates the group and member state of those one-way runtime controls that are included in the given
        /// tuning control state.
        /// </summary>
        /// <param name="tuningState">The state to update to.</param>
        /// <returns>The new state of the one-way runtime controls.</returns>
        IEnumerable<OneWayRuntimeItem> UpdateRuntimeStatus(IEnumerable<ProposableTuningControl> tuningState);
    }
}
