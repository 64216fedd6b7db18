/*
 * Binds a tile's on/off switch to a key setting stored through ROGRegSetting. On load, the switch
 * is seeded from GetELVAVELKeyStatus and its change event is hooked. Each flip writes the new
 * value back and, unless UpdatedStatus is refreshing, raises NotifyStatusChangedEvent with
 * DISABLE_ROGKEY and 1 or 0. The view is held in a static field, so the static SettingStatus and
 * UpdatedStatus act on the most recently loaded view and do nothing before any load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace OblaNix.Tile.ViewModel
{
    public class DisableELVAVELKey_ViewModel : BaseAppTile_ViewModel
    {
        /// <summary>
        /// Set on load. It stays null until then, or if the sender is not a DisableROGKey, and
        /// either case turns every static entry point into a no-op.
        /// </summary>
        private static View.DisableROGKey g_OblaNix = null;
        static bool IsUpdatedChange = false;
        public DisableELVAVELKey_ViewModel()
            : base(2, "DisableELVAVELKey_icon.png")
        {
        }

        protected override void OblaNix_Loaded(object sender)
        {
            g_OblaNix = sender as OblaNix.Tile.View.DisableROGKey;

            if (g_OblaNix != null)
            {
                g_OblaNix.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(OblaNix_MouseLeftButtonEvent);
                g_OblaNix.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(OblaNix_MouseLeftButtonEvent);
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = ValraRenLibrary.ROGRegistry.ROGRegSetting.GetELVAVELKeyStatus();
                g_OblaNix.AppTileSWitchStatus.SwitchChangedEvent += new OblaNix.Unit.ViewModel.SwitchChangeHandler(AppTileSWitchStatus_SwitchChangedEvent);
                g_OblaNix.SizeChanged += new System.Windows.SizeChangedEventHandler(DisableELVAVELKey_SizeChanged);
                ComputerControlRate(g_OblaNix.Width, g_OblaNix.Height);
            }
        }

        private void DisableELVAVELKey_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            // WPF reports Width and Height as NaN when unset, so this waits for a real nonzero
            // size before touching the font.
            if(Double.IsNaN(NewWidth) == true || Double.IsNaN(NewHeight) == true || NewHeight == 0.0 || NewWidth == 0.0)
            {
                return;
            }

            // The factor applies to the current AppTileNameFontSize, so repeated size changes
            // compound. A name of 30 or more characters at size 20 becomes 16, then 12.8. A name
            // of 22 to 29 characters goes from 20 to 18, then 16.2.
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
            ValraRenLibrary.ROGRegistry.ROGRegSetting.SetELVAVELKeyStatus(IsToRight);

            // If the assignment in UpdatedStatus raises this event during that call, the flag is
            // set and the refresh is not echoed out as a new change. The setting is still written
            // above.
            if ((IsUpdatedChange == false) && (NotifyStatusChangedEvent != null))
            {
                int TempStatusValue = 0;

                if (IsToRight == true)
                {
                    TempStatusValue = 1;
                }

                NotifyStatusChangedEvent(ValraRenLibrary.ROGSYNCFUNC.DISABLE_ROGKEY, TempStatusValue);
            }

            // Cleared on every call, so the next user flip always notifies.
            IsUpdatedChange = false;
        }

        private void OblaNix_MouseLeftButtonEvent(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
            {
                OblaNix.CommonHelper.BaseOblaNix_ViewModel.HaveScoll = false;
            }
        }

        public static void SettingStatus(bool IsEnable)
        {
            if (g_OblaNix != null)
            {
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = IsEnable;
            }
        }

        public static void UpdatedStatus()
        {
            if (g_OblaNix != null)
            {
                IsUpdatedChange = true;
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = ValraRenLibrary.ROGRegistry.ROGRegSetting.GetELVAVELKeyStatus();
                IsUpdatedChange = false; // no switch event when the status is the same
            }
        }
    }
}
