/*
 * Builds a machine-information XML document, returned as a byte array, from system queries, a
 * monitor pipe, a tuning configuration and a set of installed helper utilities, and it also
 * applies single hardware settings. InitialDeviceInformation fills one fresh document in a fixed
 * order (device, tuning, CPU, GPU, performance limit, manual GPU offsets, utilities) and returns a
 * bit mask of the utilities it detected. MonitorInformation refreshes a document kept in a static
 * field, writing only the values that change at run time. Every section is written only after
 * SelectElementWithCreate returns true for its path. The public setters change the hardware first,
 * write the registry copy on success where they keep one, and then may post a sync notice through
 * AsyncROGGaminCenterStatus.
 */
using ValraRenCommonLibrary;
using ValraRenLibrary;
using ValraRenXMLHelper;
using System;
using System.Globalization;
using System.Text;
using Windows.Storage;
using ELVAVELMonitorInformation = ValraRen.ROGHelper.MonitorInformation;
using ROGRegistry = ValraRenLibrary.ROGRegistry;
using ROGSystemInformation = ValraRenLibrary.ROGSystemInformation;
using MacroKeyWrapper = ValraRenLibrary.MacroKeyWrapper;
using ELVAVELFreeUpMemory = ValraRenLibrary.ELVAVELFreeUpMemory;
using ELVAVELAuraHelperWrapper = ValraRenLibrary.ELVAVELAuraHelperWrapper;
using ELVAVELMachineInformationXMLHelper = ValraRenXMLHelper.ELVAVELMachineInformationXMLHelper;

namespace SelriNia
{
    /// <summary>
    /// Static-only helper. All of its state lives in static fields, so every caller in the process
    /// shares the cached monitor document, the tuning limits, the overclock type and the light-bar
    /// probe result.
    /// </summary>
    public class InitializationHelper
    {
        #region PRIVATE DATA
        /// <summary>
        /// Fixed en-US culture passed to string.Format and ToString for voltage, usage and clock
        /// values, so decimals are written with a dot, e.g. 1.25 rather than 1,25 under a
        /// comma-decimal culture.
        /// </summary>
        private static CultureInfo g_EnglishCulture = new CultureInfo("en-US");
        /// <summary>
        /// These two fields hold the GPU clock and memory offset limits in whole thousands, derived
        /// in TurboGearInformation. For example, a limit string of "200000" stores 200, and
        /// anything under 1000 or unparseable stores 0.
        /// </summary>
        private static int GPUOClkMax = 0;
        private static int GPUMemMax = 0;
        /// <summary>
        /// Holds the last value read by IsExistHIDLightBar, where 2 counts as no HID light bar.
        /// LightBarStatus uses the same test to pick the ATK setter over the HID setter. Because it
        /// starts at 2, the ATK path is used until the probe has run.
        /// </summary>
        static uint HIDLightBarStatus = 2;

        /// <summary>
        /// Overclock mode from the last InitialDeviceInformation call, filled through
        /// TurboGearInformation's out parameter. It decides whether the TurboGear bit and the
        /// manual GPU offsets are added.
        /// </summary>
        static int OverClockType = 0;

        #endregion

        #region PRIVATE METHOD 
        /// <summary>
        /// Writes disk and memory text under DevInfo on every call. Processor, model, version, user
        /// name and GPU hardware details are added only when fullinformation is true.
        /// MonitorInformation passes false so that only the two changing values are refreshed.
        /// </summary>
        static private void DeviceInformation(ref ELVAVELMachineInformationXMLHelper.ELVAVELMachineInformation machineInfo, bool fullinformation)
        {
            // This query runs before the element check, so the system call happens even when
            // DevInfo cannot be selected.
            ROGSystemInformation.SystemInformationHelper.DisplaySystemInformation(out string disk, out string memory);
            if (machineInfo.SelectElementWithCreate("DevInfo", true))
            {
                if(true == fullinformation)
                {
                    machineInfo.GPUHardwareInformation = RelayCommandHelper.GPUHardwareInformation;
                    machineInfo.ProcessorName = ROGSystemInformation.SystemInformationHelper.ProcessorName();
                    machineInfo.ProduceModel = ROGSystemInformation.SystemInformationHelper.ProduceModel();
                    machineInfo.ELVAVELGaminCenterVersion = ROGSystemInformation.SystemInformationHelper.ELVAVELGaminCenterVersion();
                    machineInfo.UserName = ROGSystemInformation.SystemInformationHelper.GetDisplayName();
                }
                machineInfo.DiskInformation = disk;
                machineInfo.MemoryInformation = memory;
            }
        }

