using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using OblaNix.Page.Model;
using OblaNix.Page.View;
using ValraRenXMLHelper;

namespace OblaNix.Page.ViewModel
{
    /// <summary>
    /// The trusted phones. DialogType 0: a new phone asks to connect (the companion program wrote its DeviceName and
    /// MacAddress): yes accepts it, with TrustCheckBox checked the phone is to be trusted. DialogType 1: the trust list
    /// (TrustDevice.xml, which the companion program reads when a phone connects): check the phones to remove, "yes"
    /// saves the others. The answer goes to g_SelectedResultHandler (the dialog type, yes or no).
    /// </summary>
    public class TrustDeviceDialog_ViewModel : BasePage_ViewModel
    {
        public event SelectedResultHandler g_SelectedResultHandler;

        private TrustDeviceDialogPage g_TrustDevicePage;
        private List<TrustDeviceItem> g_TrustDeviceItems;
        private int g_DialogType;
        private string g_TrustDeviceMessage;
        private bool g_IsEnableButton;
        private Brush g_DialogPanelBackground;
        private double g_DialogPanelWidth;
        private double g_DialogPanelHeight;
        private double g_ListViewHeight;
        private double g_ButtonWidth;
        private double g_ButtonHeight;
        private double g_DialogFontSize = 12;
        private double g_CheckBoxSize;

        protected override void DoSpecificLoadSourceInitialzed(object sender)
        {
            g_TrustDevicePage = sender as TrustDeviceDialogPage;
            if (g_TrustDevicePage != null)
            {
                g_TrustDevicePage.Loaded += TrustDevicePage_Loaded;
            }
        }

        public void SetBackgroundFromParentWindow(Window window)
        {
            if (g_TrustDevicePage != null)
            {
                SetBlurredBackground(window, g_TrustDevicePage.BlurredImage);
            }
        }

        private void TrustDevicePage_Loaded(object sender, RoutedEventArgs e)
        {
            if (BaseTrustDeviceDialogPage.DialogImageBrush != null && g_DialogType >= 0 && g_DialogType < BaseTrustDeviceDialogPage.DialogImageBrush.Length)
            {
                DialogPanelBackground = BaseTrustDeviceDialogPage.DialogImageBrush[g_DialogType];
            }

            g_TrustDevicePage.YesButton.ButtonClickEvent += YesButton_ButtonClickEvent;
            g_TrustDevicePage.NoButton.ButtonClickEvent += NoButton_ButtonClickEvent;
            g_TrustDevicePage.CloseButton.ButtonClickEvent += CloseButton_ButtonClickEvent;

            if (g_DialogType == 0)
            {
                string MessageFormat = "Do you trust the device {0} ({1})?";
                object Text = g_TrustDevicePage.TryFindResource("TrustDeviceMessage");
                if (Text != null)
                {
                    MessageFormat = Text.ToString();
                }
                TrustDeviceMessage = String.Format(MessageFormat, ValraRenLibrary.ROGRegistry.ROGRegSetting.DeviceName, ValraRenLibrary.ROGRegistry.ROGRegSetting.MacAddress);
                IsEnableButton = true;
            }
            else
            {
                // the file is decrypted in the background
                BackgroundWorker LoadWorker = new BackgroundWorker();
                LoadWorker.DoWork += LoadWorker_DoWork;
                LoadWorker.RunWorkerCompleted += LoadWorker_RunWorkerCompleted;
                LoadWorker.RunWorkerAsync();
            }

            ComputerControlRate(g_TrustDevicePage.Width, g_TrustDevicePage.Height);
        }

        private void LoadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<TrustDevice> Devices = new List<TrustDevice>();
            TrustDeviceConfigure TrustDeviceSetting = new TrustDeviceConfigure(XmlHelper.DEFAULT_XML_BASE_PATH, false);
            for (int i = 0; i < TrustDeviceSetting.Count; i++)
            {
                TrustDeviceSetting.SelectedElementIndex = i;
                TrustDevice Device = new TrustDevice();
                Device.DeviceName = TrustDeviceSetting.DeviceName;
                Device.DeviceMacAddress = TrustDeviceSetting.MacAddress;
                Devices.Add(Device);
            }
            e.Result = Devices;
        }

        private void LoadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            List<TrustDeviceItem> Items = new List<TrustDeviceItem>();
            if (e.Error == null)
            {
                foreach (TrustDevice Device in (List<TrustDevice>)e.Result)
                {
                    Items.Add(new TrustDeviceItem(Device, Items));
                }
            }
            TrustDeviceItems = Items;
            IsEnableButton = false;
        }

        /// <summary>
        /// Accept the phone, or keep the phones that are not checked
        /// </summary>
        private void YesButton_ButtonClickEvent()
        {
            if (!IsEnableButton)
                return;
            if (g_DialogType == 0)
            {
                CloseWithResult(true);
                return;
            }

            TrustDeviceConfigure TrustDeviceSetting = new TrustDeviceConfigure(XmlHelper.DEFAULT_XML_BASE_PATH, true);
            TrustDeviceSetting.ClearAllData();
            foreach (TrustDeviceItem Item in g_TrustDeviceItems.Where(Item => !Item.IsChecked))
            {
                TrustDeviceSetting.AddElement("_" + Guid.NewGuid().ToString(), true);
                TrustDeviceSetting.DeviceName = Item.DeviceName;
                TrustDeviceSetting.MacAddress = Item.MacAddress;
            }
            TrustDeviceSetting.SaveConfigureFileWithEncrypt();

            CloseWithResult(true);
        }

        private void NoButton_ButtonClickEvent()
        {
            CloseWithResult(false);
        }

        private void CloseButton_ButtonClickEvent(object Tag)
        {
            CloseWithResult(false);
        }

        private void CloseWithResult(bool IsYes)
        {
            if (g_SelectedResultHandler != null)
            {
                g_SelectedResultHandler(g_DialogType, IsYes);
            }
            g_TrustDevicePage.Close();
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
        /// <summary>
        /// 0 a phone asks to connect, 1 the trust list (also the BaseTrustDeviceDialogPage.DialogImageBrush index)
        /// </summary>
        public int DialogType
        {
            get { return g_DialogType; }
            set
            {
                g_DialogType = value;
                NotifyPropertyChanged("DialogType");
                NotifyPropertyChanged("DialogType0Visibility");
                NotifyPropertyChanged("DialogType1Visibility");
            }
        }
        public string TrustDeviceMessage
        {
            get { return g_TrustDeviceMessage; }
            set { g_TrustDeviceMessage = value; NotifyPropertyChanged("TrustDeviceMessage"); }
        }
        public Visibility DialogType0Visibility
        {
            get { return (g_DialogType == 0) ? Visibility.Visible : Visibility.Collapsed; }
        }
        public Visibility DialogType1Visibility
        {
            get { return (g_DialogType == 0) ? Visibility.Collapsed : Visibility.Visible; }
        }
        public bool IsEnableButton
        {
            get { return g_IsEnableButton; }
            set { g_IsEnableButton = value; NotifyPropertyChanged("IsEnableButton"); }
        }
        public List<TrustDeviceItem> TrustDeviceItems
        {
            get { return g_TrustDeviceItems; }
            set { g_TrustDeviceItems = value; NotifyPropertyChanged("TrustDeviceItems"); }
        }
        public Brush DialogPanelBackground
        {
            get { return g_DialogPanelBackground; }
            set { g_DialogPanelBackground = value; NotifyPropertyChanged("DialogPanelBackground"); }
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
