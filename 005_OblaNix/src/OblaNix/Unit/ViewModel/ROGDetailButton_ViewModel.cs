/*
 * Drives a WPF image button that reports a tag on click. Control_Loaded keeps the ROGDetailButton,
 * shows the normal image from the BaseDetailButton tables for the type index, and takes the
 * control's Tag as EventTag if none was set. It also hooks mouse and size events. Hover and press
 * swap DisplayImage. A left-button release restores the normal image and passes EventTag to
 * g_DetailButtonClick, and size changes are copied into DisplayWidth and DisplayHeight.
 */
namespace OblaNix.Unit.ViewModel
{
    using OblaNix.CommonHelper;
    using OblaNix.Unit.Model;
    using OblaNix.Unit.View;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    public class ROGDetailButton_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
       
        /// <summary>
        /// Callback given the EventTag on each left-button release; when it is null, clicks go
        /// unreported.
        /// </summary>
        public DetailButtonClickHandler g_DetailButtonClick;
        private string g_GroupName = string.Empty;

        private ROGDetailButton g_ButtonControl;

        private int g_Type;

        /// <summary>
        /// Value handed to the click callback; if it is assigned before load, it takes precedence
        /// over the control's Tag.
        /// </summary>
        private object g_EventTag;

        private double g_DisplayWidth;

        private double g_DislayHeight;

        private ImageSource g_DisplayImage;

        public ROGDetailButton_ViewModel()
        {

        }

        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            this.g_ButtonControl = sender as ROGDetailButton;
            // Set before the null check, so the type index must be valid even when the cast fails.
            DisplayImage = BaseDetailButton.OnNormalBitmapImage[this.g_Type];        
               
            if (null != this.g_ButtonControl)
            {
                // EventTag is filled only when nothing was assigned, so a tag given through the
                // property before load is kept.
                if (this.g_EventTag == null)
                    this.EventTag = this.g_ButtonControl.Tag;
                this.g_ButtonControl.MouseLeave += new MouseEventHandler(g_ButtonControl_MouseLeave);
                this.g_ButtonControl.MouseEnter += new MouseEventHandler(g_ButtonControl_MouseEnter);
                this.g_ButtonControl.MouseLeftButtonDown += new MouseButtonEventHandler(g_ButtonControl_MouseEvent);
                this.g_ButtonControl.MouseLeftButtonUp += new MouseButtonEventHandler(g_ButtonControl_MouseEvent);
                this.g_ButtonControl.SizeChanged += new SizeChangedEventHandler(userControl_SizeChanged);
            }
        }

   

        private void g_ButtonControl_MouseLeave(object sender, MouseEventArgs e)
        {
           // Leaving always returns to the normal image; this view model has no disabled state.
           DisplayImage = BaseDetailButton.OnNormalBitmapImage[this.g_Type];        
        }

       
        private void g_ButtonControl_MouseEnter(object sender, MouseEventArgs e)
        {
           DisplayImage = BaseDetailButton.OnOverBitmapImage[this.g_Type];
        }

        private void g_ButtonControl_MouseEvent(object sender, MouseButtonEventArgs e)
        {
            // One handler serves down and up. Released restores the normal image first and then
            // raises the callback with the tag.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
               DisplayImage = BaseDetailButton.OnPressBitmapImage[this.g_Type];                    
            }
            else if (e.ButtonState == MouseButtonState.Released)
            {
                DisplayImage = BaseDetailButton.OnNormalBitmapImage[this.g_Type];
                if (g_DetailButtonClick != null)
                {
                    g_DetailButtonClick(this.g_EventTag);
                }
            }
        }

        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Both dimensions must be numbers before either is copied, so a NaN in one keeps both
            // previous values; zero passes through.
            if (!double.IsNaN(e.NewSize.Width))
            {
                if (!double.IsNaN(e.NewSize.Height))
                {
                    this.DisplayWidth = e.NewSize.Width;
                    this.DisplayHeight = e.NewSize.Height;
                }
            }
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

        public double DisplayWidth
        {
            get
            {
                return this.g_DisplayWidth;
            }
            set
            {
                this.g_DisplayWidth = value;
                this.NotifyPropertyChanged("DisplayWidth");
            }
        }

        public double DisplayHeight
        {
            get
            {
                return this.g_DislayHeight;
            }
            set
            {
                this.g_DislayHeight = value;
                this.NotifyPropertyChanged("DisplayHeight");
            }
        }

        /// <summary>
        /// Index into the BaseDetailButton image tables, read on load and on each mouse event, so
        /// it should be set before load.
        /// </summary>
        public int SetDetialButtonType
        {
            get
            {
                return g_Type;
            }
            set
            {
                this.g_Type = value;
                this.NotifyPropertyChanged("SetDetialButtonType");
            }
        }
        public object EventTag
        {
            get
            {
                return g_EventTag;
            }
            set
            {
                this.g_EventTag = value;
                this.NotifyPropertyChanged("EventTag");
            }
        }
    }
}
