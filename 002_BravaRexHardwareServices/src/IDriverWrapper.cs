namespace BravaRex.HardwareServices
{
    using System;

    /// <summary>
    /// Access to a kernel driver through DeviceIoControl. Each call returns 0 on success, else the error.
    /// </summary>
    public interface IDriverWrapper
    {
        /// <summary>
        /// Gets a value indicating whether the driver is open.
        /// </summary>
        bool IsValid { get; }

        long DeviceIoControl(uint ioControlCode, byte[] inBuffer, uint inBufferSize, ref byte[] outBuffer, uint outBufferSize, ref uint bytesReturned, IntPtr overlapped);

        /// <summary>
        /// Sends no input (null) or a 4-byte value (uint); the driver fills outBuffer.
        /// </summary>
        long DeviceIoControl(uint ioControlCode, object input, ref byte[] outBuffer);

        long DeviceIoControl(uint ioControlCode, object input);

        long DeviceIoControl<TOut>(uint ioControlCode, object input, out TOut output) where TOut : struct;

        long DeviceIoControl<TOut>(uint ioControlCode, out TOut output) where TOut : struct;
    }

    /// <summary>
    /// The IOC BIOS driver: MSR, CPUID, SMI, mailbox, PCI, MCHBAR and HPET calls.
    /// </summary>
    public interface IMsrDriverWrapper : IDriverWrapper
    {
    }

    /// <summary>
    /// The ACPI driver: BIOS tuning tables, real-time controls and monitors.
    /// </summary>
    public interface IAcpiDriverWrapper : IDriverWrapper
    {
    }
}
