using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using OblaNix.CommonHelper;
using OblaNix.Panel.Model;
using OblaNix.Panel.View;
using OblaNix.Unit.View;
using ValraRen.TallaVan.Model;
using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;
using ValraRenXMLHelper.ROGGamingProfileXmlHelper;

namespace OblaNix.Panel.ViewModel
{
    /// <summary>
    /// The four gaming profiles of GamingProfile.xml: a click applies the profile to every feature it sets
    /// (as ApplicationUtilityControl sets them), the setting button asks the host for the profile page
    /// </summary>
    public class ROGGamingModePanel_ViewModel : BaseOblaNix_ViewModel
    {
        private const int PROFILE_COUNT = 4;
        private const int SPLENDID_SET_MODE_MESSAGE = 920;
        private static readonly double DEFAULT_CONTROL_WIDTH = 877;
        private static readonly double DEFAULT_CONTROL_HEIGHT = 200;

        private ROGGamingModePanel g_ROGGamingModePanel;
        private int g_SelectedProfile;
        private int g_OverProfile;
        private readonly string[] g_ProfileName = new string[PROFILE_COUNT];
        private readonly ImageSource[] g_GamingModeImage = new ImageSource[PROFILE_COUNT];
        private double g_ProfileNameFontSize = 12;
        private double g_SettingButtonWidth;
        private double g_SettingButtonHeight;

        public event CreateSecondWindowHandler g_CreateSecondWindowEvent;

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            base.Control_Loaded(sender, e);

            if (g_ROGGamingModePanel != null)
                return;
            g_ROGGamingModePanel = sender as ROGGamingModePanel;
            if (g_ROGGamingModePanel == null)
                return;

            for (int i = 1; i <= PROFILE_COUNT; i++)
            {
                FrameworkElement GamingMode = g_ROGGamingModePanel.FindName("GamingMode" + i) as FrameworkElement;
                GamingMode.MouseEnter += GamingMode_MouseEnter;
                GamingMode.MouseLeave += GamingMode_MouseLeave;
            }
            g_ROGGamingModePanel.GamingModeSetting.ButtonClickEvent += GamingModeSetting_ButtonClickEvent;
            g_ROGGamingModePanel.SizeChanged += ROGGamingModePanel_SizeChanged;

            g_SelectedProfile = ROGRegSetting.SelectedGamingProfile;
            UpdatedProfile();
            ComputerControlRate(g_ROGGamingModePanel.ActualWidth, g_ROGGamingModePanel.ActualHeight);
        }

        /// <summary>
        /// Show the names of the profiles as saved (after the profile page changed them)
        /// </summary>
        public void UpdatedProfile()
        {
            string DefaultName = "Profile {0}";
            object Text = (g_ROGGamingModePanel != null) ? g_ROGGamingModePanel.TryFindResource("Profile") : null;
            if (Text != null)
            {
                DefaultName = Text.ToString();
            }

            GamingProfileXmlHelper Profile = new GamingProfileXmlHelper("GamingProfile.xml");
            for (int i = 1; i <= PROFILE_COUNT; i++)
            {
                Profile.SelectProfileIndex = i;
                g_ProfileName[i - 1] = String.IsNullOrEmpty(Profile.ProfileName) ? String.Format(DefaultName, i) : Profile.ProfileName;
                NotifyPropertyChanged("ProfileName" + i);
            }
            DisplayGamingModeImage();
        }

        public override void ExecuteMouseEvent(object[] e)
        {
            FrameworkElement Element = e[0] as FrameworkElement;
            int ProfileIndex = GetProfileIndex(Element);
            if (ProfileIndex > 0 && !HaveScoll)
            {
                ApplyGamingProfile(ProfileIndex);
            }
        }

        private static int GetProfileIndex(FrameworkElement Element)
        {
            int ProfileIndex = 0;
            if (Element != null && (Element.Name.StartsWith("GamingMode") || Element.Name.StartsWith("ProfileName")))
            {
                Int32.TryParse(Element.Name.Substring(Element.Name.Length - 1), out ProfileIndex);
            }
            return ProfileIndex;
        }

