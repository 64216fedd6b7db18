using System.Windows;
using System.Windows.Controls;
using OblaNix.Panel.ViewModel;

namespace OblaNix.Panel.View
{
    public partial class ComputerInformationPanel : UserControl
    {
        ComputerInformationPanel_ViewModel ViewModel;
        public ComputerInformationPanel()
        {
            InitializeComponent();
            this.ViewModel = this.DataContext as ComputerInformationPanel_ViewModel;
        }

        public event CreateSecondWindowHandler CreateSecondWindowEvent
        {
            add
            {

                if (this.ViewModel != null)
                {
                    this.ViewModel.g_CreateSecondWindowEvent += value;
                }
            }
            remove
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.g_CreateSecondWindowEvent -= value;
                }
            }
        }
    }
}
