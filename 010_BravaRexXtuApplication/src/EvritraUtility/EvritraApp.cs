using BravaRex.Common;
using BravaRex.HardwareAccess;
using Unity;
using System;
using System.Linq;
using System.Collections.Generic;

namespace BravaRex.XtuApplication.EvritraUtility
{
    /// <summary>
    /// See IEvritraApp for interface details
    /// </summary>
    public class EvritraApp : IEvritraApp
    {
        /// <summary>
        /// Serializes the two OC handlers, which each hold it while proposing and activating tuning
        /// changes.
        /// </summary>
        private readonly object         synchLock = new object();
        private readonly ITuning        tuningSystem;
        private readonly IMonitoring     monitoringSystem;
        private readonly IEvritraProfiles profiles;
        private readonly IOcButton       buttonInput;
        private readonly IEvritraControl  evritraControl;
        private readonly IServiceStateNotification stateNotification;
        private readonly IWatchdogAccess watchdogAccess;
        /// <summary>
        /// Stays -1 until Initialize passes validation, then holds 1..MaximumProfileLevel. The
        /// resume handler tests &gt; 0 to tell whether initialization finished.
        /// </summary>
        private int      selectedProfileLevel = -1;

        /// <summary>
        /// Starts as a no-op delegate, so it can be invoked without a null check. Subscribers are
        /// combined onto it and can never remove the no-op itself.
        /// </summary>
        Action  ocStateHandler = () => {};

        /// <summary>
        /// Initialize a <see cref="EvritraApp"/> instance
        /// </summary>
        public EvritraApp(ITuning tuningSystem, IMonitoring monitoringSystem, IEvritraProfiles evritraProfiles, 
            IOcButton buttonInput, IEvritraControl evritraControl, IServiceStateNotification stateNotification,
            IWatchdogAccess watchdogAccess)
        {
            Contract.Assert(tuningSystem != null, "tuningSystem must not be null");
            Contract.Assert(monitoringSystem != null, "monitoringSystem must not be null");
            Contract.Assert(evritraProfiles != null, "evritraProfiles must not be null");
            Contract.Assert(buttonInput != null, "buttonInput must not be null");
            Contract.Assert(evritraControl != null, "evritraControl must not be null");
            Contract.Assert(stateNotification != null, "stateNotification must not be null");
            Contract.Assert(watchdogAccess != null, "watchdogAccess must not be null");

            this.tuningSystem = tuningSystem;
            this.monitoringSystem = monitoringSystem;
            profiles = evritraProfiles;
            this.buttonInput = buttonInput;
            this.evritraControl = evritraControl;
            this.stateNotification = stateNotification;
            this.watchdogAccess = watchdogAccess;
        }

        /// <summary>
        /// Indicates that the OC state has changed
        /// </summary>
        public event Action OcStateChanged
        {
            // Lock-free add: the combine is retried until no other thread has swapped the delegate
            // between the read and the CompareExchange.
            add
            {
                Action      inEvent;
                Action      thisEvent = ocStateHandler;

                do
                {
                    inEvent = thisEvent;

                    Action      eventToCompare = (Action)Delegate.Combine(inEvent, value);
                    thisEvent = System.Threading.Interlocked.CompareExchange(ref ocStateHandler, eventToCompare, inEvent);
                }
                while (thisEvent != inEvent);
            }

            // Same compare-and-swap loop as add. Removing a handler that is not present leaves the
            // delegate unchanged.
            remove
            {
                Action      inEvent;
                Action      thisEvent = ocStateHandler;

                do
                {
                    inEvent = thisEvent;

                    Action      eventToCompare = (Action)Delegate.Remove(inEvent, value);
                    thisEvent = System.Threading.Interlocked.CompareExchange(ref ocStateHandler, eventToCompare, inEvent);
                }
                while (thisEvent != inEvent);
            }
        }

        /// <summary>
        /// True if the LOKOC feature is supported, false otherwise
        /// </summary>
        public bool EvritraUtilitySupported
        {
            get;
            private set;
        }

