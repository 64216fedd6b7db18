namespace BriveriaWin32API
{
    /// <summary>
    /// Docking state reported by the ATK driver
    /// </summary>
    public enum DOCKING_STATUS
    {
        DOCKING_STATUS_NO_SUPPORT = 0,
        DOCKING_STATUS_DISCONNECT = 0x10000,
        DOCKING_STATUS_CONNECT = 0x20000,
        STATUS_888 = 0x888,
        UNPLUG_FROM_DOCK = DOCKING_STATUS_NO_SUPPORT,
        DOCKING_TO_EXPANSION_SLOT = DOCKING_STATUS_DISCONNECT,
        DOCKING_TO_MOTHERBOARD = DOCKING_STATUS_CONNECT,
        STATUS_000 = DOCKING_STATUS_CONNECT,
    }

    /// <summary>
    /// Power sources of a machine with a battery base and a dock bay
    /// </summary>
    public enum DOUBLE_POWER_STATUS
    {
        POWERSTATUS_NO_SUPPORT = 0,
        POWERSTATUS_ACDC = 0x100,
        POWERSTATUS_BATTERY = 0x200,
        POWERSTATUS_ALLPOWER = 0x300,
        UNPLUG_ALL_POWER_SOURCE = POWERSTATUS_NO_SUPPORT,
        DOCK_BAY_BASE_ON = POWERSTATUS_ACDC,
        BATT_BASE_ON = POWERSTATUS_BATTERY,
        NO_DOUBLE_CONFIGURUATION = POWERSTATUS_ALLPOWER,
    }

    /// <summary>
    /// wParam of the "ACPI Notification through ATKHotkey from BIOS" message
    /// </summary>
    public enum ATKNotifyCode
    {
        TOUCHPAD_MODE = 107,
        DOCKING_MODE = 117,
        ADODMODE = 121,
        FAN_OVERBOOST_HOTKEY_MODE = 174,
        PROFILEMODE = 186,
    }

    /// <summary>
    /// The functions the ATK driver of this machine supports
    /// </summary>
    public struct SupportATKFunc
    {
        public bool FanOverboost;
        public bool SystemFan;
        public bool DockingFan;
        public bool ECOMode;
        public bool LightBar;
        public bool HotZone;
        public bool ESS;
        public bool ThermalPolicy;
    }
}
