// Stand-in for the vendor's Windows service "ROGGamingCenterService" and its named pipe "ROGGamingCenterPipeAsync",
// which cannot be had here. It answers the monitor requests of ROGCPUMonitorByAsyncNamedPipe (0xA0 -> 0x0A + CPU
// information) and ROGMonitorByAsyncNamedPipe (0xB0 -> 0x0B + GPU information) and the tuning-item requests of
// ROGCPUTuningByAsyncNamedPipe (0xA1 -> 0x1A + the default and the supported values, as decimals, from g_TuningItems:
// reference clock (1) 100 of 100..103 MHz, core voltage (2) 1200 of 1000..1500 mV, cache ratio (76) 40 of 8..45, the
// ratios of 1..4 active cores (29..32) 41, 41, 40, 39 of 8..45; other items get no value). It measures the processor's
// core count and load, and reads on each request the processor's current and maximum clock (WMI Win32_Processor) and the
// memory clock (Win32_PhysicalMemory: configured and rated speed); it has no sensor, so voltages, fan speeds and
// temperatures are 0, and it sees no graphics card. Each client is served on its own thread. While it runs it applies
// the TurboGear mode the gaming centre saved (TurboGearMode, 1-4) by writing it as RealTurboGearMode, checked once a
// second.
// The programs use the pipe only when the Windows service manager reports the service "ROGGamingCenterService" running
// (their StartROGGamingCenterService), so it must be installed as that service; --console only serves the pipe for a
// look by hand.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Management;
using System.ServiceProcess;
using System.Threading;
using ValraRen.ROGHelper;
using ValraRen.ROGHelper.TuningInformation;
using ValraRenLibrary.ROGRegistry;
using ValraRenCommonLibrary.ROGGPUInformation;

namespace ROGGamingCenterService
{
    public class ROGGamingCenterPipeServer
    {
        private volatile bool g_IsRunning;
        private TimeSpan g_LastBusyTime = TimeSpan.Zero;
        private DateTime g_LastSampleTime = DateTime.MinValue;
        private readonly object g_MeasureLock = new object();
        private Timer g_TurboGearTimer;

        // the tuning items answered: the default value first, then the supported values
        private static readonly Dictionary<UInt32, decimal[]> g_TuningItems = new Dictionary<UInt32, decimal[]>()
        {
            { ROGTuningItems.ReferenceClock, new decimal[] { 100m, 100m, 101m, 102m, 103m } },
            { ROGTuningItems.CPUCorVoltage, new decimal[] { 1200m, 1000m, 1100m, 1200m, 1300m, 1400m, 1500m } },
            { ROGTuningItems.ProcesssorCacheRatio, Ratios(40m) },
            { ROGTuningItems.CPUMultiplierActiveCore1, Ratios(41m) },
            { ROGTuningItems.CPUMultiplierActiveCore2, Ratios(41m) },
            { ROGTuningItems.CPUMultiplierActiveCore3, Ratios(40m) },
            { ROGTuningItems.CPUMultiplierActiveCore4, Ratios(39m) }
        };

        private static decimal[] Ratios(decimal defaultValue)
        {
            decimal[] values = new decimal[39];
            values[0] = defaultValue;
            for (int ratio = 8; ratio <= 45; ratio++)
            {
                values[ratio - 7] = ratio;
            }
            return values;
        }

        public void Start()
        {
            g_IsRunning = true;
            new Thread(ServeLoop) { IsBackground = true }.Start();
            g_TurboGearTimer = new Timer(ApplyTurboGearMode, null, 0, 1000);
        }

        public void Stop()
        {
            g_IsRunning = false;
            g_TurboGearTimer.Dispose();
        }

        // applies the TurboGear mode the gaming centre saved (TurboGearMode) as the one in force (RealTurboGearMode)
        private void ApplyTurboGearMode(object state)
        {
            try
            {
                int mode = ROGRegSetting.GetTurboGearMode();
                if (mode >= 1 && mode <= 4 && mode != ROGRegSetting.GetRealTurboGearMode())
                {
                    ROGRegSetting.SetRealTurboGearMode(mode);
                }
            }
            catch (Exception)
            {
            }
        }

        private void ServeLoop()
        {
            while (g_IsRunning)
            {
                try
                {
                    NamedPipeServerStream pipe = new NamedPipeServerStream("ROGGamingCenterPipeAsync", PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte);
                    pipe.WaitForConnection();
                    new Thread(() => ServeClient(pipe)) { IsBackground = true }.Start();
                }
                catch (IOException)
                {
                }
            }
        }

        private void ServeClient(NamedPipeServerStream pipe)
        {
            try
            {
                using (pipe)
                {
                    Serve(pipe);
                }
            }
            catch (IOException)
            {
            }
        }

