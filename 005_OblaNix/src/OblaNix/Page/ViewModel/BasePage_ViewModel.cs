/*
 * Page view models share this base: on a window's SourceInitialized event it adjusts the window's
 * language, then runs a per-page hook. SetBlurredBackground snapshots the window, shrinks the
 * snapshot to a tenth of each side and publishes it through BlurredImage for binding. It also puts
 * a blur effect on the given image control. Window size lives in static fields, so all instances
 * share it.
 */
using System;
using System.Windows;

using OblaNix.CommonHelper;
using ValraRen.Model;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace OblaNix.Page.ViewModel
{
  public abstract class BasePage_ViewModel : BaseOblaNix_ViewModel, IROGWindow
  {
    protected static double DEFAULT_WINDOW_WIDTH = 1920;
    protected static double DEFAULT_WINDOW_HIEGHT = 1079;

    /// <summary>
    /// Static, so setting WindowWidth on any instance changes the size every page uses, yet only
    /// that instance raises the change notification.
    /// </summary>
    public static double g_WindowWidth;
    public static double g_WindowHeight;

    private ImageSource g_BlurredImage;


    public BasePage_ViewModel()
    {
    }

    public void ELVAVELWindow_SourceInitialized(Object sender, EventArgs e)
    {
      BaseMainWindow.AdjustWindowLanuang(sender as Window);

      //
      // Do page specific post-ready actions
      DoSpecificLoadSourceInitialzed(sender);
    }


    /// <summary>
    /// Override for page-specific work; it runs after the language adjustment.
    /// </summary>
    virtual protected void DoSpecificLoadSourceInitialzed(Object sender) { }


    protected void SetBlurredBackground(Window window, Image AttachedImage)
    {
      if (AttachedImage == null || window == null) { return; }

      //
      // Only to save 10% size of original window as bitmap, and zoom in then blurred
      //  for trim processing overhead.
      //
      RenderTargetBitmap bmp = new RenderTargetBitmap((int)g_WindowWidth, (int)g_WindowHeight, 96, 96, PixelFormats.Default);
      bmp.Render(window);

      // A 1920 by 1079 window gives 192 by 107, since the cast drops the .9.
      int width = (int)((double)g_WindowWidth * 0.1);
      int height = (int)((double)g_WindowHeight * 0.1);

      Rect rect_bg = new Rect(0, 0, width, height);
      DrawingGroup dGroup_bg = new DrawingGroup();
      RenderOptions.SetBitmapScalingMode(dGroup_bg, BitmapScalingMode.LowQuality);

      dGroup_bg.Children.Add(new ImageDrawing(bmp, rect_bg));

      DrawingVisual visual_bg = new DrawingVisual();
      // Disposing the context closes it, so the drawing is committed before bmp_blur renders the
      // visual.
      using (DrawingContext dc_bg = visual_bg.RenderOpen()) { dc_bg.DrawDrawing(dGroup_bg); }

      RenderTargetBitmap bmp_blur = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
      bmp_blur.Render(visual_bg);

      BlurEffect blurEffect = new BlurEffect();
      blurEffect.Radius = 30;
      AttachedImage.Effect = blurEffect;

      BlurredImage = bmp_blur;
    }


    public ImageSource BlurredImage
    {
      get { return g_BlurredImage; }
      set
      {
        g_BlurredImage = value;
        NotifyPropertyChanged("BlurredImage");
      }
    }

    public double WindowWidth
    {
      get
      {
        return g_WindowWidth;
      }
      set
      {
        g_WindowWidth = value;
        NotifyPropertyChanged("WindowWidth");
      }
    }

    public double WindowHeight
    {
      get
      {
        return g_WindowHeight;
      }
      set
      {
        g_WindowHeight = value;
        NotifyPropertyChanged("WindowHeight");
      }
    }

  }
}
