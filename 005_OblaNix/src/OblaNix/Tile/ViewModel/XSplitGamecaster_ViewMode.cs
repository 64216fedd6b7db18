/*
 * Backs a tile that launches an installed application found through the registry. IsInstalled
 * reads a folder path from a registry value and looks for the executable in that folder's parent.
 * It keeps the result in the static g_InstalledPath. OblaNix_Loaded calls IsInstalled so the path
 * is current, then wires both left-button events to the click handler.
 */
using System;

namespace OblaNix.Tile.ViewModel
{
    using Microsoft.Win32;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;

    public class XSplitGamecaster_ViewMode : BaseAppTile_ViewModel
    {
        /// <summary>
        /// Private and static; it stays unchanged when IsInstalled finds nothing, so it is null
        /// until some lookup succeeds.
        /// </summary>
        static string g_InstalledPath;
        private OblaNix.Tile.View.XSplitGamecaster g_OblaNix = null;
        //-------------------------------------------------------------------
        static public bool IsInstalled()
        {
            try
            {
                RegistryKey hKEY = Registry.LocalMachine;
                RegistryKey rKey = null;
                if (Environment.Is64BitOperatingSystem == true)
                {
                    rKey = hKEY.OpenSubKey(@"SOFTWARE\Wow6432Node\SplitmediaLabs\XSplitGC\Backup", false);
                }
                else
                {
                    rKey = hKEY.OpenSubKey(@"SOFTWARE\SplitmediaLabs\XSplitGC\Backup", false);
                }

                if (rKey != null)
                {
                    // NotFound is the default for a missing value, so NotFound and a null value
                    // both mean no install.
                    object RetValue = rKey.GetValue("Cultures", "NotFound");
                    string Path = "NotFound";
                    if (RetValue != null)
                    {
                        Path = RetValue.ToString();
                    }
                    if (Path != "NotFound")
                    {
                        System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(Path);
                        if (dirInfo.Exists == true)
                        {
                            // For example, a value of C:\A\B\Cultures gives the parent C:\A\B,
                            // where the executable is expected.
                            dirInfo = dirInfo.Parent;
                            Path = dirInfo.FullName + @"\XSplit.Gamecaster.exe";
                            if (System.IO.File.Exists(Path) == true)
                            {
                                g_InstalledPath = Path;
                                return true;
                            }
                        }
                    }
                    rKey.Close();
                }
            }
            catch (Exception ex)
            {                
            }
            // Reached when any step fails or an exception was swallowed.
            return false;
        }

        public XSplitGamecaster_ViewMode()
            :base(0,"XSplit_icon.png")
        {
            
        }
        protected override void OblaNix_Loaded(object sender)
        {
            this.g_OblaNix = sender as OblaNix.Tile.View.XSplitGamecaster;
            IsInstalled(); // sets the path the tile launches
            if (this.g_OblaNix != null)
            {
                g_OblaNix.MouseLeftButtonDown += new MouseButtonEventHandler(this.OblaNix_MouseLeftButtonEvent);
                g_OblaNix.MouseLeftButtonUp += new MouseButtonEventHandler(this.OblaNix_MouseLeftButtonEvent);
            }
        }

        private void OblaNix_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Released)
            {
                if (OblaNix.CommonHelper.BaseOblaNix_ViewModel.HaveScoll == false)
                {
                    // Unlike the other tiles, the status event below is raised after every launch
                    // attempt, whatever LaunchApp does.
                    LaunchApp(@g_InstalledPath);
                    if (OblaNix.CommonHelper.BaseOblaNix_ViewModel.g_MainWindowStatusEvent != null)
                    {
                        OblaNix.CommonHelper.BaseOblaNix_ViewModel.g_MainWindowStatusEvent();
                    }
                }
            }
            // Reset on every left-button event, down or up, so only a release with HaveScoll false
            // launches.
            OblaNix.CommonHelper.BaseOblaNix_ViewModel.HaveScoll = false;
        }
    }
}
