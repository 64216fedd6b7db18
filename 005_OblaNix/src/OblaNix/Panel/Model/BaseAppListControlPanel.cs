/*
 * Loads the title bar image for the app list from the UI resource assembly named by
 * BaseMainWindow.UsedUIResource, once, when the class is first used.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ValraRen.Model;

namespace OblaNix.Panel.Model
{
    public static class BaseAppListControlPanel
    {
        public static ImageSource TitleBarBitmapImage;

        static BaseAppListControlPanel()
        {
            // If no resource name is set at that moment, TitleBarBitmapImage stays null.
            if (!String.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
                LoadUILibrary(BaseMainWindow.UsedUIResource);
        }

        private static void LoadUILibrary(string UsedUIResource)
        {
            TitleBarBitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/app/title_bar.png"));
        }
    }
}