        /// <summary>
        /// True if the unified OC setting is enabled, false otherwise.
        /// </summary>
        public bool OverclockingEnabled
        {
            get;
            private set;
        }

        /// <summary>
        /// The maximum profile level that will be supported by the platform
        /// </summary>
        public int MaximumProfileLevel
        {
            get;
            private set;
        }

        /// <summary>
        /// True if the watchdog reports a failed OC change, false otherwise.
        /// </summary>
        public bool WatchdogRecovery
        {
            get
            {
                return watchdogAccess.Failed;
            }
        }

        /// <summary>
        /// The current CPU frequency in MHz
        /// </summary>
        public decimal CpuFrequency
        {
            get
            {
                decimal     currentFrequency = new decimal(0);

                // Reads control id 5 from the monitoring snapshot. Returns 0 when no value is
                // present, for example before monitoring has started.
                if (monitoringSystem.CurrentValues.TryGetValue(5u, out currentFrequency))
                {
                    return currentFrequency;
                }

                return new decimal(0);
            }
        }

        /// <summary>
        /// The current OC profile level
        /// </summary>
        public int OcProfileLevel
        {
            get
            {
                return selectedProfileLevel;
            }

            set
            {
                // The setter returns at once and the change runs on a thread pool thread. The
                // getter may still return the old level right after a set, and an out-of-range
                // value fails the assert on that thread, not at the caller.
                System.Threading.ThreadPool.QueueUserWorkItem((object ctx) => OnOcProfileLevelChanged(value));
            }
        }

        /// <summary>
        /// Initialize our state / interfaces etc
        /// </summary>
        [InjectionMethod]
        public void Initialize()
        {
            // Initialize our state variables
            this.EvritraUtilitySupported = evritraControl.ControlSupported;
            // Each early return below leaves the power events, button monitoring and system
            // monitoring unregistered or not started.
            if (this.EvritraUtilitySupported)
            {
                Log.LogInformation("Initializing LOKOC logic");

                // Confirm we have at least one valid profile level and identify max profile
                if ((profiles.ProfileLevelsSupported <= 0) || (evritraControl.MaximumAllowedProfile <= 0))
                {
                    Log.LogInformation("Zero valid profile levels loaded - disabling tool support");
                    this.EvritraUtilitySupported = false;
                    return;
                }

                // For example, 5 profiles loaded but a firmware limit of 3 gives 3.
                this.MaximumProfileLevel = Math.Min(profiles.ProfileLevelsSupported, evritraControl.MaximumAllowedProfile);

                // Only profile levels 2 and above are validated
                for (int profile = 2; profile <= this.MaximumProfileLevel; profile++)
                {
                    if (ValidateProfileLevel(profile) == false)
                    {
                        Log.LogError("Profile level {0} appears to make invalid changes or changes that require "
                            + "a reboot on the current platform. Support for the evritra utility will be disabled.", profile);
                        this.EvritraUtilitySupported = false;
                        return;
                    }
                }

                // Register for power state events
                stateNotification.OnServicePreShutDown += OnServicePreShutdown;
                stateNotification.OnSystemResumingFromSuspend += OnSystemResumingFromSuspend;

                // Force OC profile 1 on start, then evaluate the physical toggle switch
                selectedProfileLevel = 1;
                // With selectedProfileLevel at 1, the direct call below reverts to defaults and
                // applies level 1 whether the switch is on or off.
                this.buttonInput.StartMonitoring();
                this.buttonInput.OcEnabledChanged += OnOcEnabledChanged;
                OnOcEnabledChanged(this.buttonInput.OcEnabled);

                // Start monitoring the system values
                this.monitoringSystem.Start();
            }
        }

        /// <summary>
        /// Handler for the system resuming from suspend event
        /// </summary>
        private void OnSystemResumingFromSuspend(object sender, EventArgs args)
        {
            if (EvritraUtilitySupported)
            {
                // Skips resume handling unless Initialize reached the point where the level was
                // set to 1.
                if (this.selectedProfileLevel > 0)
                {
                    Log.LogInformation("OnSystemResumingFromSuspend -> Restoring lighting");
                    this.buttonInput.EvaluateButtonState();

                    // Default to NO-OC if OC is locked
                    uint    lightingColor = profiles.GetProfileColor(1);

                    // If OC is enabled set lighting based on the user selected profile level
                    if (OverclockingEnabled)
                    {
                        // The light shows the chosen level only while OC is enabled. Otherwise it
                        // keeps the level 1 color.
                        lightingColor = profiles.GetProfileColor(this.selectedProfileLevel);
                    }

                    evritraControl.SetLightingColor(lightingColor);
                }
            }
        }

