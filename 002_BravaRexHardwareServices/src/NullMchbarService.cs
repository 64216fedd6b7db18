namespace BravaRex.HardwareServices
{
   using BravaRex.Common;

   /// <summary>
   ///    Null implementation of the mchbar service
   /// </summary>
   public class NullMchbarService : IMchBarService
   {
      /// <summary>
      ///    Initializes a new instance of the <see cref="NullMchbarService"/> class.
      /// </summary>
      public NullMchbarService()
      {
         // Keep empty
      }

      /// <summary>
      ///    Read MCHBAR offset done by driver and return value at the address specified
      /// </summary>
      /// <param name="offset">Requested offset to read mchbar</param>
      /// <param name="dataWidthInBytes">Size of data located at the offset</param>
      /// <returns>uint buffer with the data read at the offset specified</returns>
      public uint ReadMchBarOffset(MchBarOffset offset, uint dataWidthInBytes)
      {
         // This one offset reads as 0xFF and every other offset reads as 0. dataWidthInBytes is
         // ignored.
         if (MchBarOffset.MchbarGenericSvidOffset == offset)
         {
            return 0xFF;
         }

         return 0;
      }

      /// <summary>
      ///    Write data to MCH base address in MMR with a given offset
      /// </summary>
      /// <param name="offset">Offset to write data to</param>
      /// <param name="value">Vale to write</param>
      /// <param name="dataWidthInBytes">The size of the data to write</param>
      /// <returns>Returns 0 on success, else error code</returns>
      public uint WriteMchBarOffset(MchBarOffset offset, uint value, uint dataWidthInBytes)
      {
         // The request is only logged, and 0 reports success.
         Log.LogInformation("WriteMchbarOffset called for offset: " + offset + " for value: " + value);
         return 0;
      }
   }
}
