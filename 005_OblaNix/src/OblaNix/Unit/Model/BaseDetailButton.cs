using System;
using System.Windows.Media.Imaging;
using ValraRen.Model;

namespace OblaNix.Unit.Model
{
    /// <summary>
    /// Images of the detail (icon) buttons, by button type: 0 close, 1 left, 2 right, 3 browse, 4 delete, 5 more, 6 plus,
    /// 7 minus, 8 restore
    /// </summary>
    public static class BaseDetailButton
    {
        public static BitmapImage[] OnNormalBitmapImage;
        public static BitmapImage[] OnOverBitmapImage;
        public static BitmapImage[] OnPressBitmapImage;

        private static readonly string[] DetailButtonName = new string[] { "close", "left", "right", "browse", "delete", "more", "plus", "minus", "restore" };

        static BaseDetailButton()
        {
            if (!string.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
            {
                LoadUILibrary(BaseMainWindow.UsedUIResource);
            }
        }

        static void LoadUILibrary(string UsedUIResource)
        {
            OnNormalBitmapImage = new BitmapImage[DetailButtonName.Length];
            OnOverBitmapImage = new BitmapImage[DetailButtonName.Length];
            OnPressBitmapImage = new BitmapImage[DetailButtonName.Length];
            for (int i = 0; i < DetailButtonName.Length; i++)
            {
                string path = "pack://application:,,,/" + UsedUIResource + ";Component/Images/detail_button/" + DetailButtonName[i];
                OnNormalBitmapImage[i] = new BitmapImage(new Uri(path + "_normal.png"));
                OnOverBitmapImage[i] = new BitmapImage(new Uri(path + "_hover.png"));
                OnPressBitmapImage[i] = new BitmapImage(new Uri(path + "_click.png"));
            }
        }
    }
}
