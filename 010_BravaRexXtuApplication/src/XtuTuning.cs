/*
 * Keeps a working copy of every tuning control, each with Active, Proposed and AtBoot values, and
 * drives proposal, discard and activation against it. Initialize must run first: it builds the
 * list from the aggregator's controls, prunes entries around control 63, then runs dependency
 * resolution, the derived-control update and the one-way runtime status check, in that order.
 * ProposeChange validates the proposal and sets Proposed values, then reruns dependency and
 * derived updates and returns the resulting delta. DiscardChanges resets Proposed to Active in the
 * same way. ActivateChanges writes each pending settable control through the aggregator, in the
 * order the ordering layer returns, and rolls back on the first failed write. The suspend-restore
 * settings are only stored and exposed here.
 */
namespace BravaRex.XtuApplication
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Resources;
    using System.Threading;
    using Common;
    using HardwareAccess;
    using Unity;

    /// <summary>
    /// XtuTuning Class
    /// </summary>
    public class XtuTuning : ITuning
    {
        /// <summary>
        /// The same list instance is passed to the dependency, derived and one-way runtime layers
        /// on every call. Proposal, discard and activation all change the Proposed and Active
        /// values of these same objects.
        /// </summary>
        private List<ProposableTuningControl> tuningControls = new List<ProposableTuningControl>();
        /// <summary>
        /// SetSuspendRestoreOptions replaces this reference with the caller's list instead of
        /// copying it, so later changes the caller makes to that list show through the getter.
        /// </summary>
        private List<uint> restoreExcludeControlList = new List<uint>();
        /// <summary>
        /// Only the three-argument SetSuspendRestoreOptions overload sets this list; the
        /// two-argument overload leaves the previous list in place.
        /// </summary>
        private List<uint> restoreControlList = new List<uint>();
        /// <summary>
        /// Stays true until SetSuspendRestoreOptions is called with false.
        /// </summary>
        private bool restoreBootValueAtSuspend = true;
        private ITuningAggregation tuningAggregator;
        private IDerivedControls derivedControls;
        private ISystemMethods systemMethods;
        private IDependencyResolution dependencyResolution;
        private IWatchdogAccess watchdogAccess;
        private IActivationOrdering activationOrdering;
        private IXmpDataAccess xmpAccess;
        private IPlatformInformation platformInfo;
        private IOneWayRunTimeControls oneWayRuntimeControls;

        /// <summary>
        /// Initializes a new instance of the <see cref="XtuTuning"/> class.
        /// </summary>
        /// <param name="tuningAggregation">Tuning aggregation.</param>
        /// <param name="dependencyResolution">Dependency resolution.</param>
        /// <param name="derivedControls">Derived controls.</param>
        /// <param name="onewayRuntimeControls">One Way Runtime Controls</param>
        /// <param name="systemMethods">System methods access.</param>
        /// <param name="watchdogAccess">Watchdog Hardware Access</param>
        /// <param name="activationOrdering">Activation Ordering</param>
        /// <param name="xmp">XMP Access</param>
        /// <param name="platInfo">Platform Information</param>
        public XtuTuning(
            ITuningAggregation tuningAggregation,
            IDependencyResolution dependencyResolution, 
            IDerivedControls derivedControls,
            IOneWayRunTimeControls onewayRuntimeControls,
            ISystemMethods systemMethods, 
            IWatchdogAccess watchdogAccess,
            IActivationOrdering activationOrdering,
            IXmpDataAccess xmp,
            IPlatformInformation platInfo)
        {
            // Each collaborator is asserted before it is stored, because later methods call into
            // them with no further null checks.
            Contract.Assert(tuningAggregation != null, "tuningAggregation parameter must not be null");
            Contract.Assert(derivedControls != null, "derivedControls parameter must not be null");
            Contract.Assert(onewayRuntimeControls != null, "onewayRuntimeControls parameter must not be null");
            Contract.Assert(systemMethods != null, "systemMethods parameter must not be null");
            Contract.Assert(dependencyResolution != null, "dependencyResolution parameter must not be null");
            Contract.Assert(watchdogAccess != null, "watchdogAccess parameter must not be null");
            Contract.Assert(activationOrdering != null, "activationOrdering parameter must not be null");
            Contract.Assert(xmp != null, "XMP Access must not be null");
            Contract.Assert(platInfo != null, "Platform Information must not be null");

            this.tuningAggregator = tuningAggregation;
            this.derivedControls = derivedControls;
            this.systemMethods = systemMethods;
            this.dependencyResolution = dependencyResolution;
            this.oneWayRuntimeControls = onewayRuntimeControls;
            this.watchdogAccess = watchdogAccess;
            this.activationOrdering = activationOrdering;
            this.xmpAccess = xmp;
            this.platformInfo = platInfo;
        }

        /// <summary>
        /// The event is raised after a proposal has been activated successfully
        /// </summary>
        public event Action XtuTuningControlReset = () => { };

        #region ITuning Interface

        /// <summary>
        /// Gets the control ID list to exclude from being restored at suspend
        /// </summary>
        public List<uint> RestoreExcludeControlList
        {
            get
            {
                // Returns the stored list itself, so a caller that adds or removes IDs changes
                // this instance's state directly.
                return this.restoreExcludeControlList;
            }
        }

        /// <summary>
        /// Gets the control ID list to being restored at suspend
        /// </summary>
        public List<uint> RestoreControlList
        {
            get
            {
                return this.restoreControlList;
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the change should be rolled back when the system goes into suspend.
        /// </summary>
        public bool DoRestoreAtSuspend
        {
            get
            {
                return this.restoreBootValueAtSuspend;
            }
        }

        /// <summary>
        /// Gets the available controls for this tuning engine
        /// </summary>
        public IEnumerable<ProposableTuningControl> AvailableControls
        {
            get
            {
                // The concatenation is lazy, so each enumeration reads the current base list and
                // whatever the derived layer exposes at that moment. Derived controls are never
                // added to tuningControls, which is why ValidateProposal rejects proposals that
                // target them.
                return this.tuningControls.Concat(this.derivedControls.AvailableControls);
            }
        }

        /// <summary>
        /// Initializes the Tuning Controls
        /// </summary>
        [InjectionMethod]
        public void Initialize()
        {
            // The Unity container calls this after construction. It appends to tuningControls
            // without clearing the list first.
            Contract.Assert(this.tuningAggregator.TuningControls != null, "Tuning controls collection must not be null");
            Log.LogImportant("Initializing XTU tuning system");

            // Create Proposable Control Objects for Available Controls
            ProposableTuningControl dependencyCheck;
            foreach (TuningControlData controlData in this.tuningAggregator.TuningControls)
            {
                Log.LogInformation("Found Control {0}", ControlIdHelper.ControlIdToString(controlData.ControlId));

                // Active, Proposed and AtBoot all start from the control's current Active value,
                // so no change is pending after initialization. SupportedValues is copied into a
                // new list, and every control starts Enabled.
                dependencyCheck = new ProposableTuningControl
                {
                    ControlId = controlData.ControlId,
                    Settable = controlData.Settable,
                    RebootRequired = controlData.RebootRequired,
                    Active = controlData.Active,
                    Proposed = controlData.Active,
                    Default = controlData.Default,
                    AtBoot = controlData.Active,
                    SupportedValues = new List<decimal>(controlData.SupportedValues),
                    Enabled = true
                };

                this.tuningControls.Add(dependencyCheck);
            }

            // Check for Run Time Override
            dependencyCheck = this.tuningControls.FirstOrDefault(v => v.ControlId == 63u);
            // Control ID 63 is logged as the run-time turbo override. If it can be written without
            // a reboot, every turbo ratio control is removed. Otherwise control 63 itself is
            // removed and the turbo ratio controls stay.
            if (dependencyCheck != null)
            {
                if (!dependencyCheck.RebootRequired)
                {
                    Log.LogInformation("Run-time turbo override present: removing all available turbo ratio controls.");

                    // Get Rid of All Available Turbo Ratio Controls
                    this.tuningControls.RemoveAll(v => ControlIdHelper.IsTurboRatioControl(v.ControlId));
                }
                else
                {
                    Log.LogInformation("Run-time turbo override present, but run-time is unavailable. Removing run-time turbo override persistence control.");
                    this.tuningControls.RemoveAll(v => v.ControlId == 63u);
                }
            }

            // Run Dependency Check Now
            Log.LogInformation("Running Dependency Check Now");
            // An empty proposal makes dependency resolution check the initial state on its own.
            // Each returned item is logged next to the control's current Active value.
            IEnumerable<DependencyItem> updatedDependency = this.dependencyResolution.ResolveDependencies(
                this.tuningControls,
                new TuningProposal[0]);

            Log.LogInformation("The following dependency updates were made during initialization. Non-enable/disable updates will require user activation to resolve.");
            foreach (DependencyItem item in updatedDependency)
            {
                // An item whose ControlId is not in tuningControls is logged as a warning, and
                // initialization still continues.
                ProposableTuningControl diffEntry = this.tuningControls.FirstOrDefault(v => v.ControlId == item.ControlId);
                if (diffEntry != null)
                {
                    Log.LogImportant(
                            "- {0}: {1} -> {2} ({3})",
                            ControlIdHelper.ControlIdToString(item.ControlId),
                            diffEntry.Active,
                            item.Value,
                            item.Enabled ? "Enabled" : "Disabled");
                }
                else
                {
                    Log.LogWarning(
                        "- {0}: {1} ({2}) - This control was reported as updated, but was not found in the tunable controls collection",
                        ControlIdHelper.ControlIdToString(item.ControlId),
                        item.Value,
                        item.Enabled ? "Enabled" : "Disabled");
                }
            }

            // Initialize Derived Control Objects
            Log.LogInformation("Initializing derived controls");
            // This runs after dependency resolution so that derived controls are computed from the
            // settings that result from it.
            this.derivedControls.UpdateDerivedControls(this.tuningControls, this.xmpAccess, this.platformInfo);

            // Run One-Way Runtime Update Check
            Log.LogInformation("Running one way runtime status check now");
            // The one-way runtime check runs last, against the list after the dependency and
            // derived steps. Each item is logged as Reboot or Runtime from its own RebootRequired
            // flag.
            IEnumerable<OneWayRuntimeItem> oneWayRtUpdate = this.oneWayRuntimeControls.UpdateRuntimeStatus(
                this.tuningControls);

            Log.LogInformation("The following runtime status updates were made during initialization.");
            foreach (OneWayRuntimeItem item in oneWayRtUpdate)
            {
                ProposableTuningControl diffEntry = this.tuningControls.FirstOrDefault(v => v.ControlId == item.ControlId);
                if (diffEntry != null)
                {
                    Log.LogInformation(
                            "- {0}: {1} -> {2} ({3})",
                            ControlIdHelper.ControlIdToString(item.ControlId),
                            diffEntry.Active,
                            item.Value,
                            item.RebootRequired ? "Reboot" : "Runtime");
                }
                else
                {
                    Log.LogWarning(
                        "- {0}: {1} ({2}) - This control was reported as updated, but was not found in the tunable controls collection",
                        ControlIdHelper.ControlIdToString(item.ControlId),
                        item.Value,
                        item.RebootRequired ? "Reboot" : "Runtime");
                }
            }

            Log.LogInformation("Completed initialization of XTU tuning system");
        }

        /// <summary>
        /// Returns an aggregrate list of XMP profiles to use for proposal
        /// </summary>
        /// <returns>XMP Profiles as Tuning Proposals</returns>
        public List<List<TuningProposal>> GetXmpProfiles()
        {
            // ICH-2563  - Add null check for profile 1 values before proceeding
            List<List<TuningProposal>> xmpProfiles = new List<List<TuningProposal>>();
            // A profile becomes one inner list only when it is non-null and non-empty, so the
            // outer list holds zero, one or two entries. A list's position need not match its
            // profile number: when only profile 2 has values, it ends up at index 0.
            if (this.xmpAccess.Profile1Values != null && this.xmpAccess.Profile1Values.Count() > 0)
            {
                List<TuningProposal> profile1Proposal = new List<TuningProposal>();
                foreach (XmpControlData xmpControl in this.xmpAccess.Profile1Values)
                {
                    // FormattedValue becomes the proposed value. ProposeChange later accepts it
                    // only if it appears in the control's SupportedValues.
                    profile1Proposal.Add(new TuningProposal { ControlId = xmpControl.ControlId, ProposedValue = xmpControl.FormattedValue });
                }

                xmpProfiles.Add(profile1Proposal);
            }

            // ICH-2563  - Add null check for profile 2 values before proceeding
            if (this.xmpAccess.Profile2Values != null && this.xmpAccess.Profile2Values.Count() > 0)
            {
                List<TuningProposal> profile2Proposal = new List<TuningProposal>();
                foreach (XmpControlData xmpControl in this.xmpAccess.Profile2Values)
                {
                    profile2Proposal.Add(new TuningProposal { ControlId = xmpControl.ControlId, ProposedValue = xmpControl.FormattedValue });
                }

                xmpProfiles.Add(profile2Proposal);
            }

            return xmpProfiles;
        }

        /// <summary>
        /// Sets the restore bootvalue at suspend.
        /// </summary>
        /// <param name="restoreAtSuspend">if set to <c>true</c> [restore at suspend].</param>
        /// <param name="excludeControlList">The exclude control list.</param>
        public void SetSuspendRestoreOptions(bool restoreAtSuspend, List<uint> excludeControlList)
        {
            // Only the exclusion list and the suspend flag change here. RestoreControlList keeps
            // its earlier list, and a null argument is stored as given.
            this.restoreExcludeControlList = excludeControlList;
            this.restoreBootValueAtSuspend = restoreAtSuspend;
        }

        /// <summary>
        /// Sets the restore bootvalue at suspend.
        /// </summary>
        /// <param name="restoreAtSuspend">if set to <c>true</c> [restore at suspend].</param>
        /// <param name="excludeControlList">The exclude control list.</param>
        /// <param name="controlList">The control list.</param>
        public void SetSuspendRestoreOptions(bool restoreAtSuspend, List<uint> excludeControlList, List<uint> controlList)
        {
            this.restoreBootValueAtSuspend = restoreAtSuspend;
            this.restoreExcludeControlList = excludeControlList;
            this.restoreControlList = controlList;
        }

        /// <summary>
        /// Discards the Changes
        /// </summary>
        /// <param name="changeList">Returns (and clears) a list of deltas from the last known state</param>
        public void DiscardChanges(out IList<TuningProposalResult> changeList)
        {
            // The out list reports every control whose value changed: the reset controls, the
            // dependency results and the derived results.
            Log.LogInformation("Discarding Tuning Proposal");

            // Reset Tuning Controls
            List<ProposableTuningControl> tuningDiff = this.tuningControls.Where(v => v.Proposed != v.Active).ToList();
            // tuningDiff is materialized with ToList before the reset, so it still names the
            // controls that had a pending change. After this line, Proposed equals Active for all
            // of them.
            tuningDiff.ForEach(v => v.Proposed = v.Active);

            // Reset Dependencies
            // Dependency resolution happens before derived control update so that derived updates can operate on latest settings
            IEnumerable<DependencyItem> dependencyDiff = this.dependencyResolution.ResolveDependencies(
                this.tuningControls,
                new TuningProposal[0]);

            // Reset Derived Controls
            IEnumerable<ProposableTuningControl> derivedDiff = this.derivedControls.UpdateDerivedControls(
                this.tuningControls,
                this.xmpAccess,
                this.platformInfo);

            // Build return list with all tuning control changes
            IEnumerable<TuningProposalResult> derivedTuningDiffList = derivedDiff.Select(
                v => new TuningProposalResult
                {
                    ControlId = v.ControlId,
                    ProposedValue = v.Proposed,
                    Enabled = v.Enabled,
                    RebootRequired = v.RebootRequired
                });

            // Three groups are joined: reset controls that dependency resolution did not report,
            // dependency items for known controls (each with the item's Value and Enabled, and
            // RebootRequired left at its default), and every derived control returned. Example: if
            // 10 and 20 were reset and dependencies report 20 and 30, with 30 in tuningControls,
            // the list holds 10, then 20 and 30 from the dependency results, then the derived
            // entries.
            changeList = tuningDiff.Where(cli => !dependencyDiff.Contains(d => d.ControlId == cli.ControlId)).Select(
                ds => new TuningProposalResult
                {
                    ControlId = ds.ControlId,
                    ProposedValue = ds.Proposed,
                    Enabled = ds.Enabled,
                    RebootRequired = ds.RebootRequired
                }).Concat(
                 dependencyDiff.Where(d => this.tuningControls.Contains(v => v.ControlId == d.ControlId)).Select(
                    ddi => new TuningProposalResult
                    {
                        ControlId = ddi.ControlId,
                        ProposedValue = ddi.Value,
                        Enabled = ddi.Enabled
                    })).Concat(derivedTuningDiffList).ToList();
        }

        /// <summary>
        /// Activates the proposed tuning change
        /// </summary>
        /// <param name="forceReboot">Indicates whether changes should be written as runtime when available</param>
        /// <param name="tuningDelay">Delay between writing per control. Use zero for no delay</param>
        /// <returns>True if activation succeeds. Failure indicates all controls in this proposal were restored to previous settings</returns>
        public bool ActivateChanges(bool forceReboot, int tuningDelay)
        {
            Log.LogImportant("Activating Proposed Changes; ForceReboot = {0}", forceReboot);

            // activationList is a lazy query over tuningControls and is evaluated again by each
            // Count() and by the ordering layer. Controls that are not settable are skipped, so
            // any pending Proposed value on them stays pending.
            IEnumerable<ProposableTuningControl> activationList = this.tuningControls.Where(v => v.Proposed != v.Active && v.Settable);

            // Check if reboot is requested and calculate reboot requirement
            bool proposalRebootRequired = activationList.Contains(v => v.RebootRequired);

            // With nothing pending, this returns true without starting the watchdog, refreshing
            // derived controls or raising XtuTuningControlReset.
            if (activationList.Count() == 0)
            {
                return true;
            }

            // The loop below writes exactly the sequence the ordering layer returns, in that
            // order.
            IEnumerable<ProposableTuningControl> orderedActivationList = this.activationOrdering.OrderActivation(activationList);

            // Same as forceReboot || proposalRebootRequired, so one reboot-required control makes
            // every write in this activation a reboot write. Example: forceReboot is false and one
            // of three pending controls needs a reboot; the flag becomes true and the watchdog is
            // not started.
            bool forceRebootFlag = forceReboot ? true : proposalRebootRequired;

            // Start watchdog timer if we are not rebooting after a tuning change.
            if (forceRebootFlag == false)
            {
                this.watchdogAccess.StartWatchdogTimer();
            }

            // On Haswell, RSR is disabled and control 110 is written with EnergyEfficiencyDiable
            // before any proposal write, both as run-time writes. Neither write goes into the
            // rollback record below.
            if (this.platformInfo.ProcessorFamily == ProcessorFamily.Haswell)
            {
                this.DisableRSR();
                this.tuningAggregator.Write(110u, (decimal)XtuHardwareConstants.EnergyEfficiencyDiable, false);
            }

            Log.LogImportant(
                "Proposal changes {0} control(s), and {1} a reboot",
                activationList.Count(),
                forceRebootFlag ? "requires" : "does not require");

            bool success = true;
            // Records each successfully written control with its Active value from before the
            // write, so a later failure can restore those earlier writes.
            var written = new List<KeyValuePair<ProposableTuningControl, decimal>>();
            foreach (ProposableTuningControl diffEntry in orderedActivationList)
            {
                Log.LogImportant(
                    "- {0} -> {1}",
                    ControlIdHelper.ControlIdToString(diffEntry.ControlId),
                    diffEntry.Proposed);

                // Every write uses the shared reboot flag. The delay follows each write, including
                // a failed one; a zero delay calls Thread.Sleep(0).
                bool writeResult = this.tuningAggregator.Write(diffEntry.ControlId, diffEntry.Proposed, forceRebootFlag);
                Thread.Sleep(tuningDelay);

                if (writeResult == false)
                {
                    Log.LogError("- Write Failed for {0}", ControlIdHelper.ControlIdToString(diffEntry.ControlId));

                    // ICH-2047 Discard changes if a tuning control write failure occurs
                    this.tuningAggregator.Write(diffEntry.ControlId, diffEntry.Active, forceRebootFlag);
                    // The failed control is first rewritten with its unchanged Active value, then
                    // earlier writes are undone newest first, and each control's in-memory Active
                    // is restored. Example: A and B succeed and C fails; C gets its Active, then B
                    // and then A get their old values.
                    foreach (KeyValuePair<ProposableTuningControl, decimal> restore in Enumerable.Reverse(written))
                    {
                        this.tuningAggregator.Write(restore.Key.ControlId, restore.Value, forceRebootFlag);
                        restore.Key.Active = restore.Value;
                    }

                    IList<TuningProposalResult> modificationsList = new List<TuningProposalResult>();
                    // DiscardChanges resets every pending Proposed value back to Active and reruns
                    // the dependency and derived updates; its change list is dropped here. The
                    // break means later controls in the ordered list are never written.
                    this.DiscardChanges(out modificationsList);
                    success = false;
                    break;
                }

                // Active is set only after a successful write, so the rollback touches only
                // controls that really changed.
                written.Add(new KeyValuePair<ProposableTuningControl, decimal>(diffEntry, diffEntry.Active));
                diffEntry.Active = diffEntry.Proposed;
                success &= writeResult;
            }

            // Update derived controls
            this.derivedControls.UpdateDerivedControls(
                this.tuningControls,
                this.xmpAccess,
                this.platformInfo);

            // Run One-Way Runtime Update Check
            Log.LogInformation("Running one way runtime status check now");
            // The derived controls and the one-way runtime status are refreshed whether the loop
            // finished or rolled back, so they see the final Active values.
            IEnumerable<OneWayRuntimeItem> oneWayRtUpdate = this.oneWayRuntimeControls.UpdateRuntimeStatus(
                this.tuningControls);

            // Subscribers are notified only when every write succeeded. The event starts with an
            // empty handler, so it stays non-null unless every handler is removed.
            if (success && (this.XtuTuningControlReset != null))
            {
                this.XtuTuningControlReset();
            }

            return success;
        }

        /// <summary>
        /// Tells the system to reboot at runtime
        /// </summary>
        public void Reboot()
        {
            // This hands straight to the system methods layer and neither activates nor discards
            // pending changes.
            systemMethods.Reboot();
        }

        /// <summary>
        /// Proposes a change based on the provided proposal
        /// </summary>
        /// <param name="proposal">Provided proposal</param>
        /// <param name="proposalDelta">(Out) Returns a full list of all the changes between the current proposal and last known proposal</param>
        /// <param name="requiresReboot">(Out) Returns whether the proposal requires a reboot for activaton</param>
        /// <returns>Returns whether the proposal is valid</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Handled by assertion")]
        public bool ProposeChange(IList<TuningProposal> proposal, out IList<TuningProposalResult> proposalDelta, out bool requiresReboot)
        {
            Contract.Assert(proposal != null, "Proposal must not be null");

            // The out values are set first so that a failed validation returns a null delta and
            // false for the reboot flag.
            proposalDelta = null;
            requiresReboot = false;

            Log.LogImportant("Processing Tuning Proposal - {0} Entries", proposal.Count);
            // Every entry is validated before any state changes, so a rejected proposal leaves all
            // Proposed values untouched.
            bool isValid = ValidateProposal(this.tuningControls, proposal);

            if (!isValid)
            {
                Log.LogWarning("Proposal Validation Failed.");
                return false;
            }

            Log.LogInformation("Updating Proposal State");
            foreach (TuningProposal entry in proposal)
            {
                // Validation has already confirmed a match, and Single throws if two base controls
                // share an ID. If the proposal lists a control twice, the later value wins.
                ProposableTuningControl match = this.tuningControls.Single(v => v.ControlId == entry.ControlId);
                match.Proposed = entry.ProposedValue;
            }

            // Run the dependency check against the updated proposal
            IEnumerable<DependencyItem> updatedDependency = this.dependencyResolution.ResolveDependencies(
                this.tuningControls,
                proposal);

            // Update derived controls
            IEnumerable<ProposableTuningControl> derivedDiff = this.derivedControls.UpdateDerivedControls(
                this.tuningControls,
                this.xmpAccess,
                this.platformInfo);

            // Derived results are added to the delta without filtering and keep each entry's own
            // RebootRequired.
            IEnumerable<TuningProposalResult> derivedTuningDiffList = derivedDiff.Select(
                v => new TuningProposalResult
                {
                    ControlId = v.ControlId,
                    ProposedValue = v.Proposed,
                    Enabled = v.Enabled,
                    RebootRequired = v.RebootRequired
                });

            // Update reboot requirement
            requiresReboot = this.tuningControls.Where(t => t.Active != t.Proposed).Contains(v => v.RebootRequired);

            // requiresReboot, set just above, looks at every pending control, not only those in
            // this proposal. The delta lists each base control named in the proposal or reported
            // by dependency resolution, in tuningControls order, followed by the derived entries.
            // Example: the proposal sets 5 and dependencies report 7, so the delta holds 5 and 7
            // with their current Proposed values, then the derived entries.
            proposalDelta = this.tuningControls.Where(t => proposal.Contains(p => p.ControlId == t.ControlId) || updatedDependency.Contains(d => d.ControlId == t.ControlId)).Select(
                            s => new TuningProposalResult
                            {
                                ControlId = s.ControlId,
                                ProposedValue = s.Proposed,
                                Enabled = s.Enabled,
                                RebootRequired = s.RebootRequired
                            }).Concat(derivedTuningDiffList).ToList();

            return true;
        }

        /// <summary>
        /// Runs the final validation checks on the proposed changes
        /// </summary>
        /// <param name="tuningControls">Available controls</param>
        /// <param name="proposal">Proposal</param>
        /// <returns>Returns true if the changes are valid and can be sent down to the driver</returns>
        internal static bool ValidateProposal(IList<ProposableTuningControl> tuningControls, IList<TuningProposal> proposal)
        {
            Contract.Assert(tuningControls != null, "Provided tuning controls must not be null");
            // Counts invalid entries instead of stopping at the first, so every problem in the
            // proposal gets logged.
            uint invalidCounter = 0;

            Log.LogInformation("Validating Proposal");
            foreach (TuningProposal entry in proposal)
            {
                ProposableTuningControl match = tuningControls.FirstOrDefault(v => v.ControlId == entry.ControlId);

                // Checks run in this order: unknown ID, not settable, unsupported value. The
                // continue statements make sure each entry is counted at most once.
                if (match == null)
                {
                    Log.LogWarning("- Control {0} is not defined or is derived", ControlIdHelper.ControlIdToString(entry.ControlId));
                    invalidCounter++;
                    continue;
                }

                if (match.Settable == false)
                {
                    Log.LogWarning("- Control {0} is marked as not settable", ControlIdHelper.ControlIdToString(entry.ControlId));
                    invalidCounter++;
                    continue;
                }

                Contract.Assert(match.SupportedValues != null, "Supported values collection must not be null");
                // The value must appear exactly in SupportedValues. Decimal equality ignores
                // trailing zeros, so 1.0 matches 1.
                if (match.SupportedValues.Contains(entry.ProposedValue) == false)
                {
                    Log.LogWarning("- Value {0} for control {1} is not defined as a supported value", entry.ProposedValue, ControlIdHelper.ControlIdToString(entry.ControlId));
                    invalidCounter++;
                }
            }

            // An empty proposal has no invalid entries and passes.
            return invalidCounter == 0;
        }

        #endregion

        /// <summary>
        /// Builds a temporary one-entry control for ID 109 that proposes RsrDisable and writes it
        /// as a run-time write. The entry is never added to tuningControls, so it does not appear
        /// in AvailableControls.
        /// </summary>
        private void DisableRSR()
        {
            List<ProposableTuningControl> changeRSR = new List<ProposableTuningControl>();

            ProposableTuningControl tuningEntry = new ProposableTuningControl()
            {
                ControlId = 109u,
                Settable = true,
                RebootRequired = false,
                Active = 0,
                Proposed = (decimal)XtuHardwareConstants.RsrDisable,
                Default = 0,
                AtBoot = 0,
                SupportedValues = new List<decimal> { 0, 1 },
                Enabled = false
            };

            changeRSR.Add(tuningEntry);

            // This goes through the ordering layer like a normal activation, and the loop writes
            // whatever sequence that layer returns.
            IEnumerable<ProposableTuningControl> diffRSR = this.activationOrdering.OrderActivation(changeRSR);
            try
            {
                foreach (ProposableTuningControl diffEntry in diffRSR)
                {
                    Log.LogImportant(
                        "- {0} -> {1}",
                        ControlIdHelper.ControlIdToString(diffEntry.ControlId),
                        diffEntry.Proposed);

                    this.tuningAggregator.Write(diffEntry.ControlId, diffEntry.Proposed, false);
                    Thread.Sleep(1);
                }

                Log.LogInformation("Disabled RSR");
            }
            catch (Exception ex)
            {
                // Exceptions raised while enumerating or writing are logged and swallowed, so
                // ActivateChanges goes on to the control 110 write and the proposal writes.
                Log.LogError("exception during Disable RSR");
                Log.LogError(ex);
            }
        }
    }
}
