/*
 * Works out the knock-on effects of proposed processor tuning changes and reports which controls
 * change value or availability because of them. The constructor reads hardware lock and enable
 * bits and per-domain ratio support into static fields, which the resolvers read later.
 * ResolveDependencies snapshots the controls, marks every control enabled, then runs each resolver
 * in list order. Each resolver edits the shared control objects in place, so a later resolver can
 * undo or overwrite what an earlier one did. Finally, every control whose proposed value or
 * enabled flag differs from the snapshot is returned as a DependencyItem.
 */
namespace BravaRex.XtuApplication
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Common;
    using HardwareAccess;
    using BravaRex.HardwareAccessInterfaces;
    using BravaRex.PlatformDetection;

    /// <summary>
    /// Every resolver is static and works only through its arguments and the static fields below.
    /// The constructor must therefore run before ResolveDependencies, so that those fields hold
    /// values read from the hardware.
    /// </summary>
    internal class DependencyResolution : IDependencyResolution
    {
        /// <summary>
        /// Proposed value that TurboRatios compares against to decide whether independent turbo
        /// ratios are switched on.
        /// </summary>
        private static readonly decimal EnabledValue = 1.0M;
        private static readonly decimal DisabledValue = 0.0M;
        /// <summary>
        /// A memory clock ratio from 0.9 to 1.1 inclusive counts as the "100" band. In that band
        /// the multiplier must be at least LowestMultiplierAvailableAt100.
        /// </summary>
        private static readonly decimal MemoryRatio100LowerTolerance = 0.9M;
        private static readonly decimal MemoryRatio100UpperTolerance = 1.1M;
        /// <summary>
        /// A memory clock ratio from 1.23 to 1.4 inclusive counts as the "133" band. In that band
        /// the multiplier must be at most HighestMultiplierAvailableAt133. The two bands do not
        /// overlap, so a ratio is in at most one of them.
        /// </summary>
        private static readonly decimal MemoryRatio133LowerTolerance = 1.23M;
        private static readonly decimal MemoryRatio133UpperTolerance = 1.4M;
        private static readonly decimal LowestMultiplierAvailableAt100 = (decimal)14;
        private static readonly decimal HighestMultiplierAvailableAt133 = (decimal)20;

        /// <summary>
        /// Filled by the constructor, and only on Haswell or later: true for a domain when the
        /// mailbox reports that ratio is not supported there. The dictionary is static, so it
        /// outlives any one instance. A later constructor replaces entries but never clears them.
        /// HaswellVoltageDefaultMode asserts that the domain it looks up is present.
        /// </summary>
        private static Dictionary<MailboxDomain, bool> domainRatioLocked = new Dictionary<MailboxDomain, bool>();

        /// <summary>
        /// Raw register values captured at construction and shared by every instance. The
        /// Sandybridge and Nehalem resolvers test them only for zero or non-zero, and only when the
        /// matching tuning control is absent.
        /// </summary>
        private static ulong coreIaTdpLockValue;
        private static ulong coreGfxTdpLockValue;
        private static ulong nhmTdpEnable;
        private static ulong nhmTdcEnable;

        /// <summary>
        /// Controls reset to default and disabled by TurboEnable whenever turbo ends up off.
        /// </summary>
        private static uint[] turboDependentItems = new uint[] { 
            (uint)TuningControlId.RatioOne, (uint)TuningControlId.RatioTwo, (uint)TuningControlId.RatioThree, (uint)TuningControlId.RatioFour, (uint)TuningControlId.RatioFive, (uint)TuningControlId.RatioSix, (uint)TuningControlId.RatioSeven, (uint)TuningControlId.RatioEight, (uint)TuningControlId.GraphicsTurboRatio, (uint)TuningControlId.GraphicsTurboRatioOverride, (uint)TuningControlId.CurrentLimit, (uint)TuningControlId.PackageTdpLimit, (uint)TuningControlId.NhmTurboPowerCurrentLimitEnable, (uint)TuningControlId.TurboVoltageLimit, (uint)TuningControlId.RuntimeEOcControlEnable, (uint)TuningControlId.TurboRatioOverrideEnable, (uint)TuningControlId.MailboxRatioOverrideEnable, (uint)TuningControlId.MailboxRatioOverrideOffset
        };

        /// <summary>
        /// Order matters: a ratio's position here is its index in the arrays built by
        /// PopulateRatioArray and written back by ProposeRatioArray. Index 0 is RatioOne.
        /// </summary>
        private static uint[] turboCoreRatios = new uint[] { (uint)TuningControlId.RatioOne, (uint)TuningControlId.RatioTwo, (uint)TuningControlId.RatioThree, (uint)TuningControlId.RatioFour, (uint)TuningControlId.RatioFive, (uint)TuningControlId.RatioSix, (uint)TuningControlId.RatioSeven, (uint)TuningControlId.RatioEight, (uint)TuningControlId.GraphicsTurboRatio, (uint)TuningControlId.GraphicsTurboRatioOverride };
        /// <summary>
        /// The three arrays below are grouped by role: overrides, targets and modes.
        /// SameAdressVRDependency copies a proposal only between members of the same array.
        /// </summary>
        private static uint[] voltageOverride = { (uint)TuningControlId.TurboVoltageOverride, (uint)TuningControlId.DdrVoltageOverride, (uint)TuningControlId.SaPllVoltageOverride, (uint)TuningControlId.VccInVoltageOverride };
        private static uint[] votageTargets = { (uint)TuningControlId.DieVoltageTarget, (uint)TuningControlId.DdrVoltageTarget, (uint)TuningControlId.SaPllVoltageTarget, (uint)TuningControlId.VccInAuxVoltageTarget };
        private static uint[] voltageModes = { (uint)TuningControlId.DieVoltageMode, (uint)TuningControlId.DdrVoltageMode, (uint)TuningControlId.SaPllVoltageMode, (uint)TuningControlId.VccInAuxVoltageMode };
        /// <summary>
        /// IccMaxDependency reads these in the same order as the IccMax mailbox fields it pairs
        /// them with.
        /// </summary>
        private static uint[] iccMaxValue = { (uint)TuningControlId.IaIccMax, (uint)TuningControlId.GfxIccMax, (uint)TuningControlId.RingIccMax, (uint)TuningControlId.VSaIccMax, (uint)TuningControlId.VccEOPIccMax };

        private IPlatformInformation platformInformation;
        private IOcMailboxAccess mailboxAccess;

        /// <summary>
        /// Resolvers run in this order, each seeing the edits of the ones before it. For example,
        /// TurboEnable runs after TurboRatios, so when turbo is off the ratios TurboRatios chose
        /// are reset to defaults. Likewise, ConfigurableTdpEnable runs after
        /// PackagePowerLimitValues and can reset the limits that resolver adjusted. Reordering the
        /// list changes the results.
        /// </summary>
        private List<Action<IEnumerable<ProposableTuningControl>, IEnumerable<TuningProposal>, IPlatformInformation, IOcMailboxAccess>> dependencyResolvers = new List<Action<IEnumerable<ProposableTuningControl>, IEnumerable<TuningProposal>, IPlatformInformation, IOcMailboxAccess>>
        {
            TurboRatios,
            RefClockRatioEnable,
            RefClockRatioDisable,
            MemoryMultiplierLimits,
            SameAdressVRDependency,
            HaswellVoltageDefaultMode,
            PackagePowerLimitValues,
            HaswellGraphicsRatioLimit,
            IccMaxDependency,
			AvxControls,
            ProcessorMaxRatiotuning,
            TurboEnable,
            TurboVoltageOverride,
            SandybridgeIACoreLock,
            SandybridgeIACoreEnable,
            SandybridgeGfxCoreLock,
            SandybridgeGfxCoreEnable,
            SandybridgePackageShortEnable,
            NehalemTdcEnable,
            NehalemTdpEnable,
            SandybridgeERuntimeTurboEnable,
            ConfigurableTdpEnable,
            HaswellSvidControlDisable
        };

        public DependencyResolution(IPlatformInformation platformInformation, IMsrAccess msrAccess, IPlatformDetect platformDetection, IOcMailboxAccess mailboxAccess)
        {
            Contract.Assert(platformInformation != null, "platformInformation must not be null");

            Contract.Assert(msrAccess != null, "msrAccess must not be null");

            Contract.Assert(platformDetection != null, "platformDetection must not be null");

            Contract.Assert(mailboxAccess != null, "mailboxAccess must not be null");

            this.platformInformation = platformInformation;

            this.mailboxAccess = mailboxAccess;

            // Each construction overwrites the static register snapshots, so every instance sees
            // the values read by the most recent constructor.
            coreIaTdpLockValue = msrAccess.ReadMsr(MsrFieldId.CoreIaTdpLock);

            // Non-zero fallback used when no integrated graphics is present. With it,
            // SandybridgeGfxCoreLock treats graphics power limits as locked whenever the lock
            // control is absent.
            coreGfxTdpLockValue = 2;

            nhmTdcEnable = msrAccess.ReadMsr(MsrFieldId.TurboPowerCurrentLimitEnable);
            nhmTdpEnable = msrAccess.ReadMsr(MsrFieldId.PkgPowerSkuUnit);
            if (platformDetection.IsiGfxPresent)
            {
                coreGfxTdpLockValue = msrAccess.ReadMsr(MsrFieldId.CoreGfxTdpLock);
            }


            // Only Haswell and later fill domainRatioLocked, which matches
            // HaswellVoltageDefaultMode running only for those families.
            if (platformInformation.ProcessorFamily >= ProcessorFamily.Haswell)
            {
                // The result is cast back to the enum array type so that every defined
                // MailboxDomain gets an entry.
                MailboxDomain[] domainArray = Enum.GetValues(typeof(MailboxDomain)) as MailboxDomain[];

                foreach (MailboxDomain domain in domainArray)
                {
                    // The entry is true when the mailbox reports that ratio is not supported for
                    // the domain.
                    domainRatioLocked[domain] = !mailboxAccess.RatioSupported(domain);
                }
            }
        }

        /// <summary>
        /// Returns only the controls that the resolvers changed. A control that was disabled before
        /// and is disabled again by a resolver is not reported. A control that was disabled before
        /// and that no resolver disables comes back enabled and is reported.
        /// </summary>
        public IEnumerable<DependencyItem> ResolveDependencies(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal)
        {
            List<DependencyItem> dependencies = new List<DependencyItem>();

            // The snapshot uses new objects because the resolvers mutate the objects inside
            // tuningState. Without the copy, the comparison below would always find no change.
            List<ProposableTuningControl> copyOfState = tuningState
                .Select(v => CopyComparableTuningControls(v))
                .ToList();

            // Every control starts enabled, so any control left disabled afterwards was disabled
            // by a resolver during this call.
            SetAllEnabled(tuningState);

            dependencyResolvers.ForEach(resolver =>
            {
                resolver(tuningState, tuningProposal, platformInformation, mailboxAccess);
            });

            foreach (ProposableTuningControl originalControl in copyOfState)
            {
                // Each snapshot entry is matched to the live control by ControlId. Controls absent
                // from the live state are skipped.
                ProposableTuningControl temp = tuningState.FirstOrDefault(v => v.ControlId == originalControl.ControlId);

                if (temp != null)
                {
                    // Only Proposed and Enabled count as a change. The other copied fields are not
                    // compared.
                    if (temp.Proposed != originalControl.Proposed || temp.Enabled != originalControl.Enabled)
                    {
                        dependencies.Add(new DependencyItem { ControlId = temp.ControlId, Value = temp.Proposed, Enabled = temp.Enabled });
                    }
                }
            }

            return dependencies;
        }

        /// <summary>
        /// Copies only the fields needed for the before-and-after comparison. Supported values and
        /// boot or active values are not carried over.
        /// </summary>
        internal static ProposableTuningControl CopyComparableTuningControls(ProposableTuningControl control)
        {
            return new ProposableTuningControl
            {
                ControlId = control.ControlId,
                Default = control.Default,
                Proposed = control.Proposed,
                Enabled = control.Enabled,
                Settable = control.Settable
            };
        }

        /// <summary>
        /// Mutates the controls in place. This is the baseline that ResolveDependencies relies on.
        /// </summary>
        internal static void SetAllEnabled(IEnumerable<ProposableTuningControl> tuningState)
        {
            foreach (ProposableTuningControl control in tuningState)
            {
                control.Enabled = true;
            }
        }

        /// <summary>
        /// Disables a control and forces a given proposed value. An id not present in the state is
        /// silently ignored.
        /// </summary>
        internal static void SetDisabled(IEnumerable<ProposableTuningControl> tuningState, uint controlId, decimal newValue)
        {
            ProposableTuningControl temp = tuningState.FirstOrDefault(v => v.ControlId == controlId);

            if (temp != null)
            {
                temp.Proposed = newValue;
                temp.Enabled = false;
            }
        }

        /// <summary>
        /// Applies the single-id overload to each id. Ids with no matching control are skipped.
        /// </summary>
        internal static void SetDisabledDefault(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<uint> controlIds)
        {
            foreach (uint controlId in controlIds)
            {
                SetDisabledDefault(tuningState, controlId);
            }
        }

        /// <summary>
        /// Puts the control back to its default and disables it. A missing id is ignored.
        /// </summary>
        internal static void SetDisabledDefault(IEnumerable<ProposableTuningControl> tuningState, uint controlId)
        {
            ProposableTuningControl temp = tuningState.FirstOrDefault(v => v.ControlId == controlId);

            if (temp != null)
            {
                temp.Proposed = temp.Default;
                temp.Enabled = false;
            }
        }

        /// <summary>
        /// Collects proposed values in turboCoreRatios order and stops at the first id with no
        /// control. For example, if RatioOne to RatioFour exist but RatioFive does not, the result
        /// has four entries, even when GraphicsTurboRatio exists. A non-empty result therefore
        /// always means RatioOne exists.
        /// </summary>
        internal static decimal[] PopulateRatioArray(IEnumerable<ProposableTuningControl> tuningState)
        {
            decimal[] turboValues = new decimal[turboCoreRatios.Length];
            ProposableTuningControl temp = null;
            int ratioCount;

            for (ratioCount = 0; ratioCount < turboCoreRatios.Length; ratioCount++)
            {
                temp = tuningState.FirstOrDefault(v => v.ControlId == turboCoreRatios[ratioCount]);

                if (temp == null)
                {
                    break;
                }

                turboValues[ratioCount] = temp.Proposed;
            }

            // Trims the working buffer down to the number of ratios actually found.
            decimal[] result = new decimal[ratioCount];

            Array.Copy(turboValues, result, ratioCount);

            return result;
        }

        /// <summary>
        /// Writes each array entry back to the ratio control at the same index. A value absent from
        /// SupportedValues is replaced by the largest supported value. For example, 45 with
        /// supported values up to 42 becomes 42. When there are no supported values, the control is
        /// left unchanged.
        /// </summary>
        internal static void ProposeRatioArray(IEnumerable<ProposableTuningControl> tuningState, decimal[] ratioArray)
        {
            ProposableTuningControl temp = null;
            List<decimal> tempSupportedValues;

            for (int i = 0; i < ratioArray.Length; i++)
            {
                temp = tuningState.FirstOrDefault(v => v.ControlId == turboCoreRatios[i]);

                if (temp != null)
                {
                    tempSupportedValues = temp.SupportedValues.ToList();
                    if (tempSupportedValues.Contains(ratioArray[i]))
                    {
                        temp.Proposed = ratioArray[i];
                    }
                    else if (tempSupportedValues.Count > 0)
                    {
                        temp.Proposed = tempSupportedValues.Max();
                    }
                }
            }
        }

        /// <summary>
        /// Uses only the array's length to pick which ratio controls to visit. Each visited control
        /// gets RebootRequired set when its proposed value is above its boot value, and cleared
        /// otherwise.
        /// </summary>
        internal static void ProposeRatioArrayRebootProperty(IEnumerable<ProposableTuningControl> tuningState, decimal[] ratioArray)
        {
            ProposableTuningControl temp = null;

            for (int i = 0; i < ratioArray.Length; i++)
            {
                temp = tuningState.FirstOrDefault(v => v.ControlId == turboCoreRatios[i]);

                if (temp != null)
                {
                    if (temp.Proposed > temp.AtBoot)
                    {
                        temp.RebootRequired = true;
                    }
                    else
                    {
                        temp.RebootRequired = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a lowest processed ratio and modifies the ratios above to be less than or equal to the control's value
        /// If another control is higher than the control's value, it will be made equal to the control.
        /// </summary>
        /// <param name="ratioArray">list of turbo ratios to be enforced. Assumed to be lowest to highest</param>
        /// <param name="lowestProposed">The location in the list of the control that has been proposed</param>
        internal static bool EnforceRatioArray(decimal[] ratioArray, uint lowestProposed)
        {
            // With fewer than two ratios there is no ordering to enforce.
            if (ratioArray.Length < 2)
            {
                return false;
            }

            bool modified = false;

            // Since the higher ratio controls should be greater than the first, start the enforement at the controlIndex
            // and move down
            for (uint i = lowestProposed; i > 0; i--)
            {
                if (ratioArray[i - 1] < ratioArray[i])
                {
                    ratioArray[i - 1] = ratioArray[i];

                    modified = true;
                }
            }

            // Lowers each higher-index ratio to at most the one before it, from the pivot to the
            // end. Example with pivot 1: [40,38,42,36] becomes [40,38,38,36]. After both loops the
            // array never increases with index. lowestProposed must be less than the array length.
            for (uint i = lowestProposed; i < ratioArray.Length - 1; i++)
            {
                if (ratioArray[i + 1] > ratioArray[i])
                {
                    ratioArray[i + 1] = ratioArray[i];

                    modified = true;
                }
            }

            return modified;
        }

        #region Different Architectures

        /// <summary>
        /// A proposed SVID control value of 0 sends the Psys voltage offset back to its default and
        /// disables it.
        /// </summary>
        internal static void HaswellSvidControlDisable(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            ProposableTuningControl temp = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.HaswellSvidControlValue);
            if (temp != null &&
                temp.Proposed == 0.0M)
            {
                SetDisabledDefault(tuningState, (uint)TuningControlId.HaswellVoltageOffsetPsys);
            }
        }

        /// <summary>
        /// Haswell and later only. In the first table, the Target field holds the per-domain
        /// voltage mode id and the Mode field holds the matching voltage override id. In the second
        /// table, Mode holds the voltage target id. The variable names below follow those field
        /// names rather than the ids.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "voltage offsets and modes should have been checked differently than this")]
        internal static void HaswellVoltageDefaultMode(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            if (platformInformation.ProcessorFamily >= ProcessorFamily.Haswell)
            {
                var domainToTuningControls = new[] {
                      new { Domain = MailboxDomain.Cpu, Target = (uint)TuningControlId.DieVoltageMode, Mode = (uint)TuningControlId.TurboVoltageOverride },
                      new { Domain = MailboxDomain.Uncore, Target = (uint)TuningControlId.DdrVoltageMode, Mode = (uint)TuningControlId.DdrVoltageOverride },
                      new { Domain = MailboxDomain.Gpu, Target = (uint)TuningControlId.SaPllVoltageMode, Mode = (uint)TuningControlId.SaPllVoltageOverride },
                      new { Domain = MailboxDomain.Io, Target = (uint)TuningControlId.VccInAuxVoltageMode, Mode = (uint)TuningControlId.VccInVoltageOverride }
                    };

                var domainToVoltageOffsetModes = new[] {
                    new { Domain = MailboxDomain.Cpu, Target = (uint)TuningControlId.DieVoltageMode, Mode = (uint)TuningControlId.DieVoltageTarget },
                    new { Domain = MailboxDomain.Uncore, Target = (uint)TuningControlId.DdrVoltageMode, Mode = (uint)TuningControlId.DdrVoltageTarget },
                    new { Domain = MailboxDomain.Gpu, Target = (uint)TuningControlId.SaPllVoltageMode, Mode = (uint)TuningControlId.SaPllVoltageTarget },
                    new { Domain = MailboxDomain.Io, Target = (uint)TuningControlId.VccInAuxVoltageMode, Mode = (uint)TuningControlId.VccInAuxVoltageTarget }
                };

                // For each domain, the control found by Target (a voltage mode id) decides what
                // happens to the control found by Mode (a voltage override id).
                foreach (var item in domainToTuningControls)
                {
                    ProposableTuningControl voltageOverrideControl = tuningState.FirstOrDefault(v => v.ControlId == item.Target);
                    ProposableTuningControl voltageModeControl = tuningState.FirstOrDefault(v => v.ControlId == item.Mode);

                    // Without overclocking, and with no reboot pending on the Mode-field control,
                    // both controls go back to default and are disabled.
                    if (voltageModeControl != null && !voltageModeControl.RebootRequired && !platformInformation.OverclockingIsEnabled)
                    {
                        SetDisabledDefault(tuningState, item.Mode);
                        SetDisabledDefault(tuningState, item.Target);
                    }
                    else if (voltageOverrideControl != null && voltageModeControl != null)
                    {
                        // A value of 0 on the Target-field control disables the Mode-field control
                        // with value 0.
                        if (voltageOverrideControl.Proposed == 0.0M)
                        {
                            voltageModeControl.Enabled = false;
                            voltageModeControl.Proposed = 0.0M;

                            SetDisabled(tuningState, item.Mode, voltageModeControl.Proposed);
                        }
                        else if (voltageOverrideControl.Proposed == 1.0M && !platformInformation.TurboIsEnabled)
                        {
                            voltageModeControl.Enabled = true;

                            SetDisabled(tuningState, item.Mode, 1.0M);
                        }
                        else
                        {
                            Contract.Assert(domainRatioLocked.ContainsKey(item.Domain), "Domain ratio locked collection must contain a value for the provided domain");

                            // Any other case disables the Mode-field control at 1 only when the
                            // constructor found that ratio is not supported for this domain.
                            if (domainRatioLocked[item.Domain])
                            {
                                SetDisabled(tuningState, item.Mode, 1.0M);
                            }
                        }
                    }
                }

                // Without overclocking, and with no reboot pending on the voltage target control,
                // the matching voltage mode control is reset to default.
                foreach (var item in domainToVoltageOffsetModes)
                {
                    ProposableTuningControl voltageOffsetOverrideControl = tuningState.FirstOrDefault(v => v.ControlId == item.Target);
                    ProposableTuningControl voltageOffsetModeControl = tuningState.FirstOrDefault(v => v.ControlId == item.Mode);
                    if (voltageOffsetModeControl != null && !voltageOffsetModeControl.RebootRequired && !platformInformation.OverclockingIsEnabled)
                    {
                        SetDisabledDefault(tuningState, item.Target);
                    }
                }
            }
        }

        /// <summary>
        /// Both graphics ratio controls are reset only when overclocking is off. The adaptive
        /// enable is also left alone while it has a reboot pending.
        /// </summary>
        internal static void HaswellGraphicsRatioLimit(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            ProposableTuningControl graphicsAdaptiveTurboRatioEnable = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.GraphicsAdaptiveTurboRatioEnable);
            ProposableTuningControl graphicsTurboRatioLimit = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.GraphicsTurboRatioLimit0);

            if (graphicsAdaptiveTurboRatioEnable != null && !graphicsAdaptiveTurboRatioEnable.RebootRequired && !platformInformation.OverclockingIsEnabled)
            {
                SetDisabledDefault(tuningState, graphicsAdaptiveTurboRatioEnable.ControlId);
            }

            if (graphicsTurboRatioLimit != null && !platformInformation.OverclockingIsEnabled)
            {
                SetDisabledDefault(tuningState, graphicsTurboRatioLimit.ControlId);
            }
        }

        /// <summary>
        /// A proposed configurable TDP override of 1 resets both package power limits. This runs
        /// after PackagePowerLimitValues, so it replaces whatever that resolver proposed for them.
        /// </summary>
        internal static void ConfigurableTdpEnable(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            ProposableTuningControl configurableTdpOverrideMailbox = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.MailboxConfigTdpOverride);

            if (configurableTdpOverrideMailbox != null && configurableTdpOverrideMailbox.Proposed == 1.0M)
            {
                SetDisabledDefault(tuningState, (uint)TuningControlId.ShortDurationPowerLimit);
                SetDisabledDefault(tuningState, (uint)TuningControlId.ExtendedDurationPowerLimit);
            }
        }

        /// <summary>
        /// Any non-default turbo voltage override resets and disables the turbo voltage limit. This
        /// runs after RefClockRatioDisable, which may have re-enabled that limit.
        /// </summary>
        internal static void TurboVoltageOverride(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            ProposableTuningControl loadLineOverride = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.TurboVoltageOverride);

            if (loadLineOverride != null && loadLineOverride.Proposed != loadLineOverride.Default)
            {
                SetDisabledDefault(tuningState, (uint)TuningControlId.TurboVoltageLimit);
            }
        }

        /// <summary>
        /// Applies only when the reference clock differs from its default. RefClockRatioDisable
        /// handles the opposite case, so at most one of the two acts in a given call.
        /// </summary>
        internal static void RefClockRatioEnable(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            uint[] dependentItems = 
            {
                (uint)TuningControlId.TurboVoltageLimit,
                (uint)TuningControlId.DieVoltageTarget
            };

            ProposableTuningControl refclock = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.RefClockCkOverride);

            if (refclock != null && refclock.Proposed != refclock.Default)
            {
                // Disable items that must be default
                SetDisabledDefault(tuningState, dependentItems);

                // Changing refclock will make the TSC frequency ratio to be readonly. If TSC frequency ratio value is 
                // currently at an invalid value, need to set to a valid value or else changing refclock will fail
                ProposableTuningControl tscFrequencyRatio = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.TscFrequencyRatio);
                // Moves a TSC ratio below 1 to the first supported value of at least 1. If there
                // is none, FirstOrDefault gives 0.
                if (tscFrequencyRatio != null && tscFrequencyRatio.Proposed < 1.0M && tscFrequencyRatio.SupportedValues != null)
                {
                    tscFrequencyRatio.Enabled = true;
                    tscFrequencyRatio.Proposed = tscFrequencyRatio.SupportedValues.FirstOrDefault(v => v >= 1.0M);
                }

                // Keep the CPU core voltage override available when changing ref clock ratio
                ProposableTuningControl turboVoltageOverride = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.TurboVoltageOverride);
                // Re-enabled in case an earlier resolver in the list disabled it.
                if (turboVoltageOverride != null)
                {
                    turboVoltageOverride.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Applies only when the reference clock is at its default. The TSC ratio is reset, and the
        /// two dependent items are made enabled again.
        /// </summary>
        internal static void RefClockRatioDisable(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            uint[] dependentItems = 
            {
                (uint)TuningControlId.TurboVoltageLimit,
                (uint)TuningControlId.DieVoltageTarget
            };
            ProposableTuningControl refclock = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.RefClockCkOverride);

            if (refclock != null && refclock.Proposed == refclock.Default)
            {
                SetDisabledDefault(tuningState, (uint)TuningControlId.TscFrequencyRatio);

                foreach (uint control in dependentItems)
                {
                    ProposableTuningControl temp = tuningState.FirstOrDefault(v => v.ControlId == control);

                    if (temp != null)
                    {
                        temp.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Adjusts the multiplier to suit the clock ratio's band. Example: clock ratio 1.0 with
        /// multiplier 12 and supported values {10,12,14,16} gives 14, the smallest supported value
        /// of at least 14. Clock ratio 1.33 with multiplier 24 gives the largest supported value of
        /// at most 20. If nothing qualifies, the multiplier is left unchanged.
        /// </summary>
        internal static void ProposeValidMemoryMultiplier(ProposableTuningControl memoryClockRatioControl, ProposableTuningControl memoryMultiplierControl)
        {
            IEnumerable<decimal> memoryRatiotoTry = null;

            bool frequency100 = memoryClockRatioControl.Proposed >= MemoryRatio100LowerTolerance &&
                memoryClockRatioControl.Proposed <= MemoryRatio100UpperTolerance;

            bool frequency133 = memoryClockRatioControl.Proposed >= MemoryRatio133LowerTolerance &&
                memoryClockRatioControl.Proposed <= MemoryRatio133UpperTolerance;

            // Multiplier at invalid values depending on clock
            if (frequency100 && memoryMultiplierControl.Proposed < LowestMultiplierAvailableAt100)
            {
                memoryRatiotoTry = memoryMultiplierControl.SupportedValues.Where(v => v >= LowestMultiplierAvailableAt100);

                if (memoryRatiotoTry.Any())
                {
                    memoryMultiplierControl.Proposed = memoryRatiotoTry.Min();
                }
            }

            if (frequency133 && memoryMultiplierControl.Proposed > HighestMultiplierAvailableAt133)
            {
                memoryRatiotoTry = memoryMultiplierControl.SupportedValues.Where(v => v <= HighestMultiplierAvailableAt133);

                if (memoryRatiotoTry.Any())
                {
                    memoryMultiplierControl.Proposed = memoryRatiotoTry.Max();
                }
            }
        }

        /// <summary>
        /// Keeps the multiplier and instead moves the clock ratio to the other band. A multiplier
        /// too low for the 100 band picks the first supported ratio in the 133 band, and a
        /// multiplier too high for the 133 band picks the first in the 100 band. Which value is
        /// "first" depends on the order of SupportedValues. With no candidate, the ratio stays
        /// unchanged.
        /// </summary>
        internal static void ProposeValidMemoryClockRatio(ProposableTuningControl memoryClockRatioControl, ProposableTuningControl memoryMultiplierControl)
        {
            IEnumerable<decimal> memoryRatiotoTry = Enumerable.Empty<decimal>();

            bool frequency100 = memoryClockRatioControl.Proposed >= MemoryRatio100LowerTolerance &&
                memoryClockRatioControl.Proposed <= MemoryRatio100UpperTolerance;

            bool frequency133 = memoryClockRatioControl.Proposed >= MemoryRatio133LowerTolerance &&
                memoryClockRatioControl.Proposed <= MemoryRatio133UpperTolerance;

            // Multiplier at invalid values depending on clock
            if (frequency100 && memoryMultiplierControl.Proposed < LowestMultiplierAvailableAt100)
            {
                memoryRatiotoTry = memoryClockRatioControl.SupportedValues.Where(v => v >= MemoryRatio133LowerTolerance && v <= MemoryRatio133UpperTolerance);
            }

            if (frequency133 && memoryMultiplierControl.Proposed > HighestMultiplierAvailableAt133)
            {
                memoryRatiotoTry = memoryClockRatioControl.SupportedValues.Where(v => v >= MemoryRatio100LowerTolerance && v <= MemoryRatio100UpperTolerance);
            }

            if (memoryRatiotoTry.Any())
            {
                memoryClockRatioControl.Proposed = memoryRatiotoTry.First();
            }
        }

        /// <summary>
        /// Acts only when both memory controls exist and are settable. If both are proposed at
        /// once, the multiplier is fixed first. The clock ratio check then sees the corrected
        /// multiplier, so it usually has nothing left to move.
        /// </summary>
        internal static void MemoryMultiplierLimits(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            ProposableTuningControl memClockRationControl = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.MemoryClockRatio);
            ProposableTuningControl memMultiplierControl = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.MemoryMultiplier);

            if (memMultiplierControl == null || memClockRationControl == null)
            {
                return;
            }

            if (!memMultiplierControl.Settable || !memClockRationControl.Settable)
            {
                return;
            }

            // Propose valid memory multiplier at ratio with the processor ratio has changed
            if (tuningProposal.Any(v => v.ControlId == (uint)TuningControlId.MemoryClockRatio))
            {
                ProposeValidMemoryMultiplier(memClockRationControl, memMultiplierControl);
            }

            // Propose valid memory ratio at multiplier change
            if (tuningProposal.Any(v => v.ControlId == (uint)TuningControlId.MemoryMultiplier))
            {
                ProposeValidMemoryClockRatio(memClockRationControl, memMultiplierControl);
            }
        }

        #endregion

        #region Different Sandy Itterations
        /// <summary>
        /// Uses the register value read at construction. Zero resets the package TDP limit.
        /// </summary>
        internal static void NehalemTdpEnable(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            uint[] pkgSkuControls = { (uint)TuningControlId.PackageTdpLimit };

            if (nhmTdpEnable == 0)
            {
                SetDisabledDefault(tuningState, pkgSkuControls);
            }
        }

        /// <summary>
        /// The proposed value of the enable control takes precedence. The register snapshot is
        /// consulted only when that control is absent.
        /// </summary>
        internal static void NehalemTdcEnable(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            uint[] turboPowerCurrentLimitControls = { (uint)TuningControlId.CurrentLimit };

            ProposableTuningControl turboPowerCurrentLimitEnable = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.NhmTurboPowerCurrentLimitEnable);
            bool shouldSetDefault = false;

            if (turboPowerCurrentLimitEnable != null)
            {
                shouldSetDefault = turboPowerCurrentLimitEnable.Proposed == 0.0M;
            }
            else if (nhmTdcEnable == 0)
            {
                shouldSetDefault = true;
            }

            if (shouldSetDefault)
            {
                SetDisabledDefault(tuningState, turboPowerCurrentLimitControls);
            }
        }

        /// <summary>
        /// Decides whether graphics power limits are locked. When the lock control exists, its
        /// Active value of 1 means locked. When it is absent, a non-zero register value means
        /// locked, and the limits are reset immediately.
        /// </summary>
        internal static void SandybridgeGfxCoreLock(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            uint[] gfxPowerLimitControls = { 
                (uint)TuningControlId.GfxTdpLimitEnable,
                (uint)TuningControlId.GfxTdpLimit
            };

            ProposableTuningControl gfxClockFrequencyLimitLock = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.GfxTdpLimitLock);
            bool gfxLockControlExists = false;

            if (gfxClockFrequencyLimitLock != null)
            {
                gfxLockControlExists = gfxClockFrequencyLimitLock.Active == 1.0M;
            }
            else if (coreGfxTdpLockValue > 0)
            {
                gfxLockControlExists = true;

                SetDisabledDefault(tuningState, gfxPowerLimitControls);
            }

            // When locked and the lock control exists, any limit control proposed away from its
            // active value makes the lock settable with a proposed value of 0, and the method
            // returns at the first such control. When locked with no pending change, Settable is
            // left as it was.
            if (gfxLockControlExists && gfxClockFrequencyLimitLock != null)
            {
                foreach (uint control in gfxPowerLimitControls)
                {
                    ProposableTuningControl gfxPowerLimitControl = tuningState.FirstOrDefault(v => v.ControlId == control);

                    if (gfxPowerLimitControl != null && gfxPowerLimitControl.Proposed != gfxPowerLimitControl.Active)
                    {
                        gfxClockFrequencyLimitLock.Proposed = 0.0M;
                        gfxClockFrequencyLimitLock.Settable = true;

                        return;
                    }
                }
            }
            else if (gfxClockFrequencyLimitLock != null)
            {
                gfxClockFrequencyLimitLock.Settable = false;
            }
        }

        /// <summary>
        /// A proposed enable of 0 resets the graphics TDP limit value.
        /// </summary>
        internal static void SandybridgeGfxCoreEnable(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            uint[] gfxFrequencyControls = { (uint)TuningControlId.GfxTdpLimit };

            ProposableTuningControl gfxClockFrequencyLimitEnable = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.GfxTdpLimitEnable);

            if (gfxClockFrequencyLimitEnable != null && gfxClockFrequencyLimitEnable.Proposed == 0.0M)
            {
                SetDisabledDefault(tuningState, gfxFrequencyControls);
            }
        }

        /// <summary>
        /// Same logic as SandybridgeGfxCoreLock, applied to the IA core lock and the IA core power
        /// limits.
        /// </summary>
        internal static void SandybridgeIACoreLock(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            uint[] iaCorePowerLimitControls = { 
                (uint)TuningControlId.CoreTdpLimitEnable,
                (uint)TuningControlId.CoreTdpLimit
            };

            ProposableTuningControl iaClockFrequencyLimitLock = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.CoreTdpLimitLock);
            bool iaLockControlExists = false;

            if (iaClockFrequencyLimitLock != null)
            {
                iaLockControlExists = iaClockFrequencyLimitLock.Active == 1.0M;
            }
            else if (coreIaTdpLockValue > 0)
            {
                iaLockControlExists = true;

                SetDisabledDefault(tuningState, iaCorePowerLimitControls);
            }

            if (iaLockControlExists && iaClockFrequencyLimitLock != null)
            {
                foreach (uint control in iaCorePowerLimitControls)
                {
                    ProposableTuningControl iaPowerLimitControl = tuningState.FirstOrDefault(v => v.ControlId == control);

                    if (iaPowerLimitControl != null && iaPowerLimitControl.Proposed != iaPowerLimitControl.Active)
                    {
                        iaClockFrequencyLimitLock.Proposed = 0.0M;
                        iaClockFrequencyLimitLock.Settable = true;

                        return;
                    }
                }
            }
            else if (iaClockFrequencyLimitLock != null)
            {
                iaClockFrequencyLimitLock.Settable = false;
            }
        }

        /// <summary>
        /// A proposed enable of 0 resets the core TDP limit value.
        /// </summary>
        internal static void SandybridgeIACoreEnable(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            uint[] iaFrequencyControls = { (uint)TuningControlId.CoreTdpLimit };
            ProposableTuningControl iaClockFrequencyLimitEnable = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.CoreTdpLimitEnable);

            if (iaClockFrequencyLimitEnable != null && iaClockFrequencyLimitEnable.Proposed == 0.0M)
            {
                SetDisabledDefault(tuningState, iaFrequencyControls);
            }
        }

        /// <summary>
        /// Keeps the short duration limit at or above the extended limit. Example: short 50 and
        /// extended 60 after a proposal on the short limit lowers extended to the largest supported
        /// value of at most 50. Otherwise, short is raised to the first supported value of at least
        /// 60, or 0 if there is none.
        /// </summary>
        internal static void PackagePowerLimitValues(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            ProposableTuningControl packageShortPowerLimit = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.ShortDurationPowerLimit);
            ProposableTuningControl packageExtendedPowerLimit = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.ExtendedDurationPowerLimit);

            if (packageShortPowerLimit != null && packageExtendedPowerLimit != null && packageShortPowerLimit.Proposed < packageExtendedPowerLimit.Proposed)
            {
                // Keep the extended limit at or below the short limit
                if (tuningProposal.Contains(v => v.ControlId == (uint)TuningControlId.ShortDurationPowerLimit) || !packageShortPowerLimit.Enabled)
                {
                    packageExtendedPowerLimit.Proposed = packageExtendedPowerLimit.SupportedValues.Where(v => v <= packageShortPowerLimit.Proposed).Max();

                    return;
                }

                packageShortPowerLimit.Proposed = packageShortPowerLimit.SupportedValues.FirstOrDefault(v => v >= packageExtendedPowerLimit.Proposed);
            }
        }

        /// <summary>
        /// A proposed enable of 0 resets the short duration limit and its begin time.
        /// </summary>
        internal static void SandybridgePackageShortEnable(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            uint[] turboPowerLimitControls = { 
                (uint)TuningControlId.ShortDurationPowerLimit,
                (uint)TuningControlId.BeginTime
            };
            ProposableTuningControl turboPowerLimitEnable = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.ShortDurationPowerLimitEnable);

            if (turboPowerLimitEnable != null && turboPowerLimitEnable.Proposed == 0.0M)
            {
                SetDisabledDefault(tuningState, turboPowerLimitControls);
            }
        }

        /// <summary>
        /// A proposed enable of 0 resets the turbo ratio override enable.
        /// </summary>
        internal static void SandybridgeERuntimeTurboEnable(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            uint[] runtimeTurboEnableControls = { (uint)TuningControlId.TurboRatioOverrideEnable };
            ProposableTuningControl runtimeTurboEnable = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.RuntimeEOcControlEnable);

            if (runtimeTurboEnable != null && runtimeTurboEnable.Proposed == 0.0M)
            {
                SetDisabledDefault(tuningState, runtimeTurboEnableControls);
            }
        }

        /// <summary>
        /// Keeps the turbo ratios consistent with each other and with the processor maximum ratio.
        /// It either sets every ratio to one pivot value or enforces a non-increasing order around
        /// the pivot. It then updates reboot flags and reconciles RatioOne with the maximum ratio.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Turbo ratio controls need to be done differently than this")]
        internal static void TurboRatios(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            decimal[] currentRatioArray = PopulateRatioArray(tuningState);

            // No ratios means RatioOne is absent, so there is nothing to align. A non-empty array
            // also guarantees turboRatio below is non-null.
            if (!currentRatioArray.Any())
            {
                return;
            }

            // Deferred query over the proposals, evaluated again each time it is used below.
            var proposedTurboRatios = tuningProposal
                .Where(v => turboCoreRatios.Contains(v.ControlId))
                .Select(s => s.ControlId);

            var maxRatio = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.ProcessorMaximumRatio);

            var turboRatio = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.RatioOne);

            var independenRatioControl = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.TurboRatioOverrideEnable);

            var turboEnableControl = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.TurboModeEnable);

            uint controlIndex = 0;
            bool IsIndependentRatioEnabled = (independenRatioControl != null && independenRatioControl.Proposed == EnabledValue);


            // Independent per-core ratios are switched on, so the ratios are left exactly as
            // proposed.
            if (IsIndependentRatioEnabled)
            {
                return;
            }

            if (proposedTurboRatios.Any())
            {

                // The pivot is the position of the proposed ratio id with the lowest numeric
                // value. A position beyond the ratios actually present falls back to 0.
                controlIndex = (uint)turboCoreRatios.ToList().IndexOf(proposedTurboRatios.Min());

                if (controlIndex >= currentRatioArray.Length)
                {
                    controlIndex = 0;
                }
            }

            // The index checked next to the pivot: 1 when the pivot is 0, otherwise 0.
            uint sameRatioIndex = (uint)(controlIndex == 0 ? 1 : 0);

            // now make sure they are all equal
            if ((maxRatio != null && currentRatioArray.Length > 1 &&
                (currentRatioArray[controlIndex] < maxRatio.Proposed ||
                currentRatioArray[sameRatioIndex] < maxRatio.Proposed)) ||
                (!platformInformation.OverclockingIsEnabled))
            {
                for (int i = 0; i < currentRatioArray.Count(); i++)
                {
                    currentRatioArray[i] = currentRatioArray[controlIndex];
                }

                ProposeRatioArray(tuningState, currentRatioArray);
            }
            // otherwise, we can just enfore the ratios
            else if (EnforceRatioArray(currentRatioArray, controlIndex))
            {
                ProposeRatioArray(tuningState, currentRatioArray);
            }

            // The reboot flags are refreshed only when this is not IvyBridge, turbo is on,
            // overclocking is off and the turbo enable control is settable.
            if (platformInformation.ProcessorFamily != ProcessorFamily.IvyBridge &&
                platformInformation.TurboIsEnabled == true &&
                platformInformation.OverclockingIsEnabled == false &&
                turboEnableControl != null &&
                turboEnableControl.Settable == true)
            {
                ProposeRatioArrayRebootProperty(tuningState, currentRatioArray);
            }

            // Propose for max ratio control
            if (maxRatio != null && maxRatio.Settable == true && turboRatio.Proposed < maxRatio.Proposed)
            {
                if (proposedTurboRatios.Any())
                {
                    maxRatio.Proposed = maxRatio.SupportedValues.Where(v => v <= turboRatio.Proposed).Max();
                }
                else
                {
                    turboRatio.Proposed = turboRatio.SupportedValues.FirstOrDefault(v => v >= maxRatio.Proposed);

                    for (int i = 0; i < currentRatioArray.Count(); i++)
                    {
                        currentRatioArray[i] = turboRatio.Proposed;
                    }

                    ProposeRatioArray(tuningState, currentRatioArray);
                }
            }
        }

        /// <summary>
        /// The required uncore-to-memory factor depends on the model: 2 for IvyBridge, 1.5 for
        /// SandyBridge, SandyBridgeE and ValleyView, and 1 otherwise. The results are not snapped
        /// to supported values.
        /// </summary>
        internal static void EnforceUncoreToMemoryMultiplierRatio(ProposableTuningControl uncoreMultiplier, ProposableTuningControl memoryMultiplier,
            bool useMemoryMultiplier, ProcessorModel processorModel)
        {
            decimal uncoreToMemoryRatio = 1.0M;
            switch (processorModel)
            {
                case ProcessorModel.IvyBridge:
                    uncoreToMemoryRatio = 2.0M;
                    break;

                case ProcessorModel.SandyBridge:
                case ProcessorModel.SandyBridgeE:
                case ProcessorModel.ValleyView:
                    uncoreToMemoryRatio = 1.5M;
                    break;

                default:
                    break;
            }

            // Raises uncore to at least memory times the factor. Example: memory 16 on SandyBridge
            // needs uncore of at least 24.
            if (useMemoryMultiplier)
            {
                decimal multiplier = memoryMultiplier.Proposed * uncoreToMemoryRatio;
                if (uncoreMultiplier.Proposed < multiplier)
                {
                    uncoreMultiplier.Proposed = multiplier;
                }
            }
            else
            {
                // Caps memory at uncore divided by the factor. Example: uncore 30 on IvyBridge
                // allows memory of at most 15.
                decimal multiplier = uncoreMultiplier.Proposed * (1.0M / uncoreToMemoryRatio);
                if (memoryMultiplier.Proposed > multiplier)
                {
                    memoryMultiplier.Proposed = multiplier;
                }
            }
        }

        /// <summary>
        /// Takes two parameters fewer than the resolver delegate type, and is not one of the listed
        /// resolvers.
        /// </summary>
        internal static void UncoreToMemoryMultiplier(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation)
        {
            ProposableTuningControl uncoreMultiplier = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.UncoreMultiplier);

            ProposableTuningControl memoryMultiplier = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.MemoryMultiplier);

            if (uncoreMultiplier != null && memoryMultiplier != null)
            {
                // The last proposal naming either multiplier decides the direction. If it is
                // uncore, memory is capped. Otherwise, uncore is raised to fit memory.
                switch (tuningProposal.LastOrDefault(v => v.ControlId == (uint)TuningControlId.UncoreMultiplier || v.ControlId == (uint)TuningControlId.MemoryMultiplier).ControlId)
                {
                    case (uint)TuningControlId.UncoreMultiplier:
                        {
                            EnforceUncoreToMemoryMultiplierRatio(uncoreMultiplier, memoryMultiplier, false, platformInformation.ProcessorModel);

                            break;
                        }
                    default:
                        {
                            EnforceUncoreToMemoryMultiplierRatio(uncoreMultiplier, memoryMultiplier, true, platformInformation.ProcessorModel);

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Proposed values override the platform's current EIST and turbo state. When EIST ends up
        /// off, turbo is forced off as well.
        /// </summary>
        internal static void TurboEnable(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            ProposableTuningControl turboProposal = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.TurboModeEnable);
            ProposableTuningControl eistProposal = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.EistEnable);

            bool turboEnable = platformInformation.TurboIsEnabled;
            bool eistEnable = platformInformation.EistIsEnabled;

            if (eistProposal != null)
            {
                eistEnable = eistProposal.Proposed == 1.0M;
            }

            if (turboProposal != null)
            {
                turboEnable = turboProposal.Proposed == 1.0M;
            }

            if (!eistEnable)
            {
                // Without EIST, the turbo enable control is disabled at 0, and turbo is treated as
                // off for the check below.
                SetDisabled(tuningState, (uint)TuningControlId.TurboModeEnable, 0.0M);

                turboEnable = false;
            }

            if (!turboEnable)
            {
                // Disable items that must be default/disabled
                SetDisabledDefault(tuningState, turboDependentItems);
            }
        }

        /// <summary>
        /// Broadwell and later only. Without overclocking, every IccMax control is reset to
        /// default.
        /// </summary>
        internal static void IccMaxDependency(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            if (platformInformation.ProcessorFamily < ProcessorFamily.Broadwell)
            {
                return;
            }

            if (!platformInformation.OverclockingIsEnabled)
            {
                SetDisabledDefault(tuningState, iccMaxValue);
                return;
            }

            // A mailbox value is read for each IccMax control on every call. Controls whose values
            // are equal are kept in step.
            var mailboxDictionary = new Dictionary<uint, uint>();
            mailboxDictionary.Add((uint)TuningControlId.IaIccMax, mailboxAccess.ReadMailboxValue(MailboxFieldId.IccMax1));
            mailboxDictionary.Add((uint)TuningControlId.GfxIccMax, mailboxAccess.ReadMailboxValue(MailboxFieldId.IccMax2));
            mailboxDictionary.Add((uint)TuningControlId.RingIccMax, mailboxAccess.ReadMailboxValue(MailboxFieldId.IccMax3));
            mailboxDictionary.Add((uint)TuningControlId.VSaIccMax, mailboxAccess.ReadMailboxValue(MailboxFieldId.IccMax5));
            mailboxDictionary.Add((uint)TuningControlId.VccEOPIccMax, mailboxAccess.ReadMailboxValue(MailboxFieldId.IccMax6));

            // Example: if IccMax1 and IccMax3 read the same value, proposing IaIccMax copies its
            // value onto RingIccMax. The proposed control itself is never overwritten by this
            // loop.
            foreach (TuningProposal proposal in tuningProposal)
            {
                if (iccMaxValue.Contains(proposal.ControlId))
                {
                    var domainKV = mailboxDictionary.FirstOrDefault(v => v.Key == proposal.ControlId);
                    var proposalDomain = domainKV.Value;

                    foreach (uint control in iccMaxValue)
                    {
                        var otherDomainKV = mailboxDictionary.FirstOrDefault(v => v.Key == control);
                        var otherDomain = otherDomainKV.Value;

                        ProposableTuningControl otherControl = tuningState.FirstOrDefault(v => v.ControlId == control);

                        if (otherControl != null && proposal.ControlId != control && otherDomain == proposalDomain && platformInformation.OverclockingIsEnabled)
                        {
                            otherControl.Proposed = proposal.ProposedValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the mailbox ratio override and the turbo ratio controls in step, in whichever
        /// direction was proposed. Applies to SandyBridge and later, and only when the override
        /// control exists.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complex conditional")]
        internal static void ProcessorMaxRatiotuning(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            var ratioOverrideControl = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.MailboxRatioOverrideEnable);
            var ratioOverrideOffsetControl = tuningState.FirstOrDefault(v => v.ControlId == (uint)TuningControlId.MailboxRatioOverrideOffset);

            if (platformInformation.ProcessorFamily >= ProcessorFamily.SandyBridge && ratioOverrideControl != null)
            {
                decimal maxSupportedRatio = ratioOverrideControl.SupportedValues.Max();
                decimal minSupportedRatio = ratioOverrideControl.SupportedValues.Min();

                try
                {
                    // Unlike PopulateRatioArray, this includes every turbo ratio control present,
                    // without stopping at a missing id. The first one present is treated as the
                    // highest ratio.
                    var ratioArray = turboCoreRatios
                        .Where(x => tuningState.FirstOrDefault(v => v.ControlId == x) != null)
                        .Select(tc => tuningState.FirstOrDefault(v => v.ControlId == tc)).ToList();

                    var highestRatio = ratioArray.First();

                    var proposal = tuningProposal as TuningProposal[] ?? tuningProposal.ToArray();
                    // True when some proposal names a present ratio control whose proposed value
                    // is non-zero.
                    bool independentRatioCoreProposed = tuningProposal != null && proposal.Contains(x => (ratioArray.FirstOrDefault(v => v.ControlId == x.ControlId)?.Proposed ?? 0) != 0);

                    if (independentRatioCoreProposed)
                    {
                        // The highest ratio is clamped into the override's supported range.
                        // Example: range 30 to 45 and highest ratio 48 gives an override of 45.
                        if (highestRatio.Proposed <= maxSupportedRatio && highestRatio.Proposed >= minSupportedRatio)
                        {
                            ratioOverrideControl.Proposed = highestRatio.Proposed;
                        }
                        else
                        {
                            ratioOverrideControl.Proposed = highestRatio.Proposed >= maxSupportedRatio ?
                               maxSupportedRatio : minSupportedRatio;
                        }
                    }
                    else if (proposal.Contains(c => c.ControlId == (uint)TuningControlId.MailboxRatioOverrideEnable))
                    {
                        foreach (var item in ratioArray)
                        {
                            item.Proposed = ratioOverrideControl.Proposed;
                        }

                        //If the offset won't work with the new ratio writing correct this
                        if (ratioOverrideOffsetControl != null && ratioOverrideControl.Proposed < ratioOverrideOffsetControl.Active)
                        {
                            ratioOverrideOffsetControl.Proposed = ratioOverrideControl.Proposed;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Broadwell and later only. Reads one IccMax mailbox value per domain. Domains that read
        /// equal values have their matching voltage controls kept in step.
        /// </summary>
        internal static void SameAdressVRDependency(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> tuningProposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            if (platformInformation.ProcessorFamily < ProcessorFamily.Broadwell)
            {
                return;
            }

            var mailboxDictionary = new Dictionary<MailboxDomain, uint>();
            mailboxDictionary.Add(MailboxDomain.Cpu, mailboxAccess.ReadMailboxValue(MailboxFieldId.IccMax5));
            mailboxDictionary.Add(MailboxDomain.Uncore, mailboxAccess.ReadMailboxValue(MailboxFieldId.IccMax2));
            mailboxDictionary.Add(MailboxDomain.Gpu, mailboxAccess.ReadMailboxValue(MailboxFieldId.IccMax6));
            mailboxDictionary.Add(MailboxDomain.Io, mailboxAccess.ReadMailboxValue(MailboxFieldId.IccMax3));

            foreach (TuningProposal proposal in tuningProposal)
            {
                // Each proposal is matched against the override, target and mode groups in turn. A
                // value is copied only within the group it belongs to.
                if (voltageOverride.Contains(proposal.ControlId))
                {
                    ProposeSameVRControl(tuningState, proposal, mailboxDictionary, voltageOverride);
                }
                else if (votageTargets.Contains(proposal.ControlId))
                {
                    ProposeSameVRControl(tuningState, proposal, mailboxDictionary, votageTargets);
                }
                else if (voltageModes.Contains(proposal.ControlId))
                {
                    ProposeSameVRControl(tuningState, proposal, mailboxDictionary, voltageModes);
                }
                else
                {
                    continue;
                }
            }
        }
        #endregion

        #region AVX
		 /// <summary>
		 /// Skylake only. Without overclocking, the AVX offset and AVX voltage override go back to
		 /// default and are disabled.
		 /// </summary>
		 internal static void AvxControls(IEnumerable<ProposableTuningControl> tuningState, IEnumerable<TuningProposal> proposal, IPlatformInformation platformInformation, IOcMailboxAccess mailboxAccess)
        {
            if (platformInformation.ProcessorFamily != ProcessorFamily.Skylake)
            {
                return;
            }

            if (!platformInformation.OverclockingIsEnabled)
            {
                SetDisabledDefault(tuningState, (uint)TuningControlId.MailboxAvxOffset);
                SetDisabledDefault(tuningState, (uint)TuningControlId.MailboxAvxVoltageOverride);
            }
        }

        #endregion
        #region helpers

        /// <summary>
        /// Copies the proposed value to every other control in the same group whose domain reads
        /// the same mailbox value. Example: if Cpu and Gpu read equal values, proposing
        /// TurboVoltageOverride also sets SaPllVoltageOverride. All four domains are in the
        /// dictionary, so each lookup finds an entry.
        /// </summary>
        private static void ProposeSameVRControl(
            IEnumerable<ProposableTuningControl> tuningState,
            TuningProposal proposal,
            Dictionary<MailboxDomain, uint> dictionary,
            IEnumerable<uint> voltageControlArray)
        {
            var proposalDomain = GetControlMailboxDomain(proposal.ControlId);
            var domainKV = dictionary.FirstOrDefault(v => v.Key == proposalDomain);
            var proposalDomainIccMax = domainKV.Value;

            foreach (uint control in voltageControlArray)
            {
                var controlIdDomain = GetControlMailboxDomain(control);
                var controlIdDomainKV = dictionary.FirstOrDefault(v => v.Key == controlIdDomain);
                var controlIdDomainIccMax = controlIdDomainKV.Value;

                ProposableTuningControl otherControl = tuningState.FirstOrDefault(v => v.ControlId == control);

                if (otherControl != null && proposal.ControlId != control && controlIdDomainIccMax == proposalDomainIccMax)
                {
                    otherControl.Proposed = proposal.ProposedValue;
                }
            }
        }

        /// <summary>
        /// Each voltage override, mode and target id maps to its domain. Any other id maps to Cpu.
        /// </summary>
        private static MailboxDomain GetControlMailboxDomain(uint controlId)
        {
            switch (controlId)
            {
                case (uint)TuningControlId.TurboVoltageOverride:
                case (uint)TuningControlId.DieVoltageMode:
                case (uint)TuningControlId.DieVoltageTarget:
                    return MailboxDomain.Cpu;
                case (uint)TuningControlId.DdrVoltageOverride:
                case (uint)TuningControlId.DdrVoltageMode:
                case (uint)TuningControlId.DdrVoltageTarget:
                    return MailboxDomain.Uncore;
                case (uint)TuningControlId.SaPllVoltageOverride:
                case (uint)TuningControlId.SaPllVoltageMode:
                case (uint)TuningControlId.SaPllVoltageTarget:
                    return MailboxDomain.Gpu;
                case (uint)TuningControlId.VccInVoltageOverride:
                case (uint)TuningControlId.VccInAuxVoltageMode:
                case (uint)TuningControlId.VccInAuxVoltageTarget:
                    return MailboxDomain.Io;
                default:
                    return MailboxDomain.Cpu;
            }
        }
        #endregion
    }
}
