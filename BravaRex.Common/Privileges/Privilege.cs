namespace BravaRex.Common.Privileges
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public interface IPrivilege
    {
        IDisposable Elevate(string[] privileges);
    }

    public static class WinNT
    {
        public const string SE_SYSTEM_ENVIRONMENT_NAME = "SeSystemEnvironmentPrivilege";
    }

    public static class SePrivileges
    {
        public const string SeSystemEnvironmentPrivilege = WinNT.SE_SYSTEM_ENVIRONMENT_NAME;
    }

    public static class SystemPrivilege
    {
        public const string SeSystemEnvironmentPrivilege = WinNT.SE_SYSTEM_ENVIRONMENT_NAME;
    }

    /// <summary>
    /// Enables privileges of the process token for the time of a driver call (Windows); disposing
    /// the elevation restores them. Other systems have no such privileges: elevation always holds.
    /// </summary>
    public class Privilege : IPrivilege
    {
        private const uint TokenAdjustPrivileges = 0x20;
        private const uint TokenQuery = 0x8;
        private const int SePrivilegeEnabled = 2;
        private const int ErrorNotAllAssigned = 1300;

        public static PrivilegeElevation ElevatePrivileges(string[] privileges)
        {
            var elevation = new PrivilegeElevation();
            if (!OperatingSystem.IsWindows())
            {
                elevation.IsElevated = true;
                return elevation;
            }

            elevation.IsElevated = OpenProcessToken(GetCurrentProcess(), TokenAdjustPrivileges | TokenQuery, out elevation.Token);
            foreach (string name in privileges ?? new string[0])
            {
                var wanted = new TokenPrivileges { Count = 1, Attributes = SePrivilegeEnabled };
                var previous = new TokenPrivileges();
                int length;
                bool adjusted = elevation.IsElevated
                    && LookupPrivilegeValue(null, name, out wanted.Luid)
                    && AdjustTokenPrivileges(elevation.Token, false, ref wanted, Marshal.SizeOf(previous), ref previous, out length)
                    && Marshal.GetLastWin32Error() != ErrorNotAllAssigned;
                elevation.IsElevated = adjusted;
                if (adjusted && previous.Count > 0)
                {
                    elevation.Previous.Add(previous);
                }
            }

            return elevation;
        }

        public IDisposable Elevate(string[] privileges)
        {
            return ElevatePrivileges(privileges);
        }

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LookupPrivilegeValue(string systemName, string name, out long luid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr token, bool disableAll, ref TokenPrivileges newState, int bufferLength, ref TokenPrivileges previousState, out int returnLength);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr handle);

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal struct TokenPrivileges
        {
            public int Count;
            public long Luid;
            public int Attributes;
        }

        /// <summary>
        /// The privileges enabled by one ElevatePrivileges call.
        /// </summary>
        public sealed class PrivilegeElevation : IDisposable
        {
            internal IntPtr Token;

            internal List<TokenPrivileges> Previous = new List<TokenPrivileges>();

            public bool IsElevated { get; internal set; }

            public void Dispose()
            {
                if (this.Token == IntPtr.Zero)
                {
                    return;
                }

                foreach (TokenPrivileges previous in this.Previous)
                {
                    var restore = previous;
                    var ignored = new TokenPrivileges();
                    int length;
                    AdjustTokenPrivileges(this.Token, false, ref restore, Marshal.SizeOf(ignored), ref ignored, out length);
                }

                CloseHandle(this.Token);
                this.Token = IntPtr.Zero;
            }
        }
    }
}
