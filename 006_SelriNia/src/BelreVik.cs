using BriveriaWin32API;
using ValraRenXMLHelper;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Windows.Foundation;
using Windows.Networking;

namespace SelriNia
{
    public class BelreVik
    {
        public string DeviceName { get; internal set; }
        public string DeviceMacAddress { get; internal set; }
        public bool IsTrustDevice { get; internal set; }
        public bool IsExistDevice { get; set; }

        private NETWORKTYPE g_NetType;
        private WifiDirectSocketHelper g_WifiDirectSocketHelper;
        private BluetoothSocketHelper g_BluetoothSocketHelper;
        private ConnecteionStatusDelegate g_SocketDispatcherDelegate;
        private ConnecteionStatusDelegate g_WindowDispatcherDelegate;

        public void Start(NETWORKTYPE netType, ConnecteionStatusDelegate ConnectionStatusEvent)
        {
            g_NetType = netType;
            g_WindowDispatcherDelegate = ConnectionStatusEvent;

            if (g_NetType == NETWORKTYPE.BLUETOOTH)
            {
                g_BluetoothSocketHelper = new BluetoothSocketHelper();
                g_BluetoothSocketHelper.ConnectionStatusEvent += BluetoothSocketHelper_ConnectionStatusEvent;
                g_BluetoothSocketHelper.Start();
            }
            else if (g_NetType == NETWORKTYPE.WIFIDIRECT || g_NetType == NETWORKTYPE.HOTSPOT)
            {
                g_WifiDirectSocketHelper = new WifiDirectSocketHelper();
                g_WifiDirectSocketHelper.ConnectionStatusEvent += WifiDirectSocketHelper_ConnectionStatusEvent;
                g_WifiDirectSocketHelper.NetType = g_NetType;
                g_WifiDirectSocketHelper.Start();
            }
        }

        public void Stop()
        {
            if (g_WifiDirectSocketHelper != null)
            {
                g_WifiDirectSocketHelper.Stop();
            }
            g_WifiDirectSocketHelper = null;

            if (g_BluetoothSocketHelper != null)
            {
                g_BluetoothSocketHelper.Stop();
            }
            g_BluetoothSocketHelper = null;

            DeviceName = DeviceMacAddress = null;
            IsTrustDevice = IsExistDevice = false;
        }

        public void SetConnectionRequest(int RequestResult, bool ExistDevice)
        {
            IsTrustDevice = RequestResult == 2;
            IsExistDevice = ExistDevice;

            if (g_WifiDirectSocketHelper != null)
            {
                g_WifiDirectSocketHelper.SetConnectionRequest(RequestResult);
            }

            if (g_BluetoothSocketHelper != null)
            {
                g_BluetoothSocketHelper.SetConnectionRequest(RequestResult);
            }
        }

        private bool FindThisDeviceIsTrustDevice(string MacAddress, string DeviceName)
        {
            Logger.log_info("Begin - ", GetType().Name, MethodBase.GetCurrentMethod().Name);
            bool bRetVal = false;

            TrustDeviceConfigure configure = new TrustDeviceConfigure(XmlHelper.DEFAULT_XML_BASE_PATH, false);
            {
                for (int i = 0; i < configure.Count; i++)
                {
                    configure.SelectedElementIndex = i;
                    if (MacAddress == configure.MacAddress)
                    {
                        if (configure.DeviceName != DeviceName)
                        {
                            configure.DeviceName = DeviceName;
                            configure.SaveConfigureFileWithEncrypt();
                        }
                        bRetVal = true;
                        break;
                    }
                }
            }
            configure = null;
            Logger.log_info("End - bRetVal " + bRetVal.ToString(), GetType().Name, MethodBase.GetCurrentMethod().Name);
            return bRetVal;
        }

