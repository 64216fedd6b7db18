namespace BravaRex.Common
{
    using System;
    using System.Diagnostics;

    public interface ISystemMethods
    {
        void Reboot();
    }

    /// <summary>
    /// Restarts the machine so that tuning changes that need a reboot take effect (Windows; elsewhere
    /// the tuning stack runs on the simulator and only logs the request).
    /// </summary>
    public class SystemMethods : ISystemMethods
    {
        public void Reboot()
        {
            Log.LogImportant("Restarting the system");
            try
            {
                if (OperatingSystem.IsWindows())
                {
                    Process.Start("shutdown.exe", "/r /t 0");
                }
            }
            catch (Exception exception)
            {
                Log.LogError(exception + "Failed to restart the system");
            }
        }
    }

    public interface IRegistryAbstraction
    {
        bool EvritraOcDebug { get; }
    }

    /// <summary>
    /// The tuning stack's settings: EvritraOcDebug is the EvritraOcDebug value (non-zero is on) of the
    /// key HKLM\SOFTWARE\BravaRex\XTU on Windows, the XTU_EVRITRA_OC_DEBUG environment variable elsewhere.
    /// </summary>
    public class RegistryAbstraction : IRegistryAbstraction
    {
        public bool EvritraOcDebug
        {
            get
            {
                object value = OperatingSystem.IsWindows()
                    ? Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BravaRex\XTU", "EvritraOcDebug", 0)
                    : Environment.GetEnvironmentVariable("XTU_EVRITRA_OC_DEBUG");
                return value != null && Convert.ToString(value) != "0" && Convert.ToString(value) != string.Empty;
            }
        }
    }
}
