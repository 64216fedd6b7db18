using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using OblaNix.Page.Model;
using OblaNix.Page.View;
using OblaNix.Unit.View;
using ValraRen.ROGHelper.MonitorInformation;
using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;

namespace OblaNix.Page.ViewModel
{
    /// <summary>
    /// The TurboGear page: the mode (Standard, Optimized, Extreme or Manual, registry TurboGearMode) with the manual values
    /// of its panel, and the CPU and GPU values of the service pipe. Saving a manual change that needs a restart opens the
    /// reboot dialog; its "yes" restarts the computer.
    /// </summary>
    public class TurboGearManualSettingPage_ViewModel : BasePage_ViewModel
    {
        private const int MANUAL_MODE = 4;
        private const int MAXIMUM_TEMPERATURE = 100;
        private const int FAN_FULL_SPEED_RPM = 6000;

        private TurboGearManualSettingPage g_TurboGearPage;
        private ROGMonitorByAsyncNamedPipe g_Monitor;
        private DispatcherTimer g_MonitorTimer;
        private int g_SelectedMode;
        private int g_SelectedCore;
        private bool g_IsInitialCoreList;
        private bool IsClocse;

        private ImageSource g_DisplayBackgroundImage;
        private ImageSource g_TitleBarImage;
        private Visibility g_ManualPanelVisibility = Visibility.Hidden;
        private double g_PanelWidth;
        private double g_PanelHeight;
        private double g_TileWidth;
        private double g_TileHeight;
        private double g_RadioTileWidth;
        private double g_RadioTileHeight;
        private double g_ManualPanelHeight;
        private double g_ButtonWidth;
        private double g_ButtonHeight;
        private double g_CloseButtonSize;
        private double g_PageTitleNameFontSize = 12;

        protected override void DoSpecificLoadSourceInitialzed(object sender)
        {
            g_TurboGearPage = sender as TurboGearManualSettingPage;
            if (g_TurboGearPage != null)
            {
                g_TurboGearPage.Loaded += TurboGearPage_Loaded;
            }
        }

        public void SetBackgroundFromParentWindow(Window window)
        {
            if (g_TurboGearPage != null)
            {
                SetBlurredBackground(window, g_TurboGearPage.BlurredImage);
            }
        }

        private void TurboGearPage_Loaded(object sender, RoutedEventArgs e)
        {
            TitleBarImage = BaseTurboGearManualSettingPage.TitleBarImage;
            ComputerControlRate(g_TurboGearPage.Width, g_TurboGearPage.Height);

            g_TurboGearPage.CloseButton.ButtonClickEvent += CloseButton_ButtonClickEvent;
            g_TurboGearPage.SaveButton.ButtonClickEvent += SaveButton_ButtonClickEvent;
            g_TurboGearPage.MaskImage.MouseDown += MaskImage_MouseButtonEvent;
            g_TurboGearPage.MaskImage.MouseUp += MaskImage_MouseButtonEvent;
            g_TurboGearPage.CPUCoreList.SelectedChangedEvent += CPUCoreList_SelectedChangedEvent;
            g_TurboGearPage.GPUCoreList.SelectedChangedEvent += GPUCoreList_SelectedChangedEvent;
            g_TurboGearPage.Closed += TurboGearPage_Closed;

            // the modes the model's configuration supports (bit 1 automatic, bit 2 manual), and how it overclocks the GPU
            ELVAVELTurboGearConfiguration Configuration = new ELVAVELTurboGearConfiguration(false);
            bool IsSupportAutomatic = (Configuration.SupportOverClockMode & 1) != 0;
            bool IsSupportManual = (Configuration.SupportOverClockMode & 2) != 0;
            g_TurboGearPage.TurboGearDisplayManualPanel.OverClockType = Configuration.OverClockType;
            if (ROGRegSetting.GetNumberOfXMPProfile() > 0)
            {
                g_TurboGearPage.TurboGearDisplayManualPanel.DisplayXMPControl();
            }

            ROGRadioTile[] ModeTiles = new ROGRadioTile[] { g_TurboGearPage.Standard, g_TurboGearPage.Optimized, g_TurboGearPage.Extreme, g_TurboGearPage.Manual };
            foreach (ROGRadioTile ModeTile in ModeTiles)
            {
                ModeTile.IsEnableButton = (ModeTile.ID == MANUAL_MODE) ? IsSupportManual : IsSupportAutomatic;
                ModeTile.ROGRadioChoosedEvent += ModeTile_ROGRadioChoosedEvent;
            }

            int SavedMode = ROGRegSetting.GetTurboGearMode();
            if (SavedMode >= 1 && SavedMode <= ModeTiles.Length)
            {
                ModeTiles[SavedMode - 1].IsChecked = true;
            }
            SelectMode(SavedMode);

            g_Monitor = new ROGMonitorByAsyncNamedPipe();
            g_MonitorTimer = new DispatcherTimer();
            g_MonitorTimer.Interval = new TimeSpan(0, 0, 1);
            g_MonitorTimer.Tick += MonitorTimer_Tick;
            g_MonitorTimer.Start();
        }

