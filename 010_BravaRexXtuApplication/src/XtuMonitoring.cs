/*
 * Gathers readings from the resolved hardware monitor services into one shared table of current
 * values, which a background thread refreshes about once a second. Initialize collects the
 * services and their monitor descriptions. Start launches each service and then the polling
 * thread. Stop signals the thread through an event, waits for it to end and then halts the
 * services. Readings are keyed by monitor id, and readings for a fixed set of frequency ids are
 * multiplied by a reference clock. Suspend and resume notifications stop and restart polling
 * without raising XtuMonitorReset.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using BravaRex.Common;
using BravaRex.Common.Privileges;
using BravaRex.HardwareAccessInterfaces;
using Unity;

namespace BravaRex.XtuApplication
{
    public class XtuMonitoring : IMonitoring, IDisposable
    {

        // ----------------------------------
        // Constructor and Destructor


        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Handled by assert of serviceStateNotifier != null")]
        public XtuMonitoring(IServiceStateNotification serviceStateNotifier, ITuning tuning)
        {
            // Both dependencies are required: the notifier is used at once to hook suspend and
            // resume, and tuning supplies the fallback reference clock.
            Contract.Assert(serviceStateNotifier != null, "serviceStateNotifier must not be null");
            Contract.Assert(tuning != null, "tuning must not be null");

            this.serviceStateNotifier = serviceStateNotifier;
            this.tuning = tuning;

            // Suspend or resume can arrive before Initialize or Start; both handlers check state
            // first and do nothing if monitoring was not running.
            this.serviceStateNotifier.OnSystemEnteringSuspend += OnSystemEnteringSuspend;
            this.serviceStateNotifier.OnSystemResumingFromSuspend += OnSystemResumingFromSuspend;
        }

        ~XtuMonitoring()
        {
            // Runs only when Dispose was never called; with false it skips Stop and the event
            // close and just marks the object disposed.
            Dispose(false);
        }

        // ------------------------------------
        // IMonitoring implementation


        public event Action XtuMonitorReset;

        public IEnumerable<HardwareMonitorData> AvailableControls
        {
            get
            {
                // Returns the live aggregated list rather than a copy, so callers also see entries
                // appended by later Initialize calls.
                return monitorList;
            }
        }

        public Dictionary<uint, decimal> CurrentValues
        {
            get
            {
                // curValues itself is the lock shared with the polling thread's writes; the copy
                // lets callers enumerate without holding that lock.
                lock (curValues)
                {
                    return new Dictionary<uint, decimal>(curValues);
                }
            }
        }

        public bool IsRunning
        {
            get
            {
                bool isRunning;
                lock (synchLock)
                {
                    // A non-null thread is the only marker of running state; Start sets it and
                    // Stop clears it under this same lock.
                    isRunning = runThread != null;
                }
                return isRunning;
            }
        }

        private decimal ReferenceClockFrequency
        {
            get
            {
                ProposableTuningControl reference;
                // SingleOrDefault throws if more than one tuning control has id 1; with none, the
                // fixed 100 below applies.
                reference = this.tuning.AvailableControls.SingleOrDefault(v => v.ControlId == 0x01);

                if (null != reference)
                {
                    return reference.Active;
                }
                else
                {
                    return 100.0M;
                }
            }
        }

        // ------------------------------------
        // Public facing methods


        [InjectionMethod]
        public void Initialize()
        {
            IList<IHardwareMonitorAccess> hardwareMonitors = new List<IHardwareMonitorAccess>();

            try
            {
                var reqPermissions = new string[] { "SeSystemEnvironmentPrivilege" };
                // The privilege is held only while the services are resolved; leaving the using
                // block disposes priv and ends the elevation.
                using (var priv = IoC.Resolve<IPrivilege>().Elevate(reqPermissions))
                {
                    hardwareMonitors = IoC.TryResolveAll<IHardwareMonitorAccess>().ToList();
                }
            }
            catch (Exception e)
            {
                // On failure the empty list built above is kept, so initialization still runs with
                // no monitors and polling later finds nothing to read.
                Log.LogError(e + "Exception resolving IHardwareMonitorAccess");
            }

            Initialize(hardwareMonitors);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Initialize(IEnumerable<IHardwareMonitorAccess> hardwareMonitors)
        {
            Contract.Assert(hardwareMonitors != null, "hardwareMonitors must not be null");
            Log.LogImportant("Initializing all monitors");

            // A private copy is kept, so later changes to the caller's sequence do not affect
            // polling.
            this.hardwareAccessMonitors = hardwareMonitors.ToList();

            foreach (IHardwareMonitorAccess curMonitor in this.hardwareAccessMonitors)
            {
                Contract.Assert(curMonitor.AvailableMonitors != null, "Available monitors collection must not be null");
                Log.LogInformation("Aggregating monitors from {0} hardware monitor service", curMonitor);

                // Each call appends, so calling Initialize twice repeats descriptions, and each
                // repeated id is then read again on every pass.
                this.monitorList.AddRange(curMonitor.AvailableMonitors);
            }

            Contract.Assert(this.hardwareAccessMonitors != null, "Hardware monitor access enumeration must not be null");
            Log.LogInformation("Monitor aggregation initialization completed");
        }

        public void Start()
        {
            try
            {
                lock (synchLock)
                {
                    // Start does nothing if monitoring is already running. Initialize must have
                    // run first; otherwise hardwareAccessMonitors is null, the loop throws, and
                    // the catch below only logs it.
                    if (runThread == null)
                    {
                        // The reset clears any leftover signal, so the new thread's first wait
                        // times out and polls instead of exiting at once.
                        Log.LogImportant("XtuMonitoring -> Starting Monitoring");

                        // Start the runnable thread for monitoring
                        monitorRunEvent.Reset();

                        // Now start all underlying hardware monitoring access
                        Log.LogImportant("XtuMonitoring -> Starting monitoring access devices");
                        foreach (IHardwareMonitorAccess curMonitor in hardwareAccessMonitors)
                        {
                            curMonitor.StartMonitors();
                        }

                        Log.LogInformation("XtuMonitoring -> Starting monitoring thread");
                        runThread = new Thread(Run);
                        runThread.Start();

                        // During a suspend-driven restart the suspended flag is still true, so
                        // listeners are told of a reset only on explicit starts.
                        if (this.XtuMonitorReset != null && !suspended)
                        {
                            XtuMonitorReset();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.LogError(e + "Failed to start monitoring.");
            }
        }

        public void Stop()
        {
            try
            {
                lock (synchLock)
                {
                    if (runThread != null)
                    {
                        Log.LogImportant("XtuMonitoring -> Stopping Monitoring");

                        // Stop the thread that has been running monitiring and cleanly shut it down
                        monitorRunEvent.Set();
                        Log.LogInformation("XtuMonitoring -> Waiting for monitoring thread to stop");
                        // Join blocks until Run finishes its current pass, which can take up to
                        // one wait plus one full read. The lock is held meanwhile, so Start,
                        // IsRunning and the suspend handlers wait as well.
                        runThread.Join();
                        runThread = null;
                        Log.LogInformation("XtuMonitoring -> Monitoring thread closed");

                        Log.LogInformation("XtuMonitoring -> Stopping monitoring access devices");
                        foreach (IHardwareMonitorAccess curMonitor in this.hardwareAccessMonitors)
                        {
                            // Services are stopped only after the thread has exited, so no read is
                            // issued to a stopped service.
                            curMonitor.StopMonitors();
                        }

                        if (this.XtuMonitorReset != null && !suspended)
                        {
                            XtuMonitorReset();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.LogError(e + "Failed to stop monitoring.");
            }
        }


        // --------------------------------
        // Private implementation

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose too all our resources
                    Stop();
                    monitorRunEvent.Close();
                }

                // Nothing special to do in native release

                disposed = true;
            }
        }

        private void OnSystemEnteringSuspend(object sender, EventArgs args)
        {
            lock (synchLock)
            {
                if (IsRunning)
                {
                    Log.LogImportant("XtuMonitoring -> Received Suspend Notification, Stopping Monitoring");
                    // suspended is set before Stop so that Stop skips XtuMonitorReset; the lock is
                    // reentrant, so the nested locks in IsRunning and Stop do not block.
                    suspended = true;
                    Stop();
                }
            }
        }

        private void OnSystemResumingFromSuspend(object sender, EventArgs args)
        {
            lock (synchLock)
            {
                if (suspended)
                {
                    Log.LogImportant("XtuMonitoring -> Received Resume Notification, Restarting Monitoring");
                    Start();
                    // The flag is cleared only after Start, so the restart also skips
                    // XtuMonitorReset. If monitoring was not running when suspend arrived,
                    // suspended stays false and this handler does nothing.
                    suspended = false;
                }
            }
        }

        private void Run()
        {
            // WaitOne(1000) returns false on each one-second timeout, which runs one pass. It
            // returns true once Stop sets the event, which ends the loop, and the AutoResetEvent
            // clears itself on that release.
            Log.LogImportant("Monitoring thread running");

            // Wait for signal to close
            while (!monitorRunEvent.WaitOne(1000))
            {
                foreach (HardwareMonitorData curMonitor in this.monitorList)
                {
                    try
                    {
                        foreach (IHardwareMonitorAccess curHardwareMonitor in this.hardwareAccessMonitors)
                        {
                            // A value is read from every service that lists the id and reports
                            // ready; if several do, the last one read in the pass is kept.
                            if (curHardwareMonitor.AvailableMonitors.Select(v => v.MonitorId).ToList().Contains(curMonitor.MonitorId)
                                 && curHardwareMonitor.MonitorsReady)
                            {
                                decimal curMonitorValue = GetValue(curMonitor.MonitorId, curHardwareMonitor);

                                // Frequency monitors must be converted with our reference clock frequency
                                if (curMonitor.MonitorId == 6u
                                                            || curMonitor.MonitorId == 27u
                                                            || curMonitor.MonitorId == 17u
                                                            || curMonitor.MonitorId == 20u
                                                            || curMonitor.MonitorId == 21u)
                                {
                                    decimal referenceClockFrequency = this.ReferenceClockFrequency;

                                    // TryGetValue sets the variable to 0 when id 15 has no
                                    // reading, so the fallback branch calls the property again.
                                    // Example: a reading of 36 with no id 15 value and no tuning
                                    // control 1 gives 36 × 100 = 3600; with id 15 at 99.8 it gives
                                    // 3592.8. The id 15 value comes from this pass or the previous
                                    // one, depending on where id 15 sits in monitorList.
                                    if (!this.curValues.TryGetValue(15u, out referenceClockFrequency))
                                    {
                                        curMonitorValue = curMonitorValue * this.ReferenceClockFrequency;
                                    }
                                    else
                                    {
                                        curMonitorValue = curMonitorValue * referenceClockFrequency;
                                    }
                                }

                                lock (curValues)
                                {
                                    curValues[curMonitor.MonitorId] = curMonitorValue;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // The try wraps the whole service loop, so a failure is logged and the
                        // remaining services for this monitor id are skipped until the next pass.
                        Log.LogError("Failed to get the current value of monitor id = {0}", curMonitor.MonitorId);
                        Log.LogError(e.ToString());
                    }
                }
            }

            Log.LogImportant("Monitoring thread stopped");
        }

        private decimal GetValue(uint id, IHardwareMonitorAccess curAccess)
        {
            // The zero start value is always replaced by the service's result; any exception from
            // the service propagates to the catch in Run.
            decimal monitor = new decimal(0);
            monitor = curAccess.GetMonitorCurrentValue(id);

            return monitor;
        }

        #region Private Members
        /// <summary>
        /// Set by Stop to end the polling thread; Start resets it before launching a new thread.
        /// </summary>
        private AutoResetEvent monitorRunEvent = new AutoResetEvent(false);
        private Thread runThread;
        private List<HardwareMonitorData> monitorList = new List<HardwareMonitorData>();
        private IEnumerable<IHardwareMonitorAccess> hardwareAccessMonitors;
        /// <summary>
        /// Latest value per monitor id, written by the polling thread and also used as its own lock
        /// object.
        /// </summary>
        private Dictionary<uint, decimal> curValues = new Dictionary<uint, decimal>();
        /// <summary>
        /// Guards runThread and the start and stop sequences.
        /// </summary>
        private object synchLock = new object();
        private IServiceStateNotification serviceStateNotifier;
        private ITuning tuning;
        /// <summary>
        /// True from a suspend that stopped running monitoring until the matching resume has
        /// restarted it.
        /// </summary>
        private bool suspended;
        private bool disposed;
        #endregion
    }
}
