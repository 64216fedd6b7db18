/*
 * Wraps an ACPI driver's IOCTL interface, reached through an injected IDriverWrapper, behind
 * IAcpiHardwareService. Each public method elevates a privilege set, sends one fixed control code,
 * checks the returned status and reads a 32-bit error code or value from the start of the output
 * buffer. Variable-length queries first probe with a 4-byte buffer. On the overflow status they
 * reallocate to the size the driver reports and ask again. On the data-error status they switch to
 * a raw control code handled by a private helper. Every failure is logged and rethrown as a
 * DriverAccessException wrapping the cause, and Write alone locks the instance.
 */
using BravaRex.Common;
using BravaRex.Common.Privileges;
using System;
using System.Collections.Generic;
using System.Text;

namespace BravaRex.HardwareServices
{
    /// <summary>
    /// Besides the lock Write takes, instances keep no mutable state beyond the driver reference,
    /// so no method depends on another having been called first.
    /// </summary>
    public class AcpiHardwareService : IAcpiHardwareService
    {
        /// <summary>
        /// Status that the variable-length queries treat as "buffer too small": they read the first
        /// four bytes of the buffer as the size to allocate and repeat the same request once.
        /// </summary>
        private const Int64 StatusBufferOverflow = 0xEA; // Equals 234
        /// <summary>
        /// Status that the three list queries answer by switching to the matching raw control code.
        /// GetSmiPhysicalAddress instead copies it into errorCode before throwing.
        /// </summary>
        private const Int64 StatusDataError = 0x17; // Equals 23
        /// <summary>
        /// Only this value counts as success; any other status not handled above ends in a
        /// DriverAccessException carrying the status.
        /// </summary>
        private const Int64 StatusSuccess = 0x0;

        /// <summary>
        /// Contructor
        /// </summary>
        public AcpiHardwareService() : 
            this(IoC.Resolve<IDriverWrapper>("AcpiDriverWrapper"))
        { }

        /// <summary>
        /// Constructor. Visible For Testing
        /// </summary>
        public AcpiHardwareService(IDriverWrapper driver)
        {
            // The wrapper is stored without a null check; every method dereferences it inside its
            // try block, so a null driver surfaces on first use as a DriverAccessException
            // wrapping a NullReferenceException.
            this.acpiDriver = driver;
        }

        /// <summary>
        /// Control codes are computed once per instance; all share the same device type, buffered
        /// transfer method and any-access flag and differ only in the function number passed as the
        /// second argument, so changing that number changes which request reaches the driver.
        /// </summary>
        private readonly UInt32 ctlCodeGetSmiCommandValue = DriverHelpers.CTL_CODE(
            0x22, 0x80F, (UInt32) IoBufferField.METHOD_BUFFERED,
            (UInt32) AccessType.FILE_ANY_ACCESS);

        /// <summary>
        /// Structured list of available controls; its raw counterpart further down uses function
        /// number 0x813.
        /// </summary>
        private readonly UInt32 ctlCodeGetAvailableControls = DriverHelpers.CTL_CODE(
            0x22, 0x810, (UInt32) IoBufferField.METHOD_BUFFERED,
            (UInt32) AccessType.FILE_ANY_ACCESS);

        /// <summary>
        /// Sent by GetSupportedDiscreteValues with the control's implementation type as input.
        /// </summary>
        private readonly UInt32 ctlCodeGetDiscreteValues = DriverHelpers.CTL_CODE(
            0x22, 0x811, (UInt32) IoBufferField.METHOD_BUFFERED,
            (UInt32) AccessType.FILE_ANY_ACCESS);

        /// <summary>
        /// Sent by Read with the implementation type as input and an 8-byte output buffer.
        /// </summary>
        private readonly UInt32 ctlCodeDeviceRead = DriverHelpers.CTL_CODE(
            0x22, 0x80D, (UInt32) IoBufferField.METHOD_BUFFERED,
            (UInt32) AccessType.FILE_ANY_ACCESS);
        
