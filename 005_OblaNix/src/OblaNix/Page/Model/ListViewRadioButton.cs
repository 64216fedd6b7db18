/*
 * Models one row of a checkable process list. A row is either a group header or an entry built
 * from a release-file XML record, a Metro process or a desktop process. Each row exposes its
 * title, icon, path and live CPU and memory figures, which are read from two PerformanceCounter
 * fields that other code assigns after construction; the finalizer closes those counters. Ticking
 * or unticking a non-header row updates a count shared by all rows and swaps the check-box image,
 * which comes from the static ListViewRadioButton bitmaps. Header rows return empty text, a zero
 * icon size and float.MaxValue usage, so they stand apart from process rows.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

using ValraRen.Model;
using ValraRenLibrary.ELVAVELFreeUpMemory;
using OblaNix.CommonHelper;

namespace OblaNix.Page.Model
{
    public class ReleaseFileListItem : BaseOblaNix_ViewModel
    {
        /// <summary>
        /// Builds a header row. Setting the field rather than IsChecked leaves g_CheckedItems
        /// unchanged, and DisplayImage stays null, so its getter falls back to the unchecked image.
        /// </summary>
        public ReleaseFileListItem(string Title, string GroupType)
        {
            g_Title = Title;
            g_GroupType = GroupType;
            g_IsChecked = false;
            g_IsHeaderItem = true;
            g_MemoryUsages = g_CPUUsages = 0;
            g_ID = "0";
        }
        public ReleaseFileListItem(ValraRenXMLHelper.ROGReleaseFileListXmlHelper.ReleaseFileProcess ReleaseFileInfo)
        {
            BitmapImage ELVAVELReleaseItem_ImageSource = null;

            // Icon stays null when the icon file is not on disk; BitmapImage is never asked to
            // load a missing path.
            if ((new FileInfo(ReleaseFileInfo.IconPath)).Exists)
                ELVAVELReleaseItem_ImageSource = new BitmapImage(new Uri(ReleaseFileInfo.IconPath, UriKind.Absolute));

            g_ProcessType = ReleaseFileInfo.ProcessType;

            g_ClosePath = g_FullFilePath = ReleaseFileInfo.FullPath;
            g_GroupType = ReleaseFileInfo.GroupType;
            g_Title = ReleaseFileInfo.Title;
            g_Icon = ELVAVELReleaseItem_ImageSource;
            // Assigned through the property on purpose. The row starts checked, g_CheckedItems
            // goes up by one (g_IsHeaderItem is still its default false at this point) and
            // DisplayImage switches to the checked bitmap.
            IsChecked = true;
            // An ID of "0" means no live usage is ever read, so NowCPUUsage and NowMemoryUsage
            // show "---".
            g_ID = "0";
            g_IsHeaderItem = false;
            g_MemoryUsages = g_CPUUsages = float.MinValue;
        }
        public ReleaseFileListItem(ref MetroProcessInformation metroProcessInformation, string GroupType,string ProcessType)
        {
            g_IsHeaderItem = false;
            g_GroupType = GroupType;
            g_Title = metroProcessInformation.BaseInformation.WindowTitle;
            g_ID = metroProcessInformation.BaseInformation.ProcessID.ToString();
            g_FullFilePath = metroProcessInformation.BaseInformation.FileFullPath;
            // Here ClosePath holds the package family name, not a file path as in the other
            // constructors, so consumers of ClosePath must handle both forms.
            g_ClosePath = metroProcessInformation.PackageFamilyName;
            g_ProcessType = ProcessType;
            
            // Falls back to ServerName when the process has no window title.
            if ((String.IsNullOrEmpty(g_Title)))
                g_Title = metroProcessInformation.ServerName;

            AppxManifestHelper MetroProcessMainifest = new AppxManifestHelper();
            
            // When the manifest loads, FindAppInformation supplies the icon and may replace
            // g_Title through the ref argument; otherwise the icon stays null.
            if (MetroProcessMainifest.LoadMainfestFile(metroProcessInformation.BaseInformation.FileFullPath))
            {
                g_Icon = MetroProcessMainifest.FindAppInformation(metroProcessInformation.ServerName, ref g_Title);
            }
        }
        public ReleaseFileListItem(ref DesktopProcessInformation desktopProcessInformation, string GroupType, string ProcessType)
        {
            g_IsHeaderItem = false;
            g_GroupType = GroupType;
            g_ProcessType = ProcessType;

            g_ID = desktopProcessInformation.BaseInformation.ProcessID.ToString();
            g_Title = desktopProcessInformation.BaseInformation.WindowTitle;
            g_ClosePath = g_FullFilePath = desktopProcessInformation.BaseInformation.FileFullPath;

            // Falls back to the executable's file name, for example "tool.exe" for a path ending
            // in that file.
            if ((string.IsNullOrEmpty(g_Title)))
            {
                FileInfo ExeInfo = new FileInfo(desktopProcessInformation.BaseInformation.FileFullPath);
                g_Title = ExeInfo.Name;
            }

            // Prefers the tray icon handle, then the executable's own icon when there is no handle
            // or the conversion produced null.
            if ((desktopProcessInformation.TrayItemInfo.hIcon != IntPtr.Zero))
                g_Icon = GamingCenterHelper.ConvertToImageSource(desktopProcessInformation.TrayItemInfo.hIcon);

            if (g_Icon == null)
                g_Icon = GamingCenterHelper.RetrieveIconFromExecuteFile(desktopProcessInformation.BaseInformation.FileFullPath); 
        }

        /// <summary>
        /// Closes and disposes any counters still attached, because the row itself is not
        /// disposable.
        /// </summary>
        ~ReleaseFileListItem()
        {
            if (CPUUsagePerformanceCounter != null)
            {
                CPUUsagePerformanceCounter.Close();

                CPUUsagePerformanceCounter.Dispose();
            }

            if (MemoryUsagePerformaceCounter != null)
            {
                MemoryUsagePerformaceCounter.Close();

                MemoryUsagePerformaceCounter.Dispose();
            }

            CPUUsagePerformanceCounter = null;
            MemoryUsagePerformaceCounter = null;
        }

        /// <summary>
        /// Assigned by other code after construction. Null means no figure is read, and a failed
        /// read in CPUUsage or MemoryUsage sets the counter back to null.
        /// </summary>
        public System.Diagnostics.PerformanceCounter CPUUsagePerformanceCounter;
        public System.Diagnostics.PerformanceCounter MemoryUsagePerformaceCounter;

        public bool IsHeaderItem
        {
            get
            {
                return this.g_IsHeaderItem;
            }
        }

        public string ProcessType
        {
            get
            {
                return this.g_ProcessType;
            }
        }

        public string ClosePath
        {
            get
            {
                return this.g_ClosePath;
            }
        }
        
        public string Title
        {
            get { return this.g_Title;}
            set { this.g_Title = value; }
        }

        public string ID
        {
            get
            {
                return this.g_ID;
            }
        }

        public string Path
        {
            get
            {
                return this.g_FullFilePath;
            }
        }

        /// <summary>
        /// Header rows report 0, which hides the icon column; process rows use g_IconSize, which
        /// defaults to 16.
        /// </summary>
        public double IconSize
        {
            get
            {
                if (this.g_IsHeaderItem)
                    return 0;
                else
                    return g_IconSize;
            }
            set
            {
                g_IconSize = value;
                NotifyPropertyChanged("IconSize");
            }
        }

        /// <summary>
        /// Reads a fresh sample on every get. The total is divided by the processor count and
        /// rounded to one decimal: a sample of 250 on 8 processors gives 31.25 × 10 = 312.5, which
        /// Math.Round takes to 312 (ties go to even), so the result is 31.2.
        /// </summary>
        public float CPUUsage
        {
            get
            {
                try
                {
                    if (this.g_IsHeaderItem)
                        return float.MaxValue;
                    else if (g_ID != "0" && CPUUsagePerformanceCounter != null)
                        g_CPUUsages = (float)(Math.Round(((CPUUsagePerformanceCounter.NextValue() / Environment.ProcessorCount) * 10)) / 10d);
                    else
                        g_CPUUsages = float.MinValue;
                }
                catch (Exception)
                {
                    // After a failure the counter is dropped and this read returns 0. Later reads
                    // return float.MinValue, and NowCPUUsage shows "---".
                    CPUUsagePerformanceCounter = null;
                    g_CPUUsages = 0;
                }

                return g_CPUUsages;
            }
        }

        /// <summary>
        /// Converts bytes to megabytes with two decimals. For example, 160,000,000 / 10485.76 =
        /// 15258.79, which rounds to 15259, and dividing by 100 gives 152.59.
        /// </summary>
        public float MemoryUsage
        {
            get
            {
                try
                {
                    if (this.g_IsHeaderItem)
                        return float.MaxValue;
                    else if (g_ID != "0" && MemoryUsagePerformaceCounter != null)
                        g_MemoryUsages = (float)(Math.Round((MemoryUsagePerformaceCounter.NextValue() / MBsUnit)) / 100d);
                    else
                        g_MemoryUsages = float.MinValue;
                }
                catch (Exception)
                {
                    MemoryUsagePerformaceCounter = null;
                    g_MemoryUsages = 0;
                }

                return g_MemoryUsages;
            }
        }

        /// <summary>
        /// Goes through CPUUsage, so each read takes a new counter sample. A failure inside that
        /// read nulls the counter but still yields "0%" this time.
        /// </summary>
        public string NowCPUUsage
        {
            get
            {
                if (this.g_IsHeaderItem)
                    return string.Empty;
                else if (g_ID == "0" || CPUUsagePerformanceCounter == null)
                    return "---";
                else
                    return (this.CPUUsage.ToString()) + "%";
            }
        }

        /// <summary>
        /// Formats as value, a space, then UnitString, for example "152.59 MB". UnitString only
        /// changes the label, because the divisor always gives megabytes.
        /// </summary>
        public string NowMemoryUsage
        {
            get
            {
                if (this.g_IsHeaderItem)
                    return string.Empty;
                else if (g_ID == "0" || MemoryUsagePerformaceCounter == null)
                    return "---";
                else
                    return string.Format("{0} {1}", this.MemoryUsage, UnitString);
            }
        }

        public bool IsChecked
        {
            get
            {
                return this.g_IsChecked;
            }
            // Only a change of state moves the shared count, so setting the same value twice
            // leaves it unchanged. Header rows store the value and swap the image without touching
            // the count.
            set
            {
                if (!this.g_IsHeaderItem)
                {
                    if ((this.g_IsChecked) && (!value))
                        g_CheckedItems--;
                    else if ((!this.g_IsChecked) & (value))
                        g_CheckedItems++;
                }

                this.g_IsChecked = value;
                // Every assignment refreshes DisplayImage and raises its change notification, even
                // when the value did not change.
                SetELVAVELRadioToNormalMode();
            }
        }

        public string GroupType
        {
            get
            {
                return this.g_GroupType;
            }
        }

        public ImageSource Icon
        {
            get
            {
                return this.g_Icon;
            }
        }

        /// <summary>
        /// Falls back to the unchecked bitmap when nothing has been set yet, as for header rows and
        /// for Metro and desktop rows before their first IsChecked assignment.
        /// </summary>
        public ImageSource DisplayImage
        {
            get
            {
                if (g_DisplayImage != null)
                    return this.g_DisplayImage;
                else
                    return ListViewRadioButton.UnChoosedOnNormalBitmapImage;
            }
            set
            {
                this.g_DisplayImage = value;
                NotifyPropertyChanged("DisplayImage");
            }
        }

        public Brush DisplayForegrund
        {
            get
            {
                if (g_IsHeaderItem)
                    return ListViewRadioButton.HeaderColor;
                else
                    return ListViewRadioButton.ItemsColor;
            }
        }

        /// <summary>
        /// Picks the normal-state bitmap that matches the current checked state.
        /// </summary>
        private void SetELVAVELRadioToNormalMode()
        {
            if (g_IsChecked)
                DisplayImage = ListViewRadioButton.ChoosedOnNormalBitmapImage;
            else
                DisplayImage = ListViewRadioButton.UnChoosedOnNormalBitmapImage;
        }

        /// <summary>
        /// Picks the hover-state bitmap that matches the current checked state.
        /// </summary>
        private void SetELVAVELRadioToOverMode()
        {
            if (g_IsChecked)
                DisplayImage = ListViewRadioButton.ChoosedOnOverBitmapImage;
            else
                DisplayImage = ListViewRadioButton.UnChoosedOnOverBitmapImage;
        }

        public string g_ProcessType;
        string g_ClosePath;
        string g_FullFilePath;
        string g_ID;
        string g_Title;
        Boolean g_IsChecked;
        bool g_IsHeaderItem;
        string g_GroupType;
        float g_CPUUsages;
        float g_MemoryUsages;
        double g_IconSize = 16;

        ImageSource g_Icon;
        ImageSource g_DisplayImage;

        /// <summary>
        /// Equals 1024 × 1024 / 100 = 10485.76, so bytes divided by it gives hundredths of a
        /// megabyte.
        /// </summary>
        private static readonly float MBsUnit = (1024f * 1024f) / (100f);
        public static string UnitString = "MB";
        /// <summary>
        /// Static, so it counts checked non-header rows across every instance created, not just one
        /// list.
        /// </summary>
        public static int g_CheckedItems = 0;
    }

    /// <summary>
    /// Shared check-box bitmaps and text brushes used by every ReleaseFileListItem.
    /// </summary>
    public static class ListViewRadioButton
    {
        static ListViewRadioButton()
        {
            if ((!String.IsNullOrEmpty(BaseMainWindow.UsedUIResource)))
                LoadUILibrary(BaseMainWindow.UsedUIResource);
        }
        /// <summary>
        /// Public, unlike the loaders in the page classes, so it can be called again with another
        /// assembly name to replace all four bitmaps. Rows keep their old image until their
        /// IsChecked is next assigned.
        /// </summary>
        public static void LoadUILibrary(String UsedUIResource)
        {
            ChoosedOnNormalBitmapImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + @";Component/Images/resource_release_settings/check_box_checked.png"));
            ChoosedOnOverBitmapImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + @";Component/Images/resource_release_settings/check_box_checked_hover.png"));
            UnChoosedOnOverBitmapImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + @";Component/Images/resource_release_settings/check_box_hover.png"));
            UnChoosedOnNormalBitmapImage = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/" + UsedUIResource + @";Component/Images/resource_release_settings/check_box_normal.png"));
        }

        /// <summary>
        /// Parsed once from the hex string when the class is initialised; it is readonly and shared
        /// by every header row.
        /// </summary>
        public readonly static System.Windows.Media.Brush HeaderColor = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#f50017"));
        public readonly static System.Windows.Media.Brush ItemsColor = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#ffffff"));
        public static System.Windows.Media.Imaging.BitmapImage ChoosedOnNormalBitmapImage;
        public static System.Windows.Media.Imaging.BitmapImage ChoosedOnOverBitmapImage;
        public static System.Windows.Media.Imaging.BitmapImage UnChoosedOnOverBitmapImage;
        public static System.Windows.Media.Imaging.BitmapImage UnChoosedOnNormalBitmapImage;
    }
}
