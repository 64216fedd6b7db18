/*
 * Drives a panel where the user picks Wi-Fi Direct or Bluetooth as two mutually exclusive choices.
 * The constructor seeds both check flags from ROGRegSetting.UseConnectMode. ExecuteMouseEvent
 * keeps the pair exclusive as radio buttons or description labels are clicked. A button click
 * writes the choice back to that setting and reports to the view's OblaNixNotifyCallback, so
 * Control_Loaded, which stores the view in g_Content, has to run before that path.
 * ELVAVELComponent_ChangeSize scales fixed design sizes by the ELVAVELBase width and height scales
 * and pushes them to bindable properties that raise change notifications.
 */
using System;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using ValraRen.TallaVan.View;
using WelnoDex.Common;
using ValraRenLibrary.ROGRegistry;
using OblaNix.CommonHelper;


namespace ValraRen.TallaVan.ViewModel
{
    /// <summary>
    /// Layout values live in fields and are exposed through properties that call
    /// NotifyPropertyChanged, so the view refreshes whenever a value is assigned through its
    /// property.
    /// </summary>
    public class AndroidConnectContent_ViewModel : BaseOblaNix_ViewModel
    {
        //Screen Control
        static double DEFAULT_SCREEN_WIDTH = 703;   //for part-screen
        static double DEFAULT_SCREEN_HEIGHT = 419;  //for part-screen
        /// <summary>
        /// The hosting view, taken from the sender in Control_Loaded; it stays null until the
        /// control has loaded.
        /// </summary>
        private AndroidConnectContent g_Content;

        double g_ListItemFontSize = 18;
        double g_DescribeFontSize = 20;
        double g_HeadTitleWidth = 200;
        double g_HeadFontSize = 20;
        double g_ButtonWidth = 110;

        Thickness g_WifiDirectDescribeMargin = new Thickness();
        Thickness g_BluetoothDescribeMargin = new Thickness();

        Thickness g_DescribeMargin = new Thickness();
        /// <summary>
        /// The constructor sets exactly one of these two flags, and ExecuteMouseEvent clears the
        /// other whenever one is chosen.
        /// </summary>
        bool g_WiFiDirectIsChecked = false;
        bool g_BluetoothIsChecked = false;
        Thickness g_WiFiDirectMargin = new Thickness();
        Thickness g_BluetoothMargin = new Thickness();

        IEnumerable g_FileList;
        Thickness g_DescribeMessageMargin = new Thickness();
        double g_ListViewWidth = 0;
        double g_ListViewHeight = 0;
        Thickness g_ListViewMargin = new Thickness();


        double g_CheckBoxPanelWidth = 0;
        double g_CheckBoxPanelHeight = 0;

