/*
 * Defines the shared value types of a network link: two structs that pair an async completion
 * status with a result, a callback delegate for connection events, and enums for the transport,
 * the connection event, the payload kind, the acknowledgement and the command code. Several enums
 * give second names to existing members, so the two names compare equal and convert to the same
 * number.
 */
using System.ServiceProcess;
using System.Windows;
using Windows.Foundation;
using Windows.Networking;
using Windows.Networking.Connectivity;
using Windows.Security.Cryptography;
using Windows.Storage.Streams;

namespace SelriNia
{
    /// <summary>
    /// Pairs the completion status of an asynchronous operation with a byte count.
    /// </summary>
    public struct TaskUIntResult
    {
        public AsyncStatus asyncStatus;
        public uint numberofbytes;
    }

    /// <summary>
    /// Pairs the completion status of an asynchronous operation with a success flag.
    /// </summary>
    public struct TaskBoolResult
    {
        public AsyncStatus asyncStatus;
        public bool bResult;
    }

    /// <summary>
    /// Callback that receives a connection event together with its result as a plain object, which
    /// handlers must cast themselves.
    /// </summary>
    public delegate void ConnecteionStatusDelegate(ConnectStatus connectstatus, object connectresult);

    public enum NETWORKTYPE
    {
        WIFIDIRECT,
        BLUETOOTH,
        LAN,
        HOTSPOT,

        // names of the Android service (007)
        WIFIADAPTER = WIFIDIRECT,
        COMMONWIFI = HOTSPOT
    }

    public enum ConnectStatus
    {
        AdvertisementPublisherStatusChange,
        ConnectionRequestedResult,
        ConnectedStatusChange,
        ListenerClientConnecting,
        ConnectedClient,
        DisconnectClient,
        ComfirmConnectionRequested,
        StopAdvertisementPublisher,

        // names of the Android service (007)
        ADVERTISER_STATUS_CHANGE = AdvertisementPublisherStatusChange,
        FIND_OTHER_ADAPTER = ConnectionRequestedResult,
        TRYING_CONNECT = ConnectedStatusChange,
        CONNECT_TASK_DONE = ListenerClientConnecting,
        CONNECT_SOCKET_DONE = ConnectedClient,
        RFCOMM_DISCONNECT = DisconnectClient,
        CONNECT_REQUET_DEVICE = ComfirmConnectionRequested,
        ADAPTER_CONNECTION_STATUS_CHANGE = StopAdvertisementPublisher
    }

    /// <summary>
    /// Backed by a byte, so each value converts to a single byte.
    /// </summary>
    public enum DATATYPE : byte
    {
        WITHOUTDATA,
        INTEGER,
        STRING,
        XMLDATA,
        INTEGERARRAY,
        XMLWITHRAWDATA,

        // names of the Android service (007)
        NONE_DATA = WITHOUTDATA,
        I4_DATA = INTEGER,
        STRING_DATA = STRING,
        I4_ARRAY_DATA = INTEGERARRAY
    }

    /// <summary>
    /// Numbering starts at 1, so a default (zero) ACKTYPE matches no named member.
    /// </summary>
    public enum ACKTYPE : byte
    {
        SUCCESS = 1,
        FAILURE,
        UNKNOW
    }

    /// <summary>
    /// Signed byte backing: UNKNOW takes the minimum, -128, and ERROR takes -127.
    /// </summary>
    public enum ROG_GAMING_CENTER_COMMAND : sbyte
    {
        ERROR = -127,
        UNKNOW = -128,
        ACK = -126,
        INITIALIZATION_FINISH = -125,
        UTILITY_NOTIFY_EVENT = -124,
        GPUOVERCLOCKCHANGEEVENT = -9,
        APPLYGAMINGCENTER = -8,
        GAMINGPROFILE = -7,
        DISCONNECTED = -6,
        FREEMEMORY = -5,
        GPUOVERCLOCK = -4,
        TURBOGEAR = -3,
        MONITOR = -2,
        DEVICEINFO = -1,
        SYSTEMFANCONTROL = 0,
        DOCKINGFANCONTROL = 1,
        SPLENDID = 2,
        AUDIOWIZARD = 3,
        ROGMACROKEY = 4,
        ROGGAMEFIRST = 5,
        GPUPERFLIMIT = 6,
        ESSAMPLIFIER = 7,
        LIGHTBAR = 8,
        HOTZONE = 9,
        DISABLEWINKEY = 10,
        DISABLEROGKEY = 11,
        DISABLETOUCHPAD = 12,
        CHANGEGAMINGPROFILESELECTED = 13,
        ROGAURA = 14,
        ROGGAMEFIRSTIV = 15,
        COOLINGOVERBOOST = 16,
        ECOMODE = 17,
        FANOVERBOOST = 18,

        // names of the Android service (007)
        ANDROID_SERVICE_CLOSE = DISCONNECTED,
        STEAMVR_DEVICE_SYNC_STATUS = GAMINGPROFILE,
        UPDATE_ROGSERVICE_CLOCK_OFFSET = GPUOVERCLOCKCHANGEEVENT,
        PERF_LIMITER = GPUPERFLIMIT,
        STEAMVR_DEVICE_SYNC_FUNCTION = TURBOGEAR,
        ECO_MODE = ECOMODE,
        ADJUST_FAN_FAN_OBB_FULL = FANOVERBOOST
    };
}
