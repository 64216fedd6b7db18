using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Xml;
using SelriNia;
using ValraRenLibrary;
using Xunit;

namespace ValraRen.Tests
{
    // the session engine over two pipes: the test writes the phone's packets and reads the PC's
    public class ROGGamingCenterNetworkHelperTests : IDisposable
    {
        private readonly AnonymousPipeServerStream phoneOut = new AnonymousPipeServerStream(PipeDirection.Out);
        private readonly AnonymousPipeServerStream phoneIn = new AnonymousPipeServerStream(PipeDirection.In);
        private readonly ROGGamingCenterNetworkHelper engine;

        public ROGGamingCenterNetworkHelperTests()
        {
            engine = new ROGGamingCenterNetworkHelper(null,
                new AnonymousPipeClientStream(PipeDirection.In, phoneOut.ClientSafePipeHandle),
                new AnonymousPipeClientStream(PipeDirection.Out, phoneIn.ClientSafePipeHandle), null);
        }

        public void Dispose()
        {
            // the phone's ends first: a pipe stream closes only once its pending read returns
            phoneOut.Dispose();
            phoneIn.Dispose();
            engine.Stop();
        }

        private void Request(ROG_GAMING_CENTER_COMMAND command, DATATYPE type, byte[] data)
        {
            new ROGPackage { Command = command, ReplyCommand = ROG_GAMING_CENTER_COMMAND.UNKNOW, AckType = ACKTYPE.UNKNOW, DataType = type, Length = data.Length }.Serialize(out byte[] header);
            phoneOut.Write(header);
            phoneOut.Write(data);
        }

        private ROGPackage Read(out byte[] data)
        {
            byte[] header = new byte[ROGPackage.PackageFieldSize];
            phoneIn.ReadExactly(header);
            var package = new ROGPackage();
            Assert.True(package.Deserialize(ref header));
            data = new byte[package.Length];
            phoneIn.ReadExactly(data);
            return package;
        }

        private void AssertReply(ROG_GAMING_CENTER_COMMAND command, ACKTYPE ack, DATATYPE type, out byte[] data)
        {
            ROGPackage reply = Read(out data);
            Assert.Equal(command, reply.Command);
            Assert.Equal(ROG_GAMING_CENTER_COMMAND.ACK, reply.ReplyCommand);
            Assert.Equal(ack, reply.AckType);
            Assert.Equal(type, reply.DataType);
        }

        // DEVICEINFO takes the same path with InitialDeviceInformation, whose user name (secur32) and HKLM reads need Windows
        [Fact]
        public void MonitorRequestIsAnsweredWithTheMonitorXml()
        {
            Request(ROG_GAMING_CENTER_COMMAND.MONITOR, DATATYPE.WITHOUTDATA, new byte[0]);

            AssertReply(ROG_GAMING_CENTER_COMMAND.MONITOR, ACKTYPE.SUCCESS, DATATYPE.XMLDATA, out byte[] xml);
            var document = new XmlDocument();
            document.LoadXml(Encoding.UTF8.GetString(xml));
            Assert.Contains("RAM", document.SelectSingleNode("/*/DevInfo/@MemoryInformation").Value);
        }

        // the sets through the ATK and ACPI stand-ins (fan overboost and the like) keep their state in HKLM, which needs Windows
        [Fact]
        public void SetCommandIsAcknowledgedAndOneThePhoneCannotSetIsRefused()
        {
            Request(ROG_GAMING_CENTER_COMMAND.DISABLEWINKEY, DATATYPE.INTEGER, BitConverter.GetBytes(1));
            AssertReply(ROG_GAMING_CENTER_COMMAND.DISABLEWINKEY, ACKTYPE.SUCCESS, DATATYPE.WITHOUTDATA, out _);

            Request(ROG_GAMING_CENTER_COMMAND.FREEMEMORY, DATATYPE.WITHOUTDATA, new byte[0]);
            ROGPackage refused = Read(out _);
            Assert.Equal(ROG_GAMING_CENTER_COMMAND.FREEMEMORY, refused.Command);
            Assert.Equal(ROG_GAMING_CENTER_COMMAND.ERROR, refused.ReplyCommand);
        }

        [Fact]
        public void SendRequestCommandWritesOnePacketWithItsPayload()
        {
            engine.SendRequestCommand(new ROGNetworkCommand(ROG_GAMING_CENTER_COMMAND.UPDATE_ROGSERVICE_CLOCK_OFFSET, DATATYPE.I4_ARRAY_DATA, new[] { 150, -20 }));
            engine.SendRequestCommand(new ROGNetworkCommand(ROG_GAMING_CENTER_COMMAND.STEAMVR_DEVICE_SYNC_STATUS, DATATYPE.STRING_DATA, "Change"));

            ROGPackage offsets = Read(out byte[] data);
            Assert.Equal(ROG_GAMING_CENTER_COMMAND.GPUOVERCLOCKCHANGEEVENT, offsets.Command);
            Assert.Equal(ROG_GAMING_CENTER_COMMAND.UNKNOW, offsets.ReplyCommand);
            Assert.Equal(DATATYPE.INTEGERARRAY, offsets.DataType);
            Assert.Equal(new[] { 150, -20 }, new[] { BitConverter.ToInt32(data, 0), BitConverter.ToInt32(data, 4) });
            Assert.Equal(8, data.Length);

            ROGPackage change = Read(out data);
            Assert.Equal(ROG_GAMING_CENTER_COMMAND.GAMINGPROFILE, change.Command);
            Assert.Equal("Change", Encoding.UTF8.GetString(data));
        }

        // the desktop's touchpad tile says "off" as DISABLE_TOUCHPAD 1, the overlay as ROGTOUCHPAD 0: the phone hears one value
        [Fact]
        public void TouchpadOffOfTheTileAndOfTheOverlayReachesThePhoneAlike()
        {
            engine.SyncROGFunc(ROGSYNCFUNC.DISABLE_TOUCHPAD, new IntPtr(1));
            engine.SyncROGFunc(ROGSYNCFUNC.ROGTOUCHPAD, new IntPtr(0));

            ROGPackage tile = Read(out byte[] tileValue);
            ROGPackage overlay = Read(out byte[] overlayValue);
            Assert.Equal(ROG_GAMING_CENTER_COMMAND.DISABLETOUCHPAD, tile.Command);
            Assert.Equal(tile.Command, overlay.Command);
            Assert.Equal(0, BitConverter.ToInt32(overlayValue, 0));
            Assert.Equal(overlayValue, tileValue);
        }

        [Fact]
        public void ClosedInputRaisesTheDisconnectStatus()
        {
            var raised = new ManualResetEventSlim();
            ConnectStatus status = ConnectStatus.ConnectedClient;
            object result = null;
            engine.ConnectionStatusEvent += (s, r) => { status = s; result = r; raised.Set(); };

            phoneOut.Dispose();

            Assert.True(raised.Wait(5000));
            Assert.Equal(ConnectStatus.DisconnectClient, status);
            Assert.Equal(true, result);
        }
    }
}
