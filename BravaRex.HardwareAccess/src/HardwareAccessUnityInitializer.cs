namespace BravaRex.HardwareAccess
{
    using BravaRex.Common;
    using BravaRex.HardwareAccessInterfaces;

    /// <summary>
    /// Registers the hardware-access layer over the hardware services: runs after ServicesUnityInitializer
    /// and before the application layer, which collects the named devices and monitors.
    /// </summary>
    [InitializationFixture]
    public static class HardwareAccessUnityInitializer
    {
        [InitializationMethod]
        public static void Initialize()
        {
            Log.LogImportant("Initializing HardwareAccessUnityInitializer");

            IoC.RegisterSingleton<IMsrAccess, MsrAccess>();
            IoC.RegisterSingleton<IOcMailboxAccess, OcMailboxAccess>();
            IoC.RegisterSingleton<IPlatformInformation, PlatformInformation>();
            IoC.RegisterSingleton<IWatchdogAccess, WatchdogAccess>();
            IoC.RegisterSingleton<IXmpDataAccess, XmpDataAccess>();
            IoC.RegisterSingleton<IAcpiHwInit, AcpiHwInit>();
            IoC.RegisterSingleton<IEvritraControlAccess, EvritraControlAccess>();

            IoC.RegisterInstance<IHardwareAccessDevice>("BiosSmi", IoC.Resolve<BiosSmiDevice>());
            IoC.RegisterInstance<IHardwareAccessDevice>("AcpiRealTime", IoC.Resolve<AcpiRealTimeDevice>());
            IoC.RegisterInstance<IHardwareAccessDevice>("RuntimeMsr", IoC.Resolve<RuntimeMsrDevice>());

            IoC.RegisterInstance<IHardwareMonitorAccess>("AcpiSensors", IoC.Resolve<AcpiMonitorAccess>());
            IoC.RegisterInstance<IHardwareMonitorAccess>("MsrMonitors", IoC.Resolve<MsrMonitorAccess>());
        }
    }
}
