/*
 * Gathers the pictures of the Wi-Fi Direct connection panel: the computer, the arrow between
 * devices, the QR code and two phone variants. The static constructor reads all of them from the
 * UI resource assembly in one pass, before any field is first read. They stay null if
 * BaseMainWindow.UsedUIResource is empty at that point.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ValraRen.Model;

namespace OblaNix.Panel.Model
{
    public static class BaseWifiDirectConnectPanel
    {
        public static ImageSource ComputerImage;
        public static ImageSource ArrowImage;
        /// <summary>
        /// Index 0 is the plain phone icon and index 1 the trusted phone icon, in the order
        /// LoadUILibrary builds them.
        /// </summary>
        public static ImageSource[] PhoneImage;
        /// <summary>The QR code of the phone application, shown while the pointer is over the connect button</summary>
        public static ImageSource QRCodeImage;

        static BaseWifiDirectConnectPanel()
        {
            if (!String.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
                LoadUILibrary(BaseMainWindow.UsedUIResource);
        }

        private static void LoadUILibrary(string UsedUIResource)
        {
            ComputerImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/wifi_direct_connected/NB_icon.png"));
            ArrowImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/wifi_direct_connected/arrow.png"));
            QRCodeImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/wifi_direct_connected/QRCode.png"));
            PhoneImage = new BitmapImage[]
            {
                new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/wifi_direct_connected/phone_icon.png")),
                new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/wifi_direct_connected/phone_trust_icon.png")),
            };
        }
    }
}
