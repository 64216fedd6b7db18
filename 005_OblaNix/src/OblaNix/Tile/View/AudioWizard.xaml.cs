/*
 * Code-behind for a WPF user control that builds itself from its XAML markup and runs a shared
 * view-model handler whenever it is loaded.
 */
using System.Runtime.InteropServices;  //Load *.dll
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Navigation;    //For Hyperlink
using System.Windows.Media.Animation;
using ValraRen.Model;
using OblaNix.Unit.Model;
using ValraRenLibrary;
using OblaNix.CommonHelper;

namespace OblaNix.Tile.View
{
    /// <summary>
    /// AudioWizard.xaml 的互動邏輯
    /// </summary>
    public partial class AudioWizard : System.Windows.Controls.UserControl
    {
        public AudioWizard()
        {
            InitializeComponent();
            // This is the same handler the sibling tile views attach, so their load behaviour
            // stays in one place.
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
        }
    }
}
