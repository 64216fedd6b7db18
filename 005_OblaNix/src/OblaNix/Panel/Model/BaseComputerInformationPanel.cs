/*
 * Provides the system information background, wrapped in an ImageBrush so it can paint a panel
 * directly, loaded once from the UI resource assembly on first use of the class.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using ValraRen.Model;

namespace OblaNix.Panel.Model
{
     public static class BaseComputerInformationPanel
    {
        public static ImageBrush ComputerInformationImage;

        static BaseComputerInformationPanel()
        {
            // The name is read only here, so a later change of UsedUIResource does not reload the
            // brush.
            if (!String.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
                LoadUILibrary(BaseMainWindow.UsedUIResource);
        }

        private static void LoadUILibrary(string UsedUIResource)
        {
            ComputerInformationImage = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/system_info/sys_bg.png")));
        }
    }
}
