/*
 * Reads CPU and memory monitoring data from a local Windows service over a named pipe and exposes
 * it through read-only properties. GetCPUInformation makes sure the service is running, starting
 * it if it is stopped, opens a pipe client, writes a short request, reads one reply asynchronously
 * and parses it into CPUInformation, completing the returned Task with whether that produced data.
 * The properties and per-core methods all read that cached snapshot and return 0 while none
 * exists. Close releases the pipe and is also called from the finalizer.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace ValraRen.ROGHelper.MonitorInformation
{
    public class ROGCPUMonitorByAsyncNamedPipe
    {
        #region Private Variables
        private NamedPipeClientStream namedPipeClientAsyncStream = null;
        /// <summary>
        /// Static, so the service check is shared by every instance; once true it is never checked
        /// again.
        /// </summary>
        static bool ROGGamingCenterServiceIsRunning = false;
        /// <summary>
        /// Snapshot from the last reply with a valid header; each such reply replaces it, even with
        /// a null parse result.
        /// </summary>
        private ASUSCPUInformation CPUInformation = null;
        #endregion

        #region Public Properties
        /// <summary>
        /// Each getter below returns 0 while no snapshot has been read.
        /// </summary>
        public int CPUMaximumFrequency
        {
            get
            {
                if(null != CPUInformation)
                    return CPUInformation.CPUFrequency.Maximum;

                return 0;
            }
        }

        public int MemoryMaximumFrequency
        {
            get
            {
                if (null != CPUInformation)
                    return CPUInformation.MemoryFrequency.Maximum;

                return 0;
            }
        }

        public float CPUMaximumVoltage
        {
            get
            {
                if (null != CPUInformation)
                    return CPUInformation.CPUVoltage.Maximum;

                return 0;
            }
        }

        public int CPUFrequency
        {
            get
            {
                if (null != CPUInformation)
                    return CPUInformation.CPUFrequency.Current;

                return 0;
            }
        }

        public int MemoryFrequency
        {
            get
            {
                if (null != CPUInformation)
                    return CPUInformation.MemoryFrequency.Current;

                return 0;
            }
        }

        public float CPUVoltage
        {
            get
            {
                if (null != CPUInformation)
                    return CPUInformation.CPUVoltage.Current;

                return 0;
            }
        }

        public UInt32 CPUFanSpeed
        {
            get
            {
                if (null != CPUInformation)
                    return CPUInformation.FanSpeed.Current;

                return 0;
            }
        }

        public float CPUUsage
        {
            get
            {
                if (null != CPUInformation)
                    return CPUInformation.CPUUsage;
                return 0;
            }
        }

        /// <summary>
        /// Counts the entries in the snapshot's per-core array.
        /// </summary>
        public int CPUCoreCount
        {
            get
            {
                if (null != CPUInformation)
                    return CPUInformation.CPUCoreInformation.Length;
                return 0;
            }
        }

        /// <summary>
        /// An index at or past the core count returns 0; e.g. Index 8 with 8 cores gives 0.
        /// </summary>
        public int CPUCoreTmep(int Index)
        {
            // The Int16 core temperature is widened to int on return.
            Int16 retVal = 0;
            if (null != CPUInformation && null != CPUInformation.CPUCoreInformation && Index < CPUInformation.CPUCoreInformation.Length)
            {
                retVal = CPUInformation.CPUCoreInformation[Index].CoreTemp;
            }
            return retVal;
        }

        public float CPUCoreUsage(int Index)
        {
            float retVal = 0;
            // Same bounds rule as CPUCoreTmep: an index at or past the core count gives 0.
            if (null != CPUInformation && null != CPUInformation.CPUCoreInformation && Index < CPUInformation.CPUCoreInformation.Length)
            {
                retVal = CPUInformation.CPUCoreInformation[Index].CoreUsage;
            }
            return retVal;
        }
        #endregion

        public ROGCPUMonitorByAsyncNamedPipe()
        {

        }

        /// <summary>
        /// Runs Close so the pipe is released even if the caller never closes it.
        /// </summary>
        ~ROGCPUMonitorByAsyncNamedPipe()
        {
            this.Close();
        }

        /// <summary>
        /// True when the service is already running, or when it was stopped or stopping and reaches
        /// Running within 3 seconds; other states such as StartPending give false, and any
        /// exception, e.g. the service not being installed, also gives false.
        /// </summary>
        public bool StartROGGamingCenterService()
        {
            bool bRetVal = false;
            try
            {
                using (System.ServiceProcess.ServiceController Service = new System.ServiceProcess.ServiceController("ROGGamingCenterService"))
                {
                    if (Service.Status == System.ServiceProcess.ServiceControllerStatus.Running)
                    {
                        bRetVal = true;
                    }
                    else if (Service.Status == System.ServiceProcess.ServiceControllerStatus.Stopped || Service.Status == System.ServiceProcess.ServiceControllerStatus.StopPending)
                    {
                        Service.Start();
                        // On timeout WaitForStatus throws a TimeoutException, which the catch
                        // turns into false.
                        Service.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, (new TimeSpan(0, 0, 0, 3)));
                        // ServiceController caches Status, so Refresh is needed to read the
                        // current state.
                        Service.Refresh();
                        bRetVal = Service.Status == System.ServiceProcess.ServiceControllerStatus.Running;
                    }
                }
            }
            catch (Exception)
            {
                bRetVal = false;
            }
            return bRetVal;
        }

        /// <summary>
        /// The Task completes false when the service can't be started, the pipe doesn't connect
        /// within 1 second, or the write or read fails; it completes true only when a reply with
        /// the expected header parses into a non-null snapshot.
        /// </summary>
        public Task<bool> GetCPUInformation(bool IsFullInformation)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            bool bRetVal = false;
            try
            {
                if (false == ROGGamingCenterServiceIsRunning)
                    ROGGamingCenterServiceIsRunning = StartROGGamingCenterService();

                if (ROGGamingCenterServiceIsRunning)
                {
                    // Each call opens a fresh client to the pipe on the local machine.
                    namedPipeClientAsyncStream = new NamedPipeClientStream(".", "ROGGamingCenterPipeAsync", PipeDirection.InOut);
                    if (!namedPipeClientAsyncStream.IsConnected)
                    {
                        // Connect throws after 1000 ms without a server; the outer catch then
                        // completes the Task with false.
                        namedPipeClientAsyncStream.Connect(1000);
                        namedPipeClientAsyncStream.ReadMode = PipeTransmissionMode.Byte;
                    }

                    // The request puts a fixed marker in byte 0 and a selector in byte 1, 2 for
                    // full and 1 for short information; five bytes are sent, the last three left
                    // at zero, and the same buffer later receives the reply.
                    var buffer = new byte[1024];
                    buffer[0] = 0xa0;
                    if (IsFullInformation)
                        buffer[1] = 2;
                    else
                        buffer[1] = 1;

                    // The callbacks run after this method has returned, so callers must await the
                    // Task before reading the properties.
                    namedPipeClientAsyncStream.BeginWrite(buffer, 0, 5, (asyncResult => {
                        try
                        {
                            namedPipeClientAsyncStream.EndWrite(asyncResult);
                            namedPipeClientAsyncStream.BeginRead(buffer, 0, 1024, (asynchResult => {
                                try
                                {
                                    namedPipeClientAsyncStream.EndRead(asynchResult);
                                    // A reply is accepted only if byte 0 is 0x0A and byte 1 is 1
                                    // or 2; e.g. a reply starting 0x0A, 0x02 is parsed from offset
                                    // 2.
                                    if (buffer[0] == 0x0A)
                                    {
                                        if (buffer[1] == 1 || buffer[1] == 2)
                                        {
                                            namedPipeClientAsyncStream.Close();

                                            // The stream covers offsets 2 to 1023 of the buffer,
                                            // so at most 1022 payload bytes are parsed, including
                                            // any zero bytes the reply did not fill.
                                            MemoryStream mstream = new MemoryStream(buffer, 2, buffer.Length - 2);
                                            CPUInformation = ASUSCPUInformation.ReadFromStream(mstream);
                                            if (null != CPUInformation)
                                            {
                                                bRetVal = true;
                                            }
                                            taskCompletionSource.SetResult(bRetVal);
                                        }
                                    }
                                    // Completes false for a reply with the wrong header; when
                                    // SetResult already ran above, TrySetResult leaves the result
                                    // unchanged.
                                    taskCompletionSource.TrySetResult(bRetVal);
                                }
                                catch (Exception) {
                                    taskCompletionSource.SetResult(bRetVal);
                                }
                            }), buffer);
                        }
                        catch (Exception) {
                            taskCompletionSource.SetResult(bRetVal);
                        }
                    }), null);
                }
                else
                {
                    taskCompletionSource.SetResult(bRetVal);
                }
            }
            catch (Exception)
            {
                taskCompletionSource.SetResult(bRetVal);
            }
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Can be called more than once: after the first call the field is null and later calls do
        /// nothing.
        /// </summary>
        public void Close()
        {
            if (namedPipeClientAsyncStream != null)
            {
                namedPipeClientAsyncStream.Close();
                namedPipeClientAsyncStream.Dispose();
            }
            namedPipeClientAsyncStream = null;
        }
    }
}
