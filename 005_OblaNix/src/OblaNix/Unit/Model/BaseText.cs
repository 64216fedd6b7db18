/*
 * Keeps the text-box background images, normal and focused, which are loaded from the resource
 * assembly named by BaseMainWindow.UsedUIResource when the class is first used, along with a fixed
 * width ratio.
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
    /// <summary>
    /// For save textbox static ratio
    /// </summary>
    public static class BaseText
    {
        /// <summary>
        /// Index 0 holds the profile_settings image and index 1 the tubor_gear_settings image; both
        /// arrays stay null if no resource name was set.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapImage[] OnNormalBitmapImage = null;
        public static System.Windows.Media.Imaging.BitmapImage[] OnFocusedBitmapImage = null;
        /// <summary>
        /// Fixed value that does not depend on the loaded images and is set even when they are not
        /// loaded.
        /// </summary>
        public static readonly double SwitchImageWidthRatio = 0.5826;

        static BaseText()
        {
            if (!String.IsNullOrEmpty(ValraRen.Model.BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(ValraRen.Model.BaseMainWindow.UsedUIResource);
            }
        }

        private static void LoadUILibrary(string UsedUIResource)
        {
            OnNormalBitmapImage = new System.Windows.Media.Imaging.BitmapImage[]
            {
                new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource +";Component/Images/profile_settings/text_box.png", UriKind.Absolute)),
                new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource +";Component/Images/tubor_gear_settings/text_box.png", UriKind.Absolute)),
            };
            // The focused images come from the same two files as the normal ones, so the box looks
            // the same with or without focus, though each array gets its own BitmapImage objects.
            OnFocusedBitmapImage = new System.Windows.Media.Imaging.BitmapImage[] 
            {
                new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource +";Component/Images/profile_settings/text_box.png", UriKind.Absolute)) ,
                new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource +";Component/Images/tubor_gear_settings/text_box.png", UriKind.Absolute)) 
            };
        }
    }
}
