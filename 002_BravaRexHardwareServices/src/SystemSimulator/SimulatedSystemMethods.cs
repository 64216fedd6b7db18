/*
 * Simulates a system reboot by stopping a local service. Reboot queues the stop on the thread pool
 * and returns at once; the stop waits 3 seconds, then asks the service to stop, logging any
 * failure.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using BravaRex.Common;

namespace BravaRex.HardwareServices.SystemSimulator
{
    public class SimulatedSystemMethods : ISystemMethods
    {
        private const string ServiceIdentifier = "XTU3SERVICE";
        private bool rebooted;
        private object synchLock = new Object();
        public SimulatedSystemMethods()
        {

        }

        public void Reboot()
        {
            lock (synchLock)
            {
                // The flag is checked and set under the lock, so only the first Reboot call
                // schedules a stop; it is never reset, so later calls do nothing.
                if (!rebooted)
                {
                    rebooted = true;
                    ThreadPool.QueueUserWorkItem(x => StopServiceProc());
                }
            }
        }

        private void StopServiceProc()
        {
            try
            {
                Thread.Sleep(3000);
                Log.LogInformation("Simulating System Reboot - Stopping Service");
                using (var serviceControl = new ServiceController(ServiceIdentifier))
                {
                    serviceControl.Stop();
                }
            }
            catch (Exception ex)
            {
                Common.Log.LogError(ex + "Exception caught while simulating system reboot");
            }
        }
        }
}
