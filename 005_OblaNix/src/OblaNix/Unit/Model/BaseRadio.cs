/*
 * Caches the radio-button images for each combination of chosen or unchosen with normal, hover or
 * disabled, loaded as pack URIs from the resource assembly named by BaseMainWindow.UsedUIResource.
 * The static constructor loads them on first use of the class when that name is set; otherwise
 * every array stays null until LoadUILibrary is called.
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
    public static class BaseRadio
    {
        /// <summary>
        /// After loading, each of these arrays has exactly one element at index 0; readers must
        /// handle null before then.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapImage[] ChoosedOnNormalBitmapImage = null;
        public static System.Windows.Media.Imaging.BitmapImage[] ChoosedOnDisableBitmapImage = null;
        public static System.Windows.Media.Imaging.BitmapImage[] ChoosedOnOverBitmapImage = null;
        public static System.Windows.Media.Imaging.BitmapImage[] UnChoosedOnDisableBitmapImage = null;
        public static System.Windows.Media.Imaging.BitmapImage[] UnChoosedOnOverBitmapImage = null;
        public static System.Windows.Media.Imaging.BitmapImage[] UnChoosedOnNormalBitmapImage = null;

        /// <summary>
        /// C# runs this once, just before the first access to any static member, so a
        /// UsedUIResource set after that point is only picked up if LoadUILibrary is called again.
        /// </summary>
        static BaseRadio()
        {
            if (!String.IsNullOrEmpty(ValraRen.Model.BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(ValraRen.Model.BaseMainWindow.UsedUIResource);
            }
        }

        public static void LoadUILibrary(string UsedUIResource)
        {
            
            ChoosedOnNormalBitmapImage = new System.Windows.Media.Imaging.BitmapImage[] {
                new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource +";Component/Images/profile_settings/radio_btn_selected.png", UriKind.Absolute))};
            
            ChoosedOnDisableBitmapImage = new System.Windows.Media.Imaging.BitmapImage[] {
                    new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource +";Component/Images/profile_settings/radio_btn_selected_disable.png", UriKind.Absolute))};
            ChoosedOnOverBitmapImage = new System.Windows.Media.Imaging.BitmapImage[] {
            new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource +";Component/Images/profile_settings/radio_btn_selected_hover.png", UriKind.Absolute))};
            UnChoosedOnOverBitmapImage = new System.Windows.Media.Imaging.BitmapImage[] {
            new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource +";Component/Images/profile_settings/radio_btn_hover.png", UriKind.Absolute))};
            

            UnChoosedOnDisableBitmapImage = new System.Windows.Media.Imaging.BitmapImage[] {
                new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource +";Component/Images/profile_settings/radio_btn_normal_disable.png", UriKind.Absolute)) };
            UnChoosedOnNormalBitmapImage = new System.Windows.Media.Imaging.BitmapImage[] {
                new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource +";Component/Images/profile_settings/radio_btn_normal.png", UriKind.Absolute)) };
            
        }

    }

}
