/*
 * Code-behind for a profile-setting window that takes its view model from the DataContext. In
 * window mode it shows its border, lets the user drag it together with its parent window, and
 * closes itself when display settings change. The parent is supplied through
 * SendBackgroundFromParentWindow, which must be called before a drag starts, because the drag
 * handlers move that parent and then align this window to it. IsProfileUpdated and
 * CreateSecondWindowEvent pass through to the view model.
 */
namespace OblaNix.Page.View
{
    /// <summary>
    /// GamingProfileSettingPage.xaml
    /// </summary>
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using OblaNix.Page.ViewModel;
    using OblaNix.Panel.ViewModel;
    using Microsoft.Win32;
    using OblaNix.CommonHelper;

    public partial class GamingProfileSettingPage : Window
    {
        /// <summary>
        /// Set by SendBackgroundFromParentWindow; the drag handlers read and move it.
        /// </summary>
        private Window ParentWin;
        private GamingProfileSettingPage_ViewModel ViewModel = null;
        public GamingProfileSettingPage(bool IsWindowMode)
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            ViewModel = (DataContext as GamingProfileSettingPage_ViewModel);
            SourceInitialized += ViewModel.ELVAVELWindow_SourceInitialized;
            
            if (IsWindowMode)
            {
                WindowBorder.Visibility = Visibility.Visible;
                // Dragging is wired on the page grid only in window mode; these handlers share
                // MovePoint and IsFouce.
                PageGrid.MouseDown += g_AttachedWindow_MouseLeftButtonDown;
                PageGrid.MouseUp += g_AttachedWindow_MouseLeftButtonUp;
                PageGrid.MouseMove += g_AttachedWindow_MouseMove;
                PageGrid.LostFocus += g_AttachedWindow_LostFocus;
                PageGrid.MouseLeave += g_AttachedWindow_MouseLeave;
                SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
                // SystemEvents is static and would keep this window referenced after it closes, so
                // the handler is removed on Closed.
                Closed += delegate { SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged; };
            }
            else
            {
                WindowBorder.Visibility = Visibility.Collapsed;
            }
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, System.EventArgs e)
        {
            Close();
        }

        public void SendBackgroundFromParentWindow(Window window)
        {
            ParentWin = window;
            if (ViewModel != null)
            {
                ViewModel.SetBackgroundFromParentWindow(window);
            }
        }
        /// <summary>
        /// With no view model, subscribing and unsubscribing do nothing.
        /// </summary>
        public event CreateSecondWindowHandler CreateSecondWindowEvent
        {
            add
            {
                if (ViewModel != null)
                {
                    ViewModel.g_CreateSecondWindowEvent += value;
                }
            }
            remove
            {
                if (ViewModel != null)
                {
                    ViewModel.g_CreateSecondWindowEvent -= value;
                }
            }
        }

        /// <summary>
        /// Locks the profile mode through the view model, if there is one.
        /// </summary>
        private void UerChangeDataEvent()
        {
            if(ViewModel!=null)
            { 
           ViewModel.LockProfileMode();
            }
        }
        public bool IsProfileUpdated
        {
            get 
            {
                if (ViewModel != null)
                {
                    return ViewModel.IsProfileUpdated;
                }
                // Without a view model the profile counts as not updated.
                return false;
            }
        }
 
        /// <summary>
        /// MovePoint is the grab point, and IsFouce is true while a drag is in progress; leaving
        /// the grid, losing focus or releasing the button ends the drag.
        /// </summary>
        private Point MovePoint;
        private bool IsFouce=false;
        private void g_AttachedWindow_MouseLeave(object sender, MouseEventArgs e)
        {
            IsFouce = false;
        }

        private void g_AttachedWindow_LostFocus(object sender, RoutedEventArgs e)
        {
            IsFouce = false;
        }

        private void g_AttachedWindow_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsFouce)
            {

                   // The parent moves by the cursor's offset from the grab point, and this window
                   // is then placed at the parent's Top and Left. Because the two windows line up
                   // again, the cursor is back at the grab point relative to this window, so
                   // MovePoint never needs updating. For example, a grab at (100, 20) and a cursor
                   // at (112, 25) move the parent 12 right and 5 down.
                   Point p_MoveEnd_Point = e.GetPosition(this);
                    Window p_Win = ParentWin;
                    p_Win.Top = p_Win.Top + (p_MoveEnd_Point.Y - MovePoint.Y);
                    this.Top =  p_Win.Top;
                    p_Win = ParentWin;
                    p_Win.Left = p_Win.Left + (p_MoveEnd_Point.X - MovePoint.X);
                    this.Left = p_Win.Left;
            }
        }

        private void g_AttachedWindow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            IsFouce = false;
        }

        private void g_AttachedWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MovePoint = e.GetPosition(ParentWin);
            // Only a press in the top 15 percent of this window's height starts a drag. For
            // example, with a Height of 600 the press must be at Y 90 or less.
            if (MovePoint.Y <= this.Height*0.15)
            {
                IsFouce = true;
            }
        }
    }
}
