// Stand-in for the PCH watchdog service, which drives the chipset's TCO watchdog timer through the
// watchdog kernel driver. No such driver can be had here (WatchdogDriverWrapper is never valid, so the
// initializer does not build this class); the stand-in keeps the timer's state in memory: enabled
// while its driver is valid, and what Start, Stop, Lock and StartAtBoot set is what the getters read.
namespace BravaRex.HardwareServices
{
    using System;

    public class PchWatchdogService : IWatchdogService
    {
        private readonly IDriverWrapper driver;
        private bool running;
        private bool locked;
        private bool postEnabled;
        private TimeSpan timeout;
        private DateTime lastPing;

        public PchWatchdogService(IDriverWrapper driver)
        {
            this.driver = driver;
        }

        public bool IsEnabled
        {
            get { return this.driver != null && this.driver.IsValid; }
        }

        public bool IsRunning
        {
            get { return this.running; }
        }

        public bool IsPostSupportEnabled
        {
            get { return this.postEnabled; }
        }

        public bool Failed
        {
            get { return false; }
        }

        public TimeSpan CurrentCountdownTime
        {
            get { return this.running ? this.timeout - (DateTime.UtcNow - this.lastPing) : TimeSpan.Zero; }
        }

        public TimeSpan MaximumTimeoutPeriod
        {
            get { return TimeSpan.FromSeconds(600); }
        }

        public TimeSpan MinimumTimeoutPeriod
        {
            get { return TimeSpan.FromSeconds(1); }
        }

        public TimeSpan TimeoutResolution
        {
            get { return TimeSpan.FromSeconds(1); }
        }

        public void Clear()
        {
        }

        public void Lock()
        {
            this.locked = true;
        }

        public void Ping()
        {
            this.lastPing = DateTime.UtcNow;
        }

        public void Start(TimeSpan timeout)
        {
            if (this.IsEnabled && !this.locked)
            {
                this.timeout = timeout;
                this.lastPing = DateTime.UtcNow;
                this.running = true;
            }
        }

        public void StartAtBoot(TimeSpan timeout)
        {
            if (this.IsEnabled && !this.locked)
            {
                this.postEnabled = true;
            }
        }

        public void Stop()
        {
            if (!this.locked)
            {
                this.running = false;
            }
        }

        public void Unlock()
        {
            this.locked = false;
        }

        public void Dispose()
        {
            this.Stop();
        }
    }
}
