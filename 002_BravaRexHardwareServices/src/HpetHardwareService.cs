/*
 * Reads and writes HPET registers through device I/O control requests on the driver wrapper given
 * to the constructor, each under elevated SeSystemEnvironmentPrivilege. A read serializes an
 * HpetOffsetRead struct holding the offset and a length in bits, then returns the buffer the
 * driver fills. A write serializes an HpetOffsetWrite struct and decodes a 4-byte uint reply.
 * Writes lock on the instance; reads do not. Any non-zero driver status, and any other exception,
 * reaches the caller as a DriverAccessException.
 */
namespace BravaRex.HardwareServices
{
    using System;
    using Common;
    using Common.Privileges;

    public class HpetHardwareService : IHpetService
    {
        /// <summary>
        /// Driver wrapper shared by reads and writes; it is set once in the constructor.
        /// </summary>
        private IDriverWrapper biosDriver;

        public HpetHardwareService(IDriverWrapper driver)
        {
            Contract.Assert(driver != null,"biosdriver must not be null.");
            biosDriver = driver;

        }

        /// <see cref="IHpetService.ReadHpetOffset"/>
        public byte[] ReadHpetOffset(HpetOffset offset, uint dataWidthInBytes)
        {
            try
            {
                // Held in a using block so the elevation is disposed on both the return and the
                // throw paths.
                var dtPrivilegeElevation = Privilege.ElevatePrivileges(new[] { "SeSystemEnvironmentPrivilege" });
                using (dtPrivilegeElevation)
                {
                    // Create the device I/O control code.
                    uint ctlCode = DriverHelpers.CreateCode(2328);

                    //create the input buffer for the device io contol.
                    HpetOffsetRead inBuffer = new HpetOffsetRead();
                    inBuffer.Offset = offset;
                    // The multiply below is in uint, so the assert keeps the width under
                    // uint.MaxValue / 8 to keep the bit count from wrapping; for example, 4 bytes
                    // becomes 32 bits.
                    Contract.Assert(dataWidthInBytes < (uint.MaxValue / 8), "DataWidthInBytes should not cause an integer overflow when converted to bit size");
                    inBuffer.ReadLength = dataWidthInBytes * 8; //readlength specified in bits not bytes.

                    byte[] inputBuffer = StructSerializer.RawSerialize(inBuffer);

                    //Setup output buffer
                    uint bytesReturned = 0;
                    // The output buffer's length in bytes equals ReadLength, so a 4-byte read
                    // allocates 32 bytes.
                    var outputBuffer = new byte[inBuffer.ReadLength];

                    // Read through the hpet driver
                    var driverStatusCode = biosDriver.DeviceIoControl(ctlCode, 
                                                                  inputBuffer, 
                                                                  (uint)inputBuffer.Length, 
                                                                  ref outputBuffer, 
                                                                  (uint)outputBuffer.Length, 
                                                                  ref bytesReturned, 
                                                                  IntPtr.Zero);

                    // Any non-zero status is a failure; only the offset is logged here, and the
                    // catch below adds the width.
                    if (driverStatusCode != 0)
                    {
                        Log.LogError("Read HPET offset query to driver failed for offset: " + offset);
                        throw new DriverAccessException("HPET offset read query failed.");
                    }

                    return outputBuffer;
                }
            }
            catch (Exception exn)
            {
                // Also catches the exception thrown for a bad status, so callers always get a
                // DriverAccessException wrapping the original error.
                Log.LogError(exn + "Exception occurred reading from HPET offset: " + offset + " and datawidth: " + dataWidthInBytes);
                throw new DriverAccessException("Read from HPET offset failure",exn);
            }
        }

        /// <see cref="IHpetService.WriteHpetOffset"/>
        public uint WriteHpetOffset(HpetOffset offset, ulong value, uint dataWidthInBytes)
        {
            // Locking on this instance makes concurrent writes through the same object run one at
            // a time; any other code that locks the same object waits here too.
            lock (this)
            {
                // Each write is logged before elevation, so an attempted write appears in the log
                // even if elevation or the driver call then fails.
                Log.LogInformation("HPET-WRITE - {0} - Value: {1:X4} - Width: {2}", offset, value, dataWidthInBytes);
                try
                {
                    Log.LogInformation("About to elevate privileges prior to HPET Write");
                    var dtPrivilegeElevation = Privilege.ElevatePrivileges(new[] { "SeSystemEnvironmentPrivilege" });
                    using (dtPrivilegeElevation)
                    {
                        // Create the device I/O control code.
                        uint ctlCode = DriverHelpers.CreateCode(2329);

                        //create the input buffer for the device io contol.
                        byte[] inBuffer = StructSerializer.RawSerialize(new HpetOffsetWrite
                                                                        {
                                                                            Offset = offset,
                                                                            WriteLength = dataWidthInBytes, 
                                                                            WriteData = value
                                                                        });

                        //Setup output buffer
                        uint bytesReturned = 0;
                        uint returnValue = 0;
                        // The reply buffer is four zero bytes; after a successful call it is
                        // deserialized into the returned uint.
                        byte[] outBuffer = BitConverter.GetBytes(returnValue); //4 bytes in output buffer for the Hpet driver

                        // The serialized struct carries WriteLength in bytes, unlike the read
                        // path, which converts its width to bits.
                        var driverStatusCode = biosDriver.DeviceIoControl(ctlCode, 
                                                                      inBuffer, 
                                                                      (uint)inBuffer.Length, 
                                                                      ref outBuffer, 
                                                                      (uint)outBuffer.Length, 
                                                                      ref bytesReturned, 
                                                                      IntPtr.Zero);
                        if (driverStatusCode != 0)
                        {
                            Log.LogError("HPET Offset Write Failed: Offset = {0}, Value = {1:X8}, DataWidth = {2}, Result = {3}", offset, value, dataWidthInBytes, driverStatusCode);
                            throw new DriverAccessException("HPET offset write query failed.");
                        }

                        returnValue = StructSerializer.RawDeserialize<uint>(outBuffer, 0);

                        return returnValue;
                    }
                }
                catch (Exception exn)
                {
                    Log.LogError(exn + "Exception occurred writing to HPET offset: " + offset + " with value: " + value + " and datawidth: " + dataWidthInBytes);
                    throw new DriverAccessException("Write to HPET offset failure",exn);
                }
            }
        }
    }
}
