using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace ValraRenLibrary
{
    /// <summary>
    /// Reads a value of an application's settings file ([Section] Key=Value) and watches the file for changes
    /// </summary>
    internal class SettingFile
    {
        private readonly string g_FilePath;
        private readonly Action g_ChangedEvent;
        private FileSystemWatcher watcher;

        public SettingFile(string FilePath, Action ChangedEvent)
        {
            g_FilePath = FilePath;
            g_ChangedEvent = ChangedEvent;
        }

        public static string Read(string FilePath, string Section, string Key, string DefaultValue)
        {
            try
            {
                if (!File.Exists(FilePath))
                    return DefaultValue;
                string currentSection = null;
                foreach (string rawLine in File.ReadAllLines(FilePath))
                {
                    string line = rawLine.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                        currentSection = line.Substring(1, line.Length - 2).Trim();
                    else if (string.Equals(currentSection, Section, StringComparison.OrdinalIgnoreCase) && line.Contains("="))
                    {
                        int index = line.IndexOf('=');
                        if (string.Equals(line.Substring(0, index).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                            return line.Substring(index + 1).Trim();
                    }
                }
            }
            catch (Exception)
            {
            }
            return DefaultValue;
        }

        public bool RegisterFileSystemWatcher()
        {
            UnRegisterFileSystemWatcher();
            string directory = Path.GetDirectoryName(g_FilePath);
            if (!Directory.Exists(directory))
                return false;
            watcher = new FileSystemWatcher(directory, Path.GetFileName(g_FilePath));
            watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName;
            watcher.Changed += OnChanged;
            watcher.Created += OnChanged;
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

        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            if (g_ChangedEvent != null)
                g_ChangedEvent();
        }
    }

    /// <summary>
    /// GameFirst IV: its mode, from its settings file, reported to the handler when the file changes
    /// </summary>
    public class GameFirestIVControl
    {
        private static string spDataFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\BRIVERIA\\ROG GameFirst IV\\gameFirst4.inf";
        private readonly GameFirstIVChangeHandler g_DisplayMessageChangeEvent;
        private readonly SettingFile g_SettingFile;

        public GameFirestIVControl(GameFirstIVChangeHandler DisplayMessageChangeEvent)
        {
            g_DisplayMessageChangeEvent = DisplayMessageChangeEvent;
            g_SettingFile = new SettingFile(spDataFilePath, ShowCurrMode);
        }

        public static bool IsInstalled()
        {
            return File.Exists(spDataFilePath);
        }

        /// <summary>
        /// Whether this GameFirst IV lets another device (the phone) set its mode
        /// </summary>
        public static bool IsSupportSync()
        {
            return SettingFile.Read(spDataFilePath, "Setting", "SupportSync", "0") == "1";
        }

        public static string GetGameFirstIVMode()
        {
            return SettingFile.Read(spDataFilePath, "Application", "Mode", string.Empty);
        }

        public bool RegisterFileSystemWatcher()
        {
            return g_SettingFile.RegisterFileSystemWatcher();
        }

        public void UnRegisterFileSystemWatcher()
        {
            g_SettingFile.UnRegisterFileSystemWatcher();
        }

        public void ShowCurrMode()
        {
            if (g_DisplayMessageChangeEvent != null)
                g_DisplayMessageChangeEvent(AppList.GameFirst4, GetGameFirstIVMode());
        }
    }

    /// <summary>
    /// GameFirst V: its mode, from its settings file, reported to the handler when the file changes
    /// </summary>
    public class GameFirestVControl
    {
        private static string spDataFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\BRIVERIA\\ROG GameFirst V\\gameFirst5.inf";
        private readonly GameFirstVChangeHandler g_DisplayMessageChangeEvent;
        private readonly SettingFile g_SettingFile;

        public GameFirestVControl(GameFirstVChangeHandler DisplayMessageChangeEvent)
        {
            g_DisplayMessageChangeEvent = DisplayMessageChangeEvent;
            g_SettingFile = new SettingFile(spDataFilePath, ShowCurrMode);
        }

        public bool RegisterFileSystemWatcher()
        {
            return g_SettingFile.RegisterFileSystemWatcher();
        }

        public void ShowCurrMode()
        {
            if (g_DisplayMessageChangeEvent != null)
                g_DisplayMessageChangeEvent(AppList.GameFirst4, SettingFile.Read(spDataFilePath, "Application", "Mode", string.Empty));
        }
    }

    /// <summary>
    /// Splendid / GameVisual: its display mode, from its settings file, reported to the handler when the file changes;
    /// the mode is set by a message to its window
    /// </summary>
    public class SplendidControl
    {
        private const string SPLENDID_WINDOW_TITLE = "BRIVERIA Splendid";
        private static string spDataFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\BRIVERIA\\BRIVERIA Splendid\\Splendid.inf";
        private readonly SplendidMessageChangeHandler g_DisplayMessageChangeEvent;
        private readonly SettingFile g_SettingFile;
        private readonly bool g_IsUWP;

        public SplendidControl(SplendidMessageChangeHandler DisplayMessageChangeEvent)
            : this(false, IsGameVisual, DisplayMessageChangeEvent)
        {
        }

        public SplendidControl(bool IsUWP, bool IsGameVisualApp, SplendidMessageChangeHandler DisplayMessageChangeEvent)
        {
            g_IsUWP = IsUWP;
            g_DisplayMessageChangeEvent = DisplayMessageChangeEvent;
            g_SettingFile = new SettingFile(spDataFilePath, ShowCurrMode);
        }

        private static string InstalledPath
        {
            get
            {
                try
                {
                    using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                    using (RegistryKey key = baseKey.OpenSubKey(@"SOFTWARE\BRIVERIA\BRIVERIA Splendid", false))
                    {
                        if (key != null)
                            return key.GetValue("Path", string.Empty) as string;
                    }
                }
                catch (Exception)
                {
                }
                return null;
            }
        }

        public static bool IsInstalled()
        {
            string path = InstalledPath;
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>
        /// GameVisual is the newer Splendid: its settings file lists its own modes
        /// </summary>
        public static bool IsGameVisual
        {
            get { return GetStatusList().Length > 0; }
        }

        public static bool IsSupportEyecareMode()
        {
            return SettingFile.Read(spDataFilePath, "Setting", "SupportEyecare", "0") == "1";
        }

        /// <summary>
        /// The GameVisual mode names, [GameVisual] Mode1, Mode2, ...
        /// </summary>
        public static string[] GetStatusList()
        {
            List<string> modes = new List<string>();
            for (int i = 1; ; i++)
            {
                string mode = SettingFile.Read(spDataFilePath, "GameVisual", "Mode" + i, null);
                if (string.IsNullOrEmpty(mode))
                    break;
                modes.Add(mode);
            }
            return modes.ToArray();
        }

        public static ESplendidMode GetSplendidMode()
        {
            int mode;
            if (int.TryParse(SettingFile.Read(spDataFilePath, "Setting", "Mode", "0"), out mode) && Enum.IsDefined(typeof(ESplendidMode), mode))
                return (ESplendidMode)mode;
            return ESplendidMode.ESM_NONE;
        }

        /// <summary>
        /// Post a message (e.g. 920 = set mode) to the Splendid window
        /// </summary>
        public static bool PostMessageSimple(int Message, int Data)
        {
            IntPtr window = BriveriaWin32API.User32.FindWindow(IntPtr.Zero, SPLENDID_WINDOW_TITLE);
            return (window != IntPtr.Zero) && BriveriaWin32API.User32.PostMessage(window, (uint)Message, Data, 0);
        }

        public bool RegisterFileSystemWatcher()
        {
            return g_SettingFile.RegisterFileSystemWatcher();
        }

        public void UnRegisterFileSystemWatcher()
        {
            g_SettingFile.UnRegisterFileSystemWatcher();
        }

        public void ShowCurrMode()
        {
            if (g_DisplayMessageChangeEvent != null)
                g_DisplayMessageChangeEvent(g_IsUWP ? AppList.UWPSplendid : AppList.Splendid, GetSplendidMode());
        }

        public bool LaunchApp()
        {
            try
            {
                Process.Start(InstalledPath);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }
    }

    /// <summary>
    /// Switching between the discrete GPU and Optimus takes effect after a restart: tell the user
    /// </summary>
    public static class GPUSwitcherControl
    {
        public static void DisplaySwitchMessage()
        {
            System.Windows.MessageBox.Show("The graphics mode changes after the computer restarts.", "GPU Switcher",
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }
    }
}
