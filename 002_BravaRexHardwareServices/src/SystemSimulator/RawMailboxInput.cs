/*
 * Holds one simulated mailbox exchange given as text: read and write commands, two parameters and
 * an expected return, each as a hex string. Each string setter stores the text and at once
 * converts it with HexConverter.ToUInt32 into the matching Actual property, so the numbers follow
 * the strings.
 */
using BravaRex.Common;

namespace BravaRex.HardwareServices.SystemSimulator
{
    public class RawMailboxInput
    {
        private string readCommand;

        public string ReadCommand
        {
            get { return readCommand; }
            set
            {
                readCommand = value;
                ActualReadCommand = HexConverter.ToUInt32(value);
            }
        }

        private string writeCommand;
        public string WriteCommand
        {
            get { return writeCommand; }
            set
            {
                writeCommand = value;
                ActualWriteCommand = HexConverter.ToUInt32(value);
            }
        }
        private string param1;
        public string Param1
        {
            get { return param1; }
            set
            {
                param1 = value;
                ActualParam1 = HexConverter.ToUInt32(value);
            }
        }
        private string param2;
        public string Param2
        {
            get { return param2; }
            set
            {
                param2 = value;
                ActualParam2 = HexConverter.ToUInt32(value);
            }
        }

        private string expectedReturn;
        public string ExpectedReturn
        {
            get
            {
                return expectedReturn;
            }
            set
            {
                expectedReturn = value;
                ActualExpectedReturn = HexConverter.ToUInt32(value);
            }
        }

        /// <summary>
        /// Each stays 0 until its string property is first assigned; the private setters make the
        /// string properties the only way to change it.
        /// </summary>
        public uint ActualReadCommand { get; private set;}
        public uint ActualWriteCommand {get; private set;}
        public uint ActualParam1 { get; private set;}
        public uint ActualParam2 { get; private set; }
        public uint ActualExpectedReturn { get; private set; }
    }
}
