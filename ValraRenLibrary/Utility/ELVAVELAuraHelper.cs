using System;
using System.IO;
using Microsoft.Win32;

namespace ValraRenLibrary.ELVAVELAuraHelperWrapper
{
    /// <summary>
    /// Whether the desktop Aura / Aura Core application is installed (its install folder, in the registry as the Macro Key's is, exists)
    /// </summary>
    public static class ELVAVELAuraHelper
    {
        public static bool IsInstalled()
        {
            return IsInstalledAt(@"SOFTWARE\Wow6432Node\BRIVERIA\RogAura");
        }

        public static bool IsInstalledCore()
        {
            return IsInstalledAt(@"SOFTWARE\Wow6432Node\BRIVERIA\RogAuraCore");
        }

        private static bool IsInstalledAt(string KeyPath)
        {
            try
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey key = baseKey.OpenSubKey(KeyPath, false))
                {
                    string directory = (key == null) ? null : key.GetValue("InstalledDir", string.Empty) as string;
                    return !string.IsNullOrEmpty(directory) && Directory.Exists(directory);
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
