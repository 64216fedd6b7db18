using System;
using System.Windows;
using System.Windows.Threading;

using OblaNix.CommonHelper;
using ValraRen.TallaVan.View;
using WelnoDex.Common;

namespace ValraRen.TallaVan.ViewModel
{
    /// <summary>
    /// The main window's view-model: scales the UI to the window, runs the light animation and places the panels
    /// </summary>
    public class ValraRenWindow_ViewModel : BaseOblaNix_ViewModel
    {
        private const double DEFAULT_WINDOW_WIDTH = 1920;
        private const double DEFAULT_WINDOW_HEIGHT = 1080;

        private ValraRenWindow g_Window = null;

        private double g_LightOpacity = 1;
        private double g_LightStep = -0.05;

        public DispatcherTimer LightAnimation;

        public ValraRenWindow_ViewModel()
        {
            LightAnimation = new DispatcherTimer();
            LightAnimation.Interval = TimeSpan.FromMilliseconds(50);
            LightAnimation.Tick += LightAnimation_Tick;
        }

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_Window = sender as ValraRenWindow;
            base.Control_Loaded(sender, e);

            g_Window.SizeChanged += Window_SizeChanged;
            ChangeScale();

            // the panels are placed in g_Window's WindowConent here
            LightAnimation.Start();
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ChangeScale();
        }

        private void ChangeScale()
        {
            ELVAVELBase.WidthScale = g_Window.ActualWidth / DEFAULT_WINDOW_WIDTH;
            ELVAVELBase.HeightScale = g_Window.ActualHeight / DEFAULT_WINDOW_HEIGHT;
        }

        // the light of the window fades out and in
        private void LightAnimation_Tick(object sender, EventArgs e)
        {
            if (g_LightOpacity + g_LightStep < 0.3 || g_LightOpacity + g_LightStep > 1)
                g_LightStep = -g_LightStep;
            LightOpacity = g_LightOpacity + g_LightStep;
        }

        public double LightOpacity
        {
            get { return g_LightOpacity; }
            set
            {
                g_LightOpacity = value;
                NotifyPropertyChanged("LightOpacity");
            }
        }
    }
}
