/*
 * Holds the six switch images (background, click, and on or off in normal and hover states) as
 * single BitmapImages loaded from the profile_settings folder of the resource assembly named by
 * BaseMainWindow.UsedUIResource. Loading happens only in the static constructor, on first use of
 * the class.
 */
using System;
using System.Runtime.InteropServices;  //Load *.dll
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Navigation;    //For Hyperlink
using System.Windows.Media.Imaging;
namespace OblaNix.Unit.Model
{
    public static class BaseSwitch
    {
        public static System.Windows.Media.Imaging.BitmapImage BackgroundBitmapImage = null;
        public static System.Windows.Media.Imaging.BitmapImage ClickBitmapImage = null;
        public static System.Windows.Media.Imaging.BitmapImage OffHoverBitmapImage = null;
        public static System.Windows.Media.Imaging.BitmapImage OffNormalBitmapImage = null;
        public static System.Windows.Media.Imaging.BitmapImage OnHoverBitmapImage = null;
        public static System.Windows.Media.Imaging.BitmapImage OnNormalBitmapImage = null;

        /// <summary>
        /// If UsedUIResource is null or empty when the class is first touched, every image stays
        /// null, and because LoadUILibrary is private, the class offers no later reload.
        /// </summary>
        static BaseSwitch()
        {
            if (!String.IsNullOrEmpty(ValraRen.Model.BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(ValraRen.Model.BaseMainWindow.UsedUIResource);
            }
        }

        /// <summary>
        /// Each path is built from the pack URI prefix, the assembly name, ";Component/" and the
        /// image path; both hover images use the files ending in hover2.
        /// </summary>
        private static void LoadUILibrary(string UsedUIResource)
        {
            BackgroundBitmapImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile_settings/switch_bg.png", UriKind.Absolute));
            ClickBitmapImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile_settings/switch_click.png", UriKind.Absolute));
            OffHoverBitmapImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile_settings/switch_off_hover2.png", UriKind.Absolute));
            OffNormalBitmapImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile_settings/switch_off_normal.png", UriKind.Absolute));
            OnHoverBitmapImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile_settings/switch_on_hover2.png", UriKind.Absolute));
            OnNormalBitmapImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile_settings/switch_on_normal.png", UriKind.Absolute));
        }
    }

}
