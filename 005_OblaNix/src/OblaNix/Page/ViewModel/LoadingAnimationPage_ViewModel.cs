/*
 * Shows a spinning loading image on a page and exposes that image's size, source and visibility as
 * bindable properties. DoSpecificLoadSourceInitialzed keeps the page and subscribes to its Loaded
 * event. The Loaded handler then builds the image URI and starts an endless rotation on the page's
 * LoadingImage element. Every property setter raises a change notification so that bindings on the
 * page update.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.ComponentModel;
using ValraRen.ELVAVELHelper;
using ValraRen.Model;

using OblaNix.Unit.ViewModel;
using OblaNix.Page.Model;
using OblaNix.Page.View;

namespace OblaNix.Page.ViewModel
{
    public class LoadingAnimationPage_ViewModel : BasePage_ViewModel
    {
        #region Private Member 

        private OblaNix.Page.View.LoadingAnimationPage g_LoadingAnimationPage;

        private Storyboard ExtenedStoryboard = new Storyboard();

        private double g_LoadImageWidth;
        private double g_LoadImageHeight;

        private Visibility g_LoadingImageVisibility;

        private ImageSource g_LoadingImage;
        #endregion

        #region Construction

        public LoadingAnimationPage_ViewModel()
            : base()
        {
            
        }

        #endregion

        #region Instance Method

        #region Override Method

        protected override void DoSpecificLoadSourceInitialzed(object sender)
        {
            // If sender is not this page type, the cast yields null and no Loaded handler is
            // attached, so the spinner never starts.
            g_LoadingAnimationPage = sender as OblaNix.Page.View.LoadingAnimationPage;

            if (g_LoadingAnimationPage != null) {
                g_LoadingAnimationPage.Loaded += g_LoadingAnimationPage_Loaded;
            }
        }

        #endregion

        /// <summary>
        /// Runs only after the page is stored and non-null, because it is attached only under that
        /// check. That is why the page fields are used here without a null test.
        /// </summary>
        private void g_LoadingAnimationPage_Loaded(object sender, RoutedEventArgs e)
        {
            PowerEase PowerEase_Move = new PowerEase();
            PowerEase_Move.EasingMode = EasingMode.EaseOut;

            // The assembly part of the pack URI comes from BaseMainWindow.UsedUIResource, so the
            // image is read from whichever resource assembly that names.
            LoadingImageSource = new BitmapImage(new Uri(@"pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component" + "/Images/resource_release_settings/loading.png"));

            // Animates the angle from 0 to 360 degrees once per second, forever. The EaseOut power
            // easing makes each turn start fast and slow near 360 before snapping back to 0. With
            // AutoReverse false it restarts each turn instead of spinning backwards.
            DoubleAnimation ExtendedAnimation = new DoubleAnimation(0, 360, new Duration(new TimeSpan(0, 0, 0, 1)));
            ExtendedAnimation.RepeatBehavior = RepeatBehavior.Forever;
            ExtendedAnimation.EasingFunction = PowerEase_Move;
            ExtendedAnimation.AutoReverse = false;

            RotateTransform transform = new RotateTransform();
            g_LoadingAnimationPage.LoadingImage.RenderTransform = transform;
            // An origin of (0.5, 0.5) rotates the image around its centre. The default origin of
            // (0, 0) would swing it around its top-left corner.
            g_LoadingAnimationPage.LoadingImage.RenderTransformOrigin = new Point(0.5, 0.5);
            // The animation runs directly on the transform object, with no storyboard, so it lasts
            // as long as this transform stays on LoadingImage.
            transform.BeginAnimation(RotateTransform.AngleProperty, ExtendedAnimation);
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Like every property here, the setter notifies even when the new value equals the old
        /// one.
        /// </summary>
        public double LoadImageWidth 
        {
            get { return g_LoadImageWidth; }
            set
            {
                g_LoadImageWidth = value;
                NotifyPropertyChanged("LoadImageWidth");
            }
        }

        public double LoadImageHeight
        {
            get { return g_LoadImageHeight; }
            set
            {
                g_LoadImageHeight = value;
                NotifyPropertyChanged("LoadImageHeight");
            }
        }

        public ImageSource LoadingImageSource
        {
            get { return g_LoadingImage; }
            set
            {
                g_LoadingImage = value;
                NotifyPropertyChanged("LoadingImageSource");
            }
        }

        public Visibility LoadingImageVisibility
        {
            get { return g_LoadingImageVisibility; }

            set
            {
                g_LoadingImageVisibility = value;
                NotifyPropertyChanged("LoadingImageVisibility");
            }
        }
        #endregion
    }
}
