namespace BravaRex.XtuApplication
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using Common;
    using HardwareAccess;
    using HardwareAccessInterfaces;

    /// <summary>
    /// Control Filter for tuning control
    /// </summary>
    public class ControlFilter : IControlFilter
    {
        /// <summary>
        /// Platform Information field.
        /// </summary>
        private readonly IPlatformInformation platformInfo;

        /// <summary>
        /// Instance of IMsrAccess.
        /// </summary>
        private readonly IMsrAccess msraccess;

        /// <summary>
        /// Constructs an instance of ControlFilter
        /// </summary>
        /// <param name="platformInformation">the PlatformInformation reference</param>
        /// <param name="msrAccess">the MsrAccess reference</param>
        public ControlFilter(IPlatformInformation platformInformation, IMsrAccess msrAccess)
        {
            Contract.Assert(platformInformation != null, "platformInformation must not be null");

            this.platformInfo = platformInformation;
            this.msraccess = msrAccess;
        }

        /// <summary>
        /// Control filter method filters the supported values for ratio controls and control 76(GFX TURBO ON) and cotrol 29(GFX TURBO FREQUENCY) .
        /// </summary>
        /// <param name="controlList">The tuning control list</param>
        /// <returns>Returns the controlList modified with trimmed supported values</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Might need a refactor later. As of now, can't think of a way to do that.")]
        public IList<TuningControlData> FilterControlList(IList<TuningControlData> controlList)
        {
            Console.WriteLine("inside control filter");
            // Copying protects the caller's list from removals. The TuningControlData objects are
            // shared, though, so the SupportedValues, AtBoot and Active changes below are visible
            // to the caller.
            var completeControlList = controlList.ToList();

            // ratio controls should only allow 4 OC bin increment over default/base Turbo
            if (this.platformInfo.NumAllowedOCTurboBins > -1)
            {
                foreach (var ratioControl in completeControlList.Where(v => (ControlIdHelper.IsTurboRatioControl(v.ControlId) || (v.ControlId == 63))))
                {
                    // skylake and beyond should not have this criteria for ratios
                    if ((int)this.platformInfo.ProcessorFamily < 6)
                    {
                        List<decimal> ocTurboRatios = ratioControl.SupportedValues.ToList();
                        // Example: a Default of 40 with 4 allowed bins removes every value above
                        // 44. A bin count of -1 skips this step entirely.
                        ocTurboRatios.RemoveAll(v => v > (ratioControl.Default + this.platformInfo.NumAllowedOCTurboBins));
                        ratioControl.SupportedValues = ocTurboRatios;
                    }
                }
            }

            // Remove anything that goes beyond the processor's max turbo ratio, though
            // This MUST be the final trimming operation for turbo ratios!
            var lockTurboMaxRatio = GetMaximumTurboRatio(this.platformInfo.ProcessorFamily);
            foreach (var ratioControl in completeControlList.Where(v => (ControlIdHelper.IsTurboRatioControl(v.ControlId) || (v.ControlId == 63))))
            {
                var subset = ratioControl.SupportedValues.ToList();
                // Unlisted families get -1 from GetMaximumTurboRatio, and the > 0 test leaves
                // their lists untouched. For SandyBridge (59), values 60 and up are removed.
                subset.RemoveAll(v => lockTurboMaxRatio > 0 && v > lockTurboMaxRatio);
                ratioControl.SupportedValues = subset;
            }

            // Graphics FE should never allow a ratio greater than the processors boot value, if available
            var gfxP0OnControl = completeControlList.FirstOrDefault(v => (v.ControlId == 76));
            var gfxTurboMaxControl = completeControlList.FirstOrDefault(v => (v.ControlId == 29));
            if (gfxP0OnControl != null)
            {
                var subset = gfxP0OnControl.SupportedValues.ToList();
                if (gfxTurboMaxControl != null)
                {
                    // Max() throws InvalidOperationException if control 29 has no supported
                    // values.
                    var maxRatio = gfxTurboMaxControl.SupportedValues.Max();
                    subset.RemoveAll(v => v > maxRatio);
                }

                gfxP0OnControl.SupportedValues = subset;
            }

            // Integrated Graphics Vmin Voltage Override (IGVO) support for Broadwell and later
            var igVmin = completeControlList.FirstOrDefault(v => (v.ControlId == 0));

            // Revert to booted Vmin if IGVO is locked
            if ((igVmin != null) && (gfxTurboMaxControl != null))
            {
                // Only when control 0 cannot be set and its Active exceeds control 29's Active are
                // its AtBoot and Active copied from control 29.
                if (!igVmin.Settable && (igVmin.Active > gfxTurboMaxControl.Active))
                {
                    igVmin.AtBoot = gfxTurboMaxControl.AtBoot;
                    igVmin.Active = gfxTurboMaxControl.Active;
                }
            }

            // Now remove those values that fall below the minimum supported vmin when it can be overridden (IGVO)
            if ((igVmin != null) && igVmin.Settable)
            {
                // Unlike the two loops above, control 63 is not trimmed here.
                foreach (var ratioControl in completeControlList.Where(v => ControlIdHelper.IsTurboRatioControl(v.ControlId)))
                {
                    // Min() throws if control 0 has no supported values. Example: a minimum of 8
                    // removes ratios 1 through 7.
                    decimal minRatio = igVmin.SupportedValues.Min();
                    var subset = ratioControl.SupportedValues.ToList();
                    subset.RemoveAll(v => v < minRatio);
                    ratioControl.SupportedValues = subset;
                }
            }

            // Turbo Setting (control 46) should only show up on Turbo-capable platforms, unless it's an AT-BOOT value differing from TURBO unlocked platform
            var turboSettingsControl = completeControlList.FirstOrDefault(v => (v.ControlId == 46));
            // msrAccess is read here on every call, so it must not be null even though the
            // constructor only checks platformInformation.
            var turboPowerLimit = this.msraccess.ReadMsr(MsrFieldId.PkgPowerLimit);
            // Both conditions must hold. A platform that is not turbo capable but reports a
            // nonzero package power limit keeps its turbo controls.
            if (!this.platformInfo.IsTurboCapable && (turboPowerLimit == 0))
            {
                completeControlList.RemoveAll(v => (v.ControlId == 26));
                completeControlList.RemoveAll(v => ControlIdHelper.IsTurboRatioControl(v.ControlId));
                completeControlList.RemoveAll(v => (v.ControlId == 46));
            }

            // Don't show the turbo settings control if the platform is locked
            if (!this.platformInfo.IsTurboCapable || !this.platformInfo.TurboIsEnabled)
            {
                if ((turboSettingsControl != null) && !turboSettingsControl.Settable)
                {
                    completeControlList.RemoveAll(v => (v.ControlId == 46));
                }
            }

            // Global Frequency Limit Override should only show up when OC bins have been enabled, otherwise not useful
            if (this.platformInfo.NumAllowedOCTurboBins == 0)
            {
                // Only an exact 0 removes control 72, while -1 keeps it.
                completeControlList.RemoveAll(v => (v.ControlId == 72));
            }

            return completeControlList;
        }

        /// <summary>
        /// Gets the maximum turbo ratio
        /// </summary>
        /// <param name="procFamily">The procFamily parameter.</param>
        /// <returns> controlmaxratio</returns>
        private static decimal GetMaximumTurboRatio(ProcessorFamily procFamily)
        {
            const decimal SandyBridgeMaxRatio = 59;
            const decimal SandyBridgeEMaxRatio = 57;
            const decimal IvyBridgeMaxRatio = 63;

            // *---------------------------------------------------------------------------------
            // * 5th Generation Intel(R) Processor Family (Haswell and Broadwell)
            // *---------------------------------------------------------------------------------
            // * Max Turbo = 63x
            // ****************************************************************************************
            // * Power Control Unit (PCU)
            // *-----------------------**----------------------------------------------------------
            // * PECI       - PCU Extension of Control Interface (External Temp Monitoring)
            // * AVSB       - Analog Voltage Regulation Serial Bus
            // *                Used to adjust CPU core voltage and other miscellaneous functions
            // * P_THERM    - Allows for external voltages to be fed in
            // *              when external VID (voltage identification) is used
            // *-----------------------**----------------------------------------------------------
            switch (procFamily)
            {
                // *------------------------------------
                // * 2nd Generation Intel Core Processors
                // *------------------------------------
                // *  Max Turbo = 59x
                // *  Core-to-Bclk Offset  = 0x16 (22x)
                case ProcessorFamily.SandyBridge:
                    return SandyBridgeMaxRatio;

                // *------------------------------------
                // *  2nd Generation Intel Core Processor E-series
                // *------------------------------------
                case ProcessorFamily.SandyBridgeE:
                    return SandyBridgeEMaxRatio;

                // *--------------------------------------
                // * 3rd Generation Intel Core Processors
                // +-------------------------------------
                // *  Max Turbo = 63x
                // *  Core-to-Bclk Offset = 0x1A (26x)
                case ProcessorFamily.IvyBridge:
                    return IvyBridgeMaxRatio;

                // Haswell shares the 63x limit of IvyBridge.
                case ProcessorFamily.Haswell:
                    return IvyBridgeMaxRatio;

                default:
                    // -1 means no cap, so callers must check for a positive value before
                    // comparing.
                    return -1;
            }
        }
    }
}
