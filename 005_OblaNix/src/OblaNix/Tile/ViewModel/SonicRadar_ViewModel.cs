/*
 * Shows a tile that launches a fixed-path executable when clicked. IsInstalled stores the path in
 * a static field, or stores an empty string if the file is missing, and the load handler calls it
 * before hooking both left-button events. On release, and only if the shared HaveScoll flag is not
 * set, the handler launches the path and then calls the main window status callback if one is set.
 * Every button event clears the flag.
 */
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.IO;

using ValraRenLibrary;
using OblaNix.Tile.View;
using OblaNix.CommonHelper;

namespace OblaNix.Tile.ViewModel
{
    public class SonicRadar_ViewModel : BaseAppTile_ViewModel
    {
        static string g_InstalledPath;
        SonicRadar g_SonicRadar;

        public static bool IsInstalled()
        {
            g_InstalledPath = "C:\\Program Files\\BRIVERIATeKcomputer.Inc\\SS2\\UserInterface\\SonicRadar.exe";
            if (File.Exists(g_InstalledPath))
                return true;
            g_InstalledPath = string.Empty;
            return false;
        }

        public SonicRadar_ViewModel() : base(0, "SonicRadar_icon.png") { }

        protected override void OblaNix_Loaded(object sender) {
            g_SonicRadar = sender as SonicRadar;
            IsInstalled(); // sets the path the tile launches
            if (g_SonicRadar != null) {
                g_SonicRadar.MouseLeftButtonDown += g_SonicRadar_MouseLeftButtonEvent;
                g_SonicRadar.MouseLeftButtonUp += g_SonicRadar_MouseLeftButtonEvent;
            }
        }

        void g_SonicRadar_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e) {
            // Down and up events both arrive here, but only a release launches the app. Clearing
            // the flag afterwards means a scroll suppresses just one click.
            if (e.ButtonState == MouseButtonState.Released) {
                if (!BaseOblaNix_ViewModel.HaveScoll) {
                    LaunchApp(g_InstalledPath);
                    if (BaseOblaNix_ViewModel.g_MainWindowStatusEvent != null) {
                        BaseOblaNix_ViewModel.g_MainWindowStatusEvent();
                    }
                }
            }
            BaseOblaNix_ViewModel.HaveScoll = false;
        }
    }; // End of class
} // End of namespace
