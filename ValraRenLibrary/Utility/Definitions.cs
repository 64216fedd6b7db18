using System;

namespace ValraRenLibrary
{
    /// <summary>
    /// Bits of the applications and functions this machine supports (SUPPORT_APPLICATION_LIST, and the mask sent to the phone)
    /// </summary>
    public static class AppList
    {
        public static UInt64 SUPPORT_APPLICATION_LIST = 0;

        public const UInt64 TurboGear = 1UL << 0;
        public const UInt64 AudioWizard = 1UL << 1;
        public const UInt64 SmartGuesture = 1UL << 2;
        public const UInt64 GameFirst3 = 1UL << 3;
        public const UInt64 GameFirst4 = 1UL << 4;
        public const UInt64 Splendid = 1UL << 5;
        public const UInt64 UWPSplendid = 1UL << 6;
        public const UInt64 ROGGameVisual = 1UL << 7;
        public const UInt64 UWPGameVisual = 1UL << 8;
        public const UInt64 MarcoKey = 1UL << 9;
        public const UInt64 UWPMacroKey = 1UL << 10;
        public const UInt64 ROGAura = 1UL << 11;
        public const UInt64 UWPROGAura = 1UL << 12;
        public const UInt64 ROGAuraCore = 1UL << 13;
        public const UInt64 UWPROGAuraCore = 1UL << 14;
        public const UInt64 FanOverBoost = 1UL << 15;
        public const UInt64 FanOverBoost2 = 1UL << 16;
        public const UInt64 SystemFanControl = 1UL << 17;
        public const UInt64 DockingFanContrl = 1UL << 18;
        public const UInt64 ECOMode = 1UL << 19;
        public const UInt64 DisableROGKey = 1UL << 20;
        public const UInt64 LightBarControl = 1UL << 21;
        public const UInt64 HotZone = 1UL << 22;
        public const UInt64 ESSControl = 1UL << 23;
        public const UInt64 ThermalPolicy = 1UL << 24;
        public const UInt64 NvidiaPerformanceLimit = 1UL << 25;
        public const UInt64 SonicRadar = 1UL << 26;
        public const UInt64 SonicStudio = 1UL << 27;
        public const UInt64 XSplitGamecaster = 1UL << 28;

        public const UInt64 GameFirst = GameFirst3;
        public const UInt64 ELVAVELAura = ROGAura;
        public const UInt64 ELVAVELAuraCore = ROGAuraCore;
        public const UInt64 DisableELVAVELKey = DisableROGKey;
    }

    /// <summary>
    /// wParam of the "Sync ROG Gaming Center Message With Other Application" message between the desktop app and the Android service.
    /// The names after the first of each value are the other programs' names for it.
    /// </summary>
    public enum ROGSYNCFUNC
    {
        ATK_ESS = 0,
        ATK_HOTZONE = 1,
        ATK_LIGHTBAR = 2,
        WIN_KEY_STATUS = 3,
        ELVAVEL_KEY_STATUS = 4,
        TPControl_STATUS = 5,
        THERMAL_POLICY_STATUS = 6,
        ECOMODE_STATUS = 7,
        FAN_OVERBOOST_STATUS = 8,
        ATK_SYSTEMFAN = 9,
        ATK_DOCKINGFAN = 10,
        STEAMVR_DEVICE_SYNC_STATUS = 11,
        STEAMVR_DEVICE_CONNECT_REQUEST = 12,
        STEAMVR_DEVICE_SYNC_GIRD_STATUS = 13,
        FORCE_REINITIZATION = 14,
        REGISTRY_NOTIFY_CHANGE = 15,
        TOUCHPAD_HOTKEY = 16,
        STEAMVR_DEVICE_SYNC_GIRD_CONFIRM = 17,
        ICE_Wizard = 18,
        NBSHARE = 19,
        ROGGAMEPLUSE = 20,
        /// <summary>The desktop app's touchpad tile: 1 = disabled (TPControl_STATUS and the phone: 1 = enabled)</summary>
        DISABLE_TOUCHPAD = 21,

        ROGESSPLAER = ATK_ESS,
        AURA_SYNC_ESS = ATK_ESS,
        ROGHOTZONE = ATK_HOTZONE,
        AURA_SYNC_SPLENDID = ATK_HOTZONE,
        ROGLIGHT = ATK_LIGHTBAR,
        LIGHTBAR = ATK_LIGHTBAR,
        AURA_SYNC_LOGO = WIN_KEY_STATUS,
        DISABLE_ROGKEY = ELVAVEL_KEY_STATUS,
        ROGTOUCHPAD = TPControl_STATUS,
        ROGTHERMALPOLICY = THERMAL_POLICY_STATUS,
        ROGECOMODE = ECOMODE_STATUS,
        ROGFANOVERBOOST = FAN_OVERBOOST_STATUS,
        SYS_FAN = ATK_SYSTEMFAN,
        FUNC_DOCK_FAN = ATK_DOCKINGFAN,
        SYNCEXITFOUNC = STEAMVR_DEVICE_SYNC_STATUS,
        SWITCHLG = STEAMVR_DEVICE_SYNC_STATUS,
        NOTIFICATIONFORACCEPT = STEAMVR_DEVICE_CONNECT_REQUEST,
        RECONNECTION = STEAMVR_DEVICE_SYNC_GIRD_STATUS,
        ROGGAMEPLUSPROFILECHANGE = STEAMVR_DEVICE_SYNC_GIRD_STATUS,
        ROGREMOTECONNECT = FORCE_REINITIZATION,
    }