        public void SaveTheDeviceAsTrustDevice()
        {
            Logger.log_info(string.Format("Begin {0} - {1}", DeviceMacAddress, DeviceName), GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (!String.IsNullOrEmpty(DeviceMacAddress))
            {
                TrustDeviceConfigure configure = new TrustDeviceConfigure(XmlHelper.DEFAULT_XML_BASE_PATH, true);
                {
                    if (configure.AddElement("_" + Guid.NewGuid().ToString(), true) >= 0)
                    {
                        configure.DeviceName = DeviceName;
                        configure.MacAddress = DeviceMacAddress;
                        configure.SaveConfigureFileWithEncrypt();
                    }
                }
                configure = null;
            }
            Logger.log_info("End - ", GetType().Name, MethodBase.GetCurrentMethod().Name);
        }

        private void BluetoothSocketHelper_ConnectionStatusEvent(ConnectStatus connectstatus, object connectresult)
        {
            Logger.log_info("Begin - ", GetType().Name, MethodBase.GetCurrentMethod().Name);
            string TestingResult = connectstatus.ToString() + " - ";

            switch (connectstatus)
            {
                case ConnectStatus.AdvertisementPublisherStatusChange:
                    TestingResult += connectresult.ToString();
                    if (g_WindowDispatcherDelegate != null)
                    {
                        g_WindowDispatcherDelegate(connectstatus, null);
                    }
                    break;
                case ConnectStatus.ComfirmConnectionRequested:
                    {
                        DeviceName = g_BluetoothSocketHelper.RemoteDeviceName;
                        DeviceMacAddress = g_BluetoothSocketHelper.RemoteDeviceMacAddress;
                        bool blnIsNewDevice = !FindThisDeviceIsTrustDevice(DeviceMacAddress, DeviceName);
                        if (g_WindowDispatcherDelegate != null)
                        {
                            g_WindowDispatcherDelegate(connectstatus, blnIsNewDevice);
                        }
                    }
                    break;
                case ConnectStatus.ConnectionRequestedResult:
                    {
                        if ((bool)connectresult == false)
                        {
                            DeviceName = null;
                            DeviceMacAddress = null;
                            TestingResult += "EndpointPair is null 1";
                            if (g_WindowDispatcherDelegate != null)
                            {
                                g_WindowDispatcherDelegate(connectstatus, null);
                            }
                        }
                    }
                    break;
                case ConnectStatus.ListenerClientConnecting:
                    {
                        AsyncStatus connectype = (AsyncStatus)connectresult;
                        TestingResult += connectype.ToString();
                    }
                    break;
                case ConnectStatus.ConnectedClient:
                    if (g_WindowDispatcherDelegate != null)
                    {
                        g_WindowDispatcherDelegate(connectstatus, connectresult);
                    }
                    break;
                case ConnectStatus.DisconnectClient:
                    if (g_WindowDispatcherDelegate != null)
                    {
                        g_WindowDispatcherDelegate(connectstatus, connectresult);
                    }
                    break;
                case ConnectStatus.StopAdvertisementPublisher:
                    break;
                default:
                    break;
            }
            Logger.log_info("End - " + TestingResult, GetType().Name, MethodBase.GetCurrentMethod().Name);
        }

        private void WifiDirectSocketHelper_ConnectionStatusEvent(ConnectStatus connectstatus, object connectresult)
        {
            Logger.log_info("Begin - ", GetType().Name, MethodBase.GetCurrentMethod().Name);
            string TestingResult = connectstatus.ToString() + " - ";

            switch (connectstatus)
            {
                case ConnectStatus.AdvertisementPublisherStatusChange:
                    {
                        Windows.Devices.WiFiDirect.WiFiDirectAdvertisementPublisherStatusChangedEventArgs StatusEventArgs = connectresult as Windows.Devices.WiFiDirect.WiFiDirectAdvertisementPublisherStatusChangedEventArgs;
                        TestingResult += StatusEventArgs.Status.ToString() + " - " + StatusEventArgs.Error.ToString();
                        if (g_WindowDispatcherDelegate != null)
                        {
                            g_WindowDispatcherDelegate(connectstatus, null);
                        }
                    }
                    break;
                case ConnectStatus.ComfirmConnectionRequested:
                    {
                        DeviceName = g_WifiDirectSocketHelper.RemoteDeviceName;
                        DeviceMacAddress = g_WifiDirectSocketHelper.RemoteDeviceMacAddress;
                        bool blnIsNewDevice = !FindThisDeviceIsTrustDevice(DeviceMacAddress, DeviceName);
                        if (g_WindowDispatcherDelegate != null)
                        {
                            g_WindowDispatcherDelegate(connectstatus, blnIsNewDevice);
                        }
                    }
                    break;
                case ConnectStatus.ConnectionRequestedResult:
                    {
                        if ((bool)connectresult == false)
                        {
                            DeviceName = null;
                            DeviceMacAddress = null;
                            TestingResult += "EndpointPair is null 1";
                            if (g_WindowDispatcherDelegate != null)
                            {
                                g_WindowDispatcherDelegate(connectstatus, null);
                            }
                        }
                    }
                    break;
                case ConnectStatus.ConnectedStatusChange:
                    {
                        Windows.Devices.WiFiDirect.WiFiDirectDevice wfd = connectresult as Windows.Devices.WiFiDirect.WiFiDirectDevice;
                        if (wfd != null)
                        {
                            TestingResult += wfd.DeviceId + "-" + wfd.ConnectionStatus.ToString();
                        }
                        else
                        {
                            TestingResult += "Not Find Wifi Direct Device!";
                        }
                    }
                    break;
                case ConnectStatus.ListenerClientConnecting:
                    {
                        AsyncStatus connectype = (AsyncStatus)connectresult;
                        TestingResult += connectype.ToString();
                    }
                    break;
                case ConnectStatus.ConnectedClient:
                    if (g_WindowDispatcherDelegate != null)
                    {
                        g_WindowDispatcherDelegate(connectstatus, connectresult);
                    }
                    break;
                case ConnectStatus.DisconnectClient:
                    if (g_WindowDispatcherDelegate != null)
                    {
                        g_WindowDispatcherDelegate(connectstatus, connectresult);
                    }
                    break;
                case ConnectStatus.StopAdvertisementPublisher:
                    break;
                default:
                    break;
            }
            Logger.log_info("End - " + TestingResult, GetType().Name, MethodBase.GetCurrentMethod().Name);
        }
    }
}
