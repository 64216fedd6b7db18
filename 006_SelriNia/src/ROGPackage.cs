/*
 * Fixed-size packet header made of a UTF-16 marker string, four one-byte fields and a four-byte
 * length. Serialize writes these in that order. Deserialize checks the marker and reads them back,
 * reporting failure instead of throwing.
 */
using System;
using System.IO;
using System.Text;

namespace SelriNia
{
    public class ROGPackage
    {
        public string Header
        {
            get { return PACKAGE_HEADER; }
        }

        public ROG_GAMING_CENTER_COMMAND Command
        {
            get; set;
        }
        public ROG_GAMING_CENTER_COMMAND ReplyCommand
        {
            get; set;
        }
        public ACKTYPE AckType
        {
            get; set;
        }        
        public Int32 Length
        {
            get; set;
        }
        public DATATYPE DataType
        {
            get; set;
        }
        
        
        private static String PACKAGE_HEADER = "BRIVERIA_ROG_GAMING_CENTER";
        public static Byte[] PackageHeaderArray = Encoding.Unicode.GetBytes(PACKAGE_HEADER);
        /// <summary>
        /// The marker has 26 characters at two bytes each, so it takes 52 bytes, and a whole header
        /// is 52 + 4 + 4 = 60 bytes.
        /// </summary>
        public static UInt32 PackageFieldSize = (UInt32)(PackageHeaderArray.Length + 8);

        public void Serialize(out byte[] requestPackage)
        {
            MemoryStream memStream = new MemoryStream();
            try
            {
                memStream.Write(PackageHeaderArray, 0, PackageHeaderArray.Length);
                // Each enum is cast to a single byte, so only values 0 to 255 survive the round
                // trip.
                memStream.WriteByte((byte)Command);
                memStream.WriteByte((byte)ReplyCommand);
                memStream.WriteByte((byte)AckType);
                memStream.WriteByte((byte)DataType);

                byte[] LengthData = BitConverter.GetBytes(Length);
                // The length is written little-endian whatever the machine's byte order.
                if (!BitConverter.IsLittleEndian)
                    Array.Reverse(LengthData, 0, LengthData.Length);
                memStream.Write(LengthData, 0, 4);

                // GetBuffer can be longer than the written data, so only memStream.Length bytes
                // are copied.
                requestPackage = new Byte[memStream.Length];
                Array.Copy(memStream.GetBuffer(), 0, requestPackage, 0, memStream.Length);
            }
            catch (Exception)
            {
                requestPackage = null;
            }
        }

        public Boolean Deserialize(ref byte[] ackPackage)
        {
            try
            {
                // Packets shorter than 60 bytes, or with a different marker, return false and
                // leave the properties unchanged; bytes after the first 60 are ignored.
                if (ackPackage.Length >= PackageFieldSize)
                {
                    Int32 ptr = PackageHeaderArray.Length;

                    if (Encoding.Unicode.GetString(ackPackage, 0, ptr) == Header)
                    {
                        Command = (ROG_GAMING_CENTER_COMMAND)ackPackage[ptr++];
                        ReplyCommand = (ROG_GAMING_CENTER_COMMAND)ackPackage[ptr++];

                        AckType = (ACKTYPE)ackPackage[ptr];
                        ptr++;

                        DataType = (DATATYPE)ackPackage[ptr];
                        ptr++;

                        Length = (Int32)BitConverter.ToInt32(ackPackage, ptr);
                        ptr += 4;

                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
