/*
 * Finds a native macro key library through the registry, loads it at run time and exposes its
 * profile calls: counting and listing profiles, reading the applied one and applying one by ID.
 * The static GetMacroKeyPath and GetMacroKeyDllPath fill LibraryDirectory and LibraryPath.
 * LoadMacroKeyDllLibrary loads that file, binds four exports to delegate fields and allocates two
 * shared 512-byte buffers, and ReleaseMacroKeyDllLibrary undoes all of it. Each query method tests
 * its delegate for null first, so calls made before a successful load or after a release return
 * false, "None" or an empty list without touching native code.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using Microsoft.Win32;
using System.Collections.Generic;
using BriveriaWin32API;

namespace ValraRenLibrary.MacroKeyWrapper
{
    /// <summary>
    /// 宏键上层操作类
    /// </summary>
    public class MacroKeyHelper
    {
        #region MacroKey.dll中导出的函数接口
        /// <summary>
        /// Each delegate must match a Cdecl export of the library exactly, since a wrong signature
        /// corrupts the call. For GetProfileName the code reads the second pointer as the display
        /// name and the third as the profile ID.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate bool GetProfileName(UInt32 dwIndex, IntPtr lptszDiaplyName, IntPtr lptszProfileName);
        GetProfileName pGetProfileName;
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate bool GetApplyProfileIndex(ref UInt32 dwIndex, IntPtr lptszProfileId);
        GetApplyProfileIndex pGetApplyProfileIndex;
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate bool SetApplyProfile([In][MarshalAs(UnmanagedType.LPWStr)] string lptszProfileID);
        SetApplyProfile pSetApplyProfile;
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private delegate bool GetProfileCount(ref UInt32 dwCount);
        GetProfileCount pGetProfileCount;
        #endregion

        /// <summary>
        /// A non-zero handle is the only "loaded" test used by LoadMacroKeyDllLibrary and
        /// SetApplyProfileByID.
        /// </summary>
        IntPtr hTPLib = IntPtr.Zero;
        /// <summary>
        /// Room for 256 UTF-16 characters including the terminator; allocated on load, reused by
        /// GetApplyProfileName and freed on release.
        /// </summary>
        IntPtr pProfileID = IntPtr.Zero;
        IntPtr pDisplayName = IntPtr.Zero;

        /// <summary>
        /// Static, so every instance shares the same resolved path; only GetMacroKeyDllPath sets
        /// it.
        /// </summary>
        static string LibraryPath;
        public static string LibraryDirectory;
        /// <summary>
        /// Reads InstalledDir from the 32-bit registry view of HKLM. If the key is absent,
        /// LibraryDirectory keeps its earlier value (null at first), so the result is true only
        /// when some non-empty directory is known.
        /// </summary>
        public static bool GetMacroKeyPath()
        {
            RegistryKey reg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            if (reg != null)
            {
                RegistryKey regsub = reg.OpenSubKey(@"SOFTWARE\Wow6432Node\BRIVERIA\RogMacroKey", false);
                if (regsub != null)
                {
                    // A missing InstalledDir value yields String.Empty, which the final test
                    // counts as failure.
                    LibraryDirectory = (String)regsub.GetValue("InstalledDir", String.Empty);
                    regsub.Close();
                }
                reg.Close();
            }
            return !String.IsNullOrEmpty(LibraryDirectory);
        }
        /// <summary>
        /// 获取宏键行为驱动库的路径
        /// </summary>
        /// <returns></returns>
        public static bool GetMacroKeyDllPath()
        {
            // The directory and file name are joined with no separator, so InstalledDir must end
            // with a backslash. A 64-bit process takes MacroKey64.dll and a 32-bit one
            // MacroKey.dll, since a process can only load a DLL of its own bitness.
            if (GetMacroKeyPath() && !String.IsNullOrEmpty(LibraryDirectory))
            {
                if (Environment.Is64BitProcess)
                    LibraryPath = LibraryDirectory + @"MacroKey64.dll";
                else
                    LibraryPath = LibraryDirectory + @"MacroKey.dll";
            }
            // File.Exists returns false for null, so this is false when no path was ever built.
            return File.Exists(LibraryPath);
        }

        /// <summary>
        /// 动态载入宏键驱动库
        /// </summary>
        /// <returns></returns>
        public Boolean LoadMacroKeyDllLibrary()
        {
            //载入宏键行为动态库
            if (hTPLib != IntPtr.Zero)
                return true;
            // False unless all four exports bind and GetProfileCount succeeds; the early return
            // above reports true whenever a handle is already held.
            Boolean Status = false;
            UInt32 ItemCount = 0;
            try
            {
                //首先检查路径信息
                if (String.IsNullOrEmpty(LibraryPath))
                    GetMacroKeyDllPath();

                // The result of the path lookup is not checked; success is judged only by the
                // handle returned here.
                hTPLib = DLLWrapper.LoadLibrary(LibraryPath);
                if (hTPLib != IntPtr.Zero)
                {
                    // The lookups are chained: each runs only when the previous delegate is
                    // non-null, so one missing export leaves all later fields null and the single
                    // test on pSetApplyProfile catches any gap.
                    pGetProfileCount = (GetProfileCount)DLLWrapper.GetFunctionAddress(hTPLib, "GetProfileCount", typeof(GetProfileCount));
                    if (pGetProfileCount != null)
                    {
                        pGetProfileName = (GetProfileName)DLLWrapper.GetFunctionAddress(hTPLib, "GetProfileName", typeof(GetProfileName));
                    }
                    if (pGetProfileName != null)
                    {
                        pGetApplyProfileIndex = (GetApplyProfileIndex)DLLWrapper.GetFunctionAddress(hTPLib, "GetApplyProfileIndex", typeof(GetApplyProfileIndex));
                    }
                    if (pGetApplyProfileIndex != null)
                    {
                        pSetApplyProfile = (SetApplyProfile)DLLWrapper.GetFunctionAddress(hTPLib, "SetApplyProfile", typeof(SetApplyProfile));
                    }
                    if (pSetApplyProfile == null)
                    {
                        // Unloading here clears the handle, so a later call retries the load
                        // instead of taking the early return.
                        ReleaseMacroKeyDllLibrary();
                    }
                    else
                    {
                        // The count itself is discarded; only whether the call succeeds decides
                        // the return value.
                        Status = pGetProfileCount(ref ItemCount);
                        pProfileID = Marshal.AllocHGlobal(512);
                        pDisplayName = Marshal.AllocHGlobal(512);
                    }
                }
            }
            catch (Exception)
            {
                // An exception at any step unloads the library and frees whichever buffers were
                // already allocated.
                ReleaseMacroKeyDllLibrary();
                Status = false;
            }
            return Status;
        }

        /// <summary>
        /// Each pointer is checked and reset to zero, so calling this more than once frees nothing
        /// twice.
        /// </summary>
        public void ReleaseMacroKeyDllLibrary()
        {
            if (hTPLib != IntPtr.Zero)
            {
                DLLWrapper.FreeLibrary(hTPLib);
                hTPLib = IntPtr.Zero;
            }
            if (pProfileID != IntPtr.Zero)
                Marshal.FreeHGlobal(pProfileID);
            if (pDisplayName != IntPtr.Zero)
                Marshal.FreeHGlobal(pDisplayName);
            pProfileID = IntPtr.Zero;
            pDisplayName = IntPtr.Zero;
            // With the delegates cleared, every query method returns its failure result instead of
            // calling into the unloaded module.
            pGetProfileCount = null;
            pGetProfileName = null;
            pGetApplyProfileIndex = null;
            pSetApplyProfile = null;
        }

        /// <summary>
        /// 获取游戏列表的数量
        /// </summary>
        /// <param name="Count"></param>
        /// <returns></returns>
        public bool GetProfileItemCount(ref UInt32 Count)
        {
            // Count is left unchanged when the library is not loaded.
            return pGetProfileCount != null ? pGetProfileCount(ref Count) : false;
        }

        /// <summary>
        /// 通过索引获取宏键配置名称
        /// </summary>
        /// <param name="ApplyProfileIndex"></param>
        /// <returns></returns>
        public string GetApplyProfileName(UInt32 ApplyProfileIndex)
        {
            string sDisplayName = "None";
            try
            {
                // Index 0 asks the library for the applied profile, and that call also writes the
                // profile's ID into pProfileID. A caller passing 0 while profile 3 is applied gets
                // profile 3's name; passing 3 skips the lookup.
                if (ApplyProfileIndex == 0 && pGetApplyProfileIndex != null)
                {
                    UInt32 Count = 0;
                    // The applied index is queried only after GetProfileCount succeeds; the count
                    // is not used.
                    if (pGetProfileCount != null && pGetProfileCount(ref Count))
                    {
                        if (!pGetApplyProfileIndex(ref ApplyProfileIndex, pProfileID))
                            ApplyProfileIndex = 0;
                    }
                }

                // Both shared buffers are overwritten, but only the display name is returned;
                // "None" covers an unloaded library, a failed call or an exception.
                if (pGetProfileName != null && pGetProfileName(ApplyProfileIndex, pDisplayName, pProfileID))
                    sDisplayName = Marshal.PtrToStringUni(pDisplayName);
            }
            catch (Exception)
            {
                sDisplayName = "None";
            }
            return sDisplayName;
        }

        /// <summary>
        /// 根据宏可索引获取宏键ID
        /// </summary>
        /// <param name="ProfileIndex"></param>
        /// <param name="ApplyProfileID"></param>
        /// <returns></returns>
        public bool GetApplyProfileID(ref UInt32 ProfileIndex, out string ApplyProfileID)
        {
            // ProfileIndex is passed by ref, so the caller sees the index the library reports;
            // ApplyProfileID stays null on every failure path.
            bool requestStatus = false;
            ApplyProfileID = null;
            try
            {
                if (pGetApplyProfileIndex != null)
                {
                    // A private buffer for this call, freed right after, so the shared buffers
                    // keep their contents.
                    IntPtr pDataPtr = Marshal.AllocHGlobal(512);
                    if (pGetApplyProfileIndex(ref ProfileIndex, pDataPtr))
                    {
                        ApplyProfileID = Marshal.PtrToStringUni(pDataPtr);
                        requestStatus = true;
                    }
                    Marshal.FreeHGlobal(pDataPtr);
                }
            }
            catch (Exception)
            {
                requestStatus = false;
            }
            return requestStatus;
        }

        /// <summary>
        /// 通过ID设置/应用宏键配置
        /// </summary>
        /// <param name="ApplyProfileID"></param>
        /// <returns></returns>
        public bool SetApplyProfileByID(string ApplyProfileID)
        {
            // 验证宏键驱动是否有效
            if (hTPLib != IntPtr.Zero && pSetApplyProfile != null)
            {
                try
                {
                    // The string is marshalled as a null-terminated UTF-16 pointer for the call;
                    // any exception is swallowed and false returned.
                    return pSetApplyProfile(ApplyProfileID);
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// 获取宏键配置文件列表
        /// </summary>
        /// <param name="ProfileList"></param>
        /// <returns></returns>
        public bool GetProfileItemsList(out List<ProfileInfo> ProfileList)
        {
            // After the list is created the caller always gets a non-null list, which is empty
            // when false is returned.
            ProfileList = null;
            UInt32 Counts = 0;
            try
            {
                ProfileList = new List<ProfileInfo>();
                if (pGetProfileName == null)
                    return false;
                if (GetProfileItemCount(ref Counts))
                {
                    string DisplayName, ProfileName;
                    DisplayName = ProfileName = string.Empty;
                    IntPtr pDataPtr = Marshal.AllocHGlobal(512);
                    IntPtr pDisplayPtr = Marshal.AllocHGlobal(512);

                    // Profiles are indexed from 1 to Counts; Counts of 0 gives an empty list and
                    // true. Entries whose call fails are skipped, so with Counts 3 and a failure
                    // at index 2 the list holds two items.
                    for (UInt32 index = 1; index <= Counts; index++)
                    {
                        DisplayName = ProfileName = string.Empty;
                        if (pGetProfileName(index, pDisplayPtr, pDataPtr))
                        {
                            DisplayName = Marshal.PtrToStringUni(pDisplayPtr);
                            ProfileName = Marshal.PtrToStringUni(pDataPtr);
                            // The third buffer becomes ID and the second becomes ProfileName,
                            // crossing the local variable names.
                            ProfileList.Add(new ProfileInfo { ID = ProfileName, ProfileName = DisplayName });
                        }
                    }
                    Marshal.FreeHGlobal(pDataPtr);
                    Marshal.FreeHGlobal(pDisplayPtr);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            // Reached when the count query fails or an exception is thrown.
            return false;
        }
    }
}
