using System;
using System.Globalization;
using System.IO;
using System.Windows;

namespace ValraRen.Model
{
    /// <summary>
    /// What the windows of the program share: the UI image assembly, the power source, the strings of the user's language
    /// </summary>
    public static class BaseMainWindow
    {
        /// <summary>Name of the assembly holding the images (Images/&lt;group&gt;/&lt;file&gt;.png); set by App</summary>
        public static string UsedUIResource;

        /// <summary>True while the computer runs on AC power</summary>
        public static bool ISACMODEL
        {
            get { return System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Online; }
        }

        /// <summary>
        /// Merges the strings of the user's language (Language/&lt;culture&gt;.xaml in the program) into the window,
        /// over the default strings that App takes from WelnoDex
        /// </summary>
        public static void AdjustWindowLanuang(Window window)
        {
            if (window == null)
                return;

            try
            {
                Uri languageUri = new Uri("/ValraRen;component/Language/" + CultureInfo.CurrentUICulture.Name + ".xaml", UriKind.Relative);
                window.Resources.MergedDictionaries.Add((ResourceDictionary)Application.LoadComponent(languageUri));
            }
            catch (IOException)
            {
                // no strings for this language: the default ones stay
            }
        }
    }
}
