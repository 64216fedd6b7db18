using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit.View;
using BriveriaWin32API.Base;
using ValraRen.Library;
using ValraRen.UI.ViewModel;
using OblaNixLibrary.ELVAVELApp.Controller;
using System.Windows.Media.Animation;
using ThermalPolicyTool;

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
