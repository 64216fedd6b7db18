/*
 * Links a thermal policy tile switch to ATKHelper and to a stored registry value. The switch is
 * seeded from GetThermalPolicyStatus on load. Each flip applies the policy through ATKHelper,
 * stores it, and locks the switch for two seconds with a DispatcherTimer whose tick re-enables it.
 * Unlike the other tiles, no status notification is sent on a flip. The static SettingStatus and
 * UpdatedStatus move the switch of the most recently loaded view.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace OblaNix.Tile.ViewModel
{
    public class ThermalPolicy_ViewModel : BaseAppTile_ViewModel
    {
        private DispatcherTimer g_AnimationTimer;
        private static View.ThermalPolicy g_OblaNix = null;
        static bool IsUpdatedChange = false;
        public ThermalPolicy_ViewModel()
            : base(2, "thermal_policy_icon.png")
        {
        }

        protected override void OblaNix_Loaded(object sender)
        {
            g_OblaNix = sender as OblaNix.Tile.View.ThermalPolicy;

            if (g_OblaNix != null)
            {
                g_OblaNix.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(OblaNix_MouseLeftButtonEvent);
                g_OblaNix.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(OblaNix_MouseLeftButtonEvent);
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = ValraRenLibrary.ROGRegistry.ROGRegSetting.GetThermalPolicyStatus();
                g_OblaNix.AppTileSWitchStatus.SwitchChangedEvent += new OblaNix.Unit.ViewModel.SwitchChangeHandler(AppTileSWitchStatus_SwitchChangedEvent);
                g_OblaNix.IsEnabledChanged += new DependencyPropertyChangedEventHandler(g_OblaNix_IsEnabledChanged);
            }

            g_AnimationTimer = new DispatcherTimer();
            g_AnimationTimer.Interval = new TimeSpan(0, 0, 0, 2);
            g_AnimationTimer.Tick += new EventHandler(g_AnimationTimer_Tick);
        }

        void g_OblaNix_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // To prevent SwitchStatus disable from switch animation.
            if (g_AnimationTimer.IsEnabled == false)
            {
                // Only reached outside the lock window. Inside it, the tick forces true instead of
                // following the view.
                AppTileSWitchIsEnableButton = (bool)e.NewValue;
            }
        }

        private void g_AnimationTimer_Tick(object sender, EventArgs e)
        {
            g_AnimationTimer.Stop();
            AppTileSWitchIsEnableButton = true;
        }

        private void AppTileSWitchStatus_SwitchChangedEvent(string GroupName, int EventID, bool IsToRight)
        {
            // Prevent from user switch too fast.
            AppTileSWitchIsEnableButton = false;
            g_AnimationTimer.Start();
            // Hardware is written before the registry, so the stored value follows what was
            // applied. If a refresh from UpdatedStatus or SettingStatus raises this event, both
            // are written again with the same value.
            BriveriaWin32API.ATKHelper.SetThermalPolicyStatus(IsToRight);
            ValraRenLibrary.ROGRegistry.ROGRegSetting.SetThermalPolicyStatus(IsToRight);
            // A flag left true by SettingStatus stays set until a flip reaches this line.
            IsUpdatedChange = false;
        }

        private void OblaNix_MouseLeftButtonEvent(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
            {
                OblaNix.CommonHelper.BaseOblaNix_ViewModel.HaveScoll = false;
            }
        }

        /// <summary>
        /// Unlike UpdatedStatus, this leaves IsUpdatedChange set after moving the switch.
        /// </summary>
        public static void SettingStatus(bool IsToRight)
        {
            if (g_OblaNix != null)
            {                
                IsUpdatedChange = true;
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = IsToRight;
            }
        }

        public static void UpdatedStatus()
        {
            if (g_OblaNix != null)
            {
                IsUpdatedChange = true;
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = ValraRenLibrary.ROGRegistry.ROGRegSetting.GetThermalPolicyStatus();
                IsUpdatedChange = false; // no switch event when the status is the same
            }
        }
    }
}
