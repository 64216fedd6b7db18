using System;
using System.IO;

namespace ValraRenCommonLibrary.ROGGPUInformation
{
    public struct ASUSGPUInformation
    {
        public int MaximumGPUFrequency;
        public int MaximumMemoryFrequency;
        public int CurrentGPUFrequency;
        public int CurrentMemoryFrequency;
        public int GPUVoltage;
        public int MaximumGPUVoltage;
        public int GPUUsage;
        public int FanSpeed;
        public int GPUTemp;
    }

    /// <summary>
    /// The graphics cards' monitor values; WriteToStream/ReadFromStream are its form on the service pipe
    /// </summary>
    public struct ASUSGPUInformationList
    {
        public int Count;
        public ASUSGPUInformation[] GPUInformation;

        public static void WriteToStream(ref ASUSGPUInformationList toWrite, Stream where)
        {
            BinaryWriter writer = new BinaryWriter(where);
            writer.Write(toWrite.Count);
            for (int i = 0; i < toWrite.Count; i++)
            {
                ASUSGPUInformation gpu = toWrite.GPUInformation[i];
                foreach (int value in new int[] { gpu.MaximumGPUFrequency, gpu.MaximumMemoryFrequency, gpu.CurrentGPUFrequency, gpu.CurrentMemoryFrequency,
                    gpu.GPUVoltage, gpu.MaximumGPUVoltage, gpu.GPUUsage, gpu.FanSpeed, gpu.GPUTemp })
                {
                    writer.Write(value);
                }
            }
            writer.Flush();
        }

        public static ASUSGPUInformationList ReadFromStream(Stream from)
        {
            BinaryReader reader = new BinaryReader(from);
            ASUSGPUInformationList list = new ASUSGPUInformationList();
            list.Count = reader.ReadInt32();
            list.GPUInformation = new ASUSGPUInformation[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                list.GPUInformation[i] = new ASUSGPUInformation()
                {
                    MaximumGPUFrequency = reader.ReadInt32(),
                    MaximumMemoryFrequency = reader.ReadInt32(),
                    CurrentGPUFrequency = reader.ReadInt32(),
                    CurrentMemoryFrequency = reader.ReadInt32(),
                    GPUVoltage = reader.ReadInt32(),
                    MaximumGPUVoltage = reader.ReadInt32(),
                    GPUUsage = reader.ReadInt32(),
                    FanSpeed = reader.ReadInt32(),
                    GPUTemp = reader.ReadInt32(),
                };
            }
            return list;
        }
    }

    public struct ASUSGPUTuningRange
    {
        public int ProcessorClockMinimum;
        public int ProcessorClockMaximum;
        public int MemoryClockMinimum;
        public int MemoryClockMaximum;
        public int VoltageMinimum;
        public int VoltageMaximum;
    }

    public struct ASUSGPUCurrentTuning
    {
        public int ProcessorClockOffset;
        public int MemoryClockOffset;
        public int VoltageOffset;
    }
}