        /// <summary>
        /// Set every feature the profile names, free the memory, start its application, and remember it as the selected one
        /// </summary>
        public void ApplyGamingProfile(int ProfileIndex)
        {
            GamingProfileXmlHelper Profile = new GamingProfileXmlHelper("GamingProfile.xml");
            Profile.SelectProfileIndex = ProfileIndex;

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.Splendid) != 0 && Profile.SplendidMode > 0)
            {
                SplendidControl.PostMessageSimple(SPLENDID_SET_MODE_MESSAGE, Profile.SplendidMode);
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.AudioWizard) != 0 && Profile.AudioWizardMode > 0)
            {
                ApplicationUtilityControl.SetAudioWizardStatus(Profile.AudioWizardMode);
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.MarcoKey) != 0 && !String.IsNullOrEmpty(Profile.MacroKeyProfileID))
            {
                ApplicationUtilityControl.SetMacroKeyProfile(Profile.MacroKeyProfileID);
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ESSControl) != 0)
            {
                ApplicationUtilityControl.SetEssStatus(Profile.IsEnableESS);
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.HotZone) != 0)
            {
                ApplicationUtilityControl.SetHotZonStatus(Profile.IsEnableKeyboardBacklight);
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.SmartGuesture) != 0)
            {
                ApplicationUtilityControl.SetTouchPadStatus(!Profile.IsDisableTouchPad);
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.DisableROGKey) != 0)
            {
                ROGRegSetting.SetROGKeyStatus(Profile.IsDisableROGKey);
                ApplicationUtilityControl.SetROGKeyStatus(!Profile.IsDisableROGKey);
                NotifyChanged(ROGSYNCFUNC.ELVAVEL_KEY_STATUS, Profile.IsDisableROGKey);
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.LightBarControl) != 0)
            {
                ApplicationUtilityControl.SetLightStatus(!Profile.IsDisableLightBar);
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ThermalPolicy) != 0)
            {
                ApplicationUtilityControl.SetThermalPolicy(Profile.IsEnableThermalPolicy);
            }
            ApplicationUtilityControl.SetWinKeyStatus(!Profile.IsDisableWinKey);
            NotifyChanged(ROGSYNCFUNC.WIN_KEY_STATUS, Profile.IsDisableWinKey);

            if (Profile.IsEnableReleaseResource)
            {
                new FreeMemoryProcedure(null).StartToFreeMemory(true);
            }

            if (!String.IsNullOrEmpty(Profile.LaunchApplicationPath) && LaunchApplication(Profile.LaunchApplicationPath, Profile.RequiredAdministrator))
            {
                if (g_MainWindowStatusEvent != null)
                {
                    g_MainWindowStatusEvent();
                }
            }

            ApplicationUtilityControl.SetProfileIndexStatus(ProfileIndex);
            g_SelectedProfile = ProfileIndex;
            DisplayGamingModeImage();
        }

        // the Windows and ROG keys tell no one themselves: the tiles, the overlay and the phone hear of them here (1 = disabled)
        private static void NotifyChanged(ROGSYNCFUNC SyncFunc, bool IsDisable)
        {
            if (ApplicationUtilityControl.NotifyChangedEvent != null)
                ApplicationUtilityControl.NotifyChangedEvent(SyncFunc, IsDisable ? 1 : 0);
        }

        private static bool LaunchApplication(string FilePath, bool RequiredAdministrator)
        {
            try
            {
                ProcessStartInfo StartInfo = new ProcessStartInfo(FilePath);
                StartInfo.UseShellExecute = true;
                if (RequiredAdministrator)
                {
                    StartInfo.Verb = "runas";
                }
                Process.Start(StartInfo);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void GamingModeSetting_ButtonClickEvent(object Tag)
        {
            if (g_CreateSecondWindowEvent != null)
            {
                g_CreateSecondWindowEvent((int)CreateWindowEnum.GamingProfileSetting);
            }
        }

        private void GamingMode_MouseEnter(object sender, MouseEventArgs e)
        {
            g_OverProfile = GetProfileIndex(sender as FrameworkElement);
            DisplayGamingModeImage();
        }

        private void GamingMode_MouseLeave(object sender, MouseEventArgs e)
        {
            g_OverProfile = 0;
            DisplayGamingModeImage();
        }

        private void DisplayGamingModeImage()
        {
            for (int i = 1; i <= PROFILE_COUNT; i++)
            {
                if (i == g_SelectedProfile)
                    g_GamingModeImage[i - 1] = (i == g_OverProfile) ? BaseELVAVELGamingModePanel.OnSelectedOnOverBitmapImage : BaseELVAVELGamingModePanel.OnSelectedOnNormalBitmapImage;
                else
                    g_GamingModeImage[i - 1] = (i == g_OverProfile) ? BaseELVAVELGamingModePanel.OnUnSelectedOnOverBitmapImage : BaseELVAVELGamingModePanel.OnUnSelectedOnNormalBitmapImage;
                NotifyPropertyChanged("GamingMode" + i + "Image");
            }
        }

        private void ROGGamingModePanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight) || NewWidth == 0 || NewHeight == 0)
            {
                return;
            }
            double ScaleRateForWidth = NewWidth / DEFAULT_CONTROL_WIDTH;
            double ScaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;

            ProfileNameFontSize = 18 * ScaleRateForWidth;
            SettingButtonWidth = 28 * ScaleRateForWidth;
            SettingButtonHeight = 28 * ScaleRateForHeight;
        }

        public string ProfileName1 { get { return g_ProfileName[0]; } }
        public string ProfileName2 { get { return g_ProfileName[1]; } }
        public string ProfileName3 { get { return g_ProfileName[2]; } }
        public string ProfileName4 { get { return g_ProfileName[3]; } }

        public ImageSource GamingMode1Image { get { return g_GamingModeImage[0]; } }
        public ImageSource GamingMode2Image { get { return g_GamingModeImage[1]; } }
        public ImageSource GamingMode3Image { get { return g_GamingModeImage[2]; } }
        public ImageSource GamingMode4Image { get { return g_GamingModeImage[3]; } }

        public double ProfileNameFontSize
        {
            get { return g_ProfileNameFontSize; }
            set
            {
                g_ProfileNameFontSize = value;
                NotifyPropertyChanged("ProfileNameFontSize");
            }
        }

        public double SettingButtonWidth
        {
            get { return g_SettingButtonWidth; }
            set
            {
                g_SettingButtonWidth = value;
                NotifyPropertyChanged("SettingButtonWidth");
            }
        }

        public double SettingButtonHeight
        {
            get { return g_SettingButtonHeight; }
            set
            {
                g_SettingButtonHeight = value;
                NotifyPropertyChanged("SettingButtonHeight");
            }
        }
    }
}
