using System.Windows;
using System.Windows.Controls;

using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;
using ValraRen.TallaVan.Model;
using ValraRen.TallaVan.View;
using WelnoDex.Common;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.ViewModel
{
    /// <summary>
    /// The fan overboost mode (Silent, Auto, Overboost) and the fan boost of the system and docking fans, applied by Save
    /// </summary>
    public class FanOverBoostSettingContent_ViewModel : BaseOblaNix_ViewModel
    {
        /// <summary>Fan overboost modes, as ApplicationUtilityControl.SetFanOverboost and the gaming profiles take them</summary>
        public const int MODE_AUTO = 0;
        public const int MODE_OVERBOOST = 1;
        public const int MODE_SILENT = 2;

        private static double DEFAULT_SCREEN_WIDTH = 700;
        private static double DEFAULT_SCREEN_HEIGHT = 450;

        private FanOverBoostSettingContent g_Content;

        private int g_Mode;
        private bool[] g_ModeChecked = new bool[3];
        private int g_SystemFanValue;
        private int g_DockingFanValue;

        public ELVAVELPopupWindow MainWindow { get; set; }

        public FanOverBoostSettingContent_ViewModel()
        {
            g_Mode = CurrentMode;
            g_ModeChecked[g_Mode] = true;
            ROGRegSetting.GetSystemFanOffset(ref g_SystemFanValue);
            ROGRegSetting.GetDockingFanOffset(ref g_DockingFanValue);
        }

        /// <summary>
        /// The mode the ATK service reports: FanOverBoostFullStatus holds the number of modes in its low 4 bits
        /// (2 or more: Silent too) and the mode in use in the next 4 bits
        /// </summary>
        public static int CurrentMode
        {
            get
            {
                int mode = (ROGRegSetting.FanOverBoostFullStatus >> 4) & 0x0F;
                return (mode > MODE_SILENT) ? MODE_AUTO : mode;
            }
        }

        public static bool IsSupportSilent
        {
            get { return (ROGRegSetting.FanOverBoostFullStatus & 0x0F) >= 2; }
        }

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_Content = sender as FanOverBoostSettingContent;
            base.Control_Loaded(sender, e);
            g_Content.Unloaded += Content_Unloaded;
        }

        private void Content_Unloaded(object sender, RoutedEventArgs e)
        {
            g_Content.Unloaded -= Content_Unloaded;
            base.Control_Unloaded(sender, e);
        }

        public override void ExecuteMouseEvent(object[] e)
        {
            FrameworkElement element = e[0] as FrameworkElement;
            if (element is Grid)
            {
                if (element.Name == "Silent" && IsSupportSilent)
                    SelectMode(MODE_SILENT);
                else if (element.Name == "Auto")
                    SelectMode(MODE_AUTO);
                else if (element.Name == "Overboost")
                    SelectMode(MODE_OVERBOOST);
            }
            else if (element is ELVAVELButton)
            {
                if (element.Name == "Save")
                {
                    if (g_Mode != CurrentMode)
                        ApplicationUtilityControl.SetFanOverboost(g_Mode);

                    int offset = 0;
                    ROGRegSetting.GetSystemFanOffset(ref offset);
                    if (FanBoostSettingContent_ViewModel.IsSupport(AppList.SystemFanControl) && offset != g_SystemFanValue)
                        FanBoostSettingContent_ViewModel.SetSystemFan(g_SystemFanValue);
                    ROGRegSetting.GetDockingFanOffset(ref offset);
                    if (FanBoostSettingContent_ViewModel.IsSupport(AppList.DockingFanContrl) && offset != g_DockingFanValue)
                        FanBoostSettingContent_ViewModel.SetDockingFan(g_DockingFanValue);
                }

                if (MainWindow != null)
                    MainWindow.Close();
            }
        }

        private void SelectMode(int Mode)
        {
            g_ModeChecked[g_Mode] = false;
            g_Mode = Mode;
            g_ModeChecked[g_Mode] = true;
            NotifyPropertyChanged("ModeChecked");
        }

        public override void ROGComponent_ChangeSize()
        {
            UserControlWidth = DEFAULT_SCREEN_WIDTH * ELVAVELBase.WidthScale;
            UserControlHeight = DEFAULT_SCREEN_HEIGHT * ELVAVELBase.HeightScale;
        }

        #region Property
        /// <summary>Checked mark of each mode (index = mode)</summary>
        public bool[] ModeChecked
        {
            get { return g_ModeChecked; }
        }

        public Visibility SilentVisibility
        {
            get { return IsSupportSilent ? Visibility.Visible : Visibility.Collapsed; }
        }

        public int SystemFanValue
        {
            get { return g_SystemFanValue; }
            set
            {
                g_SystemFanValue = value;
                NotifyPropertyChanged("SystemFanValue");
            }
        }

        public int DockingFanValue
        {
            get { return g_DockingFanValue; }
            set
            {
                g_DockingFanValue = value;
                NotifyPropertyChanged("DockingFanValue");
            }
        }

        public Visibility SystemFanVisibility
        {
            get { return FanBoostSettingContent_ViewModel.IsSupport(AppList.SystemFanControl) ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Visibility DockingFanVisibility
        {
            get { return FanBoostSettingContent_ViewModel.IsSupport(AppList.DockingFanContrl) ? Visibility.Visible : Visibility.Collapsed; }
        }
        #endregion
    }
}
