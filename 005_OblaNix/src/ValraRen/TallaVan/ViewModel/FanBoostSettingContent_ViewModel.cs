using System;
using System.Windows;
using System.Windows.Threading;

using BriveriaWin32API;
using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;
using ValraRen.TallaVan.Model;
using ValraRen.TallaVan.View;
using WelnoDex.Common;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.ViewModel
{
    /// <summary>
    /// The fan boost of the system fan and of the docking fan (0 auto .. 100 max), applied half a second after the slider stops
    /// </summary>
    public class FanBoostSettingContent_ViewModel : BaseOblaNix_ViewModel
    {
        private static double DEFAULT_SCREEN_WIDTH = 600;
        private static double DEFAULT_SCREEN_HEIGHT = 300;

        private FanBoostSettingContent g_Content;
        private DispatcherTimer g_ApplyTimer;

        private int g_SystemFanValue;
        private int g_DockingFanValue;
        private bool g_SystemFanChanged;
        private bool g_DockingFanChanged;
        private Visibility g_SystemFanVisibility;
        private Visibility g_DockingFanVisibility;

        public FanBoostSettingContent_ViewModel()
        {
            ROGRegSetting.GetSystemFanOffset(ref g_SystemFanValue);
            ROGRegSetting.GetDockingFanOffset(ref g_DockingFanValue);
            g_SystemFanVisibility = IsSupport(AppList.SystemFanControl) ? Visibility.Visible : Visibility.Collapsed;
            g_DockingFanVisibility = IsSupport(AppList.DockingFanContrl) ? Visibility.Visible : Visibility.Collapsed;

            g_ApplyTimer = new DispatcherTimer();
            g_ApplyTimer.Interval = TimeSpan.FromMilliseconds(500);
            g_ApplyTimer.Tick += ApplyTimer_Tick;
        }

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_Content = sender as FanBoostSettingContent;
            base.Control_Loaded(sender, e);
            g_Content.Unloaded += Content_Unloaded;
        }

        private void Content_Unloaded(object sender, RoutedEventArgs e)
        {
            ApplyTimer_Tick(null, null);
            g_Content.Unloaded -= Content_Unloaded;
            base.Control_Unloaded(sender, e);
        }

        private void ApplyTimer_Tick(object sender, EventArgs e)
        {
            g_ApplyTimer.Stop();
            if (g_SystemFanChanged)
                SetSystemFan(g_SystemFanValue);
            if (g_DockingFanChanged)
                SetDockingFan(g_DockingFanValue);
            g_SystemFanChanged = g_DockingFanChanged = false;
        }

        public static bool IsSupport(UInt64 Function)
        {
            return (AppList.SUPPORT_APPLICATION_LIST & Function) == Function;
        }

        /// <summary>
        /// Sets the system fan to Offset % of its limit (100 = full speed), keeps it and tells the others
        /// </summary>
        public static void SetSystemFan(int Offset)
        {
            int level = 0xFF;
            if (Offset < 100)
            {
                int limit = 0;
                ROGRegSetting.GetSystemFanLimit(ref limit);
                level = (int)Math.Round(Offset * limit / 100.0);
            }
            ATKHelper.SetSystemFanStatus(level);
            ROGRegSetting.SetSystemFanOffsetValue(level, Offset);
            if (ApplicationUtilityControl.NotifyChangedEvent != null)
                ApplicationUtilityControl.NotifyChangedEvent(ROGSYNCFUNC.ATK_SYSTEMFAN, Offset);
        }

        /// <summary>
        /// Sets the docking fan to Offset % of its limit (100 = full speed), keeps it and tells the others
        /// </summary>
        public static void SetDockingFan(int Offset)
        {
            int level = 0xFF;
            if (Offset < 100)
            {
                int limit = 0;
                ROGRegSetting.GetDockingFanLimit(ref limit);
                level = (int)Math.Round(Offset * limit / 100.0);
            }
            ATKHelper.SetDockingStatus(level);
            ROGRegSetting.SetDockingFanOffseValue(level, Offset);
            if (ApplicationUtilityControl.NotifyChangedEvent != null)
                ApplicationUtilityControl.NotifyChangedEvent(ROGSYNCFUNC.ATK_DOCKINGFAN, Offset);
        }

        public override void ROGComponent_ChangeSize()
        {
            UserControlWidth = DEFAULT_SCREEN_WIDTH * ELVAVELBase.WidthScale;
            UserControlHeight = DEFAULT_SCREEN_HEIGHT * ELVAVELBase.HeightScale;
        }

        #region Property
        public int SystemFanValue
        {
            get { return g_SystemFanValue; }
            set
            {
                g_SystemFanValue = value;
                g_SystemFanChanged = true;
                g_ApplyTimer.Stop();
                g_ApplyTimer.Start();
                NotifyPropertyChanged("SystemFanValue");
            }
        }

        public int DockingFanValue
        {
            get { return g_DockingFanValue; }
            set
            {
                g_DockingFanValue = value;
                g_DockingFanChanged = true;
                g_ApplyTimer.Stop();
                g_ApplyTimer.Start();
                NotifyPropertyChanged("DockingFanValue");
            }
        }

        public Visibility SystemFanVisibility
        {
            get { return g_SystemFanVisibility; }
        }

        public Visibility DockingFanVisibility
        {
            get { return g_DockingFanVisibility; }
        }
        #endregion
    }
}
