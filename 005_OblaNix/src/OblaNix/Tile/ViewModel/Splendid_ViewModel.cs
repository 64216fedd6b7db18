/*
 * Backs a one-cell tile that shows the mode reported by a SplendidControl and launches the related
 * application on click. IsInstalled reads the application's path from the local-machine registry
 * and keeps it in g_InstalledPath only if that file exists. On load, the tile creates the control
 * with a mode callback posted to the UI thread. It then registers the control's file watcher and
 * calls ShowCurrMode. DisplayMessageChangeEvent turns each reported mode into a label taken from
 * the view's resources.
 */
using System;

namespace OblaNix.Tile.ViewModel
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using ValraRenLibrary;
    using Microsoft.Win32;

    public class Splendid_ViewModel : BaseAppTile_ViewModel
    {
        /// <summary>
        /// Public and static; set as a side effect of IsInstalled and emptied when the registered
        /// file is missing.
        /// </summary>
        public static string g_InstalledPath;
        private OblaNix.Tile.View.Splendid g_OblaNix = null;
        private ValraRenLibrary.SplendidControl g_SplendidControl = null;        
        //---------------------------------------
        static public bool IsInstalled()
        {
            bool bRetStatus = false;
            try
            {
                RegistryKey hKEY = Registry.LocalMachine;
                RegistryKey rKey = null;
                // On a 64-bit OS the key is read under Wow6432Node, where the registry keeps
                // entries of 32-bit applications.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    rKey = hKEY.OpenSubKey(@"SOFTWARE\Wow6432Node\BRIVERIA\BRIVERIA Splendid", false);
                }
                else
                {
                    rKey = hKEY.OpenSubKey(@"SOFTWARE\BRIVERIA\BRIVERIA Splendid", false);
                }

                if (rKey != null)
                {
                    // The default argument makes a missing value come back as an empty string,
                    // which skips the file check and returns false.
                    object RetValue = rKey.GetValue("Path", "");
                    if (RetValue == null)
                    {
                        return false;
                    }
                    g_InstalledPath = RetValue.ToString();
                    if (string.IsNullOrEmpty(g_InstalledPath) == false)
                    {
                        // The registered path must name an existing file, not a folder.
                        if (System.IO.File.Exists(g_InstalledPath) == true)
                        {
                            bRetStatus = true;
                        }
                        else
                        {
                            g_InstalledPath = string.Empty;
                        }
                    }
                    rKey.Close();
                }
            }
            catch (Exception ex)
            {
            }
            // Any registry or IO exception is swallowed above, so a failure reads as not
            // installed.
            return bRetStatus;
        }
        //---------------------------------------
        public Splendid_ViewModel()
            :base((int)GAMING_CENTER_CONFIG.APP_TILE_ORIGIN_WIDTH_RATE.ONE,"Splendid_icon.png")
        {

        }
        //====================================================================[基底類別覆寫區塊]
        protected override void OblaNix_Loaded(object sender)
        {            
            this.g_OblaNix = sender as OblaNix.Tile.View.Splendid;
            if (this.g_OblaNix != null)
            {
                g_OblaNix.MouseLeftButtonDown += new MouseButtonEventHandler(this.OblaNix_MouseLeftButtonEvent);
                g_OblaNix.MouseLeftButtonUp += new MouseButtonEventHandler(this.OblaNix_MouseLeftButtonEvent);
                // BeginInvoke queues DisplayMessageChangeEvent on the UI thread and returns at
                // once, unlike the blocking Invoke in the sound tile.
                g_SplendidControl = new ValraRenLibrary.SplendidControl((AppList, Mode) => g_OblaNix.Dispatcher.BeginInvoke(new Action(() => DisplayMessageChangeEvent(AppList, Mode))));
                g_SplendidControl.RegisterFileSystemWatcher();
                g_SplendidControl.ShowCurrMode();
            }
        }

        private void DisplayMessageChangeEvent(UInt64 AppList, ESplendidMode _currSplendidMode)
        {
            // Stays null for ESM_NONE, for modes with no case and when a key is not found, since
            // TryFindResource then returns null; a null leaves the current status text untouched.
            object desiredMode = null;
            try
            {
                switch (_currSplendidMode)
                {
                    case ESplendidMode.ESM_STANDARD: { desiredMode = this.g_OblaNix.TryFindResource("Normal"); } break;
                    case ESplendidMode.ESM_MOVIE: { desiredMode = this.g_OblaNix.TryFindResource("Theater"); } break;
                    case ESplendidMode.ESM_GAMMA: { desiredMode = this.g_OblaNix.TryFindResource("Vivid"); } break;                    
                    case ESplendidMode.ESM_NORMAL: { desiredMode = this.g_OblaNix.TryFindResource("Gamma"); } break;
                    case ESplendidMode.ESM_SOFTNESS: { desiredMode = this.g_OblaNix.TryFindResource("Soft"); } break;
                    case ESplendidMode.ESM_MANUALMODE: { desiredMode = this.g_OblaNix.TryFindResource("Manual"); } break;
                    case ESplendidMode.ESM_EYECARE: { desiredMode = this.g_OblaNix.TryFindResource("Eyecare"); } break;
                    case ESplendidMode.ESM_NONE:
                        break;
                }
            }
            catch (Exception ex)
            {

            }
            if (null != desiredMode)
            {
                this.AppTileDisplayStatusContent = desiredMode.ToString();
            }
        }        

        /// <summary>
        /// 使用者點擊TILE後開啟SPLENDID APP
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OblaNix_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            // Acts only on the button release; the down event also reaches here because both
            // events are wired to this handler.
            if (e.ButtonState == MouseButtonState.Released)
            {
                if (OblaNix.CommonHelper.BaseOblaNix_ViewModel.HaveScoll == false)
                {
                    // The main-window status event is raised only when LaunchApp reports success.
                    if (g_SplendidControl.LaunchApp() == true)
                    {
                        if (OblaNix.CommonHelper.BaseOblaNix_ViewModel.g_MainWindowStatusEvent != null)
                        {
                            OblaNix.CommonHelper.BaseOblaNix_ViewModel.g_MainWindowStatusEvent();
                        }
                    }
                }
            }
            // Reset on every left-button event, so a stale scroll flag cannot block the next
            // click.
            OblaNix.CommonHelper.BaseOblaNix_ViewModel.HaveScoll = false;
        }
    }
}
