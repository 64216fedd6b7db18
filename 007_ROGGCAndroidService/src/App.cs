using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace ROGGCAndroidService
{
    /// <summary>
    /// The start of the companion program: its window stays hidden, serves the phone and relays the PC events; the program ends when it closes
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            App app = new App();
            app.ShutdownMode = ShutdownMode.OnMainWindowClose;
            // the window's constructor starts a BackgroundWorker, whose completion must come back to this thread
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(app.Dispatcher));
            app.MainWindow = new MainWindow();
            app.Run();
        }
    }
}
