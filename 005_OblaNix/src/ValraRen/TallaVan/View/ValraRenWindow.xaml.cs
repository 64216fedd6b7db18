/*
 * Code-behind for a window that hooks a shared Loaded handler, takes focus and caches its
 * DataContext as its view model; StartLight and StopLight drive that view model's LightAnimation,
 * and BlureGrid exposes the FullWindowContent grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using ValraRen;
using ValraRen.TallaVan.ViewModel;
using ValraRenCommonLibrary;
using ValraRenLibrary;
using System.Windows.Media.Animation;
using BriveriaWin32API;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// ValraRenWindow.xaml 的互動邏輯
    /// </summary>
    public partial class ValraRenWindow : Window
    {       
        ValraRenWindow_ViewModel ViewModel = null;
        public ValraRenWindow()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;

            this.Focus();

            // This is read after InitializeComponent so a DataContext set in markup is present; if
            // it is absent or of another type, ViewModel stays null and StartLight/StopLight
            // throw.
            ViewModel = this.DataContext as ValraRenWindow_ViewModel;
        }

        public void StopLight()
        {
            ViewModel.LightAnimation.Stop();            
        }

        public void StartLight()
        {
            ViewModel.LightAnimation.Start();
        }

        public Grid BlureGrid
        {
            get
            { return FullWindowContent; }
        }

    }//end of class ValraRenWindow
}//end of namespace ValraRen.TallaVan.View
