/*
 * Code-behind for a window that runs its XAML initialization and keeps its DataContext as a
 * BasePage_ViewModel, which is null if the DataContext is another type.
 */
using Microsoft.Win32;
using OblaNix.Page.ViewModel;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace OblaNix.Page.View
{
    /// <summary>
    /// BasePage.xaml 的互動邏輯
    /// </summary>
    public partial class BasePage : Window
    {
        BasePage_ViewModel g_BasePage_ViewModel;

        public BasePage()
        {
            InitializeComponent();

            g_BasePage_ViewModel = this.DataContext as BasePage_ViewModel;
        }

        public void SendBackgroundFromParentWindow(Window window)
        {
        }
    }

}
