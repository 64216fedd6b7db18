/*
 * Drives the look of one selectable button in a group and reports when it gets selected.
 * Control_Loaded captures the view and subscribes to its mouse, size, radio and enabled events.
 * Every visual change goes through OnNormalMode or OnOverMode. Both pick an image from
 * Model.BaseProfileButton and a foreground brush, based on the shared g_IsClicked flag, and
 * publish them through DisplayImage and ButtonForeground. A left-button press sets IsClicked, and
 * its setter passes the group name and ID to g_ButtonClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;
using System.Windows.Input;

using OblaNix.Unit.Model;
using System.Windows.Media;

namespace OblaNix.Unit.ViewModel
{
    public class ObvoVel_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        /// <summary>
        /// Called from the IsClicked setter with this button's group name and ID each time
        /// IsClicked is set to true; while it is null, selecting the button raises nothing.
        /// </summary>
        public GroupButtonClickHandler g_ButtonClick;

        /// <summary>
        /// Ratio of the control's height to the normal image's height for the current g_Type;
        /// recomputed on every size change.
        /// </summary>
        private Double g_ScaleRateForHeight;
        private Double g_ScaleRateForWidth;
        private OblaNix.Unit.View.ObvoVel g_ButtonControl;
        
        private String g_GroupName = String.Empty;
        private Boolean g_IsClicked = false;
        private int g_ID = 0;

        /// <summary>
        /// Index into BaseButton.OnNormalBitmapImage when the scale rates are computed, so it must
        /// be a valid index for that collection.
        /// </summary>
        private int g_Type = 0;

        private ImageSource g_DisplayImage;
        private String g_DisplaText;

        private Brush g_ButtonForeground;

        public ObvoVel_ViewModel()
        {
            
        }

        /// <summary>
        /// The sender must be the ObvoVel view or none of the handlers get attached. OnNormalMode
        /// runs before the null check, so the initial image and brush are published either way.
        /// </summary>
        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_ButtonControl = sender as OblaNix.Unit.View.ObvoVel;
            OnNormalMode();
            if (null != g_ButtonControl)
            {
                g_ButtonControl.MouseLeave += new System.Windows.Input.MouseEventHandler(g_ButtonControl_MouseLeave);
                g_ButtonControl.MouseEnter += new System.Windows.Input.MouseEventHandler(g_ButtonControl_MouseEnter);

                g_ButtonControl.MouseLeftButtonDown += new MouseButtonEventHandler(g_ButtonControl_MouseEvent);
                g_ButtonControl.MouseLeftButtonUp += new MouseButtonEventHandler(g_ButtonControl_MouseEvent);
                g_ButtonControl.SizeChanged += new SizeChangedEventHandler(userControl_SizeChanged);

                g_ButtonControl.GroupRadio.Checked += new RoutedEventHandler(GroupRadio_Status);
                g_ButtonControl.GroupRadio.Unchecked += new RoutedEventHandler(GroupRadio_Status);
                g_ButtonControl.IsEnabledChanged += new DependencyPropertyChangedEventHandler(g_ButtonControl_IsEnabledChanged);
            }
        }

        /// <summary>
        /// A disabled button always shows the disabled image and the unselected brush, whatever
        /// IsClicked holds. When it is enabled again, OnNormalMode restores the selected or
        /// unselected look.
        /// </summary>
        void g_ButtonControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                this.OnNormalMode();
            }
            else
            {
                DisplayImage = Model.BaseProfileButton.OnDisableBitmapImage;

                ButtonForeground =
                (new System.Windows.Media.BrushConverter().ConvertFrom("#3d0001") as System.Windows.Media.SolidColorBrush);
            }


        }
        /// <summary>
        /// Checking or unchecking the radio only refreshes the visuals from g_IsClicked; it does
        /// not change IsClicked itself.
        /// </summary>
        void GroupRadio_Status(object sender, RoutedEventArgs e)
        {
            this.OnNormalMode();
        }
        public int SetProfileButtonType
        {
            get
            {
                return g_Type;
            }
            set
            {
                g_Type = value;
                NotifyPropertyChanged("SetProfileButtonType");
            }
        }
        private void g_ButtonControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            OnNormalMode();
        }
        private void g_ButtonControl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            OnOverMode();
        }
        /// <summary>
        /// Both press and release are routed here, but only the pressed state sets IsClicked, so a
        /// release does nothing. The image is not refreshed here; it changes on the next mouse
        /// leave, radio status change or enable change.
        /// </summary>
        private void g_ButtonControl_MouseEvent(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (MouseButtonState.Pressed == e.ButtonState)
            {
                IsClicked = true;
            }
        }
        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        /// <summary>
        /// NaN or zero sizes are skipped so that no rate is stored for an unmeasured control. For
        /// example, a height of 120 and a type image 60 high give a height rate of 2.0.
        /// </summary>
        private void ComputerControlRate(Double NewWidth, Double NewHeight)
        {
            if (Double.IsNaN(NewWidth) == true || Double.IsNaN(NewHeight) == true)
                return;
            if ((0 == NewWidth || 0 == NewHeight))
                return;

            g_ScaleRateForHeight = NewHeight / BaseButton.OnNormalBitmapImage[g_Type].Height;
            g_ScaleRateForWidth = NewWidth / BaseButton.OnNormalBitmapImage[g_Type].Width;
        }

        /// <summary>
        /// A selected button gets the selected-normal image and the "#970224" brush; otherwise it
        /// gets the unselected-normal image and the "#3d0001" brush.
        /// </summary>
        private void OnNormalMode()
        {
            ImageSource g_IS = null;
            Brush g_BS = null;
            if (g_IsClicked == true)
            {
                g_IS = Model.BaseProfileButton.OnSelectedOnNormalBitmapImage;

                g_BS =
                (new System.Windows.Media.BrushConverter().ConvertFrom("#970224") as System.Windows.Media.SolidColorBrush);

            }
            else
            {
                g_IS = Model.BaseProfileButton.OnUnSelectedOnNormalBitmapImage;

                g_BS =
                (new System.Windows.Media.BrushConverter().ConvertFrom("#3d0001") as System.Windows.Media.SolidColorBrush);
            }

            DisplayImage = g_IS;
            ButtonForeground = g_BS;

        }

        public Brush ButtonForeground
        {
            set
            {
                g_ButtonForeground = value;
                NotifyPropertyChanged("ButtonForeground");
            }
            get
            {
                return g_ButtonForeground;
            }
        }

        /// <summary>
        /// Only an unselected button gets a distinct hover image. A selected one keeps its
        /// selected-normal image and brush, so hovering leaves it unchanged.
        /// </summary>
        private void OnOverMode()
        {
            System.Windows.Media.Imaging.BitmapImage cc = null;
            Brush g_BS = null;
            if (g_IsClicked == true)
            {
                cc = Model.BaseProfileButton.OnSelectedOnNormalBitmapImage;

                g_BS =
                (new System.Windows.Media.BrushConverter().ConvertFrom("#970224") as System.Windows.Media.SolidColorBrush);

            }
            else
            {
                cc = Model.BaseProfileButton.OnUnSelectedOnOverBitmapImage;

                g_BS =
                (new System.Windows.Media.BrushConverter().ConvertFrom("#3d0001") as System.Windows.Media.SolidColorBrush);
            }
            DisplayImage = cc;
            
            ButtonForeground = g_BS;

        }

        public ImageSource DisplayImage
        {
            get
            {
                return g_DisplayImage;
            }
            set
            {
                g_DisplayImage = value;
                NotifyPropertyChanged("DisplayImage");
            }
        }

        public string DisplayText
        {
            get
            {
                return g_DisplaText;
            }
            set
            {
                g_DisplaText = value;
                NotifyPropertyChanged("DisplayText");
            }
        }

        public string GroupName
        {
            get
            {
                return g_GroupName;
            }
            set
            {
                g_GroupName = value;
                NotifyPropertyChanged("GroupName");
            }
        }

        /// <summary>
        /// The change notification is raised before the callback. Setting false only notifies, and
        /// setting true again calls g_ButtonClick again, even if the button was already selected.
        /// </summary>
        public Boolean IsClicked
        {
            get
            {
                return g_IsClicked;
            }
            set
            {
                g_IsClicked = value;
                NotifyPropertyChanged("IsClicked");
                //if have parson operate this button
                //others group button return un-click
                //and other button in this group return to un-click
                if (g_IsClicked == true && g_ButtonClick != null)
                {
                    g_ButtonClick(g_GroupName, g_ID);
                }
            }
        }

        /// <summary>
        /// Raises no change notification; it is only passed as the second argument to
        /// g_ButtonClick.
        /// </summary>
        public int ID
        {
            get
            {
                return g_ID;
            }
            set
            {
                g_ID = value;
            }
        }
    }
}
