/*
 * Restores persisted tuning settings when the component starts and when the system resumes, and
 * rolls controls back to their boot values before suspend. The constructor wires three lifecycle
 * handlers to the notifier, and Unity then calls Initialize. Initialize makes sure the settings
 * file exists, loads the persistence device under the hardware fingerprint and purges it after a
 * watchdog failure. It then validates and applies the stored changes. On suspend,
 * RollBackToAtBootSettings proposes and activates boot values, keeps the user's pending proposals
 * in savedProposal and locks device writes. On resume the persisted changes are re-applied,
 * savedProposal is proposed again and writes are unlocked. On shutdown the device commits under
 * the same hardware key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Unity;
using BravaRex.Common;
using BravaRex.HardwareAccess;

namespace BravaRex.XtuApplication
{
    /// <summary>
    /// Provides implementation for the logic that handles application-controlled tuning persistence.
    /// </summary>
    public class ApplicationPersistence : IApplicationPersistence
    {
        private IAppPersistenceDevice persistenceDevice;
        private IServiceStateNotification stateNotifier;
        private ITuning tuningSystem;
        private IWatchdogAccess watchdogAccess;
        private IServiceInformation serviceInfo;
        private IAcpiHwInit acpiHwInfo;

        /// <summary>
        /// Taken from watchdog presence in Initialize. It gates only the start-up restore; the
        /// resume handler restores without checking it.
        /// </summary>
        private bool enableRestore;
        /// <summary>
        /// The system hardware fingerprint is used both to load settings and to commit them, so
        /// stored settings stay tied to this hardware.
        /// </summary>
        private string hardwareKey;

        /// <summary>
        /// Holds the pending user proposals captured during a suspend rollback that had boot
        /// changes to make. It stays null until that happens. It is not cleared after being
        /// restored, so a later resume proposes the same list again unless a newer rollback has
        /// replaced it.
        /// </summary>
        private IList<TuningProposal> savedProposal;

        /// <summary>
        /// Initialize a new instance of the ApplicationPersistence class, without using Unity.
        /// </summary>
        /// <param name="persistenceDevice">Pointer to the IAppPersistenceDevice implementation used to collect tunings for restoration.</param>
        /// <param name="stateNotifier">Pointer to the IServiceStateNotification implementation used to receive service notification events.</param>
        /// <param name="tuningSystem">Pointer to the ITuning implementation used to perform control tuning.</param>
        /// <param name="watchdogAccess">Pointer to IWatchdogAccess implementation for determining if an unclean shutdown occurred.</param>
        /// <param name="serviceInfo">Pointer to the IServiceInformation implementation used to determine service-related system information.</param>
        /// <param name="acpiHwInit">Pointer to the IAcpiHwInit implementation used to determine acpi hw-related system knobs.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Handled by Assert")]
        public ApplicationPersistence(IAppPersistenceDevice persistenceDevice, IServiceStateNotification stateNotifier, ITuning tuningSystem, IWatchdogAccess watchdogAccess, IServiceInformation serviceInfo, IAcpiHwInit acpiHwInit)
        {
            // Precondition: all six dependencies must be non-null, because every later method
            // dereferences them without checking.
            Contract.Assert(persistenceDevice != null, "persistenceDevice must not be null");
            Contract.Assert(stateNotifier != null, "stateNotifier must not be null");
            Contract.Assert(tuningSystem != null, "tuningSystem must not be null");
            Contract.Assert(watchdogAccess != null, "watchdogAccess must not be null");
            Contract.Assert(serviceInfo != null, "serviceInfo must not be null");
            Contract.Assert(acpiHwInit != null, "acpiHwInit must not be null");

            this.persistenceDevice = persistenceDevice;
            this.stateNotifier = stateNotifier;
            this.tuningSystem = tuningSystem;
            this.watchdogAccess = watchdogAccess;
            this.serviceInfo = serviceInfo;
            this.acpiHwInfo = acpiHwInit;

            // These subscriptions make the shutdown, suspend and resume handlers below run for as
            // long as this instance is attached to the notifier.
            this.stateNotifier.OnServiceShutDown += OnServiceShutDown;
            this.stateNotifier.OnSystemEnteringSuspend += OnSystemEnteringSuspend;
            this.stateNotifier.OnSystemResumingFromSuspend += OnSystemResumingFromSuspend;
        }
        /// <summary>
        /// Unity calls this after construction and injection, so all dependencies are already set
        /// when it runs.
        /// </summary>
        [InjectionMethod]
        public void Initialize()
        {
            FileStream file;
            // OpenOrCreate followed by an immediate Close only makes sure PerformanceSettings.bin
            // exists; an existing file's contents are left untouched.
            string appPersistenceFullFilePath = Path.Combine(FileSystemCommon.XtuDataDirectory, "PerformanceSettings.bin");
            file = new FileStream(appPersistenceFullFilePath, FileMode.OpenOrCreate);
            file.Close();

            enableRestore = watchdogAccess.WatchdogPresent;
            hardwareKey = serviceInfo.SystemHardwareFingerprint;
            
            // Settings must be loaded before the purge and the restore below, because both work on
            // what the device has loaded.
            persistenceDevice.LoadSettings(hardwareKey);
            persistenceDevice.UnlockWriteChanges();

            Log.LogImportant("Initializing Application Persistence Component");
            Log.LogImportant("Application Persistence Enabled: {0}", enableRestore);

            // A failed watchdog flag empties the store before the restore step.
            // RestorePersistedSettings then sees an empty list and returns true, so nothing is
            // applied.
            if (watchdogAccess.Failed)
            {
                Log.LogInformation("Watchdog flag indicates a recovery - persisted changes will be purged");
                persistenceDevice.ClearChanges();
            }

            if (enableRestore == true)
            {
                // Validation runs first, so entries it removes through RemoveChange are pruned
                // from the device before PlatformChanges is handed to the restore.
                ValidateRestoreOperation(persistenceDevice.PlatformChanges, persistenceDevice.BootValues);
                if (!RestorePersistedSettings(persistenceDevice.PlatformChanges))
                {
                    Log.LogInformation("Failed to restore persisted settings: persistence database will be cleared.");
                    persistenceDevice.ClearChanges();
                }
            }
        }

        /// <summary>
        /// Checks each persisted change in turn: the control must still be available, must not need
        /// a reboot, must have a boot value record, and that record must match the control's
        /// AtBoot. The stored value must also be in SupportedValues. The first check that fails
        /// logs a warning and removes the change. For example, a boot record of 40 for a control
        /// that booted at 38 causes removal. ToList takes a snapshot so the device can be changed
        /// during the loop.
        /// </summary>
        private void ValidateRestoreOperation(IEnumerable<TuningProposal> proposedRestore, IEnumerable<TuningProposal> previousBootValues)
        {
            Contract.Assert(proposedRestore != null, "proposedRestore must not be null");
            Contract.Assert(previousBootValues != null, "previousBootValues must not be null");

            // Validate that the proposed restore operation can be performed for the current configuration. If not,
            // it's acceptable to skip the operation, but the user must be notified.
            foreach (TuningProposal proposedChange in proposedRestore.ToList())
            {
                ProposableTuningControl control = tuningSystem.AvailableControls.FirstOrDefault(v => v.ControlId == proposedChange.ControlId);
                if (control == null)
                {
                    Log.LogWarning("-> Control {0} is no longer present, and is being removed from the application persistence device.", ControlIdHelper.ControlIdToString(proposedChange.ControlId));
                    persistenceDevice.RemoveChange(proposedChange.ControlId);
                }
                else if (control.RebootRequired == true)
                {
                    Log.LogWarning("-> Control {0} requires a reboot, and cannot be changed in real-time; it is being removed from the application persistence device.", ControlIdHelper.ControlIdToString(proposedChange.ControlId));
                    persistenceDevice.RemoveChange(proposedChange.ControlId);
                }
                // Verify that we have a valid boot-time performace setting for the current configuration
                else if (previousBootValues.Contains(v => v.ControlId == proposedChange.ControlId) == false)
                {
                    Log.LogWarning("-> Control {0} does not have a boot value record, and is being removed from the application persistence device.", ControlIdHelper.ControlIdToString(proposedChange.ControlId));
                    persistenceDevice.RemoveChange(proposedChange.ControlId);
                }
                // Verify that the current configuration can set the proposed boot profile value for the control
                else if (previousBootValues.FirstOrDefault(v => v.ControlId == proposedChange.ControlId).ProposedValue != control.AtBoot)
                {
                    Log.LogWarning("-> Control {0} has a boot value record of {1}, but booted with {2}; control will be removed from the application persistence device.", ControlIdHelper.ControlIdToString(proposedChange.ControlId), previousBootValues.FirstOrDefault(v => v.ControlId == proposedChange.ControlId).ProposedValue, control.AtBoot);
                    persistenceDevice.RemoveChange(proposedChange.ControlId);
                }
                else
                {
                    Contract.Assert(control.SupportedValues != null, "SupportedValues collection must not be null");
                    if (control.SupportedValues.Contains(proposedChange.ProposedValue) == false)
                    {
                        Log.LogWarning("-> Control {0} does not support the value {1}; control will be removed from the application persistence device.", ControlIdHelper.ControlIdToString(proposedChange.ControlId), proposedChange.ProposedValue);
                        persistenceDevice.RemoveChange(proposedChange.ControlId);
                    }
                }
            }
        }
        
        /// <summary>
        /// Runs only when savedProposal has entries. Any pending proposals are discarded first, and
        /// then the saved list is proposed; it is not activated here. A failure is only logged.
        /// </summary>
        private void RestoreSavedProposal()
        {
            if ((savedProposal != null) && (savedProposal.Count > 0))
            {
                Log.LogInformation("Application Persistence -> Restoring Saved Proposal");
                bool rebootRequiredFlag = false;
                IList<TuningProposalResult> results = null;
                tuningSystem.DiscardChanges(out results);
                var success = tuningSystem.ProposeChange(savedProposal, out results, out rebootRequiredFlag);
                if (!success)
                {
                    Log.LogInformation("Attempting to restore saved proposal failed; proposal reported failure.");
                }
            }
        }
        
        private bool RollBackToAtBootSettings()
        {
            List<TuningProposal> bootProposal = null;
            List<TuningProposal> savedProposalList = null;
            // Collects the settable controls whose active value differs from their boot value. A
            // second list collects the settable controls whose pending proposal differs from the
            // active value. For example, a control with boot 40, active 45 and proposed 50 adds 40
            // to bootProposal and 50 to savedProposalList.
            bootProposal = tuningSystem.AvailableControls.Where(v => v.Settable == true && v.AtBoot != v.Active)
                                                     .Select(p => new TuningProposal
                                                     {
                                                         ControlId = p.ControlId,
                                                         ProposedValue = p.AtBoot
                                                     })
                                                     .ToList();

            savedProposalList = tuningSystem.AvailableControls.Where(v => v.Settable == true && v.Proposed != v.Active)
                                                           .Select(p => new TuningProposal
                                                           {
                                                               ControlId = p.ControlId,
                                                               ProposedValue = p.Proposed
                                                           })
                                                           .ToList();

            // filter bootProposalBased on RestoretoBootValueList-Feature
            bootProposal = FilterBootProposalOnRestoretoBootValueList(bootProposal);

            // With nothing left to roll back, the method returns true without touching
            // savedProposal or the write lock.
            if (bootProposal.Count > 0)
            {
                Log.LogImportant("Application Persistence -> Restoring Boot Settings, Total of {0} Changes, Saving {1} Proposed Changes", bootProposal.Count, savedProposalList.Count);
                // Save the user's current settings for later restoration
                savedProposal = savedProposalList;
                bool isRebootRequired = false;
                IList<TuningProposalResult> proposalResult = null;
                // Discarding first ensures only the boot values are pending when the proposal is
                // made.
                tuningSystem.DiscardChanges(out proposalResult);

                bool success = tuningSystem.ProposeChange(bootProposal, out proposalResult, out isRebootRequired);
                if (!success)
                {
                    Log.LogError("Attempting to restore boot settings failed; proposal reported a failure.");
                    tuningSystem.DiscardChanges(out proposalResult);
                    return false;
                }

                // Validate that the values won't take effect at boot only; the application should be able to restore boot values
                // without requiring a reboot.
                if (isRebootRequired == true)
                {
                    Log.LogError("Attempting to restore boot settings failed; to get back to the boot profile would require a reboot. This is an unexpected configuration.");
                    tuningSystem.DiscardChanges(out proposalResult);
                    return false;
                }

                // Writes stay locked from here until the resume handler calls UnlockWriteChanges.
                // The lock is not released even if activation fails.
                persistenceDevice.LockWriteChanges();
                // Activate changes; if the activation fails, revert previous changes and fail
                bool rst_activate_wait_required = false;
                bool activateSuccessful = tuningSystem.ActivateChanges(rst_activate_wait_required, XtuHardwareConstants.XtuTuningDelay);
                if (!activateSuccessful)
                {
                    Log.LogError("Attempting to restore boot settings failed; activate reported a failure.");
                    tuningSystem.DiscardChanges(out proposalResult);
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Filters the bootProposal list based on RestoretoBootValueList configuration
        /// </summary>
        /// <param name="bootProposal"></param>
        /// <returns>filtered bootProposal list</returns>
        private List<TuningProposal> FilterBootProposalOnRestoretoBootValueList(List<TuningProposal> bootProposal)
        {
            List<uint> includeControlList;
            List<uint> excludeControlList;
            try
            {
                includeControlList = this.tuningSystem.RestoreControlList;
                if (includeControlList == null || includeControlList.Count == 0)
                {
                    excludeControlList = this.tuningSystem.RestoreExcludeControlList;
                    if (excludeControlList != null && excludeControlList.Count > 0)
                    {
                        List<TuningProposal> tempBootProposal = bootProposal;
                        foreach (TuningProposal tuningProposal in bootProposal.Where(tuningProposal => this.tuningSystem.RestoreExcludeControlList.Contains(tuningProposal.ControlId)).ToList())
                        {
                            tempBootProposal.Remove(tuningProposal);
                        }

                        bootProposal = tempBootProposal;
                    }
                }
                else
                {
                    List<TuningProposal> tempBootProposal = bootProposal;
                    foreach (TuningProposal tuningProposal in bootProposal.Where(tuningProposal => !this.tuningSystem.RestoreControlList.Contains(tuningProposal.ControlId)).ToList())
                    {
                        tempBootProposal.Remove(tuningProposal);
                    }

                    bootProposal = tempBootProposal;
                }
            }
            catch (Exception ex)
            {
                // After an exception the list is returned in whatever state the filtering had
                // reached.
                Log.LogError("Application Persistence -> Exception while FilterBootProposalOnRestoretoBootValueList" + ex);
            }

            return bootProposal;
        }
       
        /// <summary>
        /// A null or empty list counts as success and returns true. Any failed step discards the
        /// pending proposals and returns false, which callers answer by clearing the persistence
        /// store.
        /// </summary>
        private bool RestorePersistedSettings(IEnumerable<TuningProposal> settingList)
        {
            bool isRebootRequired;
            IList<TuningProposalResult> results;

            isRebootRequired = false;

            if ((settingList != null) &&
                (settingList.Count() > 0))
            {
                Log.LogImportant("Application Persistence -> Restoring Persisted Settings, Total of {0} Changes", settingList.Count());

                // When BIOS support is off, this full copy is proposed as it is.
                List<TuningProposal> tempProposal = settingList.ToList();

                // Filter Proposal list to remove controls that may be unavailable on bootup
                if (this.acpiHwInfo.BiosSupported)
                {
                    Log.LogInformation("Application Persistence -> acpiHwInfo BiosSupported is true.");
                    tempProposal.Clear();
                    foreach (TuningProposal tuningProposal in settingList)
                    {
                        // Control 1 is always kept, whether or not an ACPI knob matches it.
                        if (tuningProposal.ControlId == 1u)
                        {
                            Log.LogInformation("Application Persistence -> control ID - " + tuningProposal.ControlId + ", Value - " + tuningProposal.ProposedValue);
                            tempProposal.Add(tuningProposal);
                        }
                        else
                        {
                            // Any other control that matches an ACPI hardware knob is dropped from
                            // the restore. Only controls without a knob are kept.
                            AcpiHardwareControlData knobData = this.acpiHwInfo.AvailableControls.FirstOrDefault(v => v.ControlId == tuningProposal.ControlId);
                            if (knobData == null)
                            {
                                Log.LogInformation("Application Persistence -> control ID - " + tuningProposal.ControlId + ", Value - " + tuningProposal.ProposedValue);
                                tempProposal.Add(tuningProposal);
                            }
                        }
                    }
                }

                IList<TuningProposal> restoreProposal = tempProposal;
                results = null;
                // A proposal can validate and still need a reboot. That case is rejected below, so
                // only real-time changes are applied.
                var success = tuningSystem.ProposeChange(restoreProposal, out results, out isRebootRequired);
                if (success == true)
                {
                    if (isRebootRequired == false)
                    {
                        Log.LogInformation("Persistence restore operation validated - Activating Changes");
                        bool activated = tuningSystem.ActivateChanges(false, XtuHardwareConstants.XtuTuningDelay);
                        if (!activated)
                        {
                            Log.LogWarning("Could not activate setting changes; settings will not be re-applied.");
                            tuningSystem.DiscardChanges(out results);
                        }
                        return activated;
                    }
                    else
                    {
                        Log.LogWarning("Proposed changes require a reboot; persisted settings will not be re-applied.");
                        tuningSystem.DiscardChanges(out results);
                        return false;
                    }
                }
                else
                {
                    Log.LogWarning("Proposed setting changes failed validation; settings will not be re-applied.");
                    tuningSystem.DiscardChanges(out results);
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Persisted settings are restored first, and the user's saved proposal is proposed only if
        /// that succeeds. Writes are unlocked on both paths, which releases the lock taken during
        /// the suspend rollback.
        /// </summary>
        private void OnSystemResumingFromSuspend(object sender, EventArgs e)
        {
            Log.LogImportant("Application Persistence -> Received System Resume Notification");

            if (RestorePersistedSettings(persistenceDevice.PlatformChanges))
            {
                RestoreSavedProposal();
            }
            else
            {
                Log.LogImportant("Failed restoration of persisted settings; clearing application persistence store.");
                persistenceDevice.ClearChanges();
            }

            persistenceDevice.UnlockWriteChanges();
        }

        private void OnSystemEnteringSuspend(object sender, EventArgs e)
        {
            Log.LogImportant("Application Persistence -> Received System Suspend Notification");

            // The rollback happens only when the tuning system asks for it. Its success or failure
            // result is not used.
            if (tuningSystem.DoRestoreAtSuspend)
            {
                RollBackToAtBootSettings();
            }
        }

        private void OnServiceShutDown(object sender, EventArgs e)
        {
            Log.LogImportant("Application Persistence -> Received Service Shutdown Notification");
            // Commits the current controls under the same hardware key used when the settings were
            // loaded.
            persistenceDevice.CommitChanges(hardwareKey, tuningSystem.AvailableControls);
        }
    }
}
