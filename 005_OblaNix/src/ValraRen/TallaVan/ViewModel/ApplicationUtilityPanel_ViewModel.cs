using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using BriveriaWin32API;
using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;
using ValraRen.Model;
using ValraRen.TallaVan.Model;
using ValraRen.TallaVan.View;
using WelnoDex.Common;
using OblaNix.CommonHelper;

using AUC = ValraRen.TallaVan.Model.ApplicationUtilityControl;

namespace ValraRen.TallaVan.ViewModel
{
    /// <summary>
    /// The application utility overlay of the main window: a pull tab (Arrow) that opens a panel of the supported applications
    /// (AUC.APP_*, with their status; a click launches the application, opens its setting popup or takes its next profile)
    /// and of the hardware switches (AUC.SWITCH_*). A click outside the panel closes it. The main window forwards the
    /// changes made elsewhere: UpdatedUI (sync functions), UpdatedTileNotifyEvent (ATK notifications), UpdatedFanOverboostStatus
    /// </summary>
    public class ApplicationUtilityPanel_ViewModel : BaseOblaNix_ViewModel
    {
        private static readonly string[] APP_TITLE = { "MACRO KEY", "AURA", "G-SYNC", "REMOTE CONNECT", "GPU SWITCHER", "FAN OVERBOOST",
            "FAN BOOST", "FAN OVERBOOST", "SPLENDID", "GAMEVISUAL", "GAMEFIRST", "AUDIO WIZARD", "GPU PERF LIMITER", "GAMEPLUS",
            "XSPLIT GAMECASTER", "SONIC RADAR", "SONIC STUDIO", "GEFORCE EXPERIENCE" };
        private static readonly string[] SWITCH_TITLE = { "COOLING OVERBOOST", "LIGHT BAR", "HOTZONE LIGHT", "ESS HEADPHONE AMPLIFIER",
            "DISABLE TOUCHPAD", "DISABLE WINDOWS KEY", "DISABLE ROG KEY", "ECO MODE" };
        private static readonly string[] SPLENDID_MODE = { "", "Normal", "Theater", "Vivid", "Manual", "Eyecare", "Gamma", "Soft" };
        private static readonly string[] CONNECT_MODE = { "Wi-Fi Direct", "Bluetooth", "iOS" };
        private static readonly string[] FAN_OVERBOOST_MODE = { "Auto", "Overboost", "Silent" };

        private ApplicationUtilityPanel g_Panel;
        private bool g_IsInitialized = false;

        private ELVAVELButton[] g_AppItems = new ELVAVELButton[AUC.APP_COUNT];
        private TextBlock[] g_AppStatus = new TextBlock[AUC.APP_COUNT];
        private ELVAVELToggleSwitch[] g_SwitchItems = new ELVAVELToggleSwitch[AUC.SWITCH_COUNT];
        private GPUPerfLimiterHelper g_GPUPerfLimiterHelper = null;

        private Visibility g_PanelVisibility = Visibility.Collapsed;
        private ImageSource g_BlurredImageSource = null;
        private ImageSource g_OverlayImageSource = null;
        private ImageSource g_ArrowImageSource = null;

        public ValraRenWindow ParentWindow { get; set; }

        public ApplicationUtilityPanel_ViewModel()
        {
            // a dark veil over the window, opaque enough to take the clicks that close the panel
            g_OverlayImageSource = BitmapSource.Create(1, 1, 96, 96, PixelFormats.Bgra32, null, new byte[] { 0, 0, 0, 0x99 }, 4);
        }

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_Panel = sender as ApplicationUtilityPanel;
            base.Control_Loaded(sender, e);

            if (!g_IsInitialized)
            {
                g_IsInitialized = true;
                if (!string.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
                    ArrowImageSource = new BitmapImage(new Uri("pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component/Images/app/triangle.png"));
                InitialItems();
                g_Panel.Unloaded += Panel_Unloaded;
            }
        }

        private void Panel_Unloaded(object sender, RoutedEventArgs e)
        {
            CloseAppUtilityPanel();
            base.Control_Unloaded(sender, e);
        }

