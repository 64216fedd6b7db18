/*
 * Loads, once per process on first use, the images for a short slider: the bar, a mask for the
 * bar, and the dot in normal, hover and pressed states, all read from the assembly named by
 * BaseMainWindow.UsedUIResource. When that name is null or empty at first access, the static
 * constructor skips loading and the five fields remain null.
 */
using ValraRen.Model;

namespace OblaNix.Unit.Model
{
    using System.Windows.Media.Imaging;
    using System;
    public static class BaseScrollBar
    {
        public static BitmapImage OnNormalBitmapImage;
        public static BitmapImage OnOverBitmapImage;
        public static BitmapImage OnPressBitmapImage;
        public static BitmapImage BarImage;
        public static BitmapImage BarMaskImage;

        static BaseScrollBar()

        {
            if (!string.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(BaseMainWindow.UsedUIResource);
            }
        }

        /// <summary>
        /// Only the two bar images are specific to this class. The three dot images share their
        /// paths with BaseLongScrollBar and BaseScrollBar2, though each class builds its own
        /// BitmapImage objects.
        /// </summary>
        static void LoadUILibrary(string UsedUIResource)
        {
            BarImage = new BitmapImage(
                   new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/bar_short.png")
                );

            BarMaskImage = new BitmapImage(
                                new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/bar_short_mask.png")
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
