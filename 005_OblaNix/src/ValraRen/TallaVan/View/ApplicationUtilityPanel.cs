/*
 * Hosts a utility panel whose code-behind keeps no state of its own. The constructor fetches the
 * view model from DataContext once, and every public member and the mouse handler then forward to
 * it. Each forwarder checks for a missing view model first, so when DataContext was absent or of
 * another type, calls return null or do nothing.
 */
using WelnoDex.Common;
using ValraRen.TallaVan.ViewModel;
using ValraRenLibrary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// Interaction logic for ApplicationUtilityPanel.xaml
    /// </summary>
    public partial class ApplicationUtilityPanel : UserControl
    {
        ApplicationUtilityPanel_ViewModel ViewModel = null;

        public ApplicationUtilityPanel()
        {
            this.InitializeComponent();
            this.Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Read after InitializeComponent so that a DataContext set in the markup is already
            // present; the as-cast yields null rather than throwing when the type does not match.
            this.ViewModel = this.DataContext as ApplicationUtilityPanel_ViewModel;

            this.overlay.Cursor = Cursors.Hand;
        }

        public ValraRenWindow ParentWindow
        {
            get
            {
                if (this.ViewModel != null)
                    return this.ViewModel.ParentWindow;

                return null;
            }
            set
            {
                if (this.ViewModel != null)
                    this.ViewModel.ParentWindow = value;
            }
        }

        /// <summary>
        /// Closes the panel only when the button state is Released, so a press alone leaves it
        /// open.
        /// </summary>
        private void Image_MouseLeftButtonStatus(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Released && this.ViewModel != null)
                this.ViewModel.CloseAppUtilityPanel();
        }

        #region UpdateUI
        public void UpdatedUI(ROGSYNCFUNC SyncFunc, object Argument)
        {
            if (this.ViewModel != null)
                this.ViewModel.UpdatedUI(SyncFunc, Argument);
        }

        public void UpdatedTileNotifyEvent(int NotifyCode)
        {
            if (this.ViewModel != null)
                this.ViewModel.UpdatedTileNotifyEvent(NotifyCode);
        }

        public void UpdatedFanOverboostStatus()
        {
            if (this.ViewModel != null)
                this.ViewModel.UpdatedFanOverboostStatus();
        }
        #endregion
    }
}
