using System;
using System.Linq;

namespace PriraVan
{
    public struct Frequency
    {
        public int Minimum;
        public int Maximum;
        public int Current;
        /// <summary>
        /// Writes 12 bytes: Minimum, Maximum, Current, as three Int32 values.
        /// </summary>
        public static void WriteToStream(ref Frequency writestruct, System.IO.BinaryWriter writer)
        {
            writer.Write(writestruct.Minimum);
            writer.Write(writestruct.Maximum);
            writer.Write(writestruct.Current);
        }
        public static Frequency ReadFromStream(System.IO.BinaryReader reader)
        {
            // Object initializers assign in textual order, so the three Int32 values are read in
            // the same order WriteToStream wrote them.
            return new Frequency()
            {
                Minimum = reader.ReadInt32(),
                Maximum = reader.ReadInt32(),
                Current = reader.ReadInt32(),

            };
        }
    }

    public struct Voltage
    {
        public float Minimum;
        public float Maximum;
        public float Current;
        /// <summary>
        /// Writes 12 bytes: three 4-byte floats in the same order ReadFromStream expects.
        /// </summary>
        public static void WriteToStream(ref Voltage writestruct, System.IO.BinaryWriter writer)
        {
            writer.Write(writestruct.Minimum);
            writer.Write(writestruct.Maximum);
            writer.Write(writestruct.Current);
        }
        public static Voltage ReadFromStream(System.IO.BinaryReader reader)
        {
            return new Voltage()
            {
                Minimum = reader.ReadSingle(),
                Maximum = reader.ReadSingle(),
                Current = reader.ReadSingle()
            };
        }
    }

    public struct PRM //FAN speed
    {
        public UInt32 Minimum;
        public UInt32 Maximum;
        public UInt32 Current;
        /// <summary>
        /// Writes 12 bytes: three UInt32 values, read back in the same order.
        /// </summary>
        public static void WriteToStream(ref PRM writestruct, System.IO.BinaryWriter writer)
        {
            writer.Write(writestruct.Minimum);
            writer.Write(writestruct.Maximum);
            writer.Write(writestruct.Current);
        }
        public static PRM ReadFromStream(System.IO.BinaryReader reader)
        {
            return new PRM()
            {
                Minimum = reader.ReadUInt32(),
                Maximum = reader.ReadUInt32(),
                Current = reader.ReadUInt32()
            };
        }
    }


    /// <summary>
    /// Represents the information about the CPU and memory (eventually)
    /// </summary>
    public class ASUSCPUInformation
    {

        

        /// <summary>
        /// CPU overall frequency
        /// </summary>
        public Frequency CPUFrequency;

        /// <summary>
        /// Memory frequency
        /// </summary>
        public Frequency MemoryFrequency;

        /// <summary>
        /// CPU voltage
        /// </summary>
        public Voltage CPUVoltage;

        /// <summary>
        /// Fan speed
        /// </summary>
        public PRM FanSpeed;

        /// <summary>
        /// Overall CPU usage
        /// </summary>
        public float CPUUsage;

        /// <summary>
        /// Overall CPU temperature
        /// </summary>
        public Int16 CPUTemp;

        /// <summary>
        /// Information about each CPU core
        /// </summary>
        public ASUSCPUCoreInformation[] CPUCoreInformation;

        
        /// <summary>
        /// Fan speed for the GPU
        /// </summary>
        public UInt32 GPUFanSpeed;

        /// <summary>
        /// Constructs a new info object storing CPU (and memory) information
        /// </summary>
        /// <param name="CoreCount">The number of CPU cores</param>
        public ASUSCPUInformation(UInt32 CoreCount)
        {
            // A count of zero gives an empty array, so no core entries are written or read.
            CPUCoreInformation = new ASUSCPUCoreInformation[CoreCount];
        }

        /// <summary>
        /// Static conversion 'constructor'. This will write the given information object to the given stream
        /// </summary>
        /// <param name="toWrite">The CPU information to write</param>
        /// <param name="where">The stream to write to</param>
        public static void WriteToStream(ref ASUSCPUInformation toWrite, System.IO.Stream where)
        {
            //we can throw an exception here
            //this is too complicated to handle nullptr errors
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(where);

            // Layout written here, and read back in the same order by ReadFromStream: core count
            // (Int32), CPU frequency, memory frequency, CPU voltage, fan speed (12 bytes each),
            // usage (4), temperature (2), the cores, then GPU fan speed (4). That is 4 + 48 + 4 +
            // 2 = 58 bytes before the first core. Any reordering breaks reading of existing data.
            writer.Write(toWrite.CPUCoreInformation.Length);
            PriraVan.Frequency.WriteToStream(ref toWrite.CPUFrequency, writer);
            PriraVan.Frequency.WriteToStream(ref toWrite.MemoryFrequency, writer);
            PriraVan.Voltage.WriteToStream(ref toWrite.CPUVoltage, writer);
            PriraVan.PRM.WriteToStream(ref toWrite.FanSpeed, writer);
            writer.Write(toWrite.CPUUsage);
            // Int16, so this takes only 2 bytes in the stream.
            writer.Write(toWrite.CPUTemp);
            for (int index = 0; index < toWrite.CPUCoreInformation.Length; index++)
                PriraVan.ASUSCPUCoreInformation.WriteToStream(ref toWrite.CPUCoreInformation[index], writer);
            writer.Write(toWrite.GPUFanSpeed);

        }

        /// <summary>
        /// Static conversion 'constructor'. This will read from the given stream into an object containing the information found in the stream
        /// </summary>
        /// <param name="from">The stream containing the CPU information</param>
        /// <returns>A CPU information structure containing the CPU information, or null if reading failed</returns>
        public static ASUSCPUInformation ReadFromStream(System.IO.Stream from)
        {
            ASUSCPUInformation retval = null;
            try
            {
                System.IO.BinaryReader reader = new System.IO.BinaryReader(from);

                // The count is stored as a signed Int32. A negative value becomes a huge unsigned
                // size here, the allocation throws, and null is returned.
                UInt32 count = (uint)reader.ReadInt32();
                retval = new ASUSCPUInformation(count);
                retval.CPUFrequency = Frequency.ReadFromStream(reader);
                retval.MemoryFrequency = Frequency.ReadFromStream(reader);
                retval.CPUVoltage = Voltage.ReadFromStream(reader);
                retval.FanSpeed = PRM.ReadFromStream(reader);
                retval.CPUUsage = reader.ReadSingle();
                retval.CPUTemp = reader.ReadInt16();
                for (UInt64 index = 0; index < count; index++)
                    retval.CPUCoreInformation[index] = ASUSCPUCoreInformation.ReadFromStream(reader);
                retval.GPUFanSpeed = reader.ReadUInt32();
            }
            catch (Exception)
            {
                // Any failure discards the partly filled object. The stream is not rewound, so its
                // position stays wherever reading stopped.
                retval = null;
            }
            return retval;

        }
    }
}
