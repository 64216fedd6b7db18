using System;
using System.Collections.Generic;
using ValraRenLibrary;
using ValraRenLibrary.MacroKeyWrapper;
using ValraRenLibrary.ROGRegistry;

namespace ValraRenCommonLibrary
{
    /// <summary>
    /// Profile applications the gaming profiles drive. The names after the first of each value are the Android service's names for it.
    /// </summary>
    public enum ProfileTypeEnum
    {
        ROGMARCOKEY = 0,
        ROGUWPMarcoKey = 1,
        ROGAura = 2,
        ROGUWPAura = 3,
        ROGAuraCore = 4,
        ROGUWPAuraCore = 5,
        ThirdPartyApp = ROGMARCOKEY,
        UWPThirdPartyApp = ROGUWPMarcoKey,
        AURA = ROGAura,
        AURACORE = ROGAuraCore,
        UWPAURACORE = ROGUWPAuraCore,
    }

    /// <summary>
    /// What the desktop app and the Android service relay to one another and to the profile applications: the profiles of
    /// Macro Key (its DLL) and of Aura / Aura Core and the UWP applications (their relay), the GPU description, the GPU
    /// performance limiter and the real TurboGear mode.
    /// </summary>
    public static class RelayCommandHelper
    {
        /// <summary>
        /// "BRIVERIA ROG Gaming Center Window Control MESSAGE"
        /// </summary>
        public static uint ControlMessage = 0;

        /// <summary>
        /// Description of the graphics card, published by the GPU control helper
        /// </summary>
        public static string GPUHardwareInformation { get; set; }

        /// <summary>
        /// Policy of the GPU performance limiter (-1 unknown), as the desktop app's limiter tile records it
        /// </summary>
        public static int GPUPerLimiterID
        {
            get { return ROGRegSetting.GPUPerLimiterID; }
            set { ROGRegSetting.GPUPerLimiterID = value; }
        }

        public static int RealTurboGearMode
        {
            get { return ROGRegSetting.GetRealTurboGearMode(); }
        }

        public static bool SetApplyProfile(ProfileTypeEnum ProfileType, string ProfileID)
        {
            if (ProfileType == ProfileTypeEnum.ROGMARCOKEY)
            {
                MacroKeyHelper macroKey = new MacroKeyHelper();
                bool result = macroKey.LoadMacroKeyDllLibrary() && macroKey.SetApplyProfileByID(ProfileID);
                macroKey.ReleaseMacroKeyDllLibrary();
                return result;
            }
            return ProfileRelay.SetApplyProfile(ProfileType, ProfileID);
        }

        public static bool GetApplyProfileList(ProfileTypeEnum ProfileType, out List<ProfileInfo> ProfileList)
        {
            if (ProfileType == ProfileTypeEnum.ROGMARCOKEY)
            {
                MacroKeyHelper macroKey = new MacroKeyHelper();
                bool result = macroKey.LoadMacroKeyDllLibrary() & macroKey.GetProfileItemsList(out ProfileList);
                macroKey.ReleaseMacroKeyDllLibrary();
                return result;
            }
            return ProfileRelay.GetApplyProfileList(ProfileType, out ProfileList);
        }

        /// <summary>
        /// Name of the profile the application applies now ("None" when it has none)
        /// </summary>
        public static string GetApplyProfileName(ProfileTypeEnum ProfileType)
        {
            if (ProfileType == ProfileTypeEnum.ROGMARCOKEY)
            {
                MacroKeyHelper macroKey = new MacroKeyHelper();
                macroKey.LoadMacroKeyDllLibrary();
                string name = macroKey.GetApplyProfileName(0);
                macroKey.ReleaseMacroKeyDllLibrary();
                return name;
            }
            return ProfileRelay.GetApplyProfileName(ProfileType);
        }
    }

    /// <summary>
    /// Registry changes the desktop app announces (REGISTRY_NOTIFY_CHANGE) and the Splendid state
    /// </summary>
    public static class RelayCommandNotifyHelper
    {
        public static event Action RegistryChangeAction;

        public static void NotifyChange()
        {
            Action handler = RegistryChangeAction;
            if (handler != null)
                handler();
        }

        public static int SplendidMode
        {
            get { return (int)ValraRenLibrary.SplendidControl.GetSplendidMode(); }
        }

        /// <summary>
        /// Splendid reports a mode that can be set
        /// </summary>
        public static bool IsSplendidSpportMode
        {
            get { return ValraRenLibrary.SplendidControl.GetSplendidMode() != ValraRenLibrary.ESplendidMode.ESM_NONE; }
        }
    }
}
