/*
 * Builds this user control's XAML-defined content, then routes its Loaded event to View_Loaded on
 * BaseOblaNix_ViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit.View;
using System.Windows.Media.Animation;
using OblaNix.CommonHelper;

namespace OblaNix.Tile.View
{
    /// <summary>
    /// ThermalPolicy.xaml 的互動邏輯
    /// </summary>
    public partial class ThermalPolicy : UserControl
    {

        public ThermalPolicy()
        {
            InitializeComponent();
            // Hooked after InitializeComponent, so the handler sees the built elements when the
            // control loads.
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
        }
    }
}
