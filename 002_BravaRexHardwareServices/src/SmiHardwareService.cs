/*
 * Reads and writes SMI setting buffers through a system driver, with a decorator that records each
 * read and write call. SmiHardwareService must first learn a header (revision, length, signature)
 * through DetermineSmiVersion. ReadValues triggers that probe, and WriteValues returns 100 until a
 * read has stored a signature and a nonzero major revision. Revision 1 uses a different slot
 * layout. Reads are remapped by ParseV1Buffer, and writes are patched into a fresh raw read by
 * CreateV1WriteRequest using GetMappedIndex. Read and probe requests to the driver are appended to
 * HardwareRecords.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BravaRex.Common;
using BravaRex.Common.Privileges;

namespace BravaRex.HardwareServices
{
    /// <summary>
    /// Decorator that forwards to another ISmiHardwareService and keeps its own history of
    /// ReadValues and WriteValues calls, including calls that throw.
    /// </summary>
    public class SmiHardwareServiceRecorder : ISmiHardwareService, ISmiHardwareRecording
    {
        /// <summary>
        /// The wrapped service that does all real work; this class adds only the call history.
        /// </summary>
        private ISmiHardwareService smiHardwareService;
        public SmiHardwareServiceRecorder(ISmiHardwareService smiHardwareService)
        {
            // The constructor asserts a non-null inner service, because every member dereferences
            // it without further checks.
            Contract.Assert(smiHardwareService != null, "smiHardwareService must not be null");
            this.smiHardwareService = smiHardwareService;
        }

        /// <summary>
        /// Exposes the inner service's driver-level records, not this class's call history.
        /// </summary>
        public List<SmiDriverRecord> HardwareRecords
        {
            get { return smiHardwareService.HardwareRecords; }
        }

        /// <summary>
        /// Call history for this decorator. The class only ever appends to it, one entry per
        /// ReadValues or WriteValues call.
        /// </summary>
        private List<SmiMethodCallRecord> smiHardwareRecord = new List<SmiMethodCallRecord>();
        public IList<SmiMethodCallRecord> SmiHardwareRecord
        {
            get
            {
                return smiHardwareRecord;
            }
        }

        /// <summary>
        /// Passed straight through and not recorded in the call history.
        /// </summary>
        public void SetSmiAddress(uint smiAddress)
        {
            smiHardwareService.SetSmiAddress(smiAddress);
        }

        /// <summary>
        /// Passed straight through and not recorded in the call history.
        /// </summary>
        public void SetSmiPhysicalAddress(uint smiphysicaladdress)
        {
            smiHardwareService.SetSmiPhysicalAddress(smiphysicaladdress);
        }

        public byte[] ReadValues()
        {
            // The timestamp is taken before the inner call, so it marks when the call started.
            var smiRecord = new SmiMethodCallRecord()
            {
                MethodCall = SmiMethodCallType.Read,
                TimeStamp = DateTime.Now,
                DataValue = null
            };
            // The finally block appends the record whether or not the inner call throws. A failed
            // read is kept with ExceptionThrown set, and the bare throw rethrows the original
            // exception to the caller.
            try
            {
                smiRecord.DataValue = smiHardwareService.ReadValues();
            }
            catch (Exception ex)
            {
                smiRecord.ExceptionThrown = ex;
                throw;
            }
            finally
            {
                smiHardwareRecord.Add(smiRecord);
            }
            // Returns the same array stored in the record, so a caller that changes it also
            // changes the recorded DataValue.
            return smiRecord.DataValue;
        }

        public uint WriteValues(byte[] writeBuffer)
        {
            var smiRecord = new SmiMethodCallRecord()
                            {
                                MethodCall = SmiMethodCallType.Write,
                                TimeStamp = DateTime.Now,
                                DataValue = null
                            };
                            // The caller's buffer is copied so that later changes by the caller do
                            // not alter the record. A null buffer leaves DataValue null and is
                            // still forwarded.
                            if (writeBuffer != null)
                            {   
                                smiRecord.DataValue = new byte[writeBuffer.Length];
                                Array.Copy(writeBuffer, smiRecord.DataValue, writeBuffer.Length);
                            }
            try
            {
                smiRecord.ReturnCode = smiHardwareService.WriteValues(writeBuffer);
            }
            catch (Exception ex)
            {
                // The exception is stored before rethrowing, so the finally block adds a record
                // that shows the failure.
                smiRecord.ExceptionThrown = ex;
                throw;
            }
            finally
            {
                smiHardwareRecord.Add(smiRecord);
            }
            return smiRecord.ReturnCode;
        }
    }

    /// <summary>
    /// Talks to the driver through IDriverWrapper. Header fields learned by DetermineSmiVersion are
    /// cached in this instance and reused by later reads and writes.
    /// </summary>
    public class SmiHardwareService : ISmiHardwareService
    {
        private readonly IDriverWrapper driverWrapper;
        public SmiHardwareService(IDriverWrapper driver)
        {
            // No null check here; reads and writes test for a null or invalid driver before use.
            driverWrapper = driver;
        }

        private List<SmiDriverRecord> smiRecords = new List<SmiDriverRecord>(); 

        public List<SmiDriverRecord> HardwareRecords
        {
            get {return smiRecords;}
        }

        /// <summary>
        /// Port address placed in every read and write request header.
        /// </summary>
        private byte smiPortAddress = 0xB2;
        /// <summary>
        /// Signature and revision fields stay unset until DetermineSmiVersion succeeds. WriteValues
        /// treats a missing signature or a zero majorRevision as "not initialised".
        /// </summary>
        private byte[] signature;
        private ushort majorRevision;
        private ushort minorRevision;
        private uint smiRequestLength;
        /// <summary>
        /// Caches a successful version probe so later reads skip the probe.
        /// </summary>
        private bool validHeader;
        /// <summary>
        /// Stays 0 until SetSmiAddress is called.
        /// </summary>
        private byte smiPortValue;

        public byte[] ReadValues()
        {
            // Public reads ask for parsed output; only CreateV1WriteRequest asks for the raw
            // revision 1 buffer.
            return ReadValues(false);
        }

        public void SetSmiAddress(uint smiAddress)
        {
            Log.LogInformation("Setting smi port address to: " + smiAddress);
            // Values above 0xFF are logged but still truncated to the low byte. For example, 0x1B2
            // is stored as 0xB2.
            if (smiAddress > 0xFF)
            {
                Log.LogError("SMI Address will not downcast to a byte correctly: " + smiAddress);
            }
            smiPortValue = unchecked((byte)smiAddress);
        }

        public void SetSmiPhysicalAddress(uint smiphysicalAddress)
        {
            var code = DriverHelpers.CreateCode(0x923);
            var privileges = new[] { SystemPrivilege.SeSystemEnvironmentPrivilege };
            Log.LogInformation("About to elevate privileges prior to SetSmiPhysicalAddress");
            using (var priv = Privilege.ElevatePrivileges(privileges))
            {
                // If elevation fails, nothing is sent and nothing is logged. Driver exceptions are
                // logged and swallowed, so callers never see a failure.
                if (priv.IsElevated)
                {
                    try
                    {
                        driverWrapper.DeviceIoControl(code, smiphysicalAddress);
                    }
                    catch (Exception ex)
                    {
                        Log.LogError(ex + "Exception occurred querying driver for SetSmiPhysicalAddress");
                    }
                }
            }
        }

        /// <summary>
        /// Return codes: 100 when no header has been read, 1 for an invalid driver, a failed
        /// revision 1 rebuild or a nonzero driver status, 3 when elevation fails, 2 when the BIOS
        /// error is not Success, and 0 for success.
        /// </summary>
        public uint WriteValues(byte[] writeBuffer)
        {
            //verify data before sending to remove chance of bad data causing a system reboot
            if (signature == null || signature.Length != 4 || majorRevision == 0)
            {
                Log.LogError("No signature or major version available, has read been called to initilize the object?");
                return 100;
            }
            if (driverWrapper == null || !driverWrapper.IsValid)
            {
                Log.LogError("Attempt to write SMI with null or closed driver");
                return 1;
            }

            var code = DriverHelpers.CreateCode(0x807);
            // Revision 1 requests carry a 14-byte header; all other revisions use 16 bytes.
            int headerSize = 16;
            if (majorRevision == 1)
            {
                headerSize = 14;
                Log.LogInformation("Using revision 1 header to write settings");
                // For revision 1, the caller's setting list is replaced by a full raw buffer, so
                // the lengths below use the raw buffer's size.
                writeBuffer = CreateV1WriteRequest(writeBuffer);
                if (writeBuffer == null)
                {
                    Log.LogError("Unable to read raw SMI values to build revision 1 write request");
                    return 1;
                }
            }
            const int requestBufferOffset = 6;

            // Payload length plus a 6-byte offset plus one byte. For a 100-byte payload the buffer
            // is 107 bytes, with the payload at offsets 6 to 105.
            byte[] fullRequestBuffer = new byte[writeBuffer.Length + requestBufferOffset + 1];
            var request = new SmiReadWriteRequest
                              {
                                  Length = (uint)writeBuffer.Length,
                                  WritePortAddress = smiPortAddress,
                                  WritePortValue = smiPortValue,
                                  RequestLength = (uint)writeBuffer.Length,
                                  MajorRevision = majorRevision,
                                  MinorRevision = minorRevision,
                                  Signature0 = signature[0],
                                  Signature1 = signature[1],
                                  Signature2 = signature[2],
                                  Signature3 = signature[3]
                              };
            Buffer.BlockCopy(writeBuffer, 0, fullRequestBuffer, requestBufferOffset, writeBuffer.Length);
            // The header is copied after the payload, so its first headerSize bytes overwrite the
            // overlapping start of the payload. A 16-byte header covers offsets 0 to 15.
            Buffer.BlockCopy(StructSerializer.RawSerialize(request), 0, fullRequestBuffer, 0, headerSize);
            uint lpBytesReturned = 0;
            var lpOutBuffer = new byte[0];
            var priveleges = new[] { SystemPrivilege.SeSystemEnvironmentPrivilege };
            long rtn = 0;
            Log.LogInformation("About to elevate privileges prior to SMI Write");
            using (var priv = Privilege.ElevatePrivileges(priveleges))
            {
                if (priv.IsElevated)
                {
                    // Gives the driver a 4-byte output buffer.
                    lpOutBuffer = BitConverter.GetBytes(0);
                    rtn = (long)driverWrapper.DeviceIoControl(code, fullRequestBuffer, (uint) fullRequestBuffer.Length,
                                                           ref lpOutBuffer,(uint) lpOutBuffer.Length,
                                                           ref lpBytesReturned,
                                                           IntPtr.Zero);
                    Log.LogInformation("SMI Write status: " + rtn);
                    Log.LogInformation("SMI Write return byte size: " + lpBytesReturned);
                }
                else
                {
                    Log.LogError("Eleveate priv failed so did not perform SMI write");
                    return 3;
                }
            }
            // A zero driver status is not enough on its own; the BIOS error must also be Success
            // before 0 is returned.
            if (rtn == 0)
            {
                //Verify no BiOS error returned, if none we have a a successful return code
                var biosError = GetBiosError();
                Log.LogInformation("Get Bios Error returned: " + biosError);
                if (biosError == SmiBiosError.Success)
                {
                    return 0;
                }
                return 2;
            }
            return 1;
        }

        /// <summary>
        /// Converts a control id to its revision 1 slot. For example, 6 becomes 7, 7 becomes 8, 14
        /// becomes 15, 25 becomes 53, 26 becomes 25, and 36 stays 36. The byte offset of a slot is
        /// 12 plus twice the slot.
        /// </summary>
        private static uint GetMappedIndex(uint index)
        {
            if ((index >= 7) && (index <= 14))
            {
                return index + 1;
            }
            if ((index >= 26) && (index <= 35))
            {
                return index - 1;
            }
            if (index == 6)
            {
                return 7;
            }
            if (index == 25)
            {
                return 53;
            }
            return index;
        }

        /// <summary>
        /// Inverse of GetMappedIndex. Walks 16-bit slots from byte 12 and files each value under
        /// the control id whose mapped slot it is. Slots that match no control id are dropped.
        /// </summary>
        private static byte[] ParseV1Buffer(byte[] buffer)
        {
            var mapSettings = new Dictionary<int, ushort>();

            int count = 0;
            int bufferLoc = 12;

            while (bufferLoc < buffer.Length)
            {
                // Reads each slot as little-endian two bytes via BitConverter. A slot count starts
                // at 0 for byte offset 12.
                ushort value = (ushort)(BitConverter.ToInt16(buffer, bufferLoc));

                //Map to value interals:
                if ((count <= 5)
                    || (count >= 14 && count <= 24)
                    || (count >= 36 && count <= 43))
                {
                    mapSettings[count] = value;
                }
                // Slots 14 and 15 hit both this branch and the identity branch. Because slot 15
                // comes later, key 14 ends up holding slot 15's value, which matches
                // GetMappedIndex(14) = 15.
                if (count >= 8 && count <= 15)
                {
                    mapSettings[count - 1] = value;
                }
                if (count >= 25 && count <= 34)
                {
                    mapSettings[count + 1] = value;
                }
                if (count == 7)
                {
                    mapSettings[6] = value;
                }
                // Slot 53 feeds control 25, matching GetMappedIndex(25) = 53.
                if (count == 53)
                {
                    mapSettings[25] = value;
                }
                ++count;
                bufferLoc += sizeof(ushort);
            }
            var settings = new List<SmiSettingEntry>();
            foreach (var entry in mapSettings.Keys)
            {
      
                // 0xFFFF in a slot means the setting is left out of the result.
                if (mapSettings[entry] != 0xFFFF)
                {
                    var setting = new SmiSettingEntry
                                      {
                                          ControlId = (uint) entry,
                                          SettingValue = mapSettings[entry],
                                      };
                    settings.Add(setting);
                }
            }

            return SmiHardwareSerialization.ToReadValues(settings);
        }

        private byte[] CreateV1WriteRequest(byte[] inputBuffer)
        {
            //Need to create a version 1 buffer out of the full buffer to send to SMI.
            var rawValues = ReadValues(true);
            if (rawValues == null)
            {
                return null;
            }
            var settings = SmiHardwareSerialization.FromReadValues(inputBuffer);
            foreach (var entry in settings)
            {
                //calcuatekey
                var key = GetMappedIndex(entry.ControlId);
                // For example, control 25 maps to slot 53, giving byte offset 12 + 106 = 118.
                var pos = (key*2) + 12;
                // Entries whose offset is at or past the end of the raw buffer are skipped without
                // error.
                if (pos + 1 > rawValues.Length)
                {
                    //outside our bounds
                    continue;
                }
                // Only the low 16 bits of the setting are written.
                ushort value = (ushort) entry.SettingValue;
                Buffer.BlockCopy(BitConverter.GetBytes(value), 0, rawValues, (int)pos, sizeof(ushort));
            }
            return rawValues;
        }

        /// <summary>
        /// Private Common code for both read and GetSmiVersion
        /// </summary>
        private byte[] ReadValues(bool forceReturnRaw)
        {
            // All failures in this method return null rather than throwing; exceptions are logged
            // in the catch below.
            if (driverWrapper == null || !driverWrapper.IsValid)
            {
                Log.LogError("Attempt to read SMI with null or closed driver");
                return null;
            }

            // Check if we have a valid header, if not try and obtain one.
            try
            {
                // Runs the version probe only until a header is cached; after that it returns true
                // at once.
                if (!DetermineSmiVersion())
                {
                    Log.LogError("No valid SMI header");
                    return null;
                }

                // Validate a few key fields
                if (signature == null || signature.Length != 4)
                {
                    Log.LogError("Invalid signature length");
                    return null;
                }
                // Rejects a reported length above 51200 bytes before any buffer of that size is
                // allocated.
                if (smiRequestLength > 50 * 1024)
                {
                    Log.LogError("Request length was larger than 50 kb, it must be invalid");
                    return null;
                }

                // Do a read now that we know the length for the buffer
                string[] privileges = new string[] { SystemPrivilege.SeSystemEnvironmentPrivilege};
                using (var priv = Privilege.ElevatePrivileges(privileges))
                {
                    var code = DriverHelpers.CreateCode(0x806);
                    var readRequest = new SmiReadWriteRequest
                                          {
                                              Length = smiRequestLength,
                                              WritePortAddress = smiPortAddress,
                                              WritePortValue = smiPortValue,
                                              RequestLength = smiRequestLength,
                                              MajorRevision = majorRevision,
                                              MinorRevision = minorRevision,
                                              Signature0 = signature[0],
                                              Signature1 = signature[1],
                                              Signature2 = signature[2],
                                              Signature3 = signature[3]
                                          };
                    // The output buffer is sized to the length learned by the probe.
                    var readValuesBuffer = new byte[readRequest.Length];
                    var inputBuffer = StructSerializer.RawSerialize(readRequest);
                    // The input is the length plus 6 bytes, filled with 0xFF, with the serialized
                    // header copied over its start. For a length of 200, it is 206 bytes, and
                    // everything past the header is 0xFF.
                    var inputBufferWithPaddedBuffer = new byte[readRequest.Length + 6];
                    for (int i = 0; i < inputBufferWithPaddedBuffer.Length; i++)
                    {
                        inputBufferWithPaddedBuffer[i] = 0xFF;
                    }
                    Buffer.BlockCopy(inputBuffer, 0, inputBufferWithPaddedBuffer, 0, inputBuffer.Length);

                    uint lpBytesReturned = 0;
                    // Each read is logged as a driver record with the input, output, status and
                    // BIOS error, whether or not it succeeds.
                    var dataRecord = new SmiDriverRecord
                                         {
                                             ControlCode = 0x806,
                                             InputData = inputBufferWithPaddedBuffer,
                                             SmiPortValue = smiPortValue
                                         };
                    long rtn = driverWrapper.DeviceIoControl(code, inputBufferWithPaddedBuffer, (uint) inputBufferWithPaddedBuffer.Length,
                                                           ref readValuesBuffer,(uint)  readValuesBuffer.Length,
                                                           ref lpBytesReturned,
                                                           IntPtr.Zero);
                    dataRecord.ReturnValue = rtn;
                    dataRecord.OutputData = readValuesBuffer;
                    var biosError = GetBiosError();
                    dataRecord.ErrorCode = (int)biosError;
                    smiRecords.Add(dataRecord);
                    if (rtn  == 0)
                    {
                        // Revision 1 data is reshaped into the common settings format unless the
                        // caller needs the raw slots.
                        if (majorRevision == 1 && !forceReturnRaw)
                        {
                            return ParseV1Buffer(readValuesBuffer);
                        }
                        return readValuesBuffer;
                    }
                    else
                    {
                        Log.LogError("Invalid status returned from DeviceIOControl, status: " + rtn);
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                Log.LogError(ex + "Exception occurred querying smi read");
            }
            return null;
        }

        /// <summary>
        /// Determines the SMI version 
        /// </summary>
        private bool DetermineSmiVersion()
        {
            // Once a header is accepted, it is reused until an exception or a revision check
            // clears the flag.
            if (validHeader)
            {
                return true;
            }
            try
            {
                string[] privs = new string[] { SystemPrivilege.SeSystemEnvironmentPrivilege };
                using (var priv = Privilege.ElevatePrivileges(privs))
                {
                    // Emulate a read request to trigger the 
                    var request = new SmiReadWriteRequest
                                      {
                                          MajorRevision = 2,
                                          Signature0 = 0x24,
                                          Signature1 = 0x42,
                                          Signature2 = 0x44,
                                          Signature3 = 0x32,
                                          Length = 12,
                                          RequestLength = 12,
                                          WritePortAddress = 0xB2,
                                          WritePortValue = smiPortValue
                                      };
                    var code = DriverHelpers.CreateCode(0x806);
                    Log.LogInformation("About to make SMI Read RequestL Port Addr: " + request.WritePortAddress + " Port Value: " + smiPortValue);

                    SmiSettingsHeader returnBuffer;
                    var rec = new SmiDriverRecord
                                  {
                                      ControlCode = 0x806,
                                      InputData = StructSerializer.RawSerialize(request),
                                      SmiPortValue = smiPortValue
                                  };
                    rec.ReturnValue = driverWrapper.DeviceIoControl(code, request, out returnBuffer);
                    // A nonzero driver status is recorded, and the method then falls through to
                    // return the cached flag, which is still false.
                    if (rec.ReturnValue != 0)
                    {
                        //We failed to get a valid return code, this implies we may not obtain our signature, store off the record  
                        smiRecords.Add(rec);
                    }
                    else
                    {
                        Log.LogInformation("SMI Read request succeeded");
                        var biosError = GetBiosError();
                        Log.LogInformation("Last BIOS error returned: " + biosError);
                        rec.ErrorCode = (int) biosError;
                        rec.OutputData = StructSerializer.RawSerialize(returnBuffer);
                        smiRecords.Add(rec);
                        // We expect to obtain a buffer too small here, if we do not obtain it then there is a problem
                        if (biosError == SmiBiosError.TooSmall || biosError == SmiBiosError.BadSignature)
                        {
                            Log.LogInformation("Buffer too small (Or bad signature) received, this is expected, we have a valid header");
                        }
                        else
                        {
                            Log.LogError("Buffer too small not received when expected");
                            return false;
                        }

                        // verify minimal fields returned
                        Log.LogInformation("SMI Major Version found: " + returnBuffer.MajorRevision);
                        Log.LogInformation("SMI Minor Version found: " + returnBuffer.MinorRevision);
                        Log.LogInformation("SMI Length found: " + returnBuffer.Length);
                        Log.LogInformation("Signature Found: " + request.Signature0 + "." + request.Signature1 + "." + 
                                           request.Signature2 + "." + request.Signature3);

                        // On BadSignature, the probe is repeated once with the four signature
                        // bytes in reverse order. That retry is recorded as a separate driver
                        // record.
                        if (biosError == SmiBiosError.BadSignature)
                        {
                            //Perform fall back logic on reversed signature, needed for South Bridge which has endian swap
                            Log.LogInformation("SMI Bad signature found");
                            request.Signature0 = 0x32;
                            request.Signature1 = 0x44;
                            request.Signature2 = 0x42;
                            request.Signature3 = 0x24;
                            rec = new SmiDriverRecord
                                      {
                                          ControlCode = 0x806,
                                          InputData = StructSerializer.RawSerialize(request),
                                          SmiPortValue = smiPortValue
                                      };
                                            rec.ReturnValue = driverWrapper.DeviceIoControl(code, request, out returnBuffer);
                            rec.OutputData = StructSerializer.RawSerialize(returnBuffer);

                            biosError = GetBiosError();
                            rec.ErrorCode = (int)biosError;
                            smiRecords.Add(rec);
                            
                        }
                        // Header fields are stored only when the final BIOS error is TooSmall. If
                        // BadSignature persists after the retry, validHeader stays false and the
                        // method returns false.
                        if (biosError == SmiBiosError.TooSmall)
                        {
                            // set up our header
                            majorRevision = returnBuffer.MajorRevision;
                            minorRevision = returnBuffer.MinorRevision;
                            smiRequestLength = returnBuffer.Length;
                            signature = new byte[4];
                            signature[0] = request.Signature0;
                            signature[1] = request.Signature1;
                            signature[2] = request.Signature2;
                            signature[3] = request.Signature3;
                            validHeader = true;
                        }
                    }
                    // Checks the stored field, so a header just accepted with revision 3 or higher
                    // is rejected and the cache flag is cleared.
                    if (majorRevision >= 3)
                    {
                        Log.LogError("Invalid SMI Major version obtained");
                        validHeader = false;
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                Log.LogError(ex + "Exception occurred querying smi version");
                // Any exception leaves the service without a header, so the next read probes
                // again.
                validHeader = false;
            }
            return validHeader;
        }

        /// <summary>
        /// Obtains bios error without needing smi read/version determination
        /// </summary>
        private SmiBiosError GetBiosError()
        {
            // Errors are reported as UnknownError rather than thrown.
            try
            {
                string[] privs = new string[] { SystemPrivilege.SeSystemEnvironmentPrivilege };
                using (var priv = Privilege.ElevatePrivileges(privs))
                {
                    var returnBuffer = new BiosErrorInfo();
                    //Set up request
                    var code = DriverHelpers.CreateCode(0x90b);
                    // The driver call's own return value is ignored; the result depends only on
                    // EbxValue in the returned structure.
                    driverWrapper.DeviceIoControl(code, null, out returnBuffer);
                    // Only three EbxValue codes are recognised; every other value maps to
                    // UnknownError.
                    switch (returnBuffer.EbxValue)
                    {
                        case 32769:
                            return SmiBiosError.BadSignature;
                        case 32770:
                            return SmiBiosError.TooSmall;
                        case 2:
                            return SmiBiosError.Success;
                        default:
                            return SmiBiosError.UnknownError;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LogError(ex + "Exception occurred querying last bios error");
            }
            return SmiBiosError.UnknownError;
        }
    }
}
