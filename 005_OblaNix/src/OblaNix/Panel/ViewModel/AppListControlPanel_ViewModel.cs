using System;
using System.Windows;
using System.Windows.Media;

using OblaNix.CommonHelper;
using OblaNix.Panel.Model;
using OblaNix.Panel.View;

namespace OblaNix.Panel.ViewModel
{
    /// <summary>
    /// The feature tiles, four to a page: the tiles of AppList.SUPPORT_APPLICATION_LIST (set by the host first),
    /// paged by dragging the list or clicking a page dot
    /// </summary>
    public class AppListControlPanel_ViewModel : BaseOblaNix_ViewModel
    {
        private static readonly double DEFAULT_CONTROL_WIDTH = 776;
        private static readonly double DEFAULT_CONTROL_HEIGHT = 600;

        private AppListControlPanel g_AppListControlPanel;
        private ROGAppTilesPanel g_ROGAppTilesPanel;
        private ScrollBarControl g_ScrollBarControl;
        private PageDotControl g_PageDotControl;
        private ImageSource g_TitleBarImage;

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            base.Control_Loaded(sender, e);

            g_AppListControlPanel = sender as AppListControlPanel;
            if (g_AppListControlPanel == null || g_ROGAppTilesPanel != null)
                return;

            TitleBarImage = BaseAppListControlPanel.TitleBarBitmapImage;

            g_ROGAppTilesPanel = new ROGAppTilesPanel(g_AppListControlPanel.GroupTilesStackPanel);
            g_ScrollBarControl = new ScrollBarControl(g_AppListControlPanel.AppListScorllBar, g_ROGAppTilesPanel);
            g_ScrollBarControl.InitialROGAppPanel(ScrollBarPageChangeEvent);

            g_PageDotControl = new PageDotControl(g_AppListControlPanel.PageDotPanel, PageDot_ROGRadioChoosedEvent);
            g_PageDotControl.AddPageDots(g_ScrollBarControl.PageCount);
            g_PageDotControl.SelectPageDot(0);

            ComputerControlRate(g_AppListControlPanel.ActualWidth, g_AppListControlPanel.ActualHeight);
            g_AppListControlPanel.SizeChanged += AppListControlPanel_SizeChanged;

            g_ScrollBarControl.EnableMouseControl = true;
        }

        private void AppListControlPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight) || NewWidth == 0 || NewHeight == 0)
            {
                return;
            }

            double ScaleRateForWidth = NewWidth / DEFAULT_CONTROL_WIDTH;
            double ScaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;

            g_ScrollBarControl.ScaleRate = ScaleRateForWidth;
            g_ScrollBarControl.ScaleAppListPanelSize(ScaleRateForWidth, ScaleRateForHeight);
            g_PageDotControl.ScalePageDots(ScaleRateForWidth, ScaleRateForHeight);
        }

        // the list came to rest on a page
        private void ScrollBarPageChangeEvent(int SelectPage)
        {
            g_PageDotControl.SelectPageDot(SelectPage);
        }

        private void PageDot_ROGRadioChoosedEvent(string GroupName, int ID)
        {
            g_ScrollBarControl.SelectPage = ID;
        }

        public ImageSource TitleBarImage
        {
            get { return g_TitleBarImage; }
            set
            {
                g_TitleBarImage = value;
                NotifyPropertyChanged("TitleBarImage");
            }
        }
    }
}
