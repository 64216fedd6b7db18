using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using OblaNix.CommonHelper;
using OblaNix.Tile.Model;
using ValraRen.Model;
using ValraRenLibrary;

namespace OblaNix.Tile.ViewModel
{
    /// <summary>
    /// Base of the feature tiles: the icon, name and status of a tile scaled to its size, the launch of an application,
    /// and the event that reports a feature changed on a tile to the other programs (set by the main window)
    /// </summary>
    public class BaseAppTile_ViewModel : BaseOblaNix_ViewModel
    {
        public static NotifyStatusChangedDelegate NotifyStatusChangedEvent = null;

        /// <summary>Size of a tile at the default window size (the app list panel scales it)</summary>
        protected static readonly double DEFAULT_CONTROL_WIDTH = 537;
        protected static readonly double DEFAULT_CONTROL_HEIGHT = 120;

        protected static string strCurLanguage = CultureInfo.CurrentUICulture.Name;

        protected double g_ScaleRateForWidth = 1;
        protected double g_ScaleRateForHeight = 1;
        protected Thickness g_AppTileNameMargin;
        protected Thickness g_AppTileDisplayStatusMargin;

        private int g_StatusFontSize = 24;
        private int g_StatusWidthPercent = 45;

        private ImageSource g_AppTileImageSource;
        private double g_AppTileNameFontSize;
        private object g_AppTileDisplayStatusContent = string.Empty;
        private double g_AppTileDisplayStatusFontSize;
        private Visibility g_AppTileStatusVisibility = Visibility.Hidden;
        private Visibility g_AppTileSWitchVisibility = Visibility.Hidden;
        private bool g_AppTileSWitchIsEnableButton = true;
        private double g_AppTileSWitchWidth;
        private double g_AppTileSWitchHeight;

        /// <summary>
        /// WidthRate: what the tile shows beside its name: 0 nothing (it launches an application), 1 a status, 2 a switch
        /// </summary>
        public BaseAppTile_ViewModel(int WidthRate, string IconName)
        {
            if (WidthRate == (int)GAMING_CENTER_CONFIG.APP_TILE_ORIGIN_WIDTH_RATE.ONE)
                g_AppTileStatusVisibility = Visibility.Visible;
            else if (WidthRate == (int)GAMING_CENTER_CONFIG.APP_TILE_ORIGIN_WIDTH_RATE.TWO)
                g_AppTileSWitchVisibility = Visibility.Visible;

            if (!string.IsNullOrEmpty(BaseMainWindow.UsedUIResource))
                g_AppTileImageSource = new BitmapImage(new Uri("pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component/Images/app/" + IconName));
            ScaleTile();
        }

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement tile = sender as FrameworkElement;
            if (tile != null)
            {
                tile.SizeChanged -= Tile_SizeChanged;
                tile.SizeChanged += Tile_SizeChanged;
                ComputeScaleRate(tile.ActualWidth > 0 ? tile.ActualWidth : tile.Width, tile.ActualHeight > 0 ? tile.ActualHeight : tile.Height);
            }
            base.Control_Loaded(sender, e);
            OblaNix_Loaded(sender);
        }

        /// <summary>
        /// The tile's view is loaded: the tile hooks its view and reads its feature
        /// </summary>
        protected virtual void OblaNix_Loaded(object sender)
        {
        }

