/*
 * Caches one shared combo-box scroll-bar image, the same path ELVAVELScrollBarGrid uses. The
 * static constructor loads it on first access only if BaseMainWindow.UsedUIResource is non-empty;
 * otherwise the field stays null.
 */
using System.Windows.Media.Imaging;
using System;
using ValraRen.Model;

namespace OblaNix.Unit.Model
{
    public static class ELVAVELScrollBarImage
    {
        public static BitmapImage ScrollIBarBitmapImage;
        static ELVAVELScrollBarImage()

        {
            if (!string.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(BaseMainWindow.UsedUIResource);
            }
        }

        static void LoadUILibrary(string UsedUIResource)
        {
            ScrollIBarBitmapImage = new BitmapImage(
                   new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile_settings/combo_box_scrollbar.png")
                );
        }
    }
}