        /// <summary>
        /// Sent by Write, the only request that goes through the DeviceIoControl overload with
        /// explicit lengths.
        /// </summary>
        private readonly UInt32 ctlCodeDeviceWrite = DriverHelpers.CTL_CODE(
            0x22, 0x80E, (UInt32) IoBufferField.METHOD_BUFFERED,
            (UInt32) AccessType.FILE_ANY_ACCESS);

        /// <summary>
        /// Sent by GetXmpData with the profile ID as input.
        /// </summary>
        private readonly UInt32 ctlCodeGetXmpData = DriverHelpers.CTL_CODE(
            0x22, 0x812, (UInt32) IoBufferField.METHOD_BUFFERED,
            (UInt32) AccessType.FILE_ANY_ACCESS);

        /// <summary>
        /// Sent by GetInterfaceVersion with no input and a 4-byte output.
        /// </summary>
        private readonly UInt32 ctlCodeGetInterfaceVersion = DriverHelpers.CTL_CODE(
            0x22, 0x801, (UInt32) IoBufferField.METHOD_BUFFERED,
            (UInt32) AccessType.FILE_ANY_ACCESS);

        /// <summary>
        /// Fallback for GetAvailableControls when the structured request returns StatusDataError.
        /// </summary>
        private readonly UInt32 ctlCodeGetRawAvailableControls = DriverHelpers.CTL_CODE(
            0x22, 0x813, (UInt32) IoBufferField.METHOD_BUFFERED,
            (UInt32)AccessType.FILE_ANY_ACCESS);

        /// <summary>
        /// Fallback for GetSupportedDiscreteValues on StatusDataError, sent with the same
        /// implementation type.
        /// </summary>
        private readonly UInt32 ctlCodeGetRawDiscreteValues = DriverHelpers.CTL_CODE(
            0x22, 0x814, (UInt32)IoBufferField.METHOD_BUFFERED,
            (UInt32)AccessType.FILE_ANY_ACCESS);

        /// <summary>
        /// Fallback for GetXmpData on StatusDataError, sent with the same profile ID.
        /// </summary>
        private readonly UInt32 ctlCodeGetRawXmpData = DriverHelpers.CTL_CODE(
            0x22, 0x815, (UInt32)IoBufferField.METHOD_BUFFERED,
            (UInt32)AccessType.FILE_ANY_ACCESS);

        /// <summary>
        /// Sent by GetSmiPhysicalAddress; although the size probe may enlarge the buffer, only its
        /// first four bytes are read.
        /// </summary>
        private readonly UInt32 ctlCodeGetSMICommonBufferPhysicalAddress = DriverHelpers.CTL_CODE(
            0x22, 0x816, (UInt32) IoBufferField.METHOD_BUFFERED,
            (UInt32) AccessType.FILE_ANY_ACCESS);
        
        #region IAcpiHardwareService Members

