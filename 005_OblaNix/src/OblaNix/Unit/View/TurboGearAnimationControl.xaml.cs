/*
 * Code-behind that only loads the control's XAML; it sets up no view model, properties or events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// TurboGearAnimationControl.xaml 的互動邏輯
    /// </summary>
    public partial class TurboGearAnimationControl : UserControl
    {
        public TurboGearAnimationControl()
        {
            InitializeComponent();
        }
    }
}
