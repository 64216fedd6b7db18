/*
 * Chooses a real or simulated implementation for each hardware service at startup and registers it
 * in the IoC container. Initialize reads simulation flags from an optional simulator file. It
 * opens the IOC BIOS, ACPI and watchdog drivers only where some service still needs real hardware,
 * and builds the services from those drivers. When a driver could not be opened, it falls back to
 * null or stub implementations. A single BasicSystemSimulator object stands in for every simulated
 * interface. When hardware recording is enabled, the chosen SMI and ACPI services are wrapped in
 * recorders that are registered both as the service and as the recording interface.
 */
namespace BravaRex.HardwareServices
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using Common;
    using Interop.IccProxy;
    using BravaRex.HardwareServices.SystemSimulator;
    using PlatformDetection;

    /// <summary>
    /// Static class containing the initialize method
    /// </summary>
    [InitializationFixture]
    public static class ServicesUnityInitializer
    {
        /// <summary>
        /// Initializes and registers DLL-based SystemCallsWrapper instance objects
        /// </summary>
        /// <param name="enableHardwareRecording">true to enable hardware recording</param>
        /// <param name="simulatorFile">The simulator file to load</param>
        [InitializationMethod]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Should not be calling dispose on mailboxService at this time.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complex conditional")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Initialization method")]
        public static void Initialize(bool enableHardwareRecording, string simulatorFile)
        {
            Log.LogImportant("Initializing ServicesUnityInitializer");

            //bools for simulation
            bool simulateMsr = false;
            bool simulateSmi = false;
            bool simulateAcpiTables = false;
            bool simulateWatchdog = false;
            bool simulateAcpiMonitoring = false;
            bool simulateMchBarOffsetData = false;
            bool simulatePciData = false;
            bool simulatePlatformDetect = false;
            bool simulateIcc = false;
            bool simulateRestart = false;
            bool simulateOcMailbox = false;

            // This only logs; a non-empty path to a file that does not exist gets no message and
            // simply fails the next check.
            if (string.IsNullOrEmpty(simulatorFile))
            {
                Log.LogInformation("No simulation file discovered");
            }

            BasicSystemSimulator simulator = null;
            if (!string.IsNullOrEmpty(simulatorFile) && File.Exists(simulatorFile))
            {
                Log.LogInformation("Simulation file discovered: " + simulatorFile);

                simulator = new BasicSystemSimulator();
                string content = File.ReadAllText(simulatorFile);
                // Load receives the whole file text; if it fails, the flags keep their false
                // defaults and the simulator object is never registered anywhere.
                if (!simulator.Load(content))
                {
                    Log.LogError("Simulator file found but failed to load");
                }
                else
                {
                    var simOptions = simulator.GetSimulationOptions();
                    // A null options result is treated like having no file, so nothing is
                    // simulated.
                    if (simOptions != null)
                    {
                        simulateMsr = simOptions.SimulateMsr;
                        simulateSmi = simOptions.SimulateSmi;
                        simulateAcpiTables = simOptions.SimulateAcpiTables;
                        simulateWatchdog = simOptions.SimulateWatchdog;
                        simulateAcpiMonitoring = simOptions.SimulateAcpiMonitoring;
                        simulateMchBarOffsetData = simOptions.SimulateMchBarOffsetData;
                        simulatePciData = simOptions.SimulatePciData;
                        simulatePlatformDetect = simOptions.SimulatePlatformDetect;
                        simulateIcc = simOptions.SimulateIcc;
                        simulateRestart = simOptions.SimulateRestart;
                        simulateOcMailbox = simOptions.SimulateOcMailbox;
                    }
                }

                // This is logged whenever the file exists, whether or not loading succeeded.
                Log.LogImportant("ServicesUnityInitializer Initialized");
            }

            IoC.RegisterSingleton(typeof(IRegistryAbstraction), typeof(RegistryAbstraction));

            // Restart is the only simulated service that is registered by type rather than as the
            // simulator object itself.
            if (simulateRestart)
            {
                IoC.RegisterSingleton<ISystemMethods, SimulatedSystemMethods>();
            }
            else
            {
                IoC.RegisterSingleton<ISystemMethods, SystemMethods>();
            }

            // Only use IccProxy if we are not simulating ICC
            if (simulateIcc)
            {
                IoC.RegisterInstance<IIccHardwareService>(simulator);
            }
            else
            {
                IoC.RegisterSingleton<IIccProxyClockManipulations, IccProxyClockManipulationsClass>();
                IoC.RegisterSingleton<IIccHardwareService, IccProxyService>();
            }

            if (simulatePlatformDetect)
            {
                IoC.RegisterInstance<IPlatformDetect>(simulator);
            }
            else
            {
                IoC.RegisterSingleton<IPlatformDetect, PlatformDetect>();
            }

            IDriverWrapper msrDriver = null;
            IDriverWrapper acpiDriver = null;

            IoC.RegisterSingleton<INativeMethodsWrapper, NativeMethodsWrapper>();

            // Connect to the drivers that we will want to use
            if (!simulateMsr || !simulateSmi)
            {
                // The IOC BIOS driver is opened unless both MSR and SMI are simulated. It is also
                // the only source for the OC mailbox, MCHBAR, PCI and HPET services, so those fall
                // back to null stubs when both flags are set and they are not simulated
                // themselves.
                msrDriver = ConnectIocBiosDriver();
            }

            if (!simulateAcpiTables)
            {
                // Skipping the ACPI driver when tables are simulated also leaves ACPI monitoring
                // on its stub unless monitoring is simulated as well, because monitoring is built
                // only from this driver.
                acpiDriver = ConnectAcpiDriver();
            }

            // The services' parameterless constructors resolve the drivers
            if (msrDriver != null)
            {
                IoC.RegisterInstance(msrDriver);
                // ConnectIocBiosDriver returns only a MsrDriverWrapper or null, so this cast
                // succeeds; the same object is passed once typed as IDriverWrapper and once as the
                // concrete wrapper.
                IoC.RegisterInstance((MsrDriverWrapper)msrDriver);
            }

            if (acpiDriver != null)
            {
                // The ACPI driver is registered under a name, so lookups for it go by that name
                // rather than by the IDriverWrapper type alone.
                IoC.RegisterInstance("AcpiDriverWrapper", acpiDriver);
            }

            // This service depends only on whether the IOC BIOS driver opened, not on the SMI
            // simulation flag.
            IEvritraSmiService smiService = new NullEvritraSmiService();

            if (msrDriver != null)
            {
                Log.LogInformation("Using non-null Evritra SMI service");
                smiService = new EvritraSmiService(msrDriver);
            }

            IoC.RegisterInstance<IEvritraSmiService>(smiService);

            // The MSR service must be settled before the mailbox service, which takes it as a
            // constructor argument. With MSR simulated, SMI real and the driver open, the real
            // OcMailboxService therefore reads and writes MSRs through the simulator.
            IMsrService msrService = new NullMsrService();
            if (simulateMsr)
            {
                msrService = simulator;
            }
            else
            {
                if (msrDriver != null)
                {
                    msrService = new MsrService(msrDriver);
                }
            }

            IoC.RegisterInstance<IMsrService>(msrService);

            IOcMailboxService ocMailboxService = new NullOcMailboxService();

            if (simulateOcMailbox)
            {
                ocMailboxService = simulator;
            }
            else
            {
                if (msrDriver != null)
                {
                    ocMailboxService = new OcMailboxService(msrDriver, msrService);
                }
            }

            IoC.RegisterInstance<IOcMailboxService>(ocMailboxService);

            IoC.RegisterSingleton<IGraphicsDriverService, GraphicsDriverService>();

            // physical SMI
            ISmiHardwareService smiService2 = new XmlSmiStub(null);
            // SMI follows the same pattern as ACPI below: start from a stub, replace it with the
            // simulator or a driver-backed service, then optionally wrap it.
            if (simulateSmi)
            {
                smiService2 = simulator;
            }
            else if (msrDriver != null)
            {
                smiService2 = new SmiHardwareService(msrDriver);
            }

            SmiHardwareServiceRecorder smiRecorder;
            if (enableHardwareRecording)
            {
                // The recorder wraps whichever implementation was chosen and is registered for
                // recording access. It then replaces smiService2, so callers of
                // ISmiHardwareService also go through it.
                smiRecorder = new SmiHardwareServiceRecorder(smiService2);
                IoC.RegisterInstance<ISmiHardwareRecording>(smiRecorder);
                smiService2 = smiRecorder;
            }

            IoC.RegisterInstance<ISmiHardwareService>(smiService2);

            // ACPI Monitoring
            IAcpiMonitoringService acpiMonitorService = new XmlAcpiStub();
            if (simulateAcpiMonitoring)
            {
                acpiMonitorService = simulator;
            }
            else if (acpiDriver != null)
            {
                acpiMonitorService = new AcpiMonitoringService(acpiDriver);
            }

            IoC.RegisterInstance<IAcpiMonitoringService>(acpiMonitorService);

            Log.LogImportant("Starting ACPI Initialization");

            // Physical ACPI
            IAcpiHardwareService acpiService = new XmlAcpiStub(null);
            if (simulateAcpiTables)
            {
                acpiService = simulator;
            }
            else if (acpiDriver != null)
            {
                acpiService = new AcpiHardwareService(acpiDriver);
            }

            AcpiHardwareSvcRecorder acpiRecorder;
            if (enableHardwareRecording)
            {
                // As with SMI, the recorder takes the place of the chosen ACPI service, so every
                // ACPI hardware call passes through it once recording is on.
                acpiRecorder = new AcpiHardwareSvcRecorder(acpiService);
                IoC.RegisterInstance<IAcpiHardwareRecording>(acpiRecorder);
                acpiService = acpiRecorder;
            }

            IoC.RegisterInstance<IAcpiHardwareService>(acpiService);

            Log.LogImportant("Starting watchdog initialization");

            // Watchdog hardware service
            IWatchdogService watchdogService = new NullWatchdogService();
            if (simulateWatchdog)
            {
                Log.LogInformation("Simulating the watchdog");
                watchdogService = simulator;
            }
            else
            {
                Log.LogInformation("Attempting to connect to true watchdog");
                // The watchdog driver is opened only here and only when the watchdog is not
                // simulated; it is passed straight to the service and not registered in the
                // container.
                IDriverWrapper watchdogDriver = ConnectWatchdogDriver();
                if (watchdogDriver != null)
                {
                    Log.LogInformation("Attempting to create PCH Watchdog service");
                    watchdogService = new PchWatchdogService(watchdogDriver);
                }
                else
                {
                    Log.LogInformation("Driver was null, using Null watchdog driver");
                }
            }

            IoC.RegisterInstance<IWatchdogService>(watchdogService);

            // MCHBAR offset data hardware service
            IMchBarService mchbarService = new NullMchbarService();
            if (simulateMchBarOffsetData)
            {
                mchbarService = simulator;
            }
            else if (msrDriver != null)
            {
                mchbarService = new MchBarHardwareService(msrDriver);
            }

            IoC.RegisterInstance<IMchBarService>(mchbarService);

            // PCI read/write service
            IPciHardwareService pciService = new NullPciService();
            if (simulatePciData)
            {
                pciService = simulator;
            }
            else if (msrDriver != null)
            {
                pciService = new PciHardwareService(msrDriver);
            }

            IoC.RegisterInstance<IPciHardwareService>(pciService);

            // High Precision Event Timer (HPET) service
            IHpetService hpetService = new NullHpetService();
            // HPET has no simulation flag, so it is real exactly when the IOC BIOS driver opened,
            // even if everything else is simulated.
            if (msrDriver != null)
            {
                hpetService = new HpetHardwareService(msrDriver);
            }

            IoC.RegisterInstance<IHpetService>(hpetService);
        }

        /// <summary>
        /// Connects the watchdog driver
        /// </summary>
        /// <returns>Watchdog driver wrapper instance</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Not Needed")]
        private static IDriverWrapper ConnectWatchdogDriver()
        {
            // Failures are logged rather than thrown. An invalid handle returns null, and a
            // throwing constructor leaves the variable null, so Initialize only has to test the
            // result for null.
            WatchdogDriverWrapper watchdogDriverWrapper = null;

            try
            {
                watchdogDriverWrapper = new WatchdogDriverWrapper();
                if (!watchdogDriverWrapper.IsValid)
                {
                    Log.LogWarning("Could not connect to the Watchdog driver");
                    return null;
                }
            }
            catch (Exception exception)
            {
                Log.LogError(exception + "Failed to connect to the watchdog driver");
            }

            return watchdogDriverWrapper;
        }

        /// <summary>
        /// Connect the BIOS IOC driver
        /// </summary>
        /// <returns>
        /// IOCBiosDriver singleton instance
        /// </returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Not Needed")]
        private static IMsrDriverWrapper ConnectIocBiosDriver()
        {
            MsrDriverWrapper msrDriverWrapper = null;

            try
            {
                msrDriverWrapper = new MsrDriverWrapper();
                if (!msrDriverWrapper.IsValid)
                {
                    Log.LogWarning("Could not connect to the IOC BIOS driver");
                    // An invalid wrapper is dropped by nulling the variable instead of returning
                    // early; the caller sees the same null as when construction throws.
                    msrDriverWrapper = null;
                }
            }
            catch (Exception exception)
            {
                Log.LogError(exception + "Failed to connect to the IOC BIOS driver");
            }

            return msrDriverWrapper;
        }

        /// <summary>
        /// Connect the ACPI driver
        /// </summary>
        /// <returns>
        /// ACPI driver wrapper singleton instance
        /// </returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Not Needed")]
        private static IAcpiDriverWrapper ConnectAcpiDriver()
        {
            // This has the same contract as ConnectIocBiosDriver: a valid wrapper or null, with
            // construction errors logged instead of propagated.
            AcpiDriverWrapper acpiDriverWrapper = null;

            try
            {
                acpiDriverWrapper = new AcpiDriverWrapper();
                if (!acpiDriverWrapper.IsValid)
                {
                    Log.LogWarning("Could not connect to the ACPI driver");
                    acpiDriverWrapper = null;
                }
            }
            catch (Exception exception)
            {
                Log.LogError(exception + "Failed to connect to the ACPI driver");
            }

            return acpiDriverWrapper;
        }
    }
}
