// Stand-in for the kernel drivers of the tuning stack: the IOC BIOS driver (MSR, CPUID, SMI, mailbox,
// PCI, MCHBAR, HPET), the ACPI driver and the PCH watchdog driver. None can be opened here, so each
// wrapper reports IsValid false and fails every call; the initializer then falls back to the
// SystemSimulator or to the Null services.
namespace BravaRex.HardwareServices
{
    using System;

    public class MsrDriverWrapper : UnopenedDriverWrapper, IMsrDriverWrapper
    {
    }

    public class AcpiDriverWrapper : UnopenedDriverWrapper, IAcpiDriverWrapper
    {
    }

    public class WatchdogDriverWrapper : UnopenedDriverWrapper
    {
    }

    /// <summary>
    /// A driver that is not open: every call answers ERROR_INVALID_HANDLE and returns nothing.
    /// </summary>
    public abstract class UnopenedDriverWrapper : IDriverWrapper
    {
        private const long ErrorInvalidHandle = 6;

        public bool IsValid
        {
            get { return false; }
        }

        public long DeviceIoControl(uint ioControlCode, byte[] inBuffer, uint inBufferSize, ref byte[] outBuffer, uint outBufferSize, ref uint bytesReturned, IntPtr overlapped)
        {
            bytesReturned = 0;
            return ErrorInvalidHandle;
        }

        public long DeviceIoControl(uint ioControlCode, object input, ref byte[] outBuffer)
        {
            return ErrorInvalidHandle;
        }

        public long DeviceIoControl(uint ioControlCode, object input)
        {
            return ErrorInvalidHandle;
        }

        public long DeviceIoControl<TOut>(uint ioControlCode, object input, out TOut output) where TOut : struct
        {
            output = default(TOut);
            return ErrorInvalidHandle;
        }

        public long DeviceIoControl<TOut>(uint ioControlCode, out TOut output) where TOut : struct
        {
            output = default(TOut);
            return ErrorInvalidHandle;
        }
    }
}