        #region Items
        private void InitialItems()
        {
            for (int i = 0; i < AUC.APP_COUNT; i++)
            {
                if (!IsSupportApp(i))
                    continue;

                g_AppStatus[i] = new TextBlock() { Foreground = Brushes.White };
                StackPanel content = new StackPanel();
                content.Children.Add(new TextBlock() { Text = APP_TITLE[i], Foreground = Brushes.White });
                content.Children.Add(g_AppStatus[i]);
                g_AppItems[i] = new ELVAVELButton() { Name = "App" + i, Tag = i, Content = content, Width = 200, Margin = new Thickness(5) };
                g_Panel.AppPanel.Children.Add(g_AppItems[i]);
            }

            for (int i = 0; i < AUC.SWITCH_COUNT; i++)
            {
                if (!IsSupportSwitch(i))
                    continue;

                g_SwitchItems[i] = new ELVAVELToggleSwitch() { Name = "Switch" + i, Tag = i };
                StackPanel row = new StackPanel() { Orientation = Orientation.Horizontal, Width = 200, Margin = new Thickness(5) };
                row.Children.Add(g_SwitchItems[i]);
                row.Children.Add(new TextBlock() { Text = SWITCH_TITLE[i], Foreground = Brushes.White, Margin = new Thickness(5, 0, 0, 0), TextWrapping = TextWrapping.Wrap, Width = 140 });
                g_Panel.SwitchPanel.Children.Add(row);
            }

            // the applications that report their mode themselves
            if (g_AppItems[AUC.APP_SPLENDID] != null || g_AppItems[AUC.APP_GAMEVIRUAL] != null)
                AUC.SetSplendidChangeEvent((AppList, Mode) => g_Panel.Dispatcher.BeginInvoke(new Action(() => SetSplendidStatus(Mode))));
            if (g_AppItems[AUC.APP_GAMEFIRST] != null)
            {
                if (IsSupport(AppList.GameFirst4))
                    AUC.SetGameFirstIVChangeEvent((AppList, Mode) => g_Panel.Dispatcher.BeginInvoke(new Action(() => SetAppStatus(AUC.APP_GAMEFIRST, Mode))));
                else
                    AUC.SetGameFirstIIIChangeEvent((AppList, Mode) => g_Panel.Dispatcher.BeginInvoke(new Action(() => SetAppStatus(AUC.APP_GAMEFIRST, FindString(Mode.ToString(), Mode.ToString())))));
            }
            // the ROG key window answers a Windows key command (wParam 162, lParam 0 = disabled)
            DisableWinKeyControl.DisableWinKeyEvent += (wParam, lParam) =>
            {
                if (wParam == 162)
                {
                    ROGRegSetting.SetWindKey(lParam == 0);
                    UpdateItem(AUC.APP_COUNT + AUC.SWITCH_WIN_KEY);
                }
            };
            if (g_AppItems[AUC.APP_GPU_PREF_LIMITER] != null)
            {
                g_GPUPerfLimiterHelper = new GPUPerfLimiterHelper();
                g_GPUPerfLimiterHelper.NotifyStatus = (Status) => SetAppStatus(AUC.APP_GPU_PREF_LIMITER, Status);
                if (!g_GPUPerfLimiterHelper.EanblePerfLimit())
                    g_GPUPerfLimiterHelper = null;
                else
                    g_GPUPerfLimiterHelper.IsStartMonitor = false;
            }
        }

        private static bool IsSupport(UInt64 Function)
        {
            return (AppList.SUPPORT_APPLICATION_LIST & Function) != 0;
        }

