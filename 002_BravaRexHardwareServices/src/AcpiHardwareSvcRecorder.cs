/*
 * Wraps an ACPI hardware service and records each call made through it. Each method forwards to
 * the service given to the constructor and builds one AcpiMethodCallRecord around that call. The
 * record holds the call type, a timestamp, the inputs, the outputs and any exception. A finally
 * block appends the record, so failed calls are logged as well as successful ones. Every catch
 * rethrows with throw;, so callers see the original exception. All records share one list, exposed
 * through AcpiHardwareRecord, in the order the calls finish. Every method except Write also stores
 * the StatusCode of a DriverAccessException.
 */
namespace BravaRex.HardwareServices
{
    using System;
    using System.Collections.Generic;
    using Common;

    /// <summary>
    /// Wraps an ACPI hardware service and records every call made through it.
    /// </summary>
    public class AcpiHardwareSvcRecorder : IAcpiHardwareService, IAcpiHardwareRecording
    {
        /// <summary>
        /// The real service every call is delegated to; it is set once and fixed for the recorder's
        /// lifetime.
        /// </summary>
        private readonly IAcpiHardwareService hardwareService;

        /// <summary>
        /// Shared log of call records; this class only adds to it, in the finally blocks, and never
        /// removes entries.
        /// </summary>
        private readonly List<AcpiMethodCallRecord> acpiCallRecords = new List<AcpiMethodCallRecord>();


        public AcpiHardwareSvcRecorder(IAcpiHardwareService hardwareSvc)
        {
            // Checked here so every forwarding method can use hardwareService without a null test
            // of its own.
            Contract.Assert(hardwareSvc != null, "Provided hardware service must not be null");
            hardwareService = hardwareSvc;

            Log.LogImportant("ACPI Hardware Service Recorder Created and Initialized");
        }

        /// <summary>
        /// Returns the live internal list, not a snapshot: records added after a caller fetched it
        /// show up in it, and changes the caller makes alter the recorder's own log.
        /// </summary>
        public IList<AcpiMethodCallRecord> AcpiHardwareRecord
        {
            get
            {
                return acpiCallRecords;
            }
        }

        public void GetAvailableControls(out uint errorCode, out byte[] outBuffer)
        {
            // The out parameters get defaults before the call so they are definitely assigned. Out
            // arguments are passed by reference, so if the inner call throws, the catch block
            // records whatever the inner service had written before throwing, or these defaults if
            // it wrote nothing.
            errorCode = 0;
            outBuffer = null;
            // The timestamp is taken before forwarding, so it marks when the call started, not
            // when it returned.
            var callRecord = new AcpiMethodCallRecord
                                 {
                                     MethodCall = AcpiMethodCallType.GetAvailableControls,
                                     TimeStamp = DateTime.Now
                                 };
            try
            {
                hardwareService.GetAvailableControls(out errorCode, out outBuffer);
                callRecord.ReturnValue = outBuffer;
                callRecord.ErrorCode = errorCode;
            }
            catch (DriverAccessException exn)
            {
                // A driver failure records its status code and any outputs written so far next to
                // the exception, so the log shows how far the call got.
                callRecord.StatusCode = exn.StatusCode;
                callRecord.ReturnValue = outBuffer;
                callRecord.ErrorCode = errorCode;
                callRecord.ExceptionThrown = exn;
                throw;
            }
            catch (Exception exn)
            {
                // Any other exception is recorded without outputs or a status code.
                callRecord.ExceptionThrown = exn;
                throw;
            }
            finally
            {
                // Runs on success and on both catch paths, so exactly one record is added per
                // call, whatever the outcome.
                acpiCallRecords.Add(callRecord);
            }
        }

        public void GetSupportedDiscreteValues(uint implementationType, out uint errorCode, out byte[] outBuffer)
        {
            errorCode = 0;
            outBuffer = null;
            // The implementation type asked for is stored in the record, so entries for different
            // types can be told apart.
            var callRecord = new AcpiMethodCallRecord
                                 {
                                     MethodCall = AcpiMethodCallType.GetSupportedDiscreteValues,
                                     TimeStamp = DateTime.Now,
                                     ImplementationType = implementationType
                                 };
            try
            {
                hardwareService.GetSupportedDiscreteValues(implementationType, out errorCode, out outBuffer);
                callRecord.ReturnValue = outBuffer;
                callRecord.ErrorCode = errorCode;
            }
            catch (DriverAccessException exn)
            {
                callRecord.StatusCode = exn.StatusCode;
                callRecord.ReturnValue = outBuffer;
                callRecord.ErrorCode = errorCode;
                callRecord.ExceptionThrown = exn;
                throw;
            }
            catch (Exception exn)
            {
                callRecord.ExceptionThrown = exn;
                throw;
            }
            finally
            {
                acpiCallRecords.Add(callRecord);
            }
        }

        public void GetXmpData(uint profileId, out uint errorCode, out byte[] outBuffer)
        {
            errorCode = 0;
            outBuffer = null;
            // profileId is stored in the record's ProfileType field.
            var callRecord = new AcpiMethodCallRecord
                                 {
                                     MethodCall = AcpiMethodCallType.GetXmpData,
                                     TimeStamp = DateTime.Now,
                                     ProfileType = profileId
                                 };
            try
            {
                hardwareService.GetXmpData(profileId, out errorCode, out outBuffer);
                callRecord.ReturnValue = outBuffer;
                callRecord.ErrorCode = errorCode;
            }
            catch (DriverAccessException exn)
            {
                callRecord.StatusCode = exn.StatusCode;
                callRecord.ErrorCode = errorCode;
                callRecord.ReturnValue = outBuffer;
                callRecord.ExceptionThrown = exn;
                throw;
            }
            catch (Exception exn)
            {
                callRecord.ExceptionThrown = exn;
                throw;
            }
            finally
            {
                acpiCallRecords.Add(callRecord);
            }
        }