        /// <summary>
        /// Method to get available controls
        /// </summary>
        public void GetAvailableControls(out UInt32 errorCode, out byte[] outBuffer)
        {
            // Every exception raised below is caught by the handler at the end and rethrown inside
            // a new DriverAccessException, so callers always get the original error as the inner
            // exception. This includes the DriverAccessException thrown for a bad status and any
            // failure from the raw fallback.
            try
            {
                // SeSystemEnvironmentPrivilege is a standard Windows privilege name; the elevation
                // object is disposed when the using block ends, after both driver calls and any
                // raw fallback.
                var requiredPrivileges = new String[]
                                             {
                                                 "SeSystemEnvironmentPrivilege"
                                             };
                using (Privilege.ElevatePrivileges(requiredPrivileges))
                {
                    Int64 status;
                    // Starts at 4 bytes, just enough for the leading 32-bit field, so the first
                    // call acts as a size probe unless the whole result fits.
                    UInt32 outputSize = 4;

                    // First call IOCTL to get available controls
                    //
                    outBuffer = new Byte[outputSize];
                    // The input is null because this query takes no parameters; outBuffer is
                    // passed by ref so the wrapper can fill it.
                    status = acpiDriver.DeviceIoControl(ctlCodeGetAvailableControls, null, ref outBuffer);

                    // On overflow the first four bytes hold the required total size. For example,
                    // if they read 64 00 00 00 on a little-endian machine, a 100-byte buffer is
                    // allocated and the request is sent again.
                    if (status == StatusBufferOverflow)
                    {
                        // Buffer overflow, read driver requested size
                        //
                        outputSize = (UInt32) (BitConverter.ToInt32(outBuffer, 0));
                        // The size must leave room for the 4-byte error code read at the end,
                        // since BitConverter.ToUInt32 at offset 0 throws on a shorter array.
                        Contract.Assert(outputSize >= 4, "Output buffer size must be large enough to hold an error code.");

                        // Now make the request again
                        //
                        outBuffer = new Byte[outputSize];
                        // This second status is not checked for overflow again; a second overflow
                        // falls through to the generic failure path below.
                        status = acpiDriver.DeviceIoControl(ctlCodeGetAvailableControls, null, ref outBuffer);
                    }

                    // At this point outputSize is 4 if the first call did not overflow, or the
                    // driver-reported size otherwise; that value seeds the raw fallback's buffer.
                    if (status != StatusSuccess)
                    {
                        Log.LogError("Non success status occurred calling get available controls: " + status);
                        // A data error is handled by retrying with the raw control code and the
                        // same size hint; the raw helper's error code and buffer become this
                        // method's outputs.
                        if(status == StatusDataError)
                        {
                            // Failed deserializing, call get raw buffer instead
                            //
                            GetRawAvailableControls(outputSize, out errorCode, out outBuffer);
                            // Returning here skips the final error-code read because the raw
                            // helper has already set errorCode.
                            return;
                        }
                        throw new DriverAccessException(
                            String.Format("GetAvailableControls failed with driver status code {0}", status), status);
                    }

                    // The first four bytes hold the error code. The buffer goes back to the caller
                    // with that header intact, which matches the 4-byte offset
                    // AcpiHardwareSerialization.FromGetAvailableControls skips before reading
                    // entries.
                    errorCode = BitConverter.ToUInt32(outBuffer, 0);
                }
            }
            catch (Exception e)
            {
                // The summary message is logged at important level, and the full exception text
                // follows at information level.
                Log.LogImportant("System does not support current XTU BIOS Configuration");
                Log.LogInformation(e + "Exception occurred retrieving available controls from ACPI driver");

                throw new DriverAccessException(
                    "Exception occurred retrieving available controls from ACPI driver", e);
            }
        }

        /// <summary>
        /// Method to get supported discrete values for a control
        /// </summary>
        public void GetSupportedDiscreteValues(UInt32 implementationType, out UInt32 errorCode, out byte[] outBuffer)
        {
            try
            {
                // Follows the same elevate, probe, retry and fallback sequence as
                // GetAvailableControls, but sends implementationType as input so the driver
                // answers for one control.
                var requiredPrivileges = new String[]
                                             {
                                                 "SeSystemEnvironmentPrivilege"
                                             };
                using (Privilege.ElevatePrivileges(requiredPrivileges))
                {
                    Int64 status;
                    UInt32 outputSize = 4;

                    // First Make an IOCTL call to get the supported discrete values for the control Id
                    //
                    outBuffer = new Byte[outputSize];
                    status = acpiDriver.DeviceIoControl(ctlCodeGetDiscreteValues, implementationType, ref outBuffer);
                    // Here the required size is read with ToUInt32 directly; the other methods
                    // read ToInt32 and cast, which yields the same bits.
                    if (status == StatusBufferOverflow)
                    {
                        // Buffer overflow, read driver requested size
                        outputSize = BitConverter.ToUInt32(outBuffer, 0);
                        Contract.Assert(outputSize >= 4, "Output buffer size must be large enough to hold an error code.");

                        // Now make the request again
                        //
                        outBuffer = new Byte[outputSize];
                        // The retry sends the same implementationType so the larger buffer answers
                        // the same control.
                        status = acpiDriver.DeviceIoControl(ctlCodeGetDiscreteValues, implementationType, ref outBuffer);
                    }

                    // Check driver success
                    //
                    if (status != StatusSuccess)
                    {
                        Log.LogError("Non Success status occurred calling get discrete values: " + status);
                        // The fallback receives implementationType along with the size hint so the
                        // raw request targets the same control.
                        if (status == StatusDataError)
                        {
                            // Failed deserializing, call get raw buffer instead
                            //
                            GetRawSupportedDiscreteValues(implementationType, outputSize, out errorCode,
                                                          out outBuffer);
                            return;
                        }
                        throw new DriverAccessException(
                            String.Format("GetSupportedDiscreteValues failed with driver status code {0}", status),
                            status);
                    }

                    // The buffer keeps its 4-byte header, matching the offset
                    // FromGetSupportedDiscreteValues skips before reading AcpiDiscreteValue
                    // entries.
                    errorCode = BitConverter.ToUInt32(outBuffer, 0);
                }
            }
            catch (Exception e)
            {
                // The control ID is appended to the text so failures for different controls can be
                // told apart in the log.
                Log.LogError(e +
                    String.Concat(new object[] { "Exception occurred retrieving supported discrete values list from ACPI driver for control ID ", implementationType.ToString() }));

                throw new DriverAccessException(
                    String.Concat(new object[] { "Exception occurred retrieving supported discrete values list from ACPI driver for control ID ", implementationType.ToString() })
                    , e);
            }
        }

