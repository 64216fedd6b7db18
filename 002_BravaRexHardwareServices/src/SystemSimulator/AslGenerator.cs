/*
 * Parses a text simulation description and turns it into ASL source for a `PTMD` device, then
 * optionally writes that source to a file. The description is split into `@`-separated tables
 * whose bracketed header line says what the table holds. `Load` fills the shared fields
 * `biosData`, `smiAddresses`, `discreteBiosData` and `xmpItems`, and `GenerateAsl` reads them to
 * build the output. `GenerateAsl` must therefore come after `Load`; the file-based constructor
 * does both in that order. Each `Generate*` helper returns one ASL fragment, and `GenerateAsl`
 * concatenates them into a single device body.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using BravaRex.Common;

namespace BravaRex.HardwareServices.SystemSimulator
{
    /// <summary>
    /// Generator for device definition language
    /// </summary>
    public class AslGenerator
    {
        /// <summary>
        /// Null until a `[BIOS]` table or the list overload of `Load` sets it. The buffer, `CDRD`
        /// and `CDWR` generators treat null as "no controls", and `Load(string)` reports success
        /// only when this is non-null.
        /// </summary>
        List<BiosDeviceInput> biosData;

        /// <summary>
        /// Keyed by the number taken from a `[DISCRETE.n]` header. It starts empty so `GDSV` can be
        /// generated with no discrete tables, but the list overload of `Load` may replace it with
        /// null, which `GenerateGdsv` checks for.
        /// </summary>
        Dictionary<uint, List<RawDiscreteInput>> discreteBiosData = new Dictionary<uint, List<RawDiscreteInput>>();

        /// <summary>
        /// Only the first entry is ever emitted, by `GenerateGscv`.
        /// </summary>
        List<SmiAddress> smiAddresses;

        /// <summary>
        /// Need a dictionary of XMP data since each XMP table is distigished by index rather than device control id
        /// </summary>
        Dictionary<uint, List<RawXmpInput>> xmpItems = new Dictionary<uint, List<RawXmpInput>>();

        /// <summary>
        /// Loads the embedded resource named `inputFileName` from the executing assembly, converts
        /// it, and writes the ASL to `outputFilePath`. Every exception is logged and swallowed, so
        /// the caller cannot tell whether a file was written. The writer is closed inside the try
        /// and disposed again in `finally`, so it is released even when `Write` throws; the
        /// suppression attribute covers that second dispose.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Returnable disposable pattern correctly implemented, CA2000 rule analysis is broken in VS2010")]
        public AslGenerator(string inputFileName, string outputFilePath)
        {
            StreamWriter writer = null;
            try
            {
                string aslData = string.Empty;

                using (Stream memStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(inputFileName))
                {
                    using (StreamReader reader = new StreamReader(memStream))
                    {
                        string data = reader.ReadToEnd();

                        // The result of `Load` is ignored. Text with no `[BIOS]` table still
                        // produces ASL, with an empty buffer and only the fallback branches in
                        // `CDRD` and `CDWR`.
                        this.Load(data);

                        aslData = this.GenerateAsl();
                    }
                }

                // `File.CreateText` overwrites any existing file at that path.
                writer = File.CreateText(outputFilePath);
                writer.Write(aslData);
                writer.Close();
            }
            catch (Exception e)
            {
                Log.LogError(e + "Exception occurred during ASL conversion");
            }
            finally
            {
                if (writer != null)
                {
                    writer.Dispose();
                }
            }
        }

        /// <summary>
        /// Leaves all fields at their initial values. The caller must call one of the `Load`
        /// overloads before `GenerateAsl`.
        /// </summary>
        public AslGenerator() 
        { 
        }

        /// <summary>
        /// Stores the caller's list and dictionary references directly and always returns true,
        /// even for null arguments. `xmpItems` is not touched, so XMP tables from an earlier
        /// `Load(string)` call remain.
        /// </summary>
        public bool Load(List<BiosDeviceInput> bios, List<SmiAddress> smiAddrList, Dictionary<uint, List<RawDiscreteInput>> discreteSettings)
        {
            this.smiAddresses = smiAddrList;

            this.biosData = bios;
            
            this.discreteBiosData = discreteSettings;

            return true;
        }

        /// <summary>
        /// Each `@`-separated chunk is trimmed and split into lines; the first line is the header
        /// and the rest are rejoined for `TableReader`. A parse error, such as a non-numeric table
        /// id, jumps to the catch, so tables after it are skipped while earlier ones stay loaded.
        /// The return value reflects whether `biosData` is set at all, which includes data from an
        /// earlier call.
        /// </summary>
        public bool Load(string data)
        {
            if (data == null)
            {
                return false;
            }

            try
            {
                // Because `@` separates tables, it cannot appear inside table content.
                string[] tables = data.Split('@');
                foreach (string singleTable in tables)
                {
                    // Lines must end with `Environment.NewLine`; otherwise the whole chunk becomes
                    // one line and is treated as a header with no rows.
                    string[] inputLines = singleTable.Trim().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    if (inputLines.Count() > 0)
                    {
                        string itemsToRead = string.Empty;

                        // Starts at 1 to skip the header. Every row, including the last, gets a
                        // trailing newline.
                        for (int i = 1; i < inputLines.Count(); i++)
                        {
                            itemsToRead += inputLines[i] + Environment.NewLine;
                        }

                        if (inputLines[0].Trim() == "[SMIADDRESS]")
                        {
                            Log.LogInformation("Smi simulation found");
                            this.smiAddresses = TableReader<SmiAddress>.ReadItems(itemsToRead);
                        }

                        if (inputLines[0].Trim() == "[BIOS]")
                        {
                            Log.LogInformation("Bios simulation found");
                            this.biosData = TableReader<BiosDeviceInput>.ReadItems(itemsToRead);
                        }

                        // This is a substring match, not an exact one. Example: `[DISCRETE.5]`
                        // loses its `[DISCRETE.` prefix and `]`, leaving `5`, so the table is
                        // stored under key 5.
                        if (inputLines[0].Trim().Contains("DISCRETE"))
                        {
                            string discreteId = inputLines[0].Trim();
                            discreteId = discreteId.Replace("[DISCRETE.", string.Empty);
                            discreteId = discreteId.Replace("]", string.Empty);
                            uint tableId = Convert.ToUInt32(discreteId);

                            List<RawDiscreteInput> discreteInputSettings = TableReader<RawDiscreteInput>.ReadItems(itemsToRead);
                            // Indexer assignment means a repeated table id replaces the earlier
                            // table instead of merging with it.
                            this.discreteBiosData[tableId] = discreteInputSettings;
                        }

                        // Parsed the same way as discrete headers: `[XMP.2]` becomes key 2. The
                        // rows are stored in `xmpItems`, and `GenerateGxdv` emits only keys 0 to
                        // 2.
                        if (inputLines[0].Trim().Contains("XMP"))
                        {
                            string tableIdString = inputLines[0].Trim();
                            tableIdString = tableIdString.Replace("[XMP.", string.Empty);
                            tableIdString = tableIdString.Replace("]", string.Empty);
                            uint tableId = Convert.ToUInt32(tableIdString);
                            List<RawXmpInput> newXmpItems = TableReader<RawXmpInput>.ReadItems(itemsToRead);
                            this.xmpItems[tableId] = newXmpItems;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.LogError(e + "Exception occurred loading simulation file");
            }

            if (biosData != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Order matters. The header opens the `Device(PTMD)` brace, `BUFF` is named before `GACI`
        /// refers to it, and the final `}` closes the device. Each fragment ends with a newline and
        /// tab, so the next fragment starts indented.
        /// </summary>
        public string GenerateAsl()
        {
            string data = string.Empty;

            data += GeneratePtmdHeader();
            data += this.GenerateBiosBuffer();
            data += GenerateGaci();
            data += this.GenerateGdsv();
            data += this.GenerateGxdv();
            data += this.GenerateGscv();
            data += this.GenerateCdrd();
            data += this.GenerateCdwr();
            data += "\r\n}\r\n";

            return data;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1308:NormalizeStringsToUppercase", Justification = "ASL needs to be in hex.")]
        static string GetByteString(int value, int numBytes)
        {
            string returnString = string.Empty;

            byte[] valueBytes = null;
            switch(numBytes)
            {
                case(1):
                    valueBytes = new byte[]{ (byte)value };
                    break;
                case(2):
                    valueBytes = BitConverter.GetBytes((ushort)value);
                    break;
                case(4):
                    valueBytes = BitConverter.GetBytes((Int32)value);
                    break;
                default:
                    break;
            }

            if (valueBytes != null)
            {
                foreach (byte valueByte in valueBytes)
                {
                    returnString += "0x" + valueByte.ToString("x") + ", ";
                }
            }

            return returnString;
        }

        /// <summary>
        /// Opens the device block and deliberately leaves it unclosed; `GenerateAsl` appends the
        /// closing brace after all methods.
        /// </summary>
        static string GeneratePtmdHeader()
        {
            string returnString = string.Empty;
            string endStatement = "\r\n\t";

            returnString += "Device(PTMD)" + "\r\n" + "{" + endStatement;
            returnString += "Name(_HID, EISAID(\"INT3394\"))" + endStatement;
            returnString += "Name(_CID, EISAID(\"PNP0C02\"))" + endStatement;
            returnString += "Name(IVER, 0x00010000)" + endStatement;

            return returnString;
        }

        /// <summary>
        /// Returns a two-element package: error code 0 and the `BUFF` object defined by
        /// `GenerateBiosBuffer`.
        /// </summary>
        static string GenerateGaci()
        {
            string returnString = string.Empty;
            string endStatement = "\r\n\t";
            string indentedEndStatement = endStatement + "\t";

            returnString += "Method(GACI, 0x0, NotSerialized, 0, PkgObj)" + endStatement;
            returnString += "{" + indentedEndStatement;
            returnString += "Name(RPKG, Package(0x2){}) // Return Package" + indentedEndStatement;
            returnString += "Store(0x00, Index(RPKG, 0)) // Error Code" + indentedEndStatement;
            returnString += "Store(BUFF, Index(RPKG, 1)) // Data buffer" + indentedEndStatement;
            returnString += "Return(RPKG)" + endStatement;
            returnString += "}" + "\r\n" + endStatement;

            return returnString;
        }

        /// <summary>
        /// Each device contributes 28 bytes in fixed order: 4-byte id, 2-byte item count, 1-byte
        /// precision, 1-byte flags, then five 4-byte values. `uint` fields above `int.MaxValue`
        /// become negative after the cast, but their 4 bytes are unchanged. A null or empty list
        /// yields an empty `Buffer()`.
        /// </summary>
        string GenerateBiosBuffer()
        {
            string returnString = string.Empty;
            string endStatement = "\r\n\t";
            string indentedEndStatement = endStatement + "\t";

            returnString += "Name(BUFF, Buffer()" + endStatement;
            returnString += "{" + indentedEndStatement;

            if (biosData != null)
            {
                foreach (BiosDeviceInput device in biosData)
                {
                    returnString += GetByteString((int)device.Id, 4) + " // Control Id" + indentedEndStatement;
                    returnString += GetByteString((int)device.NumItems, 2) + " // Num values" + indentedEndStatement;
                    returnString += GetByteString((int)device.Precision, 1) + " // Precision" + indentedEndStatement;
                    returnString += GetByteString((int)device.Flags, 1) + " // Flags" + indentedEndStatement;
                    returnString += GetByteString((int)device.Default, 4) + " // Default" + indentedEndStatement;
                    returnString += GetByteString((int)device.MinData, 4) + " // Min data value" + indentedEndStatement;
                    returnString += GetByteString((int)device.MaxData, 4) + " // Max data value" + indentedEndStatement;
                    returnString += GetByteString(device.MinDisplay, 4) + " // Min display value" + indentedEndStatement;
                    returnString += GetByteString(device.MaxDisplay, 4) + " // Max display value" + "\r\n" + indentedEndStatement;
                }
            }

            returnString += endStatement + "})" + "\r\n" + endStatement;

            return returnString;
        }

        /// <summary>
        /// Returns the first SMI address in lowercase hex, for example 178 as `0xb2`. When no
        /// address was loaded it returns `0xFFFF`. A negative address would print as eight hex
        /// digits.
        /// </summary>
        string GenerateGscv()
        {
            string returnString = string.Empty;
            string endStatement = "\r\n\t";
            string indentedEndStatement = endStatement + "\t";

            returnString += "Method(GSCV, 0x0, NotSerialized, 0, PkgObj)" + endStatement;
            returnString += "{" + indentedEndStatement;
            returnString += "Return(Package(0x1)" + indentedEndStatement;
            returnString += "{" + indentedEndStatement;

            if (this.smiAddresses != null && this.smiAddresses.Count > 0)
            {
                returnString += "0x" + smiAddresses[0].Address.ToString("x");
            }
            else
            {
                returnString += "0xFFFF";
            }

            returnString += indentedEndStatement + "})" + endStatement;
            returnString += "}" + "\r\n" + endStatement;

            return returnString;
        }

        /// <summary>
        /// Emits one `If` per discrete table that compares `Arg0` with the table id, written in
        /// decimal. A matching branch returns error 0 and a buffer of 8 bytes per row: 4 for the
        /// BIOS value and 4 for the display value. Unmatched ids fall through to error 1.
        /// </summary>
        string GenerateGdsv()
        {
            string returnString = string.Empty;
            string endStatement = "\r\n\t";
            string indentedEndStatement = endStatement + "\t";
            string twiceIndentedEndStatement = indentedEndStatement + "\t";

            returnString += "Method(GDSV, 0x1, Serialized, 0, PkgObj, IntObj)" + endStatement;
            returnString += "{" + indentedEndStatement;

            if (this.discreteBiosData != null)
            {
                foreach (KeyValuePair<uint, List<RawDiscreteInput>> idTable in this.discreteBiosData)
                {
                    returnString += "If(LEqual(Arg0, " + idTable.Key + "))" + indentedEndStatement;
                    returnString += "{" + indentedEndStatement;
                    returnString += "Return(Package(0x2)" + indentedEndStatement;
                    returnString += "{" + twiceIndentedEndStatement;
                    returnString += "0x0, // Error code" + twiceIndentedEndStatement;
                    returnString += "Buffer()" + twiceIndentedEndStatement;
                    returnString += "{" + twiceIndentedEndStatement;

                    foreach (RawDiscreteInput rawInput in idTable.Value)
                    {
                        returnString += GetByteString((int)rawInput.ActualBiosValue, 4) + " // Data value" + twiceIndentedEndStatement;
                        returnString += GetByteString(rawInput.ActualDisplayValue, 4) + " // Display value" + twiceIndentedEndStatement;
                    }

                    returnString += "}" + indentedEndStatement + "})" + indentedEndStatement + "}" + "\r\n" + indentedEndStatement;
                }
            }

            returnString += "Return(Package(0x1)" + indentedEndStatement;
            returnString += "{" + indentedEndStatement;
            returnString += "1 // Error code for continuous settings";
            returnString += indentedEndStatement + "})" + endStatement;
            returnString += "}" + "\r\n" + endStatement;

            return returnString;
        }

        /// <summary>
        /// Only tables with keys 0 to 2 get a branch; others are silently left out. Each row emits
        /// 8 bytes: 2-byte id, a zero reserved byte, 1-byte precision and 4-byte display value. If
        /// at least one table was loaded, unmatched `Arg0` returns 1. If none were loaded, the
        /// method returns only 2.
        /// </summary>
        string GenerateGxdv()
        {
            string returnString = string.Empty;
            string endStatement = "\r\n\t";
            string indentedEndStatement = endStatement + "\t";
            string twiceIndentedEndStatement = indentedEndStatement + "\t";
            const uint ProfileType = 0;

            returnString += "Method(GXDV, 0x1, Serialized, 0, PkgObj, IntObj)" + endStatement;
            returnString += "{" + indentedEndStatement;

            if (this.xmpItems != null && this.xmpItems.Count > 0)
            {
                foreach (KeyValuePair<uint, List<RawXmpInput>> idTable in this.xmpItems)
                {
                    if (idTable.Key >= ProfileType && idTable.Key <= 2)
                    {
                        returnString += "If(LEqual(Arg0, " + idTable.Key + "))" + indentedEndStatement;
                        returnString += "{" + indentedEndStatement;
                        returnString += "Return(Package(0x2)" + indentedEndStatement;
                        returnString += "{" + twiceIndentedEndStatement;
                        returnString += "0x0, // Error code" + twiceIndentedEndStatement;
                        returnString += "Buffer()" + twiceIndentedEndStatement;
                        returnString += "{" + twiceIndentedEndStatement;

                        foreach (RawXmpInput rawInput in idTable.Value)
                        {
                            returnString += GetByteString((int)rawInput.Id, 2) + " // Control Id" + twiceIndentedEndStatement;
                            returnString += GetByteString(0, 1) + " // Reserved" + twiceIndentedEndStatement;
                            returnString += GetByteString((int)rawInput.Precision, 1) + " // Precision" + twiceIndentedEndStatement;
                            returnString += GetByteString((int)rawInput.DisplayValue, 4) + " // Display value" + twiceIndentedEndStatement;
                        }

                        returnString += "}" + indentedEndStatement + "})" + indentedEndStatement + "}" + "\r\n" + indentedEndStatement;
                    }
                }

                returnString += "Return(Package(0x1)" + indentedEndStatement;
                returnString += "{" + indentedEndStatement;
                returnString += "1 // Invalid profile type";
                returnString += indentedEndStatement + "})" + endStatement;
                returnString += "}" + "\r\n" + endStatement;
            }
            else
            {
                returnString += "Return(Package(0x1)" + indentedEndStatement;
                returnString += "{" + indentedEndStatement;
                returnString += "2 // XMP not supported";
                returnString += indentedEndStatement + "})" + endStatement;
                returnString += "}" + "\r\n" + endStatement;
            }

            return returnString;
        }

        /// <summary>
        /// Only devices whose `Flags` equals exactly 1 get a branch. The branch matches `Arg0`
        /// against the decimal id and returns error 0 with `RealtimeActiveValue` in lowercase hex.
        /// A negative value would print as 16 hex digits. Every other id returns 0x01.
        /// </summary>
        string GenerateCdrd()
        {
            string returnString = string.Empty;
            string endStatement = "\r\n\t";
            string indentedEndStatement = endStatement + "\t";
            string twiceIndentedEndStatement = indentedEndStatement + "\t";

            returnString += "Method(CDRD, 0x1, Serialized, 0, PkgObj, IntObj)" + endStatement;
            returnString += "{" + indentedEndStatement;

            foreach (BiosDeviceInput device in biosData ?? new List<BiosDeviceInput>())
            {
                if (device.Flags == 1)
                {
                    returnString += "If(LEqual(Arg0, " + device.Id + "))" + indentedEndStatement;
                    returnString += "{" + indentedEndStatement;
                    returnString += "Return(Package(0x2)" + indentedEndStatement;
                    returnString += "{" + twiceIndentedEndStatement;
                    returnString += "0x0, // Error code" + twiceIndentedEndStatement; // return 0 success
                    returnString += "0x" + device.RealtimeActiveValue.ToString("x") + ", // Current device value" + twiceIndentedEndStatement;
                    returnString += "})" + indentedEndStatement + "}" + "\r\n" + indentedEndStatement;
                }
            }

            returnString += "Return(Package(0x1)" + indentedEndStatement;
            returnString += "{" + indentedEndStatement;
            returnString += "0x01 // Non real time device read requested"; // return 1 real time control failure
            returnString += indentedEndStatement + "})" + endStatement;
            returnString += "}" + "\r\n" + endStatement;

            return returnString;
        }

        /// <summary>
        /// Uses the same `Flags == 1` selection as `CDRD`. A matching id returns 0 without storing
        /// the written value, so later `CDRD` reads still return `RealtimeActiveValue`. Other ids
        /// return 0x01.
        /// </summary>
        string GenerateCdwr()
        {
            string returnString = string.Empty;
            string endStatement = "\r\n\t";
            string indentedEndStatement = endStatement + "\t";

            returnString += "Method(CDWR, 0x2, Serialized, 0, PkgObj, {IntObj, IntObj})" + endStatement;
            returnString += "{" + indentedEndStatement;

            foreach (BiosDeviceInput device in biosData ?? new List<BiosDeviceInput>())
            {
                if (device.Flags == 1)
                {
                    returnString += "If(LEqual(Arg0, " + device.Id.ToString() + "))" + indentedEndStatement;
                    returnString += "{" + indentedEndStatement;
                    returnString += "Return(0) // Error code" + indentedEndStatement; // return 0 success
                    returnString += "}" + "\r\n" + indentedEndStatement;
                }
            }

            returnString += "Return(0x01) // Write to non real time device" + endStatement; // return 1 failed non real time device
            returnString += "}" + "\r\n" + endStatement;

            return returnString;
        }

        /// <summary>
        /// A single row of the `[SMIADDRESS]` table.
        /// </summary>
        public class SmiAddress
        {
            public int Address { get; set; }
        }
    }

    /// <summary>
    /// One row of the `[BIOS]` table. `Flags` equal to 1 selects a control for the `CDRD` and
    /// `CDWR` branches. Display limits are signed while data limits are unsigned, but both are
    /// emitted as 4 bytes in the buffer.
    /// </summary>
    public class BiosDeviceInput
    {
        public uint Id { get;set;}

        public uint MinData { get; set;}

        public uint MaxData { get; set;}

        public uint Default { get; set;}

        public uint NumItems { get; set;}

        public int MinDisplay { get; set;}

        public int MaxDisplay { get; set;}

        public uint Precision { get; set; }

        public uint Flags { get; set; }

        public long SmiActiveValue { get; set; }

        public long RealtimeActiveValue { get; set; }

        public string Comment { get; set; }
    }
}
