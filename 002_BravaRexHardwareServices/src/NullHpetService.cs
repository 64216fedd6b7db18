namespace BravaRex.HardwareServices
{
   using BravaRex.Common;

   /// <summary>
   ///    Null implementation of the hpet service
   /// </summary>
   public class NullHpetService : IHpetService
   {
      /// <summary>
      ///    Initializes a new instance of the <see cref="NullHpetService"/> class.
      /// </summary>
      public NullHpetService()
      {
         // Keep empty
      }

      /// <summary>
      ///    Read HPET offset done by driver and return value at the address specified
      /// </summary>
      /// <param name="offset">Requested offset to read</param>
      /// <param name="dataWidthInBytes">Size of data located at the offset</param>
      /// <returns>Always null.</returns>
      public byte[] ReadHpetOffset(HpetOffset offset, uint dataWidthInBytes)
      {
         // Unlike the other null services, this read returns null rather than zero, so callers
         // must check for null before using the bytes.
         return null;
      }

      /// <summary>
      ///    Write data to HPET at a given offset
      /// </summary>
      /// <param name="offset">Offset where to write data</param>
      /// <param name="value">Value to write</param>
      /// <param name="dataWidthInBytes">Size of the data to write</param>
      /// <returns>Returns 0 on success, else error code</returns>
      public uint WriteHpetOffset(HpetOffset offset, ulong value, uint dataWidthInBytes)
      {
         // The write is only logged. 0 reports success although nothing is written.
         Log.LogInformation("WriteHpetOffset called for offset: " + offset + " for value: " + value);
         return 0;
      }
   }
}
