/*
 * Drives a profile dropdown. Control_Loaded receives the control as its sender, subscribes to the
 * control's mouse-leave, focusable and size events, and builds a ROGListBoxControl over the item
 * list and a ROGListImageControl over the image. Each size change rescales the font, widths and
 * margins against a design size of 267 by 306, and every setter raises NotifyPropertyChanged for
 * binding. When the list reports a selection, ProfileChangeEvent stores the profile name and ID,
 * raises the selection event, and raises the user-change handler unless IsInitialValue was set.
 * SetType should be set before load, because Control_Loaded reads it to choose the image and to
 * build the image control.
 */
using OblaNix.CommonHelper;
using OblaNix.Unit.Model;
using OblaNix.Unit.View;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xaml;


namespace OblaNix.Unit.ViewModel
{
    public class ELVAVELDropDownList2_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        /// <summary>
        /// Set from the sender in Control_Loaded. It stays null if the sender is some other type.
        /// </summary>
        private ELVAVELDropDownList2 OblaNix;
        /// <summary>
        /// Created in Control_Loaded. Until then, SelectedIndex returns -1, and AddProfile,
        /// ClearProfile and the SelectedIndex setter do nothing.
        /// </summary>
        private ROGListBoxControl ROGList;
        private ROGListImageControl ROGImage;

        public Action<double> g_ListControlStatusChange;
        /// <summary>
        /// Used as the index into BaseDropDownList.OnNormalBitmapImage, and passed to the image
        /// control at load and to the list on each AddProfile.
        /// </summary>
        private int g_Type;
        private double g_TextFontSize;

        /// <summary>
        /// The current size divided by the design size of 267 by 306. Both rates are recomputed on
        /// every valid size change.
        /// </summary>
        private double g_ScaleRateForHeight;
        private double g_ScaleRateForWidth;
        /// <summary>
        /// Thickness is a value type, so ComputerControlRate edits these fields and then assigns
        /// them back through their properties to raise the change notification.
        /// </summary>
        private Thickness g_DropDownListText;
        private Thickness g_DropDownListItem;
        private double g_DropDownTextWidth;
        private double g_DropDownTextHight;

        /// <summary>
        /// When this is true, the next ProfileChangeEvent skips g_UserChangeDataHandler, and that
        /// call then resets the flag to false.
        /// </summary>
        private bool g_IsInitialValue;
        private System.Windows.Media.ImageSource g_DropDownMenuImage;
        private string g_DropDownMenuText;
        private string g_SelectedProfileID;
        /// <summary>
        /// Raised with the list's SelectedIndex each time the list reports a profile change.
        /// </summary>
        public event SelectedChangeHandler g_SelectedChangHandler;

        public ELVAVELDropDownList2_ViewModel()
        {
            // The font size used until the first valid size change replaces it with 18 times the
            // width rate.
            g_TextFontSize = 12;
            g_SelectedChangHandler = null;
        }

        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            OblaNix = sender as ELVAVELDropDownList2;

            // The image is chosen by the SetType value at the time of loading. Changing SetType
            // afterwards does not change this image.
            DropDownMenuImage = BaseDropDownList.OnNormalBitmapImage[g_Type];
            // Both margins start at zero. ComputerControlRate later sets only Bottom on the first
            // and Top on the second.
            g_DropDownListText = new Thickness();
            g_DropDownListItem = new Thickness();

            if (OblaNix != null)
            {
                OblaNix.MouseLeave += new MouseEventHandler(Control_MouseLeave);
                OblaNix.FocusableChanged += new DependencyPropertyChangedEventHandler(Control_FocusableChanged);
                OblaNix.SizeChanged += new SizeChangedEventHandler(Control_SizeChanged);
                // ProfileChangeEvent is handed over as the callback through which the list reports
                // a selected name and ID.
                ROGList = new ROGListBoxControl(OblaNix.DropDownListItem, ProfileChangeEvent);
                // ActionEvent is handed over as a callback. It animates the list box.
                ROGImage = new ROGListImageControl(OblaNix.DropDownListImage, ActionEvent, g_Type);
            }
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
        /// For example, a size of 534 by 612 gives rates of 2 and 2. That yields a font of 36, a
        /// text width of 540, a menu height of 102, a text bottom margin of 20 and an item top
        /// margin of -12, and the list is resized to 534 by 102.
        /// </summary>
        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            double DropDownMenuHeight = 51;

