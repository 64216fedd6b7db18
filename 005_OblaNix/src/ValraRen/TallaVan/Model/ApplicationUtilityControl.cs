/*
 * Switches device features, reads and applies application profiles through RelayCommandHelper, and
 * finds companion applications by probing fixed install paths and registry keys, all as static
 * members shared by every caller. Most setters push the new state to ATKHelper or to a helper
 * object, save it in ROGRegSetting where needed, and then raise NotifyChangedEvent with a
 * ROGSYNCFUNC code and an integer payload so listeners can refresh. The Audio Wizard, touchpad,
 * Splendid and GameFirst helpers live in static fields; they are created on first use, and Free
 * clears most of them, after which the next call creates them again. The install checks leave the
 * paths they find in public static fields for callers to read, so those fields hold null until the
 * matching check has run.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Microsoft.Win32;
using System.Collections.Generic;

using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;
using ValraRenCommonLibrary;

using BriveriaWin32API;
using ValraRen.Model;

namespace ValraRen.TallaVan.Model
{
    internal static class ApplicationUtilityControl
    {

        //
        // ROG 2015 HotKeys : Send Message for Gaming Key Start
        //
        private const uint BRIVERIA_ROG_WIN_KEY_STATUS_MESSAGE = 0x00000001; // Gaming Key : Windows
        /// <summary>
        /// Sent as the message argument by SetROGKeyStatus, paired with a command of 1 to enable or
        /// 0 to disable.
        /// </summary>
        private const uint BRIVERIA_ROG_ROG_KEY_STATUS_MESSAGE = 0x00000002; // Gaming Key : ROG

        /// <summary>
        /// Window message id used by both posting methods. It is 0 until some caller assigns it,
        /// and each post uses whatever value it holds at call time.
        /// </summary>
        public static uint MSG_BRIVERIA_ROG_WINDOW_CONTROL = 0;

        /// <summary>
        /// Posted by SetTouchPadStatus with command 0, and only when the touchpad is being disabled
        /// and ROGRegSetting.DisplayTouchPadMessage is true.
        /// </summary>
        private const uint BRIVERIA_ROG_DISABLE_TOUCH_PAD_MESSAGE = 0x00000006; // Gaming Key : Disable Touchpad
        public static uint TOUCHPAD_STATUS_REPORTED_FROM_ATKHOTKEY_BRIVERIA_ATK = 0;
        // ROG 2015 HotKeys : End


        //
        // Application Switcher Index
        public const int SWITCH_COUNT = 8;
        /// <summary>
        /// Switch indexes run from 0 to 7, one below SWITCH_COUNT, so an array of SWITCH_COUNT
        /// entries has exactly one slot per switch.
        /// </summary>
        public const int SWITCH_COOLING_OVERBOOST = 0;
        public const int SWITCH_LIGHT_BAR = 1;
        public const int SWITCH_HOT_ZONE_LIGHTING = 2;
        public const int SWITCH_ESS_HEADPHONEAMPLIFIER = 3;
        public const int SWITCH_TOUCH_PAD = 4;
        public const int SWITCH_WIN_KEY = 5;
        public const int SWITCH_ROG_KEY = 6;
        public const int SWITCH_ECO_MODE = 7;

        //
        // Application Index
        public const int APP_COUNT = 18;

        /// <summary>
        /// Application indexes run from 0 to 17, one below APP_COUNT, with no gaps or repeats.
        /// </summary>
        public const int APP_MACRO_KEY = 0;
        public const int APP_AURA = 1;
        public const int APP_G_SYNC_SWITCH = 2;
        public const int APP_REMOTE_CONNECT_MODE = 3;
        public const int APP_GPU_SWITCHER = 4;
        public const int APP_FAN_OVERBOOST2 = 5;
        public const int APP_FAN_BOOST = 6;
        public const int APP_FAN_OVERBOOST = 7;
        public const int APP_SPLENDID = 8;
        public const int APP_GAMEVIRUAL = 9;
        public const int APP_GAMEFIRST = 10;
        public const int APP_AUDIO_WIZARD = 11;
        public const int APP_GPU_PREF_LIMITER = 12;
        public const int APP_GAMEPLUSE = 13;
        public const int APP_XSPLITGC = 14;
        public const int APP_SONIC_RADAR = 15;
        public const int APP_SONIC_STUDIO = 16;
        public const int APP_GEFORCE_EXPERIENCE = 17;

        //
        // Static Members
        private static object thisLock = new object();
        /// <summary>
        /// Guards only SetAuraProfile and SetAuraCoreProfile. The macro-key setter and the three
        /// profile-name getters take thisLock instead.
        /// </summary>
        private static object thisAuraLock = new object();

        //
        // Audio Wizard
        private static ICEPowerDLLHelper g_ICEPowerDLLHelper = null;
        //
        // Touchpad Status
        private static TouchPadControl g_TouchPadHelper = null;

        //
        // Splendid
        private static SplendidControl g_SplendidControl = null;

        //
        // Application Change Event
        public static Action<ROGSYNCFUNC, Object> NotifyChangedEvent = null;

        //
        // HID Lightbar support flag: 0 for unknow; 1 for supported; 2 for unsupported
        private static uint HIDLightBarStatus = 2;


        //
        // Control support handle messages
        //
        public static bool IsSupportHCotnrolWindow = false;



        //
        // Gamefirst
        //
        private static GameFirestIVControl g_GameFirstIVControl = null;
        /// <summary>
        /// Like g_GameFirstIVControl, this starts null, is created once by its Set*ChangeEvent
        /// method with a file watcher registered, and is read by the matching GetGameFirst* method,
        /// which does nothing while it is null.
        /// </summary>
        private static GameFirestControl g_GameFirstIIIControl = null;
        private static GameFirestVControl g_GameFirstVControl = null;


        //
        // DisplayGPUMode
        //
        public static string[] DisplayGPUMode = null;


        //
        // Application Path
        //
        public static string SonicStudioPath = null;
        /// <summary>
        /// These two are set alongside SonicStudioPath by SonicStudioIsInstalled, one candidate
        /// install at a time. They are not cleared when no candidate is found, so they then keep
        /// the last candidate's values.
        /// </summary>
        public static string SonicStudioLaunchPath = null;
        public static string SonicStudioLaunchCommand = null;

        /// <summary>
        /// Filled by SonicRadarIsInstalled in the same way as the Sonic Studio fields, and with the
        /// same rule on failure.
        /// </summary>
        public static string SonicRadarPath = null;
        public static string SonicRadarLaunchPath = null;
        public static string SonicRadarLaunchCommand = null;

        //
        public static string GameFirstPath = null;

        /// <summary>
        /// Each path is written by its *IsInstalled check, except AudioWizardPath, which
        /// AudioWizardIsInstalled takes from ICEPowerDLLHelper.g_InstalledPath.
        /// </summary>
        public static string GamePlusPath = null;
        public static string GeForcePath = null;
        public static string XSplitPath = null;
        public static string AudioWizardPath = null;

        //
        public static void Free()
        {
            //
            // Release Resource
            //

            // Close Audio Wizard
            if (null != g_ICEPowerDLLHelper)
            {
                // Each release is guarded by a null check, so Free can run before any helper was
                // created, or run twice, without throwing.
                g_ICEPowerDLLHelper.Close();
            }
            // Release Touchpad
            if (null != g_TouchPadHelper)
            {
                // The touchpad helper is uninitialized before its field is nulled below. A later
                // Get/SetTouchPadStatus then builds a fresh TouchPadControl.
                g_TouchPadHelper.Uninitization();
            }

            // UnRegister Splendid
            if (null != g_SplendidControl)
            {
                // Splendid watchers are registered only for the non-UWP variants, but the
                // unregister call here runs whenever a control exists.
                g_SplendidControl.UnRegisterFileSystemWatcher();
            }

            // UnRegister Gamefirst
            if (null != g_GameFirstIVControl)
            {
                g_GameFirstIVControl.UnRegisterFileSystemWatcher();
            }
            // UnRegister Gamefirst
            if (null != g_GameFirstIIIControl)
            {
                g_GameFirstIIIControl.UnRegisterFileSystemWatcher();
            }

            //
            g_GameFirstIIIControl = null;
            // Once these fields are null, the getters that check for null (GetSpendidMode,
            // GetGameFirstIII/IV, GetAudioWizard) do nothing or return defaults until the matching
            // Set method runs again.
            g_GameFirstIVControl = null;
            g_TouchPadHelper = null;
            g_SplendidControl = null;
            g_ICEPowerDLLHelper = null;

        }

        #region Marco Key Profile

        //
        // Set Profile
        //
        public static void SetMacroKeyProfile(string ProfileID)
        {
            // The SUPPORT_APPLICATION_LIST bit for the desktop macro-key app picks the desktop
            // profile type. When that bit is clear, the UWP type is used.
            lock (thisLock)
            {
                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.MarcoKey) > 0)
                {
                    RelayCommandHelper.SetApplyProfile(ValraRenCommonLibrary.ProfileTypeEnum.ROGMARCOKEY, ProfileID);
                }
                else
                {
                    RelayCommandHelper.SetApplyProfile(ValraRenCommonLibrary.ProfileTypeEnum.ROGUWPMarcoKey, ProfileID);
                }
            }

        }

        #endregion

        #region AURA KeyBoard Profile
        //
        // Set Profile
        //
        public static void SetAuraProfile(string ProfileID)
        {
            // Applies the desktop Aura profile type when its support bit is set, and the UWP one
            // otherwise. The Aura Core setter below follows the same rule with its own bits.
            lock (thisAuraLock)
            {
                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ROGAura) > 0)
                {
                    RelayCommandHelper.SetApplyProfile(ValraRenCommonLibrary.ProfileTypeEnum.ROGAura, ProfileID);
                }
                else
                {
                    RelayCommandHelper.SetApplyProfile(ValraRenCommonLibrary.ProfileTypeEnum.ROGUWPAura, ProfileID);
                }
            }
        }
        #endregion

        #region Aura Core Profile
        //
        // Set Profile
        //
        public static void SetAuraCoreProfile(string ProfileID)
        {
            lock (thisAuraLock)
            {
                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ROGAuraCore) > 0)
                {
                    RelayCommandHelper.SetApplyProfile(ValraRenCommonLibrary.ProfileTypeEnum.ROGAuraCore, ProfileID);
                }
                else
                {
                    RelayCommandHelper.SetApplyProfile(ValraRenCommonLibrary.ProfileTypeEnum.ROGUWPAuraCore, ProfileID);
                }
            }
        }
        #endregion
        #region Gameplus Profile

        //
        // Set Profile Index
        //
        public static void SetProfileIndexStatus(int ProfileIndex)
        {
            // The index is stored as given, but listeners receive it minus one. For example, index
            // 3 is saved as 3 and reported as 2.
            ROGRegSetting.SelectedGamingProfile = ProfileIndex;

            if (null != NotifyChangedEvent)
            {
                NotifyChangedEvent(ROGSYNCFUNC.ROGGAMEPLUSE, (ProfileIndex - 1));
            }
        }

        //
        // Notify profile content change
        //
        public static void NotifyProfileContentChange()
        {
            // The payload is always 0. The ROGSYNCFUNC code alone tells listeners that the profile
            // content changed.
            if (null != NotifyChangedEvent)
            {
                NotifyChangedEvent(ROGSYNCFUNC.ROGGAMEPLUSPROFILECHANGE, 0);
            }
        }
        #endregion
        //
        // Set Audio Wizard Status
        //
        public static void SetAudioWizardStatus(int Status)
        {
            if (null == g_ICEPowerDLLHelper)
            {
                // The helper is created and initialized only on first use. The return value of
                // Initializtion is not checked, so the output mode is set even if initialization
                // failed.
                g_ICEPowerDLLHelper = new ICEPowerDLLHelper();
                g_ICEPowerDLLHelper.Initializtion();
            }

            if (null != g_ICEPowerDLLHelper)
            {
                // Status is cast straight to ICEsoundOutputROGMode with no range check, so callers
                // must pass a value of that enum.
                g_ICEPowerDLLHelper.SetOutputMode((ICEsoundOutputROGMode)Status);
            }

        }
        //
        // Touchpad
        //
        public static void SetTouchPadStatus(bool IsEnable)
        {

            if (null == g_TouchPadHelper)
            {
                // Created lazily. GetTouchPadStatus shares the same instance, so whichever method
                // runs first creates it.
                g_TouchPadHelper = new TouchPadControl();
            }

            if (null != g_TouchPadHelper)
            {
                if (IsEnable)
                {
                    g_TouchPadHelper.BriveriaTPStatusWrite(TOUCHPAD_STATUS.TPStatus_Enable);
                }
                else
                {
                    // Only disabling can post a message to the gaming-key window. Enabling writes
                    // the status silently.
                    g_TouchPadHelper.BriveriaTPStatusWrite(TOUCHPAD_STATUS.TPStatus_Diable);
                    if (ROGRegSetting.DisplayTouchPadMessage)
                    {
                        SendMessageToROGKey((int)BRIVERIA_ROG_DISABLE_TOUCH_PAD_MESSAGE, 0);
                    }
                }

                if (null != NotifyChangedEvent)
                {
                    // Listeners get 1 for enabled and 0 for disabled, the same encoding used by
                    // the ESS, light, thermal and hot-zone setters.
                    NotifyChangedEvent(ROGSYNCFUNC.ROGTOUCHPAD, Convert.ToInt32(IsEnable));
                }
            }
        }

        //
        // Win
        //
        public static void SetWinKeyStatus(bool IsEnable)
        {
            if (IsEnable)
            {
                // Unlike the other switch setters, this one neither saves to ROGRegSetting nor
                // raises NotifyChangedEvent.
                DisableWinKeyControl.SettingWinKeyStatus(WinKeyCommand.WinKeyStats_Enabled);
            }else
            {
                DisableWinKeyControl.SettingWinKeyStatus(WinKeyCommand.WinKeyStats_Disabled);
            }
        }

        //
        // Send Message ROG key
        //
        public static void SendMessageToROGKey(int Message, int Command)
        {
            // Finds the window by its class name. If no such window exists, nothing is posted and
            // the call returns without error.
            IntPtr hWnd = User32.FindWindow("ROGGamingKey", string.Empty);

            if (hWnd != IntPtr.Zero)
            {
                // PostMessage queues the message and returns at once, so the receiver handles it
                // later and no result comes back here.
                User32.PostMessage(hWnd, ApplicationUtilityControl.MSG_BRIVERIA_ROG_WINDOW_CONTROL, Message, Command);
            }
        }

        //
        // ROG Key
        public static void SetROGKeyStatus(bool IsEnable)
        {
            // Repeats the window lookup instead of calling SendMessageToROGKey, then posts message
            // 2 with command 1 for enable or 0 for disable.
            IntPtr hWnd = User32.FindWindow("ROGGamingKey", string.Empty);

            if (hWnd != IntPtr.Zero)
            {
                int Command = 0;

                if (IsEnable)
                    Command = 1;

                User32.PostMessage(hWnd, ApplicationUtilityControl.MSG_BRIVERIA_ROG_WINDOW_CONTROL, (int)BRIVERIA_ROG_ROG_KEY_STATUS_MESSAGE, Command);
            }

        }
        //
        // Ess
        //
        public static void SetEssStatus(bool IsEnable)
        {
            // The hardware is set first, then the value is saved to the registry setting, and only
            // then are listeners notified, so a listener that reads ROGRegSetting sees the new
            // value.
            BriveriaWin32API.ATKHelper.SetESSStatus(IsEnable);
            ROGRegSetting.SetEssStatus(IsEnable);
            if (null != NotifyChangedEvent)
            {
                NotifyChangedEvent(ROGSYNCFUNC.ROGESSPLAER, Convert.ToInt32(IsEnable));
            }
        }
        //
        // Light
        //
        public static void SetLightStatus(bool IsEnable)
        {
            // A status of 2 means no HID light bar, so the ATK light-bar call is used. That is
            // also the start value, so until IsExistHIDLightBar runs, the ATK path is taken.
            if(HIDLightBarStatus == 2)
            {
                BriveriaWin32API.ATKHelper.SetLightBarStatus(IsEnable);
            }else
            {
                BriveriaWin32API.ATKHelper.SetHIDLightBarWithEvent(IsEnable);
            }

            if (null != NotifyChangedEvent)
            {
                NotifyChangedEvent(ROGSYNCFUNC.ROGLIGHT, Convert.ToInt32(IsEnable));
            }
        }
        //
        // Thermal policy
        //
        public static void SetThermalPolicy(bool IsEnable)
        {

            // Same order as SetEssStatus: hardware, then ROGRegSetting, then notification.
            BriveriaWin32API.ATKHelper.SetThermalPolicyStatus(IsEnable);
            ROGRegSetting.SetThermalPolicyStatus(IsEnable);
            if (null != NotifyChangedEvent)
            {
                NotifyChangedEvent(ROGSYNCFUNC.ROGTHERMALPOLICY, Convert.ToInt32(IsEnable));
            }
        }

        //
        // Hot Zone
        //
        public static void SetHotZonStatus(bool IsEnable)
        {

            // Same order as SetEssStatus: hardware, then ROGRegSetting, then notification.
            BriveriaWin32API.ATKHelper.SetHotZoneStatus(IsEnable);
            ROGRegSetting.SetHotZoneStatus(IsEnable);
            if (null != NotifyChangedEvent)
            {
                NotifyChangedEvent(ROGSYNCFUNC.ROGHOTZONE, Convert.ToInt32(IsEnable));
            }
        }

        // Eco Mode
        // 1 - Eco 256 - SplendidPlus
        // 0 - off
        //
        public static void SetECOModeStatus(bool IsEnable)
        {
            // The payload packs two flags. Bit 0x100 is set when BaseMainWindow.ISACMODEL is true
            // and ATKHelper reports eco mode enabled, and bit 0x01 is set when IsEnable is true.
            // With both true the payload is 0x101, or 257; with only IsEnable it is 1.
            BriveriaWin32API.ATKHelper.SetECOMode(IsEnable);
            ROGRegSetting.SetECOModeStatus(IsEnable);
            int status = 0;
            if ((BaseMainWindow.ISACMODEL) && (ATKHelper.IsEnableECOMode()))
            {
                status = 0x100;
            }
            if (IsEnable)
            {
                status |= 0x01;
            }

            if (null != NotifyChangedEvent)
            {
                NotifyChangedEvent(ROGSYNCFUNC.ROGECOMODE, status);
            }
        }

        //
        // FanOverboost
        //
        public static void SetFanOverboost(int Mode)
        {
            // The second argument is 128 plus Mode, so Mode 2 sends 130. Listeners are then told
            // with a payload of 0 whatever the mode was.
            ValraRenLibrary.ACPISimulationAPIHelper.SendParameter(153, 128 + Mode);

            if (null != NotifyChangedEvent)
            {
                NotifyChangedEvent(ROGSYNCFUNC.ROGFANOVERBOOST, 0);
            }
        }
        /// <summary>
        /// Only the first call creates the control; later calls keep the existing one and ignore
        /// the new handler. The support bits are tested in a fixed order (UWPGameVisual,
        /// UWPSplendid, Splendid, ROGGameVisual) and the first match wins.
        /// </summary>
        public static void SetSplendidChangeEvent(SplendidMessageChangeHandler SplendidEvent)
        {
            if (null == g_SplendidControl)
            {
                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.UWPGameVisual) > 0)
                {
                    g_SplendidControl = new SplendidControl(true, true, SplendidEvent);
                }
                else if ((AppList.SUPPORT_APPLICATION_LIST & AppList.UWPSplendid) > 0)
                {
                    g_SplendidControl = new SplendidControl(true, false, SplendidEvent);
                }
                else if ((AppList.SUPPORT_APPLICATION_LIST & AppList.Splendid) > 0)
                {
                    // Only the two non-UWP variants register a file-system watcher. If no bit
                    // matches, the field stays null and GetSpendidMode and LaunchSplendid do
                    // nothing.
                    g_SplendidControl = new SplendidControl(false, false, SplendidEvent);
                    g_SplendidControl.RegisterFileSystemWatcher();
                }
                else if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ROGGameVisual) > 0)
                {
                    g_SplendidControl = new SplendidControl(false, true, SplendidEvent);
                    g_SplendidControl.RegisterFileSystemWatcher();
                }
            }
        }



        /// <summary>
        /// Created at most once, with its watcher registered right away. A second call with a
        /// different handler changes nothing.
        /// </summary>
        public static void SetGameFirstIVChangeEvent(GameFirstIVChangeHandler GameFirstIVEvent)
        {
            if (null == g_GameFirstIVControl)
            {
                g_GameFirstIVControl = new GameFirestIVControl(GameFirstIVEvent);
                g_GameFirstIVControl.RegisterFileSystemWatcher();
            }
        }

        /// <summary>
        /// Same create-once rule as the GameFirst IV method. Free unregisters this watcher and
        /// nulls the field, so a later call sets it up again.
        /// </summary>
        public static void SetGameFirstIIIChangeEvent(GameFirstMessageChangeHandler GameFirstEvent)
        {
            if (null == g_GameFirstIIIControl)
            {
                g_GameFirstIIIControl = new GameFirestControl(GameFirstEvent);
                g_GameFirstIIIControl.RegisterFileSystemWatcher();
            }
        }

        /// <summary>
        /// Same create-once rule. Free does not touch this field, so the first instance stays in
        /// place after Free.
        /// </summary>
        public static void SetGameFirstVChangeEvent(GameFirstVChangeHandler GameFirstVEvent)
        {
            if (null == g_GameFirstVControl)
            {
                g_GameFirstVControl = new GameFirestVControl(GameFirstVEvent);
                g_GameFirstVControl.RegisterFileSystemWatcher();
            }
        }

        /// <summary>
        /// The registry is written and listeners are notified only when the value changes. Calling
        /// again with the current mode does nothing.
        /// </summary>
        public static void SetUseConnectMode(int UseConnectMode)
        {
            if (ROGRegSetting.UseConnectMode != UseConnectMode)
            {
                ROGRegSetting.UseConnectMode = UseConnectMode;

                if (null != NotifyChangedEvent)
                {
                    NotifyChangedEvent(ROGSYNCFUNC.ROGREMOTECONNECT, UseConnectMode);
                }
            }
        }

        //
        // Geting Status
        // 
        public static bool GetTouchPadStatus()
        {
            // Returns true only when the read status equals TPStatus_Enable. Any other value read
            // counts as disabled.
            bool Status = false;

            if (null == g_TouchPadHelper)
            {
                g_TouchPadHelper = new TouchPadControl();
            }

            if (null != g_TouchPadHelper)
            {
                Status = (TOUCHPAD_STATUS.TPStatus_Enable == g_TouchPadHelper.BriveriaTPStatusRead()) ? true : false;
            }
            return Status;
        }
        //
        // Macro Key profile list
        //
        public static bool GetMacrokeyProfileList(out List<ProfileInfo> m_ProfileList)
        {
            // The list methods test their UWP bit with equality against the whole mask and choose
            // UWP when it is set, the reverse of the setters, which test the desktop bit. They
            // always return true, and the out list is whatever RelayCommandHelper hands back.
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.UWPMacroKey) == AppList.UWPMacroKey)
            {
                RelayCommandHelper.GetApplyProfileList(ValraRenCommonLibrary.ProfileTypeEnum.ROGUWPMarcoKey, out m_ProfileList);
            }
            else
            {
                RelayCommandHelper.GetApplyProfileList(ValraRenCommonLibrary.ProfileTypeEnum.ROGMARCOKEY, out m_ProfileList);
            }
            return true;
        }
        //
        // Aura Core profile list
        //
        public static bool GetROGAuraCoreProfileList(out List<ProfileInfo> m_ProfileList)
        {
            // Picks the UWP Aura Core type when the UWPROGAuraCore bit is set, and the desktop
            // type otherwise.
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.UWPROGAuraCore) == AppList.UWPROGAuraCore)
            {
                RelayCommandHelper.GetApplyProfileList(ValraRenCommonLibrary.ProfileTypeEnum.ROGUWPAuraCore, out m_ProfileList);
            }
            else
            {
                RelayCommandHelper.GetApplyProfileList(ValraRenCommonLibrary.ProfileTypeEnum.ROGAuraCore, out m_ProfileList);
            }
            return true;
        }
        //
        // Aura profile list
        //
        public static bool GetROGAuraProfileList(out List<ProfileInfo> m_ProfileList)
        {
            // Picks the UWP Aura type when the UWPROGAura bit is set, and the desktop type
            // otherwise.
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.UWPROGAura) == AppList.UWPROGAura)
            {
                RelayCommandHelper.GetApplyProfileList(ValraRenCommonLibrary.ProfileTypeEnum.ROGUWPAura, out m_ProfileList);
            }
            else
            {
                RelayCommandHelper.GetApplyProfileList(ValraRenCommonLibrary.ProfileTypeEnum.ROGAura, out m_ProfileList);
            }
            return true;
        }
        //
        // Aura Core profile status
        //
        public static string GetROGAuraCoreProfile(bool IsUWP)
        {
            string ProfileName;
            // The caller chooses UWP or desktop through IsUWP instead of the support bits. A null
            // or empty name becomes the literal "None".
            lock (thisLock)
            {
                if (IsUWP)
                {
                    ProfileName = RelayCommandHelper.GetApplyProfileName(ValraRenCommonLibrary.ProfileTypeEnum.ROGUWPAuraCore);
                }
                else
                {
                    ProfileName = RelayCommandHelper.GetApplyProfileName(ValraRenCommonLibrary.ProfileTypeEnum.ROGAuraCore);
                }
            }

            if (String.IsNullOrEmpty(ProfileName))
            {
                ProfileName = "None";
            }

            return ProfileName;
        }
        //
        // Aura profile status
        //
        public static string GetROGAuraProfile(bool IsUWP)
        {
            string ProfileName;
            // Same pattern as GetROGAuraCoreProfile, also under thisLock, with an empty result
            // mapped to "None".
            lock (thisLock)
            {
                if (IsUWP)
                {
                    ProfileName = RelayCommandHelper.GetApplyProfileName(ValraRenCommonLibrary.ProfileTypeEnum.ROGUWPAura);
                }
                else
                {
                    ProfileName = RelayCommandHelper.GetApplyProfileName(ValraRenCommonLibrary.ProfileTypeEnum.ROGAura);
                }
            }

            if (String.IsNullOrEmpty(ProfileName))
                ProfileName = "None";

            return ProfileName;
        }
        //
        // Get Profile against Application.
        //
        public static string GetMacroKeyProfile(bool IsUWP)
        {
            string ProfileName;
            // Same pattern, for macro-key profiles.
            lock (thisLock)
            {
                if (IsUWP)
                {
                    ProfileName = RelayCommandHelper.GetApplyProfileName(ValraRenCommonLibrary.ProfileTypeEnum.ROGUWPMarcoKey);
                }
                else
                {
                    ProfileName = RelayCommandHelper.GetApplyProfileName(ValraRenCommonLibrary.ProfileTypeEnum.ROGMARCOKEY);
                }
            }

            if (String.IsNullOrEmpty(ProfileName))
            {
                ProfileName = "None";
            }

            return ProfileName;
        }
        //
        // Splendid
        //
        public static void GetSpendidMode()
        {

            // Despite its name, this returns nothing. It only asks an existing Splendid control to
            // show its current mode.
            if (null != g_SplendidControl)
            {
                g_SplendidControl.ShowCurrMode();
            }

        }

        //
        private static string FanBoostFormatString(string fmt, int value)
        {
            // 0 maps to "Auto", 100 to "Max", and any other value to a percent, for example 45 to
            // "45%". The text is then dropped into fmt's {0} slot.
            string _value = null;
            if (value == 0)
                _value = "Auto";
            else if (value == 100)
                _value = "Max";
            else
                _value = String.Format("{0:D}%", value);

            return String.Format(fmt, _value);
        }

        //
        // FanBoost
        //
        public static string GetFanBoostStatus()
        {
            int value = 0;
            string status = String.Empty;

            // Each support bit adds one part. If both are set and the offsets are 0 and 100, the
            // result is "S : Auto    D : Max ". If only docking is set with 45, it is "    D : 45%
            // ". If neither is set, it is empty.
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.SystemFanControl) == AppList.SystemFanControl)
            {
                ROGRegSetting.GetSystemFanOffset(ref value);
                status = FanBoostFormatString("S : {0}", value);
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.DockingFanContrl) == AppList.DockingFanContrl)
            {
                ROGRegSetting.GetDockingFanOffset(ref value);
                // The text built so far becomes part of the format string for the docking value,
                // which is why the system part comes first.
                status = FanBoostFormatString(status + "    D : {0} ", value);
            }
            return status;
        }

        //
        // Get Gamefirst V
        //
        public static void GetGameFirstV()
        {
            if (null != g_GameFirstVControl)
            {
                g_GameFirstVControl.ShowCurrMode();
            }
        }
        //
        // Get Gamefirst IV
        //
        public static void GetGameFirstIV()
        {
            if (null != g_GameFirstIVControl)
            {
                g_GameFirstIVControl.ShowCurrMode();
            }
        }

        //
        // Get Gamefirst III
        //
        public static void GetGameFirstIII()
        {
            if (null != g_GameFirstIIIControl)
            {
                g_GameFirstIIIControl.ShowCurrMode();
            }
        }

        //
        // Light
        //
        public static bool GetLightBarStatus()
        {
            // On the ATK path any nonzero value means on. On the HID path only a return value of
            // exactly 1 means on.
            if (HIDLightBarStatus == 2)
            {
                return (Convert.ToBoolean(BriveriaWin32API.ATKHelper.GetLightBarStatus()));
            }else
            {
                return BriveriaWin32API.ATKHelper.GetHIDLightBarWithEvent() == 1 ? true : false;
            }
        }
        //
        // Audio Wizard
        //
        public static ICEsoundOutputROGMode GetAudioWizard()
        {
            // Returns the enum's FF member when no helper has been created yet, whether by
            // SetAudioWizardStatus or AudioWizardIsInstalled.
            if (null != g_ICEPowerDLLHelper)
            {
                return g_ICEPowerDLLHelper.GetOutputROGMode();
            }
            return ICEsoundOutputROGMode.ICEsoundOutputRogMode_FF;
        }

        //
        // GSyncStatus
        //
        public static string GetGSyncMode()
        {
            string RetGpuMode = string.Empty;

            if (null == DisplayGPUMode)
            {
                // The labels are filled on first use. The field is public, so callers may replace
                // them, and the bounds check below still applies.
                DisplayGPUMode = new string[] { "Discrete Graphics", "Optimus" };
            }

            int GPUMode = BriveriaWin32API.ATKHelper.GetGPUMode();
            // GetGPUMode picks a label by index: 0 gives the first and 1 the second. A negative
            // value or an index past the array gives an empty string.
            if (GPUMode >= 0)
            {
                if ((null != DisplayGPUMode) && (GPUMode < DisplayGPUMode.Length))
                {
                    RetGpuMode = DisplayGPUMode[GPUMode];
                }
            }

            return RetGpuMode;
        }

        //
        // Sonic Studio
        //
        public static bool SonicStudioIsInstalled()
        {
            bool IsExsit = false;

            // Up to three install candidates are probed in order, each setting path, launcher and
            // command together. The first existing executable wins.
            SonicStudioPath = @"C:\Program Files\BRIVERIATeKcomputer.Inc\SS2\UserInterface\SonicStudio.exe";
            SonicStudioLaunchPath = @"C:\Program Files\BRIVERIATeKcomputer.Inc\SS2\UserInterface\SS2UILauncher.exe";
            SonicStudioLaunchCommand = @"/open_module SonicStudio.exe";

            IsExsit = System.IO.File.Exists(SonicStudioPath);

            if (!IsExsit)
            {
                SonicStudioPath = @"C:\Program Files\ObroDor Computer Inc\SS2\UserInterface\SonicStudio.exe";
                IsExsit = System.IO.File.Exists(SonicStudioPath);
                SonicStudioLaunchPath = @"C:\Program Files\ObroDor Computer Inc\SS2\UserInterface\SS2UILauncher.exe";
                SonicStudioLaunchCommand = @"/open_module SonicStudio.exe";
            }

            if (!IsExsit)
            {
                SonicStudioPath = @"C:\Program Files\BRIVERIATeKcomputer.Inc\Sonic Suite 3\Sonic Studio 3\SonicStudio3.exe";
                IsExsit = System.IO.File.Exists(SonicStudioPath);
                SonicStudioLaunchPath = @"C:\Program Files\BRIVERIATeKcomputer.Inc\Sonic Suite 3\Foundation\SS3Svc32.exe";
                SonicStudioLaunchCommand = @"/command SonicStudioSystray OpenUI /start SonicStudioSystray";
            }

            // On failure only the executable path is cleared. The launch path and command keep the
            // third candidate's values.
            if (!IsExsit)
            {
                SonicStudioPath = null;
            }

            return IsExsit;
        }
        //
        //  SonicRadar
        //
        public static bool SonicRadarIsInstalled()
        {
            bool IsExsit = false;
            // Same three-candidate probe as SonicStudioIsInstalled, with the same rule on failure.
            SonicRadarPath = @"C:\Program Files\BRIVERIATeKcomputer.Inc\SS2\UserInterface\SonicRadar.exe";
            SonicRadarLaunchPath = @"C:\Program Files\BRIVERIATeKcomputer.Inc\SS2\UserInterface\SS2UILauncher.exe";
            SonicRadarLaunchCommand = @"/open_module SonicRadar.exe";
            IsExsit = System.IO.File.Exists(SonicRadarPath);

            if (!IsExsit)
            {
                SonicRadarPath = @"C:\Program Files\ObroDor Computer Inc\SS2\UserInterface\SonicRadar.exe";
                IsExsit = System.IO.File.Exists(SonicRadarPath);
                SonicRadarLaunchPath = @"C:\Program Files\ObroDor Computer Inc\SS2\UserInterface\SS2UILauncher.exe";
                SonicRadarLaunchCommand = @"/open_module SonicRadar.exe";
            }

            if (!IsExsit)
            {
                SonicRadarPath = @"C:\Program Files\BRIVERIATeKcomputer.Inc\Sonic Suite 3\Sonic Radar 3\SonicRadar3.exe";
                IsExsit = System.IO.File.Exists(SonicRadarPath);
                SonicRadarLaunchPath = @"C:\Program Files\BRIVERIATeKcomputer.Inc\Sonic Suite 3\Foundation\SS3Svc32.exe";
                SonicRadarLaunchCommand = @"/start SonicRadarSystray /command SonicRadarSystray OpenUI";
            }

            if (!IsExsit)
            {
                SonicRadarPath = null;
            }

            return IsExsit;
        }
        //
        //  GamePlus
        //
        public static bool GamePlusIsInstalled()
        {
            bool IsExsit = false;
            // The fixed path is tried first. If it is missing, the 32-bit registry view's Path
            // value is used instead.
            GamePlusPath = @"C:\Program Files (x86)\ASUS\ROG GamePlus\ROGOSDConsole.exe";

            try
            {
                if (System.IO.File.Exists(GamePlusPath))
                {
                    IsExsit = true;
                }
                else
                {
                    GamePlusPath = null;
                    // Any exception from the registry or file checks is swallowed, and the method
                    // then returns false.
                    RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    if (null != hklm)
                    {
                        RegistryKey rk = hklm.OpenSubKey("SOFTWARE\\BRIVERIA\\ROG GamePlus", false);
                        if (null != rk)
                        {
                            object objPathValue = rk.GetValue("Path");

                            if (null != objPathValue)
                            {
                                // The path from the registry is kept even when that file does not
                                // exist, so GamePlusPath can be non-null while the result is
                                // false.
                                GamePlusPath = objPathValue.ToString();

                                if (!String.IsNullOrEmpty(GamePlusPath) && System.IO.File.Exists(GamePlusPath))
                                {
                                    IsExsit = true;
                                }
                            }
                            rk.Close();
                        }
                        hklm.Close();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return IsExsit;
        }
        //
        //  GeForce
        //
        public static bool GeForceIsInstalled()
        {
            bool IsExsit = false;
            GeForcePath = @"C:\Program Files (x86)\NVIDIA Corporation\NVIDIA GeForce Experience\LaunchGFExperience.exe";

            try
            {
                if (System.IO.File.Exists(GeForcePath))
                {
                    IsExsit = true;
                }
                else
                {
                    // Opened with the default registry view, unlike the GamePlus check, which asks
                    // for the 32-bit view. GeForcePath is cleared before the value is read.
                    RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\NVIDIA Corporation\\Global\\GFExperience", false);
                    GeForcePath = null;
                    if (rk != null)
                    {
                        object objPathValue = rk.GetValue("FullPath");

                        if (null != objPathValue)
                        {
                            GeForcePath = objPathValue.ToString();

                            if (!String.IsNullOrEmpty(GeForcePath) && System.IO.File.Exists(GeForcePath))
                            {
                                IsExsit = true;
                            }
                        }
                        rk.Close();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return IsExsit;
        }

        //
        // Gpu Switch Message
        //
        public static void SendGPUSwitcherMessage()
        {
            GPUSwitcherControl.DisplaySwitchMessage();
        }
        //
        // Launch Splendid
        //
        public static void LaunchSplendid()
        {
            if (null != g_SplendidControl)
            {
                g_SplendidControl.LaunchApp();
            }
        }
        //
        // Is exsit HID Smart Lightbar
        //
        public static bool IsExistHIDLightBar()
        {
            HIDLightBarStatus = BriveriaWin32API.ATKHelper.GetHIDLightBarWithEvent();
            OblaNix.Tile.ViewModel.LightBarControl_ViewModel.HIDLightBarStatus = HIDLightBarStatus;

            return (HIDLightBarStatus != 2);
        }

        //
        // XSplit Gamecaster
        //
        public static bool XSplitIsInstalled()
        {
            bool IsExsit = false;

            try
            {
                // If the fixed path is missing and the registry fallback fails, XSplitPath still
                // holds this default even though the result is false.
                XSplitPath = @"C:\Program Files (x86)\SplitmediaLabs\XSplit Gamecaster\XSplit.Gamecaster.exe";

                if (System.IO.File.Exists(XSplitPath))
                {
                    IsExsit = true;
                }
                else
                {
                    RegistryKey hklm = Registry.LocalMachine;
                    RegistryKey rk = null;
                    if (Environment.Is64BitOperatingSystem)
                    {
                        // On a 64-bit system the key is read from the Wow6432Node branch directly.
                        rk = hklm.OpenSubKey("SOFTWARE\\Wow6432Node\\SplitmediaLabs\\XSplitGC\\Backup", false);
                    }
                    else
                    {
                        rk = hklm.OpenSubKey("SOFTWARE\\SplitmediaLabs\\XSplitGC\\Backup", false);
                    }

                    if (rk != null)
                    {
                        // The "NotFound" default covers a missing value, and the same text marks
                        // the case where there is no usable path.
                        object objPathValue = rk.GetValue("Cultures", "NotFound");
                        string LanguagePath = "NotFound";

                        if (null != objPathValue)
                        {
                            LanguagePath = objPathValue.ToString();
                        }

                        if (LanguagePath != "NotFound")
                        {
                            System.IO.DirectoryInfo directoryLanguage = new System.IO.DirectoryInfo(LanguagePath);

                            if (directoryLanguage.Exists)
                            {
                                // The executable is expected in the parent of the Cultures folder.
                                // For example, D:\Apps\XS\Cultures gives
                                // D:\Apps\XS\XSplit.Gamecaster.exe. A drive root has no parent,
                                // which throws, and the catch below returns false.
                                directoryLanguage = directoryLanguage.Parent;

                                LanguagePath = directoryLanguage.FullName + "\\XSplit.Gamecaster.exe";

                                if (System.IO.File.Exists(LanguagePath))
                                {
                                    XSplitPath = LanguagePath;
                                    IsExsit = true;
                                }
                            }
                        }

                        rk.Close();
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return IsExsit;
        }
        //
        // Audio Wizard
        //
        public static bool AudioWizardIsInstalled()
        {

            // Each successful call replaces the existing helper with a new one. The path is
            // recorded only if initialization succeeds.
            if (ValraRenLibrary.ICEPowerDLLHelper.IsInstalled())
            {
                g_ICEPowerDLLHelper = new ValraRenLibrary.ICEPowerDLLHelper();

                if (g_ICEPowerDLLHelper.Initializtion())
                {
                    AudioWizardPath = ICEPowerDLLHelper.g_InstalledPath;
                    return true;
                }
            }
            return false;
        }
        //
        // Is support ConnectMode
        //
        public static bool IsSupportConnectMode
        {
            get
            {
                bool IsSupport = false;
                try
                {
                    // Reads from the 64-bit registry view. A missing key or value gives false, and
                    // a value that is not an int throws InvalidCastException, which is caught and
                    // also gives false.
                    RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    if (null != hklm)
                    {
                        RegistryKey rk = hklm.OpenSubKey("SOFTWARE\\BRIVERIA\\ROG Gaming Center", false);
                        if (null != rk)
                        {
                            IsSupport = (int)rk.GetValue("IsSupportConnectMode", 0) == 1 ? true : false;
                        }

                    }
                }
                catch (Exception ex)
                {
                }
                return IsSupport;
            }
        }

        #region Run Command
        //
        // Launch
        //
        public static int RunProcess(string filePath, string fileName, string argument)
        {
            // Returns -1 when fileName is null or empty, when starting the process fails, and when
            // any other exception occurs.
            int exitCode = -1;

            try
            {
                if (!String.IsNullOrEmpty(fileName))
                {
                    ProcessStartInfo processStartInfo = new ProcessStartInfo();
                    processStartInfo.CreateNoWindow = false;
                    processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processStartInfo.FileName = fileName;
                    processStartInfo.WorkingDirectory = filePath;
                    processStartInfo.Arguments = argument;

                    System.Diagnostics.Process launch = new System.Diagnostics.Process();
                    launch.StartInfo = processStartInfo;
                    launch.Start();
                    // Blocks the calling thread for up to 300000 ms, which is five minutes. If the
                    // process is still running then, reading ExitCode throws, and the catch turns
                    // that into -1.
                    launch.WaitForExit(300000);
                    exitCode = launch.ExitCode;
                }

            }
            catch (Exception ex)
            {
                exitCode = -1;
            }

            return exitCode;
        }
        #endregion


    }

}
