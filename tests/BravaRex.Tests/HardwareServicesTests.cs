namespace BravaRex.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using BravaRex.Common;
    using BravaRex.HardwareServices;
    using BravaRex.HardwareServices.SystemSimulator;
    using Xunit;

    /// <summary>
    /// Tests that initialise the static IoC container share this collection, so they never run in parallel.
    /// </summary>
    [CollectionDefinition("IoC")]
    public class IocCollection
    {
    }

    [Collection("IoC")]
    public class HardwareServicesTests
    {
        public static readonly string SampleFile = Path.Combine(AppContext.BaseDirectory, "SystemSimulator", "SampleSimulation.txt");

        /// <summary>
        /// Starts the hardware-services layer the way a host does, with a throw-away data folder.
        /// </summary>
        internal static void StartServices(string simulatorFile, bool enableHardwareRecording = false)
        {
            FileSystemCommon.XtuDataDirectory = Path.Combine(Path.GetTempPath(), "xtu-tests");
            Bootstrapper.Initialize(
                new Dictionary<string, object> { { "enableHardwareRecording", enableHardwareRecording }, { "simulatorFile", simulatorFile } },
                typeof(ServicesUnityInitializer).Assembly);
        }

        [Fact]
        public void MsrWriteReadsBackAndCpuidComesFromTheFile()
        {
            StartServices(SampleFile);
            IMsrService msr = IoC.Resolve<IMsrService>();

            Assert.Equal(0x28282828UL, msr.ReadRawMsr(0x1AD));
            Assert.Equal(0u, msr.WriteRawMsr(0x1AD, 0x2A2A2A2A));
            Assert.Equal(0x2A2A2A2AUL, msr.ReadRawMsr(0x1AD));
            msr.WriteRawMultiCoreMsr(0x1AD, ulong.MaxValue, 0xFFFFFF00, 0x2C);
            Assert.Equal(0x2A2A2A2CUL, msr.ReadRawMsr(0x1AD));
            Assert.Equal(new List<uint> { 0x000506E3, 0x00080800, 0x7FFAFBBF, 0xBFEBFBFF }, msr.ReadCpuInfo(1));
        }

        [Fact]
        public void SmiWriteOfASettingReadsBackInReadValues()
        {
            StartServices(SampleFile);
            ISmiHardwareService smi = IoC.Resolve<ISmiHardwareService>();

            var before = SmiHardwareSerialization.FromReadValues(smi.ReadValues()).ToDictionary(e => e.ControlId, e => e.SettingValue);
            Assert.Equal(10000u, before[1]);
            Assert.Equal(1u, before[46]);

            byte[] write = SmiHardwareSerialization.ToReadValues(SmiHardwareSerialization.GetBiosSettingHeader(), new[] { new SmiSettingEntry { ControlId = 46, SettingValue = 0 } });
            Assert.Equal(0u, smi.WriteValues(write));
            Assert.Equal(1u, smi.WriteValues(new byte[20]));

            var after = SmiHardwareSerialization.FromReadValues(smi.ReadValues()).ToDictionary(e => e.ControlId, e => e.SettingValue);
            Assert.Equal(0u, after[46]);
            Assert.Equal(10000u, after[1]);
        }

        [Fact]
        public void AcpiTablesAndRealTimeControlsComeFromTheFile()
        {
            StartServices(SampleFile);
            IAcpiHardwareService acpi = IoC.Resolve<IAcpiHardwareService>();

            uint error;
            byte[] buffer;
            acpi.GetAvailableControls(out error, out buffer);
            var controls = AcpiHardwareSerialization.FromGetAvailableControls(buffer).ToList();
            Assert.Equal(new uint[] { 1, 7, 8, 9, 10, 46 }, controls.Select(c => c.Id));
            AcpiControlInfo ratio = controls[1];
            Assert.Equal((8u, 80u, 40u, (byte)1), (ratio.MinData, ratio.MaxData, ratio.Default, ratio.Flags));
            Assert.Equal(0xB2u, acpi.GetSmiCommandValue());

            acpi.GetSupportedDiscreteValues(46, out error, out buffer);
            Assert.Equal(new[] { 0, 1 }, AcpiHardwareSerialization.FromGetSupportedDiscreteValues(buffer).Select(v => v.Display));
            acpi.GetSupportedDiscreteValues(7, out error, out buffer);
            Assert.Equal(1u, error);

            Assert.Equal(0u, acpi.Write(7, 44, out error));
            Assert.Equal(44u, AcpiHardwareSerialization.FromReadBiosSetting(acpi.Read(7, out error)).Value);
            Assert.Equal(1u, acpi.Write(46, 0, out error));
            acpi.Read(46, out error);
            Assert.Equal(1u, error);
        }

        [Fact]
        public void MailboxReadReturnsItsRowAndAWriteChangesIt()
        {
            StartServices(SampleFile);
            IOcMailboxService mailbox = IoC.Resolve<IOcMailboxService>();

            Assert.Equal(0x28u, mailbox.ReadMailbox(0x10, 0, 0));
            Assert.Equal(0u, mailbox.WriteMailbox(0x2C, 0x11, 0, 0));
            Assert.Equal(0x2Cu, mailbox.ReadMailbox(0x10, 0, 0));
            Assert.Equal(0x16u, mailbox.ReadMailbox(0x10, 1, 0));
            Assert.NotEqual(0u, mailbox.ReadMailboxForCompletionCode(0x10, 7, 0));
            Assert.NotEqual(0u, mailbox.WriteMailbox(1, 0x11, 7, 0));
        }

        [Fact]
        public void RecordersRecordTheCalls()
        {
            StartServices(SampleFile, true);

            IoC.Resolve<ISmiHardwareService>().ReadValues();
            uint error;
            IoC.Resolve<IAcpiHardwareService>().Write(8, 42, out error);

            SmiMethodCallRecord smiCall = IoC.Resolve<ISmiHardwareRecording>().SmiHardwareRecord.Single();
            Assert.Equal(SmiMethodCallType.Read, smiCall.MethodCall);
            Assert.NotNull(smiCall.DataValue);
            AcpiMethodCallRecord acpiCall = IoC.Resolve<IAcpiHardwareRecording>().AcpiHardwareRecord.Single();
            Assert.Equal((AcpiMethodCallType.Write, 8u, 42u), (acpiCall.MethodCall, acpiCall.ImplementationType, acpiCall.WriteValue));
        }

        [Fact]
        public void AslGeneratorBuildsTheDeviceFromTheTables()
        {
            var generator = new AslGenerator();
            Assert.True(generator.Load(File.ReadAllText(SampleFile)));

            string asl = generator.GenerateAsl();

            Assert.StartsWith("Device(PTMD)", asl);
            Assert.Contains("0xb2", asl);
            Assert.Contains("If(LEqual(Arg0, 46))", asl);
            Assert.Contains("If(LEqual(Arg0, 7))", asl);
            Assert.Contains("0x28, // Current device value", asl);

            // a file without a BIOS table still gives the device, with no controls
            var noBios = new AslGenerator();
            Assert.False(noBios.Load(string.Join(Environment.NewLine, "[SMIADDRESS]", "Address", "0xB2")));
            Assert.StartsWith("Device(PTMD)", noBios.GenerateAsl());
        }

        [Fact]
        public void AFileThatFailsToLoadLeavesTheNullServices()
        {
            string badFile = Path.Combine(Path.GetTempPath(), "xtu-bad-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(badFile, "[OPTIONS]\nSimulateMsr\ntrue\n@\n[NOSUCHTABLE]\nA\n1\n");
            try
            {
                Assert.False(new BasicSystemSimulator().Load(File.ReadAllText(badFile)));
                StartServices(badFile);
            }
            finally
            {
                File.Delete(badFile);
            }

            Assert.IsType<NullMsrService>(IoC.Resolve<IMsrService>());
            Assert.IsType<NullOcMailboxService>(IoC.Resolve<IOcMailboxService>());
            Assert.IsType<XmlSmiStub>(IoC.Resolve<ISmiHardwareService>());
            Assert.IsType<XmlAcpiStub>(IoC.Resolve<IAcpiHardwareService>());
            Assert.IsType<NullWatchdogService>(IoC.Resolve<IWatchdogService>());
            Assert.IsType<IccProxyService>(IoC.Resolve<IIccHardwareService>());
            Assert.Empty(IoC.Resolve<IIccHardwareService>().GetClockId(IccClockUsage.Bclk));
        }
    }
}
