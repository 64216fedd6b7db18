namespace BravaRex.HardwareServices
{
   using BravaRex.Common;

   /// <summary>
   ///    Null implementation of the PCI service
   /// </summary>
   public class NullPciService : IPciHardwareService
   {
      /// <summary>
      ///    Initializes a new instance of the <see cref="NullPciService"/> class.
      /// </summary>
      public NullPciService()
      {
         // Keep empty
      }

      /// <summary>
      ///    Read data stored in PCI
      /// </summary>
      /// <param name="address">The address in which the data is stored</param>
      /// <returns>The data from the read.</returns>
      public ulong ReadPciData(PciAddress address)
      {
         // Every address reads as 0.
         return 0;
      }

      /// <summary>
      ///    Write data to PCI address.
      /// </summary>
      /// <param name="address">The address to write to.</param>
      /// <param name="value">The value to write.</param>
      /// <returns>returns 0 on success, else failure code</returns>
      public uint WritePciData(PciAddress address, ulong value)
      {
         // The request is only logged, through the format-string overload, and 0 reports success.
         Log.LogInformation("WritePciData called for {0} for value {1}", address, value);
         return 0;
      }
   }
}
