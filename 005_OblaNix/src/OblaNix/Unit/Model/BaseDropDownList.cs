/*
 * Loads and holds the normal, hover and pressed images for the drop-down button, each as a
 * two-element array so that a caller picks a visual set by index. Index 0 comes from the
 * turbo_gear image folder and index 1 from profile_settings, and ROGListImageControl reads these
 * arrays with its list-type number. The static constructor runs once, on first access to any
 * member, and fills the arrays only when the main window's UsedUIResource names a resource
 * assembly; otherwise they remain null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace OblaNix.Unit.Model
{
    public static class BaseDropDownList
    {
        /// DropDownList Image
        public static BitmapImage[] OnNormalBitmapImage;
        public static BitmapImage[] OnOverBitmapImage;
        public static BitmapImage[] OnPressBitmapImage;
        public static double DEFAULT_WIDTH;
        public static double DEFAULT_HEIGHT;
        public static BitmapImage[] ScorlBarImage;

        // Static constructor to avoid performance penalty in Constructor
        static BaseDropDownList()
        {
            // UsedUIResource must already be set before this class is first touched, because a
            // static constructor never runs a second time to load the images later.
            if (!String.IsNullOrEmpty(ValraRen.Model.BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(ValraRen.Model.BaseMainWindow.UsedUIResource);
            }
        }

        private static void LoadUILibrary(string UsedUIResource)
        {
            OnNormalBitmapImage = new BitmapImage[] { new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/turbo_gear/combo_box_normal.png")),
                                                     new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile_settings/combo_box_normal.png"))};

            OnOverBitmapImage = new BitmapImage[] { new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/turbo_gear/combo_box_hover.png")),
                                                     new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile_settings/combo_box_hover.png"))};

            OnPressBitmapImage = new BitmapImage[] { new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/turbo_gear/combo_box_click.png")),
                                                     new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile_settings/combo_box_click.png"))};
        }
    }
}
