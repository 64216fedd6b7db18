/*
 * Drives a drop-down list control. On load it keeps the ROGDropDownList and shows the normal menu
 * image for the type index. It also builds a ROGListBoxControl over the control's item area and a
 * ROGListImageControl over its image area. The image helper calls back ActionEvent to animate the
 * list, and the list calls ProfileChangeEvent when a profile is picked. That updates the menu text
 * and ID and raises g_SelectedChangHandler with the list's index. Leaving the control or a
 * focusable change closes the list, and size changes rescale the font, text size and item margin
 * and resize the list. AddProfile, ClearProfile and SelectedIndex reach the list only after load.
 */
namespace OblaNix.Unit.ViewModel
{
    using OblaNix.CommonHelper;
    using OblaNix.Unit.Model;
    using OblaNix.Unit.View;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// DropDownList View Model
    /// </summary>
    public class ROGDropDownList_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        /// <summary>
        /// ROG Control
        /// </summary>
        private ROGDropDownList OblaNix;

        /// <summary>
        /// ROG ListBox Control
        /// </summary>
        private ROGListBoxControl ROGList;

        /// <summary>
        /// Wraps the control's image part; it is built with the type index and ActionEvent as its
        /// callback.
        /// </summary>
        private ROGListImageControl ROGImage;

        /// <summary>
        /// Type Of Control
        /// </summary>
        private int g_Type;

        /// <summary>
        /// Font size until the first usable resize; after that it is 20 times the width scale.
        /// </summary>
        private double g_TextFontSize = 12;

        private double g_ScaleRateForHeight;
        private double g_ScaleRateForWidth;

        private Thickness g_DropDownListText;

        private Thickness g_DropDownListItem;

        /// <summary>
        /// Gets or sets Gets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        private double g_DropDownTextWidth;

        private double g_DropDownTextHight;

        /// <summary>
        /// Gets or sets Profile DropDownList NormalBitmapImage
        /// </summary>
        private ImageSource g_DropDownMenuImage;

        /// <summary>
        /// Gets or sets Profile DropDownList TextBlock Text
        /// </summary>
        private string g_DropDownMenuText;

        /// <summary>
        /// Profile ID of the last pick from the list, or whatever was assigned through
        /// SelectedProfileID.
        /// </summary>
        private string g_SelectedProfileID;

        /// <summary>
        /// Raised with the list's SelectedIndex after each profile pick; subscribers see the menu
        /// text and ID already updated.
        /// </summary>
        public event SelectedChangeHandler g_SelectedChangHandler = null;

        

        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            this.OblaNix = sender as ROGDropDownList;
            DropDownMenuImage = BaseDropDownList.OnNormalBitmapImage[this.g_Type];
            // Both margins are reset to zero here without notifying; the item margin is notified
            // on the next usable resize.
            this.g_DropDownListText = new Thickness();

