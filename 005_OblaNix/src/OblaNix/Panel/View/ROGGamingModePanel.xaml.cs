/*
 * Passes profile-refresh calls and subscriptions to CreateSecondWindowEvent on to the view model
 * that XAML sets as the DataContext. It follows the same null-guarded pattern as the other panels,
 * so a missing view model makes each member do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Panel.ViewModel;
using OblaNix.CommonHelper;

namespace OblaNix.Panel.View
{
    public partial class ROGGamingModePanel : UserControl
    {
        ROGGamingModePanel_ViewModel ViewModel;

        public ROGGamingModePanel()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // This reads the DataContext that InitializeComponent has just set. Any later change
            // to the DataContext is not picked up.
            this.ViewModel = this.DataContext as ROGGamingModePanel_ViewModel;
        }

        /// <summary>
        /// The profile page saved: show the profile names again
        /// </summary>
        public void UpdatedProfile()
        {
            if (this.ViewModel != null)
            {
                this.ViewModel.UpdatedProfile();
            }
        }

        /// <summary>
        /// Subscribers are attached to the view model's own event and are not stored here.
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
