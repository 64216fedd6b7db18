/*
 * Drives a tile whose switch sets the HotZone status through ATKHelper and ROGRegSetting. On load
 * it stores the tile in a static field, loads the saved state into the switch before attaching its
 * handler, and wires the mouse events. Each switch change writes the new state. Unless
 * UpdatedStatus caused the change, it then raises NotifyStatusChangedEvent under
 * AURA_SYNC_SPLENDID, with 1 for right and 0 for left.
 */
using BriveriaWin32API;
using OblaNix.CommonHelper;
using OblaNix.Tile.Model;
using OblaNix.Tile.View;
using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;
using System.Windows;
using System.Windows.Input;

namespace OblaNix.Tile.ViewModel
{
    public class HotZone_ViewModel : BaseAppTile_ViewModel
    {
        private static HotZone g_OblaNix = null;

        private static bool IsUpdatedChange = false;
        public HotZone_ViewModel() :
            base(2, "HotZone_icon.png")
        {
        }

        protected override void OblaNix_Loaded(object sender)
        {
            g_OblaNix = sender as HotZone;
            if(g_OblaNix != null)
            {
                g_OblaNix.MouseLeftButtonDown += OblaNix_MouseLeftButtonEvent;
                g_OblaNix.MouseLeftButtonUp += OblaNix_MouseLeftButtonEvent;

                g_OblaNix.AppTileSWitchStatus.SwitchStatus = ROGRegSetting.GetHotZoneStatus();
                g_OblaNix.AppTileSWitchStatus.SwitchChangedEvent += AppTileSWitchStatus_SwitchChangedEvent;
            }
        }

        private void AppTileSWitchStatus_SwitchChangedEvent(string GroupName, int EventID, bool IsToRight)
        {
            // Both writes run synchronously on the calling thread before any notification is
            // raised.
            ATKHelper.SetHotZoneStatus(IsToRight);
            ROGRegSetting.SetHotZoneStatus(IsToRight);
            if (IsUpdatedChange == false && NotifyStatusChangedEvent != null)
            {
                int nNotifyStatus = 0;
                if (IsToRight == true)
                    nNotifyStatus = 1;
                NotifyStatusChangedEvent(ROGSYNCFUNC.AURA_SYNC_SPLENDID, nNotifyStatus);
            }
            IsUpdatedChange = false;
        }

        public static void SettingStatus(bool IsToRight)
        {
            if (g_OblaNix != null)
            {
                // IsUpdatedChange stays false here, so a change raised by this assignment is
                // reported; UpdatedStatus is the path that suppresses it.
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = IsToRight;
            }
        }

        private void OblaNix_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Released)
            {
                // Both button handlers share this method, but only a release clears the shared
                // scroll flag.
                BaseOblaNix_ViewModel.HaveScoll = false;
            }
        }

        public static void UpdatedStatus()
        {
            if (g_OblaNix != null)
            {
                // A switch event raised during the next assignment sees this flag and skips the
                // notification.
                IsUpdatedChange = true;
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = ROGRegSetting.GetHotZoneStatus();
                IsUpdatedChange = false; // no switch event when the status is the same
            }
        }
    }
}
