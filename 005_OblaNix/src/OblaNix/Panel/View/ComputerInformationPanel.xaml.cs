/*
 * Forwards the host's memory-release and GPU-information requests, and its subscriptions to
 * CreateSecondWindowEvent, to the view model that XAML sets as the DataContext. The view model is
 * looked up once in the constructor. If the DataContext is not that type, every call and
 * subscription is quietly dropped.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Panel.ViewModel;
using OblaNix.CommonHelper;

namespace OblaNix.Panel.View
{
    public partial class ComputerInformationPanel : UserControl
    {
        ComputerInformationPanel_ViewModel ViewModel;
        public ComputerInformationPanel()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // InitializeComponent must run first, because the XAML sets the DataContext. A null
            // here makes every member below do nothing.
            this.ViewModel = this.DataContext as ComputerInformationPanel_ViewModel;
        }

        /// <summary>
        /// Free the memory, ending the applications of the release list first when IsDeleteProcesses
        /// </summary>
        public void StartClearMemory(bool IsDeleteProcesses)
        {
            if (this.ViewModel != null)
            {
                this.ViewModel.StartClearMemory(IsDeleteProcesses);
            }
        }

        public void SettingGPUHardwareInformation()
        {
            if (this.ViewModel != null)
            {
                this.ViewModel.SettingGPUHardwareInformation();
            }
        }

        /// <summary>
        /// The handlers go straight onto the view model's g_CreateSecondWindowEvent, so the view
        /// model raises the event itself. A handler added while ViewModel is null is lost, and it
        /// is not added later.
        /// </summary>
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
