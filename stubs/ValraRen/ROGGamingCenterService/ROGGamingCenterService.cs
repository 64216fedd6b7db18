// Stand-in for the vendor's Windows service "ROGGamingCenterService" and its named pipe "ROGGamingCenterPipeAsync",
// which cannot be had here. It answers the monitor requests of ROGCPUMonitorByAsyncNamedPipe (0xA0 -> 0x0A + CPU
// information) and ROGMonitorByAsyncNamedPipe (0xB0 -> 0x0B + GPU information) and the tuning-item requests of
// ROGCPUTuningByAsyncNamedPipe (0xA1 -> 0x1A with no value). It measures the processor's core count and load; it has no
// sensor, so frequencies, voltages, fan speeds and temperatures are 0, and it sees no graphics card.
// Install it as the service "ROGGamingCenterService", or run it with --console.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.ServiceProcess;
using System.Threading;
using ValraRen.ROGHelper;
using ValraRenCommonLibrary.ROGGPUInformation;

namespace ROGGamingCenterService
{
    public class ROGGamingCenterPipeServer
    {
        private volatile bool g_IsRunning;
        private TimeSpan g_LastBusyTime = TimeSpan.Zero;
        private DateTime g_LastSampleTime = DateTime.MinValue;

        public void Start()
        {
            g_IsRunning = true;
            new Thread(ServeLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            g_IsRunning = false;
        }

        private void ServeLoop()
        {
            while (g_IsRunning)
            {
                try
                {
                    using (NamedPipeServerStream pipe = new NamedPipeServerStream("ROGGamingCenterPipeAsync", PipeDirection.InOut, 4, PipeTransmissionMode.Byte))
                    {
                        pipe.WaitForConnection();
                        Serve(pipe);
                    }
                }
                catch (IOException)
                {
                }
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
                    ASUSCPUInformation information = MeasureCPU();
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
                    reply.Write(new byte[] { 0x1A, 0, 0, 0, 0 }, 0, 5);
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
