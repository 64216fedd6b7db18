using BriveriaWin32API;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using ValraRen.ROGHelper.MonitorInformation;
using ValraRenCommonLibrary;
using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;
using Windows.Networking.Sockets;

namespace SelriNia
{
    /// <summary>
    /// The session of a connected phone. It reads the phone's packets (ROGPackage header, then Length bytes of payload),
    /// answers DEVICEINFO with the device information, the gaming profiles and INITIALIZATION_FINISH, MONITOR with the
    /// monitor information and the set-commands by applying them, and sends the PC's events. Every packet goes through one
    /// queue and is written whole before the next. A closed or failed input raises (DisconnectClient, true).
    /// </summary>
    public class ROGGamingCenterNetworkHelper
    {
        public static uint MSG_SYNC_FUNC_MESSAGE = 0;
        public static uint MSG_BRIVERIA_ROG_WINDOW_CONTROL = 0;

        // modes of the utilities as the device information read them
        public static ICEsoundOutputROGMode AudioWizardMode;
        public static string g_CurrGameFirstIVMode;
        public static EGamingFirstIIIMode g_CurGameFirstIIIMode;
        public static ESplendidMode g_CurSplendidMode;
        public static bool g_IsSplendidSupportMode;

        public event ConnecteionStatusDelegate ConnectionStatusEvent;

        /// <summary>
        /// The phone has received the device information
        /// </summary>
        public bool IsInitialization { get; private set; }

        public uint SetSyncFuncMessge
        {
            set { g_SyncFuncMessage = value; }
        }

        private ROGMonitorByAsyncNamedPipe g_MonitorHelper;
        private GamingProfileNotifyClass g_ProfileNotify;
        private string[,] g_ProfileStatus = new string[4, 2];
        private IDisposable g_Socket;
        private Stream g_InputStream;
        private Stream g_OutputStream;
        private BlockingCollection<byte[]> g_SendQueue = new BlockingCollection<byte[]>();
        private uint g_SyncFuncMessage;
        private volatile bool g_IsStop;

        public ROGGamingCenterNetworkHelper(ROGMonitorByAsyncNamedPipe MonitorHelper, StreamSocket Socket)
            : this(MonitorHelper, Socket.InputStream.AsStreamForRead(0), Socket.OutputStream.AsStreamForWrite(0), new GamingProfileNotifyClass())
        {
            g_Socket = Socket;
        }

