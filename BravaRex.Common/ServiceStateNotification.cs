namespace BravaRex.Common
{
    using System;

    /// <summary>
    /// Service and system state changes that the tuning stack reacts to.
    /// </summary>
    public interface IServiceStateNotification
    {
        event EventHandler OnServiceShutDown;

        event EventHandler OnServicePreShutDown;

        event EventHandler OnSystemEnteringSuspend;

        event EventHandler OnSystemResumingFromSuspend;
    }

    /// <summary>
    /// The notification the bootstrapper registers; the host raises its events.
    /// </summary>
    public class ServiceStateNotification : IServiceStateNotification
    {
        public event EventHandler OnServiceShutDown;

        public event EventHandler OnServicePreShutDown;

        public event EventHandler OnSystemEnteringSuspend;

        public event EventHandler OnSystemResumingFromSuspend;

        public void RaiseServicePreShutDown()
        {
            this.OnServicePreShutDown?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseServiceShutDown()
        {
            this.OnServiceShutDown?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseSystemEnteringSuspend()
        {
            this.OnSystemEnteringSuspend?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseSystemResumingFromSuspend()
        {
            this.OnSystemResumingFromSuspend?.Invoke(this, EventArgs.Empty);
        }
    }
}
