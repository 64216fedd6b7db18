/*
 * Shows the saved TurboGear manual values through its view model. A click on TuningButton becomes
 * a CreateSecondWindowEvent carrying the TurboGearManualSetting window id. The host opens that
 * page and later calls UpdatedInformation so the view model reads the saved values again.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Panel.ViewModel;
using ValraRen.Model;
using OblaNix.CommonHelper;

namespace OblaNix.Panel.View
{
    public partial class TurboGearDisplayManualPanel : UserControl
    {
        private TurboGearDisplayManualPanel_ViewModel g_ViewModel;

        public TurboGearDisplayManualPanel()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            g_ViewModel = this.DataContext as TurboGearDisplayManualPanel_ViewModel;
            // The click handler ignores the Tag the button passes in.
            TuningButton.ButtonClickEvent += TuningButton_ButtonClickEvent;
        }

        /// <summary>
        /// The tuning button asks for the TurboGear page (CreateWindowEnum.TurboGearManualSetting)
        /// </summary>
        public event CreateSecondWindowHandler CreateSecondWindowEvent;

        /// <summary>
        /// Read the saved manual values again (after the TurboGear page saved them)
        /// </summary>
        public void UpdatedInformation()
        {
            if (g_ViewModel != null)
            {
                g_ViewModel.UpdatedInformation();
            }
        }

        private void TuningButton_ButtonClickEvent(object Tag)
        {
            // Unlike the other panels, this event is a field of the control and is not forwarded
            // to the view model. With no subscriber, the click does nothing.
            if (CreateSecondWindowEvent != null)
            {
                // The enum is passed as its int value.
                CreateSecondWindowEvent((int)CreateWindowEnum.TurboGearManualSetting);
            }
        }
    }
}
