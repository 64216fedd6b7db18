/*
 * Defines fixed-order binary records for CPU, memory, fan and per-core sensor readings, and a
 * named-pipe client that asks a local service for proposed values of a fixed list of tuning items.
 * Each record type writes and reads its fields through BinaryWriter and BinaryReader in the same
 * order, and ASUSCPUInformation chains these calls into one message prefixed by its core count.
 * The tuning client starts the service if needed, then runs a BackgroundWorker. The worker sends
 * one request per item ID from ROGTuningItems and raises PipeMessage for each decoded reply,
 * followed by end-of-run calls whose ID is UInt32.MaxValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Pipes;

namespace ValraRen.ROGHelper
{
    #region ROG Monitor Information
    /// <summary>
    /// Serialized as three Int32 values in the order Minimum, Maximum, Current (12 bytes);
    /// ReadFromStream must consume them in that same order.
    /// </summary>
    public struct Frequency
    {
        public int Minimum;
        public int Maximum;
        public int Current;

        public static void WriteToStream(ref Frequency writestruct,BinaryWriter writer)
        {
            writer.Write(writestruct.Minimum);
            writer.Write(writestruct.Maximum);
            writer.Write(writestruct.Current);
        }

        public static Frequency ReadFromStream(BinaryReader reader)
        {
            return new Frequency() { Minimum = reader.ReadInt32(), Maximum = reader.ReadInt32(), Current = reader.ReadInt32() };
        }
    };

    /// <summary>
    /// Same three-field layout as Frequency, but each field is a 4-byte float.
    /// </summary>
    public struct Voltage
    {
        public float Minimum;
        public float Maximum;
        public float Current;

        public static void WriteToStream(ref Voltage writestruct, BinaryWriter writer)
        {
            writer.Write(writestruct.Minimum);
            writer.Write(writestruct.Maximum);
            writer.Write(writestruct.Current);
        }

        public static Voltage ReadFromStream(BinaryReader reader)
        {
            return new Voltage() { Minimum = reader.ReadSingle(), Maximum = reader.ReadSingle(), Current = reader.ReadSingle() };
        }
    };

    /// <summary>
    /// Same three-field layout, with each field stored as a 4-byte unsigned integer.
    /// </summary>
    public struct PRM
    {
        public uint Minimum;
        public uint Maximum;
        public uint Current;

        public static void WriteToStream(ref PRM writestruct, BinaryWriter writer)
        {
            writer.Write(writestruct.Minimum);
            writer.Write(writestruct.Maximum);
            writer.Write(writestruct.Current);
        }

        public static PRM ReadFromStream(BinaryReader reader)
        {
            return new PRM() { Minimum = reader.ReadUInt32(), Maximum = reader.ReadUInt32(), Current = reader.ReadUInt32() };
        }
    };

    /// <summary>
    /// Serialized as a 2-byte temperature followed by a 4-byte float usage, 6 bytes per core.
    /// </summary>
    public struct ASUSCPUCoreInformation
    {
        public Int16 CoreTemp;
        public float CoreUsage;

        public static void WriteToStream(ref ASUSCPUCoreInformation writestruct,BinaryWriter writer)
        {
            writer.Write(writestruct.CoreTemp);
            writer.Write(writestruct.CoreUsage);
        }

        public static ASUSCPUCoreInformation ReadFromStream(BinaryReader reader)
        {
            return new ASUSCPUCoreInformation() { CoreTemp = reader.ReadInt16(), CoreUsage = reader.ReadSingle() };
        }
    };

    /// <summary>
    /// The per-core array length is written first so the reader can size the array before reading
    /// the core entries.
    /// </summary>
    public class ASUSCPUInformation
    {
        public Frequency CPUFrequency;
        public Frequency MemoryFrequency;
        public Voltage CPUVoltage;
        public PRM FanSpeed;
        public float CPUUsage;
        public Int16 CPUTemp;
        public ASUSCPUCoreInformation[] CPUCoreInformation;
        public uint GPUFanSpeed;

        /// <summary>
        /// Each core entry starts zeroed until it is filled in or read from a stream.
        /// </summary>
        public ASUSCPUInformation(uint CoreCount) {
            CPUCoreInformation = new ASUSCPUCoreInformation[CoreCount];
        }

        /// <summary>
        /// Layout is count, two Frequency records, Voltage, PRM, usage, temperature, the core
        /// entries, then GPU fan speed, which comes to 62 + 6 × cores bytes. For example, 4 cores
        /// give 62 + 24 = 86 bytes.
        /// </summary>
        public static void WriteToStream(ref ASUSCPUInformation toWrite, Stream where)
        {
            BinaryWriter writer = new BinaryWriter(where);
            writer.Write(toWrite.CPUCoreInformation.Length);
            Frequency.WriteToStream(ref toWrite.CPUFrequency, writer);
            Frequency.WriteToStream(ref toWrite.MemoryFrequency,writer);
            Voltage.WriteToStream(ref toWrite.CPUVoltage, writer);
            PRM.WriteToStream(ref toWrite.FanSpeed, writer);
            writer.Write(toWrite.CPUUsage);
            writer.Write(toWrite.CPUTemp);
            for (int iter = 0; iter < toWrite.CPUCoreInformation.Length; ++iter)
            {
                ASUSCPUCoreInformation.WriteToStream(ref toWrite.CPUCoreInformation[iter], writer);
            }
            writer.Write(toWrite.GPUFanSpeed);
        }

        /// <summary>
        /// Mirrors WriteToStream field for field. Any exception, such as the stream ending early,
        /// discards the partially built object and returns null.
        /// </summary>
        public static ASUSCPUInformation ReadFromStream(Stream from)
        {
            ASUSCPUInformation retVal = null;
            try
            {
                BinaryReader reader = new BinaryReader(from);
                // The count was written as a signed Int32 from the array Length and is
                // reinterpreted here as unsigned to size the array.
                uint CoreCount = (uint)reader.ReadInt32();
                retVal = new ASUSCPUInformation(CoreCount);
                retVal.CPUFrequency = Frequency.ReadFromStream(reader);
                retVal.MemoryFrequency = Frequency.ReadFromStream(reader);
                retVal.CPUVoltage = Voltage.ReadFromStream(reader);
                retVal.FanSpeed = PRM.ReadFromStream(reader);
                retVal.CPUUsage = reader.ReadSingle();
                retVal.CPUTemp = reader.ReadInt16();
                for (ulong iter = 0; iter < CoreCount; ++iter)
                {
                    retVal.CPUCoreInformation[iter] = ASUSCPUCoreInformation.ReadFromStream(reader);
                }
                retVal.GPUFanSpeed = reader.ReadUInt32();
            }
            catch (Exception)
            {
                retVal = null;
            }
            return retVal;
        }
    }
    #endregion
}

namespace ValraRen.ROGHelper.TuningInformation
{
    #region Delegate
    // Define our subscriptions
    public delegate void DelegateMessage(UInt32 TuningID, decimal DefaultValue, List<decimal> Reply);
    #endregion
    #region ROG Event Tuning
    /// <summary>
    /// Each call to ReadProposedValues delivers its results asynchronously through PipeMessage,
    /// which is raised on the worker thread for each item and on the completion thread at the end.
    /// </summary>
    public class ROGCPUTuningByAsyncNamedPipe
    {
        public event DelegateMessage PipeMessage;

        private NamedPipeClientStream namedPipeClientAsyncStream = null;
        private System.ComponentModel.BackgroundWorker _background;

        public ROGCPUTuningByAsyncNamedPipe()
        {
            _background = new System.ComponentModel.BackgroundWorker();
            _background.DoWork += _background_DoWork;
            _background.RunWorkerCompleted += _background_RunWorkerCompleted;
        }

        ~ROGCPUTuningByAsyncNamedPipe()
        {
            this.Close();
        }

        /// <summary>
        /// Static, so once one instance finds the service running, all later instances skip the
        /// service check.
        /// </summary>
        static bool ROGGamingCenterServiceIsRunning = false;

        /// <summary>
        /// Returns true only if the service is already running. If it was stopped, the method
        /// requests a start and still returns false, so the caller retries on a later call. Any
        /// other state, or a failure to query, also returns false.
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
                    else if (Service.Status == System.ServiceProcess.ServiceControllerStatus.Stopped)
                    {
                        Service.Start();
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
        /// Returns true only when the background read was started. The results arrive later through
        /// PipeMessage, not through this return value.
        /// </summary>
        public bool ReadProposedValues()
        {
            bool bRetVal = false;
            try
            {
                if (false == ROGGamingCenterServiceIsRunning)
                    ROGGamingCenterServiceIsRunning = StartROGGamingCenterService();

                if (ROGGamingCenterServiceIsRunning)
                {
                    namedPipeClientAsyncStream = new NamedPipeClientStream(".", "ROGGamingCenterPipeAsync", PipeDirection.InOut, PipeOptions.Asynchronous);
                    // A newly created client stream is not yet connected, so this branch starts
                    // the worker. If the worker is already busy, RunWorkerAsync throws and the
                    // catch leaves the result false.
                    if (!namedPipeClientAsyncStream.IsConnected)
                    {
                        _background.RunWorkerAsync();
                        bRetVal = true;
                    }
                }
            }
            catch (Exception) { }
            return bRetVal;
        }

        /// <summary>
        /// Fires after every worker run, including ones that failed to connect. It sends ID
        /// UInt32.MaxValue with no list, so listeners can treat that ID as the end of a run.
        /// </summary>
        void _background_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (null != PipeMessage)
            {
                PipeMessage.Invoke(UInt32.MaxValue, (decimal)UInt32.MaxValue, null);
            }
        }

        /// <summary>
        /// Exceptions, including a connect timeout, are swallowed here. The completion handler
        /// still signals the end of the run.
        /// </summary>
        void _background_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Waits at most 1000 ms for the server before throwing.
                namedPipeClientAsyncStream.Connect(1000);
                namedPipeClientAsyncStream.ReadMode = PipeTransmissionMode.Byte;
                UInt32[] Values = ROGTuningItems.GetROGTuningItems();
                decimal DefaultValue;
                DefaultValue = new decimal();
                // The opening 5-byte message carries the 0xa1 marker and the item count in one
                // byte, and the remaining three bytes are zero. The count fits in a byte because
                // the item list has seven entries.
                byte[] Buffer = new byte[5]; Buffer[0] = 0xa1; Buffer[1] = ((byte)Values.Length);
                namedPipeClientAsyncStream.Write(Buffer, 0, Buffer.Length);
                for (UInt32 Iter2 = 0; Iter2 < Values.Length; ++Iter2)
                {
                    Buffer[0] = 0xa1;
                    // Each request reuses the buffer: 0xa1 followed by the 4-byte item ID in the
                    // machine's byte order.
                    Array.Copy(BitConverter.GetBytes(Values[Iter2]), 0, Buffer, 1, sizeof(UInt32));
                    namedPipeClientAsyncStream.Write(Buffer, 0, Buffer.Length);
                    byte[] ReplyBuffer = new byte[5];
                    if (namedPipeClientAsyncStream.Read(ReplyBuffer, 0, ReplyBuffer.Length) == ReplyBuffer.Length)
                    {
                        // A reply header is the 0x1a marker and then an Int32 byte count for the
                        // decimals that follow. A short read or a different marker skips the item
                        // without raising PipeMessage.
                        Int32 Lenght = BitConverter.ToInt32(ReplyBuffer, 1);

                        if (ReplyBuffer[0] == (byte)0x1a && Lenght > 0)
                        {
                            // BinaryReader.ReadDecimal consumes 16 bytes, so the byte count is
                            // spent 16 bytes at a time.
                            int Offset = 16;
                            BinaryReader msRead = new BinaryReader(namedPipeClientAsyncStream);
                            DefaultValue = msRead.ReadDecimal();
                            // For example, a length of 48 reads the default value, leaves 32, then
                            // reads two more decimals before reaching 0.
                            Lenght -= Offset;
                            List<decimal> Values2 = new List<decimal>();
                            while (Lenght > 0)
                            {
                                Values2.Add(msRead.ReadDecimal());
                                Lenght -= Offset;
                            }
                            //Values2 won't be null
                            if (null != PipeMessage)
                            {
                                PipeMessage.Invoke(Values[Iter2], DefaultValue, Values2);
                            }
                            
                        }
                    }
                }

                namedPipeClientAsyncStream.Dispose();
                namedPipeClientAsyncStream.Close();
                namedPipeClientAsyncStream = null;
                if (null != PipeMessage)
                {
                    // On success, listeners see a second end-of-run call. This one carries a
                    // default of 0, while the completion handler's call carries UInt32.MaxValue as
                    // the default.
                    PipeMessage.Invoke(UInt32.MaxValue, 0, null);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Safe to call repeatedly, because the field is cleared and later calls find it null. The
        /// finalizer also calls this method.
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

        /// <summary>
        /// True while a worker run is in progress, that is, between ReadProposedValues starting it
        /// and the completion handler running.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _background != null && _background.IsBusy;
            }
        }
    }
    #endregion
}

namespace ValraRen.ROGHelper.TuningInformation
{
    #region Independent Tuning Items
    /// <summary>
    /// Item IDs sent to the pipe service. Values[i] in the worker matches each reply to the ID that
    /// was requested.
    /// </summary>
    public static class ROGTuningItems
    {
        public const UInt32 ReferenceClock = 1;
        public const UInt32 CPUCorVoltage = 2;
        public const UInt32 ProcesssorCacheRatio = 76;
        public const UInt32 CPUMultiplierActiveCore1 = 29;
        public const UInt32 CPUMultiplierActiveCore2 = 30;
        public const UInt32 CPUMultiplierActiveCore3 = 31;
        public const UInt32 CPUMultiplierActiveCore4 = 32;
        
        /// <summary>
        /// Returns a new array on every call. The worker depends on this order to pair each reply
        /// with its ID.
        /// </summary>
        public static UInt32[] GetROGTuningItems()
        {
            return new UInt32[7] { ReferenceClock, CPUCorVoltage, ProcesssorCacheRatio,CPUMultiplierActiveCore1,CPUMultiplierActiveCore2,CPUMultiplierActiveCore3,CPUMultiplierActiveCore4 };
        }
    }
    #endregion
}