        Thickness g_ButtonMargin = new Thickness();
        /// <summary>
        /// A UseConnectMode of 1 selects Bluetooth; 0 or any other value falls through to Wi-Fi
        /// Direct, so exactly one flag starts true.
        /// </summary>
        public AndroidConnectContent_ViewModel()
        {
            //Retrieve Connect Mode Status
            if (ROGRegSetting.UseConnectMode == 1)   //Bluetooth
            {
                g_BluetoothIsChecked = true;
            }
            else                                   //WiFiDirect
            {
                g_WiFiDirectIsChecked = true;
            }

        }
        /// <summary>
        /// Caches the sender as the view before the base load logic runs, then subscribes to
        /// Unloaded so the base unload logic runs when the view leaves the tree.
        /// </summary>
        public override void Control_Loaded(Object sender, RoutedEventArgs e)
        {
            g_Content = sender as AndroidConnectContent;
            base.Control_Loaded(sender, e);

            g_Content.Unloaded += new RoutedEventHandler(Content_Unloaded);

        }
        private void Content_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching first keeps a later reload, which subscribes again in Control_Loaded, from
            // stacking a second handler on the same view.
            g_Content.Unloaded -= Content_Unloaded;
            base.Control_Unloaded(sender, e);
        }
        /// <summary>
        /// Recomputes sizes and offsets from design values: widths, font size and left offsets use
        /// WidthScale, height and top offsets use HeightScale.
        /// </summary>
        public override void ELVAVELComponent_ChangeSize()
        {
            //for part-screen use
            UserControlWidth = DEFAULT_SCREEN_WIDTH * ELVAVELBase.WidthScale;
            UserControlHeight = DEFAULT_SCREEN_HEIGHT * ELVAVELBase.HeightScale;

            //FontSize
            ButtonWidth = 410 * ELVAVELBase.WidthScale;

            DescribeFontSize = 24 * ELVAVELBase.WidthScale;

            // Thickness is a value type, so editing the field's members raises no notification;
            // the struct is then assigned back through the property to publish it. With
            // HeightScale 1.2 the top becomes 50 * 1.2 = 60.
            g_DescribeMessageMargin.Top = 50 * ELVAVELBase.HeightScale;
            // One chained assignment gives the message and both option rows the same left edge, 25
            // scaled by width.
            g_DescribeMessageMargin.Left = g_WiFiDirectMargin.Left = g_BluetoothMargin.Left = 25 * ELVAVELBase.WidthScale;
            DescribeMessageMargin = g_DescribeMessageMargin;

            // The option rows sit at scaled top offsets 160 and 290, which become 128 and 232 at a
            // height scale of 0.8.
            g_WiFiDirectMargin.Top = 160 * ELVAVELBase.HeightScale;
            WiFiDirectMargin = g_WiFiDirectMargin;
            g_BluetoothMargin.Top = 290 * ELVAVELBase.HeightScale;
            BluetoothMargin = g_BluetoothMargin;

            // Both description labels share one left offset of 145 scaled by width.
            g_BluetoothDescribeMargin.Left = g_WifiDirectDescribeMargin.Left = 145 * ELVAVELBase.WidthScale;
            g_BluetoothDescribeMargin.Top = 180 * ELVAVELBase.HeightScale;

            // Top is reset to 0 on every call, so only the scaled left offset applies.
            g_DescribeMargin.Left = 120 * ELVAVELBase.WidthScale;
            g_DescribeMargin.Top = 0;
            DescribeMargin = g_DescribeMargin;
        }

        /// <summary>
        /// Dispatches on the runtime type name of the first argument, so a click from any other
        /// element type falls through with no effect.
        /// </summary>
        public override void ExecuteMouseEvent(object[] e)
        {

            System.Type type = e[0].GetType();
            if (type.Name == "ELVAVELRadioButton")
            {
                ELVAVELRadioButton btn = e[0] as ELVAVELRadioButton;
                // Only a check, not an uncheck, clears the opposite option, which keeps the two
                // flags mutually exclusive.
                if (btn.IsChecked)
                {
                    if (btn.Name == "WiFiDirect")
                    {
                        BluetoothIsChecked = false;
                    }
                    else if (btn.Name == "Bluetooth")
                    {
                        WiFiDirectIsChecked = false;
                    }
                }
            }
            else if (type.Name == "ELVAVELButton")
            {
                //Save mode selected
                if (g_BluetoothIsChecked)
                {
                    ROGRegSetting.UseConnectMode = 1;
                }
                else
                {
                    ROGRegSetting.UseConnectMode = 0;
                }


                // The callback receives the window that hosts the view together with the value 1;
                // if no callback is set, the choice is still saved but nothing is notified.
                if (null != g_Content.OblaNixNotifyCallback)
                {
                    g_Content.OblaNixNotifyCallback(System.Windows.Window.GetWindow(g_Content),1);
                }

            }
            else if (type.Name == "Label")
            {
                System.Windows.Controls.Label label = e[0] as System.Windows.Controls.Label;
                // Clicking either description text selects its option outright by setting both
                // flags, and the radio buttons follow through their bindings.
                if (label.Name == "WiFiDirectDescribe")
                {
                    WiFiDirectIsChecked = true;
                    BluetoothIsChecked = false;
                }
                else if (label.Name == "BluetoothDescribe")
                {
                    WiFiDirectIsChecked = false;
                    BluetoothIsChecked = true;
                }
            }
        }
           

