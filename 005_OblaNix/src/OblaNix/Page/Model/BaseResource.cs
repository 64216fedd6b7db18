/*
 * Loads the background brushes, check-box bitmaps and arrow images that several pages and dialogs
 * draw. Each static class fills its public fields from its static constructor, which the runtime
 * runs once, just before the class is first used. That constructor reads
 * BaseMainWindow.UsedUIResource and builds pack URIs into the resource assembly it names. If the
 * value is null or empty at that moment, the fields stay null for the rest of the process, because
 * each LoadUILibrary here is private and only the static constructor calls it.
 * BaseMainWindow.UsedUIResource therefore has to be set before any of these classes is first
 * touched.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

using ValraRen.Model;

namespace OblaNix.Page.Model
{
    /// <summary>
    /// Holds a two-slot array of dialog background brushes, filled once from the UI resource
    /// assembly.
    /// </summary>
    public static class BaseTrustDeviceDialogPage
    {
        static BaseTrustDeviceDialogPage()
        {
            if ((!String.IsNullOrEmpty(BaseMainWindow.UsedUIResource)))
                LoadUILibrary(BaseMainWindow.UsedUIResource);
        }

        private static void LoadUILibrary(String UsedUIResource)
        {
            DialogImageBrush = new ImageBrush[2];
            // Both slots are built from the same file, reboot_dialog_bg2.png, so index 0 and index
            // 1 draw the same background.
            DialogImageBrush[1] = new ImageBrush(new BitmapImage(new Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/reboot_dialog_bg2.png")));
            DialogImageBrush[0] = new ImageBrush(new BitmapImage(new Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/reboot_dialog_bg2.png")));
        }

        /// <summary>
        /// Stays null if UsedUIResource was empty when the class was first used; readers index it
        /// without any null check shown here.
        /// </summary>
        public static ImageBrush[] DialogImageBrush;
    }

    /// <summary>
    /// Holds the reboot dialog's two background brushes, filled in the same way as the trust-device
    /// dialog's.
    /// </summary>
    public static class BaseRebootDialogPage
    {
        static BaseRebootDialogPage()
        {
            if ((!String.IsNullOrEmpty(BaseMainWindow.UsedUIResource)))
                LoadUILibrary(BaseMainWindow.UsedUIResource);
        }
        private static void LoadUILibrary(String UsedUIResource)
        {
            DialogImageBrush = new ImageBrush[2];
            // Unlike the trust-device dialog, the two slots differ here: index 0 is
            // reboot_dialogue_bg.png and index 1 is reboot_dialog_bg2.png.
            DialogImageBrush[0] = new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/reboot_dialogue_bg.png")));
            DialogImageBrush[1] = new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/reboot_dialog_bg2.png")));
        }
        public static ImageBrush[] DialogImageBrush;

        /// <summary>
        /// Its values are 0 and 1, which fall within the bounds of the two-slot DialogImageBrush
        /// array.
        /// </summary>
        public enum DialogType
        {
            SilenceReboot = 0,
            ThermalPolicy = 1,
        }
    }

    /// <summary>
    /// Codes a process list sends to its page besides the loading progress (0-90, then 100 when loaded)
    /// </summary>
    public static class BackgroundPageFunction
    {
        /// <summary>
        /// Set at 101, just above the 100 that marks a finished load, so it can never be mistaken
        /// for a progress value.
        /// </summary>
        public const int RefreshProcess = 101;
    }

    /// <summary>
    /// Holds one dialog background brush plus the four check-box bitmaps, covering checked and
    /// unchecked in both normal and hover states.
    /// </summary>
    public static class BaseApplyEnvironmentPage
    {
        static BaseApplyEnvironmentPage()
        {
            if ((!String.IsNullOrEmpty(BaseMainWindow.UsedUIResource)))
                LoadUILibrary(BaseMainWindow.UsedUIResource);
        }
        private static void LoadUILibrary(String UsedUIResource)
        {
            // A single brush, not an array as in the reboot dialogs.
            DialogImageBrush = new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/dialogue_bg.png")));
            // The same four files that ListViewRadioButton loads, but as separate BitmapImage
            // objects, so replacing one set does not change the other.
            ChoosedOnNormalBitmapImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + @";Component/Images/resource_release_settings/check_box_checked.png"));
            ChoosedOnOverBitmapImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + @";Component/Images/resource_release_settings/check_box_checked_hover.png"));
            UnChoosedOnOverBitmapImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + @";Component/Images/resource_release_settings/check_box_hover.png"));
            UnChoosedOnNormalBitmapImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + @";Component/Images/resource_release_settings/check_box_normal.png"));
        }

        public static System.Windows.Media.ImageBrush DialogImageBrush;
        public static System.Windows.Media.Imaging.BitmapImage ChoosedOnNormalBitmapImage;
        public static System.Windows.Media.Imaging.BitmapImage ChoosedOnOverBitmapImage;
        public static System.Windows.Media.Imaging.BitmapImage UnChoosedOnOverBitmapImage;
        public static System.Windows.Media.Imaging.BitmapImage UnChoosedOnNormalBitmapImage;
    }


    /// <summary>
    /// Holds the profile settings page background as a single brush.
    /// </summary>
    public static class BaseGamngProfileSettingPage
    {
        static BaseGamngProfileSettingPage()
        {
            if ((!String.IsNullOrEmpty(BaseMainWindow.UsedUIResource)))
                LoadUILibrary(BaseMainWindow.UsedUIResource);
        }
        private static void LoadUILibrary(String UsedUIResource)
        {
            PageImageBrush = new System.Windows.Media.ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/profile_settings/profile_settings_bg.png")));
        }

        public static System.Windows.Media.ImageBrush PageImageBrush;
    }

    /// <summary>
    /// Holds the resource release page background, its list background and the three states of the
    /// drop-down arrow.
    /// </summary>
    public static class BaseResourceReleaseSettingPage
    {
        static BaseResourceReleaseSettingPage()
        {
            if ((!String.IsNullOrEmpty(BaseMainWindow.UsedUIResource)))
                LoadUILibrary(BaseMainWindow.UsedUIResource);
        }
        private static void LoadUILibrary(String UsedUIResource)
        {
            PageImageBrush = new System.Windows.Media.ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/resource_release_settings/resource_release_settings_bg.png")));
            ViewListBackgroudImageBrush = new System.Windows.Media.ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/resource_release_settings/resource_release_settings_list_bg.png")));
            // The order is fixed by position: index 0 is normal, 1 is hover and 2 is click, so
            // readers must index with those numbers.
            ArrowImage = new ImageSource[] { new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/resource_release_settings/down_arrow_normal.png")),
            new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/resource_release_settings/down_arrow_hover.png")),
            new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/resource_release_settings/down_arrow_click.png"))
            };
        }

        public static System.Windows.Media.ImageBrush PageImageBrush;
        public static System.Windows.Media.ImageBrush ViewListBackgroudImageBrush;
        public static ImageSource[] ArrowImage;
    }

    /// <summary>
    /// Holds the turbo gear configuration page background, taken from tubor_gear_settings_bg3.png.
    /// </summary>
    public static class BaseTurboGearConfigurationPage
    {
        static BaseTurboGearConfigurationPage()
        {
            if ((!String.IsNullOrEmpty(BaseMainWindow.UsedUIResource)))
                LoadUILibrary(BaseMainWindow.UsedUIResource);
        }
        private static void LoadUILibrary(String UsedUIResource)
        {
            PageImageBrush = new System.Windows.Media.ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/tubor_gear_settings_bg3.png")));
        }

        public static System.Windows.Media.ImageBrush PageImageBrush;
    }

    /// <summary>
    /// Holds a title bar image and four alternative page backgrounds.
    /// </summary>
    public static class BaseTurboGearManualSettingPage
    {
        static BaseTurboGearManualSettingPage()
        {
            if ((!String.IsNullOrEmpty(BaseMainWindow.UsedUIResource)))
                LoadUILibrary(BaseMainWindow.UsedUIResource);
        }
        private static void LoadUILibrary(String UsedUIResource)
        {
            // A plain ImageSource rather than a brush, so callers must wrap it themselves when
            // they need a Brush.
            TitleBarImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/titlebar_bg.png"));
            // Despite its name this holds ImageSource objects, not brushes; index 0 is standard, 1
            // optimized, 2 extreme and 3 manual.
            PageImageBrush = new ImageSource[] { new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/standard_bg.png")),
            new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/optimized_bg.png")),
            new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/extreme_bg.png")),
            new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + ";Component/Images/tubor_gear_settings/manual_bg.png"))
            };
        }

        public static ImageSource[] PageImageBrush;
        public static ImageSource TitleBarImage;
    }
}