        /// <summary>
        /// Handler for the service pre-shutdown event
        /// </summary>
        private void OnServicePreShutdown(object sender, EventArgs args)
        {
            if (EvritraUtilitySupported)
            {
                Log.LogInformation("OnServicePreShutdown -> Reverting system to defaults");

                // Force a change back to the default
                RevertToSystemDefaults();
                // Leaves the platform at defaults plus level 1. selectedProfileLevel and
                // OverclockingEnabled keep their values.
                ApplyOcProfileLevel(1);
            }
        }

        /// <summary>
        /// Handler for the profile changed event
        /// </summary>
        private void OnOcProfileLevelChanged(int newLevel)
        {
            // Runs on the thread pool thread queued by the OcProfileLevel setter.
            Contract.Assert((newLevel > 0) && (newLevel <= this.MaximumProfileLevel), "newLevel must be >0 and <= Max profile level");

            // Note that while multiple evritra events can fire at about the same time we need to serialize our processing
            lock (synchLock)
            {
                Log.LogInformation("OnOcProfileLevelChanged -> To Level {0}", newLevel);

                // Always cache the new value
                selectedProfileLevel = newLevel;

                // While OC is disabled only the cached level changes. OnOcEnabledChanged applies
                // it when the switch turns on.
                if (OverclockingEnabled)
                {
                    if (this.selectedProfileLevel > 1)
                    {
                        ApplyOcProfileLevel(this.selectedProfileLevel);
                    }
                    else
                    {
                        // Level 1 means no OC: every eligible control goes back to its default
                        // first, then the level 1 profile is applied on top.
                        RevertToSystemDefaults();
                        ApplyOcProfileLevel(1);
                    }
                }
            }

            // Raised outside the lock so subscribers do not run while it is held. It fires even
            // when OC is disabled and nothing was applied.
            ocStateHandler();
        }

        /// <summary>
        /// Handler for the OC / enabled state change events
        /// </summary>
        /// <param name="newState">
        /// The latest OC enabled state, true -> Enabled, false -> Disabled
        /// </param>
        private void OnOcEnabledChanged(bool newState)
        {
            // Note that while multiple evritra events can fire at about the same time we need to serialize our processing
            lock (synchLock)
            {
                Log.LogInformation("OnOcEnabledChanged -> To State {0}", newState);

                if (newState)
                {
                    // If we just switched over to OC from NO OC we want to go back to the last selected OC state
                    if (this.selectedProfileLevel == 1)
                    {
                        RevertToSystemDefaults();
                        ApplyOcProfileLevel(1);
                    }
                    else
                    {
                        ApplyOcProfileLevel(selectedProfileLevel);
                    }
                }
                else
                {
                    // The unified OC setting has been disabled - we need to revert back to system defaults
                    RevertToSystemDefaults();
                    ApplyOcProfileLevel(1);
                }

                // Set only after the change has been applied. The selected level is kept when
                // turning off, so switching back on restores it.
                OverclockingEnabled = newState;
            }

            ocStateHandler();
        }

