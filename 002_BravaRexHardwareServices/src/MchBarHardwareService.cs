namespace BravaRex.HardwareServices
{
    using System;
    using Common;
    using Common.Privileges;

    /// <summary>
    /// Reads and writes data to the hardware's MCHBAR info.
    /// This interface allows both receiving information and sending those to and from a driver.
    /// Use this interface to read and write registers mapped by MCHBAR.
    /// </summary>
    public class MchBarHardwareService : IMchBarService
    {
        /// <summary>
        /// Smi driver ioctl.
        /// Used to call into the driver to read and write from the physical hardware.
        /// </summary>
        private IDriverWrapper biosDriver;

        /// <summary>
        /// Initializes a new instance of the <see cref="MchBarHardwareService"/> class.
        /// </summary>
        public MchBarHardwareService()
            : this(IoC.Resolve<IDriverWrapper>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MchBarHardwareService"/> class.
        /// </summary>
        /// <param name="driver">
        /// Driver to use.
        /// </param>
        public MchBarHardwareService(IDriverWrapper driver)
        {
            // Every read and write goes through this driver, so it must be set here.
            Contract.Assert(driver != null, "biosdriver must not be null.");
            this.biosDriver = driver;
        }


        /// <summary>
        /// Reads data directly from a specified offset
        /// </summary>
        /// <param name="offset">
        /// The MCHBAR Offset to read.
        /// </param>
        /// <param name="dataWidthInBytes">
        /// The size of data to read, in bytes.
        /// </param>
        /// <returns>
        /// The value read.
        /// </returns>
        public uint ReadMchBarOffset(MchBarOffset offset, uint dataWidthInBytes)
        {
            // Every failure, including the DriverAccessException raised below, is logged and
            // rewrapped in a new DriverAccessException.
            try
            {
                // set the MchBarRead object and ask the driver to read the contents
                string[] driverPrivileges = new[] { SePrivileges.SeSystemEnvironmentPrivilege };
                using (Privilege.ElevatePrivileges(driverPrivileges))
                {
                    // Read and write use separate IOCTL function codes from IoctlFunctionCode.
                    uint ioctlCode = DriverHelpers.CreateCode((uint)IoctlFunctionCode.MchBarIoctlReadValue);
                    MchbarOffsetRead write = new MchbarOffsetRead();
                    write.Offset = offset;
                    Contract.Assert(dataWidthInBytes < (uint.MaxValue / 8), "DataWidthInBytes should not cause an integer overflow when converted to bit size");
                    // ReadLength is in bits, so a width of 4 bytes becomes 32. The assert above
                    // keeps width * 8 from overflowing uint.
                    write.ReadLength = dataWidthInBytes * 8;

                    byte[] serializedWrite = StructSerializer.RawSerialize(write);

                    uint bytesReturned = 0;
                    uint readData = 0;

                    // driver always expects an output byte array of at least length sizeof(uint)
                    byte[] outputData = new byte[write.ReadLength];

                    // A non-zero result means the IOCTL failed, and the buffer contents are not
                    // read in that case.
                    long driverIoctlCode = biosDriver.DeviceIoControl(ioctlCode, serializedWrite, (uint)serializedWrite.Length, ref outputData, (uint)outputData.Length, ref bytesReturned, IntPtr.Zero);

                    // If operation fails, then throw exception
                    if (driverIoctlCode != 0)
                    {
                        Log.LogError("Read MCHBAR offset query to driver failed for offset: " + offset);
                        throw new DriverAccessException("MCHBAR offset read query failed.");
                    }

                    // returnData now contains the driver's response, at the location we told it to read from
                    // per the MCHBAR registry
                    readData = StructSerializer.RawDeserialize<uint>(outputData, 0);

                    return readData;
                }
            }
            catch (Exception ex)
            {
                Log.LogError(ex + "Exception occurred reading from MCHBAR offset: " + offset + " and datawidth: " + dataWidthInBytes);
                throw new DriverAccessException("Read from MCHBAR offset failure", ex);
            }
        }

        /// <summary>
        /// Writes data to a specified offset
        /// </summary>
        /// <param name="offset">
        /// The offset to write to.
        /// </param>
        /// <param name="value">
        /// The value to write.
        /// </param>
        /// <param name="dataWidthInBytes">
        /// The size of data to read, in bytes.
        /// </param>
        /// <returns>
        /// The value returned by the driver.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2002:DoNotLockOnObjectsWithWeakIdentity", Justification = "We need to lock on this because writes must be thread safe.")]
        public uint WriteMchBarOffset(MchBarOffset offset, uint value, uint dataWidthInBytes)
        {
            // ensure that write completes synchonously without interruption
            lock (this)
            {
                // Writes on one instance are serialized by the lock on this. Reads take no lock,
                // so they can run alongside a write.
                Log.LogInformation("MCH-BAR-WRITE - {0} - Value: {1:X4} - Width: {2}", offset, value, dataWidthInBytes);
                try
                {
                    // set the MchBarWrite object and ask the driver to write the contents
                    string[] driverPrivileges = new[] { SePrivileges.SeSystemEnvironmentPrivilege };
                    Log.LogInformation("About to elevate privileges prior to MCHBAR Write");
                    using (Privilege.ElevatePrivileges(driverPrivileges))
                    {
                        uint ioctlCode = DriverHelpers.CreateCode((uint)IoctlFunctionCode.MchBarIoctlWriteValue);
                        // WriteLength goes to the driver in bytes, unlike ReadLength, which is in
                        // bits.
                        MchbarOffsetWrite write = new MchbarOffsetWrite { Offset = offset, WriteLength = dataWidthInBytes, WriteData = value };

                        byte[] serializedWrite = StructSerializer.RawSerialize(write);

                        uint bytesReturned = 0;
                        // We just care about the return value here. We don't expect any data to be returned.
                        uint writeData = 0;

                        // driver always expects an output byte array of at least length sizeof(uint)
                        byte[] outputData = BitConverter.GetBytes(writeData);

                        long driverIoctlCode = biosDriver.DeviceIoControl(ioctlCode, serializedWrite, (uint)serializedWrite.Length, ref outputData, (uint)outputData.Length, ref bytesReturned, IntPtr.Zero);

                        // If operation fails, then throw exception
                        if (driverIoctlCode != 0)
                        {
                            Log.LogError("MCHBAR Offset Write Failed: Offset = {0}, Value = {1:X8}, DataWidth = {2}, Result = {3}", offset, value, dataWidthInBytes, driverIoctlCode);
                            throw new DriverAccessException("MCHBAR offset write query failed.");
                        }

                        // writeData now contains the driver's response
                        writeData = StructSerializer.RawDeserialize<uint>(outputData, 0);

                        // Returns the first four bytes of the output buffer. They start as zero,
                        // so zero comes back if the driver writes nothing there.
                        return writeData;
                    }
                }
                catch (Exception ex)
                {
                    Log.LogError(ex + "Exception occurred writing to MCHBAR offset: " + offset + " with value: " + value + " and datawidth: " + dataWidthInBytes);
                    throw new DriverAccessException("Write to MCHBAR offset failure", ex);
                }
            }
        }
    }
}
