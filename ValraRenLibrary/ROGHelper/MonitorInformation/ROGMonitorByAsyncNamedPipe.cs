using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using ValraRenCommonLibrary.ROGGPUInformation;

namespace ValraRen.ROGHelper.MonitorInformation
{
    /// <summary>
    /// The monitor values of the ROGGamingCenterService pipe: the CPU half (ROGCPUMonitorByAsyncNamedPipe) and the GPU half
    /// (request 0xB0, 1 = current values / 2 = full information; reply 0x0B, the same byte, then ASUSGPUInformationList).
    /// CPUIndex and GPUIndex select the core and the graphics card the per-item values are read from.
    /// </summary>
    public class ROGMonitorByAsyncNamedPipe : ROGCPUMonitorByAsyncNamedPipe
    {
        private const byte GPU_INFORMATION_REQUEST = 0xB0;
        private const byte GPU_INFORMATION_REPLY = 0x0B;
        private ASUSGPUInformationList GPUInformation;
        private int g_GPUIndex = 0;

        public int CPUIndex { get; set; }

        public int CPUMemoryFrequency
        {
            get { return MemoryFrequency; }
        }

        public int CPUTemp
        {
            get { return CPUCoreTmep(CPUIndex); }
        }

        public Task<bool> GetGPUInformation(bool IsFullInformation)
        {
            return Task.Run(() =>
            {
                try
                {
                    if (!StartROGGamingCenterService())
                        return false;
                    using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", "ROGGamingCenterPipeAsync", PipeDirection.InOut))
                    {
                        pipe.Connect(1000);
                        byte kind = (byte)(IsFullInformation ? 2 : 1);
                        pipe.Write(new byte[] { GPU_INFORMATION_REQUEST, kind, 0, 0, 0 }, 0, 5);
                        BinaryReader reader = new BinaryReader(pipe);
                        if (reader.ReadByte() != GPU_INFORMATION_REPLY || reader.ReadByte() != kind)
                            return false;
                        GPUInformation = ASUSGPUInformationList.ReadFromStream(pipe);
                        if (g_GPUIndex >= GPUInformation.Count)
                            g_GPUIndex = 0;
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        public int GPUIndex
        {
            get { return g_GPUIndex; }
            set
            {
                if (0 <= value && value < GPUInformation.Count)
                    g_GPUIndex = value;
            }
        }

        public int GPUCoreCount { get { return GPUInformation.Count; } }

        private ASUSGPUInformation SelectedGPU
        {
            get { return (GPUInformation.Count > 0) ? GPUInformation.GPUInformation[g_GPUIndex] : new ASUSGPUInformation(); }
        }

        public int GPUFrequency { get { return SelectedGPU.CurrentGPUFrequency; } }
        public int GPUMemoryFrequency { get { return SelectedGPU.CurrentMemoryFrequency; } }
        public int GPUMaximumFrequency { get { return SelectedGPU.MaximumGPUFrequency; } }
        public int GPUMemoryMaximumFrequency { get { return SelectedGPU.MaximumMemoryFrequency; } }
        public int GPUVoltage { get { return SelectedGPU.GPUVoltage; } }
        public int GPUMaximumVoltage { get { return SelectedGPU.MaximumGPUVoltage; } }
        public int GPUUsage { get { return SelectedGPU.GPUUsage; } }
        public int GPUFanSpeed { get { return SelectedGPU.FanSpeed; } }
        public int GPUTemp { get { return SelectedGPU.GPUTemp; } }

        #region The desktop app's names (those of the GPU control helper)
        public int GetGPUCount { get { return GPUCoreCount; } }
        public int CurrentGPUIndex { get { return GPUIndex; } set { GPUIndex = value; } }
        public int CurrentGPUFrequency { get { return GPUFrequency; } }
        public int CurrentMemoryrequency { get { return GPUMemoryFrequency; } }
        public int MaximumGPUFrequency { get { return GPUMaximumFrequency; } }
        public int MaximumMemoryFrequency { get { return GPUMemoryMaximumFrequency; } }
        public int MaximumGPUVoltage { get { return GPUMaximumVoltage; } }
        public int Voltage { get { return GPUVoltage; } }
        public int Temperature { get { return GPUTemp; } }
        #endregion
    }
}
