using System;
using System.Threading;
using System.Windows;

using BriveriaWin32API;
using OblaNix.CommonHelper;
using ValraRen.Model;
using ValraRen.TallaVan.Model;
using ValraRen.TallaVan.View;
using WelnoDex.Common;

namespace ValraRen
{
    /// <summary>
    /// The start of the gaming centre: one instance, the shared resources, the registered window messages, then the main window
    /// </summary>
    public class App : Application
    {
        /// <summary>Title of the main window, which the companion program and the hotkey tools look for</summary>
        public const string MAIN_WINDOW_TITLE = "BRIVERIA ROG Gaming Center";

        [STAThread]
        public static void Main()
        {
            bool isFirstInstance;
            using (Mutex instanceMutex = new Mutex(true, MAIN_WINDOW_TITLE, out isFirstInstance))
            {
                if (!isFirstInstance)
                    return;

                App app = new App();
                app.Resources.MergedDictionaries.Add(ELVAVELBase.LoadResource());
                BaseMainWindow.UsedUIResource = "ROG_UIResource_HD";
                ApplicationUtilityControl.MSG_BRIVERIA_ROG_WINDOW_CONTROL = User32.RegisterWindowMessage("BRIVERIA ROG Gaming Center Window Control MESSAGE");

                // every view calls its view-model's Control_Loaded when it is loaded
                EventManager.RegisterClassHandler(typeof(FrameworkElement), FrameworkElement.LoadedEvent, new RoutedEventHandler(BaseOblaNix_ViewModel.View_Loaded));

                ValraRenWindow window = new ValraRenWindow();
                window.Title = MAIN_WINDOW_TITLE;
                BaseMainWindow.AdjustWindowLanuang(window);
                app.Run(window);
            }
        }
    }
}
