/*
 * Shows RAM and disk usage as percentages and as "used/total unit" text, and runs a memory free-up
 * action from the panel's buttons. When the panel loads, it reads the "GB" resource, shows the
 * figures once, builds a BackgroundWorker, and starts a two-second DispatcherTimer that refreshes
 * the figures. The settings button opens a popup. The free-up button clears FreeUPMemoryButton,
 * loads a release file list, and may ask for confirmation in a dialog before running the worker.
 * The worker may pass the listed processes to GamingCenterHelper.TermialProcesses and then calls
 * CleanWorkingSet; when it completes, FreeUPMemoryButton is set back to true and the figures are
 * refreshed.
 */
using System;

using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;

using ValraRenXMLHelper.ROGReleaseFileListXmlHelper;
using ValraRenLibrary.ELVAVELFreeUpMemory;
using ValraRenLibrary.ROGSystemInformation;

using ValraRen.TallaVan.View;

using WelnoDex.Common;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.ViewModel
{
    public class SystemResourcePanel_ViewModel : BaseOblaNix_ViewModel
    {
        /// <summary>
        /// Backs FreeUPMemoryButton; it is false from a free-up click until the worker completes or
        /// the confirmation dialog closes.
        /// </summary>
        private bool g_FreeUPMemoryButton = true;
        /// <summary>
        /// Unit suffix appended to both usage strings; it is replaced by the "GB" resource in
        /// Control_Loaded when that resource is found.
        /// </summary>
        private string GBString = "GB";

        /// <summary>
        /// Stays null until Control_Loaded runs; every RunWorkerAsync call is guarded by IsBusy, so
        /// a click while a run is in progress starts nothing.
        /// </summary>
        private BackgroundWorker g_background;

        /// <summary>
        /// Kept so the Unloaded handler can unsubscribe and the free-up dialog can reach the
        /// panel's ParentWindow.
        /// </summary>
        private SystemResourcePanel g_SystemResourcePanel = null;

        private DispatcherTimer g_UpdateTimer = null;

        private double g_PieChartDataHeight = 0f;
        private double g_HDDPrecentage = 0f;
        private double g_RAMPrecentage = 0f;
        /// <summary>
        /// Starting sizes only; ROGComponent_ChangeSize overwrites both with scaled values.
        /// </summary>
        private double g_FreeUpPanelWidth = 260f;
        private double g_FreeUpPanelHeight = 50f;

        private string g_RAMContent;
        private string g_DiskContent;


        /// <summary>
        /// Created on the first free-up click; after a successful mode-1 run, DoWork closes it and
        /// sets it to null, so the next click creates a fresh one.
        /// </summary>
        private ReleaseFileListXmlHelper releaseFileListXmlHelper = null;

        private double g_DataValueFontSize = 18;

        private double g_DataNameFontSize = 20;

        private double g_SubtTitleFontSize = 20;

        private Thickness g_PieChartMargin;

        private Thickness g_FreeUpPanelMargin;

        private Thickness g_PieCharDataMargin;


        public SystemResourcePanel_ViewModel()
        {

        }

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_SystemResourcePanel = sender as SystemResourcePanel;

            base.Control_Loaded(sender, e);

            // Control_Loaded subscribes on every load, and SystemResourcePanel_Unloaded removes
            // it, so the handler is never attached twice.
            g_SystemResourcePanel.Unloaded += this.SystemResourcePanel_Unloaded;

            // TryFindResource returns null when the key is missing, and the default "GB" is then
            // kept.
            object GBStringResource = g_SystemResourcePanel.TryFindResource("GB");
            if (GBStringResource != null)
            {
                GBString = GBStringResource.ToString();
            }

            
            // Fills the figures right away rather than waiting two seconds for the first tick.
            DisplaySystemInformation();

            // The worker runs on a pool thread; RunWorkerCompleted is raised back through the UI
            // context it was started from.
            g_background = new BackgroundWorker();
            g_background.WorkerReportsProgress = false;
            g_background.WorkerSupportsCancellation = true;
            g_background.DoWork += new DoWorkEventHandler(background_DoWork);
            g_background.RunWorkerCompleted += new RunWorkerCompletedEventHandler(background_RunWorkerCompleted);

            g_UpdateTimer = new DispatcherTimer();
            g_UpdateTimer.Tick += UpdateTimer_Tick;
            g_UpdateTimer.Interval = new TimeSpan(0, 0, 2);
            g_UpdateTimer.Start();
        }

        void background_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is object[] { int mode, bool flag }. Mode 1 processes the release list;
            // any other mode only cleans the working set. For example, { 1, true } stores
            // DisplayConfirmDialogMessage = false.
            object[] parms = (object[])e.Argument;
            if ((int)parms[0] == 1)
            {
                if (releaseFileListXmlHelper != null)
                {
                    // Reloads the list before the setting is written back with FlushXml.
                    if (releaseFileListXmlHelper.InitialReleaseFileList(false) == true)
                    {
                        releaseFileListXmlHelper.DisplayConfirmDialogMessage = !(bool)parms[1];
                        releaseFileListXmlHelper.FlushXml();
                        ReleaseFileProcess[] releaseProcessesArray;
                        releaseFileListXmlHelper.GetReleaseFileList(out releaseProcessesArray);
                        if (releaseProcessesArray != null)
                        {
                            GamingCenterHelper.TermialProcesses(releaseProcessesArray);
                        }
                        releaseFileListXmlHelper.Close();
                        releaseFileListXmlHelper = null;
                    }
                }
            }
            // Runs for every mode, including when mode 1 found no helper or could not load the
            // list.
            GamingCenterHelper.CleanWorkingSet(0);
        }

        void background_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Re-enables the free-up action after each run and shows figures taken after the
            // cleanup.
            FreeUPMemoryButton = true;
            DisplaySystemInformation();
        }

        private void SystemResourcePanel_Unloaded(object sender, RoutedEventArgs e)
        {
            // The base unload runs first, and then this handler detaches so that a later load can
            // attach it again.
            base.Control_Unloaded(sender, e);
            g_SystemResourcePanel.Unloaded -= this.SystemResourcePanel_Unloaded;
        }

        public override void ROGComponent_ChangeSize()
        {
            // Base design sizes are multiplied by the scale factors; for example, a WidthScale of
            // 1.5 gives a width of 675.
            this.UserControlWidth = 450 * ELVAVELBase.WidthScale;
            this.UserControlHeight = 730 * ELVAVELBase.HeightScale;

            // Thickness is a struct, so the field copy is changed and then reassigned through the
            // property, which raises the change notification; a member of a property's returned
            // struct cannot be assigned directly.
            g_UserControlMargin.Top = 100 * ELVAVELBase.HeightScale;
            this.UserControlMargin = g_UserControlMargin;

            this.DataValueFontSize = 18 * ELVAVELBase.WidthScale;
            this.DataNameFontSize = 20 * ELVAVELBase.WidthScale;
            this.SubtTitleFontSize = 20 * ELVAVELBase.WidthScale;

            this.FreeUpPanelWidth = 252 * ELVAVELBase.WidthScale;
            this.FreeUpPanelHeight = 50 * ELVAVELBase.HeightScale;

            g_PieChartMargin.Top = 45 * ELVAVELBase.HeightScale;
            this.PieChartMargin = g_PieChartMargin;

            g_FreeUpPanelMargin.Top = 8 * ELVAVELBase.HeightScale;
            this.FreeUpPanelMargin = g_FreeUpPanelMargin;

            this.PieChartDataHeight = 50 * ELVAVELBase.HeightScale;

            g_PieCharDataMargin.Left = 10 * ELVAVELBase.WidthScale;
            this.PieCharDataMargin = g_PieCharDataMargin;
        }

        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            // Stopping and then restarting makes the next two-second interval count from the end
            // of this refresh.
            g_UpdateTimer.Stop();
            DisplaySystemInformation();
            g_UpdateTimer.Start();
        }

        private void DisplaySystemInformation()
        {
            ulong totalSize, availableFreeSpace;
            double totalPhysicalMemory, availablePhysicalMemory;

            SystemInformationHelper.RetriveSystemInfo(out totalSize, out availableFreeSpace, out totalPhysicalMemory, out availablePhysicalMemory);

            // Used amounts are derived as total minus available, from values in the same units as
            // the source returns them.
            double usedPhyMem = totalPhysicalMemory - availablePhysicalMemory;

            double usedHDDMem = totalSize - availableFreeSpace;

            // Example: a total of 16 with 6 available gives 10 used and 62.5 percent. A total of
            // zero yields NaN or infinity through double division rather than an exception.
            RAMPrecentage = (usedPhyMem / totalPhysicalMemory) * 100.0f;
            HDDPrecentage = (usedHDDMem / totalSize) * 100.0f;

            // Default numeric formatting without rounding, so 10 of 16 shows as "10/16 GB", and
            // fractional values show all their digits.
            RAMContent = string.Format("{0}/{1} {2}", usedPhyMem, totalPhysicalMemory, GBString);
            DiskContent = string.Format("{0}/{1} {2}", usedHDDMem, totalSize, GBString);
        }

        public override void ExecuteMouseEvent(object[] e)
        {
            // Chooses the action by the exact runtime type name of the clicked control in e[0]; a
            // subclass with another name matches neither branch.
            Type controlType = e[0].GetType();
            String controlTypeName = controlType.Name;

            if (controlTypeName == "ELVAVELSettingButton")
            {
                FreeUpMemorySettingContent contentPanel = new FreeUpMemorySettingContent();

                // The popup is sized to match ParentWindow, and the blurred backdrop is applied
                // after Show.
                ELVAVELPopupWindow rogWindow = new ELVAVELPopupWindow();
                rogWindow.Owner = ParentWindow;
                rogWindow.SetWindowContent(contentPanel);
                rogWindow.Width = this.ParentWindow.Width;
                rogWindow.Height = this.ParentWindow.Height;

                // Uses the localized title when the resource exists, and otherwise falls back to
                // the literal text.
                object titleValue = ParentWindow.TryFindResource("ResourceReleaseSettings");
                if (titleValue != null)
                {
                    rogWindow.Title = titleValue.ToString();
                }
                else
                {
                    rogWindow.Title = "[FREE UP MEMORY SETTINGS]";
                }
                rogWindow.Show();

                rogWindow.SetBlurredBackground(ParentWindow.FullWindowContent);
            }
            else if (controlTypeName == "ELVAVELButton")
            {
                // Cleared before any branch; it is restored by RunWorkerCompleted or, on the
                // dialog path, by RogDialogWindow_Closed.
                FreeUPMemoryButton = false;
                if (releaseFileListXmlHelper == null)
                {
                    releaseFileListXmlHelper = new ReleaseFileListXmlHelper();
                }

                // If the list fails to load or is empty, the worker runs with { 0, false }, which
                // only cleans the working set.
                if (releaseFileListXmlHelper.InitialReleaseFileList(false) == true)
                {
                    if (releaseFileListXmlHelper.Count > 0)
                    {
                        // On the confirmation path, the dialog content's notify event supplies the
                        // worker argument instead of this method.
                        if (releaseFileListXmlHelper.DisplayConfirmDialogMessage == true)
                        {
                            FreeUPMemoryDialogContent controlContent = new FreeUPMemoryDialogContent();
                            controlContent.OblaNixNotifyEvent += Content_OblaNixNotifyEvent;
                            ROGDialogWindow rogWindow = new ROGDialogWindow();
                            // Restores the button even when the dialog is dismissed without
                            // confirming.
                            rogWindow.Closed += RogDialogWindow_Closed;
                            rogWindow.Owner = g_SystemResourcePanel.ParentWindow;
                            rogWindow.CloseButtonVisibility = Visibility.Visible;
                            rogWindow.Width = g_SystemResourcePanel.ParentWindow.Width;
                            rogWindow.Height = g_SystemResourcePanel.ParentWindow.Height;
                            rogWindow.SetWindowContent(controlContent);
                            rogWindow.Show();
                            rogWindow.SetBlurredBackground(g_SystemResourcePanel.ParentWindow.FullWindowContent);
                        }
                        else
                        {
                            if (g_background != null)
                            {
                                if (g_background.IsBusy == false)
                                {
                                    // { 1, true } runs the release list and stores
                                    // DisplayConfirmDialogMessage as false, matching the current
                                    // setting.
                                    g_background.RunWorkerAsync(new object[] { 1, true });
                                }
                            }
                        }
                    }
                    else
                    {
                        if (g_background != null)
                        {
                            if (g_background.IsBusy == false)
                            {
                                g_background.RunWorkerAsync(new object[] { 0, false });
                            }
                        }
                    }
                }
                else
                {
                    if (g_background != null)
                    {
                        if (g_background.IsBusy == false)
                        {
                            g_background.RunWorkerAsync(new object[] { 0, false });
                        }
                    }
                }
            }
        }

        private void RogDialogWindow_Closed(object sender, EventArgs e)
        {
            FreeUPMemoryButton = true;
        }

        private void Content_OblaNixNotifyEvent(object sender, object value)
        {
            // Closing the dialog raises its Closed event, whose handler sets FreeUPMemoryButton
            // back to true before the worker starts.
            ROGDialogWindow rogWindow = (sender as ROGDialogWindow);
            rogWindow.Close();
            if (g_background != null)
            {
                if (g_background.IsBusy == false)
                {
                    // value is passed unchanged as the DoWork argument, so it must have the
                    // object[] { int, bool } shape that DoWork casts to.
                    g_background.RunWorkerAsync(value);
                }
            }
        }

        /// <summary>
        /// Owner, size source, and blur target for the settings popup; the free-up dialog uses the
        /// panel's own ParentWindow instead.
        /// </summary>
        public ValraRenWindow ParentWindow { get; set; }

        /// <summary>
        /// Each setter here stores the value and raises NotifyPropertyChanged with the property's
        /// own name, even when the value has not changed.
        /// </summary>
        public bool FreeUPMemoryButton
        {
            get
            {
                return g_FreeUPMemoryButton;
            }
            set
            {
                g_FreeUPMemoryButton = value;
                NotifyPropertyChanged("FreeUPMemoryButton");
            }
        }

        public double PieChartDataHeight
        {
            get
            {
                return g_PieChartDataHeight;
            }
            set
            {
                g_PieChartDataHeight = value;
                NotifyPropertyChanged("PieChartDataHeight");
            }
        }

        /// <summary>
        /// Set from DisplaySystemInformation as used over total times 100.
        /// </summary>
        public double HDDPrecentage
        {
            get
            {
                return g_HDDPrecentage;
            }
            set
            {
                g_HDDPrecentage = value;
                NotifyPropertyChanged("HDDPrecentage");
            }
        }

        public double RAMPrecentage
        {
            get
            {
                return g_RAMPrecentage;
            }
            set
            {
                g_RAMPrecentage = value;
                NotifyPropertyChanged("RAMPrecentage");
            }
        }

        public double FreeUpPanelWidth
        {
            get
            {
                return g_FreeUpPanelWidth;
            }
            set
            {
                g_FreeUpPanelWidth = value;
                NotifyPropertyChanged("FreeUpPanelWidth");
            }
        }

        public double FreeUpPanelHeight
        {
            get
            {
                return g_FreeUpPanelHeight;
            }
            set
            {
                g_FreeUpPanelHeight = value;
                NotifyPropertyChanged("FreeUpPanelHeight");
            }
        }

        /// <summary>
        /// Text such as "10/16 GB", rebuilt on every refresh.
        /// </summary>
        public string RAMContent
        {
            get
            {
                return g_RAMContent;
            }
            set
            {
                g_RAMContent = value;
                NotifyPropertyChanged("RAMContent");
            }
        }

        public string DiskContent
        {
            get
            {
                return g_DiskContent;
            }
            set
            {
                g_DiskContent = value;
                NotifyPropertyChanged("DiskContent");
            }
        }

        public double SubtTitleFontSize
        {
            get
            {
                return g_SubtTitleFontSize;
            }
            set
            {
                g_SubtTitleFontSize = value;
                NotifyPropertyChanged("SubtTitleFontSize");
            }
        }

        public double DataValueFontSize
        {
            get
            {
                return g_DataValueFontSize;
            }
            set
            {
                g_DataValueFontSize = value;
                NotifyPropertyChanged("DataValueFontSize");
            }
        }

        public double DataNameFontSize
        {
            get
            {
                return g_DataNameFontSize;
            }
            set
            {
                g_DataNameFontSize = value;
                NotifyPropertyChanged("DataNameFontSize");
            }
        }

        /// <summary>
        /// Only the left edge is scaled in ROGComponent_ChangeSize, and it takes effect when the
        /// whole struct is assigned here.
        /// </summary>
        public Thickness PieCharDataMargin
        {
            get
            {
                return g_PieCharDataMargin;
            }
            set
            {
                g_PieCharDataMargin = value;
                NotifyPropertyChanged("PieCharDataMargin");
            }
        }

        public Thickness PieChartMargin
        {
            get
            {
                return g_PieChartMargin;
            }
            set
            {
                g_PieChartMargin = value;
                NotifyPropertyChanged("PieChartMargin");
            }
        }

        public Thickness FreeUpPanelMargin
        {
            get
            {
                return g_FreeUpPanelMargin;
            }
            set
            {
                g_FreeUpPanelMargin = value;
                NotifyPropertyChanged("FreeUpPanelMargin");
            }
        }
    }
}
