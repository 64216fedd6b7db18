using BriveriaWin32API;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Windows.Devices.Radios;
using Windows.Devices.WiFiDirect;
using Windows.Foundation;
using Windows.Networking;
using Windows.Networking.Sockets;
using Windows.Security.Credentials;

namespace SelriNia
{
    public class WifiDirectSocketHelper : BaseSocket
    {
        public NETWORKTYPE NetType;

        private object CreateSocketLock = new object();
        private WiFiDirectDevice g_WifiDirectDevice;
        private WiFiDirectAdvertisementPublisher g_AdvertisementPublisher;
        private WiFiDirectConnectionListener g_ConnectionListener;
        private bool g_IsTrustDevice;
        private WiFiDirectConnectionRequest connectionRequest;
        private List<StreamSocketListener> listListener;

        public WifiDirectSocketHelper() : base()
        {

        }

        override public void Start()
        {
            Logger.log_info("Begin - ", GetType().Name, MethodBase.GetCurrentMethod().Name);
            try
            {
                Radio rwifi = GetRadioDevice(RadioKind.WiFi);
                if (rwifi.State != RadioState.On)
                {
                    SetRadioStatus(rwifi, RadioState.On);
                }

                if (g_AdvertisementPublisher != null || g_ConnectionListener != null || g_WifiDirectDevice != null)
                {
                    Stop();
                }

                g_AdvertisementPublisher = new WiFiDirectAdvertisementPublisher();
                g_ConnectionListener = new WiFiDirectConnectionListener();

                g_AdvertisementPublisher.StatusChanged += AdvertisementPublisherStatusChangeEvent;
                g_AdvertisementPublisher.Advertisement.IsAutonomousGroupOwnerEnabled = true;
                if (NetType == NETWORKTYPE.HOTSPOT)
                {
                    g_AdvertisementPublisher.Advertisement.LegacySettings.IsEnabled = true;
                    PasswordCredential credential = new PasswordCredential();
                    byte[] randomBytes = new byte[4];
                    using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                    {
                        rng.GetBytes(randomBytes);
                    }
                    credential.Password = string.Format("{0:X8}", BitConverter.ToInt32(randomBytes, 0) & int.MaxValue);
                    g_AdvertisementPublisher.Advertisement.LegacySettings.Passphrase = credential;
                    g_AdvertisementPublisher.Advertisement.LegacySettings.Ssid = "[OBVEREX]" + Environment.UserName + credential.Password;
                }

                g_ConnectionListener.ConnectionRequested += ListenerConnectionRequestedEvent;
                g_AdvertisementPublisher.Start();
            }
            catch (Exception Ex)
            {
                Logger.log_info(Ex.ToString(), GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
            Logger.log_info("End - ", GetType().Name, MethodBase.GetCurrentMethod().Name);
        }

        override public void Stop()
        {
            if (g_AdvertisementPublisher != null)
            {
                g_AdvertisementPublisher.StatusChanged -= AdvertisementPublisherStatusChangeEvent;
                if (g_AdvertisementPublisher.Status == WiFiDirectAdvertisementPublisherStatus.Started)
                    g_AdvertisementPublisher.Stop();
            }
            g_AdvertisementPublisher = null;

            if (g_ConnectionListener != null)
                g_ConnectionListener.ConnectionRequested -= ListenerConnectionRequestedEvent;
            g_ConnectionListener = null;

            StopListener();

            if (g_WifiDirectDevice != null)
            {
                g_WifiDirectDevice.ConnectionStatusChanged -= WfdDevice_ConnectionStatusChanged;
                g_WifiDirectDevice.Dispose();
            }
            g_WifiDirectDevice = null;

            if (connectionRequest != null)
                connectionRequest.Dispose();
            connectionRequest = null;
        }

        private string CaptureMacAddress(string id)
        {
            int s = id.IndexOf("#") + 1;
            int e = id.IndexOf("_");
            if ((s != -1 && e != -1) && s < e)
            {
                return id.Substring(s, e - s);
            }
            return string.Empty;
        }

        private void AdvertisementPublisherStatusChangeEvent(WiFiDirectAdvertisementPublisher sender, WiFiDirectAdvertisementPublisherStatusChangedEventArgs args)
        {
            NotifiyEvent(ConnectStatus.AdvertisementPublisherStatusChange, args);
        }

        private void ListenerConnectionRequestedEvent(WiFiDirectConnectionListener sender, WiFiDirectConnectionRequestedEventArgs args)
        {
            connectionRequest = args.GetConnectionRequest();
            if (connectionRequest != null)
            {
                RemoteDeviceName = connectionRequest.DeviceInformation.Name;
                RemoteDeviceMacAddress = CaptureMacAddress(connectionRequest.DeviceInformation.Id);
            }
            NotifiyEvent(ConnectStatus.ComfirmConnectionRequested, connectionRequest);
        }

        override public void SetConnectionRequest(int RequestResult)
        {
            if (connectionRequest != null && RequestResult > 0)
            {
                g_WifiDirectDevice = WifiDirectDeviceFromIdAsync(connectionRequest.DeviceInformation.Id);
                IReadOnlyList<EndpointPair> endpointpair = null;
                if (g_WifiDirectDevice != null)
                {
                    g_WifiDirectDevice.ConnectionStatusChanged += WfdDevice_ConnectionStatusChanged;
                    endpointpair = g_WifiDirectDevice.GetConnectionEndpointPairs();

                    if (endpointpair.Count > 0)
                    {
                        foreach (var ep in endpointpair)
                        {
                            Logger.log_info("Local Host Name - " + ep.LocalHostName, GetType().Name, MethodBase.GetCurrentMethod().Name);
                            Logger.log_info("Local Service Name - " + ep.LocalServiceName, GetType().Name, MethodBase.GetCurrentMethod().Name);
                            Logger.log_info("Remote Host Name - " + ep.RemoteHostName, GetType().Name, MethodBase.GetCurrentMethod().Name);
                            Logger.log_info("Remote Service Name - " + ep.RemoteServiceName, GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }

                        StartListener(endpointpair[0].LocalHostName, "5555");
                    }
                }
                NotifiyEvent(ConnectStatus.ConnectionRequestedResult, endpointpair != null);
            }
            else
            {
                if (connectionRequest != null)
                {
                    connectionRequest.Dispose();
                }
                NotifiyEvent(ConnectStatus.ConnectionRequestedResult, false);
            }
        }

        public string CaptureWiFiMacAddress(string id)
        {
            int s = id.IndexOf("#") + 1;
            int e = id.IndexOf("_");
            if ((s != -1 && e != -1) && s < e)
            {
                return id.Substring(s, e - s);
            }
            return string.Empty;
        }

        private void WfdDevice_ConnectionStatusChanged(WiFiDirectDevice sender, object args)
        {
            NotifiyEvent(ConnectStatus.ConnectedStatusChange, sender);
        }

        private WiFiDirectDevice WifiDirectDeviceFromIdAsync(string Id)
        {
            WiFiDirectDevice wifiDirectDevice = null;
            System.Threading.Tasks.TaskCompletionSource<WiFiDirectDevice> taskWiFiDirectDevice = new System.Threading.Tasks.TaskCompletionSource<WiFiDirectDevice>();
            WiFiDirectConnectionParameters wcp = new WiFiDirectConnectionParameters();
            wcp.GroupOwnerIntent = Convert.ToInt16(15);
            WiFiDirectDevice.FromIdAsync(Id, wcp).Completed = (IAsyncOperation<WiFiDirectDevice> asyncInfo, AsyncStatus asyncStatus) =>
            {
                try
                {
                    if (AsyncStatus.Completed == asyncStatus)
                    {
                        wifiDirectDevice = asyncInfo.GetResults();
                    }
                }
                catch (Exception)
                {
                }
                finally {
                    taskWiFiDirectDevice.SetResult(wifiDirectDevice);
                }
            };
            return taskWiFiDirectDevice.Task.Result;
        }

        public bool StartListener(HostName hostName, string port)
        {
            bool bRetVal = false;
            try
            {
                listListener = new List<StreamSocketListener>();
                StreamSocketListener listener = new StreamSocketListener();
                listener.ConnectionReceived += listener_ConnectionReceived;
                listener.BindEndpointAsync(hostName, port).Completed = (Windows.Foundation.IAsyncAction asyncInfo, Windows.Foundation.AsyncStatus asyncStatus) => {
                    NotifiyEvent(ConnectStatus.ListenerClientConnecting, asyncStatus);
                };
                listListener.Add(listener);
                bRetVal = true;
            }
            catch (Exception)
            {
                bRetVal = false;
            }
            return bRetVal;
        }

        public void StopListener()
        {
            if (listListener != null)
            {
                for (int i = 0; i < listListener.Count; i++)
                {
                    listListener[i].Dispose();
                }
            }
            listListener = null;
            NotifiyEvent(ConnectStatus.StopAdvertisementPublisher, null);
        }

        private void listener_ConnectionReceived(StreamSocketListener sender, StreamSocketListenerConnectionReceivedEventArgs args)
        {
            NotifiyEvent(ConnectStatus.ConnectedClient, args.Socket);
            StopListener();
        }

        private void BindEndpointCompleted(Windows.Foundation.IAsyncAction asyncInfo, Windows.Foundation.AsyncStatus asyncStatus)
        {
            NotifiyEvent(ConnectStatus.ListenerClientConnecting, asyncStatus);
        }
    }
}
