using OblaNix.Unit;
using System.Windows;
using System.Windows.Controls;

namespace OblaNix.Tile.View
{
    /// <summary>
    /// SonicRadar.xaml 的交互逻辑
    /// </summary>
    public partial class SonicRadar : UserControl
    {
        public SonicRadar()
        {
            InitializeComponent();
        }


    }
}
