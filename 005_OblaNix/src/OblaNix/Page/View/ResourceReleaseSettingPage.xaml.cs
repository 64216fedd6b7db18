/*
 * Code-behind for a settings window that is shown either as a bordered, draggable window or with
 * its border hidden. In window mode, mouse events on the page grid let the user drag it by its top
 * strip. Each drag step moves the parent window passed to SendBackgroundFromParentWindow and puts
 * this window at the same position. Clicking a list item toggles its check state, passes a header
 * item's state on to its group, and then asks the view model to refresh. A display settings change
 * closes the window.
 */
using Microsoft.Win32;
using OblaNix.Page.Model;
using OblaNix.Page.ViewModel;
using OblaNix.Unit.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using OblaNix.CommonHelper;

namespace OblaNix.Page.View
{
    /// <summary>
    /// ResourceReleaseSettingPage.xaml 的互動邏輯
    /// </summary>
    public partial class ResourceReleaseSettingPage : Window
    {
        Window ParentWin;
        ResourceReleaseSettingPage_ViewModel g_ResourceReleaseSettingPage;
        Point MovePoint;
        /// <summary>
        /// True while a drag is in progress; set only by a press in the top strip and cleared by
        /// button release, mouse leave or lost focus.
        /// </summary>
        bool IsFouce;

        public ResourceReleaseSettingPage(bool IsWindowMode)
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;

            g_ResourceReleaseSettingPage = this.DataContext as ResourceReleaseSettingPage_ViewModel;
            // The view model is used here without a null check, so the XAML DataContext must be a
            // ResourceReleaseSettingPage_ViewModel.
            SourceInitialized += g_ResourceReleaseSettingPage.ELVAVELWindow_SourceInitialized;

            if (IsWindowMode)
            {
                WindowBorder.Visibility = Visibility.Visible;
                this.PageGrid.MouseDown += g_AttachedWindow_MouseLeftButtonDown;
                this.PageGrid.MouseUp += g_AttachedWindow_MouseLeftButtonUp;
                this.PageGrid.MouseMove += g_AttachedWindow_MouseMove;
                this.PageGrid.LostFocus += g_AttachedWindow_LostFocus;
                this.PageGrid.MouseLeave += g_AttachedWindow_MouseLeave;
                SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
                // SystemEvents is static and holds on to the handler, so it is removed on close to
                // release its reference to this window.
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
            ParentWin = window;

            if (g_ResourceReleaseSettingPage != null)
                g_ResourceReleaseSettingPage.SetBackgroundFromParentWindow(window);
        }

        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var SourceListViewItem = sender as ListViewItem;

            if (SourceListViewItem.Content is ReleaseFileListItem data)
            {
                data.IsChecked = !data.IsChecked;
                SourceListViewItem.IsSelected = data.IsChecked;

                if (data.IsHeaderItem)
                {
                    // Assumes ItemsSource is a collection view over a List<ReleaseFileListItem>;
                    // every item that shares the header's GroupType, the header included, takes
                    // the header's new state.
                    var TempList = (List<ReleaseFileListItem>)((ICollectionView)RunningProcessList.ItemsSource).SourceCollection;

                    for (int i = 0;i< TempList.Count; i++)
                    {
                        if(TempList[i].GroupType == data.GroupType)
                        {
                            TempList[i].IsChecked = data.IsChecked;
                        }

                    }
                }

                if (g_ResourceReleaseSettingPage != null)
                    g_ResourceReleaseSettingPage.LoadedCompletedFunc(BackgroundPageFunction.RefreshProcess);

            }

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

                // MovePoint is never updated: moving both windows by the delta puts the cursor
                // back at MovePoint relative to the window, so the next delta starts from zero.
                // Example: press at (40,20) and move to (45,30); both windows shift 10 down and 5
                // right.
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

            // Example: with a Height of 600, only presses at a Y of 90 or less start a drag.
            // ParentWin must already be set.
            if (MovePoint.Y <= (this.Height * 0.15))
                IsFouce = true;
        }
    }

}
