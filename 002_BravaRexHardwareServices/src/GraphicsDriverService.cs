namespace BravaRex.HardwareServices
{
	using System;
	using System.ServiceProcess;
	using System.Threading;
	using Common;

	/// <summary>
	/// This service class is used to communicate with Graphics driver about particular events
	/// Ex:DriverReset
	/// </summary>
	public class GraphicsDriverService : IGraphicsDriverService
	{
		//Event handle name on which the service should wait for the signal of reset from graphics driver 
		private const string DriverResetEventHandleName = "XtuGraphicsDriverReset";

		//Name of the Thread that is listening for events.
		private const string EventWatchThreadName = "GraphicsDriverEventThread";

		/// <see cref="IGraphicsDriverService.Reset"/>
		public event EventHandler Reset = (sender, args) => { };

		/// <summary>
		/// Initializes a new instance of the <see cref="GraphicsDriverService"/> class.
		/// </summary>
		public GraphicsDriverService()
		{
			// A background thread, so it does not keep the process alive at exit. It starts from
			// the constructor, so handlers attached later can miss an early signal.
			new Thread(this.GraphicsDriverResetThreadProc)
			{
				Name = GraphicsDriverService.EventWatchThreadName,
				IsBackground = true
			}.Start();
		}

		/// <summary>
		/// Thread proc to watch the reset events from graphics driver.
		/// </summary>
		private void GraphicsDriverResetThreadProc()
		{
			Log.LogImportant("Starting graphics driver reset event watch");
			try
			{
				// Opens the named event or creates it unsignaled; the name must match the one the
				// graphics driver signals.
				using (var resetEvent = new EventWaitHandle(false, EventResetMode.ManualReset, GraphicsDriverService.DriverResetEventHandleName))
				{
					// WaitOne without a timeout blocks indefinitely, so the loop ends only through
					// an exception.
					while (resetEvent.WaitOne())
					{
						Log.LogInformation("Received graphics driver reset event signal");
						// Handlers run on the watcher thread, and an exception thrown by a handler
						// ends the watcher.
						this.Reset(this, EventArgs.Empty);
						// A manual-reset event stays signaled until it is reset; without this
						// line, WaitOne would return at once and Reset would be raised repeatedly.
						resetEvent.Reset();
					}
				}
			}
			catch (Exception exn)
			{
				Log.LogError(exn + "Exception caught in the graphics driver reset thread proc. Watcher will terminate.");
			}
			Log.LogError("Graphics driver reset event watcher stopped");
		}
	}
}
