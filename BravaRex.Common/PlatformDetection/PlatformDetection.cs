namespace BravaRex.PlatformDetection
{
    /// <summary>
    /// What the platform offers to the tuning stack.
    /// </summary>
    public interface IPlatformDetect
    {
        bool IsXtuSupported { get; }

        bool IsiGfxPresent { get; }

        bool IsGt4Enable { get; }

        PlatformType TypeOfPlatform { get; }

        PlatformName Platform { get; }

        ProcessorName Processor { get; }
    }

    public enum PlatformType
    {
        Unknown,
        Desktop,
        Mobile
    }

    public enum PlatformName
    {
        Unknown
    }

    public enum ProcessorName
    {
        Unknown
    }
}
