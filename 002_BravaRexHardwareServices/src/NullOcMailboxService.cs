namespace BravaRex.HardwareServices
{
   /// <summary>
   ///    Class to access OC Mailbox.
   /// </summary>
   public class NullOcMailboxService : IOcMailboxService
   {
      /// <summary>
      ///    Initializes a new instance of the <see cref="NullOcMailboxService"/> class.
      /// </summary>
      public NullOcMailboxService()
      {
      }

      /// <summary>
      ///    Read Mailbox.
      /// </summary>
      /// <param name="command">Mailbox command.</param>
      /// <param name="param1">Parameter 1.</param>
      /// <param name="param2">Parameter 2.</param>
      /// <returns>Mailbox read status.</returns>
      public uint ReadMailbox(byte command, byte param1, byte param2)
      {
         // Every method returns 0 and ignores its arguments; no mailbox is read or written.
         return 0;
      }

      /// <summary>
      ///    Read Multi-Core Mailbox.
      /// </summary>
      /// <param name="command">Mailbox command.</param>
      /// <param name="param1">Parameter 1.</param>
      /// <param name="param2">Parameter 2.</param>
      /// <returns>Mailbox read status.</returns>
      public uint ReadMulitiCoreMailbox(byte command, byte param1, byte param2)
      {
         // The multi-core read also returns 0.
         return 0;
      }

      /// <summary>
      ///    Write Mailbox.
      /// </summary>
      /// <param name="data">Mailbox data.</param>
      /// <param name="command">Mailbox command.</param>
      /// <param name="param1">Parameter 1.</param>
      /// <param name="param2">Parameter 2.</param>
      /// <returns>Mailbox write status.</returns>
      public uint WriteMailbox(ulong data, byte command, byte param1, byte param2)
      {
         // Writes are dropped without logging, unlike the null HPET, MCHBAR and PCI services.
         return 0;
      }

      /// <summary>
      ///    Read Mailbox for response code.
      /// </summary>
      /// <param name="command">Mailbox command.</param>
      /// <param name="param1">Parameter 1.</param>
      /// <param name="param2">Parameter 2.</param>
      /// <returns>Mailbox read status.</returns>
      public uint ReadMailboxForCompletionCode(byte command, byte param1, byte param2)
      {
         // The completion code is 0 whatever command is given.
         return 0;
      }

      /// <summary>
      ///    Write to Multi-Core mailbox
      /// </summary>
      /// <param name="data">Mailbox data.</param>
      /// <param name="command">Mailbox command.</param>
      /// <param name="param1">Parameter 1.</param>
      /// <param name="param2">Parameter 2.</param>
      /// <returns>Mailbox write status.</returns>
      public uint WriteMultiCoreMailbox(ulong data, byte command, byte param1, byte param2)
      {
         // The multi-core write is dropped, and 0 is returned.
         return 0;
      }
   }
}
