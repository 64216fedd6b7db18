/*
 * Drives a tile switch that turns the touchpad on or off through a TouchPadControl, where switch
 * on means TPS_DISABLE. On load it creates the control and drops it when IsInitization is false.
 * It then seeds the switch from BriveriaTPStatusRead and publishes DisableTouchPad through the
 * static DisableTouchPadChangeEvent, so outside code can resync the switch from hardware. Each
 * flip writes TPS_DISABLE or TPS_ENABLE and notifies with DISABLE_TOUCHPAD, unless a flag marks
 * the flip as a resync. Without a working control, the switch starts off and flips neither reach
 * hardware nor notify.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;


using OblaNixTileView = OblaNix.Tile.View;
using OblaNixSourcheLibrary = ValraRenLibrary;
using OblaNixTile = OblaNix.Tile;

namespace OblaNix.Tile.ViewModel
{
    public class DisableTouchPad_ViewModel : BaseAppTile_ViewModel
    {
        public static Action DisableTouchPadChangeEvent = null;
        private static OblaNixTileView.DisableTouchPad g_OblaNix = null;
        /// <summary>
        /// Instance flag raised by DisableTouchPad. Unlike IsUpdatedChange, it suppresses the
        /// hardware write as well as the notification.
        /// </summary>
        private bool IsATKChangeEvent = false;
        private static OblaNixSourcheLibrary.TouchPadControl g_DisableTouchPad;
        private static bool IsUpdatedChange = false;
        public DisableTouchPad_ViewModel()
            : base(2, "DisableTouchpad_icon.png")
        {

        }

        protected override void OblaNix_Loaded(object sender)
        {            
            g_OblaNix = sender as OblaNixTileView.DisableTouchPad;
            g_DisableTouchPad = new OblaNixSourcheLibrary.TouchPadControl();
            // A control that failed to initialise is discarded, so every later path checks
            // g_DisableTouchPad for null instead of calling into it.
            if (!g_DisableTouchPad.IsInitization) g_DisableTouchPad = null;
            if (g_OblaNix != null)
            {
                g_OblaNix.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(OblaNix_MouseLeftButtonEvent);
                g_OblaNix.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(OblaNix_MouseLeftButtonEvent);
                // Points the static hook at this instance's method, so a later tile load replaces
                // the target.
                DisableTouchPadChangeEvent = DisableTouchPad;
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = (g_DisableTouchPad != null && g_DisableTouchPad.BriveriaTPStatusRead() == OblaNixSourcheLibrary.TOUCHPAD_STATUS.TPS_DISABLE);
                g_OblaNix.AppTileSWitchStatus.SwitchChangedEvent += new OblaNix.Unit.ViewModel.SwitchChangeHandler(AppTileSWitchStatus_SwitchChangedEvent);
                g_OblaNix.SizeChanged += new System.Windows.SizeChangedEventHandler(DisableTouchPad_SizeChanged);
                ComputerControlRate(g_OblaNix.Width, g_OblaNix.Height);
            }
        }

        private void DisableTouchPad_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            if (Double.IsNaN(NewWidth) == true || Double.IsNaN(NewHeight) == true || NewHeight == 0.0 || NewWidth == 0.0)
            {
                return;
            }

            if (g_OblaNix.AppTileName.Content.ToString().Length >= 30)
            {
                AppTileNameFontSize = AppTileNameFontSize * 0.8;
            }
            else if (g_OblaNix.AppTileName.Content.ToString().Length >= 22)
            {
                AppTileNameFontSize = AppTileNameFontSize * 0.9;
            }
        }

        private void AppTileSWitchStatus_SwitchChangedEvent(string GroupName, int EventID, bool IsToRight)
        {
            // When the flip comes from DisableTouchPad re-reading hardware, both the write and the
            // notify are skipped, because the device already holds that state.
            if (g_DisableTouchPad != null && IsATKChangeEvent == false)
            {
                if (IsToRight)
                {                    
                    g_DisableTouchPad.BriveriaTPStatusWrite(OblaNixSourcheLibrary.TOUCHPAD_STATUS.TPS_DISABLE);
                }
                else
                {
                    g_DisableTouchPad.BriveriaTPStatusWrite(OblaNixSourcheLibrary.TOUCHPAD_STATUS.TPS_ENABLE);
                }

                // The value sent is 1 for switch on (touchpad disabled) and 0 for off.
                if ((IsUpdatedChange == false) && (NotifyStatusChangedEvent != null))
                {
                    int TempStatusValue = 0;

                    if (IsToRight == true)
                    {
                        TempStatusValue = 1;
                    }

                    NotifyStatusChangedEvent(ValraRenLibrary.ROGSYNCFUNC.DISABLE_TOUCHPAD, TempStatusValue);
                }
            }

            // Both flags are reset on every path, including the no-control path, so a resync flag
            // never outlives the flip it was raised for.
            IsUpdatedChange = false;
            IsATKChangeEvent = false;
        }

        private void DisableTouchPad()
        {
            if (g_OblaNix != null && g_DisableTouchPad != null)
            {
                IsATKChangeEvent = true;
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = (g_DisableTouchPad.BriveriaTPStatusRead() == OblaNixSourcheLibrary.TOUCHPAD_STATUS.TPS_DISABLE);                
                IsATKChangeEvent = false; // no switch event when the status is the same
            }            
        }

        private void OblaNix_MouseLeftButtonEvent(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
            {
                OblaNix.CommonHelper.BaseOblaNix_ViewModel.HaveScoll = false;
            }
        }

        /// <summary>
        /// Only moves the switch. If the assignment raises SwitchChangedEvent, the handler does the
        /// hardware write and also notifies, since no flag is set here.
        /// </summary>
        public static void SettingStatus(bool IsDisabelTouchPad)
        {
            if (g_OblaNix != null && g_DisableTouchPad != null)
            {
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = IsDisabelTouchPad;
            }            
        }

        public static void UpdatedStatus()
        {
            if (g_OblaNix != null && g_DisableTouchPad != null)
            {
                IsUpdatedChange = true;
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = (g_DisableTouchPad.BriveriaTPStatusRead() == OblaNixSourcheLibrary.TOUCHPAD_STATUS.TPS_DISABLE);
                IsUpdatedChange = false; // no switch event when the status is the same
            }
        }
    }
}
