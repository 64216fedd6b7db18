/*
 * Holds the ESS tile background and icon images. The static constructor loads them once through
 * pack URIs from the resource assembly named by BaseMainWindow.UsedUIResource. If that name is
 * null or empty when the class is first used, all three fields stay null and are never loaded
 * afterwards.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ValraRen.Model;

namespace OblaNix.Tile.Model
{
    public static class BaseEssTileModel
    {
        public static ImageBrush AppTileBackgroundImage;
        public static BitmapImage AppTileBackgroundImage2;
        public static BitmapImage EssImage;

        /// <summary>
        /// This runs on first access to the class, so UsedUIResource must already be set by then.
        /// </summary>
        static BaseEssTileModel()
        {
            if (!string.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(BaseMainWindow.UsedUIResource);
            }
        }

        private static void LoadUILibrary(string UsedUIResource)
        {
            // The same image file is loaded twice: once wrapped in an ImageBrush and once as a
            // plain BitmapImage for the second field.
            AppTileBackgroundImage = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/app/ess_tile.png")));
            AppTileBackgroundImage2 = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/app/ess_tile.png"));
            EssImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/app/ESS_icon.png"));
        }
    }
}
