namespace BravaRex.HardwareServices
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using BravaRex.Common;
    using BravaRex.Common.Privileges;

    /// <summary>
    /// Defines the implementation of the OC_MAILBOX hardware service
    /// </summary>
    public class OcMailboxService : IOcMailboxService, IDisposable
    {
        /// <summary>
        /// The IO control used to send a request to the driver to notify the graphics driver of a
        /// domain change
        /// </summary>
        private const uint OcMailBoxIoctl = 0x917;

        /// <summary>
        /// The IO control used to send a request to the driver to notify the graphics driver of a
        /// Graphics Driver reset
        /// </summary>
        private const uint GfxDriverResetRequestIoctl = 0x920;

        /// <summary>
        /// The error code for the kernal that no error has been encountered when submitting a
        /// mailbox request
        /// </summary>
        private const long ErrorIOPendingCode = 997L;

        /// <summary>
        /// Insufficient Privileges
        /// </summary>
        private const uint AccessDeniedCode = 5;

        /// <summary>
        /// The error code for the kernal to indicate that the IO is still in progress
        /// </summary>
        private const uint ErrorIOIncomplete = 996; // 0x000003E4 || From WinError.h

        /// <summary>
        /// The error code for the kernal to indicate that the IO Operation was aborted
        /// </summary>
        private const uint ErrorOperationAborted = 995;

        /// <summary>
        /// The Soc Mailbox Address
        /// </summary>
        private const uint OcMailBoxAddress = 0x150;

        /// <summary>
        /// Reserved bits
        /// </summary>
        private const byte Reserved = 0x80; // Bits set to 1

        /// <summary>
        /// The MSR write delay in milliseconds
        /// </summary>
        private const int ReadyBusyBitWaitTimeout = 100;

        /// <summary>
        /// The thread sleep duration for polling the ready busy bit when
        /// writing to the OC mailbox
        /// </summary>
        private const int ReadyBusyPollThreadSleepDuration = 1;

        /// <summary>
        /// The maximum number of times for polling the ready busy bit
        /// </summary>
        private const int ReadyBusyMaxPollCount = 5;

        /// <summary>
        /// Bit in the msr write command that needs to be always set to 1
        /// </summary>
        private const ulong ReservedUlong = (ulong)1 << 63;

        /// <summary>
        /// Avx Write mask
        /// </summary>
        private const ulong AvxControlWriteMask = 0xFFFFFFFFFFFFFFE0;

        /// <summary>
        /// An instance of the bios driver wrapper
        /// </summary>
        private IDriverWrapper biosDriver;

        /// <summary>
        /// The MSR service instance
        /// </summary>
        private IMsrService msrService;

        /// <summary>
        /// The ReadyBusy bit from the oc mailbox msr
        /// </summary>
        private ReadBusyBit readyBusyBit;
        
        /// <summary>
        /// Initializes a new instance of the OcMailboxService class.
        /// </summary>
        /// <param name="driver">OC_MAILBOX hardware service</param>
        /// <param name="service">MSR service instance</param>
        public OcMailboxService(IDriverWrapper driver, IMsrService service)
        {
            this.biosDriver = driver;
            this.msrService = service;
        }

        /// <summary>
        /// Read Mailbox Function
        /// </summary>
        /// <param name="command">SoC Mailbox Command</param>
        /// <param name="param1">The param 1 value of the mailbox submission</param>
        /// <param name="param2">The param 2 value of the mailbox submission</param>
        /// <returns>The OC Mailbox Reponse</returns>
        public uint ReadMailbox(byte command, byte param1, byte param2)
        {
            // SubmitMailboxCommand logs and absorbs its own failures, so a failed request comes
            // back as response values rather than as an exception. Data stays 0 when the request
            // failed before the result was read.
            MailboxResponse mailboxResponse = new MailboxResponse();

            // Every request word uses the same layout: bit 63 set, command in bits 32-39, param1
            // in bits 40-47, param2 in bits 48-55, and data in the low 32 bits, which stay zero
            // for reads. For example, command 0x10, param1 0x01 and param2 0x00 give
            // 0x8000011000000000.
            Log.LogInformation("Reading mailbox command {0}, Param1 {1}, Param2 {2} ", command.ToString("X"), param1.ToString("X"), param2.ToString("X"));

            // Construct a packet for OC Mailbox MSR 0x150 Commands
            ulong writeControl = ReservedUlong | ((ulong)command << 32) | ((ulong)param1 << 40) | ((ulong)param2 << 48);

            try
            {
                // Send the command to the driver
                mailboxResponse = this.SubmitMailboxCommand(writeControl, false);
            }
            catch (Exception ex)
            {
                // Unlike the other read and write methods, this one only logs and does not
                // rethrow. The caller then receives the Data of the default response, which is 0.
                Log.LogError(ex.ToString() + string.Format("Exception reading OC_MAILBOX Command {0}, Param1 {1}, Param2 {2} ", command, param1, param2));
            }

            // Return the result to the caller
            return mailboxResponse.Data;
        }

        /// <summary>
        /// Read Multicore Mailbox Function
        /// </summary>
        /// <param name="command">SoC Mailbox Command</param>
        /// <param name="param1">The param 1 value of the mailbox submission</param>
        /// <param name="param2">The param 2 value of the mailbox submission</param>
        /// <returns>The OC Mailbox Response</returns>
        public uint ReadMulitiCoreMailbox(byte command, byte param1, byte param2)
        {
            MailboxResponse mailboxResponse = new MailboxResponse();

            Log.LogInformation("Reading MultiCore mailbox command {0}, Param1 {1}, Param2 {2} ", command.ToString("X"), param1.ToString("X"), param2.ToString("X"));

            // Construct a packet for OC Mailbox MSR 0x150 Commands
            ulong writeControl = ReservedUlong | ((ulong)command << 32) | ((ulong)param1 << 40) | ((ulong)param2 << 48);

            // Passing true makes SubmitMailboxCommand issue the request through
            // WriteRawMultiCoreMsr instead of WriteRawMsr.
            try
            {
                // Send the command to the driver
                mailboxResponse = this.SubmitMailboxCommand(writeControl, true);
                Log.LogInformation("Reading MultiCore mailbox command {0}", mailboxResponse.Data.ToString("X"));
            }
            catch (Exception ex)
            {
                Log.LogCritical(ex, string.Format("Exception reading OC_MAILBOX Command {0}, Param1 {1}, Param2 {2} ", command.ToString("X"), param1.ToString("X"), param2.ToString("X")));
                // The original exception is kept as the inner exception. Callers see only
                // DriverAccessException from this method.
                throw new DriverAccessException(string.Format("Exception reading OC_MAILBOX from driver Command {0}, Param1 {1}, Param2 {2} ", command.ToString("X"), param1, param2), ex);
            }

            // Return the result to the caller
            return mailboxResponse.Data;
        }

        /// <summary>
        /// Read Mailbox Function
        /// </summary>
        /// <param name="command">SoC Mailbox Command</param>
        /// <param name="param1">The param 1 value of the mailbox submission</param>
        /// <param name="param2">The param 2 value of the mailbox submission</param>
        /// <returns>The OC Mailbox Response</returns>
        public uint ReadMailboxForCompletionCode(byte command, byte param1, byte param2)
        {
            // This method returns the completion code instead of the data. It is 0 on success and
            // the hardware's non-zero code when the mailbox rejects the command. It stays at
            // SubmitMailboxCommand's initial 0x06 when polling or the MSR write failed before the
            // result was read.
            MailboxResponse mailboxResponse = new MailboxResponse();

            Log.LogInformation("Reading mailbox command {0}, Param1 {1}, Param2 {2} ", command.ToString("X"), param1, param2);

            // Construct a packet for OC Mailbox MSR 0x150 Commands
            ulong writeControl = ReservedUlong | ((ulong)command << 32) | ((ulong)param1 << 40) | ((ulong)param2 << 48);

            try
            {
                // Send the command to the driver
                mailboxResponse = this.SubmitMailboxCommand(writeControl, false);
            }
            catch (Exception ex)
            {
                Log.LogError(ex.ToString() + string.Format("Exception reading OC_MAILBOX Command {0}, Param1 {1}, Param2 {2} ", command, param1, param2));
                throw new DriverAccessException(string.Format("Exception reading OC_MAILBOX from driver Command {0}, Param1 {1}, Param2 {2} ", command, param1, param2), ex);
            }

            // Return the result to the caller
            return mailboxResponse.CompletionCode;
        }

        /// <summary>
        /// Write Mailbox Function
        /// </summary>
        /// <param name="data">The mailbox data to be written</param>
        /// <param name="command">SoC Mailbox Command</param>
        /// <param name="param1">The param 1 value of the mailbox submission</param>
        /// <param name="param2">The param 2 value of the mailbox submission</param>
        /// <returns>The OC Mailbox Response Completion Code</returns>
        public uint WriteMailbox(ulong data, byte command, byte param1, byte param2)
        {
            MailboxResponse mailboxResponse = new MailboxResponse();

            Log.LogInformation("OC_MAILBOX Write for Command {0}, Param1 {1}, Param2 {2}, Value {3} ", command.ToString("X"), param1, param2, data);

            // Only WriteAvxControl is masked. The mask clears the low five bits and keeps all the
            // others, so data 0x3F becomes 0x20.
            if (command == (byte)OcMailBoxCommand.WriteAvxControl)
            {
                // the avx write mask is designed to write bits that we want to, and at the
                // same time remove bits that are reserved or should not be written
                data = AvxControlWriteMask & data;
            }

            // Data is ORed in without shifting, so only its low 32 bits land in the data field.
            // Any higher bits combine with the command, the parameters and bit 63.
            ulong writeControl = ReservedUlong | ((ulong)command << 32) | ((ulong)param1 << 40) | ((ulong)param2 << 48) | data;

            try
            {
                mailboxResponse = this.SubmitMailboxCommand(writeControl, false);
                // The graphics notification is sent only for SetIaGfxRatios with param1 equal to 1
                // or 3, and only when the mailbox reported completion code 0.
                if (command == (byte)OcMailBoxCommand.SetIaGfxRatios)
                {
                    if ((param1 == 1 || param1 == 3) && mailboxResponse.CompletionCode == 0)
                    {
                        Log.LogInformation("Notifying graphics driver of GT domain change via IOCTL call");
                        // The mailbox write has already completed when this runs. A failed
                        // notification therefore surfaces as a DriverAccessException even though
                        // the hardware accepted the write.
                        this.NotifyGraphicsChangeToDriver(writeControl);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LogError(ex.ToString() + string.Format("Exception writing to OC_MAILBOX from driver. Command {0}, Param1 {1}, Param2 {2} ", command, param1, param2));
                throw new DriverAccessException(string.Format("Exception writing to OC_MAILBOX from driver. Command {0}, Param1 {1}, Param2 {2} ", command.ToString("X"), param1, param2), ex);
            }

            return mailboxResponse.CompletionCode;
        }

        /// <summary>
        /// Write Multi-Core Mailbox Function
        /// </summary>
        /// <param name="data">The mailbox data to be written</param>
        /// <param name="command">SoC Mailbox Command</param>
        /// <param name="param1">The param 1 value of the mailbox submission</param>
        /// <param name="param2">The param 2 value of the mailbox submission</param>
        /// <returns>The OC Mailbox Response</returns>
        public uint WriteMultiCoreMailbox(ulong data, byte command, byte param1, byte param2)
        {
            MailboxResponse mailboxResponse = new MailboxResponse();

            Log.LogImportant("OC_MAILBOX Write for Command {0}, Param1 {1}, Param2 {2}, Value {3} ", command, param1, param2, data);

            // Unlike WriteMailbox, this method applies no AVX mask and sends no graphics
            // notification, whatever the command.
            ulong writeControl = ReservedUlong | ((ulong)command << 32) | ((ulong)param1 << 40) | ((ulong)param2 << 48) | data;

            try
            {
                mailboxResponse = this.SubmitMailboxCommand(writeControl, true);
            }
            catch (Exception ex)
            {
                Log.LogError(ex.ToString() + string.Format("Exception writing to OC_MAILBOX from driver. Command {0}, Param1 {1}, Param2 {2} ", command, param1, param2));
                throw new DriverAccessException(string.Format("Exception writing to OC_MAILBOX from driver. Command {0}, Param1 {1}, Param2 {2} ", command, param1, param2), ex);
            }

            return mailboxResponse.CompletionCode;
        }

        /// <summary>
        /// Dispose implementation
        /// </summary>
        public void Dispose()
        {
            // Call dispose with true because the object is not being finalized
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Delegated dispose method implementation
        /// </summary>
        /// <param name="disposing">
        /// Boolean value is true when the user is calling the Dispose()
        /// function from outside of the System.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// This function will submit the calling packet to the IOC BIOS Driver.
        /// </summary>
        /// <param name="writeControl">
        /// Contains an OC Mailbox Command and Associated Params
        /// </param>
        /// <param name="multiCoreMailbox">Multi core access</param>
        /// <returns>
        /// The mailbox response. On a failure the completion code is non-zero.
        /// </returns>
        private MailboxResponse SubmitMailboxCommand(ulong writeControl, bool multiCoreMailbox)
        {
            // Ensure that multiple threads are not attempting to access the OC_MAILBOX at the
            // same time
            lock (this)
            {
                // CompletionCode starts non-zero. If anything fails before the result register is
                // read, the caller still gets a non-zero code and Data 0.
                MailboxResponse mailboxResponse = new MailboxResponse { Data = 0, CompletionCode = 0x06 };

                // Every exception inside this block, including the DriverAccessExceptions thrown
                // here, is caught below and only logged. This method never lets a failure escape
                // and always returns a response.
                try
                {
                    Log.LogInformation("Waiting for ready bit");

                    // The mailbox must be idle before a command is written. Per the ready/busy
                    // description in PollReadyBusyBit, software may only send a command while that
                    // bit is clear.
                    uint returnCode = 0;

                    // Poll the ready/busy bit
                    bool readBusyBitPolled = this.PollReadyBusyBit();

                    // Check if the ready/busy bit is polled and is 0,
                    // if not return as an error
                    if (!readBusyBitPolled)
                    {
                        Log.LogError("ReadyBusy bit polling timeout");
                        throw new DriverAccessException("ReadyBusy bit polling timeout");
                    }
                    else
                    {
                        Log.LogInformation("Ready bit notification received. Begin MSR command write");
                        if (multiCoreMailbox)
                        {
                            returnCode = this.msrService.WriteRawMultiCoreMsr(OcMailBoxAddress, ulong.MaxValue, ulong.MaxValue, writeControl);
                        }
                        else
                        {
                            returnCode = this.msrService.WriteRawMsr(OcMailBoxAddress, writeControl);
                        }

                        // Both write paths report success as 0. Any other value aborts before the
                        // result is read.
                        if (returnCode != 0)
                        {
                            Log.LogError("OC_MAILBOX command write to driver failed.");
                            throw new DriverAccessException("OC_MAILBOX command write failed");
                        }

                        // The second poll waits for hardware to clear the busy bit that the write
                        // just set. Reading the register earlier would return the request word
                        // rather than the result.
                        Log.LogInformation("Waiting for ready bit");

                        // Poll the ready/busy bit
                        readBusyBitPolled = this.PollReadyBusyBit();

                        // Check if the ready/busy bit is polled and is 0,
                        // if not return as an error
                        if (!readBusyBitPolled)
                        {
                            Log.LogError("ReadyBusy bit polling timeout");
                            throw new DriverAccessException("ReadyBusy bit polling timeout");
                        }
                        else
                        {
                            Log.LogInformation("Ready bit notification received. Begin MSR result read");

                            // Read the result
                            ulong result = this.msrService.ReadRawMsr(OcMailBoxAddress);

                            // Extract the bits out of the message
                            mailboxResponse.CompletionCode = (uint)((result >> 32) & 0xFF);
                            // The completion code comes from bits 32-39, the same byte the command
                            // was written to. The data is the low 32 bits. For example, a result
                            // of 0x0000000500001234 gives completion code 5 and data 0x1234.
                            mailboxResponse.Data = (uint)result;

                            Log.LogInformation("Completion code = " + mailboxResponse.CompletionCode);
                            Log.LogInformation("Data received = " + mailboxResponse.Data.ToString("X"));

                            // This throw is caught below, so the returned response still carries
                            // the non-zero code and the data just read.
                            if (mailboxResponse.CompletionCode != 0)
                            {
                                throw new DriverAccessException("OC_MAILBOX write did not complete successfully");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.LogError(ex.ToString() + "Exception thrown during mailbox command submission");
                }

                return mailboxResponse;
            }
        }

        /// <summary>
        /// Poll the ReadyBusy bit
        /// </summary>
        /// <returns>true if poll successful; else false</returns>
        private bool PollReadyBusyBit()
        {
            // This method is called only from SubmitMailboxCommand while its lock is held. That
            // lock is what keeps the readyBusyBit field consistent between calls.
            ulong result = 0;

            try
            {
                result = this.msrService.ReadRawMsr(OcMailBoxAddress);
                
                // Retrieve if the mailbox is busy.
                // Ready Busy bit (0): indicates software is allowed to send a command. The bit is
                // set by software and cleared by hardware when the command completes. When this bit
                // is clear all other fields in the interface need to be valid.
                result = (result >> 63) & 0x00000001;
                // Bit 63 is the same bit that ReservedUlong sets in every request. A value of 1
                // means busy and 0 means ready.
                this.readyBusyBit = result == 1 ? ReadBusyBit.Busy : ReadBusyBit.Ready;

                // if the bit is still busy on first bit check.
                for (int count = 0; this.readyBusyBit == ReadBusyBit.Busy && count < ReadyBusyMaxPollCount; count++)
                {
                    // A busy mailbox gets at most ReadyBusyMaxPollCount (5) more reads, each after
                    // a 1 ms sleep, for six reads in total. Thread.Sleep(1) can take longer than 1
                    // ms, depending on the system timer resolution.
                    System.Threading.Thread.Sleep(ReadyBusyPollThreadSleepDuration);
                    result = this.msrService.ReadRawMsr(OcMailBoxAddress);
                    result = (result >> 63) & 0x00000001;
                    this.readyBusyBit = result == 1 ? ReadBusyBit.Busy : ReadBusyBit.Ready;
                }

                // False means the bit was still set after the last read. SubmitMailboxCommand
                // turns that into a polling timeout.
                if (this.readyBusyBit == ReadBusyBit.Ready)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exception)
            {
                Log.LogError(exception.ToString());
                // Any MSR read failure is rethrown as DriverAccessException, which
                // SubmitMailboxCommand then absorbs.
                throw new DriverAccessException("Exception thrown in working thread while trying to poll the OC_MAILBOX ReadyBust bit.");
            }
        }

        /// <summary>
        /// Notifies the graphics driver of a domain change through the driver
        /// </summary>
        /// <param name="command">The OC mailbox command that was submitted</param>
        private void NotifyGraphicsChangeToDriver(ulong command)
        {
            Log.LogInformation("About to make call to IOCBios Driver to execute the OC_MAILBOX Gfx change callback.");

            try
            {
                uint ioControlCode = DriverHelpers.CreateCode(OcMailBoxIoctl);

                // convert the command to little endian bytes
                byte[] inputBuffer = new byte[8];
                // The bytes are built by shifting, so their order does not depend on the host's
                // byte order. For example, 0x8000011000000000 becomes 00 00 00 00 10 01 00 80.
                for (int index = 0; index < inputBuffer.Length; index++)
                {
                    inputBuffer[index] = (byte)(command >> (8 * index));
                }

                byte[] outputBuffer = new byte[8];
                uint dwOutput = 0;

                string[] privilegesNeeded = new[] { "SeSystemEnvironmentPrivilege" };
                Log.LogInformation("About to elevate privileges prior to Graphics write callback notification");
                // The elevated privilege is scoped by this using block and covers only the single
                // DeviceIoControl call.
                using (Privilege.ElevatePrivileges(privilegesNeeded))
                {
                    long lResult = this.biosDriver.DeviceIoControl(ioControlCode, inputBuffer, (uint)inputBuffer.Length, ref outputBuffer, (uint)outputBuffer.Length, ref dwOutput, IntPtr.Zero);
                    // Any non-zero driver result counts as failure, and the output buffer is not
                    // inspected in that case.
                    if (lResult != 0)
                    {
                        Log.LogError("Non success returned from driver when attempting to submit OC_MAILBOX command. result: {0}", lResult);
                        throw new DriverAccessException("Driver query failed for submit OC_MAILBOX command.");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LogError(ex.ToString() + "Exception occurred submitting command to OC_MAILBOX from driver.");
                // WriteMailbox catches this and wraps it again, so the driver error is two inner
                // exceptions deep.
                throw new DriverAccessException("Exception occurred submitting command to OC_MAILBOX from driver.", ex);
            }
        }

        /// <summary>
        /// An enumeration containing all of the graphics reset request types.
        /// </summary>
        private enum GfxResetRequestType : uint
        {
            /// <summary>
            /// Indicates that a new request should be created.
            /// </summary>
            NewRequest = 0x0001,

            /// <summary>
            /// Indicates that previous requests should be deleted.
            /// </summary>
            DeleteCurrPendingRequestIfOne = 0x0002
        }

        /// <summary>
        /// A structure for receive the mailbox response
        /// </summary>
        private struct MailboxResponse
        {
            /// <summary>
            /// Completion code from mailbox
            /// </summary>
            public uint CompletionCode;

            /// <summary>
            /// Queried data from mailbox
            /// </summary>
            public uint Data;
        }

        /// <summary>
        /// An enumeration representing the OC_Mailbox Ready-Busy Bit
        /// </summary>
        private enum ReadBusyBit
        {
            /// <summary>
            /// OC_Mailbox Ready Bit
            /// </summary>
            Ready = 0x00,

            /// <summary>
            /// OC_Mailbox Busy Bit
            /// </summary>
            Busy = 0x01,
        }
    }
}