        /// <summary>
        /// Each property below follows one pattern: the setter stores the value and raises
        /// NotifyPropertyChanged with the property's own name, which must match the binding path in
        /// the view.
        /// </summary>
        public Thickness DescribeMargin
        {
            get { return g_DescribeMargin; }
            set
            {
                g_DescribeMargin = value;
                NotifyPropertyChanged("DescribeMargin");
            }
        }
        public Thickness WifiDirectDescribeMargin
        {
            get { return g_WifiDirectDescribeMargin; }
            set
            {
                g_WifiDirectDescribeMargin = value;
                NotifyPropertyChanged("WifiDirectDescribeMargin");
            }
        }
        public Thickness BluetoothDescribeMargin
        {
            get { return g_BluetoothDescribeMargin; }
            set
            {
                g_BluetoothDescribeMargin = value;
                NotifyPropertyChanged("BluetoothDescribeMargin");
            }
        }
        /// <summary>
        /// Setters publish unconditionally, so assigning the current value still raises a
        /// notification.
        /// </summary>
        public bool WiFiDirectIsChecked
        {
            get { return g_WiFiDirectIsChecked; }
            set
            {
                g_WiFiDirectIsChecked = value;
                NotifyPropertyChanged("WiFiDirectIsChecked");
            }
        }
        public bool BluetoothIsChecked
        {
            get { return g_BluetoothIsChecked; }
            set
            {
                g_BluetoothIsChecked = value;
                NotifyPropertyChanged("BluetoothIsChecked");
            }
        }

        public Thickness WiFiDirectMargin
        {
            get { return g_WiFiDirectMargin; }
            set
            {
                g_WiFiDirectMargin = value;
                NotifyPropertyChanged("WiFiDirectMargin");
            }
        }
        public Thickness BluetoothMargin
        {
            get { return g_BluetoothMargin; }
            set
            {
                g_BluetoothMargin = value;
                NotifyPropertyChanged("BluetoothMargin");
            }
        }
        public double ListItemFontSize
        {
            get { return g_ListItemFontSize; }
            set
            {
                g_ListItemFontSize = value;
                NotifyPropertyChanged("ListItemFontSize");
            }
        }

        public IEnumerable FileList
        {
            get { return g_FileList; }
            set
            {
                g_FileList = value;
                NotifyPropertyChanged("FileList");
            }
        }
        public Thickness DescribeMessageMargin
        {
            get { return g_DescribeMessageMargin; }
            set
            {
                g_DescribeMessageMargin = value;
                NotifyPropertyChanged("DescribeMessageMargin");
            }
        }
        public double DescribeFontSize
        {
            get { return g_DescribeFontSize; }
            set
            {
                g_DescribeFontSize = value;
                NotifyPropertyChanged("DescribeFontSize");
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
        public Thickness ListViewMargin
        {
            get { return g_ListViewMargin; }
            set
            {
                g_ListViewMargin = value;
                NotifyPropertyChanged("ListViewMargin");
            }
        }
        public double CheckBoxPanelWidth
        {
            get { return g_CheckBoxPanelWidth; }
            set
            {
                g_CheckBoxPanelWidth = value;
                NotifyPropertyChanged("CheckBoxPanelWidth");
            }
        }
        public double CheckBoxPanelHeight
        {
            get { return g_CheckBoxPanelHeight; }
            set
            {
                g_CheckBoxPanelHeight = value;
                NotifyPropertyChanged("CheckBoxPanelHeight");
            }
        }

        public double HeadTitleWidth
        {
            get { return g_HeadTitleWidth; }
            set
            {
                g_HeadTitleWidth = value;
                NotifyPropertyChanged("HeadTitleWidth");
            }
        }
        public double HeadFontSize
        {
            get { return g_HeadFontSize; }
            set
            {
                g_HeadFontSize = value;
                NotifyPropertyChanged("HeadFontSize");
            }
        }
        public Thickness ButtonMargin
        {
            get { return g_ButtonMargin; }
            set
            {
                g_ButtonMargin = value;
                NotifyPropertyChanged("ButtonMargin");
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
    }

}
