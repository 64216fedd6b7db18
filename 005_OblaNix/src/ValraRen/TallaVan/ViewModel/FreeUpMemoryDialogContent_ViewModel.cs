/*
 * Backs a WPF dialog that lists ReleaseFileProcess entries in a system tray group and an
 * applications group, and returns the user's yes or no choice along with a checkbox state. On the
 * first load it keeps the view and starts a BackgroundWorker that reads the release file list off
 * the UI thread. The completion handler, raised by BackgroundWorker on the starting thread, turns
 * the entries into a grouped collection view and assigns it to FileList. ROGComponent_ChangeSize
 * scales the layout from a 750 by 640 design, and ExecuteMouseEvent sends the button result back
 * through the view's callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using WelnoDex.Common;
using WelnoDex.Structure;
using ValraRen.TallaVan.View;
using ValraRenXMLHelper.ROGReleaseFileListXmlHelper;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.ViewModel
{
    public class FreeUpMemoryDialogContent_ViewModel : BaseOblaNix_ViewModel
    {
        /// <summary>
        /// Set once on the first load and kept across later loads. ExecuteMouseEvent checks it for
        /// null before using it.
        /// </summary>
        private FreeUPMemoryDialogContent g_Content;
        /// <summary>
        /// Written on the worker thread and read in the completion handler; null there means
        /// loading failed.
        /// </summary>
        private ReleaseFileListXmlHelper g_ReleaseFileListXmlHelper;

        /// <summary>
        /// The scale factors in ROGComponent_ChangeSize multiply this design size, and
        /// DescribeMessageWidth also subtracts 100 from the width.
        /// </summary>
        private double DEFAULT_SCREEN_WIDTH = 750;
        private double DEFAULT_SCREEN_HEIGHT = 640;

        private Thickness g_ListViewMargin;
        /// <summary>
        /// These private auto-properties are the backing stores for the public ListViewWidth,
        /// ListViewHeight, FileList and DescribeMessageWidth properties.
        /// </summary>
        private double g_ListViewWidth { get; set; }
        private double g_ListViewHeight { get; set; }
        public double g_ListViewFontSize = 18;
        private IEnumerable g_FileList { get; set; }

        private double g_DescribeMessageWidth { get; set; }

        private bool g_IsEnableButton = true;
        private string g_YesButton = string.Empty;
        private string g_NoButton = string.Empty;
        private double g_MiniHeight = 40;
        private double g_ButtonWidth = 110;
        private Thickness g_ButtonMargin;
        private BitmapImage g_RecoveryImage;
        private BitmapImage g_DisclaimerImage;
        private Thickness g_DescribeMessageMargin;

        private double g_DescribeFontSize = 20;
        private string g_DescribeMessage;

        /// <summary>
        /// The reboot time, recovery and checkbox panels start Hidden. No code in this class
        /// assigns these, so only a caller using the public setters can change them.
        /// </summary>
        private Visibility g_RebootTimeMessageVisibility = Visibility.Hidden;
        private Thickness g_RebootTimeMessageMargin;
        private double g_RebootTimeFontSize = 12;

        private double g_DisclaimerWidth;
        private double g_DisclaimerHeight;
        private double g_RecoveryImageWidth;
        private double g_RecoveryImageHeight;
        private Thickness g_RecoveryImageMargin;
        private Thickness g_RecoveryPanelMargin;
        private Visibility g_RecoveryPanelVisibility = Visibility.Hidden;

        private Thickness g_CheckBoxPanelMargin;
        private Thickness g_TrustDeviceCheckMessageMargin;
        private double g_CheckBoxPanelWidth;
        private Visibility g_CheckBoxPanelVisibility = Visibility.Hidden;
        /// <summary>
        /// ExecuteMouseEvent returns this with the button result, so the callback gets whatever the
        /// TrustDeviceIsCheck setter last stored.
        /// </summary>
        private bool g_TrustDeviceIsCheck;

        public FreeUpMemoryDialogContent_ViewModel() : base()
        {
        }

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the first load keeps the view and starts loading; a later load of the same
            // control keeps the list built before.
            if (g_Content == null)
            {
                g_Content = sender as FreeUPMemoryDialogContent;
                // When the calling thread has a synchronization context, BackgroundWorker raises
                // RunWorkerCompleted on the thread that called RunWorkerAsync. This is what lets
                // the completion handler use the view and its resources.
                BackgroundWorker g_backgroundWork = new BackgroundWorker();
                g_backgroundWork.DoWork += g_backgroundWork_DoWork;
                g_backgroundWork.RunWorkerCompleted += backgroundwork_RunWorkerCompleted;
                g_backgroundWork.RunWorkerAsync();
            }
            base.Control_Loaded(sender, e);
            // The handler is added on every load and removed in Content_Unloaded, so loads and
            // unloads must stay paired to avoid duplicate handlers.
            g_Content.Unloaded += Content_Unloaded;
        }

        private void Content_Unloaded(object sender, RoutedEventArgs e)
        {
            base.Control_Unloaded(sender, e);
            g_Content.Unloaded -= Content_Unloaded;
        }

        void g_backgroundWork_DoWork(object sender, DoWorkEventArgs e)
        {
            g_ReleaseFileListXmlHelper = new ReleaseFileListXmlHelper();
            // If initialising fails, the helper is closed and cleared, which tells the completion
            // handler to leave FileList unset.
            if (!g_ReleaseFileListXmlHelper.InitialReleaseFileList(false))
            {
                g_ReleaseFileListXmlHelper.Close();
                g_ReleaseFileListXmlHelper = null;
            }
        }

        void backgroundwork_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (g_ReleaseFileListXmlHelper != null)
            {
                ReleaseFileProcess[] processList = null;
                g_ReleaseFileListXmlHelper.GetReleaseFileList(out processList);

                // A null or empty result also leaves FileList unset.
                if (processList != null && processList.Length > 0)
                {
                    List<FreeUpFileList> groupListSource = new List<FreeUpFileList>();
                    // These fallback format strings have a {0} slot for the count. The view's
                    // SystemTray and Applications resources replace them when found, so those
                    // resources need the same slot.
                    string[] group = new string[] { "System Tray [{0}]", "Applications [{0}]" };

                    var systemTray = g_Content.TryFindResource("SystemTray");
                    if (systemTray != null) { group[0] = systemTray.ToString(); }

                    var apps = g_Content.TryFindResource("Applications");
                    if (apps != null) { group[1] = apps.ToString(); }

                    // The two header entries go in first. They are built with a count of 0 and get
                    // their real counts after the loop.
                    FreeUpFileList sysTrayGroup = new FreeUpFileList(string.Format(group[0], 0), "SystemTray");
                    groupListSource.Add(sysTrayGroup);

                    FreeUpFileList appGroup = new FreeUpFileList(string.Format(group[1], 0), "App");
                    groupListSource.Add(appGroup);

                    int sysTrayCount = 0;
                    int appCount = 0;
                    for (int i = 0; i < processList.Length; i++)
                    {
                        // Only a ProcessType of exactly "0" counts as system tray; any other
                        // value, null included, counts as an application. For example, types "0",
                        // "1", "0" give sysTrayCount 2 and appCount 1, so the fallback titles
                        // become System Tray [2] and Applications [1].
                        if (processList[i].ProcessType == "0") { sysTrayCount++; }
                        else { appCount++; }

                        groupListSource.Add(new FreeUpFileList(processList[i]));
                    }

                    appGroup.Title = string.Format(group[1], appCount);
                    sysTrayGroup.Title = string.Format(group[0], sysTrayCount);

                    // The list's default view is grouped by each entry's GroupType property.
                    // Assigning it to FileList raises the notification that refreshes the bound
                    // list.
                    ICollectionView lstView = CollectionViewSource.GetDefaultView(groupListSource);
                    lstView.GroupDescriptions.Add(new PropertyGroupDescription("GroupType"));
                    FileList = lstView;
                }
            }
        }

        public override void ExecuteMouseEvent(object[] e)
        {
            if (g_Content != null && g_Content.OblaNixNotifyCallback != null)
            {
                // Expects the clicked control as the first argument; anything that is not an
                // ELVAVELButton is ignored and no callback is made.
                ELVAVELButton g_Button = e[0] as ELVAVELButton;
                if (g_Button != null)
                {
                    int i_IsOK = 0;
                    // Only a Tag of exactly YES, case-sensitive, counts as acceptance; any other
                    // Tag sends 0. The Tag must be set, because ToString is called on it.
                    if (g_Button.Tag.ToString() == "YES") { i_IsOK = 1; }

                    // The host gets a two-element array: the 1 or 0 result first, then the
                    // checkbox state.
                    object[] g_Return = new object[] { i_IsOK, g_TrustDeviceIsCheck };
                    g_Content.OblaNixNotifyCallback(Window.GetWindow(g_Content), g_Return);
                }
            }
        }

        public override void ROGComponent_ChangeSize()
        {
            UserControlWidth = DEFAULT_SCREEN_WIDTH * ELVAVELBase.WidthScale;
            UserControlHeight = DEFAULT_SCREEN_HEIGHT * ELVAVELBase.HeightScale;
            MiniHeight = 40 * ELVAVELBase.HeightScale;

            // The chained assignment gives three margins the same scaled left edge of 50. Only
            // DescribeMessageMargin goes through its setter here, so the recovery panel and reboot
            // time margins change without a notification.
            g_RecoveryPanelMargin.Left = g_DescribeMessageMargin.Left = g_RebootTimeMessageMargin.Left = 50 * ELVAVELBase.WidthScale;
            g_DescribeMessageMargin.Top = 50 * ELVAVELBase.HeightScale;
            this.DescribeMessageMargin = g_DescribeMessageMargin;

            this.DescribeFontSize = 20 * ELVAVELBase.WidthScale;

            this.ListViewFontSize = 18 * ELVAVELBase.WidthScale;

            // This keeps 50 design units on each side of the message. At WidthScale 1.2 it gives
            // (750 - 100) * 1.2 = 780.
            this.DescribeMessageWidth = (DEFAULT_SCREEN_WIDTH - 100) * ELVAVELBase.WidthScale;

            g_TrustDeviceCheckMessageMargin.Left = 35 * ELVAVELBase.WidthScale;
            this.TrustDeviceCheckMessageMargin = g_TrustDeviceCheckMessageMargin;

            // Only Left and Bottom are set; Top and Right keep their earlier value.
            g_CheckBoxPanelMargin.Left = 50 * ELVAVELBase.WidthScale;
            g_CheckBoxPanelMargin.Bottom = 120 * ELVAVELBase.HeightScale;
            this.CheckBoxPanelMargin = g_CheckBoxPanelMargin;

            this.CheckBoxPanelWidth = 700 * ELVAVELBase.WidthScale;

            this.ButtonWidth = 410 * ELVAVELBase.WidthScale;
            g_ButtonMargin.Right = 50 * ELVAVELBase.WidthScale;
            g_ButtonMargin.Bottom = 25 * ELVAVELBase.HeightScale;
            this.ButtonMargin = g_ButtonMargin;

            // At WidthScale 1 the list starts 50 in and is 650 wide, so it ends at 700. That
            // leaves a 50 gap inside the 750 design width, matching the left edge.
            this.ListViewWidth = 650 * ELVAVELBase.WidthScale;
            this.ListViewHeight = 330 * ELVAVELBase.HeightScale;
            g_ListViewMargin.Left = 50 * ELVAVELBase.WidthScale;
            g_ListViewMargin.Top = 140 * ELVAVELBase.HeightScale;
            this.ListViewMargin = g_ListViewMargin;
        }

        public Thickness ListViewMargin
        {
            get { return g_ListViewMargin; }
            set
            {
                g_ListViewMargin = value;
                this.NotifyPropertyChanged("ListViewMargin");
            }
        }

        public double ListViewWidth
        {
            get { return g_ListViewWidth; }
            set
            {
                g_ListViewWidth = value;
                this.NotifyPropertyChanged("ListViewWidth");
            }
        }

        public double ListViewHeight
        {
            get { return g_ListViewHeight; }
            set
            {
                g_ListViewHeight = value;
                this.NotifyPropertyChanged("ListViewHeight");
            }
        }

        /// <summary>
        /// The backing store is the public field g_ListViewFontSize, which can also be written
        /// directly, and a direct write raises no notification.
        /// </summary>
        public double ListViewFontSize
        {
            get { return g_ListViewFontSize; }
            set
            {
                g_ListViewFontSize = value;
                this.NotifyPropertyChanged("ListViewFontSize");
            }
        }

        /// <summary>
        /// Holds the grouped ICollectionView built in the completion handler. It stays null until
        /// that handler runs, and for good if loading fails.
        /// </summary>
        public IEnumerable FileList
        {
            get { return g_FileList; }
            set
            {
                g_FileList = value;
                this.NotifyPropertyChanged("FileList");
            }
        }

        public double DescribeMessageWidth
        {
            get { return g_DescribeMessageWidth; }
            set
            {
                g_DescribeMessageWidth = value;
                this.NotifyPropertyChanged("DescribeMessageWidth");
            }
        }

        /// <summary>
        /// Starts true, and no code in this class sets it.
        /// </summary>
        public bool IsEnableButton
        {
            get { return g_IsEnableButton; }
            set
            {
                g_IsEnableButton = value;
                this.NotifyPropertyChanged("IsEnableButton");
            }
        }

        public string NoButton
        {
            get { return g_NoButton; }
            set
            {
                g_NoButton = value;
                this.NotifyPropertyChanged("NoButton");
            }
        }

        public string YesButton
        {
            get { return g_YesButton; }
            set
            {
                g_YesButton = value;
                this.NotifyPropertyChanged("YesButton");
            }
        }

        /// <summary>
        /// Defaults to 40 and is rescaled by HeightScale in ROGComponent_ChangeSize.
        /// </summary>
        public double MiniHeight
        {
            get
            {
                return g_MiniHeight;
            }
            set
            {
                g_MiniHeight = value;
                this.NotifyPropertyChanged("MiniHeight");
            }
        }

        public double ButtonWidth
        {
            get { return g_ButtonWidth; }
            set
            {
                g_ButtonWidth = value;
                this.NotifyPropertyChanged("ButtonWidth");
            }
        }

        public Thickness ButtonMargin
        {
            get { return g_ButtonMargin; }
            set
            {
                g_ButtonMargin = value;
                this.NotifyPropertyChanged("ButtonMargin");
            }
        }

        /// <summary>
        /// The image properties are only stored and announced here; this class loads no image
        /// itself.
        /// </summary>
        public BitmapImage RecoveryImage
        {
            get { return g_RecoveryImage; }
            set
            {
                g_RecoveryImage = value;
                this.NotifyPropertyChanged("RecoveryImage");
            }
        }

        public BitmapImage DisclaimerImage
        {
            get { return g_DisclaimerImage; }
            set
            {
                g_DisclaimerImage = value;
                this.NotifyPropertyChanged("DisclaimerImage");
            }
        }

        public Thickness DescribeMessageMargin
        {
            get
            {
                return g_DescribeMessageMargin;
            }
            set
            {
                g_DescribeMessageMargin = value;
                this.NotifyPropertyChanged("DescribeMessageMargin");
            }
        }

        public string DescribeMessage
        {
            get { return g_DescribeMessage; }
            set
            {
                g_DescribeMessage = value;
                this.NotifyPropertyChanged("DescribeMessage");
            }
        }

        public double DescribeFontSize
        {
            get { return g_DescribeFontSize; }
            set
            {
                g_DescribeFontSize = value;
                this.NotifyPropertyChanged("DescribeFontSize");
            }
        }

        public Thickness RebootTimeMessageMargin
        {
            get
            {
                return g_RebootTimeMessageMargin;
            }
            set
            {
                g_RebootTimeMessageMargin = value;
                this.NotifyPropertyChanged("RebootTimeMessageMargin");
            }
        }

        public Visibility RebootTimeMessageVisibility
        {
            get { return g_RebootTimeMessageVisibility; }
            set
            {
                g_RebootTimeMessageVisibility = value;
                this.NotifyPropertyChanged("RebootTimeMessageVisibility");
            }
        }

        public double RebootTimeFontSize
        {
            get { return g_RebootTimeFontSize; }
            set
            {
                g_RebootTimeFontSize = value;
                this.NotifyPropertyChanged("RebootTimeFontSize");
            }
        }

        public Visibility RecoveryPanelVisibility
        {
            get { return g_RecoveryPanelVisibility; }
            set
            {
                g_RecoveryPanelVisibility = value;
                this.NotifyPropertyChanged("RecoveryPanelVisibility");
            }
        }

        /// <summary>
        /// ROGComponent_ChangeSize does not set the disclaimer and recovery image sizes, so they
        /// stay 0 unless assigned from outside.
        /// </summary>
        public double DisclaimerWidth
        {
            get { return g_DisclaimerWidth; }
            set
            {
                g_DisclaimerWidth = value;
                this.NotifyPropertyChanged("DisclaimerWidth");
            }
        }

        public double DisclaimerHeight
        {
            get { return g_DisclaimerHeight; }
            set
            {
                g_DisclaimerHeight = value;
                this.NotifyPropertyChanged("DisclaimerHeight");
            }
        }

        public double RecoveryImageWidth
        {
            get { return g_RecoveryImageWidth; }
            set
            {
                g_RecoveryImageWidth = value;
                this.NotifyPropertyChanged("RecoveryImageWidth");
            }
        }

        public double RecoveryImageHeight
        {
            get { return g_RecoveryImageHeight; }
            set
            {
                g_RecoveryImageHeight = value;
                this.NotifyPropertyChanged("RecoveryImageHeight");
            }
        }

        public Thickness RecoveryImageMargin
        {
            get { return g_RecoveryImageMargin; }
            set
            {
                g_RecoveryImageMargin = value;
                this.NotifyPropertyChanged("RecoveryImageMargin");
            }
        }

        public Thickness RecoveryPanelMargin
        {
            get { return g_RecoveryPanelMargin; }
            set
            {
                g_RecoveryPanelMargin = value;
                this.NotifyPropertyChanged("RecoveryPanelMargin");
            }
        }

        public Visibility CheckBoxPanelVisibility
        {
            get { return g_CheckBoxPanelVisibility; }
            set
            {
                g_CheckBoxPanelVisibility = value;
                this.NotifyPropertyChanged("CheckBoxPanelVisibility");
            }
        }

        public Thickness CheckBoxPanelMargin
        {
            get { return g_CheckBoxPanelMargin; }
            set
            {
                g_CheckBoxPanelMargin = value;
                this.NotifyPropertyChanged("CheckBoxPanelMargin");
            }
        }

        public Thickness TrustDeviceCheckMessageMargin
        {
            get { return g_TrustDeviceCheckMessageMargin; }
            set
            {
                g_TrustDeviceCheckMessageMargin = value;
                this.NotifyPropertyChanged("TrustDeviceCheckMessageMargin");
            }
        }

        /// <summary>
        /// ROGComponent_ChangeSize sets this to 700 design units times WidthScale.
        /// </summary>
        public double CheckBoxPanelWidth
        {
            get { return g_CheckBoxPanelWidth; }
            set
            {
                g_CheckBoxPanelWidth = value;
                this.NotifyPropertyChanged("CheckBoxPanelWidth");
            }
        }

        public bool TrustDeviceIsCheck
        {
            get { return g_TrustDeviceIsCheck; }
            set
            {
                g_TrustDeviceIsCheck = value;
                this.NotifyPropertyChanged("TrustDeviceIsCheck");
            }
        }
    }
}
