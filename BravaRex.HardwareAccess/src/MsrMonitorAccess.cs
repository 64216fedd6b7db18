namespace BravaRex.HardwareAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BravaRex.Common;
    using BravaRex.HardwareAccessInterfaces;
    using BravaRex.HardwareServices;

    /// <summary>
    /// Processor monitors read from MSRs: the CPU frequency (MHz), the reference clock (MHz, the ICC's
    /// BCLK, else 100) and ratios, which the monitoring layer turns into frequencies.
    /// </summary>
    public class MsrMonitorAccess : IHardwareMonitorAccess
    {
        private const decimal DefaultReferenceClock = 100;

        private readonly IMsrAccess msrAccess;
        private readonly IIccHardwareService iccService;
        private readonly Dictionary<uint, Func<decimal>> monitors;

        public MsrMonitorAccess(IMsrAccess msrAccess, IIccHardwareService iccService)
        {
            Contract.Assert(msrAccess != null, "msrAccess must not be null");
            Contract.Assert(iccService != null, "iccService must not be null");

            this.msrAccess = msrAccess;
            this.iccService = iccService;
            this.monitors = new Dictionary<uint, Func<decimal>>
            {
                { 5, () => this.msrAccess.ReadMsr(MsrFieldId.CoreRatio) * this.ReferenceClock() },  // CPU frequency
                { 6, () => this.msrAccess.ReadMsr(MsrFieldId.CoreRatio) },                            // current core ratio
                { 15, this.ReferenceClock },                                                           // reference clock
                { 17, () => this.msrAccess.ReadMsr(MsrFieldId.TurboRatioLimit1) },                    // highest turbo ratio
                { 20, () => this.msrAccess.ReadMsr(MsrFieldId.MaxNonTurboRatio) },                    // base (non-turbo) ratio
                { 21, () => this.msrAccess.ReadMsr(MsrFieldId.MaxEfficiencyRatio) },                  // lowest ratio
                { 27, () => this.msrAccess.ReadMsr(MsrFieldId.RingRatio) }                            // ring (cache) ratio
            };
        }

        public IEnumerable<HardwareMonitorData> AvailableMonitors
        {
            get { return this.monitors.Keys.Select(id => new HardwareMonitorData { MonitorId = id }).ToList(); }
        }

        public bool MonitorsReady { get; private set; }

        public decimal GetMonitorCurrentValue(uint monitorId)
        {
            return this.monitors[monitorId]();
        }

        public void StartMonitors()
        {
            this.MonitorsReady = true;
        }

        public void StopMonitors()
        {
            this.MonitorsReady = false;
        }

        private decimal ReferenceClock()
        {
            foreach (uint clockId in this.iccService.GetClockId(IccClockUsage.Bclk))
            {
                return this.iccService.ReadRuntimeClockSetting(clockId) / 1000000m;
            }

            return DefaultReferenceClock;
        }
    }
}
