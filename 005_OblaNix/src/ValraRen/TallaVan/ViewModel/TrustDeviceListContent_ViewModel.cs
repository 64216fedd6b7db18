/*
 * Backs a dialog that lists trusted devices, each with a name and MAC address, where ticking a
 * device marks it for removal. On load, a BackgroundWorker reads every entry from the trust-device
 * configuration off the UI thread. Its completion handler wraps the entries as TrustDeviceItem
 * objects in FileList for binding. ExecuteMouseEvent rewrites the configuration from scratch with
 * only the unticked devices, drops the ticked ones from the list, saves the result and refreshes
 * FileList. ROGComponent_ChangeSize rescales sizes and margins from a 600×500 design size.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Collections;
using WelnoDex;
using WelnoDex.Common;
using WelnoDex.Structure;
using ValraRenXMLHelper;
using ValraRen.TallaVan.View;
using WelnoDex.Module;
using OblaNix.CommonHelper;
#pragma warning disable 1591

namespace ValraRen.TallaVan.ViewModel
{
    public class TrustDeviceListContent_ViewModel : BaseOblaNix_ViewModel
    {

        /// <summary>
        /// Design-size base; ROGComponent_ChangeSize multiplies these by the width and height
        /// scale.
        /// </summary>
        private static double DEFAULT_SCREEN_WIDTH = 600;
        private static double DEFAULT_SCREEN_HEIGHT = 500;

        private TrustDeviceListContent g_Content;

        //title
        private Thickness g_TitlePadding;

        private double g_TrustDeviceListWidth;
        private double g_TrustDeviceListHeight;

        /// <summary>
        /// Starting value only; ROGComponent_ChangeSize replaces it with 18 times the width scale.
        /// </summary>
        private double g_ListItemFontSize = 18;
        /// <summary>
        /// Holds a List&lt;TrustDeviceItem&gt; once loading finishes; ExecuteMouseEvent casts it
        /// back to that type.
        /// </summary>
        private IEnumerable g_FileList;



        //describe 
        private Thickness g_DescribeMessageMargin;
        private double g_DescribeFontSize = 20.0;

        private double g_ListViewWidth;
        private double g_ListViewHeight;
        private Thickness g_ListViewMargin;

        private double g_CheckBoxPanelWidth;
        private double g_CheckBoxPanelHeight;

        //Headtitle
        private double g_HeadTitleWidth = 200;
        private double g_HeadFontSize = 20.0;

        //Button
        private Thickness g_ButtonMargin;
        /// <summary>
        /// Starting value only; ROGComponent_ChangeSize replaces it with 410 times the width scale.
        /// </summary>
        private double g_ButtonWidth = 110;

        #region Event
        /// <summary>
        /// Reading the configuration runs on a BackgroundWorker so it does not block the UI thread.
        /// Because the worker is started here on the UI thread, its completion handler runs back on
        /// that thread and can set FileList.
        /// </summary>
        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_Content = sender as TrustDeviceListContent;
            base.Control_Loaded(sender, e);
            g_Content.Unloaded += Content_Unloaded;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += LoadFileBackgroudWorker_DoWork;
            worker.RunWorkerCompleted += LoadFileBackgroudWorker_RunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Removes the Unloaded subscription added in Control_Loaded, then lets the base class
        /// finish unloading.
        /// </summary>
        private void Content_Unloaded(object sender, RoutedEventArgs e)
        {
            g_Content.Unloaded -= Content_Unloaded;
            base.Control_Unloaded(sender, e);
        }
        #endregion
        /// <summary>
        /// Example: WidthScale 1.5 and HeightScale 1.2 give a list view of 575×1.5 = 862.5 wide by
        /// 315×1.2 = 378 high.
        /// </summary>
        public override void ROGComponent_ChangeSize()
        {
            //parent
            UserControlWidth = DEFAULT_SCREEN_WIDTH * ELVAVELBase.WidthScale;
            UserControlHeight = DEFAULT_SCREEN_HEIGHT * ELVAVELBase.HeightScale;

            //checkBox
            CheckBoxPanelHeight = 45 * ELVAVELBase.HeightScale;
            CheckBoxPanelWidth = 80 * ELVAVELBase.WidthScale;

            //button
            HeadFontSize = 20 * ELVAVELBase.WidthScale;
            ButtonWidth = 410 * ELVAVELBase.WidthScale;
            // Thickness is a struct, so its fields are edited on the backing copy and the copy is
            // then reassigned through ListViewMargin to raise the notification.
            // DescribeMessageMargin and TitlePadding below follow the same pattern.
            g_ListViewMargin.Top = 20 * ELVAVELBase.HeightScale;
            g_ListViewMargin.Left = 25 * ELVAVELBase.WidthScale;
            ListViewMargin = g_ListViewMargin;
            ListViewWidth = 575 * ELVAVELBase.WidthScale;
            ListViewHeight = 315 * ELVAVELBase.HeightScale;
            HeadTitleWidth = 250 * ELVAVELBase.WidthScale;

            //label
            DescribeFontSize = 20 * ELVAVELBase.WidthScale;
            g_DescribeMessageMargin.Top = 20 * ELVAVELBase.HeightScale;
            g_DescribeMessageMargin.Left = 25 * ELVAVELBase.WidthScale;
            DescribeMessageMargin = g_DescribeMessageMargin;

            //item
            ListItemFontSize = 18 * ELVAVELBase.WidthScale;

            TrustDeviceListHeight = 270 * ELVAVELBase.HeightScale;
            TrustDeviceListWidth = 570 * ELVAVELBase.HeightScale;


            g_TitlePadding.Left = 5 * ELVAVELBase.WidthScale;
            TitlePadding = g_TitlePadding;
        }

        #region Interface
        /// <summary>
        /// Runs for any mouse event without checking which control sent it. The configuration is
        /// cleared first and rebuilt from the unticked items only, so ticked devices are the ones
        /// left out. If FileList is still null, the configuration is cleared but not saved.
        /// </summary>
        public override void ExecuteMouseEvent(object[] e)
        {

            TrustDeviceConfigure trustDeviceConfigure = new TrustDeviceConfigure(XmlHelper.DEFAULT_XML_BASE_PATH, true);
            trustDeviceConfigure.ClearAllData();

            if (g_FileList != null)
            {
                List<TrustDeviceItem> devices = (List<TrustDeviceItem>)g_FileList;
                if (devices != null)
                {
                    for (int i = 0; i < devices.Count; i++)
                    {
                        // For each kept device, a new element with a freshly generated GUID-based
                        // key is added, and then the device's name and MAC are assigned.
                        if (!devices[i].IsChecked)
                        {
                            trustDeviceConfigure.AddElement("_" + Guid.NewGuid().ToString(), true);
                            trustDeviceConfigure.DeviceName = devices[i].DeviceName;
                            trustDeviceConfigure.MacAddress = devices[i].MacAddress;
                        }
                        else
                        {
                            // Stepping i back keeps the item that slides into this index from
                            // being skipped. With [A ticked, B unticked], A is removed at 0, the
                            // loop returns to index 0, and B is handled there.
                            devices.RemoveAt(i);
                            i--;
                        }
                    }
                }

                // Setting null first gives bindings a changed value before the same, now shorter,
                // list instance is handed back, since the list does not announce its own removals.
                // When the configuration reports no entries, FileList stays null.
                FileList = null;

                if (trustDeviceConfigure.Count > 0)
                {
                    FileList = devices;
                }


                // Written on every click while FileList holds a list, even if nothing was ticked.
                trustDeviceConfigure.SaveConfigureFileWithEncrypt();
            }

        }

        #endregion Interface

        /// <summary>
        /// Runs on a worker thread. For each index, the element is selected first and then its
        /// MacAddress and DeviceName are read. With no entries, the result stays null.
        /// </summary>
        private void LoadFileBackgroudWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            TrustDevice[] result = null;
            TrustDeviceConfigure trustDeviceConfigure = new TrustDeviceConfigure(XmlHelper.DEFAULT_XML_BASE_PATH, false);
            if (trustDeviceConfigure.Count > 0)
            {
                result = new TrustDevice[trustDeviceConfigure.Count];

                for (int i = 0; i < trustDeviceConfigure.Count; i++)
                {

                    trustDeviceConfigure.SelectedElementIndex = i;
                    result[i] = new TrustDevice();
                    result[i].DeviceMacAddress = trustDeviceConfigure.MacAddress;
                    result[i].DeviceName = trustDeviceConfigure.DeviceName;

                }
            }
            e.Result = result;
        }

        /// <summary>
        /// Runs after DoWork. On error or cancellation, or when DoWork returned null, FileList
        /// keeps its current value.
        /// </summary>
        private void LoadFileBackgroudWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {


            if (e.Error != null || e.Cancelled)
            {
                return;
            }

            if (e.Result != null)
            {
                TrustDevice[] resultTrustDevice = (TrustDevice[])e.Result;

                List<TrustDeviceItem> trustDeviceItems = new List<TrustDeviceItem>();
                for (int i = 0; i < resultTrustDevice.Length; i++)
                {
                    trustDeviceItems.Add(new TrustDeviceItem(resultTrustDevice[i]));
                }
                FileList = trustDeviceItems;
            }
        }

        #region Getter & Setter

        public Thickness TitlePadding
        {
            get
            {
                return g_TitlePadding;
            }


            set
            {
                g_TitlePadding = value;
                NotifyPropertyChanged("TitlePadding");
            }
        }



        public double TrustDeviceListWidth
        {
            get
            {
                return g_TrustDeviceListWidth;
            }


            set
            {
                g_TrustDeviceListWidth = value;
                NotifyPropertyChanged("TrustDeviceListWidth");
            }
        }

        public double TrustDeviceListHeight
        {
            get
            {
                return g_TrustDeviceListHeight;
            }


            set
            {
                g_TrustDeviceListHeight = value;
                NotifyPropertyChanged("TrustDeviceListHeight");
            }
        }

        public double ListItemFontSize
        {
            get
            {
                return g_ListItemFontSize;
            }


            set
            {
                g_ListItemFontSize = value;
                NotifyPropertyChanged("ListItemFontSize");
            }
        }

        /// <summary>
        /// Each assignment raises the FileList notification, including the null set in
        /// ExecuteMouseEvent.
        /// </summary>
        public IEnumerable FileList
        {
            get
            {
                return g_FileList;
            }


            set
            {
                g_FileList = value;
                NotifyPropertyChanged("FileList");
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
                NotifyPropertyChanged("DescribeMessageMargin");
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



        public double ListViewWidth
        {
            get
            {
                return g_ListViewWidth;
            }


            set
            {
                g_ListViewWidth = value;
                NotifyPropertyChanged("ListViewWidth");
            }
        }

        public double ListViewHeight
        {
            get
            {
                return g_ListViewHeight;
            }

            set
            {
                g_ListViewHeight = value;
                NotifyPropertyChanged("ListViewHeight");
            }
        }

        public Thickness ListViewMargin
        {
            get
            {
                return g_ListViewMargin;
            }


            set
            {
                g_ListViewMargin = value;
                NotifyPropertyChanged("ListViewMargin");
            }
        }

        public double CheckBoxPanelWidth
        {
            get
            {
                return g_CheckBoxPanelWidth;
            }


            set
            {
                g_CheckBoxPanelWidth = value;
                NotifyPropertyChanged("CheckBoxPanelWidth");
            }
        }

        public double CheckBoxPanelHeight
        {
            get
            {
                return g_CheckBoxPanelHeight;
            }

            set
            {
                g_CheckBoxPanelHeight = value;
                NotifyPropertyChanged("CheckBoxPanelHeight");
            }
        }

        public double HeadTitleWidth
        {
            get
            {
                return g_HeadTitleWidth;
            }


            set
            {
                g_HeadTitleWidth = value;
                NotifyPropertyChanged("HeadTitleWidth");
            }
        }

        public double HeadFontSize
        {
            get
            {
                return g_HeadFontSize;
            }


            set
            {
                g_HeadFontSize = value;
                NotifyPropertyChanged("HeadFontSize");
            }
        }

        public Thickness ButtonMargin
        {
            get
            {
                return g_ButtonMargin;
            }


            set
            {
                g_ButtonMargin = value;
                NotifyPropertyChanged("ButtonMargin");
            }
        }

        public double ButtonWidth
        {
            get
            {
                return g_ButtonWidth;
            }


            set
            {
                g_ButtonWidth = value;
                NotifyPropertyChanged("ButtonWidth");
            }
        }
        #endregion
    }
}
#pragma warning restore 1591
