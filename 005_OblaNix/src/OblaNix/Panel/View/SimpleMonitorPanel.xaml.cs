using System.Windows;
using System.Windows.Controls;
using OblaNix.Panel.ViewModel;
using OblaNix.Tile.Model;
using OblaNix.CommonHelper;

namespace OblaNix.Panel.View
{
    public partial class SimpleMonitorPanel : UserControl
    {
        SimpleMonitorPanel_ViewModel g_ViewModel = null;
        public SimpleMonitorPanel()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // This is taken after InitializeComponent has set the DataContext. A null result turns
            // Initialization, DisplayInformation and the event into no-ops.
            g_ViewModel = this.DataContext as SimpleMonitorPanel_ViewModel;
        }

        /// <summary>
        /// The monitor of the service pipe the panel shows (the host reads it, GetCPUInformation and GetGPUInformation)
        /// </summary>
        public void Initialization(ValraRen.ROGHelper.MonitorInformation.ROGMonitorByAsyncNamedPipe MonitorInformationHelper)
        {
            // Without a view model the pipe monitor is never passed on, so DisplayInformation has
            // nothing to show later either.
            if (g_ViewModel != null)
            {
                g_ViewModel.Initialization(MonitorInformationHelper);
            }
        }

        /// <summary>
        /// Show the values last read (the host calls it on its timer)
        /// </summary>
        public void DisplayInformation()
        {
            if (g_ViewModel != null)
            {
                g_ViewModel.DisplayInformation();
            }
        }

        public event CreateSecondWindowHandler CreateSecondWindowEvent
        {
            add
            {

                // Handlers attach to the view model's event, not to this control, and with no view
                // model they are dropped.
                if (g_ViewModel != null)
                {
                    g_ViewModel.g_CreateSecondWindowEvent += value;
                }
            }
            remove
            {
                if (g_ViewModel != null)
                {
                    g_ViewModel.g_CreateSecondWindowEvent -= value;
                }
            }
        }
    }
}
