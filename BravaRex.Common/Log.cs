namespace BravaRex.Common
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Logging of the tuning stack. Lines go to System.Diagnostics.Trace; a host adds the listeners it wants.
    /// </summary>
    public static class Log
    {
        public static void LogError(string format, params object[] args)
        {
            Write("Error", format, args);
        }

        public static void LogError(Exception exception)
        {
            Write("Error", Convert.ToString(exception), null);
        }

        public static void LogWarning(string format, params object[] args)
        {
            Write("Warning", format, args);
        }

        public static void LogInformation(string format, params object[] args)
        {
            Write("Information", format, args);
        }

        public static void LogImportant(string format, params object[] args)
        {
            Write("Important", format, args);
        }

        public static void LogCritical(string format, params object[] args)
        {
            Write("Critical", format, args);
        }

        public static void LogCritical(Exception exception, string message)
        {
            Write("Critical", exception + message, null);
        }

        private static void Write(string level, string format, object[] args)
        {
            string message = format;
            if (args != null && args.Length > 0)
            {
                try
                {
                    message = string.Format(format, args);
                }
                catch (FormatException)
                {
                    // messages built from exception text may hold braces: keep the text and the arguments
                    message = format + " " + string.Join(", ", args);
                }
            }

            Trace.WriteLine(string.Format("{0:O} {1}: {2}", DateTime.Now, level, message));
        }
    }
}
