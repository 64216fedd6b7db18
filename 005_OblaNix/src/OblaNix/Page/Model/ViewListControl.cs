using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Data;
using System.Windows.Media;

using OblaNix.Page.Model;
using OblaNix.Page.View;
using ValraRenLibrary.ELVAVELFreeUpMemory;
using ValraRenXMLHelper;
using ValraRenXMLHelper.ROGReleaseFileListXmlHelper;
using WelnoDex.Structure;

namespace ValraRen.TallaVan.Model
{
    /// <summary>
    /// The running applications (tray, desktop and Metro) and the release list (ReleaseProcessList.xml) as one checked list:
    /// a process of the list is checked. The processes are read in the background; the loading progress (up to 90), then
    /// 100, goes to LoadedCompleted, and 101 (BackgroundPageFunction.RefreshProcess) after a reload or a save.
    /// With a ResourceReleaseSettingPage it fills the page's RunningProcessList (ReleaseFileListItem); without, it gives
    /// ProcessList and TrayIconList (FreeUpFileList) to the settings content.
    /// </summary>
    public class ViewListControl
    {
        private const string SYSTEM_TRAY_GROUP = "SystemTray";
        private const string APPLICATION_GROUP = "App";
        private const string TRAY_PROCESS = "0";
        private const string DESKTOP_PROCESS = "1";
        private const string METRO_PROCESS = "2";

        private delegate int FindProcessList(ref IntPtr ProcessList);

        private readonly ResourceReleaseSettingPage g_Page;
        private readonly LoadedCompleted g_LoadedCompleted;
        private readonly BackgroundWorker g_Worker;
        private bool g_IsStopped;

        private ReleaseFileProcess[] g_SavedList;
        private List<DesktopProcessInformation> g_TrayProcesses;
        private List<DesktopProcessInformation> g_DesktopProcesses;
        private List<MetroProcessInformation> g_MetroProcesses;
        private Dictionary<uint, PerformanceCounter[]> g_Counters;

        private List<ReleaseFileListItem> g_Items;
        private ListCollectionView g_View;
        private readonly Dictionary<object, ReleaseFileProcess> g_Files = new Dictionary<object, ReleaseFileProcess>();

        public ViewListControl(LoadedCompleted LoadedCompletedEvent)
            : this(null, LoadedCompletedEvent)
        {
        }

        public ViewListControl(ResourceReleaseSettingPage Page, LoadedCompleted LoadedCompletedEvent)
        {
            g_Page = Page;
            g_LoadedCompleted = LoadedCompletedEvent;

            g_Worker = new BackgroundWorker();
            g_Worker.WorkerReportsProgress = true;
            g_Worker.WorkerSupportsCancellation = true;
            g_Worker.DoWork += Worker_DoWork;
            g_Worker.ProgressChanged += Worker_ProgressChanged;
            g_Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            g_Worker.RunWorkerAsync();
        }

        public IEnumerable ProcessList { get; private set; }

        public IEnumerable TrayIconList { get; private set; }

        public void Stop()
        {
            g_IsStopped = true;
            if (g_Worker.IsBusy)
                g_Worker.CancelAsync();
        }

        #region Reading the processes
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            g_SavedList = ReadSavedList();
            g_Worker.ReportProgress(20);

            g_TrayProcesses = ReadProcessList<DesktopProcessInformation>(GamingCenterHelper.FindProcessOfTrayApp, (list, count) => GamingCenterHelper.FreeProcessListOfDesktopApp(list, count));
            g_Worker.ReportProgress(40);

            g_DesktopProcesses = ReadProcessList<DesktopProcessInformation>(GamingCenterHelper.FindProcessOfDesktopApp, (list, count) => GamingCenterHelper.FreeProcessListOfDesktopApp(list, count));
            g_DesktopProcesses.RemoveAll(desktop => g_TrayProcesses.Any(tray => tray.BaseInformation.ProcessID == desktop.BaseInformation.ProcessID));
            g_Worker.ReportProgress(60);

            g_MetroProcesses = ReadProcessList<MetroProcessInformation>(GamingCenterHelper.FindProcessOfMetroApp, GamingCenterHelper.FreeProcessListOfMetroApp);
            g_Worker.ReportProgress(70);