    /// <summary>
    /// One profile of the Macro Key or Aura application
    /// </summary>
    public class ProfileInfo
    {
        public string ID { get; set; }
        public string ProfileName { get; set; }
    }

    public delegate void NotifyStatusChangedDelegate(ROGSYNCFUNC SyncFunction, int Value);

    /// <summary>
    /// lParam of the window-key message to the ROG key window
    /// </summary>
    public enum WinKeyCommand
    {
        WIN_KEY_DISABLE = 0,
        WIN_KEY_ENABLE = 1,
        DISABLE_WINKEY = WIN_KEY_DISABLE,
        ENABLE_WINKEY = WIN_KEY_ENABLE,
        WinKeyStats_Disabled = WIN_KEY_DISABLE,
        WinKeyStats_Enabled = WIN_KEY_ENABLE,
    }

    public delegate void DisableWinKeyHandle(int wParam, int lParam);

    /// <summary>
    /// Touchpad state (GamingCenterHelper.TOUCH_PAD_CONTROL values)
    /// </summary>
    public enum TOUCHPAD_STATUS
    {
        TPS_DISABLE = 0,
        TPS_ENABLE = 1,
        TPStatus_Off = TPS_DISABLE,
        TPStatus_On = TPS_ENABLE,
        TPStatus_Diable = TPS_DISABLE,
        TPStatus_Enable = TPS_ENABLE,
        TOUCHPAD_STATUS_ON = TPS_ENABLE,
    }

    /// <summary>
    /// Audio Wizard (ICEsound) modes; the values are the ones the gaming profiles store
    /// </summary>
    public enum ICEsoundOutputROGMode
    {
        eICEsoundOutputROGMode_WarRoom = 1,
        eICEsoundOutputROGMode_BattleGround = 2,
        eICEsoundOutputROGMode_Multi = 3,
        eICEsoundOutputROGMode_Action = 4,
        eICEsoundOutputROGMode_Soundscape = 5,
        eICEsoundOutputROGMode_Off = 6,
        ICEsoundOutputRogMode_FF = 0xFF,
        AW_ROG_MODE_OFF = eICEsoundOutputROGMode_Off,
    }

    public enum ICEsoundOutputNormalMode
    {
        AW_MODE_OFF = 0,
    }

    public enum ICEsoundOutputPath
    {
        ICESOUND_OUTPUT_SPEAKER = 0,
    }

    public delegate void ICEsoundChangeEventHandle(int EventType);

    public enum EGamingFirstIIIMode
    {
        Off = -1,
        Optimization = 0,
        Game = 1,
        MediaStreaming = 2,
        FileSharing = 3,
    }

    public delegate void GameFirstMessageChangeHandler(UInt64 AppList, EGamingFirstIIIMode Mode);
    public delegate void GameFirstIVChangeHandler(UInt64 AppList, string Mode);
    public delegate void GameFirstVChangeHandler(UInt64 AppList, string Mode);

    /// <summary>
    /// Splendid display modes; 1-4 are the profile's Normal, Theater, Vivid and Manual
    /// </summary>
    public enum ESplendidMode
    {
        ESM_NONE = 0,
        ESM_STANDARD = 1,
        ESM_MOVIE = 2,
        ESM_GAMMA = 3,
        ESM_MANUALMODE = 4,
        ESM_EYECARE = 5,
        ESM_NORMAL = 6,
        ESM_SOFTNESS = 7,
    }

    public delegate void SplendidMessageChangeHandler(UInt64 AppList, ESplendidMode Mode);

    public static class GAMING_CENTER_CONFIG
    {
        /// <summary>
        /// Width of an application tile, in tile columns
        /// </summary>
        public enum APP_TILE_ORIGIN_WIDTH_RATE
        {
            ONE = 1,
            TWO = 2,
        }
    }

    /// <summary>
    /// Real TurboGear modes (registry RealTurboGearMode); the ROG charger forces 0
    /// </summary>
    public enum TURBO_GEAR_STATUS
    {
        TURBO_GEAR_ROG_CHARGER = 0,
    }

    /// <summary>
    /// lParam and wParam of the ROG key control message to the "ROGGamingKey" window
    /// </summary>
    public enum RogkeyControlEnum
    {
        DisablroGKey = 0,
        EnableroGKey = 1,
    }

    public enum RogkeyOperatorEnum
    {
        SetEnableOrDisablELVAVELKey = 0x2,
    }

    public static class ELVAVELValueDefinition
    {
        /// <summary>
        /// TurboGear modes a configuration supports (bit 1 automatic, bit 2 manual)
        /// </summary>
        public enum TURBOGEAR_RELATIVE_VALUE
        {
            TURBOGEAR_MODE_RELATIVE_MANUAL = 2,
            TURBOGEAR_MODE_RELATIVE_AUTOMANUAL = 3,
        }
    }
}
