/*
 * Turns Windows shell and process state into things a WPF front end can show and act on. Icons
 * from executables or handles become ImageSource objects, and running desktop and Metro processes
 * are copied out of native pointer tables into wrapper objects of the caller's choosing. Listed
 * processes can be closed, stripped of tray icons or terminated through WMI. Other methods read or
 * flip per-user registry switches for the tray area and toast notifications, fetch the user's name
 * and account picture, save clipboard or WPF images to disk, and capture and then reopen the
 * folders open in Explorer. The class keeps no state apart from the two name-format fields, and
 * many methods swallow exceptions and return null, empty or nothing on failure.
 */
using BriveriaWin32API;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ValraRenLibrary.ELVAVELFreeUpMemory
{
    public static partial class  GamingCenterHelper
    {
        public enum TOUCH_PAD_CONTROL
        {
            STATUS = 2,
            ENABLE = 1,
            DISABLE = 0,
            DOTCHANG = -1,
        };

        /// <summary>
        /// These are handed to GetUserNameEx as its name-format argument; GetDisplayName asks for
        /// NameDisplay first and falls back to NameSamCompatible, so changing either field changes
        /// which names it returns.
        /// </summary>
        public static int NameSamCompatible = 2;
        public static int NameDisplay = 3;


        
        public static void InitialGamingCenterHelper()
        {

        }

        /// <summary>
        /// Wraps an existing icon handle and renders it into a WPF bitmap at the icon's own width
        /// and height; returns null if the handle can't be read or converted, since any exception
        /// is swallowed.
        /// </summary>
        public static ImageSource ConvertToImageSource(IntPtr iconHandle)
        {
            ImageSource resultImageSource = null;
            try
            {
                using (System.Drawing.Icon tempIcon = System.Drawing.Icon.FromHandle(iconHandle))
                {
                    resultImageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                        tempIcon.Handle,
                        new Int32Rect(0, 0, tempIcon.Width, tempIcon.Height),
                        BitmapSizeOptions.FromEmptyOptions());
                }
            }
            catch (Exception)
            {

            }

            return resultImageSource;
        }


        /// <summary>
        /// Asks the shell for the icon associated with the file and converts it the same way as
        /// ConvertToImageSource; a null or empty path, a missing file or any failure yields null.
        /// </summary>
        public static ImageSource RetrieveIconFromExecuteFile(string executeFilePath)
        {
            ImageSource resultImageSource = null;

            try
            {
                if (!string.IsNullOrEmpty(executeFilePath))
                {
                    using (System.Drawing.Icon tempIcon = System.Drawing.Icon.ExtractAssociatedIcon(executeFilePath))
                    {
                        resultImageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                            tempIcon.Handle,
                            new Int32Rect(0, 0, tempIcon.Width, tempIcon.Height),
                            BitmapSizeOptions.FromEmptyOptions());
                    }
                }
                
            }
            catch (Exception)
            {

            }

            return resultImageSource;
        }
