namespace BravaRex.XtuApplication
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The tuning system: propose changes to the controls, then activate or discard them.
    /// </summary>
    public interface ITuning
    {
        /// <summary>
        /// Raised after a proposal has been activated.
        /// </summary>
        event Action XtuTuningControlReset;

        List<uint> RestoreExcludeControlList { get; }

        List<uint> RestoreControlList { get; }

        bool DoRestoreAtSuspend { get; }

        IEnumerable<ProposableTuningControl> AvailableControls { get; }

        List<List<TuningProposal>> GetXmpProfiles();

        void SetSuspendRestoreOptions(bool restoreAtSuspend, List<uint> excludeControlList);

        void SetSuspendRestoreOptions(bool restoreAtSuspend, List<uint> excludeControlList, List<uint> controlList);

        void DiscardChanges(out IList<TuningProposalResult> changeList);

        bool ActivateChanges(bool forceReboot, int tuningDelay);

        void Reboot();

        bool ProposeChange(IList<TuningProposal> proposal, out IList<TuningProposalResult> proposalDelta, out bool requiresReboot);
    }
}
