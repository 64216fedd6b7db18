using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using BriveriaWin32API;
using Microsoft.Win32;
using ValraRenLibrary.ELVAVELFreeUpMemory;

namespace ValraRenLibrary.ROGSystemInformation
{
    /// <summary>
    /// Disk, memory, processor and model of this machine, as the panels and the phone show them
    /// </summary>
    public static class SystemInformationHelper
    {
        public static string GBString = "GB";
        public static string availableString = "available";

        private const double GB = 1024.0 * 1024.0 * 1024.0;

        /// <summary>
        /// Size and free space of the system disk (GB), total and available physical memory (GB, one decimal)
        /// </summary>
        public static void RetriveSystemInfo(out ulong DiskSize, out ulong DiskFreeSize, out double PhysicalMemorySize, out double AvailablePhysicalMemorySize)
        {
            DiskSize = DiskFreeSize = 0;
            try
            {
                string root = Path.GetPathRoot(Environment.SystemDirectory);
                if (string.IsNullOrEmpty(root))
                    root = Path.GetPathRoot(AppContext.BaseDirectory);
                DriveInfo drive = new DriveInfo(root);
                DiskSize = (ulong)Math.Round(drive.TotalSize / GB);
                DiskFreeSize = (ulong)Math.Round(drive.AvailableFreeSpace / GB);
            }
            catch (Exception)
            {
            }

            PhysicalMemorySize = AvailablePhysicalMemorySize = 0;
            try
            {
                MEMORYSTATUSEX memory = new MEMORYSTATUSEX();
                memory.dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
                if (Kernel32.GlobalMemoryStatusEx(ref memory))
                {
                    PhysicalMemorySize = Math.Round(memory.ullTotalPhys / GB, 1);
                    AvailablePhysicalMemorySize = Math.Round(memory.ullAvailPhys / GB, 1);
                }
            }
            catch (Exception)
            {
            }
        }

        public static void DisplaySystemInformation(out string DiskInformation, out string MemoryInformation)
        {
            ulong diskSize, diskFreeSize;
            double memorySize, availableMemorySize;
            RetriveSystemInfo(out diskSize, out diskFreeSize, out memorySize, out availableMemorySize);
            DiskInformation = string.Format("{0}{1} HD / {2}{1} {3}", diskSize, GBString, diskFreeSize, availableString);
            MemoryInformation = string.Format("{0}{1} RAM / {2}{1} {3}", memorySize, GBString, availableMemorySize, availableString);
        }

        public static string ProcessorName()
        {
            string name = ReadRegistry(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0", "ProcessorNameString");
            return string.IsNullOrEmpty(name) ? Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? string.Empty : name.Trim();
        }

        public static string ProduceModel()
        {
            return ReadRegistry(@"HARDWARE\DESCRIPTION\System\BIOS", "SystemProductName") ?? string.Empty;
        }

        public static string ELVAVELGaminCenterVersion()
        {
            Assembly program = Assembly.GetEntryAssembly();
            return (program == null) ? string.Empty : program.GetName().Version.ToString();
        }

        public static string GetDisplayName()
        {
            return GamingCenterHelper.GetDisplayName();
        }

        private static string ReadRegistry(string KeyPath, string ValueName)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyPath, false))
                {
                    return (key == null) ? null : key.GetValue(ValueName) as string;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
