using System.Windows;
using System.Windows.Controls;
using OblaNix.Panel.ViewModel;
using OblaNix.CommonHelper;

namespace OblaNix.Panel.View
{
    /// <summary>
    /// The phone link: the computer, the connection arrows and the phone; connect, trusted phones, disconnect
    /// </summary>
    public partial class WifiDirectConnectPanel : UserControl
    {
        private WifiDirectConnectPanel_ViewModel g_ViewModel;

        public WifiDirectConnectPanel()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            g_ViewModel = this.DataContext as WifiDirectConnectPanel_ViewModel;
        }

        /// <summary>
        /// The link state the companion program reports (ROGRegSetting.ConnectStatus: 1 no phone, 2 connecting, 3 connected,
        /// 4 connected to a trusted phone; 5 the link is being closed)
        /// </summary>
        public void WiFiDirtPanelStatus(int Status)
        {
            if (g_ViewModel != null)
            {
                g_ViewModel.WiFiDirtPanelStatus(Status);
            }
        }
    }
}
