/*
 * Drives a tile whose switch sets the ESS status through ATKHelper and ROGRegSetting and that
 * shows a scaled ESS image. On load it stores the tile in a static field, loads the saved state
 * into the switch, wires switch, enabled, size and mouse events, and creates a BackgroundWorker. A
 * switch change disables the switch button and runs the hardware and registry writes on the
 * worker, followed by a two-second wait. The button is enabled again when the worker completes.
 * Unless UpdatedStatus caused the change, it also raises NotifyStatusChangedEvent. The image size
 * and margin properties raise change notifications each time the tile is resized.
 */
using BriveriaWin32API;
using OblaNix.CommonHelper;
using OblaNix.Tile.Model;
using OblaNix.Tile.View;
using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace OblaNix.Tile.ViewModel
{
    public class EssTile_ViewModel : BaseAppTile_ViewModel
    {
        private static EssTile g_OblaNix = null;
        /// <summary>
        /// The switch and enabled handlers use this worker, so OblaNix_Loaded must run before them;
        /// it creates the worker even when the sender is not an EssTile.
        /// </summary>
        private BackgroundWorker g_BackgroundWorker = null;

        private static bool IsUpdatedChange = false;

        private ImageSource g_EssImageSource = null;
        public ImageSource EssImageSource
        {
            get
            {
                return g_EssImageSource;
            }
            set
            {
                g_EssImageSource = value;
                NotifyPropertyChanged("EssImageSource");
            }
        }

        private Thickness g_EssImageMargin;
        public Thickness EssImageMargin
        {
            get
            {
                return g_EssImageMargin;
            }
            set
            {
                g_EssImageMargin = value;
                NotifyPropertyChanged("EssImageMargin");
            }
        }

        private double g_ESSImageWidth;
        public double ESSImageWidth
        {
            get
            {
                return g_ESSImageWidth;
            }
            set
            {
                g_ESSImageWidth = value;
                NotifyPropertyChanged("ESSImageWidth");
            }
        }

        private double g_ESSImageHeight;
        public double ESSImageHeight
        {
            get
            {
                return g_ESSImageHeight;
            }
            set
            {
                g_ESSImageHeight = value;
                NotifyPropertyChanged("ESSImageHeight");
            }
        }

        public EssTile_ViewModel() :
            base(2, "ESS3_icon.png")
        {
        }

        protected override void OblaNix_Loaded(object sender)
        {
            g_OblaNix = sender as EssTile;
            if(g_OblaNix != null)
            {
                g_OblaNix.MouseLeftButtonDown += OblaNix_MouseLeftButtonEvent;
                g_OblaNix.MouseLeftButtonUp += OblaNix_MouseLeftButtonEvent;
                // The saved state is applied before the handler is attached, so loading triggers
                // no worker run and no notification.
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = ROGRegSetting.GetEssStatus();
                g_OblaNix.AppTileSWitchStatus.SwitchChangedEvent += AppTileSWitchStatus_SwitchChangedEvent;
                g_OblaNix.IsEnabledChanged += g_OblaNix_IsEnabledChanged;

                ComputerControlRate(g_OblaNix.Width, g_OblaNix.Height);

                g_OblaNix.SizeChanged += g_OblaNix_SizeChanged;
                EssImageSource = BaseEssTileModel.EssImage;
            }

            g_BackgroundWorker = new BackgroundWorker();
            g_BackgroundWorker.DoWork += BackgroundWorker_DoWork;
            g_BackgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread; the argument is the switch position passed to
            // RunWorkerAsync.
            bool IsToRight = (bool)e.Argument;
            ATKHelper.SetESSStatus(IsToRight);
            ROGRegSetting.SetEssStatus(IsToRight);
            // The wait keeps the worker busy, so the button stays disabled for at least two
            // seconds after the writes.
            System.Threading.Thread.Sleep(2000);
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after DoWork returns, including the two-second wait, and is the path that
            // re-enables the button after a switch change.
            AppTileSWitchIsEnableButton = true;
        }

        void g_OblaNix_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // While the worker runs, a change in the tile's enabled state does not touch the
            // button, so it stays disabled until the worker completes.
            if(g_BackgroundWorker.IsBusy == false)
                AppTileSWitchIsEnableButton = (bool)e.NewValue;
        }

        private void g_OblaNix_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            if (double.IsNaN(NewWidth) == true || double.IsNaN(NewHeight) == true || NewHeight == 0 || NewWidth == 0)
                return;
            // Example: a tile twice the default width and height gives both rates 2, so the image
            // becomes 124 wide and 44 high, with a left margin of 300 and a top margin of 20.
            g_ScaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;
            g_ScaleRateForWidth = NewWidth / DEFAULT_CONTROL_WIDTH;

            ESSImageHeight = 22 * g_ScaleRateForHeight;
            ESSImageWidth = 62 * g_ScaleRateForWidth;

            // Thickness is a struct, so its fields are changed on the backing copy and the whole
            // value is then assigned through EssImageMargin to raise the notification.
            g_EssImageMargin.Left = 150 * g_ScaleRateForHeight;
            g_EssImageMargin.Top = 10 * g_ScaleRateForWidth;
            EssImageMargin = g_EssImageMargin;

            // Names over 26 characters get a font of 22 scaled by the width rate; shorter names
            // keep the current size.
            if (g_OblaNix.ESSTileName.Content.ToString().Length > 26)
            {
                AppTileNameFontSize = 22 * g_ScaleRateForWidth;
            }
        }

        public static void SettingStatus(bool IsToRight)
        {
            if (g_OblaNix != null)
            {
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = IsToRight;
            }
        }

        private void AppTileSWitchStatus_SwitchChangedEvent(string GroupName, int EventID, bool IsToRight)
        {
            // The button is disabled before the worker starts. It is enabled again only in
            // RunWorkerCompleted or, while the worker is idle, from the tile's enabled state.
            AppTileSWitchIsEnableButton = false;
            g_BackgroundWorker.RunWorkerAsync(IsToRight);

            if (IsUpdatedChange == false && NotifyStatusChangedEvent != null)
            {
                int nNotifyStatus = 0;
                if (IsToRight == true)
                    nNotifyStatus = 1;
                NotifyStatusChangedEvent(ROGSYNCFUNC.AURA_SYNC_ESS, nNotifyStatus);
            }
            IsUpdatedChange = false;
        }

        void OblaNix_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Released)
            {
                BaseOblaNix_ViewModel.HaveScoll = false;
            }
        }

        public static void UpdatedStatus()
        {
            if (g_OblaNix != null)
            {
                // A switch event raised during this assignment finds the flag set and skips the
                // notification.
                IsUpdatedChange = true;
                g_OblaNix.AppTileSWitchStatus.SwitchStatus = ROGRegSetting.GetEssStatus();
                IsUpdatedChange = false; // no switch event when the status is the same
            }
        }
    }
}
