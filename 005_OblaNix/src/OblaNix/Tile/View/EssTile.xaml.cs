using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit;

namespace OblaNix.Tile.View
{
    /// <summary>
    /// EssTile.xaml 的交互逻辑
    /// </summary>
    public partial class EssTile : UserControl
    {
        public EssTile()
        {
            InitializeComponent();
        }

    }
}
