using System.Windows;
using System.Windows.Controls;
using ValraRen.Model;

namespace OblaNix.Panel.View
{
    public partial class TurboGearDisplayManualPanel : UserControl
    {
        public TurboGearDisplayManualPanel()
        {
            InitializeComponent();
        }
    }
}
