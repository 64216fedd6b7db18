/*
 * Holds the four button images of a profile entry, one for each pairing of selected or unselected
 * state with normal or pointer-over look. They are loaded from the UI resource assembly the first
 * time any field is read. If BaseMainWindow.UsedUIResource is empty at that moment, all four stay
 * null and are never loaded later.
 */
using System;
using System.Windows.Media.Imaging;
using ValraRen.Model;

namespace OblaNix.Panel.Model
{
    public static class BaseELVAVELGamingModePanel
    {
        public static BitmapImage OnUnSelectedOnNormalBitmapImage;
        public static BitmapImage OnUnSelectedOnOverBitmapImage;
        public static BitmapImage OnSelectedOnNormalBitmapImage;
        public static BitmapImage OnSelectedOnOverBitmapImage;

        static BaseELVAVELGamingModePanel()
        {
            if (!String.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
                LoadUILibrary(BaseMainWindow.UsedUIResource);
        }

        private static void LoadUILibrary(string UsedUIResource)
        {
            // Unselected states use the normal and hover pictures, and selected states use the
            // focus and focus-hover ones.
            OnUnSelectedOnNormalBitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile/profile_normal.png"));
            OnUnSelectedOnOverBitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile/profile_hover.png"));
            OnSelectedOnNormalBitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile/profile_focus.png"));
            OnSelectedOnOverBitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/profile/profile_focus_hover.png"));
        }
    }
}
