/*
 * Publishes an RFCOMM service over Bluetooth, waits for an incoming connection and hands the
 * accepted socket to subscribers once the application approves it. Start turns the radio on if
 * needed, creates the service provider, binds a listener to its service id, attaches the
 * service-name SDP record and begins advertising; it reports the furthest step reached through the
 * status event. When a client connects, listener_ConnectionReceived resolves the remote device,
 * raises a confirmation event and stops advertising. The application then answers through
 * SetConnectionRequest, which either publishes the socket or disposes it. The socket and device
 * fields carry state between those two calls, and each WinRT asynchronous call is wrapped to block
 * until it completes.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using Windows.Storage.Streams;
using Windows.Devices.Radios;


using Windows.Foundation.Collections;
using Windows.Foundation;

using Windows.Networking;
using Windows.Networking.Sockets;

//Bluetooth
using Windows.Devices.Enumeration;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.Rfcomm;

using BriveriaWin32API;

namespace SelriNia
{
    public class BluetoothSocketHelper : BaseSocket
    {
        private class Constants
        {
            public static readonly Guid RfcommChatServiceUuid = Guid.Parse("FBF8EC78-2204-4BF8-B894-EE7DB901DA39");

            // The Id of the Service Name SDP attribute
            public const UInt16 SdpServiceNameAttributeId = 0x100;

            // The SDP Type of the Service Name SDP attribute.
            // The first byte in the SDP Attribute encodes the SDP Attribute Type as follows :
            //    -  the Attribute Type size in the least significant 3 bits,
            //    -  the SDP Attribute Type value in the most significant 5 bits.
            public const byte SdpServiceNameAttributeType = (4 << 3) | 5;

            // The value of the Service Name SDP attribute
            public const string SdpServiceName = "ROG Gaming Center Bluetooth Service";
        };
        
        /// <summary>
        /// Listener bound in Start; its ConnectionReceived handler is attached only after a
        /// successful bind.
        /// </summary>
        private StreamSocketListener g_SocketListener;
        private RfcommServiceProvider g_BluetoothServiceProvider;

        /// <summary>
        /// Socket and device of the pending connection: set by listener_ConnectionReceived, then
        /// handed on or released by SetConnectionRequest.
        /// </summary>
        private StreamSocket socket;
        private BluetoothDevice device;

        public BluetoothSocketHelper()
        {
        }
        private RfcommServiceProvider CreateRfcommServiceProvider(Guid Id)
        {
            RfcommServiceProvider RfcommService = null;
            var taskResult = new TaskCompletionSource<RfcommServiceProvider>();
            // Returns null when creation does not complete or GetResults throws; Start checks for
            // that before binding.
            RfcommServiceProvider.CreateAsync(RfcommServiceId.FromUuid(Id)).Completed = (asyncInfo, asyncStatus) =>
            {
                try
                {
                    if (asyncStatus == Windows.Foundation.AsyncStatus.Completed)
                    {
                        RfcommService = asyncInfo.GetResults();
                    }
                }
                catch (Exception) { }
                finally
                {
                    taskResult.SetResult(RfcommService); ;
                }
            };
            return taskResult.Task.Result;
        }

        private StreamSocketListener BindServiceNameAsync(string Id)
        {
            var taskResult = new TaskCompletionSource<StreamSocketListener>();
            var socketListener = new StreamSocketListener();

            // The connection handler is attached only on a completed bind; any other status or an
            // exception makes the method return null instead of the listener.
            socketListener.BindServiceNameAsync(Id).Completed = (asyncInfo, asyncStatus) =>
            {
                try
                {
                    if (asyncStatus == Windows.Foundation.AsyncStatus.Completed)
                    {
                        socketListener.ConnectionReceived += listener_ConnectionReceived;
                    }
                    else
                    {
                        socketListener = null;
                    }
                }
                catch (Exception)
                {
                    socketListener = null;
                }
                finally
                {
                    taskResult.SetResult(socketListener);
                }
            };
            return taskResult.Task.Result;
        }

        private BluetoothDevice FromHostNameAsync(HostName RemoteHostName)
        {
            var taskResult = new TaskCompletionSource<BluetoothDevice>();
            var socketListener = new StreamSocketListener();

            BluetoothDevice.FromHostNameAsync(RemoteHostName).Completed = (asyncInfo, asyncStatus) =>
            {
                BluetoothDevice _device = null;

                try
                {
                    if (asyncStatus == Windows.Foundation.AsyncStatus.Completed)
                    {
                        _device = asyncInfo.GetResults();
                    }
                }
                catch (Exception)
                {
                    _device = null;
                }
                finally
                {
                    taskResult.SetResult(_device);
                }
            };
            return taskResult.Task.Result;
        }

        private void InitializeServiceSdpAttributes(RfcommServiceProvider rfcommProvider)
        {
            // The raw attribute is written as the type byte, then a length byte, then the UTF-8
            // text. The length byte is the name's character count cast to byte, which matches the
            // encoded size only for single-byte characters and names of at most 255 characters.
            var sdpWriter = new DataWriter();

            // Write the Service Name Attribute.
            sdpWriter.WriteByte(Constants.SdpServiceNameAttributeType);

            // The length of the UTF-8 encoded Service Name SDP Attribute.
            sdpWriter.WriteByte((byte)Constants.SdpServiceName.Length);

            // The UTF-8 encoded Service Name value.
            sdpWriter.UnicodeEncoding = Windows.Storage.Streams.UnicodeEncoding.Utf8;
            sdpWriter.WriteString(Constants.SdpServiceName);

            // Set the SDP Attribute on the RFCOMM Service Provider.
            rfcommProvider.SdpRawAttributes.Add(Constants.SdpServiceNameAttributeId, sdpWriter.DetachBuffer());
        }

        public override void Start()
        {
            // ErrorMessage holds the last step reached and is what the finally block reports. On
            // success subscribers receive "StartAdvertising"; on an exception they receive its
            // full text.
            string ErrorMessage = "Initial Bluetooth";

            try
            {
                Radio _radioDevice = GetRadioDevice(RadioKind.Bluetooth);

                // With no Bluetooth radio, GetRadioDevice returns null and reading State throws,
                // so the catch reports the exception text.
                if (_radioDevice.State != RadioState.On)
                    SetRadioStatus(_radioDevice, RadioState.On);

                ErrorMessage = "Check Bluetooth - On";

                g_BluetoothServiceProvider = CreateRfcommServiceProvider(Constants.RfcommChatServiceUuid);
                // This label is set whether or not creation succeeded, so a run that stops at a
                // null provider or listener reports it.
                ErrorMessage = "CreateRfcommServiceProvider";

                if (g_BluetoothServiceProvider != null)
                    g_SocketListener = BindServiceNameAsync(g_BluetoothServiceProvider.ServiceId.AsString());

                // Advertising starts only when both the provider and the listener exist. The SDP
                // attribute is added before StartAdvertising so that it is part of the published
                // record.
                if (g_BluetoothServiceProvider != null && g_SocketListener != null)
                {
                    InitializeServiceSdpAttributes(g_BluetoothServiceProvider);
                    g_BluetoothServiceProvider.StartAdvertising(g_SocketListener, true);
                    ErrorMessage = "StartAdvertising";
                }
            }
            catch (Exception e)
            {
                ErrorMessage = e.ToString();
            }
            finally
            {
                NotifiyEvent(ConnectStatus.AdvertisementPublisherStatusChange, ErrorMessage);
            }
        }
        private void CancelListenerIO(StreamSocketListener listener)
        {
            if (listener == null)
                return;

            var taskResult = new TaskCompletionSource<bool>();
            listener.CancelIOAsync().Completed = (asyncInfo, asyncStatus) =>
            {
                taskResult.SetResult(asyncStatus == Windows.Foundation.AsyncStatus.Completed);
            };
        }
        private void CancelSocketIO(StreamSocket streamsocket)
        {
            if (streamsocket == null)
                return;

            var taskResult = new TaskCompletionSource<bool>();
            streamsocket.CancelIOAsync().Completed = (asyncInfo, asyncStatus) =>
            {
                taskResult.SetResult(asyncStatus == Windows.Foundation.AsyncStatus.Completed);
            };
        }
        /// <summary>
        /// Stops advertising, cancels pending listener IO and drops both references so that Start
        /// can create them afresh. Unlike StopListener, it raises no event.
        /// </summary>
        public override void Stop()
        {
            if (g_BluetoothServiceProvider != null)
                g_BluetoothServiceProvider.StopAdvertising();

            g_BluetoothServiceProvider = null;

            CancelListenerIO(g_SocketListener);
            g_SocketListener = null;
        }
        /// <summary>
        /// Stops advertising only, keeps the listener, and raises StopAdvertisementPublisher; it
        /// runs after every incoming connection attempt.
        /// </summary>
        public void StopListener()
        {
            if (g_BluetoothServiceProvider != null)
                g_BluetoothServiceProvider.StopAdvertising();

            g_BluetoothServiceProvider = null;

            NotifiyEvent(ConnectStatus.StopAdvertisementPublisher, null);
        }
        /// <summary>
        /// Returns the last 17 characters of the device id, the length of a colon-separated
        /// six-byte address. For example, a 40-character id yields characters 23 to 39, and an id
        /// of 17 characters or fewer yields an empty string.
        /// </summary>
        private string CaptureMacAddress(string id)
        {
            if (id.Length > 17)
                return id.Substring(id.Length - 17);

            return string.Empty;
        }
        /// <summary>
        /// The application's answer to a ComfirmConnectionRequested event. A positive RequestResult
        /// with both socket and device present logs the link and raises ConnectedClient with the
        /// socket, passing it to subscribers. Anything else, including zero or an unresolved
        /// device, cancels and disposes both and raises ConnectionRequestedResult with false.
        /// </summary>
        public override void SetConnectionRequest(int RequestResult)
        {
            if (socket != null && device != null && RequestResult > 0)
            {
                Logger.log_info("Socket Address - " + socket.Information.LocalAddress, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                Logger.log_info("Remote Host Name - " + device.HostName.ToString(), GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                Logger.log_info("Remote Service Name - " + device.BluetoothAddress, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

                NotifiyEvent(ConnectStatus.ConnectedClient, socket);
                return;
            }
            if (socket != null)
            {
                CancelSocketIO(socket);
                socket.Dispose();
            }

            socket = null;

            if (device != null)
                device.Dispose();

            device = null;

            NotifiyEvent(ConnectStatus.ConnectionRequestedResult, false);
        }

        /// <summary>
        /// The socket is stored first, then the remote device is resolved from its host name to
        /// fill RemoteDeviceName and RemoteDeviceMacAddress. The event argument tells subscribers
        /// whether the device was resolved. An exception skips that event, yet StopListener still
        /// runs in finally.
        /// </summary>
        private void listener_ConnectionReceived(StreamSocketListener sender, StreamSocketListenerConnectionReceivedEventArgs args)
        {
            try
            {
                socket = args.Socket;

                if (socket != null)
                {
                    device = FromHostNameAsync(socket.Information.RemoteHostName);

                    if (device != null)
                    {
                        RemoteDeviceName = device.Name;
                        RemoteDeviceMacAddress = CaptureMacAddress(device.DeviceId);
                    }
                }

                NotifiyEvent(ConnectStatus.ComfirmConnectionRequested, device != null);
            }
            catch (Exception)
            {
            }
            finally
            {
                StopListener();
            }
        }
    }
}
