namespace OblaNix.Page.View
{
    /// <summary>
    /// RebootDialogPage.xaml 的互動邏輯
    /// </summary>
    using System.Windows;
    using System.Windows.Controls;
    using OblaNix.Unit.View;
    using OblaNix.Page.ViewModel;
    using System.Windows.Media.Animation;
    public partial class RebootDialogPage : Window
    {
        private RebootDialog_ViewModel ViewModel = null;
        public RebootDialogPage(bool IsWindowMode)
        {                                                                                                               
            InitializeComponent();                                                                                      
            ViewModel = (DataContext as RebootDialog_ViewModel);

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
            if (ViewModel != null)
            {
                ViewModel.SetBackgroundFromParentWindow(window);
            }
        }
    }
}
