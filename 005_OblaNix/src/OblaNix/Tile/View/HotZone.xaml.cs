using OblaNix.Unit;
using System.Windows;
using System.Windows.Controls;

namespace OblaNix.Tile.View
{
    /// <summary>
    /// HotZone.xaml 的交互逻辑
    /// </summary>
    public partial class HotZone : UserControl
    {
        public HotZone()
        {
            InitializeComponent();
            
        }

    }
}
