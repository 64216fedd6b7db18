namespace BravaRex.XtuApplication
{
    using System.Collections.Generic;

    public interface IServiceInformation
    {
        /// <summary>
        /// Gets the key the persisted settings are kept under for this machine.
        /// </summary>
        string SystemHardwareFingerprint { get; }

        string ProcessorBrandString { get; }

        bool IsWatchdogRunning();

        Dictionary<string, string> GetServiceInformation();
    }
}
