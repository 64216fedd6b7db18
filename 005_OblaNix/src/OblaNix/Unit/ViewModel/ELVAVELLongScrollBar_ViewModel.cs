/*
 * Runs a wide slider whose draggable dot maps a horizontal pixel offset to an integer between
 * MinimumValue and MaximumValue, laid out by scaling fixed design sizes to the control.
 * Control_Loaded captures the ELVAVELLongScrollBar, sizes it through ComputerControlRate and wires
 * the dot, the bar and the plus and minus buttons. Drags, bar clicks and buttons all set
 * CurrentValue, which clamps to the range and raises g_ScrollBarChangeEvent. During a drag the
 * dot's Left margin follows the raw pixel position. AjustDotPosition later snaps it to the value
 * times g_StepLength. That step and g_TotalMoveDistance are shared state, recomputed whenever the
 * size or the range changes.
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
    public class ELVAVELLongScrollBar_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        private ELVAVELLongScrollBar g_ELVAVELScrollBar;
        private double g_ScaleRateForHeight = 0;
        private double g_ScaleRateForWidth = 0;
        private static readonly double DEFAULT_CONTROL_HEIGHT = 130;
        private static readonly double DEFAULT_CONTROL_WIDTH = 720;

        /// <summary>
        /// Called with group name, event ID and new value each time CurrentValue really changes;
        /// while it is null nothing is called.
        /// </summary>
        public ScrollBarChangeHandler g_ScrollBarChangeEvent = null;
        /// <summary>
        /// Pointer position in control coordinates, recorded at the press and after each accepted
        /// move; Dot_MouseMove measures the drag distance from it.
        /// </summary>
        Point lastPoint = new Point();
        /// <summary>
        /// Pixels the dot's Left margin may travel; after ComputerControlRate this equals the bar
        /// width.
        /// </summary>
        private double g_TotalMoveDistance = 0.0;
        private double g_StepLength = 0.0;
        private double g_CurrentPosition = 0.0;
        /// <summary>
        /// Starts at -1, which no position reaches, so the first check after an event finds it
        /// different from g_CurrentPosition and republishes the margin.
        /// </summary>
        private double g_LastPosition = -1;
        /// <summary>
        /// True between a press on the dot and a release or leave; mouse moves do nothing
        /// otherwise.
        /// </summary>
        private bool IsScroll = false;
        private Thickness g_ScrollBarMargin;
        private double g_BarPanelWidth;
        private int g_EventID;
        private string g_GroupName;
        private string g_DisplayText;
        private int g_MinimumValue;
        private int g_CurrentValue;
        private int g_MaximumValue;
        private Thickness g_DotImageMargin;
        private string g_TitleContent;
        private double g_TitleFontSize;
        private ImageSource g_BarImage;
        private ImageSource g_DotImage;
        private double g_TextBoxWidth;
        private double g_TextBoxHeight;
        private double g_ControlDotWidth;
        private double g_ControlDotHeight;
        private double g_OperationWidth;
        private double g_OperationHeight;
        private double g_BarWidth;
        private double g_BarHeight;
        /// <summary>
        /// Amount that the plus and minus buttons add or subtract.
        /// </summary>
        private int UnitValue = 1;

        public ELVAVELLongScrollBar_ViewModel()
        {
            g_TitleFontSize = 12;
        }

        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_ELVAVELScrollBar = sender as ELVAVELLongScrollBar;
            if (g_ELVAVELScrollBar != null)
            {
                // Width and Height are the explicitly set sizes. If either is NaN or zero,
                // ComputerControlRate returns early and every size and g_StepLength stay zero.
                ComputerControlRate(g_ELVAVELScrollBar.Width, g_ELVAVELScrollBar.Height);
                // The press is taken on the dot only, but release, move and leave are taken on the
                // whole control. A drag keeps working while the pointer runs ahead of the dot, and
                // it ends on release or on leaving the control.
                g_ELVAVELScrollBar.Dot.MouseDown += new MouseButtonEventHandler(Dot_MouseLeftButtonEvent);
                g_ELVAVELScrollBar.MouseLeftButtonUp += new MouseButtonEventHandler(Dot_MouseLeftButtonEvent);
                g_ELVAVELScrollBar.MouseMove += new MouseEventHandler(Dot_MouseMove);
                g_ELVAVELScrollBar.MouseLeave += new MouseEventHandler(Dot_MouseLeave);
                g_ELVAVELScrollBar.Dot.MouseEnter += new MouseEventHandler(Dot_MouseEnter);
                g_ELVAVELScrollBar.Bar.MouseDown += new MouseButtonEventHandler(Bar_MouseDown);
                g_ELVAVELScrollBar.Plus.ButtonClickEvent += new DetailButtonClickHandler(Operation_ButtonClickEvent);
                g_ELVAVELScrollBar.Subtract.ButtonClickEvent += new DetailButtonClickHandler(Operation_ButtonClickEvent);
            }

            // The images are assigned even when the sender was not an ELVAVELLongScrollBar.
            DotImage = BaseLongScrollBar.OnNormalBitmapImage;
            BarImage = BaseLongScrollBar.BarImage;
        }

        //尝试是否可以移到新的位置。
        private bool CanMoveDot(double NextPositon)
        {
            bool IsCanMoveDot = true;
            // Refuses only moves to the right, and only once the value already sits at the
            // maximum. Example: with value 100 of 100 and the dot at 626, a next position of 630
            // gives a positive difference and is blocked.
            if ((g_CurrentValue == g_MaximumValue) && ((NextPositon - g_CurrentPosition) > 0))
            {
                IsCanMoveDot = false;
            }

            return IsCanMoveDot;
        }

        private void Bar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Jumps the dot to the clicked X, measured from the control's left edge; an empty
            // range does nothing. Example at design size with range 0..100: the step is 6.26, and
            // a click at 313 gives Math.Round(50) = 50, so CurrentValue becomes 50 and Left
            // becomes 313.
            if (g_MinimumValue != g_MaximumValue)
            {
                Point newPoint = e.GetPosition(g_ELVAVELScrollBar);
                double newPosition = newPoint.X;

                if (!CanMoveDot(newPosition))
                {
                    return;
                }

                // Clicks past g_TotalMoveDistance are ignored rather than pinned to the end.
                if (newPosition <= g_TotalMoveDistance)
                {
                    if (g_CurrentPosition != newPosition)
                    {
                        double newValue = Math.Round(newPosition / g_StepLength);
                        if ((g_MinimumValue + newValue) <= g_MaximumValue)
                        {
                            // The previous position is kept so the later check can tell whether
                            // the dot moved.
                            g_LastPosition = g_CurrentPosition;
                            g_CurrentPosition = newPosition;
                            CurrentValue = (int)(g_MinimumValue + newValue);
                            lastPoint = newPoint;
                        }
                    }
                }

                //处理移动之后事件。
                if (g_LastPosition != g_CurrentPosition)
                {
                    // The margin takes the raw click position, not the value's snapped spot; the
                    // snap comes only through AjustDotPosition on a later release.
                    g_DotImageMargin.Left = g_CurrentPosition;
                    DotImageMargin = g_DotImageMargin;
                }
            }
        }

        /// <summary>
        /// Serves both buttons, told apart by the Tag's text; any other tag only re-snaps the dot.
        /// The setter clamps, so pressing Plus at the maximum keeps the value and raises no event.
        /// </summary>
        private void Operation_ButtonClickEvent(object Tag)
        {
            if (Tag != null)
            {
                if (Tag.ToString() == "Plus")
                {
                    CurrentValue = g_CurrentValue + UnitValue;
                }
                else if (Tag.ToString() == "Subtract")
                {
                    CurrentValue = g_CurrentValue - UnitValue;
                }

                // Snaps the dot to the new value. Example: with range 0..100 and step 6.26, a
                // value of 51 puts Left at 319.26.
                AjustDotPosition(g_CurrentValue);
            }
        }

        /// <summary>
        /// 调整位置。
        /// </summary>
        /// <param name="NewCurrentValue"></param>
        public void AjustDotPosition(double NewCurrentValue)
        {
            // The argument only decides whether to act. The position comes from g_CurrentValue as
            // (value minus minimum) times g_StepLength. g_CurrentPosition is reset to match, so
            // the next drag starts from the snapped spot.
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
            // The range setters call this to recompute pixels per unit and reposition the dot. A
            // zero range would divide by zero, so the whole travel becomes one step instead.
            // Example: travel 626 and range 0..50 give a step of 12.52, and a value of 10 puts
            // Left at 125.2.
            g_StepLength = g_MaximumValue - g_MinimumValue;
            if (g_StepLength == 0)
            {
                g_StepLength = g_TotalMoveDistance;
            }
            else
            {
                g_StepLength = g_TotalMoveDistance / g_StepLength;
            }

            g_DotImageMargin.Left = (g_CurrentValue - g_MinimumValue) * g_StepLength;
            DotImageMargin = g_DotImageMargin;
        }

        private void ScroBarPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            IsScroll = false;
            DotImage = BaseLongScrollBar.OnNormalBitmapImage;
        }

        private void Dot_MouseEnter(object sender, MouseEventArgs e)
        {
            DotImage = BaseLongScrollBar.OnOverBitmapImage;
        }

        /// <summary>
        /// Hooked to the whole control's MouseLeave, so leaving the control ends any drag without
        /// snapping the dot.
        /// </summary>
        private void Dot_MouseLeave(object sender, MouseEventArgs e)
        {
            IsScroll = false;
            DotImage = BaseLongScrollBar.OnNormalBitmapImage;
        }

        private void Dot_MouseMove(object sender, MouseEventArgs e)
        {
            // While dragging, the candidate Left margin is the current margin plus the pointer's
            // movement since lastPoint. Example: margin 313, lastPoint.X 320 and pointer at 330
            // give 323, which rounds to value 52 with step 6.26.
            if (IsScroll && (g_MinimumValue != g_MaximumValue))
            {
                Point newPoint = e.GetPosition(g_ELVAVELScrollBar);
                double Offset = (g_DotImageMargin.Left + newPoint.X) - (lastPoint.X);
                // Offsets below zero are pinned at zero. Offsets past g_TotalMoveDistance are
                // dropped by the check below.
                if (Offset < 0)
                {
                    Offset = 0;
                }

                if (!CanMoveDot(Offset))
                {
                    return;
                }

                if (Offset <= g_TotalMoveDistance)
                {
                    if (g_CurrentPosition != Offset)
                    {
                        double newValue = Math.Round(Offset / g_StepLength);
                        if ((g_MinimumValue + newValue <= g_MaximumValue) && (g_MinimumValue + newValue >= g_MinimumValue))
                        {
                            g_LastPosition = g_CurrentPosition;
                            g_CurrentPosition = Offset;
                            CurrentValue = (int)(g_MinimumValue + newValue);
                            // lastPoint moves together with the margin, so the next offset is
                            // again measured from a matching pair of pointer and dot positions.
                            lastPoint = newPoint;
                        }
                    }
                }

                if (g_LastPosition != g_CurrentPosition)
                {

                    g_DotImageMargin.Left = g_CurrentPosition;

                    DotImageMargin = g_DotImageMargin;
                }
            }
        }

        private void Dot_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            // Branches on the left button's state because this handler serves both the dot's
            // MouseDown and the control's MouseLeftButtonUp. The press anchors the dot position
            // and the pointer.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DotImage = BaseScrollBar.OnPressBitmapImage;
                IsScroll = true;
                g_CurrentPosition = g_DotImageMargin.Left;
                lastPoint = e.GetPosition(g_ELVAVELScrollBar);

            }
            else if (e.LeftButton == MouseButtonState.Released)
            {
                // The release snaps the dot from its raw dragged spot to the exact place of the
                // current value.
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
            // NaN or zero sizes return early and keep the earlier layout; a zero size would make
            // every scaled part zero.
            if ((double.IsNaN(NewWidth) == true) ||
                (double.IsNaN(NewHeight) == true) ||
                (NewWidth == 0) ||
                (NewHeight == 0))
            {
                return;
            }

            // Scales each part from the 720 by 130 design size. Example: a control 1440 wide and
            // 130 high gives width rate 2 and height rate 1. The dot is then 42 by 21, the bar
            // 1252 by 26, and the title font 36.
            g_ScaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;
            g_ScaleRateForWidth = NewWidth / DEFAULT_CONTROL_WIDTH;

            ControlDotWidth = 21 * g_ScaleRateForWidth;
            ControlDotHeight = 21 * g_ScaleRateForHeight;

            OperationWidth = 21 * g_ScaleRateForWidth;
            OperationHeight = 21 * g_ScaleRateForHeight;

            TextBoxWidth = 150 * g_ScaleRateForWidth;
            TextBoxHeight = 42 * g_ScaleRateForHeight;

            BarWidth = 626 * g_ScaleRateForWidth;
            BarHeight = 26 * g_ScaleRateForHeight;

            TitleFontSize = 18 * g_ScaleRateForWidth;

            // The panel is one dot wider than the bar. Taking the dot off again leaves a travel
            // equal to the bar width: 1294 minus 42 gives 1252 in the example above.
            BarPanelWidth = g_BarWidth + g_ControlDotWidth;
            g_TotalMoveDistance = g_BarPanelWidth - g_ControlDotWidth;

            // Same step rule as ModifyScrollRang, but the dot's margin is not moved here.
            g_StepLength = g_MaximumValue - g_MinimumValue;
            if (g_StepLength == 0)
            {
                g_StepLength = g_TotalMoveDistance;
            }
            else
            {
                g_StepLength = g_TotalMoveDistance / g_StepLength;
            }

            // Only the top margin scales; the other sides keep their earlier values.
            g_ScrollBarMargin.Top = 50 * g_ScaleRateForHeight;
            ScrollBarMargin = g_ScrollBarMargin;
        }

        #region Handler中属性
        public Thickness ScrollBarMargin
        {
            get { return g_ScrollBarMargin; }
            set
            {
                g_ScrollBarMargin = value;
                NotifyPropertyChanged("ScrollBarMargin");
            }
        }
        public double BarPanelWidth
        {
            get { return g_BarPanelWidth; }
            set
            {
                g_BarPanelWidth = value;
                NotifyPropertyChanged("BarPanelWidth");
            }
        }

        public String DisplayText
        {
            get { return g_DisplayText; }
            set
            {
                g_DisplayText = value;
                NotifyPropertyChanged("DisplayText");
            }
        }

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

        public int MinimumValue
        {
            get
            { return g_MinimumValue; }
            set
            {
                // Changing the minimum recomputes the step and the dot's position but does not
                // re-clamp CurrentValue.
                if (g_MinimumValue != value)
                {
                    g_MinimumValue = value;
                    ModifyScrollRang();
                    NotifyPropertyChanged("MinimumValue");
                }
            }
        }

        public int CurrentValue
        {
            get
            { return g_CurrentValue; }
            set
            {
                // Clamps into the range before comparing. Example with range 0..100: 120 becomes
                // 100 and -5 becomes 0, and if that equals the stored value there is no
                // notification and no event.
                int newValue = value;
                if (newValue <= g_MinimumValue)
                {
                    newValue = MinimumValue;
                }
                else if (newValue >= g_MaximumValue)
                {
                    newValue = g_MaximumValue;
                }
                if (g_CurrentValue != newValue)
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

        public int MaximumValue
        {
            get { return g_MaximumValue; }
            set
            {
                if (g_MaximumValue != value)
                {
                    g_MaximumValue = value;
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

        public String TitleContent
        {
            get { return g_TitleContent; }
            set
            {
                g_TitleContent = value;
                NotifyPropertyChanged("TitleContent");
            }
        }

        public double TitleFontSize
        {
            get { return g_TitleFontSize; }
            set
            {
                g_TitleFontSize = value;
                NotifyPropertyChanged("TitleFontSize");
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

        public double TextBoxWidth
        {
            get { return g_TextBoxWidth; }
            set
            {
                g_TextBoxWidth = value;
                NotifyPropertyChanged("TextBoxWidth");
            }
        }
        public double TextBoxHeight
        {
            get { return g_TextBoxHeight; }
            set
            {
                g_TextBoxHeight = value;
                NotifyPropertyChanged("TextBoxHeight");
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
        public double OperationWidth
        {
            get { return g_OperationWidth; }
            set
            {
                g_OperationWidth = value;
                NotifyPropertyChanged("OperationWidth");
            }
        }
        public double OperationHeight
        {
            get { return g_OperationHeight; }
            set
            {
                g_OperationHeight = value;
                NotifyPropertyChanged("OperationHeight");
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