            const double ProposedWidth = 267;
            const double ProposedHeight = 306;

            // NaN or zero sizes are skipped, so the rates never become NaN or zero, and the
            // previous layout values stay in place.
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight) || NewWidth == 0 || NewHeight == 0)
            {
                return;
            }

            g_ScaleRateForWidth = NewWidth / ProposedWidth;
            g_ScaleRateForHeight = NewHeight / ProposedHeight;

            TextFontSize = 18 * g_ScaleRateForWidth;
            // The design text width of 270 is larger than the design control width of 267, so the
            // text area stays about 1% wider than the control.
            DropDownTextWidth = 270 * g_ScaleRateForWidth;
            DropDownMenuHeight = DropDownMenuHeight * g_ScaleRateForHeight;
            // The text height follows the height rate, while the font size follows the width rate.
            DropDownTextHeight = DropDownMenuHeight;

            g_DropDownListText.Bottom = 10 * g_ScaleRateForHeight;
            DropDownListText = g_DropDownListText;

            // The negative top margin pulls the item list up by 6 design units, scaled by the
            // height rate.
            g_DropDownListItem.Top = -6 * g_ScaleRateForHeight;
            DropDownListItem = g_DropDownListItem;

            if (ROGList != null)
            {
                // The list takes the full new width and the scaled menu height.
                ROGList.Resize(NewWidth, DropDownMenuHeight);
            }
        }

        public Thickness DropDownListText
        {
            get
            {
                return g_DropDownListText;
            }
            set
            {
                g_DropDownListText = value;
                NotifyPropertyChanged("DropDownListText");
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
        /// The steps run in a fixed order: the text and ID are updated first, then the selection
        /// handler gets the list's index, then the user-change handler runs only when
        /// IsInitialValue is false. The flag is cleared on every call.
        /// </summary>
        private void ProfileChangeEvent(string PorfileName, string ProfileID)
        {
            DropDownMenuText = PorfileName;
            g_SelectedProfileID = ProfileID;

            if (g_SelectedChangHandler != null)
            {
                g_SelectedChangHandler(ROGList.SelectedIndex);
            }
            if (g_UserChangeDataHandler != null && !g_IsInitialValue)
            {
                g_UserChangeDataHandler();
            }
            g_IsInitialValue = false;
        }
        /// <summary>
        /// Setting this to true before a selection made in code keeps that one selection from being
        /// reported through g_UserChangeDataHandler.
        /// </summary>
        public bool IsInitialValue
        {
            get
            {
                return g_IsInitialValue;
            }
            set
            {
                g_IsInitialValue = value;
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
        /// The setter only stores the ID. It raises no notification and does not change the list's
        /// selection.
        /// </summary>
        public string SelectedProfileID
        {
            get
            {
                return g_SelectedProfileID;
            }
            set
            {
                g_SelectedProfileID = value;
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

        /// <summary>
        /// Passes the type that is current at the time of the call on to the list. Calls made
        /// before load are ignored.
        /// </summary>
        public void AddProfile(string ProfileName, string ProfileID)
        {
            if (ROGList != null)
            {
                ROGList.AddProfile(ProfileName, ProfileID, g_Type);
            }
        }
        public void ClearProfile()
        {
            if (ROGList != null)
            {
                ROGList.ClearProfileLis();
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
        /// <summary>
        /// Control_Loaded reads this once for the image and the image control, and AddProfile reads
        /// it on every call.
        /// </summary>
        public int SetType
        {
            get
            {
                return g_Type;
            }
            set
            {
                g_Type = value;
                NotifyPropertyChanged("SetType");
            }
        }
    }
}