        /// <summary>
        /// A session over any pair of streams; without a profile helper the phone gets no gaming profile.
        /// </summary>
        public ROGGamingCenterNetworkHelper(ROGMonitorByAsyncNamedPipe MonitorHelper, Stream InputStream, Stream OutputStream, GamingProfileNotifyClass ProfileNotify)
        {
            g_MonitorHelper = MonitorHelper;
            g_InputStream = InputStream;
            g_OutputStream = OutputStream;
            g_ProfileNotify = ProfileNotify;
            g_SyncFuncMessage = MSG_SYNC_FUNC_MESSAGE;

            new Thread(ReadLoop) { IsBackground = true }.Start();
            new Thread(WriteLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            g_IsStop = true;
            IsInitialization = false;
            g_SendQueue.CompleteAdding();
            try
            {
                // the socket first: closing it ends a pending read
                if (g_Socket != null)
                    g_Socket.Dispose();
                g_InputStream.Dispose();
                g_OutputStream.Dispose();
            }
            catch (Exception e)
            {
                Logger.log_info(e.Message, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
            if (g_ProfileNotify != null)
                g_ProfileNotify.UnInitiaClass();
        }

        public void SendRequestCommand(ROGNetworkCommand Command)
        {
            Send(Command.Command, ROG_GAMING_CENTER_COMMAND.UNKNOW, ACKTYPE.UNKNOW, Command.DataType, Command.Param);
        }

        /// <summary>
        /// Tells the phone what the desktop app changed: the matching command with the desktop's value
        /// </summary>
        public void SyncROGFunc(ROGSYNCFUNC SyncFunc, IntPtr lParam)
        {
            int value = lParam.ToInt32();
            ROG_GAMING_CENTER_COMMAND command;
            switch (SyncFunc)
            {
                case ROGSYNCFUNC.ATK_ESS: command = ROG_GAMING_CENTER_COMMAND.ESSAMPLIFIER; break;
                case ROGSYNCFUNC.ATK_HOTZONE: command = ROG_GAMING_CENTER_COMMAND.HOTZONE; break;
                case ROGSYNCFUNC.ATK_LIGHTBAR: command = ROG_GAMING_CENTER_COMMAND.LIGHTBAR; break;
                case ROGSYNCFUNC.WIN_KEY_STATUS: command = ROG_GAMING_CENTER_COMMAND.DISABLEWINKEY; break;
                case ROGSYNCFUNC.ELVAVEL_KEY_STATUS: command = ROG_GAMING_CENTER_COMMAND.DISABLEROGKEY; break;
                case ROGSYNCFUNC.TPControl_STATUS:
                case ROGSYNCFUNC.TOUCHPAD_HOTKEY: command = ROG_GAMING_CENTER_COMMAND.DISABLETOUCHPAD; break;
                case ROGSYNCFUNC.DISABLE_TOUCHPAD:
                    command = ROG_GAMING_CENTER_COMMAND.DISABLETOUCHPAD;
                    value = (value == 0) ? 1 : 0;
                    break;
                case ROGSYNCFUNC.THERMAL_POLICY_STATUS: command = ROG_GAMING_CENTER_COMMAND.COOLINGOVERBOOST; break;
                case ROGSYNCFUNC.ECOMODE_STATUS: command = ROG_GAMING_CENTER_COMMAND.ECOMODE; break;
                case ROGSYNCFUNC.FAN_OVERBOOST_STATUS:
                    command = ROG_GAMING_CENTER_COMMAND.FANOVERBOOST;
                    value = ROGRegSetting.FanOverBoostFullStatus;
                    break;
                case ROGSYNCFUNC.ATK_SYSTEMFAN: command = ROG_GAMING_CENTER_COMMAND.SYSTEMFANCONTROL; break;
                case ROGSYNCFUNC.ATK_DOCKINGFAN: command = ROG_GAMING_CENTER_COMMAND.DOCKINGFANCONTROL; break;
                case ROGSYNCFUNC.ICE_Wizard: command = ROG_GAMING_CENTER_COMMAND.AUDIOWIZARD; break;
                case ROGSYNCFUNC.ROGGAMEPLUSE: command = ROG_GAMING_CENTER_COMMAND.CHANGEGAMINGPROFILESELECTED; break;
                default: return;
            }
            SendRequestCommand(new ROGNetworkCommand(command, DATATYPE.INTEGER, value));
        }

        // the profile index of the message is the applied profile, whose name the application gives back
        public void MacroKeyProfileChangeEvent(uint ProfileIndex)
        {
            SendProfileName(ROG_GAMING_CENTER_COMMAND.ROGMACROKEY, AppList.UWPMacroKey, ProfileTypeEnum.ThirdPartyApp, ProfileTypeEnum.UWPThirdPartyApp);
        }

        public void ROGAuraProfileChangeEvent(uint ProfileIndex)
        {
            SendProfileName(ROG_GAMING_CENTER_COMMAND.ROGAURA, AppList.UWPROGAura, ProfileTypeEnum.AURA, ProfileTypeEnum.ROGUWPAura);
        }

        public void ROGAuraCoreProfileChangeEvent(uint ProfileIndex)
        {
            SendProfileName(ROG_GAMING_CENTER_COMMAND.ROGAURA, AppList.UWPROGAuraCore, ProfileTypeEnum.AURACORE, ProfileTypeEnum.UWPAURACORE);
        }

        private void SendProfileName(ROG_GAMING_CENTER_COMMAND Command, UInt64 UWPApplication, ProfileTypeEnum ProfileType, ProfileTypeEnum UWPProfileType)
        {
            if ((AppList.SUPPORT_APPLICATION_LIST & UWPApplication) == UWPApplication)
                ProfileType = UWPProfileType;
            SendRequestCommand(new ROGNetworkCommand(Command, DATATYPE.STRING, RelayCommandHelper.GetApplyProfileName(ProfileType)));
        }

        private void ReadLoop()
        {
            byte[] header = new byte[ROGPackage.PackageFieldSize];
            try
            {
                while (!g_IsStop)
                {
                    g_InputStream.ReadExactly(header, 0, header.Length);
                    ROGPackage package = new ROGPackage();
                    if (!package.Deserialize(ref header) || package.Length < 0)
                        break;

                    // only the first Int32 of the payload is used; the rest is read and dropped
                    byte[] data = new byte[Math.Min(package.Length, 4)];
                    g_InputStream.ReadExactly(data, 0, data.Length);
                    for (int left = package.Length - data.Length; left > 0; left -= Math.Min(left, header.Length))
                        g_InputStream.ReadExactly(header, 0, Math.Min(left, header.Length));

                    if (package.Command == ROG_GAMING_CENTER_COMMAND.DISCONNECTED)
                        break;
                    if (package.ReplyCommand != ROG_GAMING_CENTER_COMMAND.ACK)
                        ExecuteCommand(package.Command, (package.DataType == DATATYPE.INTEGER && data.Length >= 4) ? BitConverter.ToInt32(data, 0) : 0);
                }
            }
            catch (Exception e)
            {
                Logger.log_info(e.Message, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }

            ConnecteionStatusDelegate handler = ConnectionStatusEvent;
            if (!g_IsStop && handler != null)
                handler(ConnectStatus.DisconnectClient, true);
        }

        private void WriteLoop()
        {
            foreach (byte[] packet in g_SendQueue.GetConsumingEnumerable())
            {
                try
                {
                    g_OutputStream.Write(packet, 0, packet.Length);
                    g_OutputStream.Flush();
                }
                catch (Exception e)
                {
                    Logger.log_info(e.Message, GetType().Name, MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        private void ExecuteCommand(ROG_GAMING_CENTER_COMMAND Command, int Value)
        {
            byte[] xmlArray;
            try
            {
                switch (Command)
                {
                    case ROG_GAMING_CENTER_COMMAND.DEVICEINFO:
                        AppList.SUPPORT_APPLICATION_LIST = InitializationHelper.InitialDeviceInformation(ref g_MonitorHelper, out xmlArray);
                        Reply(Command, ACKTYPE.SUCCESS, DATATYPE.XMLDATA, xmlArray);
                        SendGamingProfile((g_ProfileNotify != null) ? g_ProfileNotify.GetGamingProfileInfo(ref g_ProfileStatus) : null);
                        Reply(ROG_GAMING_CENTER_COMMAND.INITIALIZATION_FINISH, ACKTYPE.SUCCESS, DATATYPE.WITHOUTDATA, null);
                        IsInitialization = true;
                        return;
                    case ROG_GAMING_CENTER_COMMAND.MONITOR:
                        InitializationHelper.MonitorInformation(ref g_MonitorHelper, Value != 0, out xmlArray);
                        Reply(Command, ACKTYPE.SUCCESS, DATATYPE.XMLDATA, xmlArray);
                        return;
                    case ROG_GAMING_CENTER_COMMAND.GAMINGPROFILE:
                        SendGamingProfile((g_ProfileNotify != null) ? g_ProfileNotify.GetChangeGamingProfile(g_ProfileStatus) : null);
                        return;
                }

                bool? bRet = SetCommand(Command, Value);
                if (bRet == null)
                    Send(Command, ROG_GAMING_CENTER_COMMAND.ERROR, ACKTYPE.UNKNOW, DATATYPE.WITHOUTDATA, null);
                else
                    Reply(Command, (bRet == true) ? ACKTYPE.SUCCESS : ACKTYPE.FAILURE, DATATYPE.WITHOUTDATA, null);
            }
            catch (Exception e)
            {
                Logger.log_info(Command.ToString() + " - " + e.Message, GetType().Name, MethodBase.GetCurrentMethod().Name);
                Reply(Command, ACKTYPE.FAILURE, DATATYPE.WITHOUTDATA, null);
            }
        }

        // applies a set-command of the phone and tells the desktop app; null when the command is none the phone may set
        private bool? SetCommand(ROG_GAMING_CENTER_COMMAND Command, int Value)
        {
            bool data = Value != 0;
            switch (Command)
            {
                case ROG_GAMING_CENTER_COMMAND.SYSTEMFANCONTROL: return InitializationHelper.SystemFanLimit(g_SyncFuncMessage, Value, true);
                case ROG_GAMING_CENTER_COMMAND.DOCKINGFANCONTROL: return InitializationHelper.DockingFanLimit(g_SyncFuncMessage, Value, true);
                case ROG_GAMING_CENTER_COMMAND.SPLENDID: return InitializationHelper.SplendidMode(Value);
                case ROG_GAMING_CENTER_COMMAND.AUDIOWIZARD: return InitializationHelper.AudioWizard(g_SyncFuncMessage, Value, true);
                case ROG_GAMING_CENTER_COMMAND.ESSAMPLIFIER: return InitializationHelper.ESSStatus(g_SyncFuncMessage, data, true);
                case ROG_GAMING_CENTER_COMMAND.LIGHTBAR: return InitializationHelper.LightBarStatus(g_SyncFuncMessage, data, true);
                case ROG_GAMING_CENTER_COMMAND.HOTZONE: return InitializationHelper.HotZoneStatus(g_SyncFuncMessage, data, true);
                case ROG_GAMING_CENTER_COMMAND.DISABLEWINKEY: return InitializationHelper.WinKeyStatus(g_SyncFuncMessage, data, true);
                case ROG_GAMING_CENTER_COMMAND.DISABLEROGKEY: return InitializationHelper.ELVAVELKeyStatus(g_SyncFuncMessage, MSG_BRIVERIA_ROG_WINDOW_CONTROL, data, true);
                case ROG_GAMING_CENTER_COMMAND.DISABLETOUCHPAD: return InitializationHelper.TouchPadStatus(g_SyncFuncMessage, data, true);
                case ROG_GAMING_CENTER_COMMAND.COOLINGOVERBOOST: return InitializationHelper.CoolingOverboostStatus(g_SyncFuncMessage, data, true);
                case ROG_GAMING_CENTER_COMMAND.ECOMODE: return InitializationHelper.SetECOMode(g_SyncFuncMessage, data, true);
                case ROG_GAMING_CENTER_COMMAND.FANOVERBOOST: return InitializationHelper.SetFanOverboost(g_SyncFuncMessage, Value, true);
                default: return null;
            }
        }

        // XMLWITHRAWDATA: Int32 length of the XML, the XML, then the icons of the profiles that have one, in profile order
        private void SendGamingProfile(byte[] ProfileXml)
        {
            if (ProfileXml == null)
            {
                Reply(ROG_GAMING_CENTER_COMMAND.GAMINGPROFILE, ACKTYPE.SUCCESS, DATATYPE.WITHOUTDATA, null);
                return;
            }

            MemoryStream raw = new MemoryStream();
            raw.Write(BitConverter.GetBytes(ProfileXml.Length), 0, 4);
            raw.Write(ProfileXml, 0, ProfileXml.Length);
            byte[] buffer = new byte[4096];
            for (int i = 1; i <= 3; i++)
            {
                if (g_ProfileNotify.HaveProfileIconResource(i))
                {
                    int count;
                    while ((count = g_ProfileNotify.GetProfileIconResource(i, buffer, 0, buffer.Length)) > 0)
                        raw.Write(buffer, 0, count);
                }
            }
            Reply(ROG_GAMING_CENTER_COMMAND.GAMINGPROFILE, ACKTYPE.SUCCESS, DATATYPE.XMLWITHRAWDATA, raw.ToArray());
        }

        private void Reply(ROG_GAMING_CENTER_COMMAND Command, ACKTYPE AckType, DATATYPE DataType, object Param)
        {
            Send(Command, ROG_GAMING_CENTER_COMMAND.ACK, AckType, DataType, Param);
        }

        private void Send(ROG_GAMING_CENTER_COMMAND Command, ROG_GAMING_CENTER_COMMAND ReplyCommand, ACKTYPE AckType, DATATYPE DataType, object Param)
        {
            byte[] data;
            switch (DataType)
            {
                case DATATYPE.INTEGER:
                    data = BitConverter.GetBytes(Convert.ToInt32(Param));
                    break;
                case DATATYPE.STRING:
                    data = Encoding.UTF8.GetBytes(Convert.ToString(Param));
                    break;
                case DATATYPE.INTEGERARRAY:
                    int[] values = (int[])Param;
                    data = new byte[values.Length * 4];
                    Buffer.BlockCopy(values, 0, data, 0, data.Length);
                    break;
                case DATATYPE.XMLDATA:
                case DATATYPE.XMLWITHRAWDATA:
                    data = (byte[])Param ?? new byte[0];
                    break;
                default:
                    data = new byte[0];
                    break;
            }

            ROGPackage package = new ROGPackage() { Command = Command, ReplyCommand = ReplyCommand, AckType = AckType, DataType = DataType, Length = data.Length };
            package.Serialize(out byte[] header);
            byte[] packet = new byte[header.Length + data.Length];
            header.CopyTo(packet, 0);
            data.CopyTo(packet, header.Length);
            try
            {
                g_SendQueue.Add(packet);
            }
            catch (InvalidOperationException)
            {
                // stopped: the session writes no more
            }
        }
    }
}
