/*
 * Backs a WPF panel that shows disk, memory, processor and graphics-card details and runs a
 * memory-release operation with a progress bar. Control_Loaded only captures the view and hooks
 * its first IsEnabledChanged, and that handler does the real setup once: it wires button and size
 * events, loads localized format strings, creates the release procedure and a 2-second timer,
 * fills the fixed fields and starts the timer. Each timer tick refreshes the disk and RAM text,
 * while the release procedure reports progress through ProgressValueEvent. Layout sizes are
 * recomputed on every resize by scaling fixed design values against an 877 by 230 reference size.
 */
using ValraRenLibrary.ROGSystemInformation;
using ValraRenXMLHelper.ROGReleaseFileListXmlHelper;
using OblaNix.Panel.Model;
using OblaNix.Unit.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using OblaNix.Panel.View;
using System.Text;
using ROGGPUControlLibrary;
namespace OblaNix.Panel.ViewModel
{
    public class ComputerInformationPanel_ViewModel:OblaNix.CommonHelper.BaseOblaNix_ViewModel,OblaNix.CommonHelper.IOblaNix
    {
        #region Private Memeber
        /// <summary>
        /// Placeholder size that holds only until the first ComputerControlRate call replaces it
        /// with 17 times the width scale.
        /// </summary>
        private double g_FontSize = 2 ;
        private string g_DiskVolumn;
        private string g_MemoryUtilization;
        private string g_ModelName;
        private string g_ProcessorName;
        private string g_FreeMemorySize;
        private string g_ProgressValue;
        /// <summary>
        /// The button and the progress bar start hidden; setup shows the button, and later steps
        /// keep the two opposite, one Visible while the other is Hidden.
        /// </summary>
        private Visibility g_ClearMemoryIsVisibility = System.Windows.Visibility.Hidden;
        private Visibility g_ProgressBarIsVisibility = System.Windows.Visibility.Hidden;
        private FreeMemoryProcedure g_FreeMemoryProcedure;
        private DispatcherTimer g_DispatcherTimer;
        private Brush g_ComputerInformationImage;
        private double g_ProgressBarFontSize = 12;
        private int g_CurrentProgressValue;
        private Thickness g_ProgressBarMargin;
        private Thickness g_FreeMemorySizeMargin;
        private Thickness g_ProgressValueMargin;
        /// <summary>
        /// These four hold localized text read from the view's resources in
        /// InitialStringFormateFromResource; they stay empty if a resource key is not found, so the
        /// formatted texts then lose those parts.
        /// </summary>
        private string MemoryReleasedString = string.Empty;
        private string AvailableString = string.Empty;
        private string MBString = string.Empty;
        private string GBString = string.Empty;
        protected double g_ScaleRateForWidth;
        protected double g_ScaleRateForHeight;
        /// <summary>
        /// Reference size of the panel at which every hard-coded size and margin in
        /// ComputerControlRate applies unscaled.
        /// </summary>
        static readonly double DEFAULT_CONTROL_HEIGHT = 230;
        static readonly double DEFAULT_CONTROL_WIDTH = 877;
        private double g_FreeMemoryFont = 12;
        private ComputerInformationPanel g_ComputerInformationPanel;
        private double g_MemoryUtilizationWidth;
        private double g_ProgressBarWidth;
        private double g_ProgressBarHeight;
        private Thickness g_ClearMemoryButtonMargin;
        private double g_ClearMemoryButtonWidth;
        private double g_ClearMemoryButtonHeight;
        private double g_ClearMemorySettingWidth;
        private double g_ClearMemorySettingHight;
        private Thickness g_ClearMemorySettingMargin;
        private BitmapImage g_DetialClickImage;
        /// <summary>
        /// Indexed by the RAM type code the GPU helper reports; codes past the end are mapped to
        /// index 0 before lookup.
        /// </summary>
        static string[] RAMType = { "UNKNOWN", "SDRAM", "DDR1", "DDR2", "GDDR2", "GDDR3", "GDDR4", "DDR3", "GDDR5", "LPDDR2" };
        #endregion

