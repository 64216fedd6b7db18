/*
 * View model for a screen that picks between Wi-Fi Direct and Bluetooth. It seeds the choice from
 * the ROGRegSetting.UseConnectMode registry setting. It rescales its layout values by the
 * ELVAVELBase width and height factors on resize. It reacts to clicks forwarded through
 * ExecuteMouseEvent. A button click writes the choice back to UseConnectMode and tells the hosting
 * window through the control's OblaNixNotifyCallback. Control_Loaded must run first, since the
 * mouse handler and the unload handler both use the g_Content it stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using WelnoDex.Common;
using ValraRen.TallaVan.View;
using ValraRenLibrary.ROGRegistry;
using SelriNia;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.ViewModel
{
    public class iOSConnectContent_ViewModel : BaseOblaNix_ViewModel
    {
        /// <summary>
        /// These are the design-time size in device-independent units; ELVAVELComponent_ChangeSize
        /// multiplies them by the current scale factors.
        /// </summary>
        static double DEFAULT_SCREEN_WIDTH = 703;
        static double DEFAULT_SCREEN_HEIGHT = 350;
        /// <summary>
        /// This is set in Control_Loaded and stays null until then; the button and unload paths
        /// dereference it.
        /// </summary>
        ValraRen.TallaVan.View.iOSConnectContent g_Content;
        double g_ListItemFontSize = 18;
        double g_DescribeFontSize = 20;
        Thickness g_DescribeMargin;
        Thickness g_WifiDirectDescribeMargin;
        Thickness g_BluetoothDescribeMargin;
        /// <summary>
        /// These two flags back the radio buttons; the constructor sets exactly one of them, and
        /// ExecuteMouseEvent clears the other when one is checked.
        /// </summary>
        bool g_WiFiDirectIsChecked = false;
        bool g_BluetoothIsChecked = false;
        
        Thickness g_WiFiDirectMargin;
        Thickness g_BluetoothMargin;

        IEnumerable g_FileList;
        Thickness g_DescribeMessageMargin;
        double g_ListViewWidth;
        double g_ListViewHeight;
        Thickness g_ListViewMargin;

        double g_CheckBoxPanelWidth;
        double g_CheckBoxPanelHeight;

        double g_HeadTitleWidth = 200;
        double g_HeadFontSize = 20;

        Thickness g_ButtonMargin;
        double g_ButtonWidth = 110;

        public iOSConnectContent_ViewModel()
        {
            // A stored value of 1 selects Bluetooth, and any other value, including 0 or an unset
            // value, falls back to Wi-Fi Direct; this matches the 1/2 encoding written back when
            // the button is clicked.
            if(ROGRegSetting.UseConnectMode == 1)
            {
                g_BluetoothIsChecked = true;
            }
            else
            {
                g_WiFiDirectIsChecked = true;
            }
        }

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // The control is stored before the base handler runs, so it is available to anything
            // the base load logic triggers.
            g_Content = sender as View.iOSConnectContent;
            base.Control_Loaded(sender, e);

            // This is subscribed on every load and removed again in Content_Unloaded, so repeated
            // load/unload cycles don't stack handlers.
            g_Content.Unloaded += Content_Unloaded;
        }

        void Content_Unloaded(object sender, RoutedEventArgs e)
        {
            g_Content.Unloaded -= Content_Unloaded;
            base.Control_Unloaded(sender, e);
        }

        public override void ELVAVELComponent_ChangeSize()
        {
           
                // Each size is a design value times the current scale; for example, with
                // WidthScale 1.2 the width becomes 703 × 1.2 = 843.6.
                UserControlWidth = DEFAULT_SCREEN_WIDTH * ELVAVELBase.WidthScale;
                UserControlHeight = DEFAULT_SCREEN_HEIGHT * ELVAVELBase.HeightScale;

                ButtonWidth =410 * ELVAVELBase.WidthScale;
                DescribeFontSize = 24 * ELVAVELBase.WidthScale;

                g_DescribeMessageMargin.Top = 50 * ELVAVELBase.HeightScale;
                // A chained assignment gives all three left margins the same value; with
                // WidthScale 1.0 each becomes 25.
                g_WiFiDirectMargin.Left = (g_BluetoothMargin.Left = g_DescribeMessageMargin.Left = 25 * ELVAVELBase.WidthScale);
                // Thickness is a struct, so edits go to the private copy and are then assigned
                // back through the property; that reassignment is what raises
                // NotifyPropertyChanged for the binding.
                DescribeMessageMargin = g_DescribeMessageMargin;

                g_WiFiDirectMargin.Top = 160 * ELVAVELBase.HeightScale;
                WiFiDirectMargin = g_WiFiDirectMargin;

                g_DescribeMargin.Left = 120 * ELVAVELBase.WidthScale;
                // The top margin is forced to 0 on every resize, so only the left offset scales.
                g_DescribeMargin.Top = 0;
                DescribeMargin = g_DescribeMargin;
           
        }

        public override void ExecuteMouseEvent(object[] e)
        {
            // e[0] must be non-null, because GetType on null throws.
            Type type = e[0].GetType();

            

            // The sender is matched by its runtime type name as a string, so a subclass with a
            // different class name matches none of these branches.
            if (type.Name == "ELVAVELRadioButton")
            {
                WelnoDex.Common.ELVAVELRadioButton btn = e[0] as WelnoDex.Common.ELVAVELRadioButton;
                // When one radio button becomes checked, the other flag is cleared through its
                // property, so the bindings see the two options as mutually exclusive. Unchecking
                // a button changes nothing here.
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
            else
            if (type.Name == "ELVAVELButton")
            {
                // The choice is persisted before the callback runs, so the window receiving the
                // notification already sees the new mode: 1 for Bluetooth, 2 for Wi-Fi Direct.
                ROGRegSetting.UseConnectMode = g_BluetoothIsChecked ? 1 : 2;

                if (g_Content.OblaNixNotifyCallback != null)
                {
                    // The callback gets the window that hosts the control, found with
                    // Window.GetWindow, and the code 1.
                    g_Content.OblaNixNotifyCallback(Window.GetWindow(g_Content), 1);
                }
            }
            else
            if (type.Name == "Label")
            {
                Label btn = e[0] as Label;
                // The match is on the label's Name, so renaming it in markup stops this branch
                // from firing.
                if (btn.Name == "WiFiDirectDescribe")
                {
                    WiFiDirectIsChecked = true;
                }
                
                
            }
        }

        #region  Property
        /// <summary>
        /// Each property below follows the same pattern: the getter returns the backing field, and
        /// the setter stores the value and raises NotifyPropertyChanged with the property's name,
        /// so bound controls refresh. The setter fires even when the value is unchanged.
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

        /// <summary>
        /// This starts at 110, but the first ELVAVELComponent_ChangeSize call replaces it with 410
        /// times WidthScale; for example, a scale of 1.5 gives 615.
        /// </summary>
        public double ButtonWidth
        {
            get { return g_ButtonWidth; }
            set
            {
                g_ButtonWidth = value;
                NotifyPropertyChanged("ButtonWidth");
            }
        }
        #endregion

       
        
    }//end of class iOSConnectContent_ViewModel:BaseOblaNix_ViewModel
}//end of namespace ValraRen.TallaVan.ViewModel
