namespace BravaRex.HardwareServices
{
    using System;
    using BravaRex.Common;
    using BravaRex.Common.Privileges;

    /// <summary>
    /// Pci service implementation
    /// </summary>
    public class PciHardwareService : IPciHardwareService
    {
        /// <summary>
        /// The IO control used to read from the PCI address space
        /// </summary>
        private const uint ReadPciIoctl = 0x913;

        /// <summary>
        /// The IO control used to write to the PCI address space
        /// </summary>
        private const uint WritePciIoctl = 0x916;

        /// <summary>
        /// Stores the driver wrapper instance
        /// </summary>
        private IDriverWrapper biosDriver;

        /// <summary>
        /// Initializes a new instance of the PciHardwareService class
        /// </summary>
        public PciHardwareService()
            : this(IoC.Resolve<IDriverWrapper>())
        {
            // Calls constructor with the driver
        }
        
        /// <summary>
        /// Initializes a new instance of the PciHardwareService class
        /// </summary>
        /// <param name="driver">IDriver instance to pass in</param>
        public PciHardwareService(IDriverWrapper driver)
        {
            // The parameterless constructor resolves IDriverWrapper from IoC.
            // ServicesUnityInitializer registers that only when the IOC BIOS driver connected.
            Contract.Assert(driver != null, "biosdriver must not be null.");

            this.biosDriver = driver;
        }

        /// <summary>
        /// Reads the data from the PCI address space
        /// </summary>
        /// <param name="address">PCI address</param>
        /// <returns>PCI data read from address</returns>
        public ulong ReadPciData(PciAddress address)
        {
            // Reads take no lock; only WritePciData serialises on this instance.
            try
            {
                // Required special privileges for driver call
                string[] privilegesNeeded = new[] { "SeSystemEnvironmentPrivilege" };
                using (Privilege.ElevatePrivileges(privilegesNeeded))
                {
                    // The request is just the address cast to uint, sent as 4 bytes in machine
                    // byte order by BitConverter. The reply is decoded from an 8-byte buffer.
                    uint ioControlCode = DriverHelpers.CreateCode(ReadPciIoctl);

                    // convert request object to bytes
                    byte[] inputBuffer =
                        BitConverter.GetBytes((uint)address);
                    uint dwOutput = 0;

                    ulong readResult = 0;
                    byte[] outputBuffer = new byte[8];
                    long lResult = this.biosDriver.DeviceIoControl(ioControlCode, inputBuffer, (uint)inputBuffer.Length, ref outputBuffer, (uint)outputBuffer.Length, ref dwOutput, IntPtr.Zero);
                    if (lResult != 0)
                    {
                        Log.LogError("Read PCI query to driver failed for {0}", address);
                        throw new DriverAccessException("PCI read query failed.");
                    }

                    // dwOutput is not consulted. The whole 8-byte buffer is decoded as a ulong
                    // starting at offset 0.
                    readResult = StructSerializer.RawDeserialize<ulong>(outputBuffer, 0);
                    return readResult;
                }
            }
            catch (Exception ex)
            {
                // Both the non-zero driver result above and any serializer or privilege failure
                // end up wrapped here as one DriverAccessException.
                Log.LogError(ex.ToString() + string.Format("Exception occurred reading from PCI {0}", address));
                throw new DriverAccessException("Read from PCI address space failure", ex);
            }
        }

        /// <summary>
        /// Implements the feature to write to the PCI Space
        /// </summary>
        /// <param name="address">The starting location in the PCI Space to write from</param>
        /// <param name="value">This value to write to</param>
        /// <returns>returns 1 if write was successful, and 0 if not</returns>
        public uint WritePciData(PciAddress address, ulong value)
        {
            // The lock serialises only writes that go through this service instance.
            lock (this)
            {
                try
                {
                    string[] privilegesNeeded = new[] { "SeSystemEnvironmentPrivilege" };
                    Log.LogInformation("About to elevate privileges prior to PCI Write");
                    using (Privilege.ElevatePrivileges(privilegesNeeded))
                    {
                        uint ioControlCode = DriverHelpers.CreateCode(WritePciIoctl);

                        // convert request object to bytes
                        byte[] inputBuffer = StructSerializer.RawSerialize(new PciWrite { Address = address, WriteValue = value });
                        uint dwOutput = 0;

                        uint returnResult = 0;
                        // The 4-byte zeroed buffer receives the driver's uint result. That result
                        // is returned as is, not mapped to success or failure here.
                        byte[] outputBuffer = BitConverter.GetBytes(returnResult);
                        long lResult = this.biosDriver.DeviceIoControl(ioControlCode, inputBuffer, (uint)inputBuffer.Length, ref outputBuffer, (uint)outputBuffer.Length, ref dwOutput, IntPtr.Zero);
                        if (lResult != 0)
                        {
                            Log.LogError("Write PCI query to driver failed for {0} with value {1}", address, value);
                            throw new DriverAccessException("PCI write query failed.");
                        }

                        returnResult = StructSerializer.RawDeserialize<uint>(outputBuffer, 0);
                        return returnResult;
                    }
                }
                catch (Exception ex)
                {
                    Log.LogError(ex.ToString() + string.Format("Exception occurred writing to PCI {0} with value {1}", address, value));
                    throw new DriverAccessException("Write to PCI address space failure", ex);
                }
            }
        }
    }
}
