/*
 * Code-behind for a user control that builds its XAML tree and then attaches a shared Loaded
 * handler.
 */
using OblaNix.Unit;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;

namespace OblaNix.Tile.View
{
    /// <summary>
    /// XSplitGamecaster.xaml 的交互逻辑
    /// </summary>
    public partial class XSplitGamecaster : UserControl
    {
        public XSplitGamecaster()
        {
            InitializeComponent();
            // Each tile view shown here attaches this same handler.
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
        }
    }
}
