using System;

namespace OblaNix.Tile.Model
{
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using ValraRen.Model;

    static public class BaseAppTileModel
    {
        static public ImageBrush AppTileBackgroundImage;
        static public BitmapImage AppTileStatusImage;
        static public BitmapImage AppTileBackgroundImage2;
        //----------------------------------------------------------

        static BaseAppTileModel ()
        {
            // Runs once, before the first static member access, so a later change to
            // UsedUIResource has no effect on these fields.
            LoadUILibrary(BaseMainWindow.UsedUIResource);
        }

        static private void LoadUILibrary(string UsedUIResource)
        {
            if (string.IsNullOrEmpty(UsedUIResource) == true)
            {
                return;
            }
            AppTileBackgroundImage2 = new BitmapImage(new Uri(("pack://application:,,,/" + UsedUIResource + ";Component/Images/app/app_tile.png")));
            // The brush wraps the same bitmap that AppTileBackgroundImage2 holds.
            AppTileBackgroundImage = new ImageBrush(AppTileBackgroundImage2);
            AppTileStatusImage = new BitmapImage(new Uri(("pack://application:,,,/" + UsedUIResource + ";Component/Images/app/triangle.png")));
        }
    }

    static public class BaseLaunchAppTileModel
    {
        static public BitmapImage[] DefaultGamingModeImage;


        static BaseLaunchAppTileModel()
        {
            if (string.IsNullOrEmpty(BaseMainWindow.UsedUIResource)==false)
            {
               LoadUILibrary(BaseMainWindow.UsedUIResource);
            }
        }

        static private void LoadUILibrary(string UsedUIResource)
        {
            DefaultGamingModeImage = new BitmapImage[4];
            DefaultGamingModeImage[0] = new BitmapImage(new Uri(("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile/default_pic_fighting.png")));
            DefaultGamingModeImage[1] = new BitmapImage(new Uri(("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile/default_pic_racing.png")));
            DefaultGamingModeImage[2] = new BitmapImage(new Uri(("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile/default_pic_rts.png")));
            DefaultGamingModeImage[3] = new BitmapImage(new Uri(("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile/default_pic_shotting.png")));
        }
    }

}
