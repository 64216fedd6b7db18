namespace BravaRex.Common
{
    using System;

    /// <summary>
    /// Builds the I/O control codes of the tuning drivers.
    /// </summary>
    public static class DriverHelpers
    {
        public static uint CTL_CODE(uint deviceType, uint function, uint method, uint access)
        {
            return (deviceType << 16) | (access << 14) | (function << 2) | method;
        }

        /// <summary>
        /// The code of a buffered, any-access function of the tuning driver (device type 0x22).
        /// </summary>
        public static uint CreateCode(uint function)
        {
            return CTL_CODE(FILE_DEVICE.UNKNOWN, function, METHOD.BUFFERED, FILE.ANY_ACCESS);
        }
    }

    public enum IoBufferField : uint
    {
        METHOD_BUFFERED = 0
    }

    public enum AccessType : uint
    {
        FILE_ANY_ACCESS = 0
    }

    public static class FILE_DEVICE
    {
        public const uint UNKNOWN = 0x22;
    }

    public static class METHOD
    {
        public const uint BUFFERED = 0;
    }

    public static class FILE
    {
        public const uint ANY_ACCESS = 0;
    }

    /// <summary>
    /// A driver call failed; StatusCode holds the driver's status when there is one.
    /// </summary>
    public class DriverAccessException : Exception
    {
        public DriverAccessException(string message)
            : base(message)
        {
        }

        public DriverAccessException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public DriverAccessException(string message, long statusCode)
            : base(message)
        {
            this.StatusCode = statusCode;
        }

        public long StatusCode { get; private set; }
    }
}
