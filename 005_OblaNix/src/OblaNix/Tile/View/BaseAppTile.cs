/*
 * Code-behind for a WPF user control that only builds itself from its XAML markup; unlike the
 * sibling tile views, it attaches no Loaded handler.
 */
using System.Runtime.InteropServices;  //Load *.dll
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Navigation;    //For Hyperlink
using System.Windows.Media.Animation;
using ValraRen.Model;
namespace OblaNix.Tile.View
{
    /// <summary>
    /// BaseAppTile.xaml 的互動邏輯
    /// </summary>
    public partial class BaseAppTile : System.Windows.Controls.UserControl
    {
        public BaseAppTile()
        {
            InitializeComponent();
        }
    }
}
