/*
 * Loads the empty progress-bar background and two full-bar foreground images, and derives from the
 * background's pixel size two part sizes. These are a left-part width and a lower-part height, for
 * code that slices the bar image. Unlike the sibling image classes, LoadUILibrary is public, so it
 * can be called again to reload the images and recompute both sizes for another resource assembly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

namespace OblaNix.Unit.Model
{
    public static class BaseProgressBar
    {
        public static BitmapImage BackgroundBitmapImage;
        public static BitmapImage[] ForegroundFullBitmapImage;

        public static int PartWidthImageSize;
        public static int PartHeightImageSize;

        private static double DEFAULT_LEFT_PART_IMAGE_WIDTH_RADIO = 0.18;
        public static double DEFAULT_LOW_PART_IMAGE_HEIGHT_RADIO = 0.4348;

        // Static constructor to avoid performance penalty in Constructor
        static BaseProgressBar()
        {
            if (!String.IsNullOrEmpty(ValraRen.Model.BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(ValraRen.Model.BaseMainWindow.UsedUIResource);
            }
        }

        public static void LoadUILibrary(string UsedUIResource)
        {
            BackgroundBitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/turbo_gear/progress_bar_0%.png"));
            // The left part is 18% of the background width, rounded; for a 200 px wide image that
            // gives 36.
            PartWidthImageSize = (int)Math.Round(BackgroundBitmapImage.PixelWidth * DEFAULT_LEFT_PART_IMAGE_WIDTH_RADIO);
            // The lower part is 43.48% of the background height, rounded; a 46 px tall image gives
            // 20.0008, which rounds to 20.
            PartHeightImageSize = (int)Math.Round(BackgroundBitmapImage.PixelHeight * DEFAULT_LOW_PART_IMAGE_HEIGHT_RADIO);
            ForegroundFullBitmapImage = new BitmapImage[] { new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/turbo_gear/progress_bar_full.png")),
                                                     new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/turbo_gear/progress_bar2_full.png"))};
        }
    }
}
