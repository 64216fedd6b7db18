using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WelnoDex.Common
{
    /// <summary>
    /// Image that takes the mouse only on its opaque pixels
    /// </summary>
    public class OpaqueClickableImage : Image
    {
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            if (!IsOpaque(Source as BitmapSource, hitTestParameters.HitPoint, ActualWidth, ActualHeight))
                return null;
            return base.HitTestCore(hitTestParameters);
        }

        internal static bool IsOpaque(BitmapSource image, Point point, double width, double height)
        {
            if (image == null || width <= 0 || height <= 0)
                return false;

            int x = (int)(point.X / width * image.PixelWidth);
            int y = (int)(point.Y / height * image.PixelHeight);
            if (x < 0 || y < 0 || x >= image.PixelWidth || y >= image.PixelHeight)
                return false;

            byte[] pixel = new byte[4];
            new FormatConvertedBitmap(image, PixelFormats.Bgra32, null, 0).CopyPixels(new Int32Rect(x, y, 1, 1), pixel, 4, 0);
            return pixel[3] > 5;
        }
    }
}