        /// <summary>
        /// Method to get XMP data for a profile
        /// </summary>
        public void GetXmpData(UInt32 profileId, out UInt32 errorCode, out byte[] outBuffer)
        {
            try
            {
                // Mirrors GetAvailableControls with profileId as the driver input and
                // GetRawXmpData as the fallback.
                var requiredPrivileges = new String[] 
                                             {
                                                 "SeSystemEnvironmentPrivilege"
                                             };
                using (Privilege.ElevatePrivileges(requiredPrivileges))
                {
                    Int64 status;
                    UInt32 outputSize = 4;

                    // First Make an IOCTL call to get the XMP data for the profile
                    //
                    outBuffer = new Byte[outputSize];
                    status = acpiDriver.DeviceIoControl(ctlCodeGetXmpData, profileId, ref outBuffer);
                    if (status == StatusBufferOverflow)
                    {
                        // Buffer overflow, read driver requested size
                        //
                        outputSize = (UInt32)(BitConverter.ToInt32(outBuffer, 0));
                        Contract.Assert(outputSize >= 4, "Output buffer size must be large enough to hold an error code.");

                        // Now make the request again
                        //
                        outBuffer = new Byte[outputSize];
                        // The retry reuses profileId so the enlarged buffer is filled for the same
                        // profile.
                        status = acpiDriver.DeviceIoControl(ctlCodeGetXmpData, profileId, ref outBuffer);
                    }

                    // Check driver success
                    //
                    if (status != StatusSuccess)
                    {
                        Log.LogError("Non success status occurred calling get XMP data: " + status);
                        if (status == StatusDataError)
                        {
                            // Failed deserializing, call get raw buffer instead
                            //
                            GetRawXmpData(profileId, outputSize, out errorCode, out outBuffer);
                            return;
                        }
                        throw new DriverAccessException(
                            String.Format("GetXmpData failed with driver status code {0}", status), status);
                    }

                    // The header is left in place, matching the 4-byte offset FromGetXmpData skips
                    // before reading XmpDisplayValue entries.
                    errorCode = BitConverter.ToUInt32(outBuffer, 0);
                }
            }
            catch (Exception e)
            {
                Log.LogError(e +
                    String.Concat(new object[] { "Exception occurred retrieving XMP data from ACPI driver for profile ", profileId.ToString() }));

                throw new DriverAccessException(
                     String.Concat(new object[] { "Exception occurred retrieving XMP data from ACPI driver for profile ", profileId.ToString() })
                    , e);
            }
        }

