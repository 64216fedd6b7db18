using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.Model
{
    public static class BasePageDot
    {
        /// PageDot
        public static BitmapImage FocusBitmapImage;
        public static BitmapImage NormalBitmapImage;
        public static BitmapImage OverBitmapImage;

        // Static constructor to avoid performance penalty in Constructor
        static BasePageDot()
        {
            // With no resource assembly set at first access, all three images stay null for the
            // life of the process.
            if (!String.IsNullOrEmpty(ValraRen.Model.BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(ValraRen.Model.BaseMainWindow.UsedUIResource);
            }
        }

        private static void LoadUILibrary(string UsedUIResource)
        {
            FocusBitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/app/anchor_focus.png"));

            NormalBitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/app/anchor_normal.png"));

            OverBitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/app/anchor_hover.png"));
        }
    }
}
