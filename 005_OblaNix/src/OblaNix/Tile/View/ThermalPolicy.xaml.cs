using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit.View;
using System.Windows.Media.Animation;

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
        }
    }
}
