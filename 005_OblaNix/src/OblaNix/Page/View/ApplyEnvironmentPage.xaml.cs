/*
 * Code-behind for a window that asks the user for a yes-or-no answer. It takes its view model from
 * the DataContext, hooks the shared loaded handler and the view model's
 * ELVAVELWindow_SourceInitialized, and shows the window border only in window mode. The parent
 * window passes itself in for the background, and callers get the answer through an event
 * forwarded to the view model.
 */
namespace OblaNix.Page.View
{
    /// <summary>
    /// ApplyEnvironmentPage.xaml 的互動邏輯
    /// </summary>
    using OblaNix.Page.ViewModel;
    using System.Windows;
    using System.Windows.Controls;
    using OblaNix.CommonHelper;

    public partial class ApplyEnvironmentPage : Window
    {
        private ApplyEnvironmentPage_ViewModel g_ApplyPage_ViewModel=null;
        public ApplyEnvironmentPage(bool IsWindowMode)
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            
            // Kept in a field so SendBackgroundFromParentWindow and the event accessors reach the
            // same view model that serves as the DataContext.
            g_ApplyPage_ViewModel = (DataContext as ApplyEnvironmentPage_ViewModel);
            SourceInitialized += g_ApplyPage_ViewModel.ELVAVELWindow_SourceInitialized;

            if (IsWindowMode)
            {
                WindowBorder.Visibility = Visibility.Visible;
            }
            else
            {
                WindowBorder.Visibility = Visibility.Collapsed;
            }
        }

        public void SendBackgroundFromParentWindow(Window window)
        {
            //把父頁面的背景快照照片送到此頁面
            if (g_ApplyPage_ViewModel != null)
            {
                g_ApplyPage_ViewModel.SetBackgroundFromParentWindow(window);
            }
        }

        /// <summary>
        /// Raised when the user answered: SelectType 0, yes (the listed applications were ended) or no
        /// </summary>
        public event SelectedResultHandler SelectedResultEvent
        {
            // Subscribers are stored on the view model's handler, so the view model is what raises
            // them.
            add { g_ApplyPage_ViewModel.g_SelectedResultHandler += value; }
            remove { g_ApplyPage_ViewModel.g_SelectedResultHandler -= value; }
        }
    }
}
