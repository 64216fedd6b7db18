using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using OblaNix.Page.Model;
using OblaNix.Page.View;
using ValraRenLibrary.ELVAVELFreeUpMemory;
using ValraRenXMLHelper.ROGReleaseFileListXmlHelper;

namespace OblaNix.Page.ViewModel
{
    /// <summary>
    /// Asks before the memory is freed: lists the applications of the release list that run; "yes" ends them (with
    /// progress) and, when checked, stops asking (ReleaseProcessList.xml DisplayConfirmDialogMessage); then the page
    /// reports yes or no through g_SelectedResultHandler and closes, and the host frees the memory
    /// </summary>
    public class ApplyEnvironmentPage_ViewModel : BasePage_ViewModel
    {
        public event SelectedResultHandler g_SelectedResultHandler;

        private ApplyEnvironmentPage g_ApplyEnvironmentPage;
        private ReleaseFileListXmlHelper g_ReleaseFileList;
        private ReleaseFileProcess[] g_RunningProcesses = new ReleaseFileProcess[0];
        private BackgroundWorker g_TerminateWorker;
        private bool g_IsNotAskAgain;
        private bool g_IsOverCheckBox;

        private IEnumerable<ReleaseFileListItem> g_RunningProcessItems;
        private ImageSource g_CheckedMessageImage;
        private Brush g_DialogPanelBackground;
        private Visibility g_ProgressBarVisibility = Visibility.Hidden;
        private string g_ProgressValue = "0%";
        private int g_CurrentProgressValue;
        private bool g_IsEnableButton = true;
        private double g_DialogPanelWidth;
        private double g_DialogPanelHeight;
        private double g_ButtonWidth;
        private double g_ButtonHeight;
        private double g_DialogFontSize = 12;
        private double g_CheckBoxSize;
        private double g_ListViewHeight;

        protected override void DoSpecificLoadSourceInitialzed(object sender)
        {
            g_ApplyEnvironmentPage = sender as ApplyEnvironmentPage;
            if (g_ApplyEnvironmentPage != null)
            {
                g_ApplyEnvironmentPage.Loaded += ApplyEnvironmentPage_Loaded;
            }
        }

        public void SetBackgroundFromParentWindow(Window window)
        {
            if (g_ApplyEnvironmentPage != null)
            {
                SetBlurredBackground(window, g_ApplyEnvironmentPage.BlurredImage);
            }
        }

        private void ApplyEnvironmentPage_Loaded(object sender, RoutedEventArgs e)
        {
            DialogPanelBackground = BaseApplyEnvironmentPage.DialogImageBrush;
            DisplayCheckedMessage();

            g_ApplyEnvironmentPage.YesButton.ButtonClickEvent += YesButton_ButtonClickEvent;
            g_ApplyEnvironmentPage.NoButton.ButtonClickEvent += NoButton_ButtonClickEvent;
            g_ApplyEnvironmentPage.CloseButton.ButtonClickEvent += CloseButton_ButtonClickEvent;
            g_ApplyEnvironmentPage.CheckedMessageBox.MouseEnter += CheckedMessageBox_MouseEvent;
            g_ApplyEnvironmentPage.CheckedMessageBox.MouseLeave += CheckedMessageBox_MouseEvent;

            g_ReleaseFileList = new ReleaseFileListXmlHelper();
            if (g_ReleaseFileList.InitialReleaseFileList(false))
            {
                ReleaseFileProcess[] ReleaseList;
                g_ReleaseFileList.GetReleaseFileList(out ReleaseList);
                if (ReleaseList != null)
                {
                    g_RunningProcesses = ReleaseList.Where(IsRunning).ToArray();
                }
            }
            RunningProcessItems = g_RunningProcesses.Select(Process => new ReleaseFileListItem(Process)).ToList();

            ComputerControlRate(g_ApplyEnvironmentPage.Width, g_ApplyEnvironmentPage.Height);
        }

