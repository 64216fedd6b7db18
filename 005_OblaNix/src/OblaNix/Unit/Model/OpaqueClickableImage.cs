/*
 * Makes an image take clicks only where its pixels are visibly opaque, so transparent areas let
 * input fall through to what lies underneath.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace OblaNix.Unit.Model
{
    public class OpaqueClickableImage : Image
    {
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            try
            {
                var imageSource = (System.Windows.Media.Imaging.BitmapSource)Source;
                // The hit point is scaled from layout units to source pixels; an image shown 100
                // wide with a 200 px source maps X = 25 to pixel 50.
                int imageX = (int)(hitTestParameters.HitPoint.X / ActualWidth * imageSource.PixelWidth);
                int imageY = (int)(hitTestParameters.HitPoint.Y / ActualHeight * imageSource.PixelHeight);
                byte[] pixel = new byte[4];

                // Copies one pixel with a 4-byte stride, which reads the fourth byte as alpha only
                // for 32-bit formats such as Bgra32.
                imageSource.CopyPixels(new System.Windows.Int32Rect(imageX, imageY, 1, 1), pixel, 4, 0);
                // Alpha of 5 or less counts as transparent, so nearly invisible edges do not catch
                // clicks.
                if (pixel.Length == 4 && pixel[3] > 5)
                {
                    return new PointHitTestResult(this, hitTestParameters.HitPoint);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        protected override GeometryHitTestResult HitTestCore(GeometryHitTestParameters hitTestParameters)
        {
            return base.HitTestCore(hitTestParameters);
        }
    }
}
