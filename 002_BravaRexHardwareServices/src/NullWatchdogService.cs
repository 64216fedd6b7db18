namespace BravaRex.HardwareServices
{
   using System;
   using System.Diagnostics.CodeAnalysis;

   /// <summary>
   ///    Empty implementation of Watchdog Service.
   /// </summary>
   [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Null implementation")]
   public class NullWatchdogService : IWatchdogService
   {
      /// <summary>
      ///    Gets a value indicating whether the watchdog is enabled.
      /// </summary>
      public bool IsEnabled
      {
         get
         {
            // Every state reads false and every period zero, and all methods are empty, so nothing
            // here ever starts, counts down or expires. Dispose has nothing to release.
            return false;
         }
      }

      /// <summary>
      ///    Gets a value indicating whether the watchdog is running.
      /// </summary>
      public bool IsRunning
      {
         get
         {
            // This stays false even after Start or StartAtBoot, because those methods do nothing.
            return false;
         }
      }

      /// <summary>
      ///    Gets a value indicating whether the watchdog handles post boot.
      /// </summary>
      public bool IsPostSupportEnabled
      {
         get
         {
            // Post-boot support is always reported as off.
            return false;
         }
      }

      /// <summary>
      ///    Gets a value indicating whether the watch dog has failed.
      /// </summary>
      public bool Failed
      {
         get
         {
            // This never reports a failure, so failure handling driven by it is never triggered.
            return false;
         }
      }

      /// <summary>
      ///    Gets the current amount of time before a watchdog failure.
      /// </summary>
      public TimeSpan CurrentCountdownTime
      {
         get
         {
            // The countdown is always zero, whether or not Start was called.
            return TimeSpan.Zero;
         }
      }

      /// <summary>
      ///    Gets the maximum allowed timeout.
      /// </summary>
      public TimeSpan MaximumTimeoutPeriod
      {
         get
         {
            // The maximum and minimum timeouts are both zero, so any nonzero timeout lies outside
            // that range.
            return TimeSpan.Zero;
         }
      }

      /// <summary>
      ///    Gets the minimum allowed timeout.
      /// </summary>
      public TimeSpan MinimumTimeoutPeriod
      {
         get
         {
            return TimeSpan.Zero;
         }
      }

      /// <summary>
      ///    Gets the timeout resolution.
      /// </summary>
      public TimeSpan TimeoutResolution
      {
         get
         {
            // The resolution is zero as well; callers deriving step counts from it must allow for
            // zero.
            return TimeSpan.Zero;
         }
      }

      /// <summary>
      ///    Clears the watchdog event handler.
      /// </summary>
      public void Clear()
      {
         // Null watchdog
      }

      /// <summary>
      ///    Locks the watchdog.
      /// </summary>
      public void Lock()
      {
         // Null watchdog
      }

      /// <summary>
      ///    Pings the watchdog.
      /// </summary>
      public void Ping()
      {
         // Null watchdog
      }

      /// <summary>
      ///    Starts the watchdog with a specified timeout.
      /// </summary>
      /// <param name="timeout">Timeout to watchdog.</param>
      public void Start(TimeSpan timeout)
      {
         // Null watchdog
      }

      /// <summary>
      ///    Starts the watchdog at boot with a specified timeout.
      /// </summary>
      /// <param name="timeout">Timeout to watchdog.</param>
      public void StartAtBoot(TimeSpan timeout)
      {
         // Null watchdog
      }

      /// <summary>
      ///    Stops the watchdog.
      /// </summary>
      public void Stop()
      {
         // Null watchdog
      }

      /// <summary>
      ///    Unlocks the watchdog.
      /// </summary>
      public void Unlock()
      {
         // Null watchdog
      }

      /// <summary>
      ///    Dispose the watchdog
      /// </summary>
      [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Empty implementation")]
      [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Empty implementation")]
      public void Dispose()
      {
         // Null watchdog
      }
   }
}