        /// <summary>
        /// Method to get the SMI Command value
        /// </summary>
        public uint GetSmiCommandValue()
        {
            try
            {
                var requiredPrivileges = new String[]
                                             {
                                                 "SeSystemEnvironmentPrivilege"
                                             };
                using (Privilege.ElevatePrivileges(requiredPrivileges))
                {
                    // This is a fixed-size query with no overflow retry, so a StatusBufferOverflow
                    // here is reported as an ordinary failure.
                    Int64 status;

                    // SMI command value is a 4 byte uint value
                    var outBuffer = new byte[4];
                    
                    // Callout to driver
                    status = acpiDriver.DeviceIoControl(ctlCodeGetSmiCommandValue, null, ref outBuffer);


                    // Check success
                    if (status != StatusSuccess)
                    {
                        Log.LogError("Non Success status occurred calling get smi command: " + status);
                        throw new DriverAccessException(
                            String.Format("GetSmiCommandValue failed with driver status code {0}", status), status);
                    }

                    // The whole 4-byte buffer is the value itself; there is no leading error code
                    // as in the list queries.
                    return BitConverter.ToUInt32(outBuffer, 0);
                }
            }
            catch (Exception e)
            {
                Log.LogImportant("System does not support current XTU BIOS Configuration");
                Log.LogInformation(e + "Exception occurred retrieving SMI command value from ACPI driver");

                throw new DriverAccessException(
                    "Exception occurred retrieving SMI command value from ACPI driver", e);
            }
        }

        /// <summary>
        /// Method to read an ACPI setting
        /// </summary>
        public byte[] Read(uint implementationType, out uint errorCode)
        {
            try
            {
                var requiredPrivileges = new String[]
                                             {
                                                 "SeSystemEnvironmentPrivilege"
                                             };
                using (Privilege.ElevatePrivileges(requiredPrivileges))
                {
                    // The 8-byte result is returned whole: bytes 0-3 are also copied into
                    // errorCode, and bytes 4-7 are left for the caller to interpret.
                    Int64 status;

                    // Real Time control reads return an 8 byte buffer
                    var outBuffer = new byte[8];

                    // Callout to driver
                    status = acpiDriver.DeviceIoControl(ctlCodeDeviceRead, implementationType, ref outBuffer);

                    // Check success
                    if (status != StatusSuccess)
                    {
                        Log.LogError("Non Success status occurred calling real time acpi read: " + status);
                        throw new DriverAccessException(
                            String.Format("Bios setting read failed with driver status code {0}", status), status);
                    }

                    // The same buffer is returned below, so callers receive the error code both
                    // here and in its first four bytes.
                    errorCode = BitConverter.ToUInt32(outBuffer, 0);
                    return outBuffer;
                }
            }
            catch (Exception e)
            {
                Log.LogError(e +
                    String.Concat(new object[] { "Exception occurred retrieving ACPI real time info from driver for control ID ", implementationType.ToString() }));

                throw new DriverAccessException(
                    String.Concat(new object[] { "Exception occurred retrieving ACPI real time info from driver for control ID ", implementationType.ToString() })
                    , e);
            }
        }

