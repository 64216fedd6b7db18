namespace BravaRex.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using BravaRex.Common;
    using BravaRex.HardwareAccess;
    using BravaRex.HardwareServices;
    using BravaRex.XtuApplication;
    using BravaRex.XtuApplication.EvritraUtility;
    using Xunit;

    [Collection("IoC")]
    public class XtuApplicationTests
    {
        private const uint Temperature = 0xA1000001;

        /// <summary>
        /// Starts the whole tuning stack on the sample file, as a host does.
        /// </summary>
        private static ServiceStateNotification StartStack()
        {
            FileSystemCommon.XtuDataDirectory = Path.Combine(Path.GetTempPath(), "xtu-tests");
            return Bootstrapper.Initialize(
                new Dictionary<string, object> { { "enableHardwareRecording", false }, { "simulatorFile", HardwareServicesTests.SampleFile } },
                typeof(ServicesUnityInitializer).Assembly,
                typeof(HardwareAccessUnityInitializer).Assembly,
                typeof(ITuning).Assembly);
        }

        private static bool Propose(out IList<TuningProposalResult> results, out bool rebootRequired, params (uint Id, decimal Value)[] changes)
        {
            var proposal = changes.Select(c => new TuningProposal { ControlId = c.Id, ProposedValue = c.Value }).ToList();
            return IoC.Resolve<ITuning>().ProposeChange(proposal, out results, out rebootRequired);
        }

        private static ProposableTuningControl Control(uint controlId)
        {
            return IoC.Resolve<ITuning>().AvailableControls.Single(c => c.ControlId == controlId);
        }

        private static uint AcpiRealTimeValue(uint controlId)
        {
            uint error;
            return AcpiHardwareSerialization.FromReadBiosSetting(IoC.Resolve<IAcpiHardwareService>().Read(controlId, out error)).Value;
        }

        private static uint SmiSetting(uint controlId)
        {
            return SmiHardwareSerialization.FromReadValues(IoC.Resolve<ISmiHardwareService>().ReadValues()).Single(e => e.ControlId == controlId).SettingValue;
        }

        [Fact]
        public void ProposeAndActivateChangeTheSimulatedHardwareAndUnsupportedValuesAreRefused()
        {
            StartStack();
            ITuning tuning = IoC.Resolve<ITuning>();
            IList<TuningProposalResult> results;
            bool reboot;

            Assert.False(Propose(out results, out reboot, (7, 81)));
            Assert.False(Propose(out results, out reboot, (12345, 1)));
            Assert.True(Propose(out results, out reboot, (7, 45), (41, 60)));
            Assert.False(reboot);
            Assert.True(tuning.ActivateChanges(false, 0));
            Assert.Equal((45u, 45u, 480UL), (AcpiRealTimeValue(7), SmiSetting(7), IoC.Resolve<IMsrService>().ReadRawMsr(0x610) & 0x7FFF));
            Assert.Equal(45m, Control(7).Active);

            // turbo off resets the turbo ratios, and a change that needs a reboot goes to the BIOS only
            Assert.True(Propose(out results, out reboot, (46, 0)));
            Assert.True(reboot);
            Assert.Contains(results, r => r.ControlId == 7 && r.ProposedValue == 40 && !r.Enabled);
            Assert.True(tuning.ActivateChanges(false, 0));
            Assert.Equal((0u, 40u, 45u), (SmiSetting(46), SmiSetting(7), AcpiRealTimeValue(7)));
        }

        [Fact]
        public void DependencyResolutionMovesDependentControls()
        {
            StartStack();
            IList<TuningProposalResult> results;
            bool reboot;

            Assert.True(Propose(out results, out reboot, (10, 44)));
            Assert.Equal(new uint[] { 7, 8, 9, 10 }, results.Select(r => r.ControlId).OrderBy(id => id));
            Assert.All(results, r => Assert.Equal(44m, r.ProposedValue));

            Assert.True(Propose(out results, out reboot, (40, 50)));
            Assert.Equal(50m, Control(41).Proposed);

            Func<uint, (uint Id, decimal Proposed)[], Dictionary<uint, decimal>> resolve = (proposedId, controls) => IoC.Resolve<IDependencyResolution>().ResolveDependencies(
                controls.Select(c => new ProposableTuningControl { ControlId = c.Id, Proposed = c.Proposed, Enabled = true, Settable = true, SupportedValues = Enumerable.Range(0, 81).Select(v => (decimal)v).ToList() }).ToList(),
                new[] { new TuningProposal { ControlId = proposedId, ProposedValue = controls.Single(c => c.Id == proposedId).Proposed } }).ToDictionary(d => d.ControlId, d => d.Value);

            // the turbo ratio override enable (45) is off, so the other core ratios follow
            Assert.Equal(44m, resolve(10, new[] { (7u, 40m), (8u, 40m), (9u, 40m), (10u, 44m), (45u, 0m) })[7]);

            // a graphics turbo ratio (29) on four cores, and the mailbox ratio override (52) takes the highest core ratio
            Assert.Equal(45m, resolve(29, new[] { (7u, 45m), (8u, 42m), (9u, 42m), (10u, 42m), (29u, 20m), (52u, 40m) })[52]);
        }

        [Fact]
        public void ControlFilterKeepsTheTurboRatioValuesOnSkylake()
        {
            StartStack();

            Assert.Equal(ProcessorFamily.Skylake, IoC.Resolve<IPlatformInformation>().ProcessorFamily);
            Assert.Equal((73, 80m), (Control(7).SupportedValues.Count(), Control(7).SupportedValues.Max()));
        }

        [Fact]
        public void ActivationOrderingPutsPerformanceChangesByDirectionBetweenTheClearMarkers()
        {
            StartStack();
            IActivationOrdering ordering = IoC.Resolve<IActivationOrdering>();
            Func<decimal, decimal, IEnumerable<uint>> order = (refClockFrom, refClockTo) => ordering.OrderActivation(new[]
            {
                new ProposableTuningControl { ControlId = 41, Active = 65, Proposed = 60 },
                new ProposableTuningControl { ControlId = 1, Active = refClockFrom, Proposed = refClockTo },
                new ProposableTuningControl { ControlId = 7, Active = refClockFrom / 2, Proposed = refClockTo / 2 }
            }).Select(c => c.ControlId).ToList();

            Assert.Equal(new uint[] { 0xE0000002, 41, 0xE0000003, 7, 1, 0xE0000004 }, order(100, 102));
            Assert.Equal(new uint[] { 0xE0000002, 1, 7, 0xE0000003, 41, 0xE0000004 }, order(102, 100));
        }

        [Fact]
        public void MonitoringReturnsTheFilesSensorValues()
        {
            StartStack();
            IMonitoring monitoring = IoC.Resolve<IMonitoring>();

            monitoring.Start();
            SpinWait.SpinUntil(() => monitoring.CurrentValues.ContainsKey(Temperature), 5000);
            monitoring.Stop();

            Dictionary<uint, decimal> values = monitoring.CurrentValues;
            Assert.InRange(values[Temperature], 40m, 60m);
            Assert.Equal((1800m, 3600m, 100m), (values[0xA4000001], values[6], values[15]));
            Assert.False(monitoring.IsRunning);
        }

        [Fact]
        public void PersistenceSavesARuntimeChangeAndReappliesItOnANewStart()
        {
            File.Delete(Path.Combine(Path.GetTempPath(), "xtu-tests", "PerformanceSettings.bin"));
            ServiceStateNotification host = StartStack();
            IoC.Resolve<IApplicationPersistence>();
            IList<TuningProposalResult> results;
            bool reboot;
            Assert.True(Propose(out results, out reboot, (41, 60)));
            Assert.True(IoC.Resolve<ITuning>().ActivateChanges(false, 0));
            host.RaiseServiceShutDown();

            StartStack();
            Assert.Equal(65m, Control(41).Active);
            IoC.Resolve<IApplicationPersistence>();

            Assert.Equal((60m, 65m), (Control(41).Active, Control(41).AtBoot));
            Assert.Equal(480UL, IoC.Resolve<IMsrService>().ReadRawMsr(0x610) & 0x7FFF);
        }

        [Fact]
        public void ServiceInformationReportsTheBrandStringAndTheWatchdog()
        {
            StartStack();
            IServiceInformation information = IoC.Resolve<IServiceInformation>();

            Assert.Equal("BravaRex Simulated Processor @ 3.60GHz", information.ProcessorBrandString);
            Assert.Equal(("True", "False", "Skylake"), (information.GetServiceInformation()["WatchdogPresent"], information.GetServiceInformation()["WatchdogRunning"], information.GetServiceInformation()["ProcessorFamily"]));

            IList<TuningProposalResult> results;
            bool reboot;
            Assert.True(Propose(out results, out reboot, (7, 42)));
            Assert.True(IoC.Resolve<ITuning>().ActivateChanges(false, 0));
            Assert.True(information.IsWatchdogRunning());
        }

        [Fact]
        public void AnEvritraOcProfileLevelAppliesItsProposals()
        {
            string evritra = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "xtu-tests", "Evritra")).FullName;
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Evritra", "Profiles.xml"), Path.Combine(evritra, "Profiles.xml"), true);
            File.WriteAllText(Path.Combine(evritra, "sim.xml"), "<sim><maximumProfile value=\"3\"/><systemIdentification supported=\"true\"/><ocButton enabled=\"true\"/></sim>");
            Environment.SetEnvironmentVariable("XTU_EVRITRA_OC_DEBUG", "1");
            try
            {
                StartStack();
                IEvritraApp evritraApp = IoC.Resolve<IEvritraApp>();
                Assert.True(evritraApp.EvritraUtilitySupported && evritraApp.OverclockingEnabled);
                Assert.Equal(3, evritraApp.MaximumProfileLevel);

                using (var changed = new ManualResetEventSlim())
                {
                    evritraApp.OcStateChanged += changed.Set;
                    evritraApp.OcProfileLevel = 3;
                    Assert.True(changed.Wait(10000));
                }

                Assert.Equal((3, 45m, 44m, 110m), (evritraApp.OcProfileLevel, Control(7).Active, Control(10).Active, Control(40).Active));
                Assert.Equal(45u, AcpiRealTimeValue(7));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XTU_EVRITRA_OC_DEBUG", null);
                IoC.Resolve<IMonitoring>().Stop();
            }
        }
    }
}