        private void ModeTile_ROGRadioChoosedEvent(string GroupName, int ID)
        {
            SelectMode(ID);
        }

        private void SelectMode(int Mode)
        {
            g_SelectedMode = Mode;
            ManualPanelVisibility = (Mode == MANUAL_MODE) ? Visibility.Visible : Visibility.Hidden;
            if (Mode >= 1 && Mode <= BaseTurboGearManualSettingPage.PageImageBrush.Length)
            {
                DisplayBackgroundImage = BaseTurboGearManualSettingPage.PageImageBrush[Mode - 1];
            }
        }

        #region The values of the service
        private async void MonitorTimer_Tick(object sender, EventArgs e)
        {
            g_MonitorTimer.Stop();
            // the CPU request connects synchronously: off the UI thread
            bool IsCPUInformation = await Task.Run(() => g_Monitor.GetCPUInformation(true));
            bool IsGPUInformation = await g_Monitor.GetGPUInformation(true);
            if (!g_TurboGearPage.IsLoaded)
                return;

            if (IsCPUInformation && !g_IsInitialCoreList)
            {
                InitialCoreList();
            }
            DisplayInformation();
            g_MonitorTimer.Start();
        }

        private void InitialCoreList()
        {
            g_IsInitialCoreList = true;
            for (int i = 0; i < g_Monitor.CPUCoreCount; i++)
            {
                g_TurboGearPage.CPUCoreList.AddProfile("Core " + (i + 1), i.ToString());
            }
            for (int i = 0; i < g_Monitor.GetGPUCount; i++)
            {
                g_TurboGearPage.GPUCoreList.AddProfile("GPU " + (i + 1), i.ToString());
            }
            g_TurboGearPage.CPUCoreList.SelectedIndex = 0;
            g_TurboGearPage.GPUCoreList.SelectedIndex = 0;
        }

