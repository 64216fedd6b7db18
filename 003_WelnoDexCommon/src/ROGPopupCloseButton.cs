/*
 * A popup close button that, on load, takes four state images from a static cache shared by all
 * instances and shows the first. It handles enabled changes, applies the current size, and joins a
 * static size-change event. On unload it leaves that event, so the static event stops holding the
 * button.
 */
using WelnoDex.Common;
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace WelnoDex.Common
{
    /// <summary>
    /// 關閉Popup的按鈕
    /// </summary>
    public class ROGPopupCloseButton : ELVAVELIconBotton
    {
        public ROGPopupCloseButton()
        {
            Loaded += new RoutedEventHandler(ROGWindowCloseButton_Loaded);
            Unloaded += new RoutedEventHandler(UserControl_Unloaded);
        }

        private void ROGWindowCloseButton_Loaded(object sender, RoutedEventArgs e)
        {
            // The first access runs the nested static constructor, so the images load only once
            // for the whole process.
            this.BackgroundImage = ROGPopupCloseImage.BackgroundImage;
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(ELVAVELComponent_IsEnabledChanged);
            // Slot 0 holds the normal-state image.
            this.Source = (System.Windows.Media.ImageSource)this.BackgroundImage[0];
            // The size is applied once here, so the button is sized before the shared event next
            // fires.
            ELVAVELComponent_ChangeSize();
            ELVAVELBase.OblaNixSizeChangeEvent += new OblaNixSizeChangeDelegate(ELVAVELComponent_ChangeSize);
        }

        /// <summary>
        /// 事件解綁
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // A new delegate still removes the one added at load, because delegate equality
            // compares target and method.
            ELVAVELBase.OblaNixSizeChangeEvent -= new OblaNixSizeChangeDelegate(ELVAVELComponent_ChangeSize);
        }

        /// <summary>
        /// 使用的圖片資源(靜態類別)
        /// </summary>
        private static class ROGPopupCloseImage
        {
            public static BitmapImage[] BackgroundImage;

            static ROGPopupCloseImage()
            {
                BackgroundImage = new BitmapImage[4];
                LoadUILibrary();
            }

            private static void LoadUILibrary()
            {
                // The resource path is read once, at first load, and is never read again.
                BackgroundImage[0] = new BitmapImage(new Uri(ELVAVELBase.UsedUIResourcePath + "briveria_rog_btn_popup_close_normal.png"));
                BackgroundImage[1] = new BitmapImage(new Uri(ELVAVELBase.UsedUIResourcePath + "briveria_rog_btn_popup_close_hover.png"));
                BackgroundImage[2] = new BitmapImage(new Uri(ELVAVELBase.UsedUIResourcePath + "briveria_rog_btn_popup_close_press.png"));
                BackgroundImage[3] = new BitmapImage(new Uri(ELVAVELBase.UsedUIResourcePath + "briveria_rog_btn_popup_close_disable.png"));
            }
        }
    }
}
