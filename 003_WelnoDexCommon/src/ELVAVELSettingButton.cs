/*
 * A settings button that, once loaded, takes its four state images from a shared static set and
 * shows the normal one. It then sizes itself and follows the global size-change event and its own
 * enabled state. On unload it leaves the global event again.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WelnoDex.Common
{
    public class ELVAVELSettingButton : ELVAVELIconBotton
    {
        public ELVAVELSettingButton()
        {
            Loaded += new RoutedEventHandler(ELVAVELWindowCloseButton_Loaded);
            Unloaded += new RoutedEventHandler(UserControl_Unloaded);
        }
        private void ELVAVELWindowCloseButton_Loaded(object sender, RoutedEventArgs e)
        {
            BackgroundImage = ELVAVELSettingButtonImage.BackgroundImage;
            Source = (ImageSource)BackgroundImage[0];
            ELVAVELComponent_ChangeSize();
            // A static event holds a reference to this control, so the matching removal on unload
            // is what lets the control be released.
            ELVAVELBase.OblaNixSizeChangeEvent += new OblaNixSizeChangeDelegate(ELVAVELComponent_ChangeSize);
            IsEnabledChanged += new DependencyPropertyChangedEventHandler(ELVAVELComponent_IsEnabledChanged);
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // A new delegate removes the earlier one because delegates to the same method and
            // target compare equal.
            ELVAVELBase.OblaNixSizeChangeEvent -= new OblaNixSizeChangeDelegate(ELVAVELComponent_ChangeSize);
        }

        private static class ELVAVELSettingButtonImage
        {
            public static BitmapImage[] BackgroundImage = new BitmapImage[4];

            /// <summary>
            /// Runs once, before first use, so every button shares the same four bitmaps.
            /// </summary>
            static ELVAVELSettingButtonImage()
            {
                LoadUILibrary();
            }

            private static void LoadUILibrary()
            {
                // The Uri constructor needs an absolute URI here, so UsedUIResourcePath must be
                // absolute and end with a separator.
                BackgroundImage[0] = new BitmapImage(new Uri(ELVAVELBase.UsedUIResourcePath + "briveria_elvavel_btn_settings_normal.png"));
                BackgroundImage[1] = new BitmapImage(new Uri(ELVAVELBase.UsedUIResourcePath + "briveria_elvavel_btn_settings_hover.png"));
                BackgroundImage[2] = new BitmapImage(new Uri(ELVAVELBase.UsedUIResourcePath + "briveria_elvavel_btn_settings_press.png"));
                BackgroundImage[3] = new BitmapImage(new Uri(ELVAVELBase.UsedUIResourcePath + "briveria_elvavel_btn_settings_disable.png")); 
            }
        }
    }
}