        /// <summary>
        /// In the manual mode the bars reach up to what the manual values allow
        /// </summary>
        private void DisplayInformation()
        {
            bool IsManual = (g_SelectedMode == MANUAL_MODE);
            Panel.View.TurboGearSettingManualPanel ManualPanel = g_TurboGearPage.TurboGearDisplayManualPanel;

            SetTile(g_TurboGearPage.CPUFrequency, g_Monitor.CPUFrequency, (IsManual && ManualPanel.CPUClockMaxFreq > 0) ? ManualPanel.CPUClockMaxFreq : g_Monitor.CPUMaximumFrequency);
            SetTile(g_TurboGearPage.CPUMemoryFrequency, g_Monitor.MemoryFrequency, IsManual ? Math.Max(g_Monitor.MemoryMaximumFrequency, ManualPanel.CPUMemoryFreq) : g_Monitor.MemoryMaximumFrequency);
            SetTile(g_TurboGearPage.CPUTemperature, g_Monitor.CPUCoreTmep(g_SelectedCore), MAXIMUM_TEMPERATURE);
            SetTile(g_TurboGearPage.CPUUsage, (int)g_Monitor.CPUUsage, 100);
            SetTile(g_TurboGearPage.CPUFanSpeed, (int)g_Monitor.CPUFanSpeed, FAN_FULL_SPEED_RPM);
            g_TurboGearPage.CPUVoltage.ProgressValue = g_Monitor.CPUVoltage.ToString("0.000");
            g_TurboGearPage.CPUVoltage.ProgressBarValue = Percentage(g_Monitor.CPUVoltage, g_Monitor.CPUMaximumVoltage);

            SetTile(g_TurboGearPage.GPUFrequency, g_Monitor.CurrentGPUFrequency, g_Monitor.MaximumGPUFrequency + (IsManual ? ManualPanel.GPUClockMaxFreqOffset : 0));
            SetTile(g_TurboGearPage.GPUMemoryFrequency, g_Monitor.CurrentMemoryrequency, g_Monitor.MaximumMemoryFrequency + (IsManual ? ManualPanel.GPUMemoryMaxFreqOffset : 0));
            SetTile(g_TurboGearPage.GPUTemperature, g_Monitor.Temperature, MAXIMUM_TEMPERATURE);
            SetTile(g_TurboGearPage.GPUVoltage, g_Monitor.Voltage, g_Monitor.MaximumGPUVoltage);
            SetTile(g_TurboGearPage.GPUUsage, g_Monitor.GPUUsage, 100);
            SetTile(g_TurboGearPage.GPUFanSpeed, g_Monitor.GPUFanSpeed, FAN_FULL_SPEED_RPM);
        }

        private static void SetTile(ROGProgressBarTile Tile, int Value, int Maximum)
        {
            Tile.ProgressValue = Value.ToString();
            Tile.ProgressBarValue = Percentage(Value, Maximum);
        }

        private static int Percentage(double Value, double Maximum)
        {
            if (Maximum <= 0)
                return 0;
            return (int)Math.Round(Math.Min(Value, Maximum) * 100 / Maximum);
        }

        private void CPUCoreList_SelectedChangedEvent(int SelectedIndex)
        {
            if (SelectedIndex >= 0)
                g_SelectedCore = SelectedIndex;
        }

        private void GPUCoreList_SelectedChangedEvent(int SelectedIndex)
        {
            if (SelectedIndex >= 0)
                g_Monitor.CurrentGPUIndex = SelectedIndex;
        }
        #endregion

        /// <summary>
        /// Save the mode (and the manual values); a manual change that needs a restart asks for it
        /// </summary>
        private void SaveButton_ButtonClickEvent()
        {
            if (g_SelectedMode < 1 || g_SelectedMode > MANUAL_MODE)
                return;

            bool IsRebootRequired = false;
            if (g_SelectedMode == MANUAL_MODE)
            {
                IsRebootRequired = (g_TurboGearPage.TurboGearDisplayManualPanel.DisplayRebootIcon == Visibility.Visible);
                g_TurboGearPage.TurboGearDisplayManualPanel.SaveManualFile();
                g_TurboGearPage.TurboGearDisplayManualPanel.DisplayRebootIcon = Visibility.Hidden;
            }
            ROGRegSetting.SetTurboGearMode(g_SelectedMode);

            if (IsRebootRequired)
            {
                // 0: the TurboGear mode takes effect after a restart
                RebootDialogPage RebootPage = new RebootDialogPage(true, 0);
                RebootPage.Owner = g_TurboGearPage;
                RebootPage.SelectedResultEvent += RebootPage_SelectedResultEvent;
                RebootPage.Show();
                RebootPage.SendBackgroundFromParentWindow(g_TurboGearPage);
            }
        }

        private void RebootPage_SelectedResultEvent(int SelectType, bool IsYes)
        {
            if (IsYes)
            {
                try
                {
                    ProcessStartInfo Restart = new ProcessStartInfo("shutdown", "/r /t 0");
                    Restart.CreateNoWindow = true;
                    Restart.UseShellExecute = false;
                    Process.Start(Restart);
                }
                catch (Exception)
                {
                }
            }
        }

        private void CloseButton_ButtonClickEvent(object Tag)
        {
            g_TurboGearPage.Close();
        }

