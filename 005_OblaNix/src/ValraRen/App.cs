using System;
using System.Threading;
using System.Windows;

using BriveriaWin32API;
using OblaNix.Panel.ViewModel;
using ROGGPUControlLibrary;
using SelriNia;
using ValraRen.Model;
using ValraRen.ROGHelper.MonitorInformation;
using ValraRen.TallaVan.Model;
using ValraRen.TallaVan.View;
using ValraRen.TallaVan.ViewModel;
using ValraRenLibrary;
using WelnoDex.Common;

namespace ValraRen
{
    /// <summary>
    /// The start of the gaming centre: one instance, the shared resources, the registered window messages, then the main window
    /// </summary>
    public class App : Application
    {
        /// <summary>Title of the main window, which the companion program and the hotkey tools look for</summary>
        public const string MAIN_WINDOW_TITLE = "BRIVERIA ROG Gaming Center";

        [STAThread]
        public static void Main()
        {
            bool isFirstInstance;
            using (Mutex instanceMutex = new Mutex(true, MAIN_WINDOW_TITLE, out isFirstInstance))
            {
                if (!isFirstInstance)
                    return;

                App app = new App();
                app.Resources.MergedDictionaries.Add(ELVAVELBase.LoadResource());
                BaseMainWindow.UsedUIResource = "ROG_UIResource_HD";
                ApplicationUtilityControl.MSG_BRIVERIA_ROG_WINDOW_CONTROL = User32.RegisterWindowMessage("BRIVERIA ROG Gaming Center Window Control MESSAGE");
                AppList.SUPPORT_APPLICATION_LIST = SupportApplicationList();

                ValraRenWindow window = new ValraRenWindow();
                window.Title = MAIN_WINDOW_TITLE;
                BaseMainWindow.AdjustWindowLanuang(window);
                app.Run(window);
            }
        }

        /// <summary>
        /// The applications and functions of this machine: those the phone is told of (SelriNia's InitializationHelper, from
        /// each application's installation and the ATK driver), and those only this program shows. Sets the TurboGear
        /// configuration version the monitor panel shows.
        /// </summary>
        private static UInt64 SupportApplicationList()
        {
            ROGMonitorByAsyncNamedPipe noMonitor = null;
            byte[] deviceInformation;
            UInt64 appList = InitializationHelper.InitialDeviceInformation(ref noMonitor, out deviceInformation);

            if ((appList & AppList.FanOverBoost) != 0 && FanOverBoostSettingContent_ViewModel.IsSupportSilent)
                appList |= AppList.FanOverBoost2;
            ApplicationUtilityControl.IsExistHIDLightBar(); // the light bar tile and the overlay drive the HID light bar where there is one
            if (ApplicationUtilityControl.SonicRadarIsInstalled())
                appList |= AppList.SonicRadar;
            if (ApplicationUtilityControl.SonicStudioIsInstalled())
                appList |= AppList.SonicStudio;
            if (ApplicationUtilityControl.XSplitIsInstalled())
                appList |= AppList.XSplitGamecaster;

            ROGGPUControlHelper gpu = new ROGGPUControlHelper();
            int policy = 0;
            if (gpu.Initialization(1))
            {
                if (gpu.GetPerfLimiter(ref policy) == 0)
                    appList |= AppList.NvidiaPerformanceLimit;
                gpu.UnInitialization();
            }

            ELVAVELTurboGearConfiguration turboGear = new ELVAVELTurboGearConfiguration(true);
            if (turboGear.CPUModelIsMatch())
                SimpleMonitorPanel_ViewModel.TurboGearConfigVersion = turboGear.GetConfigureVersion;
            return appList;
        }
    }
}