        public uint GetSmiCommandValue()
        {
            var callRecord = new AcpiMethodCallRecord
                                 {
                                     MethodCall = AcpiMethodCallType.GetSmiCommandValue,
                                     TimeStamp = DateTime.Now
                                 };
            // retVal is read only after the try block, and that point is reached only when the
            // inner call returned, so it always holds the service's result there.
            uint retVal;
            try
            {
                retVal = hardwareService.GetSmiCommandValue();
                // Scalar results are stored as bytes so every record keeps a byte array in
                // ReturnValue. BitConverter uses machine byte order, so on a little-endian machine
                // 1 becomes 01 00 00 00.
                callRecord.ReturnValue = BitConverter.GetBytes(retVal);
            }
            catch (DriverAccessException exn)
            {
                callRecord.StatusCode = exn.StatusCode;
                callRecord.ExceptionThrown = exn;
                throw;
            }
            catch (Exception exn)
            {
                callRecord.ExceptionThrown = exn;
                throw;
            }
            finally
            {
                acpiCallRecords.Add(callRecord);
            }

            return retVal;
        }

        /// <summary>
        /// The record keeps only the physical address, as four bytes in ReturnValue; errorCode is
        /// passed back to the caller but not stored.
        /// </summary>
        public void GetSmiPhysicalAddress(out uint errorCode, out uint physicaladdress)
        {
            var callRecord = new AcpiMethodCallRecord
                                 {
                                     MethodCall = AcpiMethodCallType.GetSmiPhysicalAddress,
                                     TimeStamp = DateTime.Now,
                                 };
            try
            {
                hardwareService.GetSmiPhysicalAddress(out errorCode, out physicaladdress);
                callRecord.ReturnValue = BitConverter.GetBytes(physicaladdress);
            }
            catch (DriverAccessException exn)
            {
                callRecord.StatusCode = exn.StatusCode;
                callRecord.ExceptionThrown = exn;
                throw;
            }
            catch (Exception exn)
            {
                callRecord.ExceptionThrown = exn;
                throw;
            }
            finally
            {
                acpiCallRecords.Add(callRecord);
            }
        }

        public byte[] Read(uint implementationType, out uint errorCode)
        {
            errorCode = 0;
            var callRecord = new AcpiMethodCallRecord
                                 {
                                     MethodCall = AcpiMethodCallType.Read,
                                     TimeStamp = DateTime.Now,
                                     ImplementationType = implementationType
                                 };
            try
            {
                // The array from the inner Read is stored in the record first, and the method's
                // result is then taken from ReturnValue after the finally block has added the
                // record.
                callRecord.ReturnValue = hardwareService.Read(implementationType, out errorCode);
                callRecord.ErrorCode = errorCode;
            }
            catch (DriverAccessException exn)
            {
                callRecord.StatusCode = exn.StatusCode;
                callRecord.ExceptionThrown = exn;
                throw;
            }
            catch (Exception exn)
            {
                callRecord.ExceptionThrown = exn;
                throw;
            }
            finally
            {
                acpiCallRecords.Add(callRecord);
            }

            return callRecord.ReturnValue;
        }

        public uint Write(uint implementationType, uint value, out uint errorCode)
        {
            errorCode = 0;
            // The target implementation type and the value to write are stored before the call, so
            // a failed write still shows what was attempted.
            var callRecord = new AcpiMethodCallRecord
                                 {
                                     MethodCall = AcpiMethodCallType.Write,
                                     TimeStamp = DateTime.Now,
                                     ImplementationType = implementationType,
                                     WriteValue = value
                                 };
            uint retVal;
            try
            {
                retVal = hardwareService.Write(implementationType, value, out errorCode);
                callRecord.ReturnValue = BitConverter.GetBytes(retVal);
            }
            catch (Exception exn)
            {
                // This single catch takes every exception, including DriverAccessException, so a
                // failed write's record holds the exception but no StatusCode.
                callRecord.ExceptionThrown = exn;
                throw;
            }
            finally
            {
                acpiCallRecords.Add(callRecord);
            }

            return retVal;
        }

        public uint GetInterfaceVersion()
        {
            var callRecord = new AcpiMethodCallRecord
                                 {
                                     MethodCall = AcpiMethodCallType.GetInterfaceVersion,
                                     TimeStamp = DateTime.Now
                                 };
            uint retVal;
            try
            {
                retVal = hardwareService.GetInterfaceVersion();
                // Stored as four bytes in machine order, the same as the other uint results.
                callRecord.ReturnValue = BitConverter.GetBytes(retVal);
            }
            catch (DriverAccessException exn)
            {
                callRecord.StatusCode = exn.StatusCode;
                callRecord.ExceptionThrown = exn;
                throw;
            }
            catch (Exception exn)
            {
                callRecord.ExceptionThrown = exn;
                throw;
            }
            finally
            {
                acpiCallRecords.Add(callRecord);
            }

            return retVal;
        }
    }
}
