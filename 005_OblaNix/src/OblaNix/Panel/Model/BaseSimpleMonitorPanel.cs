/*
 * Supplies two shared images, a triangle marker and the monitor panel background, built from the
 * UI resource assembly on first access. All members are static, so no instance is needed to read
 * them.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using ValraRen.Model;

namespace OblaNix.Panel.Model
{
    public class BaseSimpleMonitorPanel
    {
        public static ImageSource SimpleMonitorPanelBitmapImage;
        public static ImageSource TriangleImage;

        static BaseSimpleMonitorPanel()
        {
            // With no resource name, both images remain null.
            if (!String.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
                LoadUILibrary(BaseMainWindow.UsedUIResource);
        }

        private static void LoadUILibrary(string UsedUIResource)
        {
            TriangleImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/app/triangle.png"));
            SimpleMonitorPanelBitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/turbo_gear/turbo_gaer_bg.png"));
        }
    }
}
