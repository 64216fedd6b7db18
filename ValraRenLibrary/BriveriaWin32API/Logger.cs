using System;
using System.IO;

namespace BriveriaWin32API
{
    /// <summary>
    /// Log file of a program: init names the file, enable switches it on, log_info appends a line
    /// </summary>
    public static class Logger
    {
        private static readonly object g_Lock = new object();
        private static string g_LogFile = null;
        private static int g_Level = 0;

        public static void init(string LogName, string LogDirectory)
        {
            lock (g_Lock)
            {
                g_LogFile = Path.Combine(LogDirectory, LogName + ".log");
            }
        }

        /// <summary>
        /// 0 switches the log off; any other level (-1 = everything) switches it on
        /// </summary>
        public static void enable(int Level)
        {
            g_Level = Level;
        }

        public static void log_info(string Message, string ClassName, string MethodName)
        {
            if (g_Level == 0 || g_LogFile == null)
                return;
            lock (g_Lock)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(g_LogFile));
                    File.AppendAllText(g_LogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}.{2}] {3}{4}", DateTime.Now, ClassName, MethodName, Message, Environment.NewLine));
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