            // the usage columns of the page: one counter pair per running process
            g_Counters = new Dictionary<uint, PerformanceCounter[]>();
            if (g_Page != null)
            {
                foreach (uint processID in g_TrayProcesses.Concat(g_DesktopProcesses).Select(p => p.BaseInformation.ProcessID)
                    .Concat(g_MetroProcesses.Select(p => p.BaseInformation.ProcessID)))
                {
                    if (g_Worker.CancellationPending)
                        return;
                    g_Counters[processID] = CreateCounters(processID);
                }
            }
            g_Worker.ReportProgress(90);
        }

        private static ReleaseFileProcess[] ReadSavedList()
        {
            ReleaseFileProcess[] savedList = null;
            ReleaseFileListXmlHelper releaseList = new ReleaseFileListXmlHelper();
            if (releaseList.InitialReleaseFileList(false))
                releaseList.GetReleaseFileList(out savedList);
            return savedList ?? new ReleaseFileProcess[0];
        }

        private static List<T> ReadProcessList<T>(FindProcessList Find, Action<IntPtr, int> Free)
        {
            List<T> processes = new List<T>();
            IntPtr list = IntPtr.Zero;
            try
            {
                int count = Find(ref list);
                if (count > 0 && list != IntPtr.Zero)
                {
                    for (int i = 0; i < count; i++)
                        processes.Add((T)Marshal.PtrToStructure(Marshal.ReadIntPtr(list, IntPtr.Size * i), typeof(T)));
                    Free(list, count);
                }
            }
            catch (Exception)
            {
            }
            return processes;
        }

