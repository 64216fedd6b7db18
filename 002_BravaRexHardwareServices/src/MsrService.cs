/*
 * MsrService sends requests to a hardware driver through an IDriverWrapper and decodes the
 * replies. It reads the driver version, per-thread and per-core CPUID values, and single or
 * multi-core MSRs, and it writes MSRs. Each request builds a control code from a function number
 * with DriverHelpers.CreateCode, serializes an input struct to bytes, and passes an output buffer
 * that the driver fills. Every driver request runs under a lock on the instance, and most requests
 * also hold the system environment privilege while the call runs. A nonzero driver result, or any
 * exception, is logged and surfaces as a DriverAccessException that wraps the cause, except in
 * Version, which logs the error and returns without throwing.
 */
namespace BravaRex.HardwareServices
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics.CodeAnalysis;
   using System.Globalization;
   using System.Threading;

   using BravaRex.Common;
   using BravaRex.Common.Privileges;

   /// <summary>
   ///    Class to access Msrs.
   /// </summary>
   public class MsrService : IMsrService
   {
      /// <summary>
      ///    Bios interface.
      /// </summary>
      private IDriverWrapper biosDriver;

      /// <summary>
      ///    Driver version.
      /// </summary>
      private string driverVersion;

      /// <summary>
      ///    Initializes a new instance of the <see cref="MsrService"/> class.
      /// </summary>
      public MsrService()
         : this((IDriverWrapper)IoC.Resolve<MsrDriverWrapper>())
      {
         // Keep empty. Enables setting properties and services on this class
      }

      /// <summary>
      ///    Initializes a new instance of the <see cref="MsrService"/> class with the specified parameters.
      /// </summary>
      /// <param name="driver">Msr driver.</param>
      public MsrService(IDriverWrapper driver)
      {
         // Every request in this class goes through this wrapper, so a test can inject a fake
         // driver here.
         this.biosDriver = driver;
         // An empty string means the version has not been read yet, and the Version getter queries
         // the driver again while it stays empty.
         this.driverVersion = string.Empty;
      }

      /// <summary>
      ///    Gets the version of the msr driver.
      /// </summary>
      public string Version
      {
         get
         {
            // The check runs twice, once before and once inside the lock. Once a version is
            // cached, readers skip the lock, and two threads that arrive together still send only
            // one query. If the query does not succeed, the field stays empty, so this access
            // returns an empty string and the next one tries again.
            if (string.IsNullOrEmpty(this.driverVersion))
            {
               lock (this)
               {
                  if (string.IsNullOrEmpty(this.driverVersion))
                  {
                     // The out value carries the version as one number. It is formatted below only
                     // when the call returns 0.
                     uint code = DriverHelpers.CreateCode(0x801);
                     long driverVersion = 0;

                     long result = 0;

                     try
                     {
                        // Exceptions from the driver are logged and not rethrown, so reading
                        // Version does not throw for driver errors.
                        result = this.biosDriver.DeviceIoControl(code, out driverVersion);
                     }
                     catch (Exception exception)
                     {
                        Log.LogError(exception + "Exception occurred querying driver for version");
                     }

                     if (0 == result)
                     {
                        this.driverVersion = string.Format(
                           "{0}.{1}.{2}.{3}",
                           (driverVersion & (4278190080L)) >> 24,
                           (driverVersion & (16711680L)) >> 16,
                           (driverVersion & (65280L)) >> 8,
                           (driverVersion & (255L)));
                     }
                  }
               }
            }

            return this.driverVersion;
         }
      }

      /// <summary>
      ///    Get the CPUID of all cores.
      /// </summary>
      /// <param name="cpuInfoType">The CPUID type to get.</param>
      /// <returns>Information for all cores.</returns>
      public List<uint> ReadCpuInfo(uint cpuInfoType)
      {
         // This is the same request with the subfunction fixed at 0.
         return this.ReadCpuInfoRetrieve(cpuInfoType, 0);
      }

      /// <summary>
      ///    Get the CPUID of all cores.
      /// </summary>
      /// <param name="cpuFunctionInfoType">The CPUID function type to get.</param>
      /// <param name="cpuSubfunctionInfoType">The CPUID subfunction type to get.</param>
      /// <returns>Information for all cores.</returns>
      public List<uint> ReadCpuInfoRetrieve(uint cpuFunctionInfoType, uint cpuSubfunctionInfoType)
      {
         // The lock on the instance serializes this driver call with every other locked call on
         // the same service.
         lock (this)
         {
            try
            {
               string[] privileges = { WinNT.SE_SYSTEM_ENVIRONMENT_NAME };

               // The privilege is held only inside this using block and is released when the block
               // exits, including when an exception leaves it.
               using (Privilege.ElevatePrivileges(privileges))
               {
                  uint code = DriverHelpers.CreateCode(0x80d);

                  // The same struct type carries the request and gives the size of the reply
                  // buffer.
                  CpuIdReadRetrieve read = new CpuIdReadRetrieve();
                  read.FunctionInfoType = cpuFunctionInfoType;
                  read.SubfunctionInfoType = cpuSubfunctionInfoType;

                  byte[] stream = StructSerializer.RawSerialize(read);
                  uint inputSize = (uint)stream.Length;

                  CpuIdReadRetrieve result = new CpuIdReadRetrieve();

                  // Serializing an empty struct gives a buffer exactly the size of the struct, and
                  // the driver writes its reply into it.
                  byte[] outStream = StructSerializer.RawSerialize(result);
                  uint outputSize = (uint)outStream.Length;
                  uint bytesReturned = 0;

                  IntPtr overlapped = IntPtr.Zero;

                  long callResult = this.biosDriver.DeviceIoControl(
                     code,
                     stream,
                     inputSize,
                     ref outStream,
                     outputSize,
                     ref bytesReturned,
                     overlapped);

                  // The exception thrown here is caught by the catch below, logged a second time,
                  // and rethrown as the inner exception of a new DriverAccessException.
                  if (0 != callResult)
                  {
                     Log.LogError("Non success returned from driver when attempting to ReadCpuInfoRetrieve");
                     throw new DriverAccessException("Driver query failed for cpu info");
                  }

                  result = StructSerializer.RawDeserialize<CpuIdReadRetrieve>(outStream, 0);

                  List<uint> info = new List<uint>();

                  // The driver's byte count decides how many of the four 32-bit fields are
                  // returned. 16 bytes give all four, 8 give CpuInfo0 and CpuInfo1, and 0 gives an
                  // empty list. Because each test is strictly greater than, a partial field
                  // counts: 6 bytes still add CpuInfo1.
                  if (bytesReturned > 0)
                  {
                     info.Add(result.CpuInfo0);
                  }

                  if (bytesReturned > 4)
                  {
                     info.Add(result.CpuInfo1);
                  }

                  if (bytesReturned > 8)
                  {
                     info.Add(result.CpuInfo2);
                  }

                  if (bytesReturned > 12)
                  {
                     info.Add(result.CpuInfo3);
                  }

                  return info;
               }
            }
            catch (Exception exception)
            {
               Log.LogError(exception + "Exception occurred query ReadCpuInfoRetrieve from driver");
               throw new DriverAccessException("Fatal exception occurred querying ReadCpuInfoRetrieve from drvier", exception);
            }
         }
      }

      /// <summary>
      ///    Read Per Core cpu info
      /// </summary>
      /// <param name="affinity">Thread affinity</param>
      /// <param name="infoType">Cpu Info Type</param>
      /// <param name="infoParam">Cpu Parameter Type</param>
      /// <returns>Cpu Id on Thread</returns>
      public CpuPerCoreIdResults ReadPerCoreCpuInfo(ulong affinity, int infoType, int infoParam)
      {
         lock (this)
         {
            try
            {
               string[] privileges = { WinNT.SE_SYSTEM_ENVIRONMENT_NAME };

               using (Privilege.ElevatePrivileges(privileges))
               {
                  uint code = DriverHelpers.CreateCode(0x812);

                  uint resultSize = 0;
                  CpuPerCoreIdRead read = new CpuPerCoreIdRead();
                  read.Affinity = affinity;
                  read.InfoType = infoType;
                  read.InfoParam = infoParam;

                  byte[] stream = StructSerializer.RawSerialize(read);

                  // The buffer is 8 + 64 × 4 × 4 = 1032 bytes. That is an 8-byte affinity field
                  // followed by 64 entries of four 32-bit values, the layout that
                  // ConvertPerCoreCpuInfoOutput reads.
                  byte[] result = new byte[8 + (64 * sizeof(uint) * 4)];

                  long callResult = this.biosDriver.DeviceIoControl(
                     code,
                     stream,
                     (uint)stream.Length,
                     ref result,
                     (uint)result.Length,
                     ref resultSize,
                     IntPtr.Zero);

                  if (0 != callResult)
                  {
                     Log.LogError("Read Per Core CPU Id query to driver failed");
                     throw new DriverAccessException("Per Core CPU Id Query Failed");
                  }

                  // resultSize is not consulted, and the converter decodes all 1032 bytes whatever
                  // the driver reported.
                  return ConvertPerCoreCpuInfoOutput(result);
               }
            }
            catch (Exception exception)
            {
               Log.LogError(exception + "Exception occurred reading per core CPU info");
               throw new DriverAccessException("Per Core CPU Info Query Failure", exception);
            }
         }
      }

      /// <summary>
      ///    Read MSR.
      /// </summary>
      /// <param name="address">MSR to read.</param>
      /// <returns>The value read from the MSR.</returns>
      public ulong ReadRawMsr(ulong address)
      {
         lock (this)
         {
            try
            {
               string[] privileges = { WinNT.SE_SYSTEM_ENVIRONMENT_NAME };

               using (Privilege.ElevatePrivileges(privileges))
               {
                  uint readControlCode = DriverHelpers.CreateCode(0x808);

                  // The cast keeps only the low 32 bits of the address, so 0x100000010 is sent as
                  // 0x10. The same value appears untruncated in the log messages below.
                  byte[] stream = StructSerializer.RawSerialize(new MsrRead() { MsrByteRead = 0, RegisterId = (uint)address });
                  uint inputSize = (uint)stream.Length;

                  MsrReadOutput result = new MsrReadOutput();
                  byte[] outStream = StructSerializer.RawSerialize(result);
                  uint outputSize = (uint)outStream.Length;
                  uint bytesReturned = 0;
                  IntPtr overlapped = IntPtr.Zero;

                  long callResult = this.biosDriver.DeviceIoControl(
                     readControlCode,
                     stream,
                     inputSize,
                     ref outStream,
                     outputSize,
                     ref bytesReturned,
                     overlapped);

                  if (0 != callResult)
                  {
                     Log.LogError("Read MSR query to driver failed for address: " + address);
                     throw new DriverAccessException("MSR Query Failed");
                  }

                  // The reply is read back from the buffer the driver filled, not from the empty
                  // struct created above.
                  result = StructSerializer.RawDeserialize<MsrReadOutput>(outStream, 0);
                  return result.MsrByteResult;
               }
            }
            catch (Exception exception)
            {
               Log.LogError(exception + "Exception occurred reading raw msr: " + address);
               throw new DriverAccessException("MSR Query Failure", exception);
            }
         }
      }

      /// <summary>
      ///    Write MSR.
      /// </summary>
      /// <param name="address">Address to write.</param>
      /// <param name="value">Value to write to the address.</param>
      /// <returns>Whether the write succeeded.</returns>
      public uint WriteRawMsr(ulong address, ulong value)
      {
         lock (this)
         {
            try
            {
               string[] privileges = { WinNT.SE_SYSTEM_ENVIRONMENT_NAME };

               using (Privilege.ElevatePrivileges(privileges))
               {
                  uint writeControlCode = DriverHelpers.CreateCode(0x80c);

                  byte[] inputData = StructSerializer.RawSerialize(new MsrWrite() { RegisterId = (uint)address, MsrByteWrite = value });
                  // The output buffer is sized from a single uint. This method returns the value
                  // the driver writes there, not the DeviceIoControl result, which is only checked
                  // for nonzero.
                  uint outputData = 0;
                  byte[] outputStream = StructSerializer.RawSerialize(outputData);
                  uint bytesReturned = 0;

                  long result = this.biosDriver.DeviceIoControl(
                     writeControlCode,
                     inputData,
                     (uint)inputData.Length,
                     ref outputStream,
                     (uint)outputStream.Length,
                     ref bytesReturned,
                     IntPtr.Zero);

                  if (0 != result)
                  {
                     Log.LogError("Write MSR query to driver failed for address: " + address + " and value: " + value);
                     throw new DriverAccessException("MSR Query Failed");
                  }

                  // This is the status value written by the driver, deserialized from the start of
                  // the buffer.
                  outputData = StructSerializer.RawDeserialize<uint>(outputStream, 0);

                  return outputData;
               }
            }
            catch (Exception exception)
            {
               Log.LogError(exception + "Exception occurred writing raw msr: " + address + " with value: " + value);
               throw new DriverAccessException("MSR Query Failure", exception);
            }
         }
      }

      /// <summary>
      ///    Read Per Core MSR.
      /// </summary>
      /// <param name="input">Input data requested from driver.</param>
      /// <returns>Data from multiple cores the msrs were read from.</returns>
      public MsrMultiCoreReadOutput ReadRawMultiCoreMsr(byte[] input)
      {
         lock (this)
         {
            try
            {
               // Unlike the other driver requests, this one does not elevate privileges. The
               // caller's bytes are passed to the driver unchanged, so the caller must build the
               // request layout itself.
               uint readControlCode = DriverHelpers.CreateCode(0x811);
               uint resultSize = 0;
               // The buffer is 24 + 4 × 64 × 4 × 2 = 2072 bytes: a 24-byte header of three 64-bit
               // values, then 4 cores × 64 MSRs × 8 bytes, or 2048 bytes. This matches what
               // ConvertMultiCoreOutput reads.
               byte[] result = new byte[24 + (4 * 64 * sizeof(uint) * 2)];

               // A null input skips the driver and returns a default-constructed result. An empty,
               // non-null array is still sent with a length of 0.
               if (null != input)
               {
                  long callResult = this.biosDriver.DeviceIoControl(
                     readControlCode,
                     input,
                     (uint)input.Length,
                     ref result,
                     (uint)result.Length,
                     ref resultSize,
                     IntPtr.Zero);

                  if (0 != callResult)
                  {
                     Log.LogError("Read Multi Core MSR query to driver failed");
                     throw new DriverAccessException("Multi Core MSR Query Failed");
                  }

                  return ConvertMultiCoreOutput(result);
               }

               return new MsrMultiCoreReadOutput();
            }
            catch (Exception exception)
            {
               Log.LogError(exception + "Exception occurred reading multi core msrs");
               throw new DriverAccessException("Multi Core MSR Query Failure", exception);
            }
         }
      }

      /// <summary>
      ///    Write Per Core MSR.
      /// </summary>
      /// <param name="address">Address to write.</param>
      /// <param name="affinity">Core(s) to apply the write to.</param>
      /// <param name="andMask">Mask to and with the current msr.</param>
      /// <param name="dataOrMask">Mask to or with the current msr.</param>
      /// <returns>Whether the write succeeded.</returns>
      public uint WriteRawMultiCoreMsr(uint address, ulong affinity, ulong andMask, ulong dataOrMask)
      {
         lock (this)
         {
            try
            {
               string[] privileges = { WinNT.SE_SYSTEM_ENVIRONMENT_NAME };
               // This entry is logged before elevation, so a failure inside ElevatePrivileges can
               // be told apart from a driver failure.
               Log.LogInformation("About to elevate privileges prior to Multi Core MSR Write");

               using (Privilege.ElevatePrivileges(privileges))
               {
                  uint writeControlCode = DriverHelpers.CreateCode(0x810);

                  // The address, core affinity and both masks travel to the driver in one struct,
                  // and this service does not combine the masks with the current value itself.
                  byte[] inputData = StructSerializer.RawSerialize(new MsrMultiCoreWrite() { Address = address, Affinity = affinity, AndMask = andMask, OrMask = dataOrMask });
                  uint outputData = 0;
                  byte[] outputStream = StructSerializer.RawSerialize(outputData);
                  uint bytesReturned = 0;

                  long result = this.biosDriver.DeviceIoControl(
                     writeControlCode,
                     inputData,
                     (uint)inputData.Length,
                     ref outputStream,
                     (uint)outputStream.Length,
                     ref bytesReturned,
                     IntPtr.Zero);

                  if (0 != result)
                  {
                     // The address is logged in invariant-culture hexadecimal here, while the
                     // catch below logs it in decimal.
                     Log.LogError("Write Multi Core MSR query to driver failed for address: " + address.ToString("X", CultureInfo.InvariantCulture));
                     throw new DriverAccessException("MSR Multi Core Query Failed");
                  }

                  outputData = StructSerializer.RawDeserialize<uint>(outputStream, 0);

                  return outputData;
               }
            }
            catch (Exception exception)
            {
               Log.LogError(exception + "Exception occurred writing to multiple cores for raw msr: " + address);
               throw new DriverAccessException("MSR Multi Core Query Failure", exception);
            }
         }
      }

      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Assertion covers this.")]
      private static MsrMultiCoreReadOutput ConvertMultiCoreOutput(byte[] data)
      {
         Contract.Assert(null != data, "Provided data array must not be null");
         MsrMultiCoreReadOutput output = new MsrMultiCoreReadOutput();

         int length = data.Length;

         const int CoreCountToRead = 4;
         const int MsrCountToRead = 64;

         // The header holds three 64-bit values at offsets 0, 8 and 16. BitConverter reads them in
         // the machine's byte order.
         output.TickCount = BitConverter.ToUInt64(data, 0);
         output.TimeStamp = BitConverter.ToUInt64(data, 8);
         output.Affinity = BitConverter.ToUInt64(data, 16);

         // The array is jagged: one array of 64 values per core, indexed [core][msr].
         output.MsrData = new ulong[CoreCountToRead][];

         for (int q = 0; q < CoreCountToRead; ++q)
         {
            output.MsrData[q] = new ulong[MsrCountToRead];
            for (int msrOffset = 0; msrOffset < MsrCountToRead; ++msrOffset)
            {
               // The 64 MSRs of one core are contiguous after the 24-byte header. For core 1, MSR
               // 2, the offset is 2 × 8 + 24 + 8 × 64 × 1 = 552. The last read, core 3, MSR 63,
               // starts at 504 + 24 + 1536 = 2064 and ends at 2072, the full buffer length.
               int currentOffset = (msrOffset * 8) + 24 + (8 * MsrCountToRead * q);

               // The assertion checks only the start offset. The 8-byte read that follows also
               // needs currentOffset + 8 to fit.
               Contract.Assert(currentOffset < length, "Current offset must be within the data's boundaries");

               output.MsrData[q][msrOffset] = BitConverter.ToUInt64(data, currentOffset);
            }
         }

         return output;
      }

      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Assertion covers this.")]
      private static CpuPerCoreIdResults ConvertPerCoreCpuInfoOutput(byte[] data)
      {
         Contract.Assert(null != data, "Provided data array must not be null");
         CpuPerCoreIdResults output = new CpuPerCoreIdResults();
         int length = data.Length;

         const int MaxCpuCount = 64;

         // The first 8 bytes hold the affinity value, and 64 entries of 16 bytes each follow from
         // offset 8.
         output.Affinity = BitConverter.ToUInt64(data, 0);
         output.CpuInfo = new CpuPerCoreInfo[MaxCpuCount];

         // currentOffset advances by 4 after each field, so entry q starts at 8 + 16q. The last
         // entry, q = 63, starts at 1016 and ends at 1032, the buffer size that ReadPerCoreCpuInfo
         // allocates.
         int currentOffset = 8;
         for (int q = 0; q < MaxCpuCount; ++q)
         {
            // This check covers all four 4-byte reads of the entry, unlike the start-only check in
            // ConvertMultiCoreOutput.
            Contract.Assert(currentOffset + 16 <= length, "Current offset must be within the data's boundaries");

            // The fields are read as signed 32-bit values, so a register value with its top bit
            // set comes out negative.
            output.CpuInfo[q].CpuInfo0 = BitConverter.ToInt32(data, currentOffset);
            currentOffset += 4;

            output.CpuInfo[q].CpuInfo1 = BitConverter.ToInt32(data, currentOffset);
            currentOffset += 4;

            output.CpuInfo[q].CpuInfo2 = BitConverter.ToInt32(data, currentOffset);
            currentOffset += 4;

            output.CpuInfo[q].CpuInfo3 = BitConverter.ToInt32(data, currentOffset);
            currentOffset += 4;
         }

         return output;
      }
   }
}