        private void Serve(Stream pipe)
        {
            byte[] request = new byte[5];
            int tuningItems = 0;
            while (pipe.Read(request, 0, request.Length) == request.Length)
            {
                MemoryStream reply = new MemoryStream();
                if (request[0] == 0xA0)
                {
                    reply.WriteByte(0x0A);
                    reply.WriteByte(request[1]);
                    ASUSCPUInformation information;
                    lock (g_MeasureLock)
                    {
                        information = MeasureCPU();
                    }
                    ReadClocks(information);
                    ASUSCPUInformation.WriteToStream(ref information, reply);
                }
                else if (request[0] == 0xB0)
                {
                    reply.WriteByte(0x0B);
                    reply.WriteByte(request[1]);
                    ASUSGPUInformationList graphicsCards = new ASUSGPUInformationList() { Count = 0, GPUInformation = new ASUSGPUInformation[0] };
                    ASUSGPUInformationList.WriteToStream(ref graphicsCards, reply);
                }
                else if (request[0] == 0xA1 && tuningItems == 0)
                {
                    // the count of the tuning items that follow, each answered on its own
                    tuningItems = request[1];
                    continue;
                }
                else if (request[0] == 0xA1)
                {
                    tuningItems--;
                    decimal[] values;
                    if (!g_TuningItems.TryGetValue(BitConverter.ToUInt32(request, 1), out values))
                    {
                        values = new decimal[0];
                    }
                    reply.WriteByte(0x1A);
                    BinaryWriter writer = new BinaryWriter(reply);
                    writer.Write(16 * values.Length);
                    foreach (decimal value in values)
                    {
                        writer.Write(value);
                    }
                }
                else
                {
                    return;
                }
                pipe.Write(reply.ToArray(), 0, (int)reply.Length);
                pipe.Flush();
            }
        }

        private ASUSCPUInformation MeasureCPU()
        {
            ASUSCPUInformation information = new ASUSCPUInformation((uint)Environment.ProcessorCount);
            TimeSpan busyTime = TimeSpan.Zero;
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    busyTime += process.TotalProcessorTime;
                }
                catch (Exception)
                {
                }
            }
            DateTime now = DateTime.UtcNow;
            if (g_LastSampleTime != DateTime.MinValue && now > g_LastSampleTime)
            {
                double load = (busyTime - g_LastBusyTime).TotalMilliseconds / ((now - g_LastSampleTime).TotalMilliseconds * Environment.ProcessorCount) * 100.0;
                information.CPUUsage = (float)Math.Max(0.0, Math.Min(100.0, load));
            }
            g_LastBusyTime = busyTime;
            g_LastSampleTime = now;
            return information;
        }

        // the clocks Windows reports, in MHz (no shared state: read outside the measuring lock)
        private static void ReadClocks(ASUSCPUInformation information)
        {
            try
            {
                using (ManagementObjectSearcher processors = new ManagementObjectSearcher("SELECT CurrentClockSpeed, MaxClockSpeed FROM Win32_Processor"))
                {
                    foreach (ManagementBaseObject processor in processors.Get())
                    {
                        information.CPUFrequency.Current = Convert.ToInt32(processor["CurrentClockSpeed"]);
                        information.CPUFrequency.Maximum = Convert.ToInt32(processor["MaxClockSpeed"]);
                    }
                }
                using (ManagementObjectSearcher modules = new ManagementObjectSearcher("SELECT Speed, ConfiguredClockSpeed FROM Win32_PhysicalMemory"))
                {
                    foreach (ManagementBaseObject module in modules.Get())
                    {
                        int speed = Convert.ToInt32(module["Speed"]);
                        int configured = Convert.ToInt32(module["ConfiguredClockSpeed"] ?? speed);
                        information.MemoryFrequency.Maximum = Math.Max(information.MemoryFrequency.Maximum, speed);
                        information.MemoryFrequency.Current = Math.Max(information.MemoryFrequency.Current, configured);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

    public class Program : ServiceBase
    {
        private readonly ROGGamingCenterPipeServer g_Server = new ROGGamingCenterPipeServer();

        public Program()
        {
            ServiceName = "ROGGamingCenterService";
        }

        protected override void OnStart(string[] args)
        {
            g_Server.Start();
        }

        protected override void OnStop()
        {
            g_Server.Stop();
        }

        public static void Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "--console")
            {
                Program program = new Program();
                program.g_Server.Start();
                Console.WriteLine("ROGGamingCenterPipeAsync is served; press Enter to stop.");
                Console.ReadLine();
                program.g_Server.Stop();
            }
            else
            {
                ServiceBase.Run(new Program());
            }
        }
    }
}
