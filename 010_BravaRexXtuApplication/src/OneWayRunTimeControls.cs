namespace BravaRex.XtuApplication
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Tracks the controls that can change at runtime in one direction only. No control of this stack's
    /// devices is one-way (each runtime control is written both ways), so no state changes.
    /// </summary>
    public class OneWayRunTimeControls : IOneWayRunTimeControls
    {
        public IEnumerable<OneWayRuntimeItem> UpdateRuntimeStatus(IEnumerable<ProposableTuningControl> tuningState)
        {
            return Enumerable.Empty<OneWayRuntimeItem>();
        }
    }
}
