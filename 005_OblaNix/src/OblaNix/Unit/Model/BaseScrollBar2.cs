/*
 * Offers the same bar-and-dot image set as BaseScrollBar, without a mask and with the bar taken
 * from the app image folder. The static constructor loads everything once from the assembly in
 * BaseMainWindow.UsedUIResource. A null or empty name at first access leaves the four fields null.
 */
using ValraRen.Model;
namespace OblaNix.Unit.Model
{
    using System.Windows.Media.Imaging;
    using System;
    public static class BaseScrollBar2
    {
        public static BitmapImage OnNormalBitmapImage;
        public static BitmapImage OnOverBitmapImage;
        public static BitmapImage OnPressBitmapImage;
        public static BitmapImage BarImage;

        static BaseScrollBar2()

        {
            if (!string.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(BaseMainWindow.UsedUIResource);
            }
        }

        /// <summary>
        /// Each call makes fresh BitmapImage objects, so these are separate instances from the
        /// other slider classes even where the paths match.
        /// </summary>
        static void LoadUILibrary(string UsedUIResource)
        {
            BarImage = new BitmapImage(
                   new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/app/short2.png")
                );
            OnNormalBitmapImage = new BitmapImage(
                   new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/dot_normal.png")
                   );
            OnOverBitmapImage = new BitmapImage(
                        new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/dot_hover.png")
                        );
            OnPressBitmapImage = new BitmapImage(
                        new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/dot_click.png")
                        );
        }
    }
}
