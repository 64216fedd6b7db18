/*
 * Base class for connection helpers. It exposes the remote device's name and address and lets
 * subclasses raise connection-status events. It also wraps two Windows radio calls so they run
 * synchronously. Subclasses implement Start, Stop and SetConnectionRequest. Each radio helper
 * blocks the calling thread until the asynchronous operation's Completed callback delivers a
 * result.
 */
using System;
using System.Threading.Tasks;

using Windows.Devices.Radios;

namespace SelriNia
{
    public abstract class BaseSocket
    {
        public string RemoteDeviceName
        {
            get; protected set;
        }
        public string RemoteDeviceMacAddress
        {
            get; protected set;
        }

        public event ConnecteionStatusDelegate ConnectionStatusEvent;

        public abstract void Start();
        public abstract void Stop();

        public abstract void SetConnectionRequest(int RequestResult);

        /// <summary>
        /// Raises ConnectionStatusEvent only when a handler is subscribed; with none, the
        /// notification is silently dropped.
        /// </summary>
        protected void NotifiyEvent(ConnectStatus status, object argument)
        {
            if (ConnectionStatusEvent != null)
                ConnectionStatusEvent(status, argument);
        }

        protected Radio GetRadioDevice(RadioKind kind)
        {
            // The TaskCompletionSource bridges the WinRT Completed callback to a blocking wait:
            // the callback sets the result, and Task.Result below waits for it.
            var taskResult = new TaskCompletionSource<Radio>();

            Radio.GetRadiosAsync().Completed = (asyncInfo, asyncStatus) =>
            {
                Radio _radioDevice = null;

                try
                {
                    if (asyncStatus == Windows.Foundation.AsyncStatus.Completed)
                    {
                        var radios = asyncInfo.GetResults();
                        if (radios != null)
                        {
                            for (int i = 0; i < radios.Count; i++)
                            {
                                if (radios[i].Kind == kind)
                                {
                                    _radioDevice = radios[i];
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception) { }
                finally
                {
                    // Set in finally so the waiting caller is always released, with null when
                    // enumeration failed, threw, or found no radio of the requested kind.
                    taskResult.SetResult(_radioDevice);
                }
            };

            return taskResult.Task.Result;
        }
        protected RadioAccessStatus SetRadioStatus(Radio radioDevice, RadioState radioStatus)
        {            
            var taskResult = new TaskCompletionSource<RadioAccessStatus>();
            radioDevice.SetStateAsync(radioStatus).Completed = (asyncInfo, asyncStatus) =>
            {
                // Any status other than Completed, or an exception from GetResults, yields
                // Unspecified rather than reaching the caller.
                RadioAccessStatus _radioStatus = RadioAccessStatus.Unspecified;

                try
                {
                    if (asyncStatus == Windows.Foundation.AsyncStatus.Completed)
                    {
                        _radioStatus = asyncInfo.GetResults();
                    }
                }
                catch (Exception) { }
                finally
                {
                    taskResult.SetResult(_radioStatus); ;
                }
            };

            return taskResult.Task.Result;
        }
    }
}
