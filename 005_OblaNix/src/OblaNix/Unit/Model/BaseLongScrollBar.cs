/*
 * Provides the shared images for a long slider: the bar itself and its dot in normal, hover and
 * pressed states, loaded once from the assembly in BaseMainWindow.UsedUIResource when the class is
 * first touched. If that name is null or empty at that moment, every field stays null, since the
 * private LoadUILibrary has no other caller.
 */
using ValraRen.Model;

namespace OblaNix.Unit.Model
{
    using System.Windows.Media.Imaging;
    using System;
    public static class BaseLongScrollBar
    {
        public static BitmapImage OnNormalBitmapImage;
        public static BitmapImage OnOverBitmapImage;
        public static BitmapImage OnPressBitmapImage;
        public static BitmapImage BarImage;

        static BaseLongScrollBar()

        {
            if (!string.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(BaseMainWindow.UsedUIResource);
            }
        }

        /// <summary>
        /// The dot images use the same paths as BaseScrollBar and BaseScrollBar2; only the bar
        /// image differs.
        /// </summary>
        static void LoadUILibrary(string UsedUIResource)
        {
            BarImage = new BitmapImage(
                   new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/bar_long.png")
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