        /// <summary>
        /// Determine whether this profile level is valid for the platform
        /// </summary>
        private bool ValidateProfileLevel(int profileLevel)
        {
            var         profile = profiles.GetProfile(profileLevel);
            Contract.Assert(profile != null, "profile must not be null");

            // Dry run that proposes the profile but never activates it. Fails on a rejected
            // proposal, a required reboot or any exception.
            try
            {
                System.Collections.Generic.IList<TuningProposalResult>       results = null;
                bool            rebootRequired = false;

                // Discard any pending changes
                tuningSystem.DiscardChanges(out results);

                // Attempt to propose the profile
                bool            basicProposalResult = tuningSystem.ProposeChange(profile.ToList(), out results, out rebootRequired);

                if (basicProposalResult == false)
                {
                    Log.LogError("Attempt to propose profile level {0} failed.", profileLevel);
                    tuningSystem.DiscardChanges(out results);
                    return false;
                }
                else if (rebootRequired)
                {
                    Log.LogError("Proposed profile level {0} appears to require a reboot on this platform / configuration.", profileLevel);
                    tuningSystem.DiscardChanges(out results);
                    return false;
                }

                // Discard the active proposed profile - This will restore the original system changes
                tuningSystem.DiscardChanges(out results);

                return true;
            }
            catch (Exception ex)
            {
                Log.LogError(ex.ToString() + "Exceptiong caught attempting to validate the specified profile level");
                return false;
            }
        }

        /// <summary>
        /// Apply an OC profile
        /// </summary>
        private void ApplyOcProfileLevel(int profileLevel)
        {
            Log.LogInformation("Activating Evritra OC profile level {0}", profileLevel);

            var profileChanges = profiles.GetProfile(profileLevel);

            // Failures are logged inside and not reported back, so the LED below follows the
            // requested level regardless.
            MakeRealTimeProfileChange(profileChanges);

            // Change the LED color
            evritraControl.SetLightingColor(this.profiles.GetProfileColor(profileLevel));
        }

        /// <summary>
        /// Build a list of change deltas between that system's current configuration, and its default configuration
        /// Apply those deltas.
        /// </summary>
        private void RevertToSystemDefaults()
        {
            Log.LogInformation("Returning to system default settings");

            // Revert all settings to the system default
            var         systemDefaultSettings = from v in tuningSystem.AvailableControls
                        where v.Settable && (v.Enabled == true) && (v.RebootRequired == false) && (v.Active != v.Default)
                        select new TuningProposal() { ControlId = v.ControlId, ProposedValue = v.Default };

            // Only revert when there are changes to make
            if (systemDefaultSettings.Any())
            {
                // The query is deferred, so AvailableControls is read again each time the sequence
                // is enumerated, including inside MakeRealTimeProfileChange.
                MakeRealTimeProfileChange(systemDefaultSettings);
            }

            // Change the LED color
            evritraControl.SetLightingColor(this.profiles.GetProfileColor(1));
        }

        /// <summary>
        /// Apply an OC profile through the tuning system
        /// </summary>
        private void MakeRealTimeProfileChange(IEnumerable<TuningProposal> profile)
        {
            Contract.Assert(profile != null, "profile must be non-null and non-empty");

            // An empty profile returns before anything is discarded, proposed or activated.
            if (!profile.Any())
            {
                return;
            }

            // Errors are logged and swallowed, so the caller gets no result. Each failure path
            // discards the pending proposal so none is left for the next call.
            try
            {
                System.Collections.Generic.IList<TuningProposalResult>       results = null;
                bool            rebootRequired = false;

                // Clean start
                tuningSystem.DiscardChanges(out results);

                bool        basicProposalResult = tuningSystem.ProposeChange(profile.ToList(), out results, out rebootRequired);
                if (basicProposalResult == false)
                {
                    Log.LogError("Failed to propose the specified profile");
                    tuningSystem.DiscardChanges(out results);
                    return;
                }
                else if (rebootRequired)
                {
                    Log.LogError("Attempting to make the specified profile transition generated a reboot required " +
                        "change. This is unexpected.");
                    tuningSystem.DiscardChanges(out results);
                    return;
                }

                // Activate to trigger an OC
                bool        activationResult = tuningSystem.ActivateChanges(false, XtuHardwareConstants.XtuTuningDelay);
                if (activationResult == false)
                {
                    Log.LogError("Failed to activate the specified profile");
                    tuningSystem.DiscardChanges(out results);
                    return;
                }

                Log.LogInformation("Completed profile activation");
            }
            catch (Exception ex)
            {
                Log.LogError(ex.ToString() + "Exception caught during attempt to activate the specified profile");
            }
        }
    }
}
