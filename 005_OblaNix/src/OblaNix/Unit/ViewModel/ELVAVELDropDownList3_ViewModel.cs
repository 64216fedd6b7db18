/*
 * Drives a dropdown of decimal values. Control_Loaded keeps the first control it receives as
 * sender, subscribes to its mouse-leave, focusable and size events, and builds an
 * ELVAVELListBoxControl3 and a ROGListImageControl over that control's parts. Size changes rescale
 * the font, text height and margins against a design size of 194 by 240 and push them out through
 * NotifyPropertyChanged. When the list reports a selection, DispalyChange shows the value's text
 * and raises g_DataChangeHandler with g_EventID and the index. AddData, GetItem, FindItem and
 * SelectedIndex all go through the list, and they return null, -1 or nothing before it exists.
 */
using OblaNix.CommonHelper;
using OblaNix.Unit.Model;
using OblaNix.Unit.View;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace OblaNix.Unit.ViewModel
{
    public class ELVAVELDropDownList3_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        /// <summary>
        /// Assigned only while it is still null, so later Control_Loaded calls keep the first
        /// control.
        /// </summary>
        private ELVAVELDropDownList3 OblaNix;
        /// <summary>
        /// Rebuilt on each Control_Loaded call, with DispalyChange as its selection callback.
        /// </summary>
        private ELVAVELListBoxControl3 ROGList;
        private ROGListImageControl ROGImage;
        /// <summary>
        /// Passed unchanged as the first argument of g_DataChangeHandler, so handlers can tell
        /// which instance raised it.
        /// </summary>
        public int g_EventID;

        /// <summary>
        /// The current size divided by the design size of 194 by 240.
        /// </summary>
        private double g_ScaleRateForHeight;
        private double g_ScaleRateForWidth;

        /// <summary>
        /// The font size used until the first valid size change sets it to 20 times the width rate.
        /// </summary>
        private double g_TextFontSize = 12;
        private Thickness g_DropDownTextLableMargin;
        private double g_ItemWidth;
        private double g_ItemHeight;
        /// <summary>
        /// Thickness is a value type, so ComputerControlRate edits the field and then assigns it
        /// back through the property to raise the notification.
        /// </summary>
        private Thickness g_DropDownListItem;
        private double g_DropDownTextWidth;
        private double g_DropDownTextHight;
        private System.Windows.Media.ImageSource g_DropDownMenuImage;
        private string g_DropDownMenuText;

        public event DataChangeHandler g_DataChangeHandler;

        public ELVAVELDropDownList3_ViewModel()
        {
            g_DataChangeHandler = null;
        }

        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            if (OblaNix == null)
            {
                OblaNix = sender as ELVAVELDropDownList3;
            }
            // The image index is fixed at 0, and index 0 is also what is passed to the image
            // control.
            DropDownMenuImage = BaseDropDownList.OnNormalBitmapImage[0];
            OblaNix.MouseLeave += new MouseEventHandler(Control_MouseLeave);
            OblaNix.FocusableChanged += new DependencyPropertyChangedEventHandler(Control_FocusableChanged);
            OblaNix.SizeChanged += new SizeChangedEventHandler(Control_SizeChanged);
            ROGList = new ELVAVELListBoxControl3(OblaNix.DropDownListItem, DispalyChange);
            ROGImage = new ROGListImageControl(OblaNix.DropDownListImage, ActionEvent, 0);
        }

        /// <summary>
        /// The decimal value is handed to the list as a new item. The call is ignored before load.
        /// </summary>
        public void AddData(decimal ProposedValue)
        {
            if (ROGList != null)
            {
                ROGList.AddItems(ProposedValue);
            }
        }
        
        //Item index start from 1
        public object GetItem(int ItemIndex)
        {
            // An index of 0 or below returns null without asking the list.
            if (ROGList != null && ItemIndex > 0)
            {
                return ROGList.GetItem(ItemIndex);
            }
            return null;
        }

        /// <summary>
        /// Returns -1 before load. Otherwise it returns whatever the list reports for the value.
        /// </summary>
        public int FindItem(decimal FindValue)
        {
            if (ROGList != null)
            {
                return ROGList.FindItem(FindValue);
            }
            return -1;
        }

        private void Control_MouseLeave(object sender, MouseEventArgs e)
        {
            ROGList.CloseDropList();
        }
        private void Control_FocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ROGList.CloseDropListWhenLoseFocused();
        }
        private void Control_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }
        /// <summary>
        /// For example, a size of 388 by 480 gives rates of 2 and 2. That yields a menu height of
        /// 80.28, a font of 40, a text width of 388, an item top margin of -12 and a label bottom
        /// margin of 12, and the list is resized to 388 by 80.28.
        /// </summary>
        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            // NaN or zero sizes leave all previous layout values unchanged and avoid zero or NaN
            // rates.
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight) || NewWidth == 0 || NewHeight == 0)
            {
                return;
            }
            double DropDownMenuHeight = 40.14;

            const double ProposedWidth = 194;
            const double ProposedHeight = 240;
            
            g_ScaleRateForWidth = NewWidth / ProposedWidth;

            g_ScaleRateForHeight = NewHeight / ProposedHeight;

            DropDownMenuHeight = DropDownMenuHeight * g_ScaleRateForHeight;

            TextFontSize = 20 * g_ScaleRateForWidth;
            // The text width is the control's own width, with no scaling applied.
            DropDownTextWidth = NewWidth;


            DropDownTextHeight = DropDownMenuHeight;

            g_DropDownListItem.Top = -6 * g_ScaleRateForHeight;
            DropDownListItem = g_DropDownListItem;

            // Only Bottom is set, which puts a 6-unit design gap under the label, scaled by the
            // height rate.
            g_DropDownTextLableMargin.Bottom = 6 * g_ScaleRateForHeight;
            DropDownTextLableMargin = g_DropDownTextLableMargin;

            if (ROGList != null)
            {
                ROGList.Resize(NewWidth, DropDownMenuHeight);
            }
        }

        public Thickness DropDownTextLableMargin
        {
            get
            {
                return g_DropDownTextLableMargin;
            }
            set
            {
                g_DropDownTextLableMargin = value;
                NotifyPropertyChanged("DropDownTextLableMargin");
            }
        }
        public double ItemWidth
        {
            get
            {
                return g_ItemWidth;
            }
            set
            {
                g_ItemWidth = value;
                NotifyPropertyChanged("ItemWidth");
            }
        }
        public double ItemHeight
        {
            get
            {
                return g_ItemHeight;
            }
            set
            {
                g_ItemHeight = value;
                NotifyPropertyChanged("ItemHeight");
            }
        }
        public Thickness DropDownListItem
        {
            get
            {
                return g_DropDownListItem;
            }
            set
            {
                g_DropDownListItem = value;
                NotifyPropertyChanged("DropDownListItem");
            }
        }

        public double DropDownTextWidth
        {
            get
            {
                return g_DropDownTextWidth;
            }
            set
            {
                g_DropDownTextWidth = value;
                NotifyPropertyChanged("DropDownTextWidth");
            }
        }
        public double DropDownTextHeight
        {
            get
            {
                return g_DropDownTextHight;
            }
            set
            {
                g_DropDownTextHight = value;
                NotifyPropertyChanged("DropDownTextHeight");
            }
        }

        private void ActionEvent()
        {
            ROGList.AnimiationListBox();
        }
        /// <summary>
        /// Null data is ignored, so the text stays as it was and no event is raised. Otherwise the
        /// text becomes the data's ToString, and the event carries g_EventID and the list's index.
        /// </summary>
        private void DispalyChange(int SelectedIndex, Object SelectedData)
        {
            if (SelectedData != null)
            {
                DropDownMenuText = SelectedData.ToString();
                if (g_DataChangeHandler != null)
                {
                    g_DataChangeHandler(g_EventID, SelectedIndex);
                }
            }
        }
        public ImageSource DropDownMenuImage
        {
            get { return g_DropDownMenuImage; }
            set
            {
                g_DropDownMenuImage = value;
                NotifyPropertyChanged("DropDownMenuImage");
            }
        }
        public string DropDownMenuText
        {
            get { return g_DropDownMenuText; }
            set
            {
                g_DropDownMenuText = value;
                NotifyPropertyChanged("DropDownMenuText");
            }
        }

        /// <summary>
        /// Returns -1 before load, and writes are ignored until the list exists.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (ROGList != null)
                {
                    return ROGList.SelectedIndex;
                }
                return -1;
            }
            set
            {
                if (ROGList != null)
                {
                    ROGList.SelectedIndex = value;
                }
            }
        }
        public double TextFontSize
        {
            get
            {
                return g_TextFontSize;
            }
            set
            {
                g_TextFontSize = value;
                NotifyPropertyChanged("TextFontSize");
            }
        }
    }
}
