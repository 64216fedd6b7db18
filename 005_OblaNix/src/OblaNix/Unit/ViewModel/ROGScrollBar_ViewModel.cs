/*
 * Drives a horizontal slider view: it scales the control's parts from a fixed design size, turns
 * pointer positions on the bar into a value between MinimumValue and LimitMaximumValue, and moves
 * the dot image by binding its left margin. Control_Loaded must run first, since it hooks the
 * view's mouse and size events; ComputerControlRate then sets the pixel travel and the pixels per
 * unit that every position-to-value step shares. A drag starts on a left press over the dot and
 * follows MouseMove with the unsnapped pointer position. On release, or when the pointer leaves
 * the control, the dot snaps to the rounded value through AjustDotPosition. Every value change
 * goes through the CurrentValue setter, which clamps the value, updates the display text and
 * raises the change delegate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace OblaNix.Unit.ViewModel
{
    public class ROGScrollBar_ViewModel : CommonHelper.BaseOblaNix_ViewModel, CommonHelper.IOblaNix
    {
        /// <summary>
        /// View received in Control_Loaded; null until then, and the mouse handlers measure pointer
        /// positions relative to it.
        /// </summary>
        private View.ROGScrollBar g_ELVAVELScrollBar;

        private double g_ScaleRateForHeight;
        private double g_ScaleRateForWidth;
        /// <summary>
        /// Design size the scale rates divide by; the width divisor is 400 when Unit is empty and
        /// 450 otherwise, see ComputerControlRate.
        /// </summary>
        private static readonly double DEFAULT_CONTROL_HEIGHT = 75;
        private static readonly double DEFAULT_CONTROL_WIDTH = 450;
        private static readonly double DEFAULT_CONTROL_WIDTH2 = 400;
        /// <summary>
        /// Invoked by the CurrentValue setter after each real change with the group name, event ID
        /// and new value; null means nothing is notified.
        /// </summary>
        public ScrollBarChangeHandler g_ScrollBarChangeEvent;
        #region mouse interative
        /// <summary>
        /// Dot left offsets in pixels: the current one and the one before the last in-range move;
        /// the handlers rewrite DotImageMargin only when the two differ.
        /// </summary>
        private double g_LastPosition = -1, g_CurrentPosition;
        /// <summary>
        /// True between a left press on the dot and the release or the pointer leaving the control;
        /// MouseMove ignores the pointer otherwise.
        /// </summary>
        private bool IsScroll;
        private Point lastPoint;
        #endregion
        /// <summary>
        /// Pixel range the dot's left edge can travel (bar width minus dot width) and pixels per
        /// value unit; ComputerControlRate sets both, and ModifyScrollRang also sets the step.
        /// </summary>
        private double g_TotalMoveDistance, g_StepLength;
        private double g_BarMaskrWidth;
        private bool g_IsInteger;
        #region Scroll Bar range and current value
        private int g_EventID;
        private string g_GroupName, g_DisplayText;
        private double g_MinimumValue;
        private double g_MaximumValue;
        /// <summary>
        /// Highest value the user can reach, kept at or below g_MaximumValue; the step length still
        /// spans the full range up to g_MaximumValue.
        /// </summary>
        private double g_LimitMaximumValue;
        /// <summary>
        /// Starts as NaN so the first CurrentValue assignment always counts as a change, and so
        /// MinimumValue leaves it alone until it has been set, since comparisons with NaN are
        /// false.
        /// </summary>
        private double g_CurrentValue = double.NaN;
        #endregion
        #region positoin and size
        private Thickness g_DotImageMargin;
        
        #endregion
        private string g_TitleContent;
        private double g_TitleFontSize;
        #region image
        private ImageSource g_BarImage;
        private ImageSource g_DotImage;
        private ImageSource g_BarMaskImage;
        #endregion


        #region in & output
        private double g_TextBoxWidth, g_TextBoxHeight;
        private double g_ControlDotWidth, g_ControlDotHeight;
        private double g_BarWidth, g_BarHeight;        
        #endregion
        private string g_Unit = string.Empty;

       
        public ROGScrollBar_ViewModel()
        {
            g_TitleFontSize = 12;
        }
        #region Handler
        /// <summary>
        /// Wired to the view's Loaded event; hooks the view's input and size events and sets the
        /// default images. It reads Width and Height, which are NaN when not set explicitly; in
        /// that case ComputerControlRate returns and the first SizeChanged supplies the scale.
        /// </summary>
        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_ELVAVELScrollBar = sender as View.ROGScrollBar;

            if (g_ELVAVELScrollBar != null)
            {
                ComputerControlRate(g_ELVAVELScrollBar.Width, g_ELVAVELScrollBar.Height);

                g_ELVAVELScrollBar.SizeChanged += userControl_SizeChanged;
                g_ELVAVELScrollBar.Dot.MouseDown += Dot_MouseLeftButtonEvent;
                // Release is listened for on the whole control, not only the dot, so a drag ends
                // wherever the button goes up inside it; the same handler tells press from release
                // by the button state.
                g_ELVAVELScrollBar.MouseLeftButtonUp += Dot_MouseLeftButtonEvent;
                g_ELVAVELScrollBar.MouseMove += Dot_MouseMove;
                g_ELVAVELScrollBar.MouseLeave += g_ELVAVELScrollBar_MouseLeave;
                g_ELVAVELScrollBar.Dot.MouseEnter += Dot_MouseEnter;
                g_ELVAVELScrollBar.Bar.MouseDown += Bar_MouseDown;
            }
            //Set Default
            DotImage = Model.BaseScrollBar.OnNormalBitmapImage;
            BarImage = Model.BaseScrollBar.BarImage;
            BarMaskImage = Model.BaseScrollBar.BarMaskImage;
        }
        /// <summary>
        /// Maps a pointer X, taken as the dot's left edge, to a value for bar clicks and for the
        /// pointer leaving during a drag. Inside the travel range the value is min plus the rounded
        /// step count: X 379 with 7.58 px per unit and min 0 gives 50. At or past either end it
        /// pins to the minimum or to LimitMaximumValue, not MaximumValue.
        /// </summary>
        private void ComputerNewValue(Point newPoint)
        {
            double moveDistance = newPoint.X;
            // Stops the dot from being pushed right once the value already sits at the limit.
            if (!CanMoveDot(moveDistance)) { return; }
            if (g_CurrentPosition != moveDistance)     
            { 
                if (moveDistance > 0 && moveDistance < g_TotalMoveDistance)
                {
                    double newValue = Math.Round(moveDistance / g_StepLength);
                    // A position whose value would pass LimitMaximumValue is dropped, and the dot
                    // stays where it was.
                    if (g_MinimumValue + newValue <= g_LimitMaximumValue)
                    {
                        g_LastPosition = g_CurrentPosition;
                        g_CurrentPosition = moveDistance;
                        CurrentValue = g_MinimumValue + newValue;
                        lastPoint = newPoint;
                    }
                }
                else
                {
                    if (moveDistance <= 0)
                    {
                        g_CurrentPosition = 0;
                        CurrentValue = g_MinimumValue;
                        newPoint.X = 0;
                    }
                    else if (moveDistance >= g_TotalMoveDistance)
                    {
                        g_CurrentPosition = g_TotalMoveDistance;
                        newPoint.X = g_TotalMoveDistance;
                        CurrentValue = g_LimitMaximumValue;
                    }
                    lastPoint = newPoint;
                }

                // Only a changed position is pushed to the binding.
                if (g_LastPosition != g_CurrentPosition)
                {
                    g_DotImageMargin.Left = g_CurrentPosition;
                    DotImageMargin = g_DotImageMargin;
                }                        
            }           
        }
        /// <summary>
        /// Ends a drag when the pointer leaves the control. The exit point still sets the value,
        /// which pins to an end if the pointer left past it, and then the dot snaps to that value.
        /// </summary>
        private void g_ELVAVELScrollBar_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (IsScroll)
            {
                Point tmp = e.GetPosition(g_ELVAVELScrollBar);
                ComputerNewValue(tmp);
                IsScroll = false;
                AjustDotPosition(g_CurrentValue);
                DotImage = Model.BaseScrollBar.OnNormalBitmapImage;
            }
           
        }
        /// <summary>
        /// A click on the bar jumps the value to the clicked point; skipped when the minimum equals
        /// the limit, since there is no range to choose from.
        /// </summary>
        private void Bar_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (g_MinimumValue != g_LimitMaximumValue)
            {
                Point newPoint = e.GetPosition(g_ELVAVELScrollBar);
                ComputerNewValue(newPoint);
            }

        }
        /// <summary>
        /// Snaps the dot to the pixel spot of the stored value, (value - min) * step length. The
        /// argument is only range-checked; the offset comes from g_CurrentValue. g_CurrentPosition
        /// is synced so later drags start from the snapped spot.
        /// </summary>
        public void AjustDotPosition(double NewCurrentValue)
        {
            if (NewCurrentValue >= g_MinimumValue &&  NewCurrentValue <= g_LimitMaximumValue)
            {
                double position =  g_CurrentValue - g_MinimumValue;
                g_DotImageMargin.Left = position * g_StepLength;
                g_CurrentPosition = g_DotImageMargin.Left;
                DotImageMargin = g_DotImageMargin;
            }
        }
        #region Method
        /// <summary>
        /// Recomputes pixels per unit after MinimumValue or MaximumValue changes and places the dot
        /// for the current value. With min equal to max the step becomes the whole travel distance,
        /// which avoids a division by zero. A NaN or below-minimum current value gives a position
        /// that is not above zero, so the dot goes to the left end.
        /// </summary>
        private void ModifyScrollRang()
        {       
            g_StepLength = g_MaximumValue - g_MinimumValue;
            if (g_StepLength == 0)
            {
                g_StepLength = g_TotalMoveDistance;
            }
            else
            {
                g_StepLength = g_TotalMoveDistance / g_StepLength;
            }
            double position = g_CurrentValue - g_MinimumValue;
            if (position > 0)
            {
                g_DotImageMargin.Left = position * g_StepLength;
            }
            else
            {
                g_DotImageMargin.Left = 0;
            }           
            DotImageMargin = g_DotImageMargin;
        }
        /// <summary>
        /// Width of the bar part to the right of the reachable range: bar width minus the pixels up
        /// to LimitMaximumValue minus half the dot. E.g. bar 800, dot 42, min 0, limit 80 and step
        /// 7.58 give 800 - 606.4 - 21 = 172.6.
        /// </summary>
        private void AdjustBarMaskRang()
        {
            BarMaskWidth = g_BarWidth - (LimitMaximumValue - g_MinimumValue) * g_StepLength - (g_ControlDotWidth / 2);   
        }
        private void Dot_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            DotImage = Model.BaseScrollBar.OnOverBitmapImage;
        }        

        /// <summary>
        /// Returns false only when the value is already at LimitMaximumValue and the new left
        /// offset lies right of the current one; moves to the left are always allowed.
        /// </summary>
        private bool CanMoveDot(double NextPositon)
        {
            if (g_CurrentValue == g_LimitMaximumValue)
            {
                    double move = NextPositon - g_CurrentPosition;
                    if (move > 0)
                    {
                        return false;
                    }
            }
            return true;
        }

        /// <summary>
        /// Follows the pointer during a drag. The dot tracks the pointer pixel by pixel while the
        /// value is the rounded step count. Positions past the travel end are ignored rather than
        /// clamped, and the dot snaps to the value on release.
        /// </summary>
        private void Dot_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (IsScroll && g_MinimumValue != g_LimitMaximumValue)
            {
                Point newPoint = e.GetPosition(g_ELVAVELScrollBar);
                
                // 扣掉拉力點的一半就是拉力點的左上角，是我們要的數據
                double moveDistance = newPoint.X - (g_DotImage.Width / 2);

                // A pointer left of the bar start pins the dot to the left end.
                if (moveDistance < 0)
                {
                    moveDistance = 0;                
                }

                if (!CanMoveDot(moveDistance)) { return; }

                if (moveDistance <= g_TotalMoveDistance && g_CurrentPosition != moveDistance)
                {
                    double newValue = Math.Round(moveDistance / g_StepLength);
                    // The second test rejects a negative step count.
                    if (g_MinimumValue + newValue <= g_LimitMaximumValue && g_MinimumValue + newValue >= g_MinimumValue)
                    {
                        g_LastPosition = g_CurrentPosition;
                        g_CurrentPosition = moveDistance;
                        CurrentValue = g_MinimumValue + newValue;
                        lastPoint = newPoint;
                    }
                }

                
                if (g_LastPosition != g_CurrentPosition)
                {
                    g_DotImageMargin.Left = g_CurrentPosition;
                    DotImageMargin = g_DotImageMargin;
                }

            }
        }

        /// <summary>
        /// Attached to the dot's MouseDown and the control's MouseLeftButtonUp. A left press shows
        /// the pressed image, starts the drag and takes the current position from the margin, so
        /// CanMoveDot compares against the real dot spot. A release ends the drag and snaps the
        /// dot.
        /// </summary>
        private void Dot_MouseLeftButtonEvent(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                DotImage = Model.BaseScrollBar.OnPressBitmapImage;
                IsScroll = true;
                g_CurrentPosition = g_DotImageMargin.Left;
                lastPoint = e.GetPosition(g_ELVAVELScrollBar);                
            }
            else if (e.LeftButton == System.Windows.Input.MouseButtonState.Released)
            {
                DotImage = Model.BaseScrollBar.OnNormalBitmapImage;
                IsScroll = false;
                AjustDotPosition(CurrentValue);
            }

        }
        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //Get the scale rate
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        /// <summary>
        /// Derives the scale rates from the new size and the design size, scales the parts, then
        /// recomputes travel, step length and mask width. NaN or zero sizes are ignored. Example:
        /// width 800 with no unit gives rate 2, bar 800, dot 42 and travel 758; with range 0..100
        /// the step is 7.58 px per unit.
        /// </summary>
        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            #region parameter check
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight) ||
                NewWidth == 0 || NewHeight == 0)
            { return; }
            #endregion

            g_ScaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;

            if (g_Unit == string.Empty)
            {
                g_ScaleRateForWidth = NewWidth / DEFAULT_CONTROL_WIDTH2;
            }
            else
            {
                g_ScaleRateForWidth = NewWidth /DEFAULT_CONTROL_WIDTH;
            }
            
            //Set size
            ControlDotWidth = 21 * g_ScaleRateForWidth;
            ControlDotHeight = 21 * g_ScaleRateForHeight;

            TextBoxWidth    = 150 * g_ScaleRateForWidth;
            TextBoxHeight   = 42 * g_ScaleRateForHeight;
            BarWidth        = 400 * g_ScaleRateForWidth;
            BarHeight       = 26 * g_ScaleRateForHeight;
            TitleFontSize   = 18 * g_ScaleRateForWidth;
           
            // Must follow the BarWidth and ControlDotWidth assignments, since it reads their
            // backing fields.
            g_TotalMoveDistance = g_BarWidth - g_ControlDotWidth;
            g_StepLength = g_MaximumValue - g_MinimumValue;
            // A zero or inverted range falls back to one step spanning the whole travel.
            if (g_StepLength <= 0)
            {
                g_StepLength = g_TotalMoveDistance;
            }
            else
            {
                g_StepLength = g_TotalMoveDistance / g_StepLength;
            }

            AdjustBarMaskRang();
        }
        #endregion
        #endregion
        #region Properties

        public double BarMaskWidth {
            get { return g_BarMaskrWidth; }
            set { g_BarMaskrWidth = value; NotifyPropertyChanged("BarMaskWidth"); }
        }
        /// <summary>
        /// Read only when a value is assigned; setting it does not re-round values already stored,
        /// so set it before the range and the value.
        /// </summary>
        public bool IsInteger { get { return g_IsInteger; } set { g_IsInteger = value; } }
        public string DisplayText { get { return g_DisplayText; } set { g_DisplayText = value; NotifyPropertyChanged("DisplayText");} }
        public string GroupName { get { return g_GroupName; } set { g_GroupName = value; } }
        public int EventID { get { return g_EventID; } set { g_EventID = value; } }
        /// <summary>
        /// Rounds when IsInteger, caps at MaximumValue and resizes the mask; it raises no change
        /// notification of its own. Set MaximumValue first, or the cap uses the older maximum (0 at
        /// start).
        /// </summary>
        public double LimitMaximumValue
        {
            get { return g_LimitMaximumValue; }
            set
            {
                double newValue = value;
                if (g_IsInteger)
                {
                    newValue = Math.Round(newValue);
                }               
                if (g_MaximumValue < newValue)
                {
                    newValue = g_MaximumValue;
                }
                g_LimitMaximumValue = newValue;
                AdjustBarMaskRang();
            }
        }
        /// <summary>
        /// Equal values are ignored. A change recomputes the step and dot position, then raises the
        /// current value to the new minimum if it lies below it.
        /// </summary>
        public double MinimumValue {
            get { return g_MinimumValue; }
            set {
                double newValue = value;
                if (g_IsInteger)
                {
                    newValue = Math.Round(newValue);
                }
                if (g_MinimumValue != newValue)
                {
                    g_MinimumValue = newValue;
                    ModifyScrollRang();
                    NotifyPropertyChanged("MinimumValue");
                    if (g_CurrentValue < newValue )
                    {
                        CurrentValue = newValue;
                    }
                }
            } 
        }
        /// <summary>
        /// Every value path ends here. It rounds when IsInteger and clamps to [MinimumValue,
        /// LimitMaximumValue]. Only on a real change does it update DisplayText (value plus Unit),
        /// notify and call g_ScrollBarChangeEvent. E.g. limit 80 and input 93.6 with IsInteger give
        /// 94, then 80.
        /// </summary>
        public double CurrentValue
        {
            get { return g_CurrentValue; }
            set
            {
                double newValue = value;
                if (g_IsInteger)
                {
                    newValue = Math.Round(newValue);
                }

                if (newValue <= g_MinimumValue)
                {
                    newValue = MinimumValue;
                }
                else if (newValue >= g_LimitMaximumValue)
                {
                    newValue = g_LimitMaximumValue;
                }
                if (newValue != g_CurrentValue)
                {
                    g_CurrentValue = newValue;
                    DisplayText = g_CurrentValue.ToString()+ g_Unit;
                    NotifyPropertyChanged("CurrentValue");
                    if (g_ScrollBarChangeEvent != null)
                    {
                        g_ScrollBarChangeEvent(g_GroupName, g_EventID, g_CurrentValue);
                    }
                }                       
            }
        }
        /// <summary>
        /// Unlike MinimumValue, this setter does not pull CurrentValue or LimitMaximumValue down to
        /// the new maximum.
        /// </summary>
        public double MaximumValue {
            get { return g_MaximumValue; }
            set
            {
                double newValue = value;
                if (g_IsInteger)
                {
                    newValue = Math.Round(newValue);
                }
                if (g_MaximumValue != newValue)
                {
                    g_MaximumValue = newValue;
                    ModifyScrollRang();
                    NotifyPropertyChanged("MaximumValue");
                }
            }
        }






        public Thickness DotImageMargin { get { return g_DotImageMargin; } set { g_DotImageMargin = value; NotifyPropertyChanged("DotImageMargin"); } }

        public string TitleContent { get { return g_TitleContent; } set { g_TitleContent = value; NotifyPropertyChanged("TitleContent"); } }
        public double TitleFontSize { get { return g_TitleFontSize; } set { g_TitleFontSize = value; NotifyPropertyChanged("TitleFontSize"); } }
        
        public ImageSource BarImage { get { return g_BarImage; } set { g_BarImage = value; NotifyPropertyChanged("BarImage"); } }
        public ImageSource BarMaskImage { get { return g_BarMaskImage; } set { g_BarMaskImage = value; NotifyPropertyChanged("BarMaskImage"); } }

        public ImageSource DotImage { get { return g_DotImage; } set { g_DotImage = value; NotifyPropertyChanged("DotImage"); } }

        public double TextBoxWidth { get { return g_TextBoxWidth; } set { g_TextBoxWidth = value; NotifyPropertyChanged("TextBoxWidth"); } }
        public double TextBoxHeight { get { return g_TextBoxHeight; } set { g_TextBoxHeight = value; NotifyPropertyChanged("TextBoxHeight"); } }
        public double ControlDotWidth { get { return g_ControlDotWidth; } set { g_ControlDotWidth = value; NotifyPropertyChanged("ControlDotWidth"); } }
        public double ControlDotHeight { get { return g_ControlDotHeight; } set { g_ControlDotHeight = value; NotifyPropertyChanged("ControlDotHeight"); } }
        public double BarWidth { get { return g_BarWidth; } set { g_BarWidth = value; NotifyPropertyChanged("BarWidth"); } }
        public double BarHeight { get { return g_BarHeight; } set { g_BarHeight = value; NotifyPropertyChanged("BarHeight"); } }
        
        /// <summary>
        /// A new Unit reaches DisplayText at the next value change and the width scale at the next
        /// size change.
        /// </summary>
        public string Unit { get { return g_Unit; } set { g_Unit = value; } }
        #endregion
        
    }
}
