/*
 * Runs a compact slider whose dot maps a horizontal offset to a double between MinimumValue and
 * MaximumValue, sized by scaling a 260 by 61 design to the control. Control_Loaded captures the
 * ELVAVELScrollBar2, sizes it, and hooks resize, drag and bar-click events. Bar clicks, and
 * leaving the control mid-drag, go through ComputerNewValue, which pins positions at either end;
 * drags centre the dot under the pointer. Every path sets CurrentValue, which clamps and raises
 * g_ScrollBarChangeEvent. The range setters keep CurrentValue inside the range and move the dot to
 * (value minus minimum) times g_StepLength.
 */
using OblaNix.CommonHelper;
using OblaNix.Unit.Model;
using OblaNix.Unit.View;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace OblaNix.Unit.ViewModel
{
    public class ELVAVELScrollBar2_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        private ELVAVELScrollBar2 g_ELVAVELScrollBar;
        private double g_ScaleRateForHeight = 0;
        private double g_ScaleRateForWidth = 0;
        private static readonly double DEFAULT_CONTROL_HEIGHT = 61; //整个Unit高度。
        private static readonly double DEFAULT_CONTROL_WIDTH = 260;
        public ScrollBarChangeHandler g_ScrollBarChangeEvent = null;
        Point lastPoint = new Point();
        /// <summary>
        /// Pixels the dot's Left margin may travel: bar width minus dot width, so the dot's right
        /// edge stops at the bar's end.
        /// </summary>
        private double g_TotalMoveDistance = 0.0;
        private double g_StepLength = 0.0;
        private double g_CurrentPosition = 0.0;
        /// <summary>
        /// Starts at -1, which no position reaches, so the first check after an event republishes
        /// the margin.
        /// </summary>
        private double g_LastPosition = -1;
        private bool IsScroll = false;
        private int g_EventID;
        private string g_GroupName;
        private double g_MinimumValue;
        private double g_CurrentValue;
        private double g_MaximumValue;
        private Thickness g_DotImageMargin;
        private Thickness g_BarImageMargin;
        private ImageSource g_BarImage;
        private ImageSource g_DotImage;
        private double g_ControlDotWidth;
        private double g_ControlDotHeight;
        private double g_BarWidth;
        private double g_BarHeight;

        public ELVAVELScrollBar2_ViewModel()
        {

        }

        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_ELVAVELScrollBar = sender as ELVAVELScrollBar2;
            if (g_ELVAVELScrollBar != null)
            {
                ComputerControlRate(g_ELVAVELScrollBar.Width, g_ELVAVELScrollBar.Height);

                // Each later resize reruns ComputerControlRate, which here also repositions the
                // dot.
                g_ELVAVELScrollBar.SizeChanged += new SizeChangedEventHandler(userControl_SizeChanged);
                g_ELVAVELScrollBar.Dot.MouseDown += new MouseButtonEventHandler(Dot_MouseLeftButtonEvent);
                g_ELVAVELScrollBar.MouseLeftButtonUp += new MouseButtonEventHandler(Dot_MouseLeftButtonEvent);
                g_ELVAVELScrollBar.MouseMove += new MouseEventHandler(Dot_MouseMove);
                g_ELVAVELScrollBar.MouseLeave += new MouseEventHandler(g_ELVAVELScrollBar_MouseLeave);
                g_ELVAVELScrollBar.Dot.MouseEnter += new MouseEventHandler(Dot_MouseEnter);
                g_ELVAVELScrollBar.Bar.MouseDown += new MouseButtonEventHandler(Bar_MouseDown);
            }

            DotImage = BaseScrollBar.OnNormalBitmapImage;
            BarImage = BaseScrollBar.BarImage;
        }

        /// <summary>
        /// 重新计算新值。
        /// </summary>
        private void ComputerNewValue(Point newPoint)
        {
            // X is measured from the control's left edge and used directly as the Left margin.
            // Example at design size with range 0..10: the step is 23.9, and X 120 gives
            // Math.Round(5.02) = 5.
            double newPosition =  newPoint.X;

            //尝试是否可以移到新的位置。
            if (!CanMoveDot(newPosition))
            {
                return;
            }

            if (g_CurrentPosition != newPosition)
            {
                // Strictly interior positions map to a rounded value. X at or below 0 pins the dot
                // and value at the minimum, and X at or past g_TotalMoveDistance pins them at the
                // maximum.
                if ((newPosition > 0) && (newPosition < g_TotalMoveDistance))
                {
                    double newValue = Math.Round(newPosition / g_StepLength);
                    if ((g_MinimumValue + newValue) <= g_MaximumValue)
                    {
                        g_LastPosition = g_CurrentPosition;
                        g_CurrentPosition = newPosition;
                        CurrentValue = g_MinimumValue + newValue;
                        lastPoint = newPoint;
                    }
                }
                else
                {
                    // The edge branch leaves g_LastPosition alone, so the margin is republished
                    // only when the pinned edge differs from the last accepted interior position.
                    if (newPosition <= 0)
                    {
                        g_CurrentPosition = 0;
                        CurrentValue = g_MinimumValue;
                        // newPoint is a copy, so clamping its X changes only the anchor stored in
                        // lastPoint.
                        newPoint.X = 0;
                    }
                    else if (newPosition >= g_TotalMoveDistance)
                    {
                        g_CurrentPosition = g_TotalMoveDistance;
                        newPoint.X = g_TotalMoveDistance;
                        CurrentValue = g_MaximumValue;
                    }

                    lastPoint = newPoint;
                }

                //处理移动之后事件。
                if (g_LastPosition != g_CurrentPosition)
                {
                    g_DotImageMargin.Left = g_CurrentPosition;
                    DotImageMargin = g_DotImageMargin;
                }
            }
        }

        private void g_ELVAVELScrollBar_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the control mid-drag applies the exit point once, so dragging out past
            // either end lands the dot and the value exactly at that end before the drag stops.
            if (IsScroll)
            {
                Point newPoint = e.GetPosition(g_ELVAVELScrollBar);
                ComputerNewValue(newPoint);
                IsScroll = false;
                DotImage = BaseScrollBar.OnNormalBitmapImage;
            }
        }

        private void Bar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks are handled even when minimum equals maximum; any value then set equals that
            // single value.
            Point newPoint = e.GetPosition(g_ELVAVELScrollBar);
            ComputerNewValue(newPoint);
        }

        /// <summary>
        /// 调整位置。
        /// </summary>
        /// <param name="NewCurrentValue"></param>
        public void AjustDotPosition(double NewCurrentValue)
        {
            // The argument only decides whether to act. The position comes from g_CurrentValue,
            // and g_CurrentPosition is reset so the next drag starts from the snapped spot.
            if ((NewCurrentValue >= g_MinimumValue) && (NewCurrentValue <= g_MaximumValue))
            {
                double NewValue = g_CurrentValue - g_MinimumValue;
                g_DotImageMargin.Left = NewValue * g_StepLength;
                g_CurrentPosition = g_DotImageMargin.Left;

                DotImageMargin = g_DotImageMargin;
            }
        }

        private void ModifyScrollRang()
        {
            // A zero range makes the whole travel a single step, which avoids dividing by zero.
            g_StepLength = g_MaximumValue - g_MinimumValue;
            if (g_StepLength == 0)
            {
                g_StepLength = g_TotalMoveDistance;
            }
            else
            {
                g_StepLength = g_TotalMoveDistance / g_StepLength;
            }

            double NewValue = g_CurrentValue - g_MinimumValue;
            // A current value below the minimum pins the dot at 0 instead of a negative margin.
            // The MinimumValue setter produces this briefly before raising the value.
            if (NewValue > 0)
            {
                g_DotImageMargin.Left = NewValue * g_StepLength;
            }
            else
            {
                g_DotImageMargin.Left = 0;
            }


            DotImageMargin = g_DotImageMargin;
        }

        private void ScroBarPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            IsScroll = false;
            DotImage = BaseScrollBar.OnNormalBitmapImage;
        }

        private void Dot_MouseEnter(object sender, MouseEventArgs e)
        {
            DotImage = BaseScrollBar.OnOverBitmapImage;
        }

        private void Dot_MouseLeave(object sender, MouseEventArgs e)
        {
            IsScroll = false;
            DotImage = BaseScrollBar.OnNormalBitmapImage;
        }

        //尝试是否可以移到新的位置。
        private bool CanMoveDot(double NextPositon)
        {
            // Refuses a move to the right once the value is at the maximum; moves to the left
            // still pass.
            bool IsCanMoveDot = true;
            if ((g_CurrentValue == g_MaximumValue) && ((NextPositon - g_CurrentPosition) > 0))
            {
                IsCanMoveDot = false;
            }

            return IsCanMoveDot;
        }

        private void Dot_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsScroll && (g_MinimumValue != g_MaximumValue))
            {
                Point newPoint = e.GetPosition(g_ELVAVELScrollBar);
                // Subtracting half the dot image's own width, not the scaled ControlDotWidth,
                // keeps the pointer over the dot's centre. Example: pointer at 130 with an image
                // 21 wide gives 119.5, which rounds to value 5 with step 23.9.
                double Offset = newPoint.X - (g_DotImage.Width / 2);
                if( Offset < 0 )
                {
                    Offset = 0;
                }

                if (!CanMoveDot(Offset))
                {
                    return;
                }

                // Offsets past the travel are dropped rather than pinned; leaving the control is
                // what pins the dot at the end.
                if (Offset <= g_TotalMoveDistance)
                {
                    if (g_CurrentPosition != Offset)
                    {
                        double newValue = Math.Round(Offset / g_StepLength);
                        if ((g_MinimumValue + newValue <= g_MaximumValue) && (g_MinimumValue + newValue >= g_MinimumValue))
                        {
                            g_LastPosition = g_CurrentPosition;
                            g_CurrentPosition = Offset;
                            CurrentValue = g_MinimumValue + newValue;
                            lastPoint = newPoint;
                        }
                    }
                }

                //处理移动之后事件。
                if (g_LastPosition != g_CurrentPosition)
                {

                    g_DotImageMargin.Left = g_CurrentPosition;

                    DotImageMargin = g_DotImageMargin;
                }
            }
        }

        private void Dot_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            // Branches on the left button's state because one handler serves the dot's MouseDown
            // and the control's MouseLeftButtonUp. The press anchors dot and pointer, and the
            // release snaps the dot to the value's exact spot.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DotImage = BaseScrollBar.OnPressBitmapImage;
                IsScroll = true;
                g_CurrentPosition = g_DotImageMargin.Left;
                lastPoint = e.GetPosition(g_ELVAVELScrollBar);
            }
            else if (e.LeftButton == MouseButtonState.Released)
            {
                DotImage = BaseScrollBar.OnNormalBitmapImage;
                IsScroll = false;
                AjustDotPosition(g_CurrentValue);
            }
        }

        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            if ((double.IsNaN(NewWidth) == true) ||
                (double.IsNaN(NewHeight) == true) ||
                (NewWidth == 0) ||
                (NewHeight == 0))
            {
                return;
            }

            // Example: a control 520 by 122 gives both rates 2, so the dot is 42 by 42, the bar
            // 520 by 52 and the travel 478. With range 0..10 and value 4, the step is 47.8 and
            // Left is 191.2.
            g_ScaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;
            g_ScaleRateForWidth = NewWidth / DEFAULT_CONTROL_WIDTH;

            ControlDotWidth = 21 * g_ScaleRateForWidth;
            ControlDotHeight = 21 * g_ScaleRateForHeight;

            BarWidth = 260 * g_ScaleRateForWidth;
            BarHeight = 26 * g_ScaleRateForHeight;

            g_TotalMoveDistance = g_BarWidth - g_ControlDotWidth;

            g_StepLength = g_MaximumValue - g_MinimumValue;
            // Uses <= 0, so a minimum above the maximum also falls back to one step that spans the
            // whole travel.
            if (g_StepLength <= 0)
            {
                g_StepLength = g_TotalMoveDistance;
            }
            else
            {
                g_StepLength = g_TotalMoveDistance / g_StepLength;
            }

            double NewValue = g_CurrentValue - g_MinimumValue;
            // The dot is repositioned from the current value here, so a resize keeps it on the
            // same value.
            g_DotImageMargin.Left = NewValue * g_StepLength;


            //这里也是计算特别情况下按照19.5计算，特此统一成20来计算。也没问题。
            g_DotImageMargin.Top = g_BarImageMargin.Top = 20 * g_ScaleRateForHeight;


            BarImageMargin = g_BarImageMargin;
            DotImageMargin = g_DotImageMargin;
        }

        #region Handler中属性
        /// <summary>
        /// GroupName and EventID are stored without notification and only passed on through
        /// g_ScrollBarChangeEvent.
        /// </summary>
        public String GroupName
        {
            get { return g_GroupName; }
            set
            {
                g_GroupName = value;
            }
        }

        public int EventID
        {
            get { return g_EventID; }
            set
            {
                g_EventID = value;
            }
        }

        public double MinimumValue
        {
            get
            { return g_MinimumValue; }
            set
            {
                double newValue = value;
                // Order matters here. ModifyScrollRang runs with the old current value, and only
                // then is CurrentValue raised to the new minimum, which also fires
                // g_ScrollBarChangeEvent. Example: with current 2, setting the minimum to 5 puts
                // the dot at 0 and the value at 5.
                if (g_MinimumValue != newValue)
                {
                    g_MinimumValue = newValue;
                    ModifyScrollRang();
                    NotifyPropertyChanged("MinimumValue");
                    if (g_CurrentValue < newValue)
                    {
                        CurrentValue = newValue;
                    }
                }
            }
        }

        public double CurrentValue
        {
            get
            { return g_CurrentValue; }
            set
            {
                // Clamps into the range before comparing; if the clamped value equals the stored
                // one, there is no notification and no event. The dot is not moved here, so each
                // caller positions it.
                double newValue = value;
                if (newValue <= g_MinimumValue)
                {
                    newValue = MinimumValue;
                }
                else if (newValue >= g_MaximumValue)
                {
                    newValue = g_MaximumValue;
                }
                if (newValue != g_CurrentValue)
                {
                    g_CurrentValue = newValue;
                    NotifyPropertyChanged("CurrentValue");
                    if (g_ScrollBarChangeEvent != null)
                    {
                        g_ScrollBarChangeEvent(g_GroupName, g_EventID, g_CurrentValue);
                    }
                }
            }
        }

        public double MaximumValue
        {
            get { return g_MaximumValue; }
            set
            {
                double nValue = value;
                // Here the value is clamped before ModifyScrollRang, so the dot is placed for the
                // clamped value. Example: with current 80, setting the maximum to 50 makes the
                // value 50 and puts the dot at the end of the travel.
                if (g_MaximumValue != nValue)
                {
                    g_MaximumValue = nValue;
                    if (g_CurrentValue > nValue)
                    {
                        CurrentValue = nValue;
                    }
                    ModifyScrollRang();
                    NotifyPropertyChanged("MaximumValue");
                }
            }
        }

        public Thickness DotImageMargin
        {
            get
            {
                return g_DotImageMargin;
            }
            set
            {
                g_DotImageMargin = value;
                NotifyPropertyChanged("DotImageMargin");
            }
        }

        public Thickness BarImageMargin
        {
            get { return g_BarImageMargin; }
            set
            {
                g_BarImageMargin = value;
                NotifyPropertyChanged("BarImageMargin");
            }
        }

        public ImageSource BarImage
        {
            get { return g_BarImage; }
            set
            {
                g_BarImage = value;
                NotifyPropertyChanged("BarImage");
            }
        }

        public ImageSource DotImage
        {
            get { return g_DotImage; }
            set
            {
                g_DotImage = value;
                NotifyPropertyChanged("DotImage");
            }
        }

        public double ControlDotWidth
        {
            get { return g_ControlDotWidth; }
            set
            {
                g_ControlDotWidth = value;
                NotifyPropertyChanged("ControlDotWidth");
            }
        }
        public double ControlDotHeight
        {
            get { return g_ControlDotHeight; }
            set
            {
                g_ControlDotHeight = value;
                NotifyPropertyChanged("ControlDotHeight");
            }
        }
 
        public double BarWidth
        {
            get { return g_BarWidth; }
            set
            {
                g_BarWidth = value;
                NotifyPropertyChanged("BarWidth");
            }
        }
        public double BarHeight
        {
            get { return g_BarHeight; }
            set
            {
                g_BarHeight = value;
                NotifyPropertyChanged("BarHeight");
            }
        }
        #endregion
    }
}