        private static bool IsSupportApp(int Index)
        {
            switch (Index)
            {
                case AUC.APP_MACRO_KEY: return IsSupport(AppList.MarcoKey | AppList.UWPMacroKey);
                case AUC.APP_AURA: return IsSupport(AppList.ROGAura | AppList.UWPROGAura | AppList.ROGAuraCore | AppList.UWPROGAuraCore);
                case AUC.APP_G_SYNC_SWITCH: return !string.IsNullOrEmpty(AUC.GetGSyncMode());
                case AUC.APP_REMOTE_CONNECT_MODE: return AUC.IsSupportConnectMode;
                case AUC.APP_FAN_OVERBOOST2: return IsSupport(AppList.FanOverBoost2);
                case AUC.APP_FAN_BOOST: return IsSupport(AppList.SystemFanControl | AppList.DockingFanContrl);
                case AUC.APP_FAN_OVERBOOST: return IsSupport(AppList.FanOverBoost) && !IsSupport(AppList.FanOverBoost2);
                case AUC.APP_SPLENDID: return IsSupport(AppList.Splendid | AppList.UWPSplendid);
                case AUC.APP_GAMEVIRUAL: return IsSupport(AppList.ROGGameVisual | AppList.UWPGameVisual);
                case AUC.APP_GAMEFIRST: return IsSupport(AppList.GameFirst3 | AppList.GameFirst4);
                case AUC.APP_AUDIO_WIZARD: return IsSupport(AppList.AudioWizard) && AUC.AudioWizardIsInstalled();
                case AUC.APP_GPU_PREF_LIMITER: return IsSupport(AppList.NvidiaPerformanceLimit);
                case AUC.APP_GAMEPLUSE: return AUC.GamePlusIsInstalled();
                case AUC.APP_XSPLITGC: return IsSupport(AppList.XSplitGamecaster) && AUC.XSplitIsInstalled();
                case AUC.APP_SONIC_RADAR: return IsSupport(AppList.SonicRadar) && AUC.SonicRadarIsInstalled();
                case AUC.APP_SONIC_STUDIO: return IsSupport(AppList.SonicStudio) && AUC.SonicStudioIsInstalled();
                case AUC.APP_GEFORCE_EXPERIENCE: return AUC.GeForceIsInstalled();
                default: return false;  // APP_GPU_SWITCHER: the G-Sync item switches the graphics mode
            }
        }

        private static bool IsSupportSwitch(int Index)
        {
            switch (Index)
            {
                case AUC.SWITCH_COOLING_OVERBOOST: return IsSupport(AppList.ThermalPolicy);
                case AUC.SWITCH_LIGHT_BAR: return IsSupport(AppList.LightBarControl);
                case AUC.SWITCH_HOT_ZONE_LIGHTING: return IsSupport(AppList.HotZone);
                case AUC.SWITCH_ESS_HEADPHONEAMPLIFIER: return IsSupport(AppList.ESSControl);
                case AUC.SWITCH_TOUCH_PAD: return TouchPadControl.IsInstalled();
                case AUC.SWITCH_WIN_KEY: return true;
                case AUC.SWITCH_ROG_KEY: return IsSupport(AppList.DisableROGKey);
                case AUC.SWITCH_ECO_MODE: return IsSupport(AppList.ECOMode);
                default: return false;
            }
        }

        private string FindString(string Key, string DefaultString)
        {
            object value = (g_Panel != null) ? g_Panel.TryFindResource(Key) : null;
            return (value != null) ? value.ToString() : DefaultString;
        }

        private void SetAppStatus(int Index, string Status)
        {
            if (g_AppStatus[Index] != null)
                g_AppStatus[Index].Text = Status;
        }

        private void SetSplendidStatus(ESplendidMode Mode)
        {
            int mode = (int)Mode;
            string status = (mode > 0 && mode < SPLENDID_MODE.Length) ? FindString(SPLENDID_MODE[mode], SPLENDID_MODE[mode]) : string.Empty;
            SetAppStatus(AUC.APP_SPLENDID, status);
            SetAppStatus(AUC.APP_GAMEVIRUAL, status);
        }

