/*
 * Shows a tile that launches a fixed-path executable when clicked and displays a status text taken
 * from the current mode. IsInstalled stores the executable path in a static field, and the load
 * handler calls it so the click handler has a path to launch. The load handler also hooks both
 * left-button events and creates a GameFirestControl. Its mode callback is passed to the tile's
 * dispatcher, where DisplayMessageChangeEvent turns the mode into a resource string. A click
 * launches only on button release and only when the shared HaveScoll flag is not set.
 */
using System;
using System.Windows;
using System.Windows.Input;

using BriveriaWin32API;
using ValraRenLibrary;
using OblaNix.Tile.View;
using OblaNix.CommonHelper;
namespace OblaNix.Tile.ViewModel
{
    public class ELVAVELGamingFirst_ViewModel : BaseAppTile_ViewModel
    {
        static string g_InstalledPath;
        ELVAVELGaminFirst g_OblaNix;
        GameFirestControl g_GameFirstContro;

        //========================================= Function =========================================


        public static bool IsInstalled()
        {
            g_InstalledPath = "C:\\Program Files (x86)\\BRIVERIA\\ELVAVEL Game First III\\gameFirst3.exe";
            if (Shlwapi.PathFileExists(g_InstalledPath))
                return true;
            // When the file is missing, the path is reset to empty, so a later click passes an
            // empty string to LaunchApp.
            g_InstalledPath = string.Empty;
            return false;
        }


        public ELVAVELGamingFirst_ViewModel()
            : base(1, "GamingFirst_icon.png")
        {
            ChangeStatusFontSize(22, 67);
        }

        protected override void OblaNix_Loaded(object sender)
        {
            g_OblaNix = sender as ELVAVELGaminFirst;
            IsInstalled(); // sets the path the tile launches
            if (g_OblaNix != null)
            {
                g_OblaNix.MouseLeftButtonDown += OblaNix_MouseLeftButtonEvent;
                g_OblaNix.MouseLeftButtonUp += OblaNix_MouseLeftButtonEvent;
                // BeginInvoke queues the update on the tile's dispatcher without blocking the
                // caller, so the resource lookup and the bound status property are touched only on
                // the UI thread.
                g_GameFirstContro = new GameFirestControl((AppList, Mode) => g_OblaNix.Dispatcher.BeginInvoke(new Action(() => DisplayMessageChangeEvent(AppList, Mode))));
            }
        }

        void DisplayMessageChangeEvent(UInt64 AppList, EGamingFirstIIIMode _currMode)
        {
            object Message = null;
            try
            {
                // The mode is shifted up by one, so a mode whose integer value is -1 maps to "OFF"
                // and 0 maps to "Optimization". Any value outside -1..3 matches no case and leaves
                // Message null.
                switch ((int)_currMode + 1)
                {
                    case 0:
                        Message = g_OblaNix.TryFindResource("OFF");
                        break;
                    case 1:
                        Message = g_OblaNix.TryFindResource("Optimization");
                        break;
                    case 2:
                        Message = g_OblaNix.TryFindResource("Game");
                        break;
                    case 3:
                        Message = g_OblaNix.TryFindResource("MediaStreaming");
                        break;
                    case 4:
                        Message = g_OblaNix.TryFindResource("FileSharing");
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception)
            {
                ;
            }
            // A missing resource or an unknown mode keeps the previous status text, but the font
            // is still adjusted.
            if (Message != null)
                AppTileDisplayStatusContent = Message.ToString();
            AdjustStatusFont();
        }

        private void OblaNix_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            // Both down and up events arrive here, and only a release launches the app. The scroll
            // flag is cleared on every button event, so a scroll blocks just one click.
            if (e.ButtonState == MouseButtonState.Released && !BaseOblaNix_ViewModel.HaveScoll)
                LaunchApp(g_InstalledPath);
            BaseOblaNix_ViewModel.HaveScoll = false;
        }
    }; // End of class 
} // End of namespace
