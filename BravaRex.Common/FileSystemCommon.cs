namespace BravaRex.Common
{
    using System;
    using System.IO;

    /// <summary>
    /// The folders the tuning stack keeps its data and logs in; each getter creates its folder.
    /// A host may point the data folder elsewhere before it initializes the stack.
    /// </summary>
    public static class FileSystemCommon
    {
        private static string dataDirectory = Path.Combine(
            Environment.GetFolderPath(OperatingSystem.IsWindows() ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData),
            "BravaRex",
            "XTU");

        public static string XtuDataDirectory
        {
            get { return Directory.CreateDirectory(dataDirectory).FullName; }
            set { dataDirectory = value; }
        }

        public static string XtuLogDataDirectory
        {
            get { return Directory.CreateDirectory(Path.Combine(XtuDataDirectory, "Logs")).FullName; }
        }
    }
}