        /// <summary>
        /// Reads the state of one application or switch (index: AUC.APP_*, or AUC.APP_COUNT + AUC.SWITCH_*) and shows it
        /// </summary>
        private void UpdateItem(int Index)
        {
            if (Index >= AUC.APP_COUNT)
            {
                ELVAVELToggleSwitch item = g_SwitchItems[Index - AUC.APP_COUNT];
                if (item != null)
                    item.IsChecked = GetSwitchStatus(Index - AUC.APP_COUNT);
                return;
            }
            if (g_AppItems[Index] == null)
                return;

            switch (Index)
            {
                case AUC.APP_MACRO_KEY:
                    SetAppStatus(Index, AUC.GetMacroKeyProfile(IsSupport(AppList.UWPMacroKey)));
                    break;
                case AUC.APP_AURA:
                    if (IsSupport(AppList.ROGAuraCore | AppList.UWPROGAuraCore))
                        SetAppStatus(Index, AUC.GetROGAuraCoreProfile(IsSupport(AppList.UWPROGAuraCore)));
                    else
                        SetAppStatus(Index, AUC.GetROGAuraProfile(IsSupport(AppList.UWPROGAura)));
                    break;
                case AUC.APP_G_SYNC_SWITCH:
                    SetAppStatus(Index, AUC.GetGSyncMode());
                    break;
                case AUC.APP_REMOTE_CONNECT_MODE:
                    int connectMode = ROGRegSetting.UseConnectMode;
                    SetAppStatus(Index, (connectMode >= 0 && connectMode < CONNECT_MODE.Length) ? CONNECT_MODE[connectMode] : string.Empty);
                    break;
                case AUC.APP_FAN_OVERBOOST:
                case AUC.APP_FAN_OVERBOOST2:
                    SetAppStatus(Index, FAN_OVERBOOST_MODE[FanOverBoostSettingContent_ViewModel.CurrentMode]);
                    break;
                case AUC.APP_FAN_BOOST:
                    SetAppStatus(Index, AUC.GetFanBoostStatus());
                    break;
                case AUC.APP_SPLENDID:
                case AUC.APP_GAMEVIRUAL:
                    AUC.GetSpendidMode();
                    break;
                case AUC.APP_GAMEFIRST:
                    if (IsSupport(AppList.GameFirst4))
                        AUC.GetGameFirstIV();
                    else
                        AUC.GetGameFirstIII();
                    break;
                case AUC.APP_AUDIO_WIZARD:
                    ICEsoundOutputROGMode audioMode = AUC.GetAudioWizard();
                    SetAppStatus(Index, (audioMode == ICEsoundOutputROGMode.ICEsoundOutputRogMode_FF) ? string.Empty : audioMode.ToString().Replace("eICEsoundOutputROGMode_", ""));
                    break;
            }
        }

        private static bool GetSwitchStatus(int Index)
        {
            switch (Index)
            {
                case AUC.SWITCH_COOLING_OVERBOOST: return ROGRegSetting.GetThermalPolicyStatus();
                case AUC.SWITCH_LIGHT_BAR: AUC.IsExistHIDLightBar(); return AUC.GetLightBarStatus();
                case AUC.SWITCH_HOT_ZONE_LIGHTING: return ROGRegSetting.GetHotZoneStatus();
                case AUC.SWITCH_ESS_HEADPHONEAMPLIFIER: return ROGRegSetting.GetEssStatus();
                case AUC.SWITCH_TOUCH_PAD: return !AUC.GetTouchPadStatus();
                case AUC.SWITCH_WIN_KEY: return ROGRegSetting.GetWinKey();
                case AUC.SWITCH_ROG_KEY: return ROGRegSetting.GetELVAVELKeyStatus();
                case AUC.SWITCH_ECO_MODE: return ROGRegSetting.GetECOModeStatus();
                default: return false;
            }
        }

        // the switch shows "on" for: cooling overboost, light bar, hot zone, ESS, ECO on; touchpad, Windows key, ROG key disabled
        private void SetSwitchStatus(int Index, bool IsOn)
        {
            switch (Index)
            {
                case AUC.SWITCH_COOLING_OVERBOOST: AUC.SetThermalPolicy(IsOn); break;
                case AUC.SWITCH_LIGHT_BAR: AUC.SetLightStatus(IsOn); break;
                case AUC.SWITCH_HOT_ZONE_LIGHTING: AUC.SetHotZonStatus(IsOn); break;
                case AUC.SWITCH_ESS_HEADPHONEAMPLIFIER: AUC.SetEssStatus(IsOn); break;
                case AUC.SWITCH_TOUCH_PAD: AUC.SetTouchPadStatus(!IsOn); break;
                case AUC.SWITCH_ECO_MODE: AUC.SetECOModeStatus(IsOn); break;
                case AUC.SWITCH_WIN_KEY:
                    AUC.SetWinKeyStatus(!IsOn);
                    NotifyChanged(ROGSYNCFUNC.WIN_KEY_STATUS, IsOn ? 1 : 0);
                    break;
                case AUC.SWITCH_ROG_KEY:
                    AUC.SetROGKeyStatus(!IsOn);
                    ROGRegSetting.SetELVAVELKeyStatus(IsOn);
                    NotifyChanged(ROGSYNCFUNC.ELVAVEL_KEY_STATUS, IsOn ? 1 : 0);
                    break;
            }
        }