            this.g_DropDownListItem = new Thickness();
            if (null != this.OblaNix)
            {
                this.OblaNix.MouseLeave += new MouseEventHandler(this.Control_MouseLeave);
                this.OblaNix.FocusableChanged += new DependencyPropertyChangedEventHandler(Control_FocusableChanged);
                this.OblaNix.SizeChanged += new SizeChangedEventHandler(Control_SizeChanged);

                // The helpers are created only when the cast succeeds, so before load, or for
                // another sender type, the list calls below fall through to their null cases.
                this.ROGList = new ROGListBoxControl(this.OblaNix.DropDownListItem, ProfileChangeEvent);
                // The type index is passed at this point, so later SetType changes do not reach
                // the image helper.
                this.ROGImage = new ROGListImageControl(this.OblaNix.DropDownListImage, ActionEvent, this.g_Type);
                
            }
        }

        private void Control_MouseLeave(object sender, MouseEventArgs e)
        {
            if (null != this.ROGList)
            {
                // The pointer leaving the whole control closes an open list.
                this.ROGList.CloseDropList();
            }
        }

        private void Control_FocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {           
                this.ROGList.CloseDropListWhenLoseFocused();
        }

        private void Control_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            // NaN or zero sizes return early, leaving every computed value as it was.
            if (double.IsNaN(NewWidth)
                || double.IsNaN(NewHeight)
                || NewWidth == 0
                || NewHeight == 0)
            {
                return;
            }
            
            //Comput the scale rate
            this.g_ScaleRateForWidth = NewWidth / 194;
            // Width is measured against 194 and height against 312, both fixed reference sizes.
            // Example: 388 by 624 gives both scales 2, a text height of 104, font size 40, text
            // width 388 and item top margin -12, and the list is resized to 388 by 104.
            double height = 52;
            double dlwidth = 312;

            this.g_ScaleRateForHeight = NewHeight / dlwidth;

            height = height * this.g_ScaleRateForHeight;

            this.TextFontSize = 20 * this.g_ScaleRateForWidth;
            // 194 times NewWidth / 194 gives back NewWidth, so the text spans the full control
            // width.
            this.DropDownTextWidth = 194 * this.g_ScaleRateForWidth;
            this.DropDownTextHeight = height;

            // Thickness is a struct, so the field is edited and then reassigned through
            // DropDownListItem to raise the notification.
            this.g_DropDownListItem.Top = -6 * this.g_ScaleRateForHeight;
            this.DropDownListItem = this.g_DropDownListItem;
          

            if (null != this.ROGList)
            {
                // The list gets the full width and the scaled row height, not the control's
                // height.
                this.ROGList.Resize(NewWidth, height);
            }
        }

        /// <summary>
        /// Gets or sets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public Thickness DropDownListText
        {
            get
            {
                return this.g_DropDownListText;
            }
            set
            {
                this.g_DropDownListText = value;
                this.NotifyPropertyChanged("DropDownListText");
            }
        }

        /// <summary>
        /// Gets or sets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public Thickness DropDownListItem
        {
            get
            {
                return this.g_DropDownListItem;
            }
            set
            {
                this.g_DropDownListItem = value;
                this.NotifyPropertyChanged("DropDownListItem");
            }
        }

        /// <summary>
        /// Gets or sets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public double DropDownTextWidth
        {
            get
            {
                return this.g_DropDownTextWidth;
            }
            set
            {
                this.g_DropDownTextWidth = value;
                this.NotifyPropertyChanged("DropDownTextWidth");
            }
        }

        /// <summary>
        /// Gets or sets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public double DropDownTextHeight
        {
            get
            {
                return this.g_DropDownTextHight;
            }
            set
            {
                this.g_DropDownTextHight = value;
                this.NotifyPropertyChanged("DropDownTextHeight");
            }
        }

        /// <summary>
        /// Callback from the image helper; it starts the list animation.
        /// </summary>
        private void ActionEvent()
        {
            this.ROGList.AnimiationListBox();
        }

        /**
      *	@name			       ProfileChangeEvent
      *	@param	null		 NULL
      *	@return              NULL
      *	@function            Indicate profile View change
      */
        private void ProfileChangeEvent(string PorfileName, string ProfileID)
        {
            // Called by the list helper when a profile is picked: the text updates its bindings,
            // the ID is stored without notification, and then subscribers get the list's
            // SelectedIndex.
            this.DropDownMenuText = PorfileName;
            this.g_SelectedProfileID = ProfileID;

            if (g_SelectedChangHandler != null)
            {
                g_SelectedChangHandler(this.ROGList.SelectedIndex);
            }

        }

        /// <summary>
        /// Gets or sets Profile DropDownList NormalBitmapImage
        /// </summary>
        public ImageSource DropDownMenuImage
        {
            get
            {
                return this.g_DropDownMenuImage;
            }
            set
            {
                this.g_DropDownMenuImage = value;
                this.NotifyPropertyChanged("DropDownMenuImage");
            }
        }

        /// <summary>
        /// Gets or sets Profile DropDownList TextBlock Text
        /// </summary>
        public string DropDownMenuText
        {
            get
            {
                return this.g_DropDownMenuText;
            }
            set
            {
                this.g_DropDownMenuText = value;
                this.NotifyPropertyChanged("DropDownMenuText");
            }
        }

        public string SelectedProfileID
        {
            get
            {
                return this.g_SelectedProfileID;
            }
            set
            {
                this.g_SelectedProfileID = value;
            }
        }

        public int SelectedIndex
        {
            get
            {
                if (this.ROGList != null)
                {
                    return this.ROGList.SelectedIndex;
                }

                // -1 means there is no list yet, that is, before a successful load.
                return -1;
            }
            set
            {
                // Before load the assignment is dropped.
                if (this.ROGList != null)
                {
                    this.ROGList.SelectedIndex = value;
                }
            }
        }

        public void AddProfile(string ProfileName, string ProfileID)
        {
            if (null != this.ROGList)
            {
                // Each item carries the current type index; nothing is added before load.
                this.ROGList.AddProfile(ProfileName, ProfileID, this.g_Type);
            }
        }

        public void ClearProfile()
        {
            if (null != this.ROGList)
            {
                this.ROGList.ClearProfileLis();
            }
        }

        /// <summary>
        /// Gets or sets Profile DropDownList TextBlock FontSize
        /// </summary>
        public double TextFontSize
        {
            get
            {
                return this.g_TextFontSize;
            }
            set
            {
                this.g_TextFontSize = value;
                this.NotifyPropertyChanged("TextFontSize");
            }

        }

        /// <summary>
        /// Type index for the BaseDropDownList images and both helpers; set it before load, because
        /// load reads it once for the image and the image helper.
        /// </summary>
        public int SetType
        {
            get
            {
                return g_Type;
            }
            set
            {
                this.g_Type = value;
                this.NotifyPropertyChanged("SetType");
            }
        }
    }
}
