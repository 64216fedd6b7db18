namespace BravaRex.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using BravaRex.Common;
    using BravaRex.HardwareAccess;
    using BravaRex.HardwareAccessInterfaces;
    using BravaRex.HardwareServices;
    using Xunit;

    [Collection("IoC")]
    public class HardwareAccessTests
    {
        /// <summary>
        /// Starts the hardware services and the hardware-access layer on the sample file.
        /// </summary>
        internal static void StartHardwareAccess()
        {
            FileSystemCommon.XtuDataDirectory = Path.Combine(Path.GetTempPath(), "xtu-tests");
            Bootstrapper.Initialize(
                new Dictionary<string, object> { { "enableHardwareRecording", false }, { "simulatorFile", HardwareServicesTests.SampleFile } },
                typeof(ServicesUnityInitializer).Assembly,
                typeof(HardwareAccessUnityInitializer).Assembly);
        }

        private static T Device<T>()
        {
            return IoC.TryResolveAll<IHardwareAccessDevice>().OfType<T>().Single();
        }

        private static TuningControlData Control(IHardwareAccessDevice device, uint controlId)
        {
            return device.TuningControls.Single(c => c.ControlId == controlId);
        }

        [Fact]
        public void DevicesExposeTheFilesControlsAndSupportedValues()
        {
            StartHardwareAccess();
            var bios = Device<BiosSmiDevice>();
            var realTime = Device<AcpiRealTimeDevice>();
            var msr = Device<RuntimeMsrDevice>();

            Assert.Equal(new uint[] { 1, 7, 8, 9, 10, 46 }, bios.TuningControls.Select(c => c.ControlId));
            Assert.All(bios.TuningControls, c => Assert.True(c.RebootRequired && c.Settable));
            TuningControlData refClock = Control(bios, 1);
            Assert.Equal((301, 100m, 103m, 100m), (refClock.SupportedValues.Count(), refClock.SupportedValues.Min(), refClock.SupportedValues.Max(), refClock.Active));
            Assert.Contains(100.01m, refClock.SupportedValues);
            Assert.Equal(new[] { 0m, 1m }, Control(bios, 46).SupportedValues);

            Assert.Equal(new uint[] { 7, 8, 9, 10 }, realTime.TuningControls.Select(c => c.ControlId));
            TuningControlData ratio = Control(realTime, 7);
            Assert.Equal((false, 40m, 73, 8m, 80m), (ratio.RebootRequired, ratio.Active, ratio.SupportedValues.Count(), ratio.SupportedValues.Min(), ratio.SupportedValues.Max()));

            Assert.Equal((90m, 65m), (Control(msr, 40).Active, Control(msr, 41).Active));
            Assert.Equal((32m, 125m), (Control(msr, 41).SupportedValues.Min(), Control(msr, 41).SupportedValues.Max()));
        }

        [Fact]
        public void ARebootControlWriteGoesOutThroughSmiAndReadsBack()
        {
            StartHardwareAccess();
            var bios = Device<BiosSmiDevice>();
            ISmiHardwareService smi = IoC.Resolve<ISmiHardwareService>();

            Assert.Equal(WriteResult.Pending, bios.Write(1, 101.5m));
            Assert.Equal(WriteResult.Failed, bios.Write(46, 2));

            Assert.Equal(10150u, SmiHardwareSerialization.FromReadValues(smi.ReadValues()).Single(e => e.ControlId == 1).SettingValue);
            var reread = new BiosSmiDevice(IoC.Resolve<IAcpiHwInit>(), smi, IoC.Resolve<IAcpiHardwareService>());
            Assert.Equal(101.5m, Control(reread, 1).Active);
        }

        [Fact]
        public void ARealTimeWriteReachesTheAcpiRealTimeValue()
        {
            StartHardwareAccess();
            var realTime = Device<AcpiRealTimeDevice>();
            uint error;

            Assert.Equal(WriteResult.Success, realTime.Write(8, 45));
            Assert.Equal(45u, AcpiHardwareSerialization.FromReadBiosSetting(IoC.Resolve<IAcpiHardwareService>().Read(8, out error)).Value);
            Assert.Equal(WriteResult.Failed, realTime.Write(46, 0));
        }

        [Fact]
        public void MonitorValuesComeFromTheFile()
        {
            StartHardwareAccess();
            var monitors = IoC.TryResolveAll<IHardwareMonitorAccess>().ToList();
            IHardwareMonitorAccess acpi = monitors.OfType<AcpiMonitorAccess>().Single();
            IHardwareMonitorAccess msr = monitors.OfType<MsrMonitorAccess>().Single();

            Assert.Equal(new uint[] { 0xA1000001, 0xA2000001, 0xA4000001 }, acpi.AvailableMonitors.Select(m => m.MonitorId));
            for (int i = 0; i < 20; i++)
            {
                Assert.InRange(acpi.GetMonitorCurrentValue(0xA1000001), 40m, 60m);
                Assert.InRange(acpi.GetMonitorCurrentValue(0xA2000001), 900m, 1200m);
            }

            Assert.Equal(1800m, acpi.GetMonitorCurrentValue(0xA4000001));
            Assert.Equal((3600m, 36m, 100m, 40m), (msr.GetMonitorCurrentValue(5), msr.GetMonitorCurrentValue(6), msr.GetMonitorCurrentValue(15), msr.GetMonitorCurrentValue(17)));
        }

        [Fact]
        public void PlatformInformationDecodesTheCpuidAndMsrRows()
        {
            StartHardwareAccess();
            IPlatformInformation info = IoC.Resolve<IPlatformInformation>();

            Assert.Equal((ProcessorFamily.Skylake, 4, 8, 0xC6u, -1), (info.ProcessorFamily, info.NumPhysicalCpuCores, info.NumLogicalCpuCores, info.MicrocodeUpdate, info.NumAllowedOCTurboBins));
            Assert.True(info.IsTurboCapable && info.TurboIsEnabled && info.EistIsEnabled && info.IsUnlockedPart && info.OverclockingIsEnabled);
            Assert.False(info.IsEngineeringSample || info.HwpEnabled || info.FavoredCoreSupported);
        }
    }
}