        private static void NotifyChanged(ROGSYNCFUNC SyncFunc, int Value)
        {
            if (AUC.NotifyChangedEvent != null)
                AUC.NotifyChangedEvent(SyncFunc, Value);
        }
        #endregion

        #region Open / close
        public override void ExecuteMouseEvent(object[] e)
        {
            FrameworkElement element = e[0] as FrameworkElement;
            if (element == null)
                return;

            if (element.Name == "Arrow")
            {
                if (g_PanelVisibility == Visibility.Visible)
                    CloseAppUtilityPanel();
                else
                    OpenAppUtilityPanel();
            }
            else if (element is ELVAVELToggleSwitch)
            {
                SetSwitchStatus((int)element.Tag, ((ELVAVELToggleSwitch)element).IsChecked == true);
            }
            else if (element is ELVAVELButton)
            {
                ExecuteApplication((int)element.Tag);
            }
        }

        private void OpenAppUtilityPanel()
        {
            if (ParentWindow != null && ParentWindow.BlureGrid.ActualWidth > 0 && ParentWindow.BlureGrid.ActualHeight > 0)
            {
                RenderTargetBitmap snapshot = new RenderTargetBitmap((int)ParentWindow.BlureGrid.ActualWidth, (int)ParentWindow.BlureGrid.ActualHeight, 96, 96, PixelFormats.Pbgra32);
                snapshot.Render(ParentWindow.BlureGrid);
                BlurredImageSource = snapshot;
            }

            for (int i = 0; i < AUC.APP_COUNT + AUC.SWITCH_COUNT; i++)
                UpdateItem(i);
            if (g_GPUPerfLimiterHelper != null)
                g_GPUPerfLimiterHelper.IsStartMonitor = true;

            PanelVisibility = Visibility.Visible;
        }

        public void CloseAppUtilityPanel()
        {
            PanelVisibility = Visibility.Collapsed;
            BlurredImageSource = null;
            if (g_GPUPerfLimiterHelper != null)
                g_GPUPerfLimiterHelper.IsStartMonitor = false;
        }
        #endregion

