/*
 * Drives a tile whose switch turns the Windows key on or off. On load it keeps the tile in a
 * static field, reads the saved state from ROGRegSetting into the switch, and subscribes to
 * switch, resize, mouse and DisableWinKeyControl events. Flipping the switch sends the disable or
 * enable command to DisableWinKeyControl and, unless UpdatedStatus caused the change, raises
 * NotifyStatusChangedEvent. Events from DisableWinKeyControl write the state back to
 * ROGRegSetting. The static UpdatedStatus and SetStatus act on the last loaded tile and do nothing
 * before one has loaded.
 */
using OblaNix.CommonHelper;
using OblaNix.Tile.Model;
using OblaNix.Tile.View;
using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace OblaNix.Tile.ViewModel
{
    public class DisableWinKey_ViewModel : BaseAppTile_ViewModel
    {
        /// <summary>
        /// Holds the tile from the most recent OblaNix_Loaded, or null if that sender was not a
        /// DisableWinKey, so the static methods then do nothing.
        /// </summary>
        private static DisableWinKey g_OblaNix = null;

        private static bool IsUpdatedChange = false;

        public DisableWinKey_ViewModel():
            base(2, "DisableWinKey_icon.png")
        {
        }

        protected override void OblaNix_Loaded(object sender)
        {
            g_OblaNix = sender as DisableWinKey;
            if(g_OblaNix != null)
            {
                g_OblaNix.MouseLeftButtonDown += OblaNix_MouseLeftButtonEvent;
                g_OblaNix.MouseLeftButtonUp += OblaNix_MouseLeftButtonEvent;

                DisableWinKeyControl.DisableWinKeyEvent += DisableWinKeyEvent;

                // The stored value is applied before the switch handler is attached, so this first
                // assignment sends no command and no notification.
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = ROGRegSetting.GetWinKey();
                g_OblaNix.AppTileSWitchStatus.SwitchChangedEvent += AppTileSWitchStatus_SwitchChangedEvent;
                g_OblaNix.SizeChanged += DisableWinKey_SizeChanged;
                ComputerControlRate(g_OblaNix.Width, g_OblaNix.Height);
            }
        }

        private void DisableWinKey_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            if (double.IsNaN(NewWidth) == true || double.IsNaN(NewHeight) == true || NewHeight == 0 || NewWidth == 0)
                return;

            // Long tile names shrink the font: 30 or more characters scale it by 0.8, 22 to 29 by
            // 0.9, and shorter names leave it unchanged; a 25-character name takes the 0.9 branch.
            if(g_OblaNix.AppTileName.Content.ToString().Length >= 30)
            {
                AppTileNameFontSize = AppTileNameFontSize * 0.8;
            }
            else if(g_OblaNix.AppTileName.Content.ToString().Length >= 22)
            {
                AppTileNameFontSize = AppTileNameFontSize * 0.9;
            }
        }

        private void AppTileSWitchStatus_SwitchChangedEvent(string GroupName, int EventID, bool IsToRight)
        {
            if (IsToRight == true)
            {
                DisableWinKeyControl.SettingWinKeyStatus(WinKeyCommand.WIN_KEY_DISABLE);
            }
            else
            {
                DisableWinKeyControl.SettingWinKeyStatus(WinKeyCommand.WIN_KEY_ENABLE);
            }

            // The position is reported under AURA_SYNC_LOGO as 1 for right (disable) and 0 for
            // left, and the flag is cleared after every change, so suppression covers only one
            // event.
            if (IsUpdatedChange == false && NotifyStatusChangedEvent != null)
            {
                int nNotifyStatus = 0;
                if (IsToRight == true)
                    nNotifyStatus = 1;
                NotifyStatusChangedEvent(ROGSYNCFUNC.AURA_SYNC_LOGO, nNotifyStatus);
            }
            IsUpdatedChange = false;
        }

        private void DisableWinKeyEvent(int wParam, int lParam)
        {
            // Only messages whose wParam is 162 are stored; an lParam of 0 saves true, and any
            // other value saves false.
            if (wParam == 162)
            {
                ROGRegSetting.SetWindKey(lParam == 0);
            }
        }

        void OblaNix_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Released)
            {
                BaseOblaNix_ViewModel.HaveScoll = false;
            }
        }

        public static void UpdatedStatus()
        {
            if (g_OblaNix != null)
            {
                // While this is set, a switch event raised by the next assignment skips
                // NotifyStatusChangedEvent, so a state read back from the registry is not reported
                // again.
                IsUpdatedChange = true;
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = ROGRegSetting.GetWinKey();
                IsUpdatedChange = false; // no switch event when the status is the same
            }
        }

        public static void SetStatus(bool IsDisable)
        {
            if (g_OblaNix != null)
            {
                // IsUpdatedChange stays false here, so if this assignment raises the switch event,
                // the change is reported like one the user made.
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = IsDisable;
            }
        }
    }
}
