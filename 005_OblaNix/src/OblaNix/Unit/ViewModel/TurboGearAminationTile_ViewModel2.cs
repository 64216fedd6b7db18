/*
 * Animates a layered tile when its type (0 to 2) is switched: the type's images appear at once, a
 * rotation angle turns toward the type's target angle, and opacity values fade the new layers in
 * and the previous ones out. Control_Loaded must run before a switch can animate, since it creates
 * the 100 ms DispatcherTimer and hooks size changes. SetAnimationType then sets the per-tick angle
 * step and starts the timer. AnimationTimer_Tick applies five steps, then copies the new images
 * into the Out images for the next fade. ComputerControlRate scales every layer's size and margin
 * from a 1030 by 645 design.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace OblaNix.Unit.ViewModel
{
    public class TurboGearAminationTile_ViewModel2 : CommonHelper.BaseOblaNix_ViewModel, CommonHelper.IOblaNix
    {
        /// <summary>
        /// Design size that ComputerControlRate divides the new size by.
        /// </summary>
        private static double DEFAULT_CONTROL_WIDTH = 1030;
        private static double  DEFAULT_CONTROL_HEIGHT = 645;

        private int g_AnimationType;
        /// <summary>
        /// Ticks done in the running transition; the timer stops when it reaches five.
        /// </summary>
        private int g_AnimationStepCount;
        System.Windows.Threading.DispatcherTimer AnimationTimer;
        private View.TurboGearAnimationTile g_TurboGearAnimation;
        /// <summary>
        /// Degrees added to TransformAngle per tick, a fifth of the way from the angle at the
        /// switch to the target.
        /// </summary>
        private double g_StepAngle;
        /// <summary>
        /// Target angle for each animation type, indexed by type 0 to 2.
        /// </summary>
        private static readonly double[] g_AnimtionTypeStartAngle = {-137, -76.67, 0};
        public double g_TransformAngle;
        private double g_InOpacity;
        private double g_OutOpacity;
        private double g_FixedOpacity;
        private Thickness g_Level1Margin;
        private Thickness g_Level5Margin;
        private Thickness g_Level3Margin;
        private Thickness g_Level2Margin;
        private double g_Level5Width;
        private double g_Level5Height;
        private ImageSource g_Level5Image;
        private ImageSource g_OutLevel5Image;
        private double g_Level4Width;
        private double g_Level4Height;
        private ImageSource g_Level4Image;
        private ImageSource g_OutLevel4Image;
        private double g_Level3Width;
        private double g_Level3Height;
        private ImageSource g_Level3Image;
        private double g_Level2Width;
        private double g_Level2Height;
        private ImageSource g_Level2Image;
        private double g_Level2GridMaskWidth;
        private double g_Level2GridMaskHeight;
        ImageSource[] AnimationImageList = new ImageSource[5];
        private ImageSource g_Level1Image;
        private ImageSource g_OutLevel1Image;
        private double g_ThreeLevelGridMaskWidth;
        private double g_ThreeLevelGridMaskHeight;
        private double g_Level1Width;
        private double g_Level1Height;
        /// <summary>
        /// -1 until the first valid SetAnimationType, which starts the angle at -200 instead of
        /// continuing from the current one.
        /// </summary>
        private int g_BeforeAnimationType = -1;
        public TurboGearAminationTile_ViewModel2()
        {
            g_InOpacity = g_OutOpacity = g_FixedOpacity = 0;
        }

        #region Handler
        /// <summary>
        /// Wired to the view's Loaded event. It creates the 100 ms timer first, since
        /// SetAnimationType only starts the timer when it exists, then scales to the view's actual
        /// size.
        /// </summary>
        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_TurboGearAnimation = sender as View.TurboGearAnimationTile;
            
            AnimationTimer = new System.Windows.Threading.DispatcherTimer();
            AnimationTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            AnimationTimer.Tick += AnimationTimer_Tick;
            if (g_TurboGearAnimation != null)
            {

                g_TurboGearAnimation.SizeChanged += userControl_SizeChanged;                
                ComputerControlRate(g_TurboGearAnimation.ActualWidth, g_TurboGearAnimation.ActualHeight);
            }
        }
        /// <summary>
        /// One of five animation steps. It moves the angle by the step, raises InOpacity and lowers
        /// OutOpacity by 0.2 while they have room, and raises FixedOpacity unless it equals 1.
        /// Nothing in this class resets FixedOpacity, so it fades in only once. E.g. on the first
        /// switch to type 0 the step is (-137 - (-200)) / 5 = 12.6, and the angle runs -187.4,
        /// -174.8 and on to about -137.
        /// </summary>
        private void AnimationTimer_Tick(object sender, EventArgs e)
        {         
            TransformAngle= g_TransformAngle + g_StepAngle;                      
            
            if (g_InOpacity <= 0.8)
            {
                InOpacity = g_InOpacity + 0.2;
            }   
         
            if (g_OutOpacity > 0.2)
            {
                OutOpacity = g_OutOpacity - 0.2;
            }
        
            if (g_FixedOpacity != 1)
            {
                FixedOpacity = g_FixedOpacity + 0.2;
            }
            // After the fifth tick the new images also become the Out images, so the next switch
            // fades out from what is shown now.
            ++g_AnimationStepCount;
            if (g_AnimationStepCount == 5) 
            { 
                AnimationTimer.Stop(); 
                
                OutLevel1Image = g_Level1Image;
                OutLevel4Image = g_Level4Image;
                OutLevel5Image = g_Level5Image;
         }
        }
        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //Get the scale rate
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        /// <summary>
        /// Scales every layer against the 1030 by 645 design; NaN or zero sizes are ignored. Each
        /// margin sets one side on the stored Thickness and reassigns it so the binding sees the
        /// change; Level2 gets a negative bottom margin, -270 at design size. E.g. 515 by 322.5
        /// halves every value.
        /// </summary>
        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            #region parameter check
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight) ||
                NewWidth == 0 || NewHeight == 0)
            { return; }
            #endregion

            double scaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;
            double scaleRateForWidth = NewWidth /DEFAULT_CONTROL_WIDTH;

            ThreeLevelGridMaskWidth=1030 *scaleRateForWidth;
            ThreeLevelGridMaskHeight= 590* scaleRateForHeight;

            Level1Width            = 1030 *scaleRateForWidth;
            Level1Height           = 404 *scaleRateForHeight;
            Level2GridMaskWidth    = 590 *scaleRateForWidth;
            Level2GridMaskHeight   = 590 *scaleRateForHeight;
            Level2Width            = 590 *scaleRateForWidth;
            Level2Height           = 590 * scaleRateForHeight;
            Level3Width            = 592 *scaleRateForWidth;
            Level3Height           = 46 *scaleRateForHeight;
            Level4Width            = 1030 *scaleRateForWidth;
            Level4Height           = 257 *scaleRateForHeight;

            Level5Width            = 293 *scaleRateForWidth;
            Level5Height           = 44 *scaleRateForHeight;

            g_Level1Margin.Top     = 190 *scaleRateForHeight;
            Level1Margin = g_Level1Margin;

            g_Level3Margin.Bottom  =  55 *scaleRateForHeight;
            Level3Margin = g_Level3Margin;

            g_Level5Margin.Bottom  = 100 *scaleRateForHeight;
            Level5Margin = g_Level5Margin;

            g_Level2Margin.Bottom=-270 * scaleRateForHeight;
            Level2Margin = g_Level2Margin;
        }
        #endregion
        #region Properties


        /// <summary>
        /// Values outside 0 to 2 are ignored. It sets the type's images at once and resets the
        /// fades to OutOpacity 1 and InOpacity 0. It then plans five steps from the current angle,
        /// or from -200 on the first call, to the type's target. E.g. switching from type 0 at -137
        /// to type 2 gives a step of (0 - (-137)) / 5 = 27.4. Before Control_Loaded the timer is
        /// null, so the images change but nothing animates.
        /// </summary>
        public int SetAnimationType
        {
            get { return g_AnimationType; }
            set
            {
                
                if (value > 2 || value < 0) { return; }
                double now_angle = -200;
                // Only the first valid call sets Level2Image, which is the same for every type.
                if (g_BeforeAnimationType == -1)
                {
                    Level2Image = Model.BaseTurboGearAnimationTile.Level2;
                    TransformAngle = now_angle;
                }
                else
                {
                    now_angle = g_TransformAngle;
                }
               
                g_AnimationType = value;
                                
                Level3Image = Model.BaseTurboGearAnimationTile.Level3[g_AnimationType];

                Level1Image = Model.BaseTurboGearAnimationTile.Level1[g_AnimationType];
                Level4Image = Model.BaseTurboGearAnimationTile.Level4[g_AnimationType];
                Level5Image = Model.BaseTurboGearAnimationTile.Level5[g_AnimationType];
                OutOpacity = 1;
                InOpacity = 0;
                // Taken from the angle reached so far, so a switch in mid-transition continues
                // from there with a fresh count of five ticks.
                g_StepAngle = (g_AnimtionTypeStartAngle[g_AnimationType] - now_angle ) / 5 ;
                g_AnimationStepCount = 0;
                if (AnimationTimer != null) { AnimationTimer.Start(); }
                g_BeforeAnimationType = g_AnimationType;

            }
        }





        public double TransformAngle { get { return g_TransformAngle; } set { g_TransformAngle = value; NotifyPropertyChanged("TransformAngle"); } }
        public double InOpacity { get { return g_InOpacity; } set { g_InOpacity = value; NotifyPropertyChanged("InOpacity"); } }
        public double OutOpacity { get { return g_OutOpacity; } set { g_OutOpacity = value; NotifyPropertyChanged("OutOpacity"); } }
        public double FixedOpacity { get { return g_FixedOpacity; } set { g_FixedOpacity = value; NotifyPropertyChanged("FixedOpacity"); } }
        
        public Thickness Level1Margin { get { return g_Level1Margin; } set { g_Level1Margin = value; NotifyPropertyChanged("Level1Margin"); } }
        public Thickness Level5Margin 
        {
            get 
            { 
                
                return g_Level5Margin; 
            } 
            set {
                g_Level5Margin = value;  NotifyPropertyChanged("Level5Margin");
            } 
        }
        public Thickness Level3Margin
        {
            get
            {

                return g_Level3Margin;
            }
            set
            {
                g_Level3Margin = value; NotifyPropertyChanged("Level3Margin");
            }
        }
        public Thickness Level2Margin 
        { 
            get 
            {                
                return g_Level2Margin; 
            } set {
                g_Level2Margin = value; NotifyPropertyChanged("Level2Margin");
            }
        }
        public double Level5Width { get { return g_Level5Width; } set { g_Level5Width = value; NotifyPropertyChanged("Level5Width"); } }
        public double Level5Height { get { return g_Level5Height; } set { g_Level5Height = value; NotifyPropertyChanged("Level5Height"); } }
        public ImageSource OutLevel5Image { get { return g_OutLevel5Image; } set { g_OutLevel5Image = value; NotifyPropertyChanged("OutLevel5Image"); } }
        public ImageSource Level5Image { get { return g_Level5Image; } set { g_Level5Image = value; NotifyPropertyChanged("Level5Image"); } }

        public double Level4Width { get { return g_Level4Width; } set { g_Level4Width = value; NotifyPropertyChanged("Level4Width"); } }
        public double Level4Height { get { return g_Level4Height; } set { g_Level4Height = value; NotifyPropertyChanged("Level4Height"); } }
        public ImageSource OutLevel4Image { get { return g_OutLevel4Image; } set { g_OutLevel4Image = value; NotifyPropertyChanged("OutLevel4Image"); } }
        public ImageSource Level4Image { get { return g_Level4Image; } set { g_Level4Image = value; NotifyPropertyChanged("Level4Image"); } }



        public double Level3Width { get { return g_Level3Width; } set { g_Level3Width = value; NotifyPropertyChanged("Level3Width"); } }
        public double Level3Height { get { return g_Level3Height; } set { g_Level3Height = value; NotifyPropertyChanged("Level3Height"); } }
        public ImageSource Level3Image { get { return g_Level3Image; } set { g_Level3Image = value; NotifyPropertyChanged("Level3Image"); } }

        public double Level2Width { get { return g_Level2Width; } set { g_Level2Width = value; NotifyPropertyChanged("Level2Width"); } }
        public double Level2Height { get { return g_Level2Height; } set { g_Level2Height = value; NotifyPropertyChanged("Level2Height"); } }
        public ImageSource Level2Image { get { return g_Level2Image; } set { g_Level2Image = value; NotifyPropertyChanged("Level2Image"); } }
        public double Level2GridMaskWidth { get { return g_Level2GridMaskWidth; } set { g_Level2GridMaskWidth = value; NotifyPropertyChanged("Level2GridMaskWidth"); } }
        public double Level2GridMaskHeight { get { return g_Level2GridMaskHeight; } set { g_Level2GridMaskHeight = value; NotifyPropertyChanged("Level2GridMaskHeight"); } }

        public ImageSource OutLevel1Image { get { return g_OutLevel1Image; } set { g_OutLevel1Image = value; NotifyPropertyChanged("OutLevel1Image"); } }
        public ImageSource Level1Image { get { return g_Level1Image; } set { g_Level1Image = value; NotifyPropertyChanged("Level1Image"); } }
        public double Level1Width { get { return g_Level1Width; } set { g_Level1Width = value; NotifyPropertyChanged("Level1Width"); } }
        public double Level1Height { get { return g_Level1Height; } set { g_Level1Height = value; NotifyPropertyChanged("Level1Height"); } }

        public double ThreeLevelGridMaskWidth { get { return g_ThreeLevelGridMaskWidth; } set { g_ThreeLevelGridMaskWidth = value; NotifyPropertyChanged("ThreeLevelGridMaskWidth"); } }
        public double ThreeLevelGridMaskHeight { get { return g_ThreeLevelGridMaskHeight; } set { g_ThreeLevelGridMaskHeight = value; NotifyPropertyChanged("ThreeLevelGridMaskHeight"); } }
        #endregion
    }
}