        #region Applications
        private void ExecuteApplication(int Index)
        {
            switch (Index)
            {
                case AUC.APP_MACRO_KEY:
                    List<ProfileInfo> macroKeyProfiles;
                    AUC.GetMacrokeyProfileList(out macroKeyProfiles);
                    ApplyNextProfile(macroKeyProfiles, AUC.GetMacroKeyProfile(IsSupport(AppList.UWPMacroKey)), AUC.SetMacroKeyProfile);
                    break;
                case AUC.APP_AURA:
                    List<ProfileInfo> auraProfiles;
                    if (IsSupport(AppList.ROGAuraCore | AppList.UWPROGAuraCore))
                    {
                        AUC.GetROGAuraCoreProfileList(out auraProfiles);
                        ApplyNextProfile(auraProfiles, AUC.GetROGAuraCoreProfile(IsSupport(AppList.UWPROGAuraCore)), AUC.SetAuraCoreProfile);
                    }
                    else
                    {
                        AUC.GetROGAuraProfileList(out auraProfiles);
                        ApplyNextProfile(auraProfiles, AUC.GetROGAuraProfile(IsSupport(AppList.UWPROGAura)), AUC.SetAuraProfile);
                    }
                    break;
                case AUC.APP_G_SYNC_SWITCH:
                    ConfirmDialogContent confirmContent = new ConfirmDialogContent();
                    confirmContent.DialogType = (ATKHelper.GetGPUMode() == 0) ? ConfirmDialogType.DiscreteToOptimus : ConfirmDialogType.OptimusToDiscrete;
                    confirmContent.OblaNixNotifyEvent += (window, value) =>
                    {
                        ((Window)window).Close();
                        if ((int)value == 1)
                            AUC.SendGPUSwitcherMessage();
                    };
                    ShowPopup(new ROGDialogWindow(), confirmContent, APP_TITLE[Index]);
                    return;
                case AUC.APP_REMOTE_CONNECT_MODE:
                    AndroidConnectContent connectContent = new AndroidConnectContent();
                    ELVAVELPopupWindow connectWindow = new ELVAVELPopupWindow();
                    connectContent.ParentWindow = connectWindow;
                    // the content saves the mode itself; the companion reconnects only when it changed
                    int previousConnectMode = ROGRegSetting.UseConnectMode;
                    connectContent.OblaNixNotifyEvent += (window, value) =>
                    {
                        ((Window)window).Close();
                        if (ROGRegSetting.UseConnectMode != previousConnectMode)
                            NotifyChanged(ROGSYNCFUNC.ROGREMOTECONNECT, ROGRegSetting.UseConnectMode);
                        UpdateItem(AUC.APP_REMOTE_CONNECT_MODE);
                    };
                    ShowPopup(connectWindow, connectContent, APP_TITLE[Index]);
                    return;
                case AUC.APP_FAN_OVERBOOST2:
                    FanOverBoostSettingContent overBoostContent = new FanOverBoostSettingContent();
                    ELVAVELPopupWindow overBoostWindow = new ELVAVELPopupWindow();
                    overBoostContent.MainWindow = overBoostWindow;
                    overBoostWindow.Closed += (sender, e) => { UpdateItem(AUC.APP_FAN_OVERBOOST2); };
                    ShowPopup(overBoostWindow, overBoostContent, APP_TITLE[Index]);
                    return;
                case AUC.APP_FAN_BOOST:
                    ELVAVELPopupWindow fanBoostWindow = new ELVAVELPopupWindow();
                    fanBoostWindow.Closed += (sender, e) => { UpdateItem(AUC.APP_FAN_BOOST); };
                    ShowPopup(fanBoostWindow, new FanBoostSettingContent(), APP_TITLE[Index]);
                    return;
                case AUC.APP_FAN_OVERBOOST:
                    int mode = (FanOverBoostSettingContent_ViewModel.CurrentMode + 1) % 3;
                    if (mode == FanOverBoostSettingContent_ViewModel.MODE_SILENT && !FanOverBoostSettingContent_ViewModel.IsSupportSilent)
                        mode = FanOverBoostSettingContent_ViewModel.MODE_AUTO;
                    AUC.SetFanOverboost(mode);
                    break;
                case AUC.APP_SPLENDID:
                case AUC.APP_GAMEVIRUAL:
                    AUC.LaunchSplendid();
                    MinimizeMainWindow();
                    return;
                case AUC.APP_GAMEPLUSE:
                    LaunchApplication(AUC.GamePlusPath, string.Empty);
                    return;
                case AUC.APP_XSPLITGC:
                    LaunchApplication(AUC.XSplitPath, string.Empty);
                    return;
                case AUC.APP_SONIC_RADAR:
                    LaunchApplication(AUC.SonicRadarLaunchPath, AUC.SonicRadarLaunchCommand);
                    return;
                case AUC.APP_SONIC_STUDIO:
                    LaunchApplication(AUC.SonicStudioLaunchPath, AUC.SonicStudioLaunchCommand);
                    return;
                case AUC.APP_GEFORCE_EXPERIENCE:
                    LaunchApplication(AUC.GeForcePath, string.Empty);
                    return;
                case AUC.APP_AUDIO_WIZARD:
                    LaunchApplication(AUC.AudioWizardPath, string.Empty);
                    return;
            }
            UpdateItem(Index);
        }

        private static void ApplyNextProfile(List<ProfileInfo> Profiles, string CurrentProfileName, Action<string> ApplyProfile)
        {
            if (Profiles == null || Profiles.Count == 0)
                return;
            int current = Profiles.FindIndex(profile => profile.ProfileName == CurrentProfileName);
            ApplyProfile(Profiles[(current + 1) % Profiles.Count].ID);
        }

        private void ShowPopup(ELVAVELPopupWindow PopupWindow, UserControl Content, string Title)
        {
            PopupWindow.Owner = ParentWindow;
            PopupWindow.Title = Title;
            PopupWindow.SetWindowContent(Content);
            if (ParentWindow != null)
            {
                PopupWindow.Width = ParentWindow.Width;
                PopupWindow.Height = ParentWindow.Height;
            }
            PopupWindow.Show();
            if (ParentWindow != null)
                PopupWindow.SetBlurredBackground(ParentWindow.BlureGrid);
        }

        private void LaunchApplication(string FilePath, string Argument)
        {
            if (string.IsNullOrEmpty(FilePath))
                return;
            ThreadPool.QueueUserWorkItem(state => AUC.RunProcess(Path.GetDirectoryName(FilePath), FilePath, Argument));
            MinimizeMainWindow();
        }

