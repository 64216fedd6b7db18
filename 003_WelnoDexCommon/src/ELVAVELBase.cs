using System;
using System.Windows;

namespace WelnoDex.Common
{
    public delegate void OblaNixEventHandler(object sender, object value);

    public delegate void OblaNixSizeChangeDelegate();

    /// <summary>
    /// Scales of the main window against its design size, the UI resources in use, and the styles and strings of the controls
    /// </summary>
    public static class ELVAVELBase
    {
        private static double g_WidthScale = 1;
        private static double g_HeightScale = 1;

        public static bool IsHDResource = true;

        public static string UsedUIResourcePath = "pack://application:,,,/ROG_UIResource_HD;Component/Image/";

        public static event OblaNixSizeChangeDelegate OblaNixSizeChangeEvent;

        public static double WidthScale
        {
            get { return g_WidthScale; }
            set
            {
                g_WidthScale = value;
                if (OblaNixSizeChangeEvent != null)
                    OblaNixSizeChangeEvent();
            }
        }

        public static double HeightScale
        {
            get { return g_HeightScale; }
            set
            {
                g_HeightScale = value;
                if (OblaNixSizeChangeEvent != null)
                    OblaNixSizeChangeEvent();
            }
        }

        public static ResourceDictionary LoadResource()
        {
            ResourceDictionary ComponentDic = new ResourceDictionary();
            if (IsHDResource == true)
                ComponentDic.Source = new Uri("pack://application:,,,/WelnoDex;Component/UIResource/ELVAVEL_UIResource_HD.xaml");
            else
                ComponentDic.Source = new Uri("pack://application:,,,/WelnoDex;Component/UIResource/ELVAVEL_UIResource_4K.xaml");
            return ComponentDic;
        }
    }
}