        /// <summary>
        /// Method to write an ACPI setting (CDWR)
        /// </summary>
        public uint Write(uint implementationType, uint value, out uint errorCode)
        {
            // Locking the instance serializes concurrent writes on one service object, so only one
            // write request and its privilege elevations run at a time. The other methods take no
            // lock and can still run alongside a write.
            lock (this)
            {
                try
                {
                    // Two separate privilege sets are elevated and both stay in effect for the
                    // rest of the try block.
                    var requiredPrivilegesApplyBiosSetting = new String[]
                                             {
                                                 "SeAuditPrivilege"
                                             };
                    var requiredPrivilegesReadTpmPpc = new String[]
                                             {
                                                 "SeSystemEnvironmentPrivilege"
                                             };
                    // The using declarations dispose both elevation objects in reverse order of
                    // creation when the try block is left, whether by return or by exception.
                    using var applyBiosSettingPrivileges = Privilege.ElevatePrivileges(requiredPrivilegesApplyBiosSetting);
                    using var readTpmPpcPrivileges = Privilege.ElevatePrivileges(requiredPrivilegesReadTpmPpc);

                    Log.LogInformation("About to elevate privileges prior to ACPI CDWR Write");

                    // Setup IOCTL structure
                    var ioctlInput = new byte[8]; // two fields, each four bytes
             
                    // Populate buffer with the implementation type and the value to be written (both 4 byte uints)
                    BitConverter.GetBytes(implementationType).CopyTo(ioctlInput, 0);
                    // Input layout is bytes 0-3 for implementationType and bytes 4-7 for value,
                    // each in machine byte order. For implementationType 5 and value 1 on a
                    // little-endian machine the buffer is 05 00 00 00 01 00 00 00.
                    BitConverter.GetBytes(value).CopyTo(ioctlInput, 4);

                    // The call below uses the longer overload with explicit input and output
                    // lengths and a zero overlapped pointer; the byte count it reports here is not
                    // inspected afterwards.
                    uint bytesReturned = 0;

                    // Buffer to read return code in
                    // Real Time control writes return a 4 byte buffer
                    var outBuffer = new byte[4];

                    // Callout to driver
                    Int64 status = acpiDriver.DeviceIoControl(ctlCodeDeviceWrite, ioctlInput, (uint)ioctlInput.Length, 
                        ref outBuffer, (uint)outBuffer.Length, ref bytesReturned, IntPtr.Zero);

                    // Check success
                    if (status != StatusSuccess)
                    {
                        // The log entry names the control and value so a failed write can be
                        // matched to its request.
                        Log.LogError("Non Success status occurred calling real time acpi write for control Id " +
                            implementationType + " with value " + value +
                            ": " + status);
                        throw new DriverAccessException(
                            String.Format("Bios setting write failed with driver status code {0}", status), status);
                    }

                    // Get returned error code from buffer
                    errorCode = BitConverter.ToUInt32(outBuffer, 0);

                    // The error code is both returned and set in the out parameter, so callers may
                    // use either.
                    return errorCode;
                }
                catch (Exception e)
                {
                    Log.LogError(e +
                        String.Concat(new object[] { "Exception occurred writing to acpi real time control Id: ", implementationType, 
                            " with value: ", value }));

                    // This message omits the control and value; those appear only in the log line
                    // above.
                    throw new DriverAccessException(
                        "ACPI Real Time Write failure (CDWR)", e);
                }
            }
        }

        /// <summary>
        /// Method to get interface version
        /// </summary>
        public UInt32 GetInterfaceVersion()
        {
            try
            {
                var requiredPrivileges = new String[]
                                             {
                                                 "SeSystemEnvironmentPrivilege"
                                             };
                using (Privilege.ElevatePrivileges(requiredPrivileges))
                {
                    // Version return is 4 bytes
                    var outBuffer = new byte[4];

                    // The query takes no input, and the whole 4-byte output is the version number.
                    Int64 status = acpiDriver.DeviceIoControl(ctlCodeGetInterfaceVersion, null, ref outBuffer);

                    // Check success
                    if (status != StatusSuccess)
                    {
                        Log.LogError("Non Success status occurred retrieving interface version: " + status);
                        throw new DriverAccessException(
                            String.Format("GetInterfaceVersion failed with driver status code {0}", status), status);
                    }

                    return BitConverter.ToUInt32(outBuffer, 0);
                }
            }
            catch (Exception e)
            {
                Log.LogError(e + "Exception occurred retrieving interface version from ACPI driver");

                throw new DriverAccessException(
                    "Exception occurred retrieving interface version from ACPI driver", e);
            }
        }