        #region Constructor
        /// <summary>
        /// Nothing is set up here, because setup needs the view, which only arrives through
        /// Control_Loaded and the later IsEnabledChanged.
        /// </summary>
        public ComputerInformationPanel_ViewModel()
        {
        }

        #endregion

        #region Event
        /// <summary>
        /// Stopping before the refresh and starting after it makes the next 2-second interval count
        /// from the end of the refresh rather than from the previous tick.
        /// </summary>
        void g_DispatcherTimer_Tick(object sender, EventArgs e)
        {
            g_DispatcherTimer.Stop();
            DisplaySystemInformation();
            g_DispatcherTimer.Start();
        }

        /// <summary>
        /// Reads disk and RAM sizes in one call and rebuilds both display strings, so each tick
        /// replaces the whole text rather than patching part of it.
        /// </summary>
        private void DisplaySystemInformation()
        {
            ulong CapacitySize;
            ulong FreeSize;
            double TotalPhysicalMemorySize;
            double AvailablePhysicalMemorySize;
            SystemInformationHelper.RetriveSystemInfo(out CapacitySize, out FreeSize, out TotalPhysicalMemorySize, out AvailablePhysicalMemorySize);

            // The localized Available text is appended to the format itself, so any {2} and {3}
            // placeholders it holds are filled with the free size and the GB text; the same holds
            // for RAM on the next line.
            DiskVolumn = string.Format("{0}{1} HD " + AvailableString, CapacitySize, GBString, FreeSize,GBString);
            MemoryUtilization = string.Format("{0}{1} RAM " + AvailableString, TotalPhysicalMemorySize,GBString,AvailablePhysicalMemorySize,GBString);
        }

        /// <summary>
        /// Progress callback handed to FreeMemoryProcedure; it keeps the percent text and the
        /// numeric value for the bar in step.
        /// </summary>
        private void ProgressValueEvent(int CurrentValue)
        {
            ProgressValue = string.Format("{0}%", CurrentValue);
            CurrentProgressValue = CurrentValue;
            // At 100 the localized MemoryReleased text is used as a format with the released
            // amount as {0} and the MB text as {1}, and a one-shot timer is started so the result
            // stays visible for 3 seconds.
            if (100 == CurrentValue)
            {
                FreeMemorySize = string.Format(MemoryReleasedString, g_FreeMemoryProcedure.ComputeFreeMemory, MBString);

                //Delay 3 Second To Display Number
                DispatcherTimer DisplayFreeMemoryTimer = new DispatcherTimer();
                DisplayFreeMemoryTimer.Interval = new TimeSpan(0, 0, 3);
                DisplayFreeMemoryTimer.Tick += new EventHandler(DisplayFreeMemoryTimer_Tick);
                DisplayFreeMemoryTimer.Start();
            }
        }

        /// <summary>
        /// Runs once per release: it stops its own timer and resets the tag on the refresh timer,
        /// then shows the button and hides the progress bar again.
        /// </summary>
        void DisplayFreeMemoryTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer DisplayFreeMemoryTimer = sender as DispatcherTimer;
            if (null != DisplayFreeMemoryTimer)
            {
                DisplayFreeMemoryTimer.Stop();
                g_DispatcherTimer.Tag = 0;

                ClearMemoryIsVisibility = System.Windows.Visibility.Visible;
                ProgressBarIsVisibility = System.Windows.Visibility.Hidden;

            }
        }

