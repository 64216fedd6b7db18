/*
 * Backs a settings view that lists running processes and tray icons for the user to tick, with two
 * tabs that switch which list is shown. When the view loads, the tab captions are read from
 * resources and a ViewListControl is started with LoadCompletedEvent as its callback. That
 * callback drives the progress bar, then hands over the two item sources and the starting count of
 * ticked entries. Item clicks from either list update one shared counter, g_SelectedProcessIndex,
 * which is formatted into the SelectedProcess caption. Save and Cancel pass both item sources back
 * to the ViewListControl, and unloading stops it and removes every handler added on load.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WelnoDex;
using WelnoDex.Common;
using WelnoDex.Structure;
using WelnoDex.Module;
using ValraRenXMLHelper;

using ValraRen.TallaVan.View;
using ValraRen.TallaVan.Model;
using OblaNix.CommonHelper;
#pragma warning disable 1591

namespace ValraRen.TallaVan.ViewModel
{
    public class FreeUpMemorySettingContent_ViewModel : BaseOblaNix_ViewModel
    {

        /// <summary>
        /// Design-size base of the view in pixels; ROGComponent_ChangeSize multiplies these by the
        /// current width and height scale, so 1280 × 1.5 gives a width of 1920.
        /// </summary>
        private static double DEFAULT_SCREEN_WIDTH = 1280;
        private static double DEFAULT_SCREEN_HEIGHT = 850;

        /// <summary>
        /// Starting value only; ROGComponent_ChangeSize overwrites it with 20 times the width
        /// scale.
        /// </summary>
        private double g_DescribeFontSize = 20.0;

        private FreeUpMemorySettingContent g_Content;

        private ViewListControl g_ViewListControl;

        /// <summary>
        /// Starts Hidden while g_TrayIconVisibility starts at the default value Visible, which
        /// matches the first tab (Tag 0) being the system tray one. Assigning these public fields
        /// directly raises no change notification, so go through the properties.
        /// </summary>
        public System.Windows.Visibility g_ProcessVisibility = Visibility.Hidden;
        /// <summary>
        /// Running count of ticked entries across both lists. It is recalculated on a SelectedAll
        /// click and when loading completes, and otherwise moves by one per click.
        /// </summary>
        private int g_SelectedProcessIndex;
        private string g_SelectedProcess;
        /// <summary>
        /// Composite format with one {0} slot for the count, read once in LoadCompletedEvent; it
        /// stays null until loading reaches 100.
        /// </summary>
        private string g_SelectProcessFormat;

        private bool g_IsEnableTitleCheckedBox;
        private bool g_IsEnableButton;

        private double g_TabListWidth;

        #region Home View
        /// <summary>
        /// Thickness is a struct, so ROGComponent_ChangeSize edits these backing copies in place
        /// and then reassigns them through their properties to raise notifications.
        /// </summary>
        private Thickness g_ProcessesListMargin, g_DescribeMargin, g_SelectedProcessMargin;

        private Thickness g_TablListMargin;

        /// <summary>
        /// Public backing fields for the bound lists; writing them directly skips
        /// NotifyPropertyChanged.
        /// </summary>
        public IEnumerable g_TabItemSource, g_ProcessesItemSource, g_TrayIconItemSource;
        public Visibility g_TrayIconVisibility;
        #endregion

        #region Option View
        private Thickness g_CancelButtonMargin;
        /// <summary>
        /// Defaults to Visible and is set to Hidden once LoadCompletedEvent receives 100.
        /// </summary>
        public Visibility g_ProgressBarVisibility;
        private double g_ProgressBarValue;

        #endregion
        #region Event


        /// <summary>
        /// g_Content must be assigned before InitialTabList, which looks up resources on it. The
        /// ViewListControl gets LoadCompletedEvent as its progress callback, both lists share one
        /// click handler, and Content_Unloaded undoes each subscription made here. TabListWidth is
        /// a fixed 1250 and is not scaled.
        /// </summary>
        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {


            g_Content = sender as FreeUpMemorySettingContent;

            InitialTabList();

            base.Control_Loaded(sender, e);

            g_ViewListControl = new ViewListControl(LoadCompletedEvent);
            g_Content.ProcessList.ListItemClickEvent += ROGFreeUpFile_ListItemClickEvent;
            g_Content.TrayIconList.ListItemClickEvent += ROGFreeUpFile_ListItemClickEvent;
            g_Content.TabListModule.OblaNixNotifyEvent += TabListModule_OblaNixNotifyEvent;
            TabListWidth = 1250;
            g_Content.Unloaded += Content_Unloaded;
        }

        #region Initial List View Model

        public void InitialTabList()
        {
            // Resource keys for the two tab captions; when a key is not found, the key text itself
            // stays as the caption.
            string[] targetString = { "SystemTray_", "Applications_" };

            object key;

            for (int i = 0; i < targetString.Length; i++)
            {
                key = g_Content.TryFindResource(targetString[i]);
                if (key != null)
                {
                    targetString[i] = key.ToString();
                }
            }

            // Tag holds the tab's position: 0 for the system tray tab and 1 for applications,
            // matching the 0 / non-zero test in TabListModule_OblaNixNotifyEvent.
            TextBlock[] textBlocks = new TextBlock[2];

            for (int i = 0; i < textBlocks.Length; i++)
            {
                textBlocks[i] = new TextBlock()
                {
                    Text = targetString[i],
                    Tag = i,
                };
            }

            TabItemSource = textBlocks;

        }

        #endregion

        /// <summary>
        /// Stops the ViewListControl if it was created, then removes the handlers added in
        /// Control_Loaded so this view model stops receiving events from the unloaded view.
        /// </summary>
        private void Content_Unloaded(object sender, RoutedEventArgs e)
        {
            if (g_ViewListControl != null)
            {
                g_ViewListControl.Stop();
            }
            base.Control_Unloaded(sender, e);
            g_Content.ProcessList.ListItemClickEvent -= ROGFreeUpFile_ListItemClickEvent;
            g_Content.TrayIconList.ListItemClickEvent -= ROGFreeUpFile_ListItemClickEvent;
            g_Content.Unloaded -= Content_Unloaded;
            g_Content.TabListModule.OblaNixNotifyEvent -= TabListModule_OblaNixNotifyEvent;
        }

        /// <summary>
        /// value is unboxed as int, so any other type throws. 0 shows the tray icon list and any
        /// other number shows the process list, so one of the two is visible at a time.
        /// </summary>
        private void TabListModule_OblaNixNotifyEvent(object sender, object value)
        {
            if ((int)value == 0)
            {
                ProcessVisibility = Visibility.Hidden;
                TrayIconVisibility = Visibility.Visible;
            }
            else
            {
                ProcessVisibility = Visibility.Visible;
                TrayIconVisibility = Visibility.Hidden;

            }

        }

        #region  welcome
        /// <summary>
        /// Any click enables Save and Cancel. A SelectedAll click recounts from both lists'
        /// SelectedAllCount; any other click carries a boxed bool in sender, true for ticked and
        /// false for unticked, and moves the count by one. For example, with the count at 3,
        /// unticking an item gives 2, and the default format shows "2 SELECTED PROCESSES". This
        /// relies on g_SelectProcessFormat having been set by LoadCompletedEvent.
        /// </summary>
        private void ROGFreeUpFile_ListItemClickEvent(string name, object sender)
        {
            if (!g_IsEnableButton) IsEnableButton = true;

            if (name == "SelectedAll")
            {
                g_SelectedProcessIndex = g_Content.ProcessList.SelectedAllCount + g_Content.TrayIconList.SelectedAllCount;
            }
            else
            {
                if ((bool)sender)
                {
                    g_SelectedProcessIndex++;
                }
                else
                {
                    g_SelectedProcessIndex--;
                }
            }

            SelectedProcess = string.Format(g_SelectProcessFormat, g_SelectedProcessIndex);
        }

        public string SelectedProcess
        {
            get
            {
                return g_SelectedProcess;
            }


            set
            {
                g_SelectedProcess = value;
                NotifyPropertyChanged("SelectedProcess");
            }
        }
        #endregion






        /// <summary>
        /// Callback from ViewListControl with a code. 100 means loading finished, 101 asks both
        /// list controls to refresh, and any other number becomes the progress bar value.
        /// </summary>
        private void LoadCompletedEvent(int LoadProgressBarValue)
        {
            if (LoadProgressBarValue == 100)
            {

                IsEnableTitleCheckedBox = true;
                ProgressBarVisibility = Visibility.Hidden;

                ProcessesItemSource = g_ViewListControl.ProcessList;
                TrayIconItemSource = g_ViewListControl.TrayIconList;
                // Seeds the counter from the entries already ticked in the loaded lists, so later
                // clicks step from the right base.
                g_SelectedProcessIndex = g_ViewListControl.InitialSelectedProcessCount(ProcessesItemSource, TrayIconItemSource);

                // Read only on the first completed load; later loads reuse the stored format.
                // Without a ProcessesChecked resource, the English default is used.
                if (string.IsNullOrEmpty(g_SelectProcessFormat))
                {
                    object key = g_Content.TryFindResource("ProcessesChecked");
                    if (key == null)
                    {
                        g_SelectProcessFormat = "{0} SELECTED PROCESSES";
                    }
                    else
                    {
                        g_SelectProcessFormat = key.ToString();
                    }

                }

                SelectedProcess = string.Format(g_SelectProcessFormat, g_SelectedProcessIndex);
            }
            else if (LoadProgressBarValue == 101)
            {

                g_Content.ProcessList.Refresh();
                g_Content.TrayIconList.Refresh();


            }
            else
            {
                ProgressBarValue = LoadProgressBarValue;
            }
        }

        /// <summary>
        /// Scales the fixed layout from the 1280×850 design size. With WidthScale 1.5 and
        /// HeightScale 1.2, the shared left edge is 45×1.5 = 67.5, and the selected-process caption
        /// sits at top 790×1.2 = 948.
        /// </summary>
        public override void ROGComponent_ChangeSize()
        {

            UserControlWidth = DEFAULT_SCREEN_WIDTH * ELVAVELBase.WidthScale;
            UserControlHeight = DEFAULT_SCREEN_HEIGHT * ELVAVELBase.HeightScale;

            DescribeFontSize = 20 * ELVAVELBase.WidthScale;

            g_CancelButtonMargin.Right = 230 * ELVAVELBase.WidthScale;
            g_CancelButtonMargin.Top = 795 * ELVAVELBase.HeightScale;
            CancelButtonMargin = g_CancelButtonMargin;
            // One left offset is shared by the process list, caption, description and tab list, so
            // they stay aligned.
            g_ProcessesListMargin.Left = g_SelectedProcessMargin.Left = g_DescribeMargin.Left = g_TablListMargin.Left = 45 * ELVAVELBase.WidthScale;
            g_DescribeMargin.Top = 50 * ELVAVELBase.HeightScale;
            g_TablListMargin.Top = 125 * ELVAVELBase.HeightScale;
            g_SelectedProcessMargin.Top = 790 * ELVAVELBase.HeightScale;
            g_ProcessesListMargin.Top = 200 * ELVAVELBase.HeightScale;

            // Reassigning each struct copy through its property is what raises the change
            // notification; editing the fields above alone changes nothing on screen.
            SelectedProcessMargin = g_SelectedProcessMargin;

            TablListMargin = g_TablListMargin;
            DescribeMargin = g_DescribeMargin;
            ProcessesListMargin = g_ProcessesListMargin;
        }



        /// <summary>
        /// Disables Save and Cancel first, whatever was clicked; a later list item click turns them
        /// on again. Only buttons named Save and Cancel act: Save passes both item sources to
        /// SaveDataToFile, and Cancel passes them to ReloadFile.
        /// </summary>
        public override void ExecuteMouseEvent(object[] e)
        {
            IsEnableButton = false;
            ELVAVELButton roGButton = e[0] as ELVAVELButton;
            if (roGButton != null)
            {
                switch (roGButton.Name)
                {
                    case "Save":
                        g_ViewListControl.SaveDataToFile(ProcessesItemSource, TrayIconItemSource);
                        break;

                    case "Cancel":
                        g_ViewListControl.ReloadFile(ProcessesItemSource, TrayIconItemSource);
                        break;
                }
            }
        }
        #endregion
        #region Getter & Setter

        /// <summary>
        /// Set to true once loading completes and stays false before that.
        /// </summary>
        public bool IsEnableTitleCheckedBox
        {
            get
            {
                return g_IsEnableTitleCheckedBox;
            }


            set
            {
                g_IsEnableTitleCheckedBox = value;
                NotifyPropertyChanged("IsEnableTitleCheckedBox");
            }
        }

        public bool IsEnableButton
        {
            get
            {
                return g_IsEnableButton;
            }


            set
            {
                g_IsEnableButton = value;
                NotifyPropertyChanged("IsEnableButton");
            }
        }

        /// <summary>
        /// Set to 1250 in Control_Loaded.
        /// </summary>
        public double TabListWidth
        {
            get
            {
                return g_TabListWidth;
            }


            set
            {
                g_TabListWidth = value;
                NotifyPropertyChanged("TabListWidth");
            }
        }

        public Thickness ProcessesListMargin
        {
            get
            {
                return g_ProcessesListMargin;
            }


            set
            {
                g_ProcessesListMargin = value;
                NotifyPropertyChanged("ProcessesListMargin");
            }
        }

        public Thickness DescribeMargin
        {
            get
            {
                return g_DescribeMargin;
            }


            set
            {
                g_DescribeMargin = value;
                NotifyPropertyChanged("DescribeMargin");
            }
        }

        public Thickness SelectedProcessMargin
        {
            get
            {
                return g_SelectedProcessMargin;
            }


            set
            {
                g_SelectedProcessMargin = value;
                NotifyPropertyChanged("SelectedProcessMargin");
            }
        }

        public Thickness TablListMargin
        {
            get
            {
                return g_TablListMargin;
            }


            set
            {
                g_TablListMargin = value;
                NotifyPropertyChanged("TablListMargin");
            }
        }

        public IEnumerable TabItemSource
        {
            get
            {
                return g_TabItemSource;
            }


            set
            {
                g_TabItemSource = value;
                NotifyPropertyChanged("TabItemSource");
            }
        }

        public IEnumerable ProcessesItemSource
        {
            get
            {
                return g_ProcessesItemSource;
            }


            set
            {
                g_ProcessesItemSource = value;
                NotifyPropertyChanged("ProcessesItemSource");
            }
        }



        public IEnumerable TrayIconItemSource
        {
            get
            {
                return g_TrayIconItemSource;
            }


            set
            {
                g_TrayIconItemSource = value;
                NotifyPropertyChanged("TrayIconItemSource");
            }
        }

        public Visibility TrayIconVisibility
        {
            get
            {
                return g_TrayIconVisibility;
            }


            set
            {
                g_TrayIconVisibility = value;
                NotifyPropertyChanged("TrayIconVisibility");
            }
        }

        public Visibility ProcessVisibility
        {
            get
            {
                return g_ProcessVisibility;
            }


            set
            {
                g_ProcessVisibility = value;
                NotifyPropertyChanged("ProcessVisibility");
            }
        }

        public Thickness CancelButtonMargin
        {
            get
            {
                return g_CancelButtonMargin;
            }


            set
            {
                g_CancelButtonMargin = value;
                NotifyPropertyChanged("CancelButtonMargin");
            }
        }

        public double DescribeFontSize
        {
            get
            {
                return g_DescribeFontSize;
            }


            set
            {
                g_DescribeFontSize = value;
                NotifyPropertyChanged("DescribeFontSize");
            }
        }

        public Visibility ProgressBarVisibility
        {
            get
            {
                return g_ProgressBarVisibility;
            }


            set
            {
                g_ProgressBarVisibility = value;
                NotifyPropertyChanged("ProgressBarVisibility");
            }
        }

        public double ProgressBarValue
        {
            get
            {
                return g_ProgressBarValue;
            }


            set
            {
                g_ProgressBarValue = value;
                NotifyPropertyChanged("ProgressBarValue");
            }
        }
        #endregion
    }
}
#pragma warning restore 1591