        /// <summary>
        /// Method to gets SMI physical address
        /// </summary>
        public void GetSmiPhysicalAddress(out uint errorCode, out uint physicaladdress)
        {
            try
            {
                // errorCode is assigned up front because it is an out parameter that the success
                // path never sets; on success it stays 0.
                errorCode = 0;
                var requiredPrivileges = new String[]
                                             {
                                                 "SeSystemEnvironmentPrivilege"
                                             };
                using (Privilege.ElevatePrivileges(requiredPrivileges))
                {
                    Int64 status;
                    // The size probe and retry follow GetAvailableControls, but there is no raw
                    // fallback for this query.
                    UInt32 outputSize = 4;

                    // First call IOCTL to get physical address
                    //
                    var outBuffer = new Byte[outputSize];
                    status = acpiDriver.DeviceIoControl(ctlCodeGetSMICommonBufferPhysicalAddress, null, ref outBuffer);

                    if (status == StatusBufferOverflow)
                    {
                        // Buffer overflow, read driver requested size
                        //
                        outputSize = (UInt32)(BitConverter.ToInt32(outBuffer, 0));
                        Contract.Assert(outputSize >= 4, "Output buffer size must be large enough to hold an error code.");

                        // Now make the request again
                        //
                        outBuffer = new Byte[outputSize];
                        status = acpiDriver.DeviceIoControl(ctlCodeGetSMICommonBufferPhysicalAddress, null, ref outBuffer);
                    }

                    if (status != StatusSuccess)
                    {
                        Log.LogError("Non success status occurred calling get available controls: " + status);
                        if (status == StatusDataError)
                        {
                            errorCode = (UInt32)status;
                        }
                        throw new DriverAccessException(
                            String.Format("GetAvailableControls failed with driver status code {0}", status), status);
                    }

                    // Only the first four bytes are read as the address, even when a larger buffer
                    // was allocated after an overflow.
                    physicaladdress = BitConverter.ToUInt32(outBuffer, 0);
                }
            }
            catch (Exception e)
            {

                Log.LogError(e + "Exception occurred retrieving available controls from ACPI driver");

                throw new DriverAccessException(
                    "Exception occurred retrieving available controls from ACPI driver", e);
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Sends the raw available-controls request, starting from the size the structured attempt
        /// ended with so a size already reported can succeed on the first call. It has the same
        /// overflow retry and status checks but no further fallback.
        /// </summary>
        private void GetRawAvailableControls(uint bufferSize, out uint errorCode, out byte[] buffer)
        {
            try
            {
                var requiredPrivileges = new String[]
                                             {
                                                 "SeSystemEnvironmentPrivilege"
                                             };
                using (Privilege.ElevatePrivileges(requiredPrivileges))
                {
                    Contract.Assert(bufferSize >= 4, "Output buffer size must be large enough to hold an error code.");

                    // Initialize output buffer to maximum possible size
                    //
                    buffer = bufferSize >= 4 ? new byte[bufferSize] : new byte[4];

                    var status = acpiDriver.DeviceIoControl(ctlCodeGetRawAvailableControls, null, ref buffer);
                    if (status == StatusBufferOverflow)
                    {
                        // Buffer overflow, read driver requested size
                        bufferSize = (uint)BitConverter.ToInt32(buffer, 0);
                        Contract.Assert(bufferSize >= 4, "Output buffer size must be large enough to hold an error code.");

                        // Now make the request again
                        buffer = new byte[bufferSize];
                        status = acpiDriver.DeviceIoControl(ctlCodeGetRawAvailableControls, null, ref buffer);
                    }

                    if (status != StatusSuccess)
                    {
                        Log.LogError("Non success status occurred calling get raw available controls: " + status);
                        // This exception is caught and wrapped by this helper's own handler, then
                        // wrapped again by the calling public method's handler, leaving it two
                        // DriverAccessException layers deep.
                        throw new DriverAccessException(
                            String.Format("GetRawAvailableControls failed with driver status code {0}", status), status);
                    }

                    // On success errorCode comes from the first four bytes, and the buffer reaches
                    // the public method's caller through the chained out parameters.
                    errorCode = BitConverter.ToUInt32(buffer, 0);
                }
            }
            catch (Exception e)
            {
                Log.LogError(e + "Exception occurred retrieving raw available controls from driver");

                throw new DriverAccessException(
                    "Exception occurred retrieving raw available controls from driver", e);
            }
        }

        /// <summary>
        /// Raw counterpart of GetSupportedDiscreteValues; implementationType is sent on the first
        /// call and on any retry.
        /// </summary>
        private void GetRawSupportedDiscreteValues(uint implementationType, uint bufferSize, out uint errorCode, out byte[] buffer)
        {
            try
            {
                var requiredPrivileges = new String[]
                                             {
                                                 "SeSystemEnvironmentPrivilege"
                                             };
                using (Privilege.ElevatePrivileges(requiredPrivileges))
                {
                    Contract.Assert(bufferSize >= 4, "Output buffer size must be large enough to hold an error code.");

                    // Initialize output buffer to maximum possible size
                    //
                    buffer = bufferSize >= 4 ? new byte[bufferSize] : new byte[4];

                    var status = acpiDriver.DeviceIoControl(ctlCodeGetRawDiscreteValues, implementationType, ref buffer);
                    // Unlike the other raw helpers, the new size is read with ToUInt32 directly;
                    // the value is the same as a cast from ToInt32.
                    if (status == StatusBufferOverflow)
                    {
                        // Buffer overflow, read driver requested size
                        bufferSize = BitConverter.ToUInt32(buffer, 0);
                        Contract.Assert(bufferSize >= 4, "Output buffer size must be large enough to hold an error code.");

                        // Now make the request again
                        buffer = new byte[bufferSize];
                        status = acpiDriver.DeviceIoControl(ctlCodeGetRawDiscreteValues, implementationType, ref buffer);
                    }

                    if (status != StatusSuccess)
                    {
                        Log.LogError("Non Success status occurred calling get raw discrete values: " + status);
                        throw new DriverAccessException(
                            String.Format("GetRawSupportedDiscreteValues failed with driver status code {0}", status), status);
                    }

                    errorCode = BitConverter.ToUInt32(buffer, 0);
                }
            }
            catch (Exception e)
            {
                Log.LogError(e +
                    String.Concat(new object[] { "Exception occurred retrieving raw supported discrete value list from driver for control ID ", implementationType.ToString() }));

                throw new DriverAccessException(
                     String.Concat(new object[] { "Exception occurred retrieving raw supported discrete value list from driver for control ID ", implementationType.ToString() })
                    , e);
            }
        }

        /// <summary>
        /// Raw counterpart of GetXmpData, keyed by profileId on both calls.
        /// </summary>
        private void GetRawXmpData(uint profileId, uint bufferSize, out uint errorCode, out byte[] buffer)
        {
            try
            {
                var requiredPrivileges = new String[]
                                             {
                                                 "SeSystemEnvironmentPrivilege"
                                             };
                using (Privilege.ElevatePrivileges(requiredPrivileges))
                {
                    Contract.Assert(bufferSize >= 4, "Output buffer size must be large enough to hold an error code.");

                    // Initialize output buffer to maximum possible size
                    //
                    buffer = bufferSize >= 4 ? new byte[bufferSize] : new byte[4];

                    var status = acpiDriver.DeviceIoControl(ctlCodeGetRawXmpData, profileId, ref buffer);
                    if (status == StatusBufferOverflow)
                    {
                        // Buffer overflow, read driver requested size
                        bufferSize = (uint)BitConverter.ToInt32(buffer, 0);
                        Contract.Assert(bufferSize >= 4, "Output buffer size must be large enough to hold an error code.");

                        // Now make the request again
                        buffer = new byte[bufferSize];
                        status = acpiDriver.DeviceIoControl(ctlCodeGetRawXmpData, profileId, ref buffer);
                    }

                    if (status != StatusSuccess)
                    {
                        Log.LogError("Non success status occurred calling get raw XMP data: " + status);
                        throw new DriverAccessException(
                            String.Format("GetRawXmpData failed with driver status code {0}", status), status);
                    }

                    errorCode = BitConverter.ToUInt32(buffer, 0);
                }
            }
            catch (Exception e)
            {
                // The profile ID is concatenated into both the log entry and the exception
                // message.
                Log.LogError(e + "Exception occurred retrieving raw XMP data from ACPI driver for profile " + profileId);

                throw new DriverAccessException(
                    "Exception occurred retrieving raw XMP data from ACPI driver for profile " + profileId, e);
            }
        }
        #endregion

        #region Data
        /// <summary>
        /// The single dependency shared by every method: set once in the constructor, never
        /// replaced, and the only path through which requests reach the driver.
        /// </summary>
        private readonly IDriverWrapper acpiDriver;
        #endregion
    }
}
