namespace BravaRex.XtuApplication
{
    using System.Collections.Generic;
    using System.Linq;
    using HardwareAccess;

    /// <summary>
    /// The read-only controls computed from the others. The hardware-access devices of this stack report
    /// every control themselves, so none is derived: the set is empty and an update changes nothing.
    /// </summary>
    public class DerivedControls : IDerivedControls
    {
        public IEnumerable<ProposableTuningControl> AvailableControls
        {
            get { return Enumerable.Empty<ProposableTuningControl>(); }
        }

        public IEnumerable<ProposableTuningControl> UpdateDerivedControls(
            IEnumerable<ProposableTuningControl> tuningControls,
            IXmpDataAccess xmpAccess,
            IPlatformInformation platformInfo)
        {
            return Enumerable.Empty<ProposableTuningControl>();
        }
    }
}
