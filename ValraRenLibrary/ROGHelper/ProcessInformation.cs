using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace ValraRenLibrary.ELVAVELFreeUpMemory
{
    /// <summary>
    /// What the process lists of NativeGamingCenterHelper.dll give of a process
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct ProcessBaseInformation
    {
        public uint ProcessID;
        public string FileFullPath;
        public string WindowTitle;
        public string Description;
    }

    /// <summary>
    /// The tray icon of a process (hwnd is zero when it has none)
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TrayIconInformation
    {
        public IntPtr hwnd;
        public IntPtr hIcon;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class DesktopProcessInformation
    {
        public ProcessBaseInformation BaseInformation;
        public TrayIconInformation TrayItemInfo;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class MetroProcessInformation
    {
        public ProcessBaseInformation BaseInformation;
        public string PackageFamilyName;
        public string ServerName;
    }

    /// <summary>
    /// The AppxManifest.xml of a Metro application: its display name and logo
    /// </summary>
    public class AppxManifestHelper
    {
        private XmlDocument g_Manifest;
        private string g_ManifestDirectory;

        /// <summary>
        /// Load the manifest of the package the executable belongs to (in its folder or a parent folder)
        /// </summary>
        public bool LoadMainfestFile(string ExecuteFilePath)
        {
            try
            {
                DirectoryInfo directory = new FileInfo(ExecuteFilePath).Directory;
                for (; directory != null; directory = directory.Parent)
                {
                    string manifestPath = Path.Combine(directory.FullName, "AppxManifest.xml");
                    if (File.Exists(manifestPath))
                    {
                        XmlDocument manifest = new XmlDocument();
                        manifest.XmlResolver = null;
                        manifest.Load(manifestPath);
                        g_Manifest = manifest;
                        g_ManifestDirectory = directory.FullName;
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// The logo of the application ApplicationID; its display name replaces Title when the manifest names it plainly
        /// </summary>
        public ImageSource FindAppInformation(string ApplicationID, ref string Title)
        {
            if (g_Manifest == null)
                return null;
            XmlElement application = g_Manifest.GetElementsByTagName("Application").OfType<XmlElement>()
                .FirstOrDefault(item => item.GetAttribute("Id") == ApplicationID);
            XmlElement visual = (application == null) ? null : application.ChildNodes.OfType<XmlElement>().FirstOrDefault(item => item.LocalName == "VisualElements");
            if (visual == null)
                return null;

            string displayName = visual.GetAttribute("DisplayName");
            if (!string.IsNullOrEmpty(displayName) && !displayName.StartsWith("ms-resource:"))
                Title = displayName;

            string logo = visual.GetAttribute("Square44x44Logo");
            if (string.IsNullOrEmpty(logo))
                logo = visual.GetAttribute("Square150x150Logo");
            if (string.IsNullOrEmpty(logo))
                return null;
            string logoPath = Path.Combine(g_ManifestDirectory, logo);
            if (!File.Exists(logoPath))
            {
                // scaled variants: Logo.scale-100.png, Logo.targetsize-44.png, ...
                string directory = Path.GetDirectoryName(logoPath);
                logoPath = Directory.Exists(directory)
                    ? Directory.GetFiles(directory, Path.GetFileNameWithoutExtension(logo) + ".*" + Path.GetExtension(logo)).FirstOrDefault()
                    : null;
            }
            return (logoPath == null) ? null : new BitmapImage(new Uri(logoPath, UriKind.Absolute));
        }
    }

    public static partial class GamingCenterHelper
    {
        /// <summary>
        /// The executable's manifest asks to run as administrator
        /// </summary>
        public static bool RequiredAdministrator(string ExecuteFilePath)
        {
            try
            {
                byte[] content = File.ReadAllBytes(ExecuteFilePath);
                byte[] level = Encoding.ASCII.GetBytes("requireAdministrator");
                return content.AsSpan().IndexOf(level) >= 0;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Count the installed packages of the package family (UWP applications)
        /// </summary>
        public static void ChckPackageByPackageFamily(string PackageFamilyName, ref int Count)
        {
            try
            {
                Windows.Management.Deployment.PackageManager packageManager = new Windows.Management.Deployment.PackageManager();
                Count = packageManager.FindPackagesForUser(string.Empty, PackageFamilyName).Count();
            }
            catch (Exception)
            {
                Count = 0;
            }
        }
    }
}
