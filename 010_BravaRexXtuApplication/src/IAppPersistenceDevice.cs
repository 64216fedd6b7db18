namespace BravaRex.XtuApplication
{
    using System;
    using System.Collections.Generic;
    using Common;

    /// <summary>
    /// Interface to the application persistance device
    /// </summary>
    public interface IAppPersistenceDevice
    {
        /// <summary>
        /// Gets a list of saved changes
        /// </summary>
        IEnumerable<TuningProposal> PlatformChanges { get; }

        /// <summary>
        /// Gets a list of boot values
        /// </summary>
        IEnumerable<TuningProposal> BootValues { get; }

        /// <summary>
        /// Locks the XTU Interface from additional changes
        /// </summary>
        void LockWriteChanges();

        /// <summary>
        /// Clears the change list and unlocks the XTU Interface from adding additional changes
        /// </summary>
        void UnlockWriteChanges();

        /// <summary>
        /// Clears all saved P-device changes.
        /// </summary>
        void ClearChanges();

        /// <summary>
        /// Removes a change from the Saved P-Device list, typically used to resolve a conflict
        /// </summary>
        /// <param name="controlId">Provided ControlId</param>
        void RemoveChange(UInt32 controlId);

        /// <summary>
        /// Loads Settings based on the provided hardware UUID
        /// </summary>
        /// <param name="hardwareKey">Provided Hardware UUID</param>
        void LoadSettings(string hardwareKey);

        /// <summary>
        /// Commits the Changes Versus the Bootvalues
        /// </summary>
        /// <param name="hardwareKey">SUT Hardwrae Key</param>
        /// <param name="tuningState">Complete Tuning State</param>
        void CommitChanges(string hardwareKey, IEnumerable<ProposableTuningControl> tuningState);
    }
}
