namespace BravaRex.HardwareAccess
{
    using System;
    using System.Threading;
    using BravaRex.Common;
    using BravaRex.HardwareServices;

    /// <summary>
    /// The watchdog over the watchdog service. Once armed it is pinged while this process runs, so it
    /// runs out only when a tuning change hangs the system; the BIOS then boots with its defaults and
    /// the watchdog reports Failed.
    /// </summary>
    public class WatchdogAccess : IWatchdogAccess
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);

        private readonly IWatchdogService watchdogService;
        private readonly object synchLock = new object();
        private Timer keepAlive;

        public WatchdogAccess(IWatchdogService watchdogService)
        {
            Contract.Assert(watchdogService != null, "watchdogService must not be null");
            this.watchdogService = watchdogService;
        }

        public bool WatchdogPresent
        {
            get { return this.watchdogService.IsEnabled; }
        }

        public bool Failed
        {
            get { return this.watchdogService.Failed; }
        }

        public bool Running
        {
            get { return this.watchdogService.IsRunning; }
        }

        public void StartWatchdogTimer()
        {
            if (!this.WatchdogPresent)
            {
                return;
            }

            Log.LogImportant("Starting the watchdog timer");
            lock (this.synchLock)
            {
                this.watchdogService.Start(Timeout);
                if (this.keepAlive == null)
                {
                    this.keepAlive = new Timer(state => this.watchdogService.Ping(), null, TimeSpan.FromTicks(Timeout.Ticks / 2), TimeSpan.FromTicks(Timeout.Ticks / 2));
                }
            }
        }
    }
}
