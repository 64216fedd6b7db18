/*
 * Represents one row of a process list that the user can check and close: a desktop process, a
 * Metro app identified by its package family name, an entry built only from an icon file, or a
 * header. Each constructor fills the title and icon from the record it is given, and the ID, Path
 * and Title getters read from whichever of the two process records is set. CPU and memory readings
 * come from performance counters that callers assign to the public fields. The NowCPUUsage and
 * NowMemoryUsage properties format those readings, and assigning to them only raises change
 * notifications so that bindings query the counters again. A static counter shared by all rows
 * tracks how many are checked.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using ValraRenLibrary.ELVAVELFreeUpMemory;
using System.Windows.Media;

namespace ValraRen.ELVAVELHelper
{
    public class BoostSettingViewData : OblaNix.CommonHelper.BaseOblaNix_ViewModel
    {
        public static BitmapImage g_CheckBox = null;
        /// <summary>
        /// Shared by every instance. Only the IsChecked setter changes it, by one on each real
        /// change of state, so it counts the rows that are currently checked.
        /// </summary>
        public static int g_CheckedItems = 0;

        /// <summary>
        /// Each constructor sets at most one of these two records. Which one is set decides how
        /// CloseProcess, ID, Path and Title behave.
        /// </summary>
        private MetroProcessInformation g_metroProcessInformation = null;
        private DesktopProcessInformation g_desktopProcessInformation = null;

        /// <summary>
        /// Assigned from outside. While a counter is null, CPUUsage and MemoryUsage return their
        /// last cached value, which starts at 0.
        /// </summary>
        public PerformanceCounter CPUUsagePerformanceCounter = null;
        public PerformanceCounter MemoryUsagePerformaceCounter = null;

        private ImageSource g_Icon = null;

        private float g_CPUUsages = 0;
        private float g_MemoryUsages = 0;
        private bool g_IsChecked = false;
        private string g_FullFilePath = null;
        private string g_Title = null;
        /// <summary>
        /// Bytes per megabyte (1024 × 1024). MemoryUsage divides the memory counter's value by this
        /// before it is shown with an MB suffix.
        /// </summary>
        private const float MBsUnit = 1048576;

        /// <summary>
        /// Set only by the title-only constructor. Header rows report float.MaxValue for CPU and
        /// memory and show blank usage text.
        /// </summary>
        private bool g_IsHeaderItem = false;

        /// <summary>
        /// Metro apps are closed through their package family name. Desktop processes have their
        /// tray icon removed first and are then killed by process ID. Rows with neither record do
        /// nothing.
        /// </summary>
        public void CloseProcess()
        {
            if (g_metroProcessInformation != null)
            {
                GamingCenterHelper.CloseMetroApplication(new string[] { g_metroProcessInformation.PackageFamilyName });
            }
            else if (g_desktopProcessInformation != null)
            {
                // The tray icon is removed only when the tray entry has a window handle.
                if (g_desktopProcessInformation.TrayItemInfo.hwnd != IntPtr.Zero)
                {
                    GamingCenterHelper.RemoveTrayIcon(new string[] { g_desktopProcessInformation.BaseInformation.FileFullPath });
                }

                // GetProcessById throws if no process has that ID any more, and Kill can throw for
                // an exited or protected process. Both failures are ignored, so closing a process
                // that is already gone is silent.
                try
                {
                    Process killprocess = System.Diagnostics.Process.GetProcessById((int)g_desktopProcessInformation.BaseInformation.ProcessID);
                    if (killprocess != null)
                    {
                        killprocess.Kill();
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        public BoostSettingViewData()
        {
            g_metroProcessInformation = null;
            g_desktopProcessInformation = null;
            g_Icon = null;

            g_MemoryUsages = g_CPUUsages = 0;
            g_IsChecked = false;
            g_Title = string.Empty;
        }

        /// <summary>
        /// An entry with no process record. UriKind.Absolute makes a relative IconFullPath throw.
        /// IsChecked is set through the property, so each such entry adds one to g_CheckedItems.
        /// Its Title getter still returns empty because it is neither a header nor backed by a
        /// process.
        /// </summary>
        public BoostSettingViewData(string IconFullPath, string FullFilePath, string ProcessType)
        {
            BitmapImage _DefaultImages = new BitmapImage(new Uri(IconFullPath, UriKind.Absolute));

            g_Icon = _DefaultImages;
            g_FullFilePath = FullFilePath;
            IsChecked = true;
            g_Title = string.Empty;
            g_ProcessType = ProcessType;
        }

        public BoostSettingViewData(MetroProcessInformation metroProcessInformation, string ProcessType)
        {
            g_ProcessType = ProcessType;
            g_desktopProcessInformation = null;
            g_metroProcessInformation = metroProcessInformation;
            // The title becomes the window title, a hyphen, then the server name in parentheses.
            // The manifest lookup below may replace it through its ref parameter.
            g_Title = string.Format("{0}-({1})", g_metroProcessInformation.BaseInformation.WindowTitle, g_metroProcessInformation.ServerName);
            if (string.IsNullOrEmpty(g_Title))
            {
                g_Title = g_metroProcessInformation.BaseInformation.Description;
            }

            AppxManifestHelper manifest = new AppxManifestHelper();
            // If the manifest at the process's file path fails to load, Icon stays null and the
            // formatted title is kept.
            if (manifest.LoadMainfestFile(g_metroProcessInformation.BaseInformation.FileFullPath))
            {
                g_Icon = manifest.FindAppInformation(g_metroProcessInformation.ServerName, ref g_Title);
            }
        }

        public BoostSettingViewData(DesktopProcessInformation desktopProcessInformation, string ProcessType)
        {
            g_ProcessType = ProcessType;
            g_metroProcessInformation = null;
            g_desktopProcessInformation = desktopProcessInformation;
            g_Title = g_desktopProcessInformation.BaseInformation.WindowTitle;

            if (string.IsNullOrEmpty(g_Title))
            {
                g_Title = g_desktopProcessInformation.BaseInformation.Description;
            }

            // The tray icon handle is tried first. When it yields no image, the icon is taken from
            // the executable file instead.
            g_Icon = GamingCenterHelper.ConvertToImageSource(g_desktopProcessInformation.TrayItemInfo.hIcon);

            if (g_Icon == null)
            {
                g_Icon = GamingCenterHelper.RetrieveIconFromExecuteFile(g_desktopProcessInformation.BaseInformation.FileFullPath);
            }
        }

        /// <summary>
        /// A header row: neither process record is set, and only the title and type are kept.
        /// </summary>
        public BoostSettingViewData(string Title, string ProcessType)
        {
            g_Title = Title;
            g_ProcessType = ProcessType;
            g_IsHeaderItem = true;
        }

        public string ProcessType
        {
            get
            {
                return g_ProcessType;
            }
        }

        public ImageSource Icon
        {
            get
            {
                return g_Icon;
            }
        }

        /// <summary>
        /// Header and icon-only rows have no process, so they report "0".
        /// </summary>
        public string ID
        {
            get
            {
                if (g_desktopProcessInformation != null)
                    return g_desktopProcessInformation.BaseInformation.ProcessID.ToString();
                else if (g_metroProcessInformation != null)
                    return g_metroProcessInformation.BaseInformation.ProcessID.ToString();
                else
                    return "0";
            }
        }

        private string g_ProcessType;

        public string Title
        {
            get
            {
                // The stored title is hidden (empty) for rows that are neither headers nor backed
                // by a process record, such as those built from an icon path.
                if (g_IsHeaderItem || g_desktopProcessInformation != null || g_metroProcessInformation != null)
                    return g_Title;
                else
                    return string.Empty;
            }
            set
            {
                g_Title = value;
                NotifyPropertyChanged("Title");
            }
        }


        private BitmapImage g_DisplayImage;
        public BitmapImage DisplayImage
        {
            get { return g_DisplayImage; }
            set
            {
                g_DisplayImage = value;
                NotifyPropertyChanged("DisplayImage");
            }
        }

        private void SetELVAVELRadioToNormalMode()
        {
        }

        private void SetELVAVELRadioToOverMode()
        {
        }



        public string Path
        {
            get
            {
                if (g_desktopProcessInformation != null)
                    return g_desktopProcessInformation.BaseInformation.FileFullPath;
                else if (g_metroProcessInformation != null)
                    return g_metroProcessInformation.BaseInformation.FileFullPath;
                else
                    return string.Empty;
            }
        }

        public float CPUUsage
        {
            get
            {
                try
                {
                    if (g_IsHeaderItem)
                        return float.MaxValue;
                    else
                    {
                        if (CPUUsagePerformanceCounter != null)
                        {
                            // The counter value is divided by the core count and rounded to a
                            // whole number; the × 10.0 / 10.0 leaves the result unchanged. For
                            // example, 150 on 8 cores gives 18.75, which becomes 19. Math.Round
                            // rounds halves to even, so 18.5 becomes 18.
                            g_CPUUsages = (float)(Math.Round((CPUUsagePerformanceCounter.NextValue()) / System.Environment.ProcessorCount, 0) * 10.0 / 10.0);
                        }
                    }
                }
                catch (Exception)
                {
                    // A counter that throws is dropped, so later reads skip it and keep returning
                    // 0.
                    CPUUsagePerformanceCounter = null;
                    g_CPUUsages = 0;
                }

                return g_CPUUsages;
            }
        }

        public string NowCPUUsage
        {
            get
            {
                // Headers and rows of process type "3" show blank text instead of a reading.
                if (g_IsHeaderItem || g_ProcessType == "3")
                    return string.Empty;
                else
                    return CPUUsage.ToString() + "%";
            }
            // The assigned value is ignored. Assigning anything just raises PropertyChanged, so a
            // binding calls the getter again and takes a fresh counter sample.
            set
            {
                NotifyPropertyChanged("NowCPUUsage");
            }
        }

        public string NowMemoryUsage
        {
            get
            {
                if (g_IsHeaderItem || g_ProcessType == "3")
                    return string.Empty;
                else
                    return MemoryUsage.ToString() + " MB";
            }
            set
            {
                NotifyPropertyChanged("NowMemoryUsage");
            }
        }

        public float MemoryUsage
        {
            get
            {
                try
                {
                    if (g_IsHeaderItem)
                        return float.MaxValue;
                    else
                    {
                        if (MemoryUsagePerformaceCounter != null)
                        {
                            // For example, 52,428,800 / 1,048,576 = 50 MB. The × 100 / 100 leaves
                            // the whole-MB value as it is.
                            g_MemoryUsages = (float)(Math.Round(MemoryUsagePerformaceCounter.NextValue() / MBsUnit, 0) * 100) / 100;
                        }
                    }
                }
                catch (Exception)
                {
                    MemoryUsagePerformaceCounter = null;
                    g_MemoryUsages = 0;
                }

                return g_MemoryUsages;
            }
        }

        public bool IsChecked
        {
            get
            {
                return g_IsChecked;
            }
            set
            {
                // The shared count moves only when the state actually flips, so setting the same
                // value twice does not change it.
                if (g_IsChecked && !value)
                {
                    g_CheckedItems--;
                }
                else if (!g_IsChecked && value)
                {
                    g_CheckedItems++;
                }

                g_IsChecked = value;

                SetELVAVELRadioToNormalMode();
            }
        }
    }
}