        private void MinimizeMainWindow()
        {
            CloseAppUtilityPanel();
            if (g_MainWindowStatusEvent != null)
                g_MainWindowStatusEvent();
        }
        #endregion

        #region Updated by the main window
        /// <summary>
        /// A sync function changed elsewhere (a tile, the companion program, a hotkey): its item reads its state again
        /// </summary>
        public void UpdatedUI(ROGSYNCFUNC SyncFunc, object Argument)
        {
            int index;
            switch (SyncFunc)
            {
                case ROGSYNCFUNC.ATK_ESS: index = AUC.APP_COUNT + AUC.SWITCH_ESS_HEADPHONEAMPLIFIER; break;
                case ROGSYNCFUNC.ATK_HOTZONE: index = AUC.APP_COUNT + AUC.SWITCH_HOT_ZONE_LIGHTING; break;
                case ROGSYNCFUNC.ATK_LIGHTBAR: index = AUC.APP_COUNT + AUC.SWITCH_LIGHT_BAR; break;
                case ROGSYNCFUNC.WIN_KEY_STATUS: index = AUC.APP_COUNT + AUC.SWITCH_WIN_KEY; break;
                case ROGSYNCFUNC.ELVAVEL_KEY_STATUS: index = AUC.APP_COUNT + AUC.SWITCH_ROG_KEY; break;
                case ROGSYNCFUNC.TPControl_STATUS:
                case ROGSYNCFUNC.DISABLE_TOUCHPAD:
                case ROGSYNCFUNC.TOUCHPAD_HOTKEY: index = AUC.APP_COUNT + AUC.SWITCH_TOUCH_PAD; break;
                case ROGSYNCFUNC.THERMAL_POLICY_STATUS: index = AUC.APP_COUNT + AUC.SWITCH_COOLING_OVERBOOST; break;
                case ROGSYNCFUNC.ECOMODE_STATUS: index = AUC.APP_COUNT + AUC.SWITCH_ECO_MODE; break;
                case ROGSYNCFUNC.FAN_OVERBOOST_STATUS: UpdatedFanOverboostStatus(); return;
                case ROGSYNCFUNC.ATK_SYSTEMFAN:
                case ROGSYNCFUNC.ATK_DOCKINGFAN: index = AUC.APP_FAN_BOOST; break;
                case ROGSYNCFUNC.ICE_Wizard: index = AUC.APP_AUDIO_WIZARD; break;
                case ROGSYNCFUNC.ROGREMOTECONNECT: index = AUC.APP_REMOTE_CONNECT_MODE; break;
                default: return;
            }
            UpdateItem(index);
        }

        /// <summary>
        /// An ATK notification (ATKNotifyCode) reached the main window
        /// </summary>
        public void UpdatedTileNotifyEvent(int NotifyCode)
        {
            if (NotifyCode == (int)ATKNotifyCode.TOUCHPAD_MODE)
                UpdateItem(AUC.APP_COUNT + AUC.SWITCH_TOUCH_PAD);
            else if (NotifyCode == (int)ATKNotifyCode.DOCKING_MODE)
                UpdateItem(AUC.APP_FAN_BOOST);
            else if (NotifyCode == (int)ATKNotifyCode.FAN_OVERBOOST_HOTKEY_MODE)
                UpdatedFanOverboostStatus();
        }

        public void UpdatedFanOverboostStatus()
        {
            UpdateItem(AUC.APP_FAN_OVERBOOST);
            UpdateItem(AUC.APP_FAN_OVERBOOST2);
        }
        #endregion

        #region Property
        public Visibility PanelVisibility
        {
            get { return g_PanelVisibility; }
            set
            {
                g_PanelVisibility = value;
                NotifyPropertyChanged("PanelVisibility");
            }
        }

        public ImageSource BlurredImageSource
        {
            get { return g_BlurredImageSource; }
            set
            {
                g_BlurredImageSource = value;
                NotifyPropertyChanged("BlurredImageSource");
            }
        }

        public ImageSource OverlayImageSource
        {
            get { return g_OverlayImageSource; }
        }

        public ImageSource ArrowImageSource
        {
            get { return g_ArrowImageSource; }
            set
            {
                g_ArrowImageSource = value;
                NotifyPropertyChanged("ArrowImageSource");
            }
        }
        #endregion
    }
}
