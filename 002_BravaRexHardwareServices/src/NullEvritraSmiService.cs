namespace BravaRex.HardwareServices
{
   /// <summary>
   ///    Null implementation of the Evritra SMI service
   /// </summary>
   public class NullEvritraSmiService : IEvritraSmiService
   {
      /// <summary>
      ///    Initializes a new instance of the <see cref="NullEvritraSmiService"/> class.
      /// </summary>
      public NullEvritraSmiService()
      {
         // Keep empty
      }

      /// <summary>
      ///    Get system identity
      /// </summary>
      /// <param name="port">Port number to read from</param>
      /// <returns>System identity</returns>
      public uint GetSystemIdentity(ushort port)
      {
         // Every member returns 0 or does nothing and never reads the port, so callers get the
         // same answer on any machine.
         return 0;
      }

      /// <summary>
      ///    Get maximum profile setting of machine
      /// </summary>
      /// <param name="port">Port number to read from</param>
      /// <returns>Power Profiles Max Setting</returns>
      public uint GetMaximumProfile(ushort port)
      {
         // The maximum profile always reads as 0.
         return 0;
      }

      /// <summary>
      ///    Get Active Led Color source
      /// </summary>
      /// <param name="port">Port number to read from</param>
      /// <returns>The software source of the current LED color. 0 = BIOS/HW, 1 == SW</returns>
      public uint GetActiveLedColor(ushort port)
      {
         // 0 reports the color source as BIOS/HW, per the documented return values.
         return 0;
      }

      /// <summary>
      ///    Set the Active LED color based on the supplied code.
      /// </summary>
      /// <param name="port">Port number to read from</param>
      /// <param name="colorCode">Color code (see enum for colors)</param>
      public void SetActiveLedColor(ushort port, uint colorCode)
      {
      }
   }
}
