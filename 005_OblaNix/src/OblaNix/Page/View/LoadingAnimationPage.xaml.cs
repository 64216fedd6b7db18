/*
 * Code-behind for a loading-animation window that takes no parameters. It only hooks the shared
 * loaded handler and ELVAVELWindow_SourceInitialized on the LoadingAnimationPage_ViewModel held in
 * its DataContext.
 */
namespace OblaNix.Page.View
{
    /// <summary>
    /// LoadingAnimationPage.xaml 的互動邏輯
    /// </summary>
    using System.Windows;
    using System.Windows.Controls;
    using OblaNix.Page.ViewModel;
    using OblaNix.Unit.View;
    using OblaNix.Page.Model;
    using OblaNix.CommonHelper;

    public partial class LoadingAnimationPage : Window
    {
        public LoadingAnimationPage()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            SourceInitialized += (DataContext as LoadingAnimationPage_ViewModel).ELVAVELWindow_SourceInitialized;
        }
    }
}
