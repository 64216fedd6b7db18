using System.Linq;
using SelriNia;
using Xunit;

namespace ValraRen.Tests
{
    public class ROGPackageTests
    {
        [Theory]
        [InlineData(ROG_GAMING_CENTER_COMMAND.DEVICEINFO, ROG_GAMING_CENTER_COMMAND.ACK, ACKTYPE.SUCCESS, DATATYPE.XMLWITHRAWDATA, 1234)]
        [InlineData(ROG_GAMING_CENTER_COMMAND.FANOVERBOOST, ROG_GAMING_CENTER_COMMAND.UNKNOW, ACKTYPE.FAILURE, DATATYPE.INTEGER, 4)]
        public void SerializedPackageReadsBackItsFields(ROG_GAMING_CENTER_COMMAND command, ROG_GAMING_CENTER_COMMAND reply, ACKTYPE ack, DATATYPE type, int length)
        {
            var package = new ROGPackage { Command = command, ReplyCommand = reply, AckType = ack, DataType = type, Length = length };
            package.Serialize(out byte[] bytes);
            Assert.Equal((int)ROGPackage.PackageFieldSize, bytes.Length);

            var read = new ROGPackage();
            Assert.True(read.Deserialize(ref bytes));
            Assert.Equal(command, read.Command);
            Assert.Equal(reply, read.ReplyCommand);
            Assert.Equal(ack, read.AckType);
            Assert.Equal(type, read.DataType);
            Assert.Equal(length, read.Length);
        }

        [Fact]
        public void ShortBufferOrOtherSignatureIsRefused()
        {
            new ROGPackage { Command = ROG_GAMING_CENTER_COMMAND.MONITOR }.Serialize(out byte[] bytes);

            byte[] shortBuffer = bytes.Take(bytes.Length - 1).ToArray();
            Assert.False(new ROGPackage().Deserialize(ref shortBuffer));

            bytes[0] = (byte)'X';
            Assert.False(new ROGPackage().Deserialize(ref bytes));
        }
    }
}
