// Stand-in for the vendor's platform detection, which asks the chipset driver of a supported Windows
// machine. None can be had here: the platform is reported as unknown and unsupported, with no
// integrated graphics. A simulator file's [PLATFORM] table replaces it (SimulatePlatformDetect).
namespace BravaRex.PlatformDetection
{
    public class PlatformDetect : IPlatformDetect
    {
        public bool IsXtuSupported
        {
            get { return false; }
        }

        public bool IsiGfxPresent
        {
            get { return false; }
        }

        public bool IsGt4Enable
        {
            get { return false; }
        }

        public PlatformType TypeOfPlatform
        {
            get { return PlatformType.Unknown; }
        }

        public PlatformName Platform
        {
            get { return PlatformName.Unknown; }
        }

        public ProcessorName Processor
        {
            get { return ProcessorName.Unknown; }
        }
    }
}
