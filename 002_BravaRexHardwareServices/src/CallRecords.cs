namespace BravaRex.HardwareServices
{
    using System;

    /// <summary>
    /// One call through the ACPI hardware service recorder.
    /// </summary>
    public class AcpiMethodCallRecord
    {
        public AcpiMethodCallType MethodCall { get; set; }

        public DateTime TimeStamp { get; set; }

        public uint ImplementationType { get; set; }

        public uint ProfileType { get; set; }

        public uint WriteValue { get; set; }

        public byte[] ReturnValue { get; set; }

        public uint ErrorCode { get; set; }

        public long StatusCode { get; set; }

        public Exception ExceptionThrown { get; set; }
    }

    /// <summary>
    /// One call through the SMI hardware service recorder.
    /// </summary>
    public class SmiMethodCallRecord
    {
        public SmiMethodCallType MethodCall { get; set; }

        public DateTime TimeStamp { get; set; }

        public byte[] DataValue { get; set; }

        public uint ReturnCode { get; set; }

        public Exception ExceptionThrown { get; set; }
    }

    /// <summary>
    /// One SMI driver call of the SMI hardware service.
    /// </summary>
    public class SmiDriverRecord
    {
        public uint ControlCode { get; set; }

        public byte[] InputData { get; set; }

        public byte SmiPortValue { get; set; }

        public long ReturnValue { get; set; }

        public byte[] OutputData { get; set; }

        public int ErrorCode { get; set; }
    }
}
