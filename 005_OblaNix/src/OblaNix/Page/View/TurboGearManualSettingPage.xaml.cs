/*
 * Code-behind for a settings window with the same dual-mode setup as the resource release page.
 * With window mode on, the border is shown, dragging the top strip of the page grid moves the
 * parent window and keeps this one at its position, and a display settings change closes the
 * window. Otherwise the border is hidden and no drag or display handlers are attached.
 */
using OblaNix.Page.Model;
using OblaNix.Panel.View;
using OblaNix.Unit.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using OblaNix.Page.ViewModel;
using Microsoft.Win32;
using OblaNix.CommonHelper;

namespace OblaNix.Page.View
{
    /// <summary>
    /// TurboGearManualSettingPage.xaml 的互動邏輯
    /// </summary>
    public partial class TurboGearManualSettingPage : Window
    {
        Window ParentWin;
        TurboGearManualSettingPage_ViewModel g_TurboGearManualSettingPage;
        Point MovePoint;
        bool IsFouce;

        public TurboGearManualSettingPage(bool IsWindowMode)
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            g_TurboGearManualSettingPage = this.DataContext as TurboGearManualSettingPage_ViewModel;
            // Used without a check, so the DataContext must be a
            // TurboGearManualSettingPage_ViewModel when this runs.
            SourceInitialized += g_TurboGearManualSettingPage.ELVAVELWindow_SourceInitialized;

            if (IsWindowMode)
            {
                WindowBorder.Visibility = Visibility.Visible;
                PageGrid.MouseDown += g_AttachedWindow_MouseLeftButtonDown;
                PageGrid.MouseUp += g_AttachedWindow_MouseLeftButtonUp;
                PageGrid.MouseMove += g_AttachedWindow_MouseMove;
                PageGrid.LostFocus += g_AttachedWindow_LostFocus;
                PageGrid.MouseLeave += g_AttachedWindow_MouseLeave;
                SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
                Closed += delegate { SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged; };
            }
            else
                WindowBorder.Visibility = Visibility.Hidden;
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            this.Close();
        }

        public void SendBackgroundFromParentWindow(Window window)
        {
            // Stores the parent that a drag moves; it must be set before any drag, because the
            // mouse handlers use it without a null check.
            ParentWin = window;

            if (g_TurboGearManualSettingPage != null)
                g_TurboGearManualSettingPage.SetBackgroundFromParentWindow(window);
        }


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
                Point CurPoint = e.GetPosition(this);

                // Assigning the parent's new Top and Left to this window keeps both windows'
                // origins equal, which makes MovePoint (measured against the parent) and CurPoint
                // (measured against this window) comparable.
                this.Top = ParentWin.Top += (CurPoint.Y - MovePoint.Y);
                this.Left = ParentWin.Left += (CurPoint.X - MovePoint.X);
            }
        }

        private void g_AttachedWindow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            IsFouce = false;
        }

        private void g_AttachedWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MovePoint = e.GetPosition(ParentWin);

            // Only a press within the top 15 percent of this window's height starts a drag.
            if (MovePoint.Y <= (this.Height * 0.15))
                IsFouce = true;
        }
    }

}
