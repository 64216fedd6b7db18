namespace BravaRex.HardwareServices
{
   using System.Collections.Generic;

   /// <summary>
   ///    Class to access Msrs.
   /// </summary>
   public class NullMsrService : IMsrService
   {
      /// <summary>
      ///    Initializes a new instance of the <see cref="NullMsrService"/> class.
      /// </summary>
      public NullMsrService()
      {
         // Keep empty
      }

      /// <summary>
      ///    Gets the version of the msr driver.
      /// </summary>
      public string Version
      {
         get
         {
            // This uses the same dotted four-part form that MsrService.Version produces, but it is
            // never empty.
            return "0.0.0.0";
         }
      }

      /// <summary>
      ///    Read MSR.
      /// </summary>
      /// <param name="address">MSR to read.</param>
      /// <returns>The value read from the MSR.</returns>
      public ulong ReadRawMsr(ulong address)
      {
         // No driver is touched; every address reads as 0.
         return 0;
      }

      /// <summary>
      ///    Get the CPUID of all cores.
      /// </summary>
      /// <param name="cpuInfoType">The CPUID type to get.</param>
      /// <returns>Information for all cores.</returns>
      public List<uint> ReadCpuInfo(uint cpuInfoType)
      {
         // This always returns exactly one element, whereas MsrService returns up to four and may
         // return an empty list.
         return new List<uint>()
         {
            0
         };
      }

      /// <summary>
      ///    Get the CPUID of all cores.
      /// </summary>
      /// <param name="cpuFunctionInfoType">The CPUID function type to get.</param>
      /// <param name="cpuSubfunctionInfoType">The CPUID subfunction type to get.</param>
      /// <returns>Information for all cores.</returns>
      public List<uint> ReadCpuInfoRetrieve(uint cpuFunctionInfoType, uint cpuSubfunctionInfoType)
      {
         // This returns the same single zero as ReadCpuInfo; both function and subfunction are
         // ignored.
         return new List<uint>()
         {
            0
         };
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
         // A default-constructed result is returned with nothing filled in.
         return new CpuPerCoreIdResults();
      }

      /// <summary>
      ///    Write MSR.
      /// </summary>
      /// <param name="address">Address to write.</param>
      /// <param name="value">Value to write to the address.</param>
      /// <returns>Whether the write succeeded.</returns>
      public uint WriteRawMsr(ulong address, ulong value)
      {
         // Every write returns 0, the same value MsrService passes on when the driver replies
         // zero.
         return 0;
      }

      /// <summary>
      ///    Read Per Core MSR.
      /// </summary>
      /// <param name="input">Input data requested from driver.</param>
      /// <returns>Data from multiple cores the msrs were read from.</returns>
      public MsrMultiCoreReadOutput ReadRawMultiCoreMsr(byte[] input)
      {
         // Whether input is null or not, this gives the default output that MsrService returns
         // only for null input.
         return new MsrMultiCoreReadOutput();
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
         // No cores are touched, and 0 is returned.
         return 0;
      }
   }
}
