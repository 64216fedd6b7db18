namespace OblaNix.Page.View
{
    /// <summary>
    /// RebootDialogPage.xaml 的互動邏輯
    /// </summary>
    using System.Windows;
    using System.Windows.Controls;
    using OblaNix.Unit.View;
    using OblaNix.Page.ViewModel;
    using System.Windows.Media.Animation;
    using OblaNix.CommonHelper;
    public partial class RebootDialogPage : Window
    {
        /// <summary>
        /// Taken from the DataContext. The event accessors below use it without a null check.
        /// </summary>
        private RebootDialog_ViewModel ViewModel = null;
        /// <param name="DialogType">0 TurboGear mode needs a restart, 1 Silence mode, 2 performance mode, 3 a message (thermal policy)</param>
        public RebootDialogPage(bool IsWindowMode, int DialogType)
        {                                                                                                               
            InitializeComponent();                                                                                      
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            ViewModel = (DataContext as RebootDialog_ViewModel);
            // The dialog type is given to the view model before SourceInitialized, so the window
            // opens showing that type's content.
            ViewModel.SettingDialogType(DialogType);
            SourceInitialized += ViewModel.ELVAVELWindow_SourceInitialized;

            if (IsWindowMode)
            {
                WindowBorder.Visibility = Visibility.Visible;
            }
            else
            {
                WindowBorder.Visibility = Visibility.Collapsed;
            }
        }

        public void SendBackgroundFromParentWindow(Window window)
        {
            //把父頁面的背景快照照片送到此頁面
            if (ViewModel != null)
            {
                ViewModel.SetBackgroundFromParentWindow(window);
            }
        }

        /// <summary>
        /// Raised by Yes and No (not for the message, type 3): the dialog type and whether the user agreed to restart
        /// </summary>
        public event SelectedResultHandler SelectedResultEvent
        {
            // The handler is stored on the view model, so it can be added only after construction.
            add { ViewModel.g_SelectedResultHandler += value; }
            remove { ViewModel.g_SelectedResultHandler -= value; }
        }
    }
}