        private void MaskImage_MouseButtonEvent(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                IsClocse = true;
            else if (e.LeftButton == MouseButtonState.Released && IsClocse)
                g_TurboGearPage.Close();
            else
                IsClocse = false;
        }

        private void TurboGearPage_Closed(object sender, EventArgs e)
        {
            g_MonitorTimer.Stop();
            g_Monitor.Close();
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            if (Double.IsNaN(NewWidth) || Double.IsNaN(NewHeight) || NewWidth == 0 || NewHeight == 0)
            {
                return;
            }
            double ScaleRateForWidth = NewWidth / DEFAULT_WINDOW_WIDTH;
            double ScaleRateForHeight = NewHeight / DEFAULT_WINDOW_HIEGHT;

            PanelWidth = 1669 * ScaleRateForWidth;
            PanelHeight = 980 * ScaleRateForHeight;
            TileWidth = 400 * ScaleRateForWidth;
            TileHeight = 80 * ScaleRateForHeight;
            RadioTileWidth = 350 * ScaleRateForWidth;
            RadioTileHeight = 55 * ScaleRateForHeight;
            ManualPanelHeight = 450 * ScaleRateForHeight;
            ButtonWidth = 201 * ScaleRateForWidth;
            ButtonHeight = 55 * ScaleRateForHeight;
            CloseButtonSize = 42 * ScaleRateForWidth;
            PageTitleNameFontSize = 27 * ScaleRateForWidth;
        }

        #region Bindable properties
        public ImageSource DisplayBackgroundImage
        {
            get { return g_DisplayBackgroundImage; }
            set { g_DisplayBackgroundImage = value; NotifyPropertyChanged("DisplayBackgroundImage"); }
        }
        public ImageSource TitleBarImage
        {
            get { return g_TitleBarImage; }
            set { g_TitleBarImage = value; NotifyPropertyChanged("TitleBarImage"); }
        }
        public Visibility ManualPanelVisibility
        {
            get { return g_ManualPanelVisibility; }
            set { g_ManualPanelVisibility = value; NotifyPropertyChanged("ManualPanelVisibility"); }
        }
        public double PanelWidth
        {
            get { return g_PanelWidth; }
            set { g_PanelWidth = value; NotifyPropertyChanged("PanelWidth"); }
        }
        public double PanelHeight
        {
            get { return g_PanelHeight; }
            set { g_PanelHeight = value; NotifyPropertyChanged("PanelHeight"); }
        }
        public double TileWidth
        {
            get { return g_TileWidth; }
            set { g_TileWidth = value; NotifyPropertyChanged("TileWidth"); }
        }
        public double TileHeight
        {
            get { return g_TileHeight; }
            set { g_TileHeight = value; NotifyPropertyChanged("TileHeight"); }
        }
        public double RadioTileWidth
        {
            get { return g_RadioTileWidth; }
            set { g_RadioTileWidth = value; NotifyPropertyChanged("RadioTileWidth"); }
        }
        public double RadioTileHeight
        {
            get { return g_RadioTileHeight; }
            set { g_RadioTileHeight = value; NotifyPropertyChanged("RadioTileHeight"); }
        }
        public double ManualPanelHeight
        {
            get { return g_ManualPanelHeight; }
            set { g_ManualPanelHeight = value; NotifyPropertyChanged("ManualPanelHeight"); }
        }
        public double ButtonWidth
        {
            get { return g_ButtonWidth; }
            set { g_ButtonWidth = value; NotifyPropertyChanged("ButtonWidth"); }
        }
        public double ButtonHeight
        {
            get { return g_ButtonHeight; }
            set { g_ButtonHeight = value; NotifyPropertyChanged("ButtonHeight"); }
        }
        public double CloseButtonSize
        {
            get { return g_CloseButtonSize; }
            set { g_CloseButtonSize = value; NotifyPropertyChanged("CloseButtonSize"); }
        }
        public double PageTitleNameFontSize
        {
            get { return g_PageTitleNameFontSize; }
            set { g_PageTitleNameFontSize = value; NotifyPropertyChanged("PageTitleNameFontSize"); }
        }
        #endregion
    }
}