        /// <summary>
        /// One local is reused for all four lookups; each lookup only overwrites its field when the
        /// resource exists, so a missing key leaves the earlier empty default.
        /// </summary>
        private void InitialStringFormateFromResource()
        {
            object ObjMemoryReleasedString = g_ComputerInformationPanel.TryFindResource("MemoryReleased");
            if (null != ObjMemoryReleasedString)
            {
                MemoryReleasedString = ObjMemoryReleasedString.ToString();
            }
            ObjMemoryReleasedString = g_ComputerInformationPanel.TryFindResource("Available");
            if (null != ObjMemoryReleasedString)
            {
                AvailableString = ObjMemoryReleasedString.ToString();
            }
            ObjMemoryReleasedString = g_ComputerInformationPanel.TryFindResource("MB");
            if (null != ObjMemoryReleasedString)
            {
                MBString = ObjMemoryReleasedString.ToString();
            }
            ObjMemoryReleasedString = g_ComputerInformationPanel.TryFindResource("GB");
            if (null != ObjMemoryReleasedString)
            {
                GBString = ObjMemoryReleasedString.ToString();
            }
        }
        /// <summary>
        /// Only stores the view and subscribes to its enabled change; the heavy setup waits for
        /// that event, so nothing runs here if the sender is not a ComputerInformationPanel.
        /// </summary>
        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_ComputerInformationPanel = sender as ComputerInformationPanel;
            if (null != g_ComputerInformationPanel)
            {
                g_ComputerInformationPanel.IsEnabledChanged += new DependencyPropertyChangedEventHandler(ComputerInformationPanel_IsEnabledChanged);
            }
        }

        void ComputerInformationPanel_IsEnabledChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (null == g_ComputerInformationPanel)
            {
                g_ComputerInformationPanel = sender as ComputerInformationPanel;
            }
            // Removing this handler first makes the setup below run only on the first enabled
            // change; a new delegate with the same target and method is equal, so the removal
            // matches the one added in Control_Loaded.
            g_ComputerInformationPanel.IsEnabledChanged -= new DependencyPropertyChangedEventHandler(ComputerInformationPanel_IsEnabledChanged);

            g_ComputerInformationPanel.ClearMemoryButton.ButtonClickEvent += new DetailButtonClickHandler(ClearMemoryButton_ButtonClickEvent);
            g_ComputerInformationPanel.SizeChanged += new SizeChangedEventHandler(ComputerInformationTile_SizeChanged);
            g_ComputerInformationPanel.DetialClickImage.ButtonClickEvent += new DetailButtonClickHandler(DetialClickImage_ButtonClickEvent);


            // Must run before the first DisplaySystemInformation below, since that call builds
            // text from the loaded Available and GB strings.
            InitialStringFormateFromResource();

            // The procedure must exist before any clear-memory click reaches StartClearMemory,
            // which calls it directly.
            g_FreeMemoryProcedure = new FreeMemoryProcedure(ProgressValueEvent);
            g_ProgressValue = "0%";
            ClearMemoryIsVisibility = System.Windows.Visibility.Visible;
            ProgressBarIsVisibility = System.Windows.Visibility.Hidden;


            g_DispatcherTimer = new DispatcherTimer();
            g_DispatcherTimer.Interval = new TimeSpan(0, 0, 2);

            g_DispatcherTimer.Tag = 0;
            g_DispatcherTimer.Tick += g_DispatcherTimer_Tick;

            // Takes the shared image from BaseComputerInformationPanel rather than loading one
            // here.
            ComputerInformationImage = BaseComputerInformationPanel.ComputerInformationImage;

            // GPU and processor names are read once here, while disk and RAM are refreshed by the
            // timer started below.
            SettingGPUHardwareInformation();
            ProcessorName = SystemInformationHelper.ProcessorName();
            DisplaySystemInformation();

            g_DispatcherTimer.Start();

            // Applies the initial layout from the view's set Width and Height; if either is NaN or
            // zero the call returns and sizing waits for SizeChanged.
            ComputerControlRate(g_ComputerInformationPanel.Width,g_ComputerInformationPanel.Height );
        }

        /// <summary>
        /// Asks whoever handles the window event to open the detail window; with no subscriber the
        /// click does nothing.
        /// </summary>
        void DetialClickImage_ButtonClickEvent(object Tag)
        {
            if (null != g_CreateSecondWindowEvent)
            {
                g_CreateSecondWindowEvent((int)CreateWindowEnum.SystemInformationPanel);
            }
        }

        /// <summary>
        /// If the release list loads, has at least one entry and asks for confirmation, a confirm
        /// window is requested instead of clearing; in every other case, including a failed load,
        /// clearing starts at once with process deletion on.
        /// </summary>
        void ClearMemoryButton_ButtonClickEvent(object Tag)
        {
            ReleaseFileListXmlHelper ReleaseFileList = new ReleaseFileListXmlHelper();
            if (
                ReleaseFileList.InitialReleaseFileList(false) &&
                0 < ReleaseFileList.Count &&
                ReleaseFileList.DisplayConfirmDialogMessage)
            {
                // Popup Warning message
                if (null != g_CreateSecondWindowEvent)
                {
                    g_CreateSecondWindowEvent((int)CreateWindowEnum.ConfirmDeleteAllProcesses);
                }
            }
            else
            {
                // Direct To Clear Meory
                StartClearMemory(true);
            }
        }

        /// <summary>
        /// Resets the shown result and progress to 0%, swaps the button for the progress bar, then
        /// starts the release; progress then arrives through ProgressValueEvent.
        /// </summary>
        public void StartClearMemory(bool IsDeleteProcesses)
        {
            FreeMemorySize = string.Empty;
            CurrentProgressValue = 0;
            ProgressValue = string.Format("{0}%", 0);

            ClearMemoryIsVisibility = System.Windows.Visibility.Hidden;
            ProgressBarIsVisibility = System.Windows.Visibility.Visible;
            g_FreeMemoryProcedure.StartToFreeMemory(IsDeleteProcesses);
        }

        private void ComputerInformationTile_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        /// <summary>
        /// Every size is a design value times the ratio of the new size to the 877 by 230
        /// reference; for example a width of 1754 gives a width scale of 2, so FontSize becomes 34
        /// and ProgressBarWidth 402.
        /// </summary>
        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            // NaN comes from an unset WPF Width or Height, and zero would collapse every size, so
            // both leave the current layout unchanged.
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight) ||
                0 == NewWidth || 0 == NewHeight)
            {
                return;
            }

            g_ScaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;
            g_ScaleRateForWidth = NewWidth / DEFAULT_CONTROL_WIDTH;

            FontSize = 17 * g_ScaleRateForWidth;
            FreeMemoryFont = 13 * g_ScaleRateForWidth;
            ProgressBarFontSize = 13 * g_ScaleRateForWidth;

            // Thickness is a struct, so changing the backing fields alone raises no notification;
            // the assignments through the properties further down are what update the bindings.
            g_ProgressValueMargin.Left = 330 * g_ScaleRateForWidth;
            g_ProgressValueMargin.Top = 160 * g_ScaleRateForHeight;

            g_FreeMemorySizeMargin.Left = 146 * g_ScaleRateForWidth;
            g_FreeMemorySizeMargin.Top = 180 * g_ScaleRateForHeight;

            g_ProgressBarMargin.Left = 130 * g_ScaleRateForWidth;
            g_ProgressBarMargin.Top = 170 * g_ScaleRateForHeight;

            ProgressBarMargin = g_ProgressBarMargin;
            ProgressValueMargin = g_ProgressValueMargin;
            FreeMemorySizeMargin = g_FreeMemorySizeMargin;
            ProgressBarWidth = 201 * g_ScaleRateForWidth;
            ProgressBarHeight = 33 * g_ScaleRateForHeight;
            MemoryUtilizationWidth = 300 * g_ScaleRateForWidth;

            ClearMemorySettingWidth = 28 * g_ScaleRateForWidth;
            ClearMemorySettingHight = 28 * g_ScaleRateForHeight;

            // Only the left margin of the settings icon and the right margin of the button are
            // scaled; their other sides keep whatever the fields held.
            g_ClearMemorySettingMargin.Left = 308 * g_ScaleRateForWidth;
            ClearMemorySettingMargin = g_ClearMemorySettingMargin;

            ClearMemoryButtonHeight = 42 * g_ScaleRateForHeight;
            ClearMemoryButtonWidth = 42 * g_ScaleRateForWidth;
            g_ClearMemoryButtonMargin.Right = 20 * g_ScaleRateForWidth;
            ClearMemoryButtonMargin = g_ClearMemoryButtonMargin;
            
        }

        /// <summary>
        /// Any failure, including an exception from the helper, leaves ModelName unchanged, and an
        /// early failed initialization returns without calling UnInitialization.
        /// </summary>
        public void SettingGPUHardwareInformation()
        {
            bool IsSuccessful;

            try
            {
                ROGGPUControlHelper MyROGGPUInformationHelper = new ROGGPUControlHelper();
                IsSuccessful = MyROGGPUInformationHelper.Initialization(1);
                if (IsSuccessful == false)
                {
                    return;
                }
                ASUSGPUDisplayInformation GPUDisplayInformation = new ASUSGPUDisplayInformation();
                IsSuccessful = MyROGGPUInformationHelper.GPUHardwareInofrmation(ref GPUDisplayInformation);

                if (IsSuccessful == true && GPUDisplayInformation.GPUFullName != null)
                {
                    // The name arrives as a fixed byte buffer, so it is decoded as ASCII and cut
                    // at the first null character.
                    string GPUName = Encoding.ASCII.GetString(GPUDisplayInformation.GPUFullName);
                    GPUName = GPUName.Substring(0, GPUName.IndexOf('\0'));
                    if (GPUDisplayInformation.RamType >= RAMType.Length)
                    {
                        GPUDisplayInformation.RamType = 0;
                    }
                    //Format is "NVIDIA GeForce GTX 980 GDDR5 @ 4 GB (256 - bit)"
                    ModelName = string.Format("NVIDIA {0} {1} @ {2:0.0} {3} ( {4}-bit ) ", GPUName, RAMType[GPUDisplayInformation.RamType], Math.Ceiling(GPUDisplayInformation.RamSize / 1024.0 / 1024.0),GBString, GPUDisplayInformation.BusWidth.ToString());
                }
                MyROGGPUInformationHelper.UnInitialization();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Property

        /// <summary>
        /// Raised with a CreateWindowEnum value cast to int to ask the host to open another window;
        /// it is checked for null before each raise.
        /// </summary>
        public event CreateSecondWindowHandler g_CreateSecondWindowEvent;

        /// <summary>
        /// Each property below stores its value and raises a change notification with its own name,
        /// which the view binds to; the layout ones are set by ComputerControlRate.
        /// </summary>
        public Thickness ClearMemoryButtonMargin
        {
            get { return g_ClearMemoryButtonMargin; }
            set { g_ClearMemoryButtonMargin = value; NotifyPropertyChanged("ClearMemoryButtonMargin"); }
        }
        public double ClearMemoryButtonWidth
        {
            get { return g_ClearMemoryButtonWidth; }
            set { g_ClearMemoryButtonWidth = value; NotifyPropertyChanged("ClearMemoryButtonWidth"); }
        }
        public double ClearMemoryButtonHeight
        {
            get { return g_ClearMemoryButtonHeight; }
            set { g_ClearMemoryButtonHeight = value; NotifyPropertyChanged("ClearMemoryButtonHeight"); }
        }
        public double FreeMemoryFont
        {
            get { return g_FreeMemoryFont; }
            set { g_FreeMemoryFont = value; NotifyPropertyChanged("FreeMemoryFont"); }
        }
        public Thickness ClearMemorySettingMargin
        {
            get { return g_ClearMemorySettingMargin; }
            set { g_ClearMemorySettingMargin = value; NotifyPropertyChanged("ClearMemorySettingMargin"); }
        }
        public double ClearMemorySettingWidth
        {
            get { return g_ClearMemorySettingWidth; }
            set { g_ClearMemorySettingWidth = value; NotifyPropertyChanged("ClearMemorySettingWidth"); }
        }
        public double ClearMemorySettingHight
        {
            get { return g_ClearMemorySettingHight; }
            set { g_ClearMemorySettingHight = value; NotifyPropertyChanged("ClearMemorySettingHight"); }
        }
        public double ProgressBarWidth
        {
            get { return g_ProgressBarWidth; }
            set { g_ProgressBarWidth = value; NotifyPropertyChanged("ProgressBarWidth"); }
        }
        public double ProgressBarHeight
        {
            get { return g_ProgressBarHeight; }
            set { g_ProgressBarHeight = value; NotifyPropertyChanged("ProgressBarHeight"); }
        }
        public Brush ComputerInformationImage
        {
            get { return g_ComputerInformationImage; }
            set { g_ComputerInformationImage = value; NotifyPropertyChanged("ComputerInformationImage"); }
        }
        public BitmapImage DetialClickImage
        {
            get { return g_DetialClickImage; }
            set { g_DetialClickImage = value; NotifyPropertyChanged("DetialClickImage"); }
        }
        public string ModelName
        {
            get
            {
                return g_ModelName;
            }
            set
            {
                g_ModelName = value;
                NotifyPropertyChanged("ModelName");
            }
        }
        public string ProcessorName
        {
            get
            {
                return g_ProcessorName;
            }
            set
            {
                g_ProcessorName = value;
                NotifyPropertyChanged("ProcessorName");
            }
        }
        public double FontSize
        {
            get
            {
                return g_FontSize;
            }
            set
            {
                g_FontSize = value;
                NotifyPropertyChanged("FontSize");
            }
        }
        public double ProgressBarFontSize
        {
            get
            {
                return g_ProgressBarFontSize;
            }
            set
            {
                g_ProgressBarFontSize = value;
                NotifyPropertyChanged("ProgressBarFontSize");
            }
        }
        /// <summary>
        /// Rebuilt on every timer tick by DisplaySystemInformation, as is MemoryUtilization below.
        /// </summary>
        public string DiskVolumn
        {
            get
            {
                return g_DiskVolumn;
            }
            set
            {
                g_DiskVolumn = value;
                NotifyPropertyChanged("DiskVolumn");
            }
        }
        public string MemoryUtilization
        {
            get
            {
                return g_MemoryUtilization;
            }
            set
            {
                g_MemoryUtilization = value;
                NotifyPropertyChanged("MemoryUtilization");
            }
        }
        public double MemoryUtilizationWidth
        {
            get
            {
                return g_MemoryUtilizationWidth;
            }
            set
            {
                g_MemoryUtilizationWidth = value;
                NotifyPropertyChanged("MemoryUtilizationWidth");
            }
        }

        /// <summary>
        /// Percent text shown over the bar, kept in step with CurrentProgressValue, which drives
        /// the bar itself.
        /// </summary>
        public string ProgressValue 
        {
            get
            {
                return g_ProgressValue;
            }
            set
            {
                g_ProgressValue = value;
                NotifyPropertyChanged("ProgressValue");
            }
        }
        /// <summary>
        /// Emptied when a release starts and filled only when progress reaches 100.
        /// </summary>
        public string FreeMemorySize 
        {
            get
            {
                return g_FreeMemorySize;
            }
            set
            {
                g_FreeMemorySize = value;
                NotifyPropertyChanged("FreeMemorySize");
            }
        }
        public int CurrentProgressValue
        {
            get
            {
                return g_CurrentProgressValue;
            }
            set
            {
                g_CurrentProgressValue = value;
                NotifyPropertyChanged("CurrentProgressValue");
            }
        }
        /// <summary>
        /// Setting this and ProgressBarIsVisibility together decides whether the button or the
        /// progress bar is shown.
        /// </summary>
        public Visibility ClearMemoryIsVisibility
        {
            get
            {
                return g_ClearMemoryIsVisibility;
            }
            set
            {
                g_ClearMemoryIsVisibility = value;
                NotifyPropertyChanged("ClearMemoryIsVisibility");
            }
        }
        public Visibility ProgressBarIsVisibility
        {
            get
            {
                return g_ProgressBarIsVisibility;
            }
            set
            {
                g_ProgressBarIsVisibility = value;
                NotifyPropertyChanged("ProgressBarIsVisibility");
            }
        }
        public Thickness ProgressBarMargin
        {
            get
            {
                return g_ProgressBarMargin;
            }
            set
            {
                g_ProgressBarMargin = value;
                NotifyPropertyChanged("ProgressBarMargin");
            }
        }
        public Thickness FreeMemorySizeMargin
        {
            get
            {
                return g_FreeMemorySizeMargin;
            }
            set
            {
                g_FreeMemorySizeMargin = value;
                NotifyPropertyChanged("FreeMemorySizeMargin");
            }
        }
        public Thickness ProgressValueMargin
        {
            get
            {
                return g_ProgressValueMargin;
            }
            set
            {
                g_ProgressValueMargin = value;
                NotifyPropertyChanged("ProgressValueMargin");
            }
        }
        #endregion
    }
}
