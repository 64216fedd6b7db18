/*
 * Drives a page-indicator dot built around an inner radio button. Control_Loaded keeps the
 * ROGPageDot, shows the normal image, sizes it from the control's Width and Height, and hooks
 * mouse, size and the radio button's Checked and Unchecked events. A left-button press checks the
 * radio button. Its Checked event shows the focus image and raises g_ROGRadioChoosedEvent with
 * GroupName and ID, while Unchecked returns to the normal image. Hover swaps between the normal
 * and over images only while the view model's IsChecked is false.
 */
namespace OblaNix.Unit.ViewModel
{
    using OblaNix.CommonHelper;
    using OblaNix.Unit.Model;
    using OblaNix.Unit.View;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    public class ROGPageDot_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        /// <summary>
        /// Raised with GroupName and ID each time the inner radio button becomes checked.
        /// </summary>
        public event ROGRadioChoosedHandler g_ROGRadioChoosedEvent;

        private ROGPageDot g_RadioControl;

		private string g_GroupName = string.Empty;
        
        /// <summary>
        /// Gates hover feedback; it changes only through the IsChecked setter, not through the
        /// radio button's events.
        /// </summary>
        private bool g_IsChecked;

		private int g_ID;

        /// <summary>
        /// Gets profile show TextBlock Display Image
        /// </summary>
        private ImageSource g_DisplayImage;

        /// <summary>
        /// Gets or sets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        private double g_DisplayImageWidth;

        /// <summary>
        /// Gets or sets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        private double g_DisplayImageHeight;

        public void Control_Loaded(object sender, RoutedEventArgs e)
        {               
            this.g_RadioControl = sender as ROGPageDot;
            DisplayImage = BasePageDot.NormalBitmapImage;

            if (null != this.g_RadioControl)
            {
                // Uses the declared Width and Height as they are, which WPF leaves as NaN when
                // unset; later SizeChanged events supply the actual size.
                this.ComputerControlRate(this.g_RadioControl.Width, this.g_RadioControl.Height);
                this.g_RadioControl.MouseLeftButtonUp += new MouseButtonEventHandler(g_RadioControl_MouseLeftButton);
                // Down and up share one handler; only the press acts.
                this.g_RadioControl.MouseLeftButtonDown += new MouseButtonEventHandler(g_RadioControl_MouseLeftButton);
                this.g_RadioControl.MouseLeave += new MouseEventHandler(g_RadioControl_MouseLeave);
                this.g_RadioControl.MouseEnter += new MouseEventHandler(g_RadioControl_MouseEnter);
                this.g_RadioControl.SizeChanged += new SizeChangedEventHandler(userControl_SizeChanged);
                this.g_RadioControl.ROGRadioButton.Checked += new RoutedEventHandler(ROGRadioButton_Checked);
                this.g_RadioControl.ROGRadioButton.Unchecked += new RoutedEventHandler(ROGRadioButton_UnChecked);
            }
        }

        private void g_RadioControl_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!this.g_IsChecked)
            {
               DisplayImage = BasePageDot.OverBitmapImage;
            }            
        }

        private void g_RadioControl_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!this.g_IsChecked)
            {
                DisplayImage = BasePageDot.NormalBitmapImage;        
            }
        }

        private void g_RadioControl_MouseLeftButton(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                // The check goes through the radio button, so the image change and the event come
                // from ROGRadioButton_Checked; pressing a dot that is already checked changes
                // nothing and raises no event.
                this.g_RadioControl.ROGRadioButton.IsChecked = true;
            }           
        }

        private void ROGRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DisplayImage = BasePageDot.FocusBitmapImage;
            if (g_ROGRadioChoosedEvent != null)
            {
                // GroupName defaults to an empty string, so subscribers get that value if it was
                // never set.
                g_ROGRadioChoosedEvent(this.g_GroupName, this.g_ID);
            }
        }

        private void ROGRadioButton_UnChecked(object sender, RoutedEventArgs e)
        {
            // The image is reset only when the sender is a RadioButton.
            RadioButton o_RadioButton = sender as RadioButton;
            if (o_RadioButton != null)
            {
                DisplayImage = BasePageDot.NormalBitmapImage;
            }           
        }
        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A NaN in either dimension skips the update; zero sizes pass through.
            if (!double.IsNaN(e.NewSize.Width))
            {
                if (!double.IsNaN(e.NewSize.Height))
                {
                    ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
                }
            }
        }

        /// <summary>
        /// Copies the size straight to the image bindings, with no scaling or checks.
        /// </summary>
        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            DisplayImageWidth = NewWidth;
            DisplayImageHeight = NewHeight;                    
        }

        /// <summary>
        /// Gets profile show TextBlock Display Image
        /// </summary>
        public ImageSource DisplayImage
        {
            get
            {
                return this.g_DisplayImage;
            }
            set
            {
                this.g_DisplayImage = value;
                this.NotifyPropertyChanged("DisplayImage");
            }
        }

        /// <summary>
        /// Gets or sets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public double DisplayImageWidth
        {
            get
            {
                return this.g_DisplayImageWidth;
            }
            set
            {
                this.g_DisplayImageWidth = value;
                this.NotifyPropertyChanged("DisplayImageWidth");
            }
        }

        /// <summary>
        /// Gets or sets profile show TextBlock Widht,Hight,Fontsize
        /// </summary>
        public double DisplayImageHeight
        {
            get
            {
                return this.g_DisplayImageHeight;
            }
            set
            {
                this.g_DisplayImageHeight = value;
                this.NotifyPropertyChanged("DisplayImageHeight");
            }
        }

        /// <summary>
        /// Gets or sets current control id
        /// </summary>
		public int ID
		{
			get
			{
				return this.g_ID;
			}
			// ID raises no change notification; it is read only when the Checked event is raised.
			set
			{
				this.g_ID = value;
			}
		}

        public string GroupName
        {
            get
            {
                return this.g_GroupName;
            }
            set
            {
                this.g_GroupName = value;
                this.NotifyPropertyChanged("GroupName");
            }
        }

        public bool IsChecked
        {
            get
            {
                return this.g_IsChecked;
            }
            set
            {
                this.g_IsChecked = value;
                this.NotifyPropertyChanged("IsChecked");
            }
        }
    }
}