        /// <summary>
        /// A Metro application (ProcessType "2") is named by its package family, the others by their executable
        /// </summary>
        private static bool IsRunning(ReleaseFileProcess ReleaseProcess)
        {
            if (String.IsNullOrEmpty(ReleaseProcess.FullPath))
            {
                return false;
            }
            if (ReleaseProcess.ProcessType == "2")
            {
                int Count = 0;
                GamingCenterHelper.ChckPackageByPackageFamily(ReleaseProcess.FullPath, ref Count);
                return Count > 0;
            }
            foreach (Process RunningProcess in Process.GetProcesses())
            {
                try
                {
                    if (String.Equals(RunningProcess.MainModule.FileName, ReleaseProcess.FullPath, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        public override void ExecuteMouseEvent(object[] e)
        {
            FrameworkElement Element = e[0] as FrameworkElement;
            if (Element != null && Element.Name == "CheckedMessageBox" && IsEnableButton)
            {
                g_IsNotAskAgain = !g_IsNotAskAgain;
                DisplayCheckedMessage();
            }
        }

        private void CheckedMessageBox_MouseEvent(object sender, MouseEventArgs e)
        {
            g_IsOverCheckBox = g_ApplyEnvironmentPage.CheckedMessageBox.IsMouseOver;
            DisplayCheckedMessage();
        }

        private void DisplayCheckedMessage()
        {
            if (g_IsNotAskAgain)
                CheckedMessageImage = g_IsOverCheckBox ? BaseApplyEnvironmentPage.ChoosedOnOverBitmapImage : BaseApplyEnvironmentPage.ChoosedOnNormalBitmapImage;
            else
                CheckedMessageImage = g_IsOverCheckBox ? BaseApplyEnvironmentPage.UnChoosedOnOverBitmapImage : BaseApplyEnvironmentPage.UnChoosedOnNormalBitmapImage;
        }

        /// <summary>
        /// End the listed applications one by one, showing the progress, then report yes
        /// </summary>
        private void YesButton_ButtonClickEvent()
        {
            if (!IsEnableButton)
                return;
            IsEnableButton = false;

            if (g_IsNotAskAgain && g_ReleaseFileList != null)
            {
                g_ReleaseFileList.DisplayConfirmDialogMessage = false;
                g_ReleaseFileList.FlushXml();
            }

            ProgressBarVisibility = Visibility.Visible;
            g_TerminateWorker = new BackgroundWorker();
            g_TerminateWorker.WorkerReportsProgress = true;
            g_TerminateWorker.DoWork += TerminateWorker_DoWork;
            g_TerminateWorker.ProgressChanged += TerminateWorker_ProgressChanged;
            g_TerminateWorker.RunWorkerCompleted += TerminateWorker_RunWorkerCompleted;
            g_TerminateWorker.RunWorkerAsync();
        }

        private void TerminateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i < g_RunningProcesses.Length; i++)
            {
                GamingCenterHelper.TermialProcesses(new ReleaseFileProcess[] { g_RunningProcesses[i] });
                g_TerminateWorker.ReportProgress((i + 1) * 100 / g_RunningProcesses.Length);
            }
        }

        private void TerminateWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            CurrentProgressValue = e.ProgressPercentage;
            ProgressValue = String.Format("{0}%", e.ProgressPercentage);
        }

        private void TerminateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CurrentProgressValue = 100;
            ProgressValue = "100%";
            CloseWithResult(true);
        }

        private void NoButton_ButtonClickEvent()
        {
            if (IsEnableButton)
            {
                CloseWithResult(false);
            }
        }

        private void CloseButton_ButtonClickEvent(object Tag)
        {
            if (IsEnableButton)
            {
                g_ApplyEnvironmentPage.Close();
            }
        }

        private void CloseWithResult(bool IsYes)
        {
            if (g_SelectedResultHandler != null)
            {
                g_SelectedResultHandler(0, IsYes);
            }
            g_ApplyEnvironmentPage.Close();
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            if (Double.IsNaN(NewWidth) || Double.IsNaN(NewHeight) || NewWidth == 0 || NewHeight == 0)
            {
                return;
            }
            double ScaleRateForWidth = NewWidth / DEFAULT_WINDOW_WIDTH;
            double ScaleRateForHeight = NewHeight / DEFAULT_WINDOW_HIEGHT;

            DialogPanelWidth = 747 * ScaleRateForWidth;
            DialogPanelHeight = 650 * ScaleRateForHeight;
            ListViewHeight = 330 * ScaleRateForHeight;
            ButtonWidth = 201 * ScaleRateForWidth;
            ButtonHeight = 55 * ScaleRateForHeight;
            DialogFontSize = 20 * ScaleRateForWidth;
            CheckBoxSize = 37 * ScaleRateForWidth;
        }

        #region Bindable properties
        public IEnumerable<ReleaseFileListItem> RunningProcessItems
        {
            get { return g_RunningProcessItems; }
            set { g_RunningProcessItems = value; NotifyPropertyChanged("RunningProcessItems"); }
        }
        public ImageSource CheckedMessageImage
        {
            get { return g_CheckedMessageImage; }
            set { g_CheckedMessageImage = value; NotifyPropertyChanged("CheckedMessageImage"); }
        }
        public Brush DialogPanelBackground
        {
            get { return g_DialogPanelBackground; }
            set { g_DialogPanelBackground = value; NotifyPropertyChanged("DialogPanelBackground"); }
        }
        public Visibility ProgressBarVisibility
        {
            get { return g_ProgressBarVisibility; }
            set { g_ProgressBarVisibility = value; NotifyPropertyChanged("ProgressBarVisibility"); }
        }
        public string ProgressValue
        {
            get { return g_ProgressValue; }
            set { g_ProgressValue = value; NotifyPropertyChanged("ProgressValue"); }
        }
        public int CurrentProgressValue
        {
            get { return g_CurrentProgressValue; }
            set { g_CurrentProgressValue = value; NotifyPropertyChanged("CurrentProgressValue"); }
        }
        public bool IsEnableButton
        {
            get { return g_IsEnableButton; }
            set { g_IsEnableButton = value; NotifyPropertyChanged("IsEnableButton"); }
        }
        public double DialogPanelWidth
        {
            get { return g_DialogPanelWidth; }
            set { g_DialogPanelWidth = value; NotifyPropertyChanged("DialogPanelWidth"); }
        }
        public double DialogPanelHeight
        {
            get { return g_DialogPanelHeight; }
            set { g_DialogPanelHeight = value; NotifyPropertyChanged("DialogPanelHeight"); }
        }
        public double ListViewHeight
        {
            get { return g_ListViewHeight; }
            set { g_ListViewHeight = value; NotifyPropertyChanged("ListViewHeight"); }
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
        public double DialogFontSize
        {
            get { return g_DialogFontSize; }
            set { g_DialogFontSize = value; NotifyPropertyChanged("DialogFontSize"); }
        }
        public double CheckBoxSize
        {
            get { return g_CheckBoxSize; }
            set { g_CheckBoxSize = value; NotifyPropertyChanged("CheckBoxSize"); }
        }
        #endregion
    }
}
