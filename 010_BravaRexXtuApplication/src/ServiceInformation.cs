/*
 * Collects a one-time snapshot of processor, watchdog, platform, service and BIOS details into a
 * string-to-string dictionary for reporting. The constructor first calls ObtainCPUInfo, which
 * builds the dictionary and caches the brand string. The static Append methods then add their keys
 * to that same instance in a fixed order. Hardware values come from services resolved through IoC,
 * and CPUID leaves are turned into flag and instruction-set text by the private formatting
 * helpers. Failures are logged rather than thrown, so the snapshot may be partial but is never
 * null.
 */
namespace BravaRex.XtuApplication
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using BravaRex.Common;
    using BravaRex.HardwareAccess;
    using BravaRex.HardwareAccessInterfaces;
    using PlatformDetection;

    /// <summary>
    /// Provides general information about the service.
    /// </summary>
    public class ServiceInformation : IServiceInformation
    {
        /// <summary>
        /// Built once by the constructor and handed out by reference from GetServiceInformation, so
        /// every caller shares and sees the same instance.
        /// </summary>
        private Dictionary<string, string> serviceInformation;
        /// <summary>
        /// Assigned only inside the try block of ObtainCPUInfo. It stays null if that block throws
        /// before the assignment, and holds an empty string when the brand string could not be
        /// read.
        /// </summary>
        private String processorBrandString;

        /// <summary>
        /// Initializes a new instance of the ServiceInformation class.
        /// </summary>
        public ServiceInformation()
        {
            // Starts as an empty dictionary so that serviceInformation is still non-null if
            // ObtainCPUInfo throws.
            Dictionary<string, string> cpuInfo = new Dictionary<string, string>();
            try
            {
                // Must run first: it creates the dictionary instance that the Append calls below
                // fill, and it sets processorBrandString.
                cpuInfo = ObtainCPUInfo();

                // The Append calls run in sequence inside one try block, so an exception in one
                // keeps the keys already added and skips the remaining Append calls. They write
                // through the indexer, so an existing key is overwritten rather than causing an
                // exception.
                AppendWatchdogInfo(ref cpuInfo);
                AppendPlatformInfo(ref cpuInfo);
                AppendServiceInfo(ref cpuInfo);
                AppendBiosInfo(ref cpuInfo);
            }
            catch (Exception e)
            {
                Log.LogError(e + "Exception gathering the service information");
            }

            serviceInformation = cpuInfo;
        }

        /// <summary>
        /// Yields the brand string cached by ObtainCPUInfo, which is the same field that
        /// ProcessorBrandString returns.
        /// </summary>
        public string SystemHardwareFingerprint
        {
            get
            {
                return this.processorBrandString;
            }
        }

        public string ProcessorBrandString
        {
            get
            {
                return this.processorBrandString;
            }
        }

        /// <summary>
        /// Adds watchdog specific information to the provided service information collection.
        /// </summary>
        /// <param name="info">Service Information</param>
        public static void AppendWatchdogInfo(ref Dictionary<string, string> info)
        {
            // A null dictionary is left untouched without any error; the same guard appears in
            // every Append method.
            if (info != null)
            {
                IWatchdogAccess watchdog = IoC.Resolve<IWatchdogAccess>();

                // Booleans are stored as their ToString text, "True" or "False"; the other entries
                // in this class are stored the same way.
                info["WatchdogPresent"] = watchdog.WatchdogPresent.ToString();
                info["WatchdogFailed"] = watchdog.Failed.ToString();
                info["WatchdogRunning"] = watchdog.Running.ToString();
            }
        }

        /// <summary>
        /// Adds Platform related information to the provided service information collection.
        /// </summary>
        /// <param name="info">Service Information</param>
        public static void AppendPlatformInfo(ref Dictionary<string, string> info)
        {
            if (info != null)
            {
                IPlatformDetect platformDetect = IoC.Resolve<IPlatformDetect>();

                info["IsIntegratedGraphicsPresent"] = platformDetect.IsiGfxPresent.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Adds BIOS related information to the provided service information collection.
        /// </summary>
        /// <param name="info">Service Information</param>
        public static void AppendBiosInfo(ref Dictionary<string, string> info)
        {
            if (info != null)
            {
                IAcpiHwInit acpiObjects = IoC.Resolve<IAcpiHwInit>();

                info["BiosSupported"] = acpiObjects.BiosSupported.ToString();
            }
        }

        /// <summary>
        /// Determines if the watchdog is running or not
        /// </summary>
        /// <returns>True/false</returns>
        public bool IsWatchdogRunning()
        {
            // Resolves the watchdog on every call, so the result reflects the current state rather
            // than the WatchdogRunning entry captured at construction.
            IWatchdogAccess watchdog = IoC.Resolve<IWatchdogAccess>();
            return watchdog.Running;
        }

        /// <summary>
        /// Gets general information about the service and it's watchdog component
        /// </summary>
        /// <returns>Generic Dictionary containing service template information</returns>
        public Dictionary<string, string> GetServiceInformation()
        {
            // Returns the construction-time snapshot; values are not refreshed on later calls.
            return this.serviceInformation;
        }

        /// <summary>
        /// Reads Processor Info from CPUID and CPU MSR.
        /// </summary>
        /// <returns>
        /// Dictionary containing
        /// Processor Credentials, Features, families, instruction sets, etc.
        /// </returns>
        public Dictionary<String, String> ObtainCPUInfo()
        {
            Dictionary<String, String> processorInfo = new Dictionary<String, String>();
            IPlatformInformation platInfo = IoC.Resolve<IPlatformInformation>();

            processorInfo["IsUnlockedPart"] = platInfo.IsUnlockedPart.ToString();
            // NumAllowedOCTurboBins is present only for unlocked parts, so readers of the
            // dictionary must allow for the key being absent.
            if (platInfo.IsUnlockedPart)
            {
                processorInfo["NumAllowedOCTurboBins"] = platInfo.NumAllowedOCTurboBins.ToString();
            }

            // The platform entries above the try block are read outside it; an exception here
            // propagates to the constructor, which then keeps its empty dictionary.
            processorInfo["NumPhysicalCpuCores"] = platInfo.NumPhysicalCpuCores.ToString();
            processorInfo["NumLogicalCpuCores"] = platInfo.NumLogicalCpuCores.ToString();

            processorInfo["ProcessorFamily"] = platInfo.ProcessorFamily.ToString();
            processorInfo["TurboOverclockable"] = platInfo.IsUnlockedPart.ToString();
            processorInfo["MicrocodeUpdate"] = platInfo.MicrocodeUpdate.ToString();

            processorInfo["EistIsEnabled"] = platInfo.EistIsEnabled.ToString();

            processorInfo["IsTurboCapable"] = platInfo.IsTurboCapable.ToString();
            processorInfo["TurboIsEnabled"] = platInfo.TurboIsEnabled.ToString();

            processorInfo["OverclockingIsEnabled"] = platInfo.OverclockingIsEnabled.ToString();

            processorInfo["IsEngineeringSample"] = platInfo.IsEngineeringSample.ToString();

            processorInfo["FavoredCoreSupported"] = platInfo.FavoredCoreSupported.ToString();

            processorInfo["HwpEnabled"] = platInfo.HwpEnabled.ToString();

            // A failure inside this block keeps every entry added before the failing step and logs
            // the exception; the keys after that step are missing from the result.
            try
            {
                IMsrAccess msrAccess = IoC.Resolve<IMsrAccess>();
                // Reads CPUID leaf 1. Its registers are decoded by SetProcessorFeatureFlags into
                // instruction-set, ECX and EDX flag values.
                List<UInt32> cpuIdFunc1 = msrAccess.ReadCpuInfo(1);
                IOcMailboxAccess ocMailboxAccess = IoC.Resolve<IOcMailboxAccess>();
                CpuIdWrapper.ProcessorInstructionSets procInstructionSets;
                CpuIdWrapper.EcxProcessorFeatureFlags ecxFlags;
                CpuIdWrapper.EdxProcessorFeatureFlags edxFlags;
                byte procType = 0x0;
                CpuIdWrapper.SetProcessorFeatureFlags(cpuIdFunc1, out procInstructionSets, out ecxFlags, out edxFlags, out procType);
                // The ECX text has its leading separator removed, while the EDX text keeps one on
                // every entry, so the two join into one list. For example, "A, B" followed by ",
                // C" gives "A, B, C".
                processorInfo["FeatureFlags"] = GetEcxFlags(ecxFlags) + GetEdxFlags(edxFlags);
                processorInfo["InstructionSets"] = GetProcessorInstructions(procInstructionSets);

                // The null-coalescing fallback keeps the BrandString entry from ever being null.
                this.processorBrandString = ReadProcessorBrandString() ?? string.Empty;
                processorInfo["BrandString"] = this.processorBrandString;

                /* Overclocking capability report */

                bool isOCLocked = ocMailboxAccess.RatioSupported(MailboxDomain.Cpu);
                processorInfo["ProcessorIACoreOCEnabled"] = isOCLocked.ToString();

                // Each mailbox domain (Cpu, Uncore, Gpu) is queried separately, and each answer is
                // stored under its own key.
                bool isClrOCLocked = ocMailboxAccess.RatioSupported(MailboxDomain.Uncore);
                processorInfo["ProcessorClrOCEnabled"] = isClrOCLocked.ToString();

                bool isGfxOCLocked = ocMailboxAccess.RatioSupported(MailboxDomain.Gpu);
                processorInfo["ProcessorGfxOCEnabled"] = isGfxOCLocked.ToString();
            }
            catch (Exception e)
            {
                Log.LogError(e + "Exception reading cpu info");
            }

            return processorInfo;
        }

        private static string ReadProcessorBrandString()
        {
            IMsrAccess msrAccess = IoC.Resolve<IMsrAccess>();
            List<UInt32> cpuIdCall = null;

            // 48 bytes: three brand-string leaves, each returning four 4-byte registers.
            byte[] brandStringBytes = new byte[48];
            byte[] valueBytes = new byte[sizeof(UInt32)];
            UInt32 eaxValue = 0;
            // Write offset into brandStringBytes, advanced by 4 after each register. For example,
            // the first register of the second leaf lands at offset 16.
            UInt32 brandString = 0;

            List<CpuInfoFunctionId> processorBrandStringFunctions = new List<CpuInfoFunctionId>();
            string processorBrandString = null;

            processorBrandStringFunctions.Add(CpuInfoFunctionId.ProcessorBrandString1);
            processorBrandStringFunctions.Add(CpuInfoFunctionId.ProcessorBrandString2);
            processorBrandStringFunctions.Add(CpuInfoFunctionId.ProcessorBrandString3);

            try
            {
                // CPUID 0x80000000 reports the highest supported extended function in EAX, which
                // is element 0 of the returned list.
                cpuIdCall = msrAccess.ReadCpuInfo(0x80000000);
                eaxValue = cpuIdCall[0];

                // The three leaves are read only if the highest extended function reaches the
                // third brand-string function id.
                if (eaxValue >= (uint)CpuInfoFunctionId.ProcessorBrandString3)
                {
                    foreach (CpuInfoFunctionId functionId in processorBrandStringFunctions)
                    {
                        cpuIdCall = msrAccess.ReadCpuInfo((uint)functionId);

                        Log.LogInformation("CPUID 0x" + "{0:x}" + ":  EAX={1:x8} EBX={2:x8} ECX={3:x8} EDX={4:x8}", functionId, cpuIdCall[0], cpuIdCall[1], cpuIdCall[2], cpuIdCall[3]);

                        // Copies EAX, EBX, ECX and EDX in that order. BitConverter uses the
                        // machine's byte order for each register.
                        for (int index = 0; index < 4; index++)
                        {
                            eaxValue = cpuIdCall[index];
                            valueBytes = BitConverter.GetBytes(eaxValue);

                            valueBytes.CopyTo(brandStringBytes, brandString);
                            brandString += sizeof(UInt32);
                        }
                    }

                    // Decodes the first 47 bytes as UTF-8. Trim then strips any NUL characters at
                    // either end, which removes the padding.
                    processorBrandString = Encoding.UTF8.GetString(brandStringBytes, 0, brandStringBytes.Length - 1);
                    processorBrandString = processorBrandString.Trim(new char[1] { '\0' });

                    Log.LogInformation("Brand String: {0}", processorBrandString);
                }
                else
                {
                    // In this case the method returns null, and ObtainCPUInfo turns that into an
                    // empty string.
                    Log.LogCritical(string.Format("The current processor does not support retrieval of the Processor Brand string."));
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a returned list with fewer than four entries, is logged
                // here. The method then returns whatever value was decoded before the exception,
                // which is null if decoding had not finished.
                Log.LogError(string.Format("Error retrieving the processor brand string: {0}", ex));
            }

            return processorBrandString;
        }

        private static string GetProcessorInstructions(CpuIdWrapper.ProcessorInstructionSets instructions)
        {
            StringBuilder instructionsToAdd = new StringBuilder();

            // Lists every defined enum member in declaration order and keeps a member only when
            // all of its bits are set in the input.
            foreach (CpuIdWrapper.ProcessorInstructionSets instruction in Enum.GetValues(typeof(CpuIdWrapper.ProcessorInstructionSets)))
            {
                if ((instructions & instruction) == instruction)
                {
                    // Two members are shown under different display text; every other member is
                    // shown by its enum name.
                    switch (instruction)
                    {
                        case CpuIdWrapper.ProcessorInstructionSets.ExtendedAvxManagementInstructions:
                            instructionsToAdd.Append(", SSE4.1");
                            break;
                        case CpuIdWrapper.ProcessorInstructionSets.ExtendedInstructionSet1:
                            instructionsToAdd.Append(", SSE4.2");
                            break;
                        default:
                            instructionsToAdd.Append(", " + instruction.ToString());
                            break;
                    }
                }
            }

            // Each entry was appended with a leading ", ", so the first two characters are
            // dropped. For example, ", A, B" becomes "A, B". An empty result is left as it is.
            if (instructionsToAdd.Length > 2)
            {
                instructionsToAdd.Remove(0, 2);
            }

            return instructionsToAdd.ToString();
        }

        private static string GetEdxFlags(CpuIdWrapper.EdxProcessorFeatureFlags edxFlags)
        {
            StringBuilder featureFlags = new StringBuilder();

            // No separator is stripped here, so every entry keeps its leading ", " and can be
            // appended directly after the ECX text.
            foreach (CpuIdWrapper.EdxProcessorFeatureFlags flag in Enum.GetValues(typeof(CpuIdWrapper.EdxProcessorFeatureFlags)))
            {
                if ((edxFlags & flag) == flag)
                {
                    switch (flag)
                    {
                        // PageSize36 is shown as "PSE-36"; other set flags are shown by their enum
                        // name.
                        case CpuIdWrapper.EdxProcessorFeatureFlags.PageSize36:
                            featureFlags.Append(", PSE-36");
                            break;

                        default:
                            featureFlags.Append(", " + flag.ToString());
                            break;
                    }
                }
            }

            return featureFlags.ToString();
        }

        private static string GetEcxFlags(CpuIdWrapper.EcxProcessorFeatureFlags ecxFlags)
        {
            StringBuilder featureFlags = new StringBuilder();

            // Works like the EDX helper, except that the result starts without a separator because
            // the leading ", " is removed below.
            foreach (CpuIdWrapper.EcxProcessorFeatureFlags flag in Enum.GetValues(typeof(CpuIdWrapper.EcxProcessorFeatureFlags)))
            {
                if ((ecxFlags & flag) == flag)
                {
                    featureFlags.Append(", " + flag.ToString());
                }
            }

            if (featureFlags.Length > 2)
            {
                featureFlags.Remove(0, 2);
            }

            return featureFlags.ToString();
        }

        private static void AppendServiceInfo(ref Dictionary<string, string> info)
        {
            if (info != null)
            {
                // A new GUID is generated for each construction, so every ServiceInformation
                // instance reports a different session id.
                info["ServiceSessionId"] = Guid.NewGuid().ToString();
                // Both version keys are filled from the same VersionInformation.Version value.
                info["ServiceVersion"] = VersionInformation.Version;
                info["ClientVersion"] = VersionInformation.Version;
            }
        }
    }
}