        private void Tile_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputeScaleRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputeScaleRate(double NewWidth, double NewHeight)
        {
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight) || NewWidth == 0 || NewHeight == 0)
                return;

            g_ScaleRateForWidth = NewWidth / DEFAULT_CONTROL_WIDTH;
            g_ScaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;
            ScaleTile();
        }

        private void ScaleTile()
        {
            AppTileNameFontSize = 28 * g_ScaleRateForWidth;
            g_AppTileNameMargin.Left = 10 * g_ScaleRateForWidth;
            g_AppTileNameMargin.Top = 15 * g_ScaleRateForHeight;
            AppTileNameMargin = g_AppTileNameMargin;
            g_AppTileDisplayStatusMargin.Left = 10 * g_ScaleRateForWidth;
            AppTileDisplayStatusMargin = g_AppTileDisplayStatusMargin;
            AppTileSWitchWidth = 90 * g_ScaleRateForWidth;
            AppTileSWitchHeight = 36 * g_ScaleRateForHeight;
            AdjustStatusFont();
        }

        /// <summary>
        /// The status's font size, and the share of the tile's width (in percent) the status may take
        /// </summary>
        protected void ChangeStatusFontSize(int FontSize, int WidthPercent)
        {
            g_StatusFontSize = FontSize;
            g_StatusWidthPercent = WidthPercent;
            AdjustStatusFont();
        }

        /// <summary>
        /// A status longer than its share of the tile gets a smaller font
        /// </summary>
        protected void AdjustStatusFont()
        {
            double fontSize = g_StatusFontSize * g_ScaleRateForWidth;
            int length = (g_AppTileDisplayStatusContent == null) ? 0 : g_AppTileDisplayStatusContent.ToString().Length;
            double maximumWidth = DEFAULT_CONTROL_WIDTH * g_ScaleRateForWidth * g_StatusWidthPercent / 100;
            if (length * fontSize * 0.6 > maximumWidth)
                fontSize = maximumWidth / (length * 0.6);
            AppTileDisplayStatusFontSize = fontSize;
        }

        /// <summary>
        /// Starts an application from its folder
        /// </summary>
        public bool LaunchApp(string FilePath)
        {
            if (string.IsNullOrEmpty(FilePath) || !File.Exists(FilePath))
                return false;
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(FilePath);
                startInfo.UseShellExecute = true;
                startInfo.WorkingDirectory = Path.GetDirectoryName(FilePath);
                Process.Start(startInfo);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public ImageSource AppTileImageSource
        {
            get { return g_AppTileImageSource; }
            set
            {
                g_AppTileImageSource = value;
                NotifyPropertyChanged("AppTileImageSource");
            }
        }

        public ImageSource AppTileStatusImageSource
        {
            get { return BaseAppTileModel.AppTileStatusImage; }
        }

        public Brush AppTileBackground
        {
            get { return BaseAppTileModel.AppTileBackgroundImage; }
        }

        public double AppTileNameFontSize
        {
            get { return g_AppTileNameFontSize; }
            set
            {
                g_AppTileNameFontSize = value;
                NotifyPropertyChanged("AppTileNameFontSize");
            }
        }

        public Thickness AppTileNameMargin
        {
            get { return g_AppTileNameMargin; }
            set
            {
                g_AppTileNameMargin = value;
                NotifyPropertyChanged("AppTileNameMargin");
            }
        }

        public object AppTileDisplayStatusContent
        {
            get { return g_AppTileDisplayStatusContent; }
            set
            {
                g_AppTileDisplayStatusContent = value;
                NotifyPropertyChanged("AppTileDisplayStatusContent");
            }
        }

        public double AppTileDisplayStatusFontSize
        {
            get { return g_AppTileDisplayStatusFontSize; }
            set
            {
                g_AppTileDisplayStatusFontSize = value;
                NotifyPropertyChanged("AppTileDisplayStatusFontSize");
            }
        }

        public Thickness AppTileDisplayStatusMargin
        {
            get { return g_AppTileDisplayStatusMargin; }
            set
            {
                g_AppTileDisplayStatusMargin = value;
                NotifyPropertyChanged("AppTileDisplayStatusMargin");
            }
        }

        public Visibility AppTileStatusVisibility
        {
            get { return g_AppTileStatusVisibility; }
            set
            {
                g_AppTileStatusVisibility = value;
                NotifyPropertyChanged("AppTileStatusVisibility");
            }
        }

        public Visibility AppTileSWitchVisibility
        {
            get { return g_AppTileSWitchVisibility; }
        }

        public double AppTileSWitchWidth
        {
            get { return g_AppTileSWitchWidth; }
            set
            {
                g_AppTileSWitchWidth = value;
                NotifyPropertyChanged("AppTileSWitchWidth");
            }
        }

        public double AppTileSWitchHeight
        {
            get { return g_AppTileSWitchHeight; }
            set
            {
                g_AppTileSWitchHeight = value;
                NotifyPropertyChanged("AppTileSWitchHeight");
            }
        }

        public bool AppTileSWitchIsEnableButton
        {
            get { return g_AppTileSWitchIsEnableButton; }
            set
            {
                g_AppTileSWitchIsEnableButton = value;
                NotifyPropertyChanged("AppTileSWitchIsEnableButton");
            }
        }
    }
}