        /// <summary>
        /// Reads the tuning configuration and records the version, the supported mode and the real
        /// mode, but only when the CPU model matches and the TurboGear element can be selected.
        /// OverClockType is set to 0 first, so a non-matching CPU reports 0.
        /// </summary>
        static private void TurboGearInformation(ref ELVAVELMachineInformationXMLHelper.ELVAVELMachineInformation machineInfo, out int OverClockType)
        {
            ELVAVELTurboGearConfiguration turbogearConfig = new ELVAVELTurboGearConfiguration(true);

            OverClockType = 0;
            if (turbogearConfig.CPUModelIsMatch() &&
                machineInfo.SelectElementWithCreate("TurboGear", true))
            {
                int TurboGearMode = turbogearConfig.SupportOverClockMode; 
                OverClockType = turbogearConfig.OverClockType;
                machineInfo.TurboGearVersion = turbogearConfig.GetConfigureVersion;
                machineInfo.SupportTurboGearMode = TurboGearMode;
                //get realturbogearmode
                machineInfo.RealTurboGearMode = ROGRegistry.ROGRegSetting.GetRealTurboGearMode();
                // GPU offset limits are read only for the two manual-capable modes and, within
                // them, only for the two CPU-sync GPU overclock types. Any other combination
                // leaves the OC fields and the static GPU limits as they were.
                if (TurboGearMode == (int)ELVAVELValueDefinition.TURBOGEAR_RELATIVE_VALUE.TURBOGEAR_MODE_RELATIVE_AUTOMANUAL || 
                    TurboGearMode == (int)ELVAVELValueDefinition.TURBOGEAR_RELATIVE_VALUE.TURBOGEAR_MODE_RELATIVE_MANUAL)
                {
                    if (OverClockType == (int)ELVAVELTurboGearConfiguration.OverClockMode.CPU_SYNC_GPU_AUTOMANUAL || 
                        OverClockType == (int)ELVAVELTurboGearConfiguration.OverClockMode.CPU_SYNC_GPU_UNIQUE_AUTOMANUAL)
                    {
                        if (turbogearConfig.SelectedGPUManualLimitSection())
                        {
                            string Temp = turbogearConfig.GraphicsOffsetLimit;
                            // TryParse yields 0 on failure, so an empty or non-numeric limit also
                            // ends as 0. For example, "150000" parses to 150000 and is stored as
                            // 150, while "800" is stored as 0.
                            int.TryParse(Temp, out GPUOClkMax);
                            if (GPUOClkMax >= 1000)
                                GPUOClkMax /= 1000;
                            else
                                GPUOClkMax = 0;
                            // The XML receives the raw limit string, not the divided value kept in
                            // the static field; the memory limit below follows the same pattern.
                            machineInfo.OCClkMax = Temp;
                            machineInfo.OCClkMin = turbogearConfig.GraphicsOffsetLowerLimit;

                            Temp = turbogearConfig.MemoryOffsetLimit;
                            int.TryParse(Temp, out GPUMemMax);
                            if (GPUMemMax >= 1000)
                                GPUMemMax /= 1000;
                            else
                                GPUMemMax = 0;

                            machineInfo.OCMemMax = Temp;
                            machineInfo.OCMemMin = turbogearConfig.MemoryOffsetLowerLimit;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Probes each helper utility in turn, writes its current state under a Utility/ path and
        /// ORs its AppList bit into the returned mask. Each Status assignment follows the
        /// SelectElementWithCreate call for its own path, so the order of select-then-write must be
        /// kept when adding a utility.
        /// </summary>
        static private UInt64 LaunchUtilityInformation(ref ELVAVELMachineInformationXMLHelper.ELVAVELMachineInformation machineInfo, int OverClockTypem)
        {
            UInt64 appMask = 0;
            // Same ID that GPUPeflimit writes, here placed under Utility/GPULimit. A negative ID
            // is reported as "0".
            int GPUPerfLimitID = RelayCommandHelper.GPUPerLimiterID;
            if (machineInfo.SelectElementWithCreate("Utility/GPULimit", true))
            {
                if (GPUPerfLimitID >= 0)
                    machineInfo.Status = GPUPerfLimitID.ToString();
                else
                    machineInfo.Status = 0.ToString();
            }

            //ICE
            int iceActiveMode = 0;
            // The ICE mode is also stored in the static AudioWizardMode of the network helper. The
            // helper is closed only when Initializtion and the element selection both succeed.
            if (ICEPowerDLLHelper.IsInstalled())
            {
                ICEPowerDLLHelper icePowerHelper = new ICEPowerDLLHelper();
                if (icePowerHelper.Initializtion() &&
                    machineInfo.SelectElementWithCreate("Utility/ICEPower", true))
                {
                    appMask |= AppList.AudioWizard;
                    ROGGamingCenterNetworkHelper.AudioWizardMode = icePowerHelper.GetOutputELVAVELMode();
                    iceActiveMode = (int)ROGGamingCenterNetworkHelper.AudioWizardMode;
                    machineInfo.Status = iceActiveMode.ToString();
                    icePowerHelper.Close();
                }
            }


            #region BriveriaTPSmartGestureV5
            // The TouchPad bit and element are added once the helper is installed, even if the
            // helper then fails to initialise, in which case Status is not written. On success the
            // status is "True" only for TPStatus_On.
            if (TouchPadControl.IsInstalled())
            {
                if (machineInfo.SelectElementWithCreate("Utility/TouchPad", true))
                {
                    appMask |= AppList.SmartGuesture;
                    TouchPadControl mTouchPadHelper = new TouchPadControl();
                    if (mTouchPadHelper.IsInitization)
                    {
                        machineInfo.Status = ((mTouchPadHelper.BriveriaTPStatusRead() == TOUCHPAD_STATUS.TPStatus_On) ? (true) : (false)).ToString();
                        mTouchPadHelper.Uninitization();
                        mTouchPadHelper = null;
                    }
                }
            }
            #endregion

            #region GameFirestIV
            // Version IV takes precedence. The older GameFirst element is checked only when IV is
            // absent or lacks sync support, so at most one of the two bits is set.
            if(GameFirestIVControl.IsInstalled() && GameFirestIVControl.IsSupportSync())
            {
                if (machineInfo.SelectElementWithCreate("Utility/GameFirstIV", true))
                {
                    appMask |= AppList.GameFirst4;
                    ROGGamingCenterNetworkHelper.g_CurrGameFirstIVMode = GameFirestIVControl.GetGameFirstIVMode();
                    // Status is the IV mode as stored in the static helper field, whereas the
                    // version III branch writes the enum's integer value.
                    machineInfo.Status = ROGGamingCenterNetworkHelper.g_CurrGameFirstIVMode;
                }
            }
            else if (GameFirestControl.IsInstalled() &&
                machineInfo.SelectElementWithCreate("Utility/GameFirst", true))
            {
                appMask |= AppList.GameFirst3;
                EGamingFirstIIIMode opmode = GameFirestControl.GetGameFirstIIIMode();
                ROGGamingCenterNetworkHelper.g_CurGameFirstIIIMode = opmode;
                machineInfo.Status = ((int)opmode).ToString();
            }
            #endregion

            #region Splendid
            // SplendidWithEyeCare is "gv" when IsGameVisual is set, otherwise "True" or "False"
            // from the eye-care support check. The mode and support flags are copied into the
            // network helper statics before they are written.
            if (SplendidControl.IsInstalled() &&
                machineInfo.SelectElementWithCreate("Utility/Splendid", true))
            {
                appMask |= AppList.Splendid;
                if (SplendidControl.IsGameVisual)
                    machineInfo.SplendidWithEyeCare = "gv";
                else
                    machineInfo.SplendidWithEyeCare = SplendidControl.IsSupportEyecareMode().ToString();
                ROGGamingCenterNetworkHelper.g_CurSplendidMode = (ESplendidMode)RelayCommandNotifyHelper.SplendidMode;
                ROGGamingCenterNetworkHelper.g_IsSplendidSupportMode = RelayCommandNotifyHelper.IsSplendidSpportMode;
                machineInfo.Status = RelayCommandNotifyHelper.SplendidMode.ToString();
                machineInfo.IsEnabled = ROGGamingCenterNetworkHelper.g_IsSplendidSupportMode.ToString();
            }
            #endregion

            #region MarcoKey
            // Desktop DLL detection is tried first. The packaged variant, looked up by a fixed
            // package family name, is counted only when the DLL check or its element selection
            // fails. Both variants write to Utility/MacroKey, with different mask bits and profile
            // types.
            int count = 0;
            if (MacroKeyWrapper.MacroKeyHelper.GetMacroKeyDllPath() &&
                machineInfo.SelectElementWithCreate("Utility/MacroKey", true))
            {
                appMask |= AppList.MarcoKey;
                machineInfo.Status = RelayCommandHelper.GetApplyProfileName(ProfileTypeEnum.ThirdPartyApp);
            }
            else
            {
                count = 0;
                ELVAVELFreeUpMemory.GamingCenterHelper.ChckPackageByPackageFamily("B9ECED6F.ELVAVELMacroKey_qmba6cd70vzyy", ref count);
                if (count > 0 &&
                    machineInfo.SelectElementWithCreate("Utility/MacroKey", true))
                {
                    appMask |= AppList.UWPMacroKey;
                    machineInfo.Status = RelayCommandHelper.GetApplyProfileName(ProfileTypeEnum.UWPThirdPartyApp);
                }
            }
            #endregion

            #region AURA
            // Four variants are tried in order, and the first detected one decides the branch:
            // desktop full, desktop core, packaged full, packaged core. The full variants share
            // Utility/ROGAura and the core variants share Utility/ROGAuraCore; they differ only in
            // mask bit and profile type.
            if (ELVAVELAuraHelperWrapper.ELVAVELAuraHelper.IsInstalled())
            {
                if (machineInfo.SelectElementWithCreate("Utility/ROGAura", true))
                {
                    appMask |= AppList.ELVAVELAura;
                    machineInfo.Status = RelayCommandHelper.GetApplyProfileName(ProfileTypeEnum.AURA);
                }
            }
            else if (ELVAVELAuraHelperWrapper.ELVAVELAuraHelper.IsInstalledCore())
            {
                if (machineInfo.SelectElementWithCreate("Utility/ROGAuraCore", true))
                {
                    appMask |= AppList.ELVAVELAuraCore;
                    machineInfo.Status = RelayCommandHelper.GetApplyProfileName(ProfileTypeEnum.AURACORE);
                }
            }
            else
            {
                count = 0;
                ELVAVELFreeUpMemory.GamingCenterHelper.ChckPackageByPackageFamily("B9ECED6F.ELVAVELAura_qmba6cd70vzyy", ref count);
                if (count > 0)
                {
                    if (machineInfo.SelectElementWithCreate("Utility/ROGAura", true))
                    {
                        appMask |= AppList.UWPROGAura;
                        machineInfo.Status = RelayCommandHelper.GetApplyProfileName(ProfileTypeEnum.ROGUWPAura);
                    }
                }
                else
                {
                    count = 0;
                    ELVAVELFreeUpMemory.GamingCenterHelper.ChckPackageByPackageFamily("B9ECED6F.ELVAVELAuraCore_qmba6cd70vzyy", ref count);
                    if (count > 0 && machineInfo.SelectElementWithCreate("Utility/ROGAuraCore", true))
                    {
                        appMask |= AppList.UWPROGAuraCore;
                        machineInfo.Status = RelayCommandHelper.GetApplyProfileName(ProfileTypeEnum.UWPAURACORE);
                    }
                }
            }

            #endregion

            #region BRIVERIA ATK Utility
            // CheckATKIsSupport fills the flag structure once. Most features below are reported
            // only when their flag is set and their element can be selected.
            BriveriaWin32API.SupportATKFunc atkSupportFunctions = new BriveriaWin32API.SupportATKFunc();
            BriveriaWin32API.ATKHelper.CheckATKIsSupport(ref atkSupportFunctions);
            if (atkSupportFunctions.FanOverboost && machineInfo.SelectElementWithCreate("Utility/FanOverboost", true))
            {
                appMask |= AppList.FanOverBoost;
                machineInfo.Status = ROGRegistry.ROGRegSetting.FanOverBoostFullStatus.ToString();
            }

            if (atkSupportFunctions.SystemFan && machineInfo.SelectElementWithCreate("Utility/SystemFan", true))
            {
                appMask |= AppList.SystemFanControl;
                int systemOffsetValue = 0;
                ROGRegistry.ROGRegSetting.GetSystemFanOffset(ref systemOffsetValue);
                machineInfo.Status = systemOffsetValue.ToString();
            }

            // The docking fan needs both the ATK flag and a positive IsSupportDocking check.
            if (atkSupportFunctions.DockingFan && BriveriaWin32API.ATKHelper.IsSupportDocking() && 
                machineInfo.SelectElementWithCreate("Utility/DockingFan", true))
            {
                appMask |= AppList.DockingFanContrl;
                int DockingOffsetValue = 0;
                ROGRegistry.ROGRegSetting.GetDockingFanOffset(ref DockingOffsetValue);
                machineInfo.Status = DockingOffsetValue.ToString();
            }

            // Status packs two flags: bit 0x1 from the stored registry status and bit 0x100 from
            // the ATK enable check. For example, both true gives 0x101, written as "257", and only
            // the ATK check gives "256".
            if (atkSupportFunctions.ECOMode && machineInfo.SelectElementWithCreate("Utility/ECOMode", true))
            {
                appMask |= AppList.ECOMode;
                int active = 0;
                if (ROGRegistry.ROGRegSetting.GetECOModeStatus())
                    active = (int)(0x00000001);
                if(BriveriaWin32API.ATKHelper.IsEnableECOMode())
                    active |= (int)(0x00000100);
                machineInfo.Status = active.ToString();
            }
            // Status is inverted, so it reads "True" when GetELVAVELKeyStatus returns false.
            if(ROGRegistry.ROGRegSetting.ELVAVELKeyIsExist() && machineInfo.SelectElementWithCreate("Utility/ROGKey", true))
            {
                appMask |= AppList.DisableELVAVELKey;
                machineInfo.Status = (!ROGRegistry.ROGRegSetting.GetELVAVELKeyStatus()).ToString();
            }

            // WinKey is always probed and written, also inverted, but it adds no mask bit.
            if (machineInfo.SelectElementWithCreate("Utility/WinKey", true))
                machineInfo.Status = (!ROGRegistry.ROGRegSetting.GetWinKey()).ToString();

            // The ATK light bar takes priority. IsExistHIDLightBar runs only when the flag is
            // clear, and that call is what updates HIDLightBarStatus for LightBarStatus.
            if(atkSupportFunctions.LightBar)
            {
                if(machineInfo.SelectElementWithCreate("Utility/LightBar", true))
                {
                    appMask |= AppList.LightBarControl;
                    machineInfo.Status = BriveriaWin32API.ATKHelper.GetLightBarStatus().ToString();
                }
            }
            else if(IsExistHIDLightBar() && machineInfo.SelectElementWithCreate("Utility/LightBar", true))
            {
               // The HID light bar is read a second time here, and the status is "True" only when
               // that read returns 1.
               machineInfo.Status = (BriveriaWin32API.ATKHelper.GetHIDLightBarWithEvent() == 1).ToString();
               appMask |= AppList.LightBarControl;
            }

           // Hot zone, ESS and cooling each need their ATK flag, and their status is taken from
           // the registry rather than from the hardware.
           if(atkSupportFunctions.HotZone && 
              machineInfo.SelectElementWithCreate("Utility/HotZone", true))
            {
                appMask |= AppList.HotZone;
                machineInfo.Status = ROGRegistry.ROGRegSetting.GetHotZoneStatus().ToString();
            }

            if(atkSupportFunctions.ESS && 
              machineInfo.SelectElementWithCreate("Utility/ESS", true))
            {
                appMask |= AppList.ESSControl;
                machineInfo.Status = ROGRegistry.ROGRegSetting.GetEssStatus().ToString();
            }

            if (atkSupportFunctions.ThermalPolicy && 
              machineInfo.SelectElementWithCreate("Utility/Cooling", true))
            {
                appMask |= AppList.ThermalPolicy;
                machineInfo.Status = ROGRegistry.ROGRegSetting.GetThermalPolicyStatus().ToString();
            }
            #endregion

            return appMask;
        }

        /// <summary>
        /// Reads the HID light bar and caches the raw value in HIDLightBarStatus. Any value other
        /// than 2 counts as present, so for example 0 or 1 returns true.
        /// </summary>
        static public bool IsExistHIDLightBar()
        {
            HIDLightBarStatus = BriveriaWin32API.ATKHelper.GetHIDLightBarWithEvent();
            return (HIDLightBarStatus == 2) ? false : true;
        }

        /// <summary>
        /// Blocks on GetCPUInformation(true) through Result, then writes a CPU summary read at
        /// CPUIndex 0 and one CPU/Core{i} element per reported core, setting CPUIndex before each
        /// set of reads. A null pipe or a false result writes no CPU section.
        /// </summary>
        static private void CPUInformation(ref ELVAVELMachineInformationXMLHelper.ELVAVELMachineInformation machineInfo, ref ELVAVELMonitorInformation.ROGMonitorByAsyncNamedPipe elvavelMonitorPipe)
        {
            if (null != elvavelMonitorPipe && elvavelMonitorPipe.GetCPUInformation(true).Result)
            {
                if (machineInfo.SelectElementWithCreate("CPU", true))
                {
                    elvavelMonitorPipe.CPUIndex = 0;
                    // Frequency is written as its absolute value, and voltage and usage use the
                    // en-US culture. Memory frequency, fan speed, maximum clock and temperature
                    // use the thread's current culture.
                    machineInfo.Clock = string.Format(g_EnglishCulture, "{0}", Math.Abs(elvavelMonitorPipe.CPUFrequency));
                    machineInfo.Memory = elvavelMonitorPipe.CPUMemoryFrequency.ToString();
                    machineInfo.Voltage = string.Format(g_EnglishCulture, "{0}", elvavelMonitorPipe.CPUVoltage);
                    machineInfo.FanSpeed = elvavelMonitorPipe.CPUFanSpeed.ToString();
                    machineInfo.VoltageMax = string.Format(g_EnglishCulture, "{0}", elvavelMonitorPipe.CPUMaximumVoltage);
                    machineInfo.ClockMax = elvavelMonitorPipe.CPUMaximumFrequency.ToString();
                    machineInfo.MemoryMax = elvavelMonitorPipe.MemoryMaximumFrequency.ToString();
                    machineInfo.Tempture = elvavelMonitorPipe.CPUTemp.ToString();
                    machineInfo.Usage = string.Format(g_EnglishCulture, "{0}", elvavelMonitorPipe.CPUUsage);

                    // The summary and Core0 are both read at index 0, so core 0's figures appear
                    // twice in the document.
                    for (int i = 0; i < elvavelMonitorPipe.CPUCoreCount; i++)
                    {
                        if (machineInfo.SelectElementWithCreate($"CPU/Core{i}", true))
                        {
                            elvavelMonitorPipe.CPUIndex = i;
                            machineInfo.Clock = string.Format(g_EnglishCulture, "{0}", Math.Abs(elvavelMonitorPipe.CPUFrequency));
                            machineInfo.Memory = elvavelMonitorPipe.CPUMemoryFrequency.ToString();
                            machineInfo.Voltage = string.Format(g_EnglishCulture, "{0}", elvavelMonitorPipe.CPUVoltage);
                            machineInfo.FanSpeed = elvavelMonitorPipe.CPUFanSpeed.ToString();
                            machineInfo.VoltageMax = string.Format(g_EnglishCulture, "{0}", elvavelMonitorPipe.CPUMaximumVoltage);
                            machineInfo.ClockMax = elvavelMonitorPipe.CPUMaximumFrequency.ToString();
                            machineInfo.MemoryMax = elvavelMonitorPipe.MemoryMaximumFrequency.ToString();
                            machineInfo.Tempture = elvavelMonitorPipe.CPUTemp.ToString();
                            machineInfo.Usage = string.Format(g_EnglishCulture, "{0}", elvavelMonitorPipe.CPUUsage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the CPUInformation pattern for GPUs: a blocking GetGPUInformation(true), a
        /// summary read at GPUIndex 0, then GPU/Core{i} per reported GPU. Only voltage, maximum
        /// voltage and usage are formatted with the en-US culture.
        /// </summary>
        static private void GPUInformation(ref ELVAVELMachineInformationXMLHelper.ELVAVELMachineInformation machineInfo, ref ELVAVELMonitorInformation.ROGMonitorByAsyncNamedPipe elvavelMonitorPipe)
        {
            if (null != elvavelMonitorPipe && elvavelMonitorPipe.GetGPUInformation(true).Result)
            {
                //read GraphicsCardInformation
                if (machineInfo.SelectElementWithCreate("GPU", true))
                {
                    elvavelMonitorPipe.GPUIndex = 0;
                    machineInfo.VoltageMax = elvavelMonitorPipe.GPUMaximumVoltage.ToString(g_EnglishCulture);
                    machineInfo.ClockMax = elvavelMonitorPipe.GPUMaximumFrequency.ToString();
                    machineInfo.MemoryMax = elvavelMonitorPipe.GPUMemoryMaximumFrequency.ToString();
                    machineInfo.Voltage = elvavelMonitorPipe.GPUVoltage.ToString(g_EnglishCulture);
                    machineInfo.Clock = Math.Abs(elvavelMonitorPipe.GPUFrequency).ToString();
                    machineInfo.Memory =elvavelMonitorPipe.GPUMemoryFrequency.ToString();
                    machineInfo.Usage = elvavelMonitorPipe.GPUUsage.ToString(g_EnglishCulture);
                    machineInfo.FanSpeed = elvavelMonitorPipe.GPUFanSpeed.ToString();
                    machineInfo.Tempture = elvavelMonitorPipe.GPUTemp.ToString();
                    for (int i = 0; i < elvavelMonitorPipe.GPUCoreCount; i++)
                    {
                        if (machineInfo.SelectElementWithCreate($"GPU/Core{i}", true))
                        {
                            elvavelMonitorPipe.GPUIndex = i;
                            machineInfo.VoltageMax = elvavelMonitorPipe.GPUMaximumVoltage.ToString(g_EnglishCulture);
                            machineInfo.ClockMax = elvavelMonitorPipe.GPUMaximumFrequency.ToString();
                            machineInfo.MemoryMax = elvavelMonitorPipe.GPUMemoryMaximumFrequency.ToString();
                            machineInfo.Voltage = elvavelMonitorPipe.GPUVoltage.ToString(g_EnglishCulture);
                            machineInfo.Clock = Math.Abs(elvavelMonitorPipe.GPUFrequency).ToString();
                            machineInfo.Memory = elvavelMonitorPipe.GPUMemoryFrequency.ToString();
                            machineInfo.Usage = elvavelMonitorPipe.GPUUsage.ToString(g_EnglishCulture);
                            machineInfo.FanSpeed = elvavelMonitorPipe.GPUFanSpeed.ToString();
                            machineInfo.Tempture = elvavelMonitorPipe.GPUTemp.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the current GPU performance-limit ID under GPUPerlimit and maps any negative ID
        /// to "0". For example, -1 becomes "0" and 2 stays "2".
        /// </summary>
        static private void GPUPeflimit(ref ELVAVELMachineInformationXMLHelper.ELVAVELMachineInformation machineInfo)
        {
            //read GPUPerlimit
            int GPUPerfLimitID = RelayCommandHelper.GPUPerLimiterID;
            if (machineInfo.SelectElementWithCreate("GPUPerlimit", true))
            {
                if (GPUPerfLimitID >= 0)
                    machineInfo.Status = GPUPerfLimitID.ToString();
                else
                    machineInfo.Status = 0.ToString();
            }
        }

        /// <summary>
        /// Reads the manual GPU offsets from a new manual configuration and writes them in whole
        /// thousands, truncating toward zero. For example, "150000" gives "150", "-1500" gives
        /// "-1", and an unparseable string gives "0" because TryParse resets Temp on failure.
        /// </summary>
        static private void GPUManualValue(ref ELVAVELMachineInformationXMLHelper.ELVAVELMachineInformation machineInfo)
        {
            if (machineInfo.SelectElementWithCreate("GPUOverClock", true))
            {
                ELVAVELTurboGearConfiguration Manual = new ROGTurboGearManualConfiguration();
                int Temp = 0;
                int.TryParse(Manual.GPUProcessorClockOffset, out Temp);
                machineInfo.Clock = (Temp / 1000).ToString();
                int.TryParse(Manual.GPUMemoryClockOffset, out Temp);
                machineInfo.Memory = (Temp / 1000).ToString();
            }
        }
        #endregion

        #region PUBLIC METHOD
        /// <summary>
        /// Builds a fresh local document on each call, so the static machineInfo used by
        /// MonitorInformation is not touched. Returns the detected-utility mask and passes the
        /// document bytes out.
        /// </summary>
        public static ulong InitialDeviceInformation(ref ELVAVELMonitorInformation.ROGMonitorByAsyncNamedPipe elvavelMonitorHelper, out byte[] xmlArray)
        {
            ulong appMask = 0;
            ELVAVELMachineInformationXMLHelper.ELVAVELMachineInformation machineInfo = new ELVAVELMachineInformationXMLHelper.ELVAVELMachineInformation();

            DeviceInformation(ref machineInfo, true);

            //OC information
            TurboGearInformation(ref machineInfo, out OverClockType);

            //cpu information
            CPUInformation(ref machineInfo, ref elvavelMonitorHelper);
            //gpu information
            GPUInformation(ref machineInfo, ref elvavelMonitorHelper);
            //gpu peflimit
            GPUPeflimit(ref machineInfo);

            // TurboGearInformation must run before this test, since it sets the static
            // OverClockType checked here. The TurboGear bit is assigned rather than ORed because
            // no earlier bits exist yet.
            if (OverClockType != (int)ELVAVELTurboGearConfiguration.OverClockMode.OVERCLOCK_MODE_INVALID)
            {
                appMask = AppList.TurboGear;
                GPUManualValue(ref machineInfo);
            }
            appMask |= LaunchUtilityInformation(ref machineInfo, OverClockType);

            // Bytes are taken only after every section has been written, so they reflect the
            // completed document.
            xmlArray = machineInfo.GetBytes();
            return appMask;
        }

        /// <summary>
        /// Document reused by MonitorInformation across calls. It is created on first use and then
        /// cleared, so every caller works on this one shared instance.
        /// </summary>
        private static ELVAVELMachineInformationXMLHelper.ELVAVELMachineInformation machineInfo = null;

        /// <summary>
        /// Refreshes only run-time values: CPU and GPU, the manual GPU offsets when UpdatedManual
        /// is true, and disk and memory through DeviceInformation with fullinformation false.
        /// </summary>
        public static void MonitorInformation(ref ELVAVELMonitorInformation.ROGMonitorByAsyncNamedPipe elvavelMonitorHelper, bool UpdatedManual, out byte[] xmlArray)
        {
            // The first call creates the document; later calls empty it with RemoveAll instead of
            // allocating a new one.
            if (machineInfo == null)
            {
                machineInfo = new ELVAVELMachineInformationXMLHelper.ELVAVELMachineInformation();
            }
            else
            {
                machineInfo.RemoveAll();
            }

            // CPU Monitor information
            CPUInformation(ref machineInfo, ref elvavelMonitorHelper);
            // GPU Monitor information
            GPUInformation(ref machineInfo, ref elvavelMonitorHelper);

            if (UpdatedManual)
                GPUManualValue(ref machineInfo);

            DeviceInformation(ref machineInfo, false);

            xmlArray = machineInfo.GetBytes();
        }

        /// <summary>
        /// Posts a sync notice to a top-level window found by its fixed title, with SyncFunc as
        /// wParam and lParam passed through. A zero message ID or a missing window sends nothing.
        /// PostMessage returns without waiting for the window to handle the notice.
        /// </summary>
        public static void AsyncROGGaminCenterStatus(uint MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC SyncFunc, int lParam = 0)
        {
            if (MSG_SYNC_FUNC_MESSAGE != 0)
            {
                //send message to ELVAVELGamingCenter
                IntPtr gamingCenterWindowHandle = BriveriaWin32API.User32.FindWindow(IntPtr.Zero, "BRIVERIA ROG Gaming Center");
                if (gamingCenterWindowHandle != IntPtr.Zero)
                {
                    BriveriaWin32API.User32.PostMessage(gamingCenterWindowHandle, MSG_SYNC_FUNC_MESSAGE, (int)SyncFunc, lParam);
                }
            }
        }

        /// <summary>
        /// Applies ESS through ATK first. The registry copy is written and the UI notified only
        /// when that call succeeds, so a failure touches neither.
        /// </summary>
        public static bool ESSStatus(uint MSG_SYNC_FUNC_MESSAGE, bool data, bool IsSyncUI)
        {
            bool bRet = BriveriaWin32API.ATKHelper.SetESSStatus(data);
            if (bRet)
            {
                ROGRegistry.ROGRegSetting.SetEssStatus(data);
                if (IsSyncUI)
                    AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.ATK_ESS);
            }
            return bRet;
        }

        /// <summary>
        /// Picks the setter from the cached HIDLightBarStatus: 2 uses the ATK light-bar call and
        /// any other value uses the HID call. Unlike the neighbouring setters, it stores nothing in
        /// the registry.
        /// </summary>
        public static bool LightBarStatus(uint MSG_SYNC_FUNC_MESSAGE, bool data, bool IsSyncUI)
        {
            bool bRet = false;
            if (HIDLightBarStatus == 2)
            {
                bRet = BriveriaWin32API.ATKHelper.SetLightBarStatus(data);
            }
            else
            {
                bRet = BriveriaWin32API.ATKHelper.SetHIDLightBarWithEvent(data);
            }
            if (bRet)
            {
                if (IsSyncUI)
                    AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.ATK_LIGHTBAR);
            }
            return bRet;
        }

        /// <summary>
        /// Same order as ESSStatus: hardware first, then the registry on success, then the optional
        /// notice.
        /// </summary>
        public static bool HotZoneStatus(uint MSG_SYNC_FUNC_MESSAGE, bool data, bool IsSyncUI)
        {
            bool bRet = BriveriaWin32API.ATKHelper.SetHotZoneStatus(data);
            if (bRet)
            {
                ROGRegistry.ROGRegSetting.SetHotZoneStatus(data);
                if (IsSyncUI)
                    AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.ATK_HOTZONE);
            }
            return bRet;
        }

        /// <summary>
        /// Cooling status follows the same hardware, registry, notice order, keyed by
        /// THERMAL_POLICY_STATUS.
        /// </summary>
        public static bool CoolingOverboostStatus(UInt32 MSG_SYNC_FUNC_MESSAGE, bool data, bool IsSyncUI)
        {
            bool bRet = BriveriaWin32API.ATKHelper.SetThermalPolicyStatus(data);
            if (bRet)
            {
                ROGRegistry.ROGRegSetting.SetThermalPolicyStatus(data);
                if (IsSyncUI)
                    AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.THERMAL_POLICY_STATUS);
            }
            return bRet;
        }

        /// <summary>
        /// ECO mode follows the same order. Only the registry flag is stored here, while
        /// LaunchUtilityInformation also reports the ATK enable bit.
        /// </summary>
        public static bool SetECOMode(UInt32 MSG_SYNC_FUNC_MESSAGE, bool data, bool IsSyncUI)
        {
            bool bRet = BriveriaWin32API.ATKHelper.SetECOMode(data);
            if (bRet)
            {
                ROGRegistry.ROGRegSetting.SetECOModeStatus(data);
                if (IsSyncUI)
                    AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.ECOMODE_STATUS);
            }
            return bRet;
        }

        /// <summary>
        /// Forwards data through SplendidControl.PostMessageSimple with a fixed message number and
        /// returns its result. No sync notice is sent.
        /// </summary>
        public static bool SplendidMode(Int32 data)
        {
            return SplendidControl.PostMessageSimple(920, data);
        }

        /// <summary>
        /// Controls the key by posting to a window matched by class name; data true sends the
        /// disable value and false sends the enable value. Returns false, with no notice, when the
        /// window is not found, and returns true once the message is posted.
        /// </summary>
        public static bool ELVAVELKeyStatus(uint MSG_SYNC_FUNC_MESSAGE, uint MSG_BRIVERIA_ELVAVEL_WINDOW_CONTROL, bool data, bool IsSyncUI)
        {
            IntPtr rogkeyWindowHandle = BriveriaWin32API.User32.FindWindow("ROGGamingKey", string.Empty);
            if (rogkeyWindowHandle != IntPtr.Zero)
            {
                int lParam = (int)RogkeyControlEnum.EnableroGKey;
                if (data)
                    lParam = (int)RogkeyControlEnum.DisablroGKey;
                BriveriaWin32API.User32.PostMessage(rogkeyWindowHandle, MSG_BRIVERIA_ELVAVEL_WINDOW_CONTROL, (int)(RogkeyOperatorEnum.SetEnableOrDisablELVAVELKey), lParam);
                if (IsSyncUI)
                    AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.ELVAVEL_KEY_STATUS);
                return true;
            }
           return false;
        }

        /// <summary>
        /// data true disables the Windows key and false enables it. The setting call gives no
        /// result here, so the method always returns true and notifies whenever IsSyncUI is set.
        /// </summary>
        public static bool WinKeyStatus(uint MSG_SYNC_FUNC_MESSAGE, bool data, bool IsSyncUI)
        {
            if (data)
                DisableWinKeyControl.SettingWinKeyStatus(WinKeyCommand.DISABLE_WINKEY);
            else
                DisableWinKeyControl.SettingWinKeyStatus(WinKeyCommand.ENABLE_WINKEY);
            if(IsSyncUI)
                AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.WIN_KEY_STATUS);
            return true;
        }

        /// <summary>
        /// Returns false when the touchpad helper is missing or fails to initialise. The helper is
        /// uninitialised after the write, and the notice is sent only when the write succeeded.
        /// </summary>
        public static bool TouchPadStatus(uint MSG_SYNC_FUNC_MESSAGE, bool data, bool IsSyncUI)
        {
            bool bRet = false;

            if (TouchPadControl.IsInstalled())
            {
                TouchPadControl mTouchPadHelper = new TouchPadControl();
                if (mTouchPadHelper.IsInitization)
                {
                    if (data)
                        bRet = mTouchPadHelper.BriveriaTPStatusWrite(TOUCHPAD_STATUS.TPStatus_On);
                    else
                        bRet = mTouchPadHelper.BriveriaTPStatusWrite(TOUCHPAD_STATUS.TPStatus_Off);
                    mTouchPadHelper.Uninitization();

                    if (bRet && IsSyncUI)
                        AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.TPControl_STATUS);
                }
                mTouchPadHelper = null;
            }

            return bRet;
        }

        /// <summary>
        /// Converts a percentage into a register value scaled by the stored limit. RegValue starts
        /// at 0xff, and for data under 100 the limit read from the registry is divided by 100 and
        /// multiplied by data. For example, limit 200 and data 50 give round(50 × 2.0) = 100, while
        /// data of 100 or more sends 0xff unchanged.
        /// </summary>
        public static bool SystemFanLimit(uint MSG_SYNC_FUNC_MESSAGE, int data, bool IsSyncUI)
        {
            bool bRet = false;
            int RegValue = 0xff;
            if (data < 100)
            {
                ROGRegistry.ROGRegSetting.GetSystemFanLimit(ref RegValue);
                double ratio = (double)RegValue / 100;
                // Math.Round uses banker's rounding by default, so limit 125 and data 50 give
                // 62.5, which rounds to 62.
                RegValue = (int)Math.Round(data * ratio);
            }

            bRet = BriveriaWin32API.ATKHelper.SetSystemFanStatus(RegValue);
            if (bRet)
            {
                // Both the register value and the original percentage are stored, and only after
                // the hardware accepts the value.
                ROGRegistry.ROGRegSetting.SetSystemFanOffsetValue(RegValue, data);
                if (IsSyncUI)
                    AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.ATK_SYSTEMFAN);
            }
            return bRet;
        }



        /// <summary>
        /// Opens the audio helper, casts data to the output mode enum and closes the helper after
        /// the set call. The notice is sent only when the set succeeds.
        /// </summary>
        public static bool AudioWizard(uint MSG_SYNC_FUNC_MESSAGE, int data, bool IsSyncUI)
        {
            bool bRet = false;
            ICEPowerDLLHelper icePowerHelper = new ICEPowerDLLHelper();
            if (icePowerHelper.Initializtion())
            {
                bRet = icePowerHelper.SetOutputMode((ICEsoundOutputROGMode)data);
                icePowerHelper.Close();
                if (bRet && IsSyncUI)
                    AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.ICE_Wizard);
            }

            return bRet;
        }

        /// <summary>
        /// Uses the same scaling as SystemFanLimit but with the docking fan limit. For example,
        /// limit 180 and data 25 give round(45.0) = 45, and data of 100 or more sends 0xff.
        /// </summary>
        public static bool DockingFanLimit(uint MSG_SYNC_FUNC_MESSAGE, int data, bool IsSyncUI)
        {
            bool bRet = false;
            int RegValue = 0xff;
            if (data < 100)
            {
                ROGRegistry.ROGRegSetting.GetDockingFanLimit(ref RegValue);
                double ratio = (double)RegValue / 100;
                RegValue = (int)Math.Round(data * ratio);
            }
            bRet = BriveriaWin32API.ATKHelper.SetDockingStatus(RegValue);
            if (bRet)
            {
                ROGRegistry.ROGRegSetting.SetDockingFanOffseValue(RegValue, data);
                if (IsSyncUI)
                    AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.ATK_DOCKINGFAN);
            }
            return bRet;
        }

        public static bool SetFanOverboost(uint MSG_SYNC_FUNC_MESSAGE, int data, bool IsSyncUI)
        {
            // data is offset by 128 before being sent with a fixed code, so 1 becomes 129. Only
            // success triggers the notice, and no registry value is stored.
            bool bRet = ACPISimulationAPIHelper.SendParameter(153, 128 + data);
            if (bRet)
            {
                if (IsSyncUI)
                    AsyncROGGaminCenterStatus(MSG_SYNC_FUNC_MESSAGE, ROGSYNCFUNC.FAN_OVERBOOST_STATUS);
            }
            return bRet;
        }
        #endregion
    }
}