        private static PerformanceCounter[] CreateCounters(uint ProcessID)
        {
            try
            {
                string instanceName = Process.GetProcessById((int)ProcessID).ProcessName;
                return new PerformanceCounter[]
                {
                    new PerformanceCounter("Process", "% Processor Time", instanceName, true),
                    new PerformanceCounter("Process", "Working Set - Private", instanceName, true),
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (!g_IsStopped && g_LoadedCompleted != null)
                g_LoadedCompleted(e.ProgressPercentage);
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (g_IsStopped || e.Cancelled || e.Error != null)
                return;

            g_Items = CreateItems();

            if (g_Page != null)
            {
                g_View = (ListCollectionView)CollectionViewSource.GetDefaultView(g_Items);
                g_Page.RunningProcessList.ItemsSource = g_View;
            }
            else
            {
                List<FreeUpFileList> processes = new List<FreeUpFileList>();
                List<FreeUpFileList> trayIcons = new List<FreeUpFileList>();
                foreach (ReleaseFileListItem item in g_Items.Where(i => !i.IsHeaderItem))
                {
                    ReleaseFileProcess file = ToReleaseFile(item);
                    FreeUpFileList entry = new FreeUpFileList(file);
                    entry.IsChecked = item.IsChecked;
                    g_Files[entry] = file;
                    (item.GroupType == SYSTEM_TRAY_GROUP ? trayIcons : processes).Add(entry);
                }
                ProcessList = processes;
                TrayIconList = trayIcons;
            }

            if (g_LoadedCompleted != null)
                g_LoadedCompleted(100);
        }

        /// <summary>
        /// The group headers, the running applications (checked when in the release list) and the listed ones that don't run
        /// </summary>
        private List<ReleaseFileListItem> CreateItems()
        {
            ReleaseFileListItem.g_CheckedItems = 0;

            List<ReleaseFileListItem> trayItems = new List<ReleaseFileListItem>();
            List<ReleaseFileListItem> applicationItems = new List<ReleaseFileListItem>();
            uint currentProcessID = (uint)Process.GetCurrentProcess().Id;

            foreach (DesktopProcessInformation process in g_TrayProcesses)
            {
                DesktopProcessInformation information = process;
                AddRunningItem(trayItems, new ReleaseFileListItem(ref information, SYSTEM_TRAY_GROUP, TRAY_PROCESS), information.BaseInformation.ProcessID);
            }
            foreach (DesktopProcessInformation process in g_DesktopProcesses.Where(p => p.BaseInformation.ProcessID != currentProcessID))
            {
                DesktopProcessInformation information = process;
                AddRunningItem(applicationItems, new ReleaseFileListItem(ref information, APPLICATION_GROUP, DESKTOP_PROCESS), information.BaseInformation.ProcessID);
            }
            foreach (MetroProcessInformation process in g_MetroProcesses)
            {
                MetroProcessInformation information = process;
                AddRunningItem(applicationItems, new ReleaseFileListItem(ref information, APPLICATION_GROUP, METRO_PROCESS), information.BaseInformation.ProcessID);
            }

            foreach (ReleaseFileProcess file in g_SavedList)
            {
                if (trayItems.Concat(applicationItems).Any(item => IsSamePath(item.ClosePath, file.FullPath)))
                    continue;
                ReleaseFileListItem item = new ReleaseFileListItem(file);
                g_Files[item] = file;
                (file.ProcessType == TRAY_PROCESS ? trayItems : applicationItems).Add(item);
            }

            List<ReleaseFileListItem> items = new List<ReleaseFileListItem>();
            items.Add(new ReleaseFileListItem(GroupTitle("SystemTray", "System Tray [{0}]", trayItems.Count), SYSTEM_TRAY_GROUP));
            items.AddRange(trayItems);
            items.Add(new ReleaseFileListItem(GroupTitle("Applications", "Applications [{0}]", applicationItems.Count), APPLICATION_GROUP));
            items.AddRange(applicationItems);
            return items;
        }

        private void AddRunningItem(List<ReleaseFileListItem> Items, ReleaseFileListItem Item, uint ProcessID)
        {
            PerformanceCounter[] counters;
            if (g_Counters.TryGetValue(ProcessID, out counters) && counters != null)
            {
                Item.CPUUsagePerformanceCounter = counters[0];
                Item.MemoryUsagePerformaceCounter = counters[1];
            }
            Item.IsChecked = IsInSavedList(Item.ClosePath);
            Items.Add(Item);
        }

        private string GroupTitle(string ResourceKey, string DefaultFormat, int Count)
        {
            object format = (g_Page != null) ? g_Page.TryFindResource(ResourceKey) : System.Windows.Application.Current?.TryFindResource(ResourceKey);
            return string.Format((format != null) ? format.ToString() : DefaultFormat, Count);
        }
        #endregion

        #region The list of the page
        /// <summary>
        /// Sort each group by memory (true) or processor (false) usage, highest first
        /// </summary>
        public void SettingSortItem(bool IsSortByMemory)
        {
            if (g_View == null)
                return;

            List<string> groups = g_Items.Where(i => i.IsHeaderItem).Select(i => i.GroupType).ToList();
            g_View.CustomSort = Comparer<ReleaseFileListItem>.Create((a, b) =>
            {
                int compare = groups.IndexOf(a.GroupType).CompareTo(groups.IndexOf(b.GroupType));
                if (compare == 0)
                    compare = IsSortByMemory ? b.MemoryUsage.CompareTo(a.MemoryUsage) : b.CPUUsage.CompareTo(a.CPUUsage);
                return compare;
            });
        }

        /// <summary>
        /// Check again what the saved list holds
        /// </summary>
        public void ReloadFile()
        {
            if (g_Items == null)
                return;

            g_SavedList = ReadSavedList();
            foreach (ReleaseFileListItem item in g_Items.Where(i => !i.IsHeaderItem))
                item.IsChecked = IsInSavedList(item.ClosePath);
            g_View.Refresh();
            NotifyRefresh();
        }

        /// <summary>
        /// Save the checked applications as the release list
        /// </summary>
        public void SaveDataToFile()
        {
            if (g_Items == null)
                return;

            SaveReleaseList(g_Items.Where(i => !i.IsHeaderItem && i.IsChecked).Select(ToReleaseFile));
            NotifyRefresh();
        }
        #endregion

        #region The lists of the settings content
        public int InitialSelectedProcessCount(IEnumerable Processes, IEnumerable TrayIcons)
        {
            return Entries(Processes, TrayIcons).Count(entry => entry.IsChecked);
        }

        public void ReloadFile(IEnumerable Processes, IEnumerable TrayIcons)
        {
            g_SavedList = ReadSavedList();
            foreach (FreeUpFileList entry in Entries(Processes, TrayIcons))
            {
                ReleaseFileProcess file;
                if (g_Files.TryGetValue(entry, out file))
                    entry.IsChecked = IsInSavedList(file.FullPath);
            }
            NotifyRefresh();
        }

        public void SaveDataToFile(IEnumerable Processes, IEnumerable TrayIcons)
        {
            List<ReleaseFileProcess> files = new List<ReleaseFileProcess>();
            foreach (FreeUpFileList entry in Entries(Processes, TrayIcons).Where(e => e.IsChecked))
            {
                ReleaseFileProcess file;
                if (g_Files.TryGetValue(entry, out file))
                    files.Add(file);
            }
            SaveReleaseList(files);
            NotifyRefresh();
        }

        private static IEnumerable<FreeUpFileList> Entries(IEnumerable Processes, IEnumerable TrayIcons)
        {
            IEnumerable<FreeUpFileList> processes = (Processes != null) ? Processes.OfType<FreeUpFileList>() : Enumerable.Empty<FreeUpFileList>();
            IEnumerable<FreeUpFileList> trayIcons = (TrayIcons != null) ? TrayIcons.OfType<FreeUpFileList>() : Enumerable.Empty<FreeUpFileList>();
            return processes.Concat(trayIcons);
        }
        #endregion

        #region The release list
        private bool IsInSavedList(string ClosePath)
        {
            return g_SavedList.Any(file => IsSamePath(file.FullPath, ClosePath));
        }

        private static bool IsSamePath(string Path1, string Path2)
        {
            return !string.IsNullOrEmpty(Path1) && string.Equals(Path1, Path2, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The entry of the release list for an application; its icon is kept as a PNG beside the list
        /// </summary>
        private ReleaseFileProcess ToReleaseFile(ReleaseFileListItem Item)
        {
            ReleaseFileProcess file;
            if (g_Files.TryGetValue(Item, out file))
                return file;

            file = new ReleaseFileProcess();
            file.FullPath = Item.ClosePath;
            file.GroupType = Item.GroupType;
            file.ProcessType = Item.ProcessType;
            file.Title = Item.Title;
            file.IconPath = SaveIcon(Item.Icon, Item.ClosePath);
            g_Files[Item] = file;
            return file;
        }

        /// <summary>
        /// The PNG beside the release list that shows the application when it doesn't run (written when it has an icon)
        /// </summary>
        private static string SaveIcon(ImageSource Icon, string ClosePath)
        {
            string iconPath = Path.Combine(XmlHelper.DEFAULT_XML_BASE_PATH, "ReleaseIcon_" + Path.GetFileName(ClosePath) + ".png");
            if (Icon != null)
            {
                try
                {
                    Directory.CreateDirectory(XmlHelper.DEFAULT_XML_BASE_PATH);
                    GamingCenterHelper.SavePNGImageFromImageSource(iconPath, Icon);
                }
                catch (Exception)
                {
                }
            }
            return iconPath;
        }

        private void SaveReleaseList(IEnumerable<ReleaseFileProcess> Files)
        {
            ReleaseFileListXmlHelper releaseList = new ReleaseFileListXmlHelper();
            releaseList.InitialReleaseFileList(true);
            bool displayConfirmDialogMessage = releaseList.DisplayConfirmDialogMessage;
            releaseList.RemoveAll();
            releaseList.DisplayConfirmDialogMessage = displayConfirmDialogMessage;

            int index = 0;
            foreach (ReleaseFileProcess file in Files)
            {
                file.FileIndex = (index++).ToString();
                releaseList.AddReleaseFile(file);
            }
            releaseList.FlushXml();
            g_SavedList = ReadSavedList();
        }

        private void NotifyRefresh()
        {
            if (g_LoadedCompleted != null)
                g_LoadedCompleted(BackgroundPageFunction.RefreshProcess);
        }
        #endregion
    }
}
