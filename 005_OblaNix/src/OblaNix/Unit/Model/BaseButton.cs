/*
 * Holds the shared button images for the normal, hover, pressed and disabled states, each as a
 * one-element array, built from pack URIs that name the assembly in BaseMainWindow.UsedUIResource.
 * The static constructor loads them once, on first access to the class, so UsedUIResource must
 * already be set by then. If it is null or empty at that moment the fields stay null for the life
 * of the process, because the private LoadUILibrary runs nowhere else.
 */
using System.Windows.Media.Imaging;
using System;
using ValraRen.Model;
namespace OblaNix.Unit.Model
{
    public static class BaseButton
    {
        public static BitmapImage[] OnNormalBitmapImage;
        public static BitmapImage[] OnOverBitmapImage;
        public static BitmapImage[] OnPressBitmapImage;
        public static BitmapImage[] OnDisableBitmapImage;

        static BaseButton()

        {
            if (!string.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(BaseMainWindow.UsedUIResource);
            }
        }


        /// <summary>
        /// Any exception raised while building an image here, inside the static constructor,
        /// surfaces as a TypeInitializationException on every later use of the class.
        /// </summary>
        static void LoadUILibrary(string UsedUIResource)
        {
            OnNormalBitmapImage = new BitmapImage[1]
                {
                    new BitmapImage(
                            new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/system_info/btn_normal.png")
                        )
                };

            OnOverBitmapImage = new BitmapImage[1]
                {
                    new BitmapImage(
                            new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/system_info/btn_hover.png")
                        )
                };

            OnPressBitmapImage = new BitmapImage[1]
                {
                    new BitmapImage(
                            new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/system_info/btn_click.png")
                        )
                };

            OnDisableBitmapImage = new BitmapImage[1]
                {
                    new BitmapImage(
                            new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/system_info/btn_disable.png")
                        )
                };
        }
    }
}
