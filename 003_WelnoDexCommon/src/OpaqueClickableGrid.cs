using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WelnoDex.Common
{
    /// <summary>
    /// Grid whose image background takes the mouse only on its opaque pixels
    /// </summary>
    public class OpaqueClickableGrid : Grid
    {
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            ImageBrush background = Background as ImageBrush;
            if (background != null && !OpaqueClickableImage.IsOpaque(background.ImageSource as BitmapSource, hitTestParameters.HitPoint, ActualWidth, ActualHeight))
                return null;
            return base.HitTestCore(hitTestParameters);
        }
    }
}
