/*
 * Supplies five shared profile-button images, unselected and selected each in normal and hover
 * forms, plus a disabled form, all from the assembly named by BaseMainWindow.UsedUIResource. The
 * static constructor runs once, before the first member access. A null or empty name at that point
 * leaves all five fields null for good, because nothing else calls the private loader.
 */
using System.Windows.Media.Imaging;
using System;
using ValraRen.Model;
namespace OblaNix.Unit.Model
{
    public static class BaseProfileButton
    {
        public static BitmapImage OnUnSelectedOnNormalBitmapImage;
        public static BitmapImage OnUnSelectedOnOverBitmapImage;
        public static BitmapImage OnSelectedOnNormalBitmapImage;
        public static BitmapImage OnSelectedOnOverBitmapImage;
        public static BitmapImage OnDisableBitmapImage;

        static BaseProfileButton()

        {
            if (!string.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(BaseMainWindow.UsedUIResource);
            }
        }

        /// <summary>
        /// The selected states use the focus images. A failure here surfaces as a
        /// TypeInitializationException from the class.
        /// </summary>
        static void LoadUILibrary(string UsedUIResource)
        {
            OnUnSelectedOnNormalBitmapImage = new BitmapImage(
                   new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile/profile_normal.png")
                );
            OnUnSelectedOnOverBitmapImage = new BitmapImage(
                   new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile/profile_hover.png")
                   );
            OnSelectedOnNormalBitmapImage = new BitmapImage(
                        new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile/profile_focus.png")
                        );
            OnSelectedOnOverBitmapImage = new BitmapImage(
                        new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile/profile_focus_hover.png")
                        );
            OnDisableBitmapImage = new BitmapImage(
                        new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile/profile_disable.png")
                        );
        }
    }
}
