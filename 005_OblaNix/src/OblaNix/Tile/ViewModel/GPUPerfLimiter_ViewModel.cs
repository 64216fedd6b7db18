/*
 * Shows why the GPU's performance is being limited on a tile and rereads that reason every three
 * seconds while the tile is enabled. The static IsInstalled creates the shared ROGGPUControlHelper
 * and reads the current policy ID into the shared ProlicyID, releasing the helper when either step
 * fails. On load, the view model makes sure the helper exists, shows the label for the current ID,
 * and starts a DispatcherTimer that the tile's enabled state starts and stops. Each tick rereads
 * the ID, refreshes the label and reports a new ID through RelayCommandHelper and
 * NotifyStatusChangedEvent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ROGGPUControlLibrary;
using ValraRenCommonLibrary;
using ValraRenLibrary;
using OblaNix.Tile.Model;
using OblaNix.Tile.View;

namespace OblaNix.Tile.ViewModel
{
    public class GPUPerfLimiter_ViewModel : BaseAppTile_ViewModel
    {
        /// <summary>
        /// Static, so IsInstalled and every instance share one helper and one policy ID; null means
        /// the helper is not available.
        /// </summary>
        private static ROGGPUControlHelper g_ROGGPUControlHelper = null;
        private static int ProlicyID = 0;
        private GPUPerfLimiter g_OblaNix = null;
        private DispatcherTimer g_displathcerTimer = null;

        public static bool IsInstalled()
        {
            bool IsInstalled = false;
            g_ROGGPUControlHelper = new ROGGPUControlHelper();
            if (g_ROGGPUControlHelper.Initialization(1) == true)
            {
                // Reports installed only when initialization succeeds and GetPerfLimiter returns
                // 0.
                IsInstalled = (g_ROGGPUControlHelper.GetPerfLimiter(ref ProlicyID) == 0);
            }
            
            if(IsInstalled == false)
            {
                g_ROGGPUControlHelper.UnInitialization();
                g_ROGGPUControlHelper = null;
            }

            return IsInstalled;
        }

        public GPUPerfLimiter_ViewModel() :
            base(1, "GPU_icon.png")
        {
        }

        protected override void OblaNix_Loaded(object sender)
        {
            g_OblaNix = sender as GPUPerfLimiter;
            if(g_OblaNix != null)
            {
                // If this check fails, the helper stays null and every timer tick does nothing.
                if (g_ROGGPUControlHelper == null)
                    IsInstalled();
                g_OblaNix.IsEnabledChanged += g_OblaNix_IsEnabledChanged;
                DisplayMessageChangeEvent();

                g_displathcerTimer = new DispatcherTimer();
                // A new timer's interval starts at zero, so adding three seconds makes it exactly
                // three.
                g_displathcerTimer.Interval += new TimeSpan(0, 0, (int)TimeSpan.FromSeconds(3).TotalSeconds);
                g_displathcerTimer.Tick += new EventHandler(g_displathcerTimer_Tick);
                // A tile that loads while disabled waits for IsEnabledChanged to start the timer.
                if (g_OblaNix.IsEnabled)
                    g_displathcerTimer.Start();
            }
        }

        void g_OblaNix_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                g_displathcerTimer.Start();
            }
            else
            {
                g_displathcerTimer.Stop();
            }
        }

        void g_displathcerTimer_Tick(object sender, EventArgs e)
        {
            if(g_ROGGPUControlHelper != null)
            {
                g_ROGGPUControlHelper.GetPerfLimiter(ref ProlicyID);
                DisplayMessageChangeEvent();

                // the companion program reads the policy when told of the change, and relays it to the phone
                if (RelayCommandHelper.GPUPerLimiterID != ProlicyID)
                {
                    // The ID is recorded before notifying, so each change is reported once rather
                    // than on every tick.
                    RelayCommandHelper.GPUPerLimiterID = ProlicyID;
                    if (NotifyStatusChangedEvent != null)
                        NotifyStatusChangedEvent(ROGSYNCFUNC.REGISTRY_NOTIFY_CHANGE, ProlicyID);
                }
            }
        }

        private void DisplayMessageChangeEvent()
        {
            object obj = null;

            try
            {
                // IDs 0 to 5 map to labels; any other ID leaves obj null, so the displayed text is
                // left as it was.
                switch (ProlicyID)
                {
                    case 0:
                        {
                            obj = "POWER";
                            break;
                        }
                    case 1:
                        {
                            obj = "THERMAL";
                            break;
                        }
                    case 2:
                        {
                            obj = "Voltage";
                            break;
                        }
                    case 3:
                        {
                            obj = "OPERATING";
                            break;
                        }
                    case 4:
                        {
                            obj = "UTILIZATION";
                            break;
                        }
                    case 5:
                        {
                            obj = "SLI GPU BOOST SYNC";
                            break;
                        }
                }
            }
            catch
            {
            }
            if (obj != null)
                AppTileDisplayStatusContent = obj.ToString();
        }
    }
}
