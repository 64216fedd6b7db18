/*
 * Exposes the icon drawn on the manual turbo gear settings panel, loaded once from reboot_icon.png
 * in the UI resource assembly when the class is first touched.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using ValraRen.Model;

namespace OblaNix.Panel.Model
{
    public class BaseTurboGearSettingManualPanel
    {
        public static ImageSource PowerIconBitmapImage;

        static BaseTurboGearSettingManualPanel()
        {
            // Skipped when no name is set, which leaves the icon null.
            if (!String.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
                LoadUILibrary(BaseMainWindow.UsedUIResource);
        }

        private static void LoadUILibrary(string UsedUIResource)
        {
            PowerIconBitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/reboot_icon.png"));
        }
    }
}
