/*
 * Holds platform detection flags and the platform type, name and processor, using enum types from
 * PlatformDetection through the PFD alias.
 */
namespace BravaRex.HardwareServices.SystemSimulator
{
    using PFD = PlatformDetection;

    public class RawPlatformDetect
    {
        public bool IsXtuSupported { get; set; }

        public bool IsiGfxPresent { get; set; }

        public bool IsGt4Enable { get; set; }

        public PFD.PlatformType TypeOfPlatform { get; set; }

        public PFD.PlatformName Platform { get; set; }

        public PFD.ProcessorName Processor { get; set; }
    }
}
