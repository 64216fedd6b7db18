/*
 * Shows a tile that launches another fixed-path executable in the same directory layout as the
 * radar tile. IsInstalled stores the path in a static field, or stores an empty string if the file
 * is missing, and the load handler calls it so the click handler has a path. Both left-button
 * events go to one handler. That handler launches and calls the main window status callback only
 * on release while HaveScoll is not set, and it clears the flag on every event.
 */
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.IO;

using ValraRenLibrary;
using OblaNix.Tile.View;
using OblaNix.CommonHelper;

using Microsoft.Win32;

namespace OblaNix.Tile.ViewModel
{
    public class SonicStudio_ViewModel : BaseAppTile_ViewModel
    {
        static string g_InstalledPath;
        SonicStudio g_OblaNix;

        public static bool IsInstalled()
        {
            g_InstalledPath = "C:\\Program Files\\BRIVERIATeKcomputer.Inc\\SS2\\UserInterface\\SonicStudio.exe";
            if (File.Exists(g_InstalledPath))
                return true;
            // With the path reset to empty, a later click passes an empty string to LaunchApp.
            g_InstalledPath = string.Empty;
            return false;
        }

        public SonicStudio_ViewModel() : base(0, "SonicStudio_icon.png") { }

        protected override void OblaNix_Loaded(object sender)
        {
            g_OblaNix = sender as SonicStudio;
            IsInstalled(); // sets the path the tile launches
            if (g_OblaNix != null)
            {
                g_OblaNix.MouseLeftButtonDown += OblaNix_MouseLeftButtonEvent;
                g_OblaNix.MouseLeftButtonUp += OblaNix_MouseLeftButtonEvent;
            }
        }

        void OblaNix_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Released)
            {
                // HaveScoll is set by a slider press elsewhere, so a drag that ends on this tile
                // does not launch the app.
                if (!BaseOblaNix_ViewModel.HaveScoll)
                {
                    LaunchApp(g_InstalledPath);
                    if (BaseOblaNix_ViewModel.g_MainWindowStatusEvent != null)
                    {
                        BaseOblaNix_ViewModel.g_MainWindowStatusEvent();
                    }
                }
            }
            BaseOblaNix_ViewModel.HaveScoll = false;
        }
    }; // End of class
} // End of namespace