#region Get large icon for execute file
        /// <summary>
        /// Prefers a large icon decoded from the raw bytes that GetLargeIconFromExe hands back, and
        /// otherwise falls back to the associated icon.
        /// </summary>
        public static ImageSource RetrieveLargeIconFromExecuteFile(string executeFilePath)
        {
            ImageSource resultImageSource = null;
            IntPtr tempIconHandle=IntPtr.Zero;
            UInt32 tempIconSize=0;

            try
            {
                // The native call fills tempIconHandle with a buffer and returns its byte count;
                // both must be nonzero before anything is read, so a return of 0 skips straight to
                // the fallback in finally.
                tempIconSize = GetLargeIconFromExe(executeFilePath, ref tempIconHandle);

                if ((tempIconSize > 0) && (tempIconHandle != IntPtr.Zero))
                {
                    byte[] tempIconArray = new byte[tempIconSize];
                    // Copying into a managed array first lets the native buffer be released on the
                    // next line before decoding, so the Icon built below depends only on managed
                    // bytes.
                    Marshal.Copy(tempIconHandle, tempIconArray, 0, (int)tempIconSize);

                    DestoryLargeIcon(tempIconHandle);

                    using (System.IO.MemoryStream tempIconStream = new System.IO.MemoryStream(tempIconArray))
                    {
                        System.Drawing.Icon tempIcon = new System.Drawing.Icon(tempIconStream);
                        resultImageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                            tempIcon.Handle,
                            new Int32Rect(0, 0, tempIcon.Width, tempIcon.Height),
                            BitmapSizeOptions.FromEmptyOptions());
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // Runs whether the large-icon path failed, threw or found nothing, so callers get
                // the smaller associated icon instead of null whenever one exists.
                if (resultImageSource == null)
                {
                    resultImageSource = RetrieveIconFromExecuteFile(executeFilePath);
                }
            }

            return resultImageSource;
        }
#endregion Get large icon for execute file
        /// <summary>
        /// Appends, without clearing, one T per running desktop app and then one per Metro app. T
        /// needs public constructors taking (DesktopProcessInformation, string) and
        /// (MetroProcessInformation, string), and each receives the tag "TaskBarProcess";
        /// ProcessList must already exist.
        /// </summary>
        public static void RetrieveCurrentRunningProcess<T>(ref List<T> ProcessList)
        {
            int tempProcessCount = 0;
            IntPtr tempPointer = IntPtr.Zero;
            IntPtr tempPointer2 = IntPtr.Zero;

            // The native call returns a count and sets tempPointer2 to a table of that many
            // structure pointers; a zero count or null table means no desktop entries are read or
            // freed.
            tempProcessCount = FindProcessOfDesktopApp(ref tempPointer2);

            if ((tempProcessCount > 0) && (tempPointer2 != IntPtr.Zero))
            {
                DesktopProcessInformation tempProcessInformation;

                for (int i = 0; i < tempProcessCount; i++)
                {
                    // Entry i sits IntPtr.Size * i bytes into the table, so in a 64-bit process
                    // the third entry is read at offset 16.
                    tempPointer = Marshal.ReadIntPtr(tempPointer2, IntPtr.Size * i);
                    tempProcessInformation = (DesktopProcessInformation)Marshal.PtrToStructure(tempPointer, typeof(DesktopProcessInformation));

                    ProcessList.Add((T)Activator.CreateInstance(typeof(T), tempProcessInformation, "TaskBarProcess"));
                }

                // Each structure was already copied into managed memory by PtrToStructure, so
                // releasing the native list here does not affect the objects already added.
                FreeProcessListOfDesktopApp(tempPointer2, tempProcessCount);
            }
            
            // Reset so that a Metro call which leaves the pointer untouched cannot make the loop
            // below walk the desktop table that was just freed.
            tempPointer2 = IntPtr.Zero;

            tempProcessCount = FindProcessOfMetroApp(ref tempPointer2);

            if ((tempProcessCount > 0) && (tempPointer2 != IntPtr.Zero))
            {
                MetroProcessInformation tempProcessInformation;

                for (int i = 0; i < tempProcessCount; i++)
                {
                    tempPointer = Marshal.ReadIntPtr(tempPointer2, IntPtr.Size * i);
                    tempProcessInformation = (MetroProcessInformation)Marshal.PtrToStructure(tempPointer, typeof(MetroProcessInformation));

                    ProcessList.Add((T)Activator.CreateInstance(typeof(T), tempProcessInformation, "TaskBarProcess"));
                }

                FreeProcessListOfMetroApp(tempPointer2, tempProcessCount);
            }
        }

        /// <summary>
        /// Closes one Metro application by building a one-slot unmanaged table that holds a UTF-16
        /// copy of serverName; both the string and the table are freed after CloseMetroApplications
        /// returns, and null or empty input does nothing.
        /// </summary>
        public static void CloseMetroApplication(string serverName)
        {
            if (!string.IsNullOrEmpty(serverName))
            {
                try
                {
                    IntPtr MetroServerHandle = IntPtr.Zero;
                    IntPtr Pointer = Marshal.AllocHGlobal(IntPtr.Size);

                    MetroServerHandle = Marshal.StringToHGlobalUni(serverName);

                    Marshal.WriteIntPtr(Pointer, 0, MetroServerHandle);

                    CloseMetroApplications(Pointer, 1);

                    // The string pointer is read back from the table rather than reused, so
                    // whatever the slot holds after the native call is what gets freed.
                    MetroServerHandle = Marshal.ReadIntPtr(Pointer, 0);

                    Marshal.FreeHGlobal(MetroServerHandle);                    
                    Marshal.FreeHGlobal(Pointer);

                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Ends every listed process in three passes. Metro entries (type "2") are closed and their
        /// paths blanked. Tray entries (type "0") have their icons removed but keep their path.
        /// Every entry that still has a path is then matched against processes in this session and
        /// terminated through WMI. The array is changed in place: Metro entries end with an empty
        /// FullPath and matched entries with a null one.
        /// </summary>
        public static void TermialProcesses(ValraRenXMLHelper.ROGReleaseFileListXmlHelper.ReleaseFileProcess[] releaseFileInfo)
        {
            if ((releaseFileInfo != null) && (releaseFileInfo.Length > 0))
            {
                // Close MEtro Applications
                for (int i = 0; i < releaseFileInfo.Length; i++)
                {
                    if (releaseFileInfo[i].ProcessType == "2")
                    {
                        CloseMetroApplication(new string[] { releaseFileInfo[i].FullPath });
                        releaseFileInfo[i].FullPath = "";
                    }
                    else if (releaseFileInfo[i].ProcessType == "0")
                    {
                        RemoveTrayIcon(new string[] { releaseFileInfo[i].FullPath });
                    }
                }
                

                ManagementScope tempManagementScope = new ManagementScope(@"root\CIMV2");//WMI中，默认的名字空间是rootcimv2，         
                // Limiting the query to the caller's SessionId keeps processes with the same path
                // in other logon sessions out of the match.
                ObjectQuery tempObjectQuery = new ObjectQuery("SELECT * FROM Win32_Process WHERE SessionId = " + Process.GetCurrentProcess().SessionId);
                ManagementObjectSearcher tempManagementObjectSearcher = new ManagementObjectSearcher(tempManagementScope, tempObjectQuery);
                if (tempManagementObjectSearcher == null)
                {
                    return;
                }

                ManagementObjectCollection tempManagementObjectCollection = tempManagementObjectSearcher.Get(); 
                if (tempManagementObjectCollection == null)
                {
                    return;
                }

                List<ManagementObject> tempManagementObjectList = tempManagementObjectCollection.Cast<ManagementObject>().ToList();

                for (int i = 0; i < tempManagementObjectList.Count; i++)
                {
                    for (int j = 0; j < releaseFileInfo.Length; j++)
                    {
                        // Blanked Metro entries and entries already matched are skipped here, so
                        // each listed path terminates at most the first process found with that
                        // executable path.
                        if (!string.IsNullOrEmpty(releaseFileInfo[j].FullPath))
                        {
                            object executablePathObject = tempManagementObjectList[i]["ExecutablePath"];
                            // The comparison is case-insensitive because both sides are
                            // lowercased, and a process whose ExecutablePath WMI returns as null
                            // is never matched.
                            if ( (executablePathObject != null)
                                && (releaseFileInfo[j].FullPath.ToLower() == executablePathObject.ToString().ToLower()))
                            {
                                releaseFileInfo[j].FullPath = null;
                                tempManagementObjectList[i].InvokeMethod("Terminate", null);
                            }
                        }
                    }
                }
                
            }
        }
        

        /// <summary>
        /// Passes an unmanaged UTF-16 copy of processPath with a count of 1 to CloseTrayIconWindow
        /// and frees it afterwards; null or empty input does nothing and failures are swallowed.
        /// </summary>
        public static void RemoveTrayIcon(string processPath)
        {
            if (!string.IsNullOrEmpty(processPath))
            {
                try
                {
                    IntPtr TrayIconListHandle = IntPtr.Zero;

                    TrayIconListHandle = Marshal.StringToHGlobalUni(processPath);
                    CloseTrayIconWindow(TrayIconListHandle, 1);
                     
                    Marshal.FreeHGlobal(TrayIconListHandle);
                }
                catch(Exception)
                {

                }
            }
        }

        /// <summary>
        /// Builds a table of serverNameList.Length pointers, each to its own UTF-16 string, so the
        /// native side receives all names in one call. For example, two names in a 64-bit process
        /// make a 16-byte table with slots at offsets 0 and 8. Every string is freed after the
        /// call, and then the table itself.
        /// </summary>
        public static void CloseMetroApplication(string[] serverNameList)
        {
            if ((serverNameList != null) && (serverNameList.Length > 0))
            {
                try
                {
                    IntPtr MetroServerHandle = IntPtr.Zero;
                    IntPtr Pointer = Marshal.AllocHGlobal(IntPtr.Size*serverNameList.Length);

                    for (int i = 0; i < serverNameList.Length; i++)
                    {
                        MetroServerHandle = Marshal.StringToHGlobalUni(serverNameList[i]);
                        Marshal.WriteIntPtr(Pointer, IntPtr.Size * i, MetroServerHandle);
                    }
                    CloseMetroApplications(Pointer, serverNameList.Length);

                    for (int i = 0; i < serverNameList.Length; i++)
                    {
                        MetroServerHandle = Marshal.ReadIntPtr(Pointer, IntPtr.Size * i);
                        Marshal.FreeHGlobal(MetroServerHandle);
                    }
                    Marshal.FreeHGlobal(Pointer);

                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// Uses the same table layout and cleanup order as the array form of CloseMetroApplication,
        /// but hands the table to CloseTrayIconWindow.
        /// </summary>
        public static void RemoveTrayIcon(string[] processPathList)
        {
            if ((processPathList != null) && (processPathList.Length > 0))
            {
                try
                {
                    IntPtr TrayIconListHandle = IntPtr.Zero;
                    IntPtr Pointer = Marshal.AllocHGlobal(IntPtr.Size * processPathList.Length);

                    for (int i = 0; i < processPathList.Length; i++)
                    {
                        TrayIconListHandle = Marshal.StringToHGlobalUni(processPathList[i]);
                        Marshal.WriteIntPtr(Pointer, IntPtr.Size * i, TrayIconListHandle);
                    }

                    CloseTrayIconWindow(Pointer, processPathList.Length);

                    for (int i = 0; i < processPathList.Length; i++)
                    {
                        TrayIconListHandle = Marshal.ReadIntPtr(Pointer, IntPtr.Size * i);
                        Marshal.FreeHGlobal(TrayIconListHandle);
                    }
                    Marshal.FreeHGlobal(Pointer);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Starts fileName directly rather than through the shell, with no window, and returns
        /// without waiting; a missing or unstartable file is silently ignored.
        /// </summary>
        public static void RunDesktopApplication(string fileName, string arguments)
        {
            try
            {
                Process demoProg = new Process();
                demoProg.StartInfo.FileName = fileName;
                demoProg.StartInfo.Arguments = arguments;
                demoProg.StartInfo.UseShellExecute = false;
                demoProg.StartInfo.CreateNoWindow = true;
                demoProg.Start();
            }
            catch (Exception)
            {

            }
        }

        public static string GetDisplayName()
        {
            string tempDisplayName = string.Empty;

            StringBuilder tempDisplayStringBuilder = new StringBuilder(1024);
            UInt32 tempLen = 1024;

            // The return value is ignored; an empty builder after the call is what signals failure
            // and triggers the fallback.
            Win32Api.GetUserNameEx(NameDisplay, tempDisplayStringBuilder, ref tempLen);            
            if (tempDisplayStringBuilder.Length == 0)
            {
                Win32Api.GetUserNameEx(NameSamCompatible, tempDisplayStringBuilder, ref tempLen);
                if (tempDisplayStringBuilder.Length > 0)
                {
                    tempDisplayName = tempDisplayStringBuilder.ToString();
                    // LastIndexOf returns -1 when there is no backslash, so Substring(0) keeps the
                    // whole name.
                    tempDisplayName = tempDisplayName.Substring(tempDisplayName.LastIndexOf(@"\") + 1);
                }
            }
            else
            {
                tempDisplayName = tempDisplayStringBuilder.ToString();
            }

            return tempDisplayName;
        }

        /// <summary>
        /// Picks the account picture file and loads it as a BitmapImage, returning null if any step
        /// throws.
        /// </summary>
        public static ImageSource LoadUserPicture()
        {
            ImageSource resultImageSource = null;
            string largeImagepath;
            try
            {                
                var accountPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Programs);
                // Keeps only the drive root of the Programs folder: for "C:\Users\...\Programs",
                // IndexOf(":") is 1 and Substring(0, 3) gives "C:\".
                accountPath = accountPath.Substring(0, accountPath.IndexOf(":") + 2);
                accountPath = accountPath + @"ProgramData\Microsoft\User Account Pictures";

                System.IO.FileInfo fileInfo = new System.IO.FileInfo(accountPath + @"\" + Environment.UserName + ".dat");
                // A missing or zero-length <user>.dat selects the shared user.bmp; otherwise the
                // picture is read from the local Temp folder, named with the domain and then the
                // user name, so domain "PC" and user "user" give "PCuser.bmp".
                if (!fileInfo.Exists || fileInfo.Length == 0)
                {
                    largeImagepath = accountPath + @"\user.bmp";
                }
                else
                {
                    accountPath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    accountPath = accountPath + @"\Temp";
                    largeImagepath = accountPath + @"\" + System.Environment.UserDomainName + System.Environment.UserName + ".bmp";
                }

                resultImageSource = new BitmapImage(new Uri(largeImagepath, UriKind.Absolute));
            }
            catch (Exception)
            {

            }

            return resultImageSource;
        }

        /// <summary>
        /// Redraws imageSource into a DrawingVisual at its own size and renders it at 96 DPI, one
        /// pixel per unit, into a bitmap whose dimensions are the truncated width and height. It
        /// then writes the result to ThumbnailPath as PNG; a 120.7 by 80.2 source gives a 120 by 80
        /// image, and any failure is swallowed.
        /// </summary>
        public static void SavePNGImageFromImageSource(string ThumbnailPath, ImageSource imageSource)
        {
            try
            {
                System.IO.FileStream saveTarget = new System.IO.FileStream(ThumbnailPath, System.IO.FileMode.OpenOrCreate);
                DrawingVisual visual = new DrawingVisual();
                DrawingContext cxt = visual.RenderOpen();
                cxt.DrawImage(imageSource, new Rect(new Size(imageSource.Width, imageSource.Height)));
                cxt.Close();

                RenderTargetBitmap bmp = new RenderTargetBitmap((int)imageSource.Width, (int)imageSource.Height, 96, 96, PixelFormats.Default);
                bmp.Render(visual);

                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bmp));
                encoder.Save(saveTarget);
                saveTarget.Close();
            }
            catch (Exception)
            {

            }            
        }

        /// <summary>
        /// Copies the clipboard bitmap onto a new 32-bit canvas of the given pixel size and saves
        /// it as BMP; when the clipboard holds no bitmap nothing is written. Exceptions here are
        /// not caught, and WPF's Clipboard must be used from an STA thread.
        /// </summary>
        public static void SavePrintScreen(string SaveImagePath, int ScreenPixelWidth, int ScreenPixelHeight)
        {
            IDataObject data = System.Windows.Clipboard.GetDataObject();
            if (data.GetDataPresent(DataFormats.Bitmap, true))
            {
                var bitmap = data.GetData(DataFormats.Bitmap, true) as System.Windows.Interop.InteropBitmap;                

                if (bitmap != null)
                {
                    System.Drawing.Bitmap tempBitmap = new System.Drawing.Bitmap(ScreenPixelWidth, ScreenPixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                    System.Drawing.Graphics tempConvertEngine = System.Drawing.Graphics.FromImage(tempBitmap);
                    System.Drawing.Rectangle tempImageRectangle = new System.Drawing.Rectangle(0, 0, ScreenPixelWidth, ScreenPixelHeight);

                    System.IO.MemoryStream tempMemoryStream = new System.IO.MemoryStream();
                    // The InteropBitmap is encoded to PNG in memory so System.Drawing can load it
                    // as a Bitmap; the stream is rewound first because the Bitmap constructor
                    // reads from the current position.
                    BitmapEncoder tempEncoder = new PngBitmapEncoder();
                    tempEncoder.Frames.Add(BitmapFrame.Create(bitmap));
                    tempEncoder.Save(tempMemoryStream);
                    tempMemoryStream.Seek(0, System.IO.SeekOrigin.Begin);

                    System.Drawing.Bitmap tempResultBitmap = new System.Drawing.Bitmap(tempMemoryStream);
                    // Copies the top-left ScreenPixelWidth by ScreenPixelHeight pixels at 1:1, so
                    // a smaller clipboard image leaves the rest of the canvas unfilled.
                    tempConvertEngine.DrawImage(tempResultBitmap, tempImageRectangle, 0, 0, ScreenPixelWidth, ScreenPixelHeight, System.Drawing.GraphicsUnit.Pixel);

                    tempBitmap.Save(SaveImagePath, System.Drawing.Imaging.ImageFormat.Bmp);
                }
            }
        }
        /// <summary>
        /// The information gather from presentation frameworks is DPI specific.
        /// To get the DPI-invariant result, we need to multiply an appropriate device-dependency factor.
        /// </summary>
        /// <returns></returns>
        public static double VisualScreenPixelHeight()
        {
            // TransformFromDevice.M11 is 96 divided by the horizontal DPI, so dividing the height
            // in device-independent units by it gives device pixels: 1440 / (96/144) = 2160. The
            // horizontal factor is used here too, and the main window must already have a
            // presentation source or this line throws.
            Matrix tempTransformMatrix = PresentationSource.FromVisual(System.Windows.Application.Current.MainWindow).CompositionTarget.TransformFromDevice;
            double DeviceDependencyFactor = tempTransformMatrix.M11;

            return System.Windows.SystemParameters.VirtualScreenHeight / DeviceDependencyFactor;
        }
        /// <summary>
        /// The information gather from presentation frameworks is DPI specific.
        /// To get the DPI-invariant result, we need to multiply an appropriate device-dependency factor.
        /// </summary>
        /// <returns></returns>
        public static double VisualScreenPixelWidth()
        {
            // Same conversion for width, so 2560 units at 144 DPI become 2560 / 0.6667, about 3840
            // pixels.
            Matrix tempTransformMatrix = PresentationSource.FromVisual(System.Windows.Application.Current.MainWindow).CompositionTarget.TransformFromDevice;
            double DeviceDependencyFactor = tempTransformMatrix.M11;

            return System.Windows.SystemParameters.VirtualScreenWidth / DeviceDependencyFactor;
        }
        
        /// <summary>
        /// Reports the tray area as enabled unless the Explorer policy value NoTrayItemsDisplay
        /// exists and is nonzero; a missing key or value counts as enabled.
        /// </summary>
        public static bool GetTrayIconAreaStatus()
        {
            bool tempIsEnableTrayIconArea = true;

            Microsoft.Win32.RegistryKey tempRegistryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer", false);
            if (tempRegistryKey != null)
            {
                tempIsEnableTrayIconArea = !Convert.ToBoolean(tempRegistryKey.GetValue("NoTrayItemsDisplay", 0));
                tempRegistryKey.Close();
            }

            return tempIsEnableTrayIconArea;
        }

        /// <summary>
        /// A missing key or ToastEnabled value defaults to enabled, and any nonzero value also
        /// counts as enabled.
        /// </summary>
        public static bool GetToastNotificationStatus()
        {
            bool tempIsEnableToastNotification = true;

            Microsoft.Win32.RegistryKey tempRegistryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\PushNotifications", false);
            if (tempRegistryKey != null)
            {
                tempIsEnableToastNotification = Convert.ToBoolean(tempRegistryKey.GetValue("ToastEnabled", 1));
                tempRegistryKey.Close();
            }

            return tempIsEnableToastNotification;
        }

        /// <summary>
        /// Rewrites one byte in each fixed-size record of the TrayNotify IconStreams blob, 0x02
        /// when hiding and 0x01 otherwise, and then writes the whole blob back.
        /// </summary>
        public static void SettingTrayIconAreaStatus(bool IsHideTrayIcon)
        {
            byte[] tempIconStreams = null;

            Microsoft.Win32.RegistryKey TraySetting = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Classes\Local Settings\Software\Microsoft\Windows\CurrentVersion\TrayNotify", true);
            if (TraySetting != null)
            {
                tempIconStreams = (byte[])TraySetting.GetValue("IconStreams", null);
                if (tempIconStreams != null)
                {
                    int i = 0x14;

                    while (i < tempIconStreams.Length)
                    {
                        // The first byte changed is at 0x14 + 0x210 = 0x224, and each later pass
                        // advances 0x4 + 0x200 + 0x250 + 0x4 + 0x210 = 0x668 bytes, so the next
                        // write lands at 0x88C.
                        i += 0x210;

                        if (IsHideTrayIcon)
                        {
                            tempIconStreams[i] = 0x02;
                        }
                        else
                        {
                            tempIconStreams[i] = 0x01;
                        }

                        i += 0x4;
                        i += 0x200;
                        i += 0x250;
                        i += 0x4;
                    }

                    TraySetting.SetValue("IconStreams", tempIconStreams, Microsoft.Win32.RegistryValueKind.Binary);
                }
                // The key is closed even when there is no IconStreams value, and nothing is
                // created when the key itself is missing.
                TraySetting.Close();
            }
        }

        /// <summary>
        /// Writes the policy DWORD that GetTrayIconAreaStatus reads, 0 to enable and 1 to disable;
        /// if the policy key does not exist nothing is written, because OpenSubKey does not create
        /// it.
        /// </summary>
        public static void EnableTrayIconArea(bool IsEnableTrayIconArea)
        {
            Microsoft.Win32.RegistryKey tempRegistryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer", true);
            if (tempRegistryKey != null)
            {
                if (IsEnableTrayIconArea)
                {
                    tempRegistryKey.SetValue("NoTrayItemsDisplay", 0, Microsoft.Win32.RegistryValueKind.DWord);                   
                }
                else
                {
                    tempRegistryKey.SetValue("NoTrayItemsDisplay", 1, Microsoft.Win32.RegistryValueKind.DWord);
                }
                tempRegistryKey.Close();
            }
        }

        /// <summary>
        /// Sets NoToastApplicationNotification and ToastEnabled to opposite values together, so
        /// GetToastNotificationStatus, which reads only ToastEnabled, reflects the change; a
        /// missing key is left alone.
        /// </summary>
        public static void SettingToastNotification(bool IsEnableToastNotification)
        {
            Microsoft.Win32.RegistryKey tempRegistryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\PushNotifications", true);
            if (tempRegistryKey != null)
            {
                if (IsEnableToastNotification)
                {
                    tempRegistryKey.SetValue("NoToastApplicationNotification", 0, Microsoft.Win32.RegistryValueKind.DWord);
                    tempRegistryKey.SetValue("ToastEnabled", 1, Microsoft.Win32.RegistryValueKind.DWord);

                }
                else
                {
                    tempRegistryKey.SetValue("NoToastApplicationNotification", 1, Microsoft.Win32.RegistryValueKind.DWord);
                    tempRegistryKey.SetValue("ToastEnabled", 0, Microsoft.Win32.RegistryValueKind.DWord);
                }
                tempRegistryKey.Close();
            }
        }

        /// <summary>
        /// Lists the file-system folders open in Explorer windows through the Shell.Application COM
        /// object and returns their count, which equals pathList.Length. Windows hosted by anything
        /// other than explorer.exe in the Windows folder are skipped, as are windows whose
        /// LocationURL is empty or not an absolute URI. The returned array is the input
        /// ReOpenExplorerWindows expects.
        /// </summary>
        public static int GetCurrentOpenExplorerPath(out string[] pathList)
        {
            List<string> openedPath = new List<string> { };
            string OriginPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows).ToLower() + @"\explorer.exe";

            string actualFolder = string.Empty;

            Type sAppType = Type.GetTypeFromProgID("Shell.Application");
            dynamic sApp = Activator.CreateInstance(sAppType);

            try
            {
                dynamic s = sApp.Windows();
                for (int i = 0; i < s.Count; i++)
                {
                    var item2 = s.Item(i);
                    if (item2 != null)
                    {
                        var ExplorerExePath = (string)item2.FullName;

                        if ( (ExplorerExePath != null) && (ExplorerExePath != string.Empty) && (ExplorerExePath.ToLower() == OriginPath))
                        {
                            actualFolder = (string)item2.LocationURL;

                            if ((actualFolder != string.Empty) && Uri.IsWellFormedUriString(actualFolder, UriKind.Absolute))
                            {
                                openedPath.Add((new Uri(actualFolder)).LocalPath);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Releases the COM object whether or not enumeration throws; an exception still
                // propagates to the caller.
                Marshal.FinalReleaseComObject(sApp);
            }

            pathList = openedPath.ToArray();

            return openedPath.Count;
        }

        /// <summary>
        /// Starts one process per non-empty entry, using the folder path as FileName with a
        /// minimized window style and reusing one ProcessStartInfo; a null array does nothing.
        /// </summary>
        public static void ReOpenExplorerWindows(string[] currentOpenFolder)
        {
            if (currentOpenFolder != null)
            {
                ProcessStartInfo tempProcessStartInfo = new ProcessStartInfo();
                for (int i = 0; i < currentOpenFolder.Length;i++)
                {
                    if (currentOpenFolder[i] != string.Empty)
                    {
                        tempProcessStartInfo.FileName = currentOpenFolder[i];
                        tempProcessStartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                        Process.Start(tempProcessStartInfo);
                    }
                }
            }
        }
    }
}
