/*
 * Plain holder pairing a command code and data type with an untyped parameter; the parameterless
 * constructor leaves all three at their defaults.
 */
using System.Net.Sockets;

namespace SelriNia
{
    public class ROGNetworkCommand
    {
        public ROG_GAMING_CENTER_COMMAND Command;
        public DATATYPE DataType;
        public object Param;

        public ROGNetworkCommand()
        {
        }
        public ROGNetworkCommand(ROG_GAMING_CENTER_COMMAND command, DATATYPE datatype, object param)
        {
            Command = command;
            DataType = datatype;
            Param = param;
        }
    }
}
