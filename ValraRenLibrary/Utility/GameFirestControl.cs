/*
 * Watches a settings file under the common application data folder and reports the mode stored in
 * it to the handler given at construction. RegisterFileSystemWatcher works in one of two ways. If
 * the file exists, it listens for writes, and each write rereads the mode through ShowCurrMode. If
 * the file is absent, it listens for created file names. When the file appears, it disposes that
 * watcher and starts a one-second DispatcherTimer whose tick registers again, now in write mode,
 * and reports the mode. GetGameFirstIIIMode reads the file as an INI file through
 * GetPrivateProfileString. A handler skips its work while the static bUpdate flag, shared by every
 * instance, is false.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Threading;
using ValraRenLibrary;

namespace ValraRenLibrary
{
    public class GameFirestControl
    {
        /// <summary>
        /// A new watcher is made on each registration; it is null after UnRegisterFileSystemWatcher
        /// until the next registration succeeds.
        /// </summary>
        private FileSystemWatcher watcher;

        private static string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\BRIVERIA\\ROG GameFirst III";
        private static string spDataFilePath = appDataPath + "\\gameFirst3.inf";
        private GameFirstMessageChangeHandler g_DisplayMessageChangeEvent;
        private static Boolean bUpdate = true;

        public GameFirestControl(GameFirstMessageChangeHandler DisplayMessageChangeEvent)
        {
            g_DisplayMessageChangeEvent = DisplayMessageChangeEvent;

            RegisterFileSystemWatcher();
            ShowCurrMode();
        }
        /// <summary>
        /// Created only when registration finds the file missing; Created events are wired only in
        /// that branch, so OnCreated always has a timer to use.
        /// </summary>
        private DispatcherTimer _UpdateValueTimer;

        private void _UpdateValueTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            // Stopping first makes each start of the timer give exactly one tick before
            // registration builds a fresh watcher for the file that now exists.
            timer.Stop();

            RegisterFileSystemWatcher();
            ShowCurrMode();
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public bool RegisterFileSystemWatcher()
        {
            // Without the folder nothing is watched and false is returned. The constructor ignores
            // this result, so that instance never sees later changes.
            if (!Directory.Exists(appDataPath))
                return false;
            watcher = new FileSystemWatcher();
            watcher.Path = appDataPath;
            if (File.Exists(spDataFilePath))
            {
                // Only last-write changes to this one file raise Changed. A single save can raise
                // several events, and each one rereads the file.
                watcher.NotifyFilter = NotifyFilters.LastWrite;
                watcher.Filter = "gameFirst3.inf";
                watcher.Changed += new FileSystemEventHandler(OnChanged);
            }
            else
            {
                //如果删除文件後又加，需先refisiter bind方能檢測到事件
                _UpdateValueTimer = new DispatcherTimer();
                _UpdateValueTimer.Interval = new TimeSpan(0, 0, 1);
                _UpdateValueTimer.Tick += new EventHandler(_UpdateValueTimer_Tick);

                watcher.Created += new FileSystemEventHandler(OnCreated);
                // No Filter is set here, so creating any file in the folder raises Created, and
                // OnCreated checks the name itself.
                watcher.NotifyFilter = NotifyFilters.FileName;
            }
            watcher.EnableRaisingEvents = true;

            return true;
        }

        public void UnRegisterFileSystemWatcher()
        {
            if (watcher != null)
            {
                watcher.Dispose();
                watcher = null;
            }
        }

        //watcher Change event
        private void OnChanged(object source, FileSystemEventArgs e)
        {
            // While the flag is false the event is dropped. Exceptions from the handler are
            // swallowed, so the flag is always set back to true.
            if (bUpdate == true)
            {
                bUpdate = false;
                try
                {
                    ShowCurrMode();
                }
                catch (System.Exception)
                {
                }
                bUpdate = true;
            }
        }

        //watcher Created event
        private void OnCreated(object source, FileSystemEventArgs e)
        {
            if (bUpdate == true)
            {
                bUpdate = false;

                try
                {
                    // Exact, case-sensitive comparison of the name relative to the watched folder.
                    if (e.Name == "gameFirst3.inf")
                    {
                        // Registration is deferred by one second instead of being done inside this
                        // event; Stop before Start restarts the interval if the timer was already
                        // running.
                        UnRegisterFileSystemWatcher();
                        _UpdateValueTimer.Stop();
                        _UpdateValueTimer.Start();
                    }
                }
                catch (System.Exception)
                {
                }
                bUpdate = true;
            }
        }

        /// <summary>
        /// GameFirst III keeps its settings file in its data folder
        /// </summary>
        public static bool IsInstalled()
        {
            return Directory.Exists(appDataPath);
        }

        public static EGamingFirstIIIMode GetGameFirstIIIMode()
        {
            // Optimization is returned when the file is missing or Mode is not an integer.
            EGamingFirstIIIMode Result = EGamingFirstIIIMode.Optimization;
            if (File.Exists(spDataFilePath))
            {
                // Buffer capacity and the size passed are both 10, so at most nine characters of a
                // value are read.
                StringBuilder value = new StringBuilder(10);

                BriveriaWin32API.Kernel32.GetPrivateProfileString("Setting", "DisableFunction", "0", value, 10, spDataFilePath);
                // A DisableFunction of 1 wins over any Mode value and gives Off.
                if (value.ToString() == "1")
                {
                    return EGamingFirstIIIMode.Off;
                }

                // A missing Mode key yields the default "0", which parses to mode 0.
                BriveriaWin32API.Kernel32.GetPrivateProfileString("Application", "Mode", "0", value, 10, spDataFilePath);
                int nModeID = 0;
                if (int.TryParse(value.ToString(), out nModeID))
                {
                    // Any integer is cast without a range check; for example, Mode=3 gives
                    // (EGamingFirstIIIMode)3 even if no member has that value.
                    Result = (EGamingFirstIIIMode)nModeID;
                }
            }
            return Result;
        }

        public void ShowCurrMode()
        {
            EGamingFirstIIIMode GameFirstMode = GetGameFirstIIIMode();
            if (g_DisplayMessageChangeEvent != null)
            {
                // Runs on the thread that raised it: the constructor's thread at first, a watcher
                // thread for writes, and the dispatcher thread after a timer tick.
                g_DisplayMessageChangeEvent(AppList.GameFirst, GameFirstMode);
            }
        }
    }
}
