/*
 * Code-behind for a tile that passes an animation type and an angle to the
 * TurboGearAminationTile_ViewModel found in DataContext at construction. Both are dependency
 * properties, so XAML can bind them; their callbacks write through the CLR properties into the
 * view model. Without that view model, writes are dropped.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit.ViewModel;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// TurboGearAnimationTile.xaml 的互動邏輯
    /// </summary>
    public partial class TurboGearAnimationTile : UserControl
    {
        /// <summary>
        /// Read once in the constructor; null when DataContext is not that view model type.
        /// </summary>
        private TurboGearAminationTile_ViewModel g_TurboGearTile;

        /// <summary>
        /// Set Animation State Type TurboN|TurboCurve|TurboOFF
        /// </summary>
        public static readonly DependencyProperty SetAnimationTypeProperty =
            DependencyProperty.Register("SetAnimationType", typeof(int), typeof(TurboGearAnimationTile), new PropertyMetadata(-1, new PropertyChangedCallback(AnimatinTypeChangedEvent)));

        /// <summary>
        /// The metadata default is -1, but the getter returns 0 without a view model, and a bound
        /// -1 never fires this callback, so the view model keeps its own start value until a
        /// different integer arrives.
        /// </summary>
        private static void AnimatinTypeChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            TurboGearAnimationTile turboGearTile = dependencyObject as TurboGearAnimationTile;
            if ((turboGearTile != null) && (args.NewValue != null))
                turboGearTile.SetAnimationType = (int)args.NewValue;
        }

        /// <summary>
        /// Set Animation Angle For TurboCurve Type
        /// </summary>
        public static readonly DependencyProperty SetAnimationAngleProperty =
            DependencyProperty.Register("SetAnimationAngle", typeof(double), typeof(TurboGearAnimationTile), new PropertyMetadata(0.0, new PropertyChangedCallback(AnimatinAngleChangedEvent)));

        /// <summary>
        /// Writes the view model's TransformAngle; a bound 0.0 matches the default and does not
        /// fire.
        /// </summary>
        private static void AnimatinAngleChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            TurboGearAnimationTile turboGearTile = dependencyObject as TurboGearAnimationTile;
            if ((turboGearTile != null) && (args.NewValue != null))
                turboGearTile.SetAnimationAngle = (double)args.NewValue;
        }
        #region Settter And Getter
        public TurboGearAnimationTile()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            g_TurboGearTile = this.DataContext as TurboGearAminationTile_ViewModel;
        }

        public double SetAnimationAngle
        {
            get
            {
                if (g_TurboGearTile != null)
                    return g_TurboGearTile.TransformAngle;
                return 0.0;
            }
            set
            {
                if (g_TurboGearTile != null)
                    g_TurboGearTile.TransformAngle = value;
            }
        }

        /// <summary>
        /// No range check: any integer is passed to the view model as is.
        /// </summary>
        public int SetAnimationType
        {
            get
            {
                if (g_TurboGearTile != null)
                    return g_TurboGearTile.SetAnimationType;
                return 0;
            }
            set
            {
                if (g_TurboGearTile != null)
                    g_TurboGearTile.SetAnimationType = value;
            }
        }
        #endregion
    }
}
