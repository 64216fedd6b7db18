// Stand-in for the relay of the Aura, Aura Core and UWP Macro Key applications (their profile lists and the profile they
// apply), which cannot be had here. It knows no profile list. Like the one relay of the machine, it keeps the profile set
// for each application where every program sees it: in the registry, HKLM SOFTWARE\BRIVERIA\ROG Stand-ins\ProfileRelay
// (64-bit view), one string named by the profile type's number, read on each get and written on each set, and reports it
// back as the applied one ("None" when absent or unreadable; a write that fails fails the set).
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using ValraRenLibrary;

namespace ValraRenCommonLibrary
{
    internal static class ProfileRelay
    {
        private const string g_strPath = @"SOFTWARE\BRIVERIA\ROG Stand-ins\ProfileRelay";

        public static bool SetApplyProfile(ProfileTypeEnum ProfileType, string ProfileID)
        {
            try
            {
                using (RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey regSubKey = regBase.CreateSubKey(g_strPath))
                {
                    regSubKey.SetValue(((int)ProfileType).ToString(), ProfileID ?? string.Empty, RegistryValueKind.String);
                }
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool GetApplyProfileList(ProfileTypeEnum ProfileType, out List<ProfileInfo> ProfileList)
        {
            ProfileList = new List<ProfileInfo>();
            return true;
        }

        public static string GetApplyProfileName(ProfileTypeEnum ProfileType)
        {
            string ProfileID = null;
            try
            {
                using (RegistryKey regBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey regSubKey = regBase.OpenSubKey(g_strPath))
                {
                    if (regSubKey != null)
                        ProfileID = regSubKey.GetValue(((int)ProfileType).ToString()) as string;
                }
            }
            catch (Exception)
            {
            }
            return string.IsNullOrEmpty(ProfileID) ? "None" : ProfileID;
        }
    }
}
