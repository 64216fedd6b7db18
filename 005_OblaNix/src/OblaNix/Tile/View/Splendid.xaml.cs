using OblaNix.Unit;
using System.Windows;
using System.Windows.Controls;

namespace OblaNix.Tile.View
{
    /// <summary>
    /// Splendid.xaml 的交互逻辑
    /// </summary>
    public partial class Splendid : UserControl
    {
        public Splendid()
        {
            InitializeComponent();
        }

    }
}
