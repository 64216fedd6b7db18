/*
 * Drives a window-like page that lists processes with check boxes, CPU and memory sort headers,
 * and Save, Cancel and close controls, laid out to scale with the page size. On Loaded it builds a
 * ViewListControl and passes it LoadedCompletedFunc as a progress callback, computes every size
 * and margin in ComputerControlRate, starts a loading spinner and wires mouse, button and
 * display-change events. Progress values reported back first show a percentage, then reveal the
 * list and enable the buttons, then re-enable the file controls. Save and Cancel disable the file
 * controls and start a one-shot 100 ms timer whose Tag selects the work (save or reload). A
 * display change closes the page when the virtual screen is taller than wide and rescales it
 * otherwise.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Threading;

using ValraRen.TallaVan.Model;
using ValraRen.Model;

using OblaNix.Unit.ViewModel;
using OblaNix.Page.Model;
using OblaNix.Page.View;
using Microsoft.Win32;

namespace OblaNix.Page.ViewModel
{
    public class ResourceReleaseSettingPage_ViewModel : BasePage_ViewModel
    {
        #region Private Member 

        private OblaNix.Page.View.ResourceReleaseSettingPage g_ResourceReleasePage;
        private double g_ScaleRateForWidth;
        private double g_ScaleRateForHeight;

        private ViewListControl g_ViewListControl;
        private DispatcherTimer g_DispatcherTimer;

        /// <summary>
        /// Format for the selected-count label, filled with the checked-item count; a count of 3
        /// gives "3 processes checked". Loaded replaces it with the "ProcessesChecked" resource
        /// when that resource is found.
        /// </summary>
        string g_CheckedProcessStringFormate = "{0} processes checked";

        /// <summary>
        /// The list stays hidden until LoadedCompletedFunc receives 100.
        /// </summary>
        private Visibility g_ListViewVisibility = Visibility.Hidden;
        private string g_ProgressValue = "0%";

        /// <summary>
        /// Both flags start true, but Loaded sets them false at once. They come back through
        /// LoadedCompletedFunc: 100 restores the buttons and 101 restores the file controls.
        /// </summary>
        private bool g_IsEnableButton = true;
        private bool g_IsEnableFileControl = true;

        /// <summary>
        /// The rotation animation built by InitialLoadingAnimation.
        /// </summary>
        private DoubleAnimation ExtendedAnimation;

        /// <summary>
        /// Set when the left button goes down on the mask while buttons are enabled. A following
        /// release closes the page, and any other mask event clears it.
        /// </summary>
        private bool IsClocse;

        // Loading矢量動畫Panel與其顯示的圖片設定(依解析度有所差別)
        private double g_LoadImageWidth;
        private double g_LoadImageHeight;

        private Visibility g_LoadingImageVisibility;

        private ImageSource g_LoadingImage;

        // 主視窗Panel設定(依解析度有所差別)
        private double g_ContentWidth;
        private double g_ContentHeight;

        private ImageSource g_CPUArrow;
        private ImageSource g_MemoryArrow;
        private Brush g_ListViewBackgroundImage;

        // ListView Column Header設定(依解析度有所差別)
        private double g_ArrowWidth;
        private double g_ArrowHeight;
        private double g_ColumnHeader;
        private double g_ListViewHeaderMemoryUsageWidth;
        private double g_ListViewHeaderCPUUsageWidth;

        // ListView 寬度長度設定(依解析度有所差別)
        private double g_ListViewCheckBoxWidth;
        private double g_ListViewNameWidth;
        private double g_ListViewCPUUsage;
        private double g_ListViewMemoryUsage;
        private double g_ListViewFontSize;

        // ListView 內容設定(依解析度有所差別)
        private double g_PageTitleNameFontSize;
        private Thickness g_PageTitleNameMargin;

        private Thickness g_CloseButtonMargin;
        private double g_CloseButtonWidth;
        private double g_CloseButtonHeight;

        private double g_ButtonWidth;
        private double g_ButtonHeight;
        private double g_ButtonFontSize;
        private Thickness g_SaveButtonMargin;
        private Thickness g_CancelButtonMargin;

        private double g_PanelWidth;
        private double g_PanelHeight;
        private Brush g_PanelImage;

        private double g_ListViewGridWidth;
        private double g_ListViewGridHeight;
        private Thickness g_ListViewGridMargin;
        private double g_ListViewWidth;
        private double g_ListViewHeight;
        private Thickness g_ListViewMargin;

        private double g_DescriptionFontSize;
        private Thickness g_DescriptionMargin;
        private string g_SelectedItemsLabel;
        private Thickness g_SelectedItemsLabelMargin;
        #endregion

        #region Construction

        public ResourceReleaseSettingPage_ViewModel()
            : base()
        {
            // The fonts start at 12 and keep that value until ComputerControlRate sees a page size
            // that is neither NaN nor zero.
            g_PageTitleNameFontSize = g_DescriptionFontSize =
                g_ListViewFontSize = g_ButtonFontSize = 12;
        }

        ~ResourceReleaseSettingPage_ViewModel()
        {
            
        }

        #endregion

        #region Instance Method

        #region Override Method

        protected override void DoSpecificLoadSourceInitialzed(object sender)
        {
            // A sender of another type leaves the page null, so Loaded is never hooked and nothing
            // below runs.
            g_ResourceReleasePage = sender as OblaNix.Page.View.ResourceReleaseSettingPage;

            if (g_ResourceReleasePage != null) {
                g_ResourceReleasePage.Loaded += ResourceReleasePage_Loaded;
            }
        }

        /// <summary>
        /// Before the page is known this does nothing. Afterwards it passes the window and the
        /// page's BlurredImage to the inherited SetBlurredBackground.
        /// </summary>
        public void SetBackgroundFromParentWindow(Window window)
        {
            if (g_ResourceReleasePage != null) {
                SetBlurredBackground(window, g_ResourceReleasePage.BlurredImage);
            }
        }

        #endregion

        #region Private Instance Method

        /// <summary>
        /// Sets up the whole page once it has loaded. Buttons and file controls are disabled first,
        /// so nothing can be clicked until the list reports progress 100 and 101.
        /// </summary>
        private void ResourceReleasePage_Loaded(object sender, RoutedEventArgs e)
        {
            IsEnableButton = false;
            IsEnableFileControl = false;

            if (g_ResourceReleasePage != null)
            {
                // The ViewListControl reports loading and saving progress back through
                // LoadedCompletedFunc.
                g_ViewListControl = new ViewListControl(g_ResourceReleasePage, LoadedCompletedFunc);

                // ArrowImage is indexed by state, as the mouse handlers below use it: 0 normal, 1
                // hover, 2 pressed.
                CPUArrow = BaseResourceReleaseSettingPage.ArrowImage[0];
                
                MemoryArrow = BaseResourceReleaseSettingPage.ArrowImage[0];

                PanelImage = BaseResourceReleaseSettingPage.PageImageBrush;
                ListViewBackgroundImage = BaseResourceReleaseSettingPage.ViewListBackgroudImageBrush;

                ValraRen.ELVAVELHelper.BoostSettingViewData.g_CheckedItems = 0;

                // Uses the page's own Width and Height. If either is NaN or 0, ComputerControlRate
                // returns early and the defaults remain.
                ComputerControlRate(g_ResourceReleasePage.Width, g_ResourceReleasePage.Height);

                InitialLoadingAnimation();

                // Down and up both go to one handler, which reads the left-button state to tell
                // them apart.
                g_ResourceReleasePage.MaskImage.MouseDown += MaskImage_MouseButtonEvent;
                g_ResourceReleasePage.MaskImage.MouseUp += MaskImage_MouseButtonEvent;
              
                g_ResourceReleasePage.CloseButton.ButtonClickEvent += Button_ButtonClickEvent;
                g_ResourceReleasePage.SaveButton.ButtonClickEvent += SaveButton_ButtonClickEvent;
                g_ResourceReleasePage.CancelButton.ButtonClickEvent += CancelButton_ButtonClickEvent;

                g_ResourceReleasePage.CPUUsagePanel.MouseLeftButtonDown += ArrowImage_MouseLeftButtonEvent;
                g_ResourceReleasePage.CPUUsagePanel.MouseLeftButtonUp += ArrowImage_MouseLeftButtonEvent;
                g_ResourceReleasePage.CPUUsagePanel.MouseEnter += ArrowImage_MouseEnter;
                g_ResourceReleasePage.CPUUsagePanel.MouseLeave += ArrowImage_MouseLeave;

                g_ResourceReleasePage.MemoryUsagePanel.MouseLeftButtonDown += ArrowImage_MouseLeftButtonEvent;
                g_ResourceReleasePage.MemoryUsagePanel.MouseLeftButtonUp += ArrowImage_MouseLeftButtonEvent;
                g_ResourceReleasePage.MemoryUsagePanel.MouseEnter += ArrowImage_MouseEnter;
                g_ResourceReleasePage.MemoryUsagePanel.MouseLeave += ArrowImage_MouseLeave;

                // SystemEvents.DisplaySettingsChanged is a static event. The Closed handler
                // removes this subscription; while it stays attached, the event keeps this view
                // model reachable and the handler can still fire.
                SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged_Close;
                g_ResourceReleasePage.Closed += ResourceReleasePage_Closed;

                // TryFindResource returns null when no such resource exists, and in that case the
                // English default format is kept.
                object Res = g_ResourceReleasePage.TryFindResource("ProcessesChecked");

                if (Res != null)
                {
                    g_CheckedProcessStringFormate = Res.ToString();
                }

                // The timer is created but not started. Only Save and Cancel start it, after
                // setting Tag to choose the action.
                g_DispatcherTimer = new DispatcherTimer();
                g_DispatcherTimer.Interval = new TimeSpan(0,0, 0, 0, 100);
                g_DispatcherTimer.Tick += g_DispatcherTimer_Tick;
            }
        }

        /// <summary>
        /// Uses g_ResourceReleasePage without a null check, so it must be called only after the
        /// page is stored; Loaded calls it inside its own null check. One full turn takes one
        /// second, eased out, repeating forever around the image centre.
        /// </summary>
        public void InitialLoadingAnimation()
        {
            LoadingImageSource = new BitmapImage(new Uri(@"pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component" + "/Images/resource_release_settings/loading.png"));
            
            PowerEase PowerEase_Move = new PowerEase();
            PowerEase_Move.EasingMode = EasingMode.EaseOut;
           
            ExtendedAnimation = new DoubleAnimation(0, 360, new Duration(new TimeSpan(0, 0, 0, 1)));
            ExtendedAnimation.RepeatBehavior = RepeatBehavior.Forever;
            ExtendedAnimation.EasingFunction = PowerEase_Move;
            ExtendedAnimation.AutoReverse = false;

            RotateTransform transform = new RotateTransform();
            g_ResourceReleasePage.LoadingImage.RenderTransform = transform;
            g_ResourceReleasePage.LoadingImage.RenderTransformOrigin = new Point(0.5, 0.5);
            transform.BeginAnimation(RotateTransform.AngleProperty, ExtendedAnimation);
        }

        private void g_DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each Save or Cancel click produce exactly one tick. The work
            // then runs on a later dispatcher pass, after the click handler has returned.
            g_DispatcherTimer.Stop();

            int State = 0;
            // A Tag that was never set leaves State at 0, so neither branch runs. Otherwise Tag
            // holds a boxed int from the click handlers and is unboxed here.
            if (g_DispatcherTimer.Tag != null)
            {
                State = (int)g_DispatcherTimer.Tag;
            }

            if (g_ViewListControl != null)
            {
                if (State == 2)
                {
                    g_ViewListControl.ReloadFile();

                } else if (State == 1) {
                    g_ViewListControl.SaveDataToFile();
                }
            }
        }

        /// <summary>
        /// Handles progress values from ViewListControl. A value of 90 or less, for example 45,
        /// becomes the text "45%". At 100 the list is shown, the spinner removed, the label filled
        /// and the buttons enabled. At 101 the label is refreshed and the file controls enabled.
        /// Values from 91 to 99, and any above 101, change nothing.
        /// </summary>
        public void LoadedCompletedFunc(int value)
        {
            if (value <= 90)
            {
                ProgressValue = value.ToString() + "%";
                
                return;
            } 
            else if (value == 100)
            {
                ListViewVisibility = Visibility.Visible;
                LoadingImageVisibility = Visibility.Hidden;
                // Clearing the transform and the source drops the running rotation along with the
                // image.
                g_ResourceReleasePage.LoadingImage.RenderTransform = null;
                LoadingImageSource = null;
                // Reads the count from ReleaseFileListItem.g_CheckedItems, not from the
                // BoostSettingViewData counter that Loaded zeroes.
                SelectedItemsLabel = string.Format(g_CheckedProcessStringFormate, ReleaseFileListItem.g_CheckedItems);

                IsEnableButton = true;
            } 
            else if (value == 101)
            {
                SelectedItemsLabel = string.Format(g_CheckedProcessStringFormate, ReleaseFileListItem.g_CheckedItems);

                IsEnableFileControl = true;
            }
        }

        /// <summary>
        /// Removes the static display-settings subscription so this handler no longer runs once the
        /// page is closed.
        /// </summary>
        private void ResourceReleasePage_Closed(object sender, EventArgs e)
        {
            SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged_Close;
        }

        /// <summary>
        /// Compares the virtual screen's sides. Taller than wide closes the page. Otherwise a
        /// 1920×1080 screen sets WindowWidth to 1920 and WindowHeight to 1079, and the layout is
        /// then recomputed from the page's Width and Height.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged_Close(object sender, EventArgs e)
        {
            if (SystemParameters.VirtualScreenWidth < SystemParameters.VirtualScreenHeight) {
                if (g_ResourceReleasePage != null) {
                    g_ResourceReleasePage.Close();
                }
            } else {
                if (g_ResourceReleasePage != null) {
                    WindowWidth = SystemParameters.VirtualScreenWidth;
                    WindowHeight = SystemParameters.VirtualScreenHeight - 1;

                    ComputerControlRate(g_ResourceReleasePage.Width, g_ResourceReleasePage.Height);
                }
            }
        }

        private void ArrowImage_MouseEnter(object sender, MouseEventArgs e)
        {
            // The StackPanel is identified by its Name string, so these literals must match the
            // element names used by the page.
            System.Windows.Controls.StackPanel panelObj = sender as System.Windows.Controls.StackPanel;

            if (panelObj != null)
            {
                if (panelObj.Name == "MemoryUsagePanel")
                {
                    MemoryArrow = BaseResourceReleaseSettingPage.ArrowImage[1];
                }
                else if (panelObj.Name == "CPUUsagePanel")
                {
                    CPUArrow = BaseResourceReleaseSettingPage.ArrowImage[1];
                }
            }
        }

        private void ArrowImage_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.StackPanel panelObj = sender as System.Windows.Controls.StackPanel;

            if (panelObj != null)
            {
                if (panelObj.Name == "MemoryUsagePanel")
                {
                    MemoryArrow = BaseResourceReleaseSettingPage.ArrowImage[0];
                }
                else if (panelObj.Name == "CPUUsagePanel")
                {
                    CPUArrow = BaseResourceReleaseSettingPage.ArrowImage[0];
                }
            }
        }

        /// <summary>
        /// A press shows the pressed arrow (index 2). A release over the panel restores the normal
        /// arrow and sorts the list: true for the memory column, false for the CPU column.
        /// g_ViewListControl is created before these handlers are attached.
        /// </summary>
        private void ArrowImage_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.StackPanel panelObj = sender as System.Windows.Controls.StackPanel;

            if (panelObj == null)
            {
                return;
            }

            if (e.ButtonState == MouseButtonState.Pressed)
            {
                if (panelObj.Name == "MemoryUsagePanel")
                {
                    MemoryArrow = BaseResourceReleaseSettingPage.ArrowImage[2];
                }
                else if (panelObj.Name == "CPUUsagePanel")
                {
                    CPUArrow = BaseResourceReleaseSettingPage.ArrowImage[2];
                }
            }
            else if (e.ButtonState == MouseButtonState.Released)
            {
                if (panelObj.Name == "MemoryUsagePanel")
                {
                    MemoryArrow = BaseResourceReleaseSettingPage.ArrowImage[0];
                    g_ViewListControl.SettingSortItem(true);
                }
                else if (panelObj.Name == "CPUUsagePanel")
                {
                    CPUArrow = BaseResourceReleaseSettingPage.ArrowImage[0];
                    g_ViewListControl.SettingSortItem(false);
                }
            }
        }

        /// <summary>
        /// Returns early for a size that is NaN or 0 and keeps the previous layout. Otherwise each
        /// value is a position or size in the default design, multiplied by the new size over
        /// DEFAULT_WINDOW_WIDTH or DEFAULT_WINDOW_HIEGHT. Horizontal values and font sizes use the
        /// width rate, and vertical values use the height rate. For a width of half the default,
        /// PanelWidth becomes 1170 × 0.5 = 585.
        /// </summary>
        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight) ||
                NewWidth == 0 || NewHeight == 0)
            {
                return;
            }

            // 視窗縮放比例
            g_ScaleRateForWidth = NewWidth / DEFAULT_WINDOW_WIDTH;
            g_ScaleRateForHeight = NewHeight / DEFAULT_WINDOW_HIEGHT;

            // 計算主視窗Panel
            ContentWidth = NewWidth;
            ContentHeight = NewHeight;

            DescriptionFontSize = 20 * g_ScaleRateForWidth;
            // Thickness is a struct. Its fields are edited in the backing variable and the whole
            // value is then assigned through the property, because changing the field alone would
            // raise no change notification.
            g_SelectedItemsLabelMargin.Left = g_DescriptionMargin.Left = 35 * g_ScaleRateForWidth;
            // Top margins 890 and 80 place the selected-count label near the bottom and the
            // description near the top, before scaling.
            g_SelectedItemsLabelMargin.Top = 890 * g_ScaleRateForHeight;
            g_DescriptionMargin.Top = 80 * g_ScaleRateForHeight;
            SelectedItemsLabelMargin = g_SelectedItemsLabelMargin;
            DescriptionMargin = g_DescriptionMargin;

            PanelWidth = 1170 * g_ScaleRateForWidth;
            PanelHeight = 980 * g_ScaleRateForHeight;

            ButtonFontSize = 23 * g_ScaleRateForWidth;
            ButtonHeight = 55 * g_ScaleRateForHeight;
            ButtonWidth = 201 * g_ScaleRateForWidth;

            CloseButtonWidth = 42 * g_ScaleRateForWidth;
            CloseButtonHeight = 42 * g_ScaleRateForHeight;
            g_CloseButtonMargin.Left = 1120 * g_ScaleRateForWidth;
            g_CloseButtonMargin.Top = 5 * g_ScaleRateForHeight;
            CloseButtonMargin = g_CloseButtonMargin;
            CloseButtonMargin = g_CloseButtonMargin;

            // Save and Cancel share one scaled top of 915, and their left edges are 750 and 930
            // before scaling.
            g_SaveButtonMargin.Top = g_CancelButtonMargin.Top = 915 * g_ScaleRateForHeight;
            g_SaveButtonMargin.Left = 750 * g_ScaleRateForWidth;
            g_CancelButtonMargin.Left = 930 * g_ScaleRateForWidth;
            SaveButtonMargin = g_SaveButtonMargin;
            CancelButtonMargin = g_CancelButtonMargin;

            // 計算Header
            PageTitleNameFontSize = 27 * g_ScaleRateForWidth;
            g_PageTitleNameMargin.Left = 30 * g_ScaleRateForWidth;
            g_PageTitleNameMargin.Top = 10 * g_ScaleRateForHeight;
            PageTitleNameMargin = g_PageTitleNameMargin;

            // 計算ListViewHeader
            ArrowHeight = BaseResourceReleaseSettingPage.ArrowImage[0].Height * g_ScaleRateForHeight;
            ArrowWidth = BaseResourceReleaseSettingPage.ArrowImage[1].Width * g_ScaleRateForWidth;

            ListViewHeight = 690 * g_ScaleRateForHeight;
            // One value is both the column-header height and the list's top margin, so the list
            // begins just below the header.
            ColumnHeader = g_ListViewMargin.Top = 60 * g_ScaleRateForHeight;
            ListViewMargin = g_ListViewMargin;

            ListViewGridWidth = 1095 * g_ScaleRateForWidth;
            ListViewGridHeight = 750 * g_ScaleRateForHeight;
            g_ListViewGridMargin.Left = 38 * g_ScaleRateForWidth;
            g_ListViewGridMargin.Top = 30 * g_ScaleRateForHeight;
            ListViewGridMargin = g_ListViewGridMargin;

            ListViewFontSize = 19 * g_ScaleRateForWidth;
            ListViewCheckBoxWidth = 100 * g_ScaleRateForWidth;
            ListViewNameWidth = 500 * g_ScaleRateForWidth;
            ListViewCPUUsage = 160 * g_ScaleRateForWidth;
            ListViewMemoryUsage = 300 * g_ScaleRateForWidth;
            // Header label width is the column width minus the arrow width, so label and arrow
            // together fill the column; with a column of 300 and an arrow 20 wide the label gets
            // 280. These lines read the backing fields set just above, so ListViewMemoryUsage,
            // ListViewCPUUsage and ArrowWidth must be assigned before them.
            ListViewHeaderMemoryUsageWidth = g_ListViewMemoryUsage - g_ArrowWidth;
            ListViewHeaderCPUUsageWidth = g_ListViewCPUUsage - g_ArrowWidth;

            // 計算Loading大小
            LoadImageHeight = 77 * g_ScaleRateForWidth;
            LoadImageWidth = 77 * g_ScaleRateForWidth;
        }

        /// <summary>
        /// A press closes nothing by itself; it only arms IsClocse. Because IsEnableButton is false
        /// until the list finishes loading, the mask cannot close the page during loading.
        /// </summary>
        private void MaskImage_MouseButtonEvent(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && IsEnableButton)
            {
                IsClocse = true;
            }
            else if (e.LeftButton == MouseButtonState.Released && IsClocse)
            {
                g_ResourceReleasePage.Close();
            }
            else
            {
                IsClocse = false;
            }
        }

        /// <summary>
        /// Tag 1 makes the timer tick call SaveDataToFile. LoadedCompletedFunc(101) re-enables the
        /// file controls.
        /// </summary>
        private void SaveButton_ButtonClickEvent()
        {
            IsEnableFileControl = false;

            if (g_DispatcherTimer != null)
            {
                g_DispatcherTimer.Tag = 1;
                g_DispatcherTimer.Start();
            }
        }

        /// <summary>
        /// Tag 2 makes the timer tick call ReloadFile. LoadedCompletedFunc(101) re-enables the file
        /// controls.
        /// </summary>
        private void CancelButton_ButtonClickEvent()
        {
            IsEnableFileControl = false;

            if (g_DispatcherTimer != null)
            {
                g_DispatcherTimer.Tag = 2;
                g_DispatcherTimer.Start();
            }
        }

        /// <summary>
        /// The close button's Tag argument is ignored, and the page closes whenever it is known.
        /// </summary>
        private void Button_ButtonClickEvent(object Tag)
        {
            if (g_ResourceReleasePage != null)
            {
                g_ResourceReleasePage.Close();
            }
        }
        #endregion

        #endregion

        #region Instance Properties

        public Visibility ListViewVisibility
        {
            get { return g_ListViewVisibility; }
            set
            {
                g_ListViewVisibility = value;
                NotifyPropertyChanged("ListViewVisibility");
            }
        }

        /// <summary>
        /// Text such as "45%" shown while the list loads, updated only for progress values of 90 or
        /// less.
        /// </summary>
        public string ProgressValue
        {
            get { return g_ProgressValue; }
            set
            {
                g_ProgressValue = value;
                NotifyPropertyChanged("ProgressValue");
            }
        }

        public double LoadImageWidth
        {
            get { return g_LoadImageWidth; }
            set
            {
                g_LoadImageWidth = value;
                NotifyPropertyChanged("LoadImageWidth");
            }
        }

        public double LoadImageHeight
        {
            get { return g_LoadImageHeight; }
            set
            {
                g_LoadImageHeight = value;
                NotifyPropertyChanged("LoadImageHeight");
            }
        }

        public ImageSource LoadingImageSource
        {
            get { return g_LoadingImage; }
            set
            {
                g_LoadingImage = value;
                NotifyPropertyChanged("LoadingImageSource");
            }
        }

        public Visibility LoadingImageVisibility
        {
            get { return g_LoadingImageVisibility; }

            set
            {
                g_LoadingImageVisibility = value;
                NotifyPropertyChanged("LoadingImageVisibility");
            }
        }

        /// <summary>
        /// Besides the buttons, this flag decides whether a mask press can arm closing.
        /// </summary>
        public bool IsEnableButton
        {
            get { return g_IsEnableButton; }
            set
            {
                g_IsEnableButton = value;
                NotifyPropertyChanged("IsEnableButton");
            }
        }

        public bool IsEnableFileControl
        {
            get { return g_IsEnableFileControl; }
            set
            {
                g_IsEnableFileControl = value;
                NotifyPropertyChanged("IsEnableFileControl");
            }
        }

        public double ContentWidth
        {
            get { return g_ContentWidth; }
            set
            {
                g_ContentWidth = value;
                NotifyPropertyChanged("ContentWidth");
            }
        }

        public double ContentHeight
        {
            get { return g_ContentHeight; }
            set
            {
                g_ContentHeight = value;
                NotifyPropertyChanged("ContentHeight");
            }
        }

        /// <summary>
        /// Equals ListViewCPUUsage minus ArrowWidth as computed in ComputerControlRate. It is not
        /// recomputed when either of those properties is set later.
        /// </summary>
        public double ListViewHeaderCPUUsageWidth
        {
            get { return g_ListViewHeaderCPUUsageWidth; }
            set
            {
                g_ListViewHeaderCPUUsageWidth = value;
                NotifyPropertyChanged("ListViewHeaderCPUUsageWidth");
            }
        }

        public double ListViewHeaderMemoryUsageWidth
        {
            get { return g_ListViewHeaderMemoryUsageWidth; }

            set
            {
                g_ListViewHeaderMemoryUsageWidth = value;
                NotifyPropertyChanged("ListViewHeaderMemoryUsageWidth");
            }
        }

        /// <summary>
        /// The same scaled 60 that ComputerControlRate also writes into ListViewMargin.Top.
        /// </summary>
        public double ColumnHeader
        {
            get { return g_ColumnHeader; }
            set
            {
                g_ColumnHeader = value;
                NotifyPropertyChanged("ColumnHeader");
            }
        }

        public double ArrowWidth
        {
            get { return g_ArrowWidth; }
            set
            {
                g_ArrowWidth = value;
                NotifyPropertyChanged("ArrowWidth");
            }
        }

        public double ArrowHeight
        {
            get { return g_ArrowHeight; }
            set
            {
                g_ArrowHeight = value;
                NotifyPropertyChanged("ArrowHeight");
            }
        }

        public Brush ListViewBackgroundImage
        {
            get { return g_ListViewBackgroundImage; }

            set
            {
                g_ListViewBackgroundImage = value;
                NotifyPropertyChanged("ListViewBackgroundImage");
            }
        }

        /// <summary>
        /// Switches among ArrowImage entries 0, 1 and 2 as the CPU header is hovered, pressed and
        /// released. MemoryArrow below behaves the same way for the memory header.
        /// </summary>
        public ImageSource CPUArrow
        {
            get { return g_CPUArrow; }

            set
            {
                g_CPUArrow = value;
                NotifyPropertyChanged("CPUArrow");
            }
        }

        public ImageSource MemoryArrow
        {
            get { return g_MemoryArrow; }

            set
            {
                g_MemoryArrow = value;
                NotifyPropertyChanged("MemoryArrow");
            }
        }

        public double ListViewCheckBoxWidth 
        {
            get { return g_ListViewCheckBoxWidth; }
            set
            {
                g_ListViewCheckBoxWidth = value;
                NotifyPropertyChanged("ListViewCheckBoxWidth");
            }
        }

        public double ListViewNameWidth
        {
            get { return g_ListViewNameWidth; }
            set
            {
                g_ListViewNameWidth = value;
                NotifyPropertyChanged("ListViewNameWidth");
            }
        }

        public double ListViewCPUUsage
        {
            get { return g_ListViewCPUUsage; }

            set
            {
                g_ListViewCPUUsage = value;
                NotifyPropertyChanged("ListViewCPUUsage");
            }
        }

        public double ListViewMemoryUsage
        {
            get { return g_ListViewMemoryUsage; }

            set
            {
                g_ListViewMemoryUsage = value;
                NotifyPropertyChanged("ListViewMemoryUsage");
            }
        }

        public double ListViewFontSize
        {
            get { return g_ListViewFontSize; }

            set
            {
                g_ListViewFontSize = value;
                NotifyPropertyChanged("ListViewFontSize");
            }
        }

        public Thickness PageTitleNameMargin
        {
            get { return g_PageTitleNameMargin; }
            set
            {
                g_PageTitleNameMargin = value;
                NotifyPropertyChanged("PageTitleNameMargin");
            }
        }

        public double PageTitleNameFontSize
        {
            get { return g_PageTitleNameFontSize; }
            set
            {
                g_PageTitleNameFontSize = value;
                NotifyPropertyChanged("PageTitleNameFontSize");
            }
        }

        public Thickness CloseButtonMargin
        {
            get { return g_CloseButtonMargin; }
            set
            {
                g_CloseButtonMargin = value;
                NotifyPropertyChanged("CloseButtonMargin");
            }
        }

        public double CloseButtonWidth
        {
            get { return g_CloseButtonWidth; }
            set
            {
                g_CloseButtonWidth = value;
                NotifyPropertyChanged("CloseButtonWidth");
            }
        }

        public double CloseButtonHeight
        {
            get { return g_CloseButtonHeight; }
            set
            {
                g_CloseButtonHeight = value;
                NotifyPropertyChanged("CloseButtonHeight");
            }
        }

        public Thickness SaveButtonMargin
        {
            get { return g_SaveButtonMargin; }
            set
            {
                g_SaveButtonMargin = value;
                NotifyPropertyChanged("SaveButtonMargin");
            }
        }

        public Thickness CancelButtonMargin
        {
            get { return g_CancelButtonMargin; }
            set
            {
                g_CancelButtonMargin = value;
                NotifyPropertyChanged("CancelButtonMargin");
            }
        }

        public double ButtonFontSize
        {
            get { return g_ButtonFontSize; }
            set
            {
                g_ButtonFontSize = value;
                NotifyPropertyChanged("ButtonFontSize");
            }
        }

        public double ButtonWidth
        {
            get { return g_ButtonWidth; }
            set
            {
                g_ButtonWidth = value;
                NotifyPropertyChanged("ButtonWidth");
            }
        }

        public double ButtonHeight
        {
            get { return g_ButtonHeight; }
            set
            {
                g_ButtonHeight = value;
                NotifyPropertyChanged("ButtonHeight");
            }
        }

        public Brush PanelImage
        {
            get { return g_PanelImage; }

            set
            {
                g_PanelImage = value;
                NotifyPropertyChanged("PanelImage");
            }
        }

        public double PanelWidth
        {
            get { return g_PanelWidth; }
            set
            {
                g_PanelWidth = value;
                NotifyPropertyChanged("PanelWidth");
            }
        }

        public double PanelHeight
        {
            get { return g_PanelHeight; }
            set
            {
                g_PanelHeight = value;
                NotifyPropertyChanged("PanelHeight");
            }
        }

        public Thickness ListViewGridMargin
        {
            get { return g_ListViewGridMargin; }

            set
            {
                g_ListViewGridMargin = value; 
                NotifyPropertyChanged("ListViewGridMargin");

            }
        }

        public double ListViewGridWidth
        {
            get { return g_ListViewGridWidth; }

            set
            {
                g_ListViewGridWidth = value;
                NotifyPropertyChanged("ListViewGridWidth");
            }
        }

        public double ListViewGridHeight
        {
            get { return g_ListViewGridHeight; }

            set
            {
                g_ListViewGridHeight = value;
                NotifyPropertyChanged("ListViewGridHeight");
            }
        }

        public Thickness ListViewMargin
        {
            get { return g_ListViewMargin; }

            set
            {
                g_ListViewMargin = value;
                NotifyPropertyChanged("ListViewMargin");
            }
        }

        public double ListViewWidth
        {
            get { return g_ListViewWidth; }

            set
            {
                g_ListViewWidth = value;
                NotifyPropertyChanged("ListViewWidth");
            }
        }

        public double ListViewHeight
        {
            get { return g_ListViewHeight; }

            set
            {
                g_ListViewHeight = value;
                NotifyPropertyChanged("ListViewHeight");
            }
        }

        public double DescriptionFontSize
        {
            get { return g_DescriptionFontSize; }

            set
            {
                g_DescriptionFontSize = value;
                NotifyPropertyChanged("DescriptionFontSize");
            }
        }

        public Thickness DescriptionMargin
        {
            get { return g_DescriptionMargin; }

            set
            {
                g_DescriptionMargin = value;
                NotifyPropertyChanged("DescriptionMargin");
            }
        }

        /// <summary>
        /// Filled from g_CheckedProcessStringFormate when loading reaches 100 and again at 101.
        /// </summary>
        public string SelectedItemsLabel
        {
            get { return g_SelectedItemsLabel; }

            set
            {
                g_SelectedItemsLabel = value;
                NotifyPropertyChanged("SelectedItemsLabel");
            }
        }

        /// <summary>
        /// Left is shared with DescriptionMargin.Left (35 before scaling), and Top is 890 scaled by
        /// the height rate.
        /// </summary>
        public Thickness SelectedItemsLabelMargin
        {
            get { return g_SelectedItemsLabelMargin; }

            set
            {
                g_SelectedItemsLabelMargin = value;
                NotifyPropertyChanged("SelectedItemsLabelMargin");
            }
        }
        #endregion
    }
}
