/*
 * Sends vendor-specific SMI requests to a hardware driver through IDriverWrapper and turns the
 * replies into plain values or exceptions. Each public call picks a sub-function and passes it to
 * GenericSmiRead or GenericSmiWrite. Those helpers elevate the system-environment privilege, pack
 * an InputData block, issue DeviceIoControl with the read or write control code, and check both
 * the driver return code and the status in the reply. Reads decode an OutputData block, while
 * writes only check a four-byte status. Every failure ends in DriverAccessException.
 */
namespace BravaRex.HardwareServices
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Common;
    using Common.Privileges;

    /// <summary>
    /// SMI interface for (LO)w(KO)st(C)onsumer project.
    /// </summary>
    public class EvritraSmiService : IEvritraSmiService
    {
        /// <summary>
        /// Sent unchanged in the SmiFunction field of every request; the sub-function constants
        /// below select the operation within it.
        /// </summary>
        private const uint EvritraFunctionNumber = 0x534D0940;

        private const byte SetLedColorSubFunction = 0x10;
        private const byte GetLedColorSubFunction = 0x11;
        private const byte GetMaxProfileSubFunction = 0x20;
        private const byte GetIdentitySubFunction = 0x30;

        /// <summary>
        /// GenericSmiRead uses ReadIoctlCode and GenericSmiWrite uses WriteIoctlCode, both built by
        /// DriverHelpers.CreateCode from these function numbers.
        /// </summary>
        private static readonly uint ReadIoctlCode = DriverHelpers.CreateCode(2337);
        private static readonly uint WriteIoctlCode = DriverHelpers.CreateCode(2338);

        /// <summary>
        /// The one privilege both helpers hold while calling the driver; it is released when the
        /// using block disposes the elevation.
        /// </summary>
        private static readonly string[] DriverPrivs = new[] { SePrivileges.SeSystemEnvironmentPrivilege };

        private readonly IDriverWrapper driverWrapper;

        public EvritraSmiService(IDriverWrapper driverWrapper)
        {
            // Checking here lets the helpers call driverWrapper without checking for null.
            Contract.Assert(driverWrapper != null, "driverWrapper must not be null");
            this.driverWrapper = driverWrapper;
        }

         /// <summary>
         /// Request block sent to the driver. Explicit offsets with Pack = 1 place the fields back
         /// to back with no padding (4+2+4+1+4+4+4 = 23 bytes), so uints sit at odd offsets such as
         /// 11. The driver reads this byte layout, not the C# field order.
         /// </summary>
         [StructLayout(LayoutKind.Explicit, Pack = 1)]
        [SuppressMessage(
        "Microsoft.Performance",
        "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes",
        Justification = "Struct is not compared")]
        [SuppressMessage(
        "Microsoft.Portability",
        "CA1900:ValueTypeFieldsShouldBePortable",
        Justification = "Item doesn't need to be portable")]
        public struct InputData
        {
            /// <summary>
            /// Set to Marshal.SizeOf of this struct, so the driver receives the block's own size.
            /// </summary>
            [FieldOffset(0)]
            public uint Length;

            [FieldOffset(4)]
            public ushort PortAddress;

            [FieldOffset(6)]
            public uint SmiFunction;

            [FieldOffset(10)]
            public byte SubFunction;

            /// <summary>
            /// Holds the value to write on a write; reads send 0.
            /// </summary>
            [FieldOffset(11)]
            public uint InputValue;

            /// <summary>
            /// Both reserved fields are always sent as zero.
            /// </summary>
            [FieldOffset(15)]
            public uint Reserved1;

            [FieldOffset(19)]
            public uint Reserved2;
        }


        /// <summary>
        /// Reply block for reads: a status word at byte 0, then the data word at byte 4, eight
        /// bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        [SuppressMessage(
        "Microsoft.Performance",
        "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes",
        Justification = "Struct is not compared")]
        [SuppressMessage(
        "Microsoft.Portability",
        "CA1900:ValueTypeFieldsShouldBePortable",
        Justification = "Item doesn't need to be portable")]
        public struct OutputData
        {
            [FieldOffset(0)]
            public uint ErrorStatus;

            [FieldOffset(4)]
            public uint ReadData;
        }

        /// <summary>
        /// The three getters differ only in sub-function. Each returns ReadData from a read whose
        /// ErrorStatus was zero, because GenericSmiRead throws otherwise.
        /// </summary>
        public uint GetSystemIdentity(ushort port)
        {
            OutputData data = GenericSmiRead(GetIdentitySubFunction, port);
            return data.ReadData;
        }

        public uint GetMaximumProfile(ushort port)
        {
            OutputData data = GenericSmiRead(GetMaxProfileSubFunction, port);
            return data.ReadData;
        }

        public uint GetActiveLedColor(ushort port)
        {
            OutputData data = GenericSmiRead(GetLedColorSubFunction, port);
            return data.ReadData;
        }

        /// <summary>
        /// Returns nothing; success means GenericSmiWrite threw no exception.
        /// </summary>
        public void SetActiveLedColor(ushort port, uint colorCode)
        {
            GenericSmiWrite(SetLedColorSubFunction, port, colorCode);
        }

        private void GenericSmiWrite(byte subFunction, ushort port, uint inputValue)
        {
            try
            {
                // Privileges stay elevated only for the using block, so they are restored even
                // when an exception leaves it.
                using (var willRestorePrivileges = Privilege.ElevatePrivileges(DriverPrivs))
                {
                    InputData input = new InputData { Length = (uint)Marshal.SizeOf(typeof(InputData)), PortAddress = port, SmiFunction = EvritraFunctionNumber, SubFunction = subFunction, InputValue = inputValue, Reserved1 = 0, Reserved2 = 0 };

                    // serialize
                    byte[] serializedInput = StructSerializer.RawSerialize(input);

                    // driver requires an output of at least uint wide allocation
                    byte[] serializedOutput = new byte[Marshal.SizeOf(typeof(uint))];

                    uint iterations = 0;
                    // iterations receives the byte count from the driver and is not checked
                    // afterwards; only the return value and the status word decide success.
                    long driverIoctlCode = driverWrapper.DeviceIoControl(WriteIoctlCode, serializedInput, (uint)serializedInput.Length, ref serializedOutput, (uint)serializedOutput.Length, ref iterations, IntPtr.Zero);

                    // Two separate checks: a non-zero DeviceIoControl return means the driver call
                    // failed, while a non-zero status word below means the call completed but
                    // reported an error.
                    if (driverIoctlCode != 0)
                    {
                        Log.LogError("Evritra SMI Write Failed - Return Code: {0:X}h", driverIoctlCode);
                        throw new DriverAccessException("Non-zero result code received during Evritra SMI write");
                    }

                    // The four-byte reply is read as one status word, and any non-zero value
                    // counts as failure.
                    uint outputValue = BitConverter.ToUInt32(serializedOutput, 0);

                    if (outputValue != 0)
                    {
                        Log.LogError("Evritra SMI Write Failed - Error status non-zero: {0:X}h", outputValue);
                        throw new DriverAccessException("Non-zero error status code received during Evritra SMI write");
                    }
                }
            }
            catch (DriverAccessException)
            {
                // this comes from us, and the detail is better appreciated than the wrapper error
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception from the steps above is logged and wrapped, so callers only
                // ever see DriverAccessException.
                Log.LogError(ex + "Exception encountered attempting to perform an SMI");
                throw new DriverAccessException("Evritra SMI Failed", ex);
            }
        }

        /// <summary>
        /// Read counterpart of GenericSmiWrite. It sends the same request with InputValue 0, but
        /// sizes the reply buffer for a full OutputData so that both status and data come back.
        /// </summary>
        private OutputData GenericSmiRead(byte subFunction, ushort port)
        {
            try
            {
                using (Privilege.ElevatePrivileges(DriverPrivs))
                {
                    InputData input = new InputData { Length = (uint)Marshal.SizeOf(typeof(InputData)), PortAddress = port, SmiFunction = EvritraFunctionNumber, SubFunction = subFunction, InputValue = 0, Reserved1 = 0, Reserved2 = 0 };

                    // serialize
                    byte[] serializedInput = StructSerializer.RawSerialize(input);

                    byte[] serializedOutput = new byte[Marshal.SizeOf(typeof(OutputData))];

                    uint iterations = 0;
                    long driverIoctlCode = driverWrapper.DeviceIoControl(ReadIoctlCode, serializedInput, (uint)serializedInput.Length, ref serializedOutput, (uint)serializedOutput.Length, ref iterations, IntPtr.Zero);

                    if (driverIoctlCode != 0)
                    {
                        Log.LogError("Evritra SMI Read Failed - Return Code: {0:X}h", driverIoctlCode);
                        throw new DriverAccessException("Non-zero result code received during Evritra SMI Read");
                    }

                    // The eight-byte reply is deserialized, and ErrorStatus must be zero before
                    // ReadData is returned.
                    OutputData returnData = StructSerializer.RawDeserialize<OutputData>(serializedOutput, 0);

                    if (returnData.ErrorStatus != 0)
                    {
                        Log.LogInformation("LOKOC SMI - Non-zero error code returned - {0:X}h", returnData.ErrorStatus);
                        throw new DriverAccessException("Non-zero error code received during LOKOC SMI");
                    }

                    return returnData;
                }
            }
            catch (DriverAccessException)
            {
                // this comes from us, and the detail is better appreciated than the wrapper error
                throw;
            }
            catch (Exception ex)
            {
                Log.LogError(ex + "Exception encountered attempting to perform an SMI");
                throw new DriverAccessException("Evritra SMI Failed", ex);
            }
        }
    }
}
