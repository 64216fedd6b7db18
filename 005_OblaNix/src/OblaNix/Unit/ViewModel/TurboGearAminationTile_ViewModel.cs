/*
 * Animates a tile built from five stacked image layers, sized from a 1669 by 719 design. Setting
 * SetAnimationType to 0, 1 or 2 loads that type's layer images. It then works out the per-tick
 * rotation that takes TransformAngle from its current value to the type's start angle, and starts
 * a 100 ms DispatcherTimer. Each of five ticks rotates by that step and cross-fades: InOpacity
 * rises while OutOpacity falls. On the fifth tick the timer stops and the new images are copied
 * into the Out layers. Size changes rescale every layer and mask from the same design dimensions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;

using System.Windows.Media;
using System.Windows.Threading;


namespace OblaNix.Unit.ViewModel
{
    public class TurboGearAminationTile_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        /// <summary>
        /// Index for the Level1, Level3, Level4 and Level5 image arrays and
        /// g_AnimtionTypeStartAngle; kept in 0..2 by SetAnimationType.
        /// </summary>
        private int g_AnimationType = 0;
        /// <summary>
        /// Ticks done in the current animation; the timer stops when it reaches 5.
        /// </summary>
        private int g_AnimationStepCount;
        
        ImageSource[] AnimationImageList = new ImageSource[5];
        private DispatcherTimer AnimationTimer;
        private OblaNix.Unit.View.TurboGearAnimationTile g_TurboGearAnimation;


        /// <summary>
        /// Stays -1 until the first accepted SetAnimationType, which marks the first showing.
        /// </summary>
        private Int32 g_BeforeAnimationType = -1;
        /// <summary>
        /// Degrees added to TransformAngle on each tick, so five ticks cover the whole path from
        /// the old angle to the target.
        /// </summary>
        private double g_StepAngle = 0;
        public double g_TransformAngle = 0;
        /// <summary>
        /// Opacity of the incoming layers; it rises over an animation while g_OutOpacity falls.
        /// </summary>
        private double g_InOpacity = 0;
        private double g_OutOpacity = 0;
        private double g_FixedOpacity = 0;
        private Thickness g_Level1Margin;
        private Thickness g_Level5Margin;
        private Thickness g_Level4Margin;
        private Thickness g_Level3Margin;
        private Thickness g_Level2Margin;
        private double g_Level5Width = 0;
        private double g_Level5Height = 0;
        private ImageSource g_Level5Image;
        private ImageSource g_OutLevel5Image;
        private double g_Level4Width = 0;
        private double g_Level4Height = 0;
        private ImageSource g_Level4Image;
        private ImageSource g_OutLevel4Image;
        private double g_Level3Width = 0;
        private double g_Level3Height = 0;
        private ImageSource g_Level3Image;
        private ImageSource g_OutLevel3Image;
        private double g_Level2Width = 0;
        private double g_Level2Height = 0;
        private ImageSource g_Level2Image;
        private double g_Level2GridMaskWidth;
        private double g_Level2GridMaskHeight;
        private ImageSource g_Level1Image;
        private ImageSource g_OutLevel1Image;
        private double g_ThreeLevelGridMaskWidth;
        private double g_ThreeLevelGridMaskHeight;
        private double g_Level1Width;
        private double g_Level1Height;

        /// <summary>
        /// All opacities start at zero, so nothing is visible until an animation type is set and
        /// the timer runs.
        /// </summary>
        public TurboGearAminationTile_ViewModel()
        {
            g_InOpacity = g_OutOpacity = g_FixedOpacity = 0;
        }

        /// <summary>
        /// The timer is created here, so setting SetAnimationType before the control loads swaps
        /// the images without animating them. Five 100 ms ticks give a half-second transition. The
        /// sizes are computed from the current actual size, so layers are scaled before any size
        /// change occurs.
        /// </summary>
        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_TurboGearAnimation = sender as OblaNix.Unit.View.TurboGearAnimationTile;
            AnimationTimer = new DispatcherTimer();
            AnimationTimer.Interval = new TimeSpan(0,0,0,0,100);
            AnimationTimer.Tick += new EventHandler(AnimationTimer_Tick);
            if (null != g_TurboGearAnimation)
            {
                g_TurboGearAnimation.SizeChanged += new SizeChangedEventHandler(userControl_SizeChanged);
                ComputerControlRate(g_TurboGearAnimation.ActualWidth, g_TurboGearAnimation.ActualHeight);
            }
            
        }
        /// <summary>
        /// Rotation trace for the first type set to 1: the angle starts at -200 and the step is
        /// (-76.67 + 200) / 5 = 24.666. After five ticks the angle is -200 + 5 * 24.666 = -76.67.
        /// </summary>
        private void AnimationTimer_Tick(object sender, EventArgs e)
        {
            TransformAngle = g_TransformAngle + g_StepAngle;

            // Starting from 0 after SetAnimationType, InOpacity steps through about 0.2, 0.4, 0.6
            // and 0.8, then reaches about 1 on the fifth tick.
            if (g_InOpacity <= 0.8)
            {
                InOpacity = g_InOpacity + 0.2;
            }
            // Starting from 1, OutOpacity drops by 0.2 per tick and stops dropping once it is no
            // longer above 0.2.
            if(g_OutOpacity > 0.2)
            {
                OutOpacity = g_OutOpacity - 0.2;
            }
            
            // FixedOpacity rises by 0.2 per tick while it is not exactly 1; SetAnimationType never
            // resets it.
            if (g_FixedOpacity != 1)
            {
                FixedOpacity = g_FixedOpacity + 0.2;
            }

            g_AnimationStepCount++;
            // Copying the current images into the Out layers makes the faded-out layers hold the
            // same pictures as the incoming ones, ready for the next cross-fade. Level2 has no Out
            // layer and is left untouched.
            if (5 == g_AnimationStepCount)
            {
                AnimationTimer.Stop();
                OutLevel1Image = g_Level1Image;
                OutLevel4Image = g_Level4Image;
                OutLevel5Image = g_Level5Image;
                OutLevel3Image = g_Level3Image;
            }
        }
        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }
        /// <summary>
        /// NaN or zero sizes are skipped so that no layer gets a zero or undefined size before
        /// layout has measured the control.
        /// </summary>
        private void ComputerControlRate(Double NewWidth, Double NewHeight)
        {
            if (Double.IsNaN(NewWidth) == true || Double.IsNaN(NewHeight) == true)
                return;
            if ((0 == NewWidth || 0 == NewHeight))
                return;

            // Ratios against the design size. For example, a control 834.5 wide and 359.5 high
            // gives 0.5 for both, so Level1 becomes 834.5 by 359.5 and Level2 becomes 291 by 291.
            double HeightRate = NewHeight / DEFAULT_CONTROL_HEIGHT;
            double WidthRate = NewWidth / DEFAULT_CONTROL_WIDTH;


            ThreeLevelGridMaskWidth = 1669 * WidthRate;
            ThreeLevelGridMaskHeight = 719 * HeightRate;

            Level2GridMaskWidth = 582 * WidthRate;
            Level2GridMaskHeight = 362 * HeightRate;


            Level1Width = 1669 * WidthRate;
            Level1Height = 719 * HeightRate;


            Level2Width = 582 * WidthRate;
            Level2Height = 582 * HeightRate;


            Level3Width = 1669 * WidthRate;
            Level3Height = 258 * HeightRate;

            Level4Width = 1669 * WidthRate;
            Level4Height = 91 * HeightRate;

            Level5Width = 1669 * WidthRate;
            Level5Height = 707 * HeightRate;


            // Thickness is a struct, so the field copy is changed and then assigned through the
            // property to raise the change notification. At a height rate of 0.5 the bottom margin
            // is -27.5.
            g_Level3Margin.Bottom = -55 * HeightRate;
            Level3Margin = g_Level3Margin;

            // Both Top and Left are scaled by the height rate. At a rate of 0.5 they come to 197.5
            // and 260.
            g_Level2Margin.Top = 395 * HeightRate;
            g_Level2Margin.Left = 520 * HeightRate;
            Level2Margin = g_Level2Margin;
        }

        /// <summary>
        /// Rotates from the current angle to the new type's start angle and cross-fades the layers
        /// to that type's images.
        /// </summary>
        public int SetAnimationType
        {
            get { return g_AnimationType; }
            set
            {
                // Values outside 0..2 are ignored and leave all state unchanged; this keeps the
                // index within the three start angles.
                if (value > 2 || value < 0)
                    return;

                Double g_RoateAngle = -200;
                //first to show
                if (g_BeforeAnimationType == -1)
                {
                    // Only the first accepted call loads the Level2 image and jumps the angle to
                    // -200.
                    Level2Image = Unit.Model.BaseTurboGearAnimationTile.Level2;

                    TransformAngle = g_RoateAngle;
                }
                else
                {
                    // Later calls start from the present angle, even when an earlier animation has
                    // not finished.
                    g_RoateAngle = g_TransformAngle;
                }

                g_AnimationType = value;
                Level3Image = Model.BaseTurboGearAnimationTile.Level3[g_AnimationType];

                Level1Image = Model.BaseTurboGearAnimationTile.Level1[g_AnimationType];
                Level4Image = Model.BaseTurboGearAnimationTile.Level4[g_AnimationType];
                Level5Image = Model.BaseTurboGearAnimationTile.Level5[g_AnimationType];
                // The new Level images start hidden and the Out layers, still holding the previous
                // images, start fully shown.
                OutOpacity = 1;
                InOpacity = 0;


                // Example: going from type 1 (at -76.67) to type 0 gives (-137 + 76.67) / 5 =
                // -12.066 per tick, which turns the layer back the other way.
                g_StepAngle = (g_AnimtionTypeStartAngle[g_AnimationType]-g_RoateAngle) / (Double)5;   //第五次完成 若為0 則會導致timer tick  (輪幅/次數)
                // Resetting the count makes the new animation run a full five ticks.
                g_AnimationStepCount = 0;

                if (null != AnimationTimer)
                {
                    AnimationTimer.Start();
                }
                g_BeforeAnimationType = g_AnimationType;
            }
        }

        public Double TransformAngle
        {
            get { return g_TransformAngle; }
            set
            {
                g_TransformAngle = value;
                NotifyPropertyChanged("TransformAngle");
            }
        }
        public Double InOpacity
        {
            get { return g_InOpacity; }
            set
            {
                g_InOpacity = value;
                NotifyPropertyChanged("InOpacity");
            }
        }
        public Double OutOpacity
        {
            get { return g_OutOpacity; }
            set
            {
                g_OutOpacity = value;
                NotifyPropertyChanged("OutOpacity");
            }
        }

        public Double FixedOpacity
        {
            get { return g_FixedOpacity; }
            set
            {
                g_FixedOpacity = value;
                NotifyPropertyChanged("FixedOpacity");
            }
        }
        public Thickness Level1Margin
        {
            get { return g_Level1Margin; }
            set
            {
                g_Level1Margin = value;
                NotifyPropertyChanged("Level1Margin");
            }
        }

        public Thickness Level5Margin
        {
            get { return g_Level5Margin; }
            set
            {
                g_Level5Margin = value;
                NotifyPropertyChanged("Level5Margin");
            }
        }

        public Thickness Level4Margin
        {
            get { return g_Level4Margin; }
            set
            {
                g_Level4Margin = value;
                NotifyPropertyChanged("Level4Margin");
            }
        }

        public Thickness Level3Margin
        {
            get { return g_Level3Margin; }
            set
            {
                g_Level3Margin = value;
                NotifyPropertyChanged("Level3Margin");
            }
        }

        public Thickness Level2Margin
        {
            get { return g_Level2Margin; }
            set
            {
                g_Level2Margin = value;
                NotifyPropertyChanged("Level2Margin");
            }
        }

        public Double Level5Width
        {
            get { return g_Level5Width; }
            set
            {
                g_Level5Width = value;
                NotifyPropertyChanged("Level5Width");
            }
        }

        public Double Level5Height
        {
            get { return g_Level5Height; }
            set
            {
                g_Level5Height = value;
                NotifyPropertyChanged("Level5Height");
            }
        }

        public ImageSource OutLevel5Image
        {
            get { return g_OutLevel5Image; }
            set
            {
                g_OutLevel5Image = value;
                NotifyPropertyChanged("OutLevel5Image");
            }
        }
        public ImageSource Level5Image
        {
            get { return g_Level5Image; }
            set 
            {
                g_Level5Image = value;
                NotifyPropertyChanged("Level5Image");
            }
        }

        public Double Level4Width
        {
            get { return g_Level4Width; }
            set
            {
                g_Level4Width = value;
                NotifyPropertyChanged("Level4Width");
            }
        }

        public Double Level4Height
        {
            get { return g_Level4Height; }
            set
            {
                g_Level4Height = value;
                NotifyPropertyChanged("Level4Height");
            }
        }

        public ImageSource OutLevel4Image
        {
            get { return g_OutLevel4Image; }
            set
            {
                g_OutLevel4Image = value;
                NotifyPropertyChanged("OutLevel4Image");
            }
        }
        public ImageSource Level4Image
        {
            get { return g_Level4Image; }
            set
            {
                g_Level4Image = value;
                NotifyPropertyChanged("Level4Image");
            }
        }

        public Double Level3Width
        {
            get { return g_Level3Width; }
            set
            {
                g_Level3Width = value;
                NotifyPropertyChanged("Level3Width");
            }
        }

        public Double Level3Height
        {
            get { return g_Level3Height; }
            set
            {
                g_Level3Height = value;
                NotifyPropertyChanged("Level3Height");
            }
        }

        public ImageSource Level3Image
        {
            get { return g_Level3Image; }
            set
            {
                g_Level3Image = value;
                NotifyPropertyChanged("Level3Image");
            }
        }

        public ImageSource OutLevel3Image
        {
            get { return g_OutLevel3Image; }
            set
            {
                g_OutLevel3Image = value;
                NotifyPropertyChanged("OutLevel3Image");
            }
        }

        public Double Level2Width
        {
            get { return g_Level2Width; }
            set
            {
                g_Level2Width = value;
                NotifyPropertyChanged("Level2Width");
            }
        }

        public Double Level2Height
        {
            get { return g_Level2Height; }
            set
            {
                g_Level2Height = value;
                NotifyPropertyChanged("Level2Height");
            }
        }

        public ImageSource Level2Image
        {
            get { return g_Level2Image; }
            set
            {
                g_Level2Image = value;
                NotifyPropertyChanged("Level2Image");
            }
        }

        public Double Level2GridMaskWidth
        {
            get { return g_Level2GridMaskWidth; }
            set
            {
                g_Level2GridMaskWidth = value;
                NotifyPropertyChanged("Level2GridMaskWidth");
            }
        }

        public Double Level2GridMaskHeight
        {
            get { return g_Level2GridMaskHeight; }
            set
            {
                g_Level2GridMaskHeight = value;
                NotifyPropertyChanged("Level2GridMaskHeight");
            }
        }

        public ImageSource OutLevel1Image
        {
            get { return g_OutLevel1Image; }
            set
            {
                g_OutLevel1Image = value;
                NotifyPropertyChanged("OutLevel1Image");
            }
        }

        public ImageSource Level1Image
        {
            get { return g_Level1Image; }
            set
            {
                g_Level1Image = value;
                NotifyPropertyChanged("Level1Image");
            }
        }

        public Double Level1Width
        {
            get { return g_Level1Width; }
            set
            {
                g_Level1Width = value;
                NotifyPropertyChanged("Level1Width");
            }
        }

        public Double Level1Height
        {
            get { return g_Level1Height; }
            set
            {
                g_Level1Height = value;
                NotifyPropertyChanged("Level1Height");
            }
        }

        public Double ThreeLevelGridMaskWidth
        {
            get { return g_ThreeLevelGridMaskWidth; }
            set
            {
                g_ThreeLevelGridMaskWidth = value;
                NotifyPropertyChanged("ThreeLevelGridMaskWidth");
            }
        }

        public Double ThreeLevelGridMaskHeight
        {
            get { return g_ThreeLevelGridMaskHeight; }
            set
            {
                g_ThreeLevelGridMaskHeight = value;
                NotifyPropertyChanged("ThreeLevelGridMaskHeight");
            }
        }
        /// <summary>
        /// Target rotation for types 0, 1 and 2, in degrees.
        /// </summary>
        private static readonly Double[] g_AnimtionTypeStartAngle = { -137, -76.67, 0};
        /// <summary>
        /// Design size that the layer dimensions are given in; actual control size divided by these
        /// gives the scale rates.
        /// </summary>
        private static Double DEFAULT_CONTROL_WIDTH = 1669;
        private static Double DEFAULT_CONTROL_HEIGHT = 719;
    }
}
