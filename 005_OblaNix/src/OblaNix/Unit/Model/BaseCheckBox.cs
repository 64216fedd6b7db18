/*
 * Keeps four shared check-box images, checked and unchecked each in a normal and a hover form,
 * loaded from the assembly named by BaseMainWindow.UsedUIResource. The static constructor loads
 * them on first access only when that name is non-empty; otherwise the fields start out null.
 */
using System.Windows.Media.Imaging;
using System;
using ValraRen.Model;
namespace OblaNix.Unit.Model
{
    public static class BaseCheckBox
    {
       
        public static BitmapImage ChoosedOnNormalBitmapImage;
        public static BitmapImage ChoosedOnOverBitmapImage;
        public static BitmapImage UnChoosedOnOverBitmapImage;
        public static BitmapImage UnChoosedOnNormalBitmapImage;

        static BaseCheckBox()

        {
            if (!string.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(BaseMainWindow.UsedUIResource);
            }
        }

      

        /// <summary>
        /// Being public, it can be called again, for example after UsedUIResource changes, and it
        /// overwrites all four fields with newly built images.
        /// </summary>
        public static void LoadUILibrary(string UsedUIResource)
        {
            ChoosedOnNormalBitmapImage = new BitmapImage(
                      new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/resource_release_settings/check_box_checked.png")
                );
            ChoosedOnOverBitmapImage = new BitmapImage(
                   new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/resource_release_settings/check_box_checked_hover.png")
                   );
            UnChoosedOnOverBitmapImage = new BitmapImage(
                        new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/resource_release_settings/check_box_hover.png")
                        );
            UnChoosedOnNormalBitmapImage = new BitmapImage(
                        new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/resource_release_settings/check_box_normal.png")
                        );
        }
    }

}
