/*
 * Drives page-snapping horizontal scrolling of the app tile panel inside a MyScrollViewer. Drag,
 * keyboard, knob and page-selection input move the scroll offset. A scroll change starts a short
 * debounce timer, whose tick finds the nearest page from SeparatePosition and starts an animation
 * timer that eases the offset onto that page's start. When the animation lands, it enables that
 * page's tiles, clears BaseOblaNix_ViewModel.HaveScoll and reports the page through the callback
 * given to InitialROGAppPanel. Every offset is a SeparatePosition entry multiplied by ScaleRate,
 * so ScaleRate must be set before the positions make sense.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using OblaNix.CommonHelper;

namespace OblaNix.Panel.Model
{
    //-------------------------------------------------------------------
    public class ScrollBarControl
    {        
        /// <summary>
        /// These are unscaled boundaries. Even indices are page starts (page = index / 2), and odd
        /// indices are the midpoints where the snap direction flips. At scale 1, an offset of 200
        /// snaps back to 0, and 400 snaps on to 530.
        /// </summary>
        double[] SeparatePosition = new double[]{0, 250, 530,
                                                    830, 1065,
                                                    1327, 1590 };

        MyScrollViewer g_myScrollView;
        ROGAppTilesPanel g_ROGAppTilesPanel;
        ScrollBarPageChangeHandler g_ScrollBarChangeEvent;
        //--scoll control point----
        Point nowScollPoint, lastScollPoint;
        //-----使用timer 來做自動修正slider 的位置----
        DispatcherTimer _UpdateValueTimer;
        /// <summary>
        /// Eases the offset toward its target every 50 ms. While it runs, keyboard steps are
        /// ignored and ScrollChanged does not restart the debounce.
        /// </summary>
        DispatcherTimer _AnimationTimer;
        /// <summary>
        /// One-second delay used by the knob methods. It shares the update timer's tick handler,
        /// which stops whichever timer fired.
        /// </summary>
        DispatcherTimer _ScollDelayTimer;
        
        /// <summary>
        /// Set by CheckMovePostion: true when MovePosition is a page start (even index), false when
        /// it is a midpoint (odd index).
        /// </summary>
        bool IsRightScoll;       //紀錄是否是右滾動
        bool mouseScroll;        //for mouse checking
        bool StopScroll = false;        
        bool g_IsEnableMOuseControl;
        /// <summary>
        /// Index into SeparatePosition, found by CheckMovePostion or stepped by KeyBoardScroll.
        /// </summary>
        int MovePosition;
        //---------------------
        double g_PercentWidth;
        /// <summary>
        /// Last page landed on or selected. SelectPage compares against it to decide how far to
        /// jump.
        /// </summary>
        int g_SelectPage;

        //-------------------------------------------------------------------
        public ScrollBarControl(MyScrollViewer myScrollView, ROGAppTilesPanel myROGAppTilesPanel)
        {
            g_myScrollView = myScrollView;
            g_ROGAppTilesPanel = myROGAppTilesPanel;            
            g_PercentWidth = 0;

            //--update Slider postion & value---
            _AnimationTimer = new DispatcherTimer();
            _AnimationTimer.Interval = new TimeSpan(0, 0, 0, 0, 50);
            _AnimationTimer.Tick += new EventHandler(_AnimationTimer_Tick);
            _AnimationTimer.Stop();

            _UpdateValueTimer = new DispatcherTimer();
            // Debounce delay: it is restarted on each scroll change, so snapping begins 100 ms
            // after the scrolling stops.
            _UpdateValueTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            _UpdateValueTimer.Tick += new EventHandler(_UpdateValueTimer_Tick);
            _UpdateValueTimer.Stop();

            _ScollDelayTimer = new DispatcherTimer();            
            _ScollDelayTimer.Interval = new TimeSpan(0, 0, 0, 1, 0);
            _ScollDelayTimer.Tick += new EventHandler(_UpdateValueTimer_Tick);
            _ScollDelayTimer.Stop();
        }

        //-------------------------------------------------------------------
        public void InitialROGAppPanel(ScrollBarPageChangeHandler ScrollBarChangeEvent)
        {
            //--init app list画面---
            g_ScrollBarChangeEvent = ScrollBarChangeEvent;

            // The callback is stored before the tiles are built. ScaleAppListPanelSize has to
            // follow for the pages to be laid out.
            g_ROGAppTilesPanel.InitialAppTilesPanel();
        }
        //-------------------------------------------------------------------
        public void ScaleAppListPanelSize(double ScaleRateForWidth, double ScaleRateForHeight)
        {
            g_ROGAppTilesPanel.ScaleAppListPanelSize(ScaleRateForWidth, ScaleRateForHeight);
        }
        //-------------------------------------------------------------------
        //-------------------------------------------------------------------
        //-------------------------------------------------------------------
        //-------------------------------------------------------------------
        public int PageCount
        {
            get 
            {
                // Counts tile pages only; the filler grid is not counted.
                return g_ROGAppTilesPanel.NumberOfGrids;
            }
        }
        //-------------------------------------------------------------------
        public int SelectPage
        {
            get 
            {
                return g_SelectPage;
            }
            set 
            {
                // Out-of-range values are ignored and leave the page unchanged. A value equal to
                // the current page scrolls nothing.
                if (value < PageCount)
                {
                    int _compute_distance = g_SelectPage - value;

                    if (Math.Abs(_compute_distance) == 1)
                    {                                                
                        // For the next or previous page, this jumps straight to that page's start;
                        // page 2 is entry 4 (1065 unscaled).
                        g_myScrollView.ScrollToHorizontalOffset(SeparatePosition[value*2] * g_PercentWidth);

                    }
                    else if (Math.Abs(_compute_distance) > 1)
                    {
                        double _move_position = 0;

                        // Longer jumps land just past a midpoint so the snap finishes the move.
                        // Going forward to page 2 lands at entry 3 (830) scaled plus 20, which
                        // CheckMovePostion maps to entry 4 and snaps to 1065. Going back lands 20
                        // before entry value*2+1, which snaps back to entry value*2.
                        if (_compute_distance < -1)
                            _move_position = SeparatePosition[value * 2 - 1] * g_PercentWidth + 20;
                        else if (_compute_distance > 1)
                            _move_position = SeparatePosition[value * 2 + 1] * g_PercentWidth - 20;

                        g_myScrollView.ScrollToHorizontalOffset(_move_position);
                    }

                    // Stored at once; the animation later overwrites it with the page it actually
                    // lands on.
                    g_SelectPage = value;
                }
            }
        }
        //-------------------------------------------------------------------
        public bool EnableMouseControl
        {
            get 
            {
                return g_IsEnableMOuseControl;
            }
            set 
            {
                // Handlers are removed using newly created delegates, which works because
                // delegates compare equal by target and method.
                if (g_myScrollView != null)
                {
                    if (value == true)
                    {
                        g_myScrollView.MouseMove += new MouseEventHandler(AppListScorllBar_MouseMove);
                        g_myScrollView.MouseLeftButtonDown += new MouseButtonEventHandler(AppListScorllBar_MouseLeftButtonEvent);
                        g_myScrollView.MouseLeftButtonUp += new MouseButtonEventHandler(AppListScorllBar_MouseLeftButtonEvent);
                        g_myScrollView.GotMouseCapture += new MouseEventHandler(AppListScorllBar_GotMouseCapture);
                        g_myScrollView.LostMouseCapture += new MouseEventHandler(AppListScorllBar_LostMouseCapture);
                        g_myScrollView.MouseLeave += new MouseEventHandler(AppListScorllBar_MouseLeave);
                        // Keyboard steps and SelectPage only move the offset; this handler is what
                        // starts the snap afterwards.
                        g_myScrollView.ScrollChanged += new ScrollChangedEventHandler(scrollViewerControl_ScrollChanged);
                    }
                    else
                    {
                        g_myScrollView.MouseMove -= new MouseEventHandler(AppListScorllBar_MouseMove);
                        g_myScrollView.MouseLeftButtonDown -= new MouseButtonEventHandler(AppListScorllBar_MouseLeftButtonEvent);
                        g_myScrollView.MouseLeftButtonUp -= new MouseButtonEventHandler(AppListScorllBar_MouseLeftButtonEvent);
                        g_myScrollView.GotMouseCapture -= new MouseEventHandler(AppListScorllBar_GotMouseCapture);
                        g_myScrollView.LostMouseCapture -= new MouseEventHandler(AppListScorllBar_LostMouseCapture);
                        g_myScrollView.MouseLeave -= new MouseEventHandler(AppListScorllBar_MouseLeave);
                        g_myScrollView.ScrollChanged -= new ScrollChangedEventHandler(scrollViewerControl_ScrollChanged);
                    }
                }
            }
        }
        //-------------------------------------------------------------------
        //設定slider 的位置和長度的系數
        public double ScaleRate
        {
            get
            {
                return g_PercentWidth;
            }
            set
            {
                // NaN becomes 0, which puts every scaled boundary at 0 instead of passing NaN to
                // ScrollToHorizontalOffset.
                if (!Double.IsNaN(value))
                    g_PercentWidth = value;
                else
                    g_PercentWidth = 0;
            }
        }
        //--------------------------键盘--------------------------------------
        public void KeyBoardScroll(bool ScallToLeft)
        {
            // Ignored while a snap is pending or animating, so repeated key presses cannot stack
            // steps onto a moving target.
            if (this._UpdateValueTimer.IsEnabled || this._AnimationTimer.IsEnabled)
                return;
            
            _AnimationTimer.Stop();
            _UpdateValueTimer.Stop();
            _ScollDelayTimer.Stop();

            CheckMovePostion(g_myScrollView.HorizontalOffset);
            double _buffer_position;

            if (ScallToLeft)
            {
                MovePosition--;
                _buffer_position = -10;
            }
            else
            {
                MovePosition++;
                _buffer_position = 10;
            }

            // Stepping past either end of SeparatePosition does nothing.
            if (MovePosition < 0 || MovePosition >= SeparatePosition.Length)
                return;

            // The ±10 unscaled nudge lands just past the boundary in the step direction, and the
            // ScrollChanged debounce then snaps. From the page start 530, a right step goes to 830
            // + 10 and snaps to 1065; a left step goes to 250 - 10 and snaps back to 0.
            g_myScrollView.ScrollToHorizontalOffset((SeparatePosition[MovePosition]  + _buffer_position) * g_PercentWidth);
        }
        //-------------------------------------------------------------------
        public void CheckMovePostion(double NowHorizontalOffset)
        {
            IsRightScoll = false;
            
            // Finds the first boundary at or beyond the offset. IsRightScoll flips on each pass,
            // so it ends true on even indices. If the offset lies beyond 1590 scaled, nothing
            // matches: MovePosition keeps its old value, and IsRightScoll ends true after seven
            // passes.
            for (int i = 0; i < SeparatePosition.Length; i++)
            {
                IsRightScoll = !IsRightScoll;
                double _current_position = SeparatePosition[i] * g_PercentWidth;

                if (NowHorizontalOffset <= _current_position)
                {
                    MovePosition = i;
                    break;
                }
            }            
        }
        //-------------------------------------------------------------------
        //-------------------------------------------------------------------
        #region mouse control event
        void AppListScorllBar_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the viewer mid-drag ends the drag and starts the debounce, so the list still
            // snaps to a page.
            g_myScrollView.Cursor = Cursors.Arrow;
            if (mouseScroll)
            {
                mouseScroll = false;
                _UpdateValueTimer.Start();
                var _UIelement = sender as IInputElement;
                if (!StopScroll && _UIelement!= null)
                    AppListScorllBar_MouseMoveScroll(false, e.GetPosition(_UIelement));
            }
        }
        //-------------------------------------------------------------------
        public void AppListScorllBar_MouseMoveScroll(bool IsEnable, Point ScollPoint)
        {
            _AnimationTimer.Stop();
            _ScollDelayTimer.Stop();

            // mouseScroll gates AppListScorllBar_MoveScrollPosition. The given point becomes the
            // base for the first drag delta.
            mouseScroll = IsEnable;

            if (IsEnable)
            {
                _UpdateValueTimer.Stop();
                g_myScrollView.Cursor = Cursors.Hand;                
                nowScollPoint = ScollPoint;
            }
            else
            {
                // Ending a drag starts the debounce so the offset snaps to a page.
                _UpdateValueTimer.Start();
                g_myScrollView.Cursor = Cursors.Arrow;
            }      
        }
        //-------------------------------------------------------------------
        void AppListScorllBar_MoveScrollPosition(MyScrollViewer myScrollView, Point pos)
        {
            if (mouseScroll)
            {
                _AnimationTimer.Stop();
                _ScollDelayTimer.Stop();

                _UpdateValueTimer.Stop(); 

                lastScollPoint = nowScollPoint;
                nowScollPoint = pos;

                // The content follows the pointer: moving left from X 300 to X 280 gives +20,
                // which scrolls 20 further toward the end.
                double positionOffset = lastScollPoint.X - nowScollPoint.X;

                if (positionOffset == 0)
                    return;

                myScrollView.ScrollToHorizontalOffset(myScrollView.HorizontalOffset + positionOffset);              
            }
        }
        //-------------------------------------------------------------------
        void AppListScorllBar_LostMouseCapture(object sender, MouseEventArgs e)
        {
            g_myScrollView.Cursor = Cursors.Arrow;            
            mouseScroll = false;

            _UpdateValueTimer.Start();

            var _UIelement = sender as IInputElement;
            if (!StopScroll && _UIelement != null)
                AppListScorllBar_MouseMoveScroll(false, e.GetPosition(_UIelement));
        }
        //-------------------------------------------------------------------
        void AppListScorllBar_GotMouseCapture(object sender, MouseEventArgs e)
        {
            // While a previous scroll has not settled, no new drag is begun; the flag is cleared
            // when the animation lands.
            if (BaseOblaNix_ViewModel.HaveScoll)
                return;

            _AnimationTimer.Stop();
            _ScollDelayTimer.Stop();
            _UpdateValueTimer.Stop();

            mouseScroll = true;
            g_myScrollView.Cursor = Cursors.Hand;            

            var _UIelement = sender as IInputElement;
            if (!StopScroll && _UIelement != null)
                AppListScorllBar_MouseMoveScroll(true, e.GetPosition(_UIelement));
        }
        //-------------------------------------------------------------------
        void AppListScorllBar_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                if (BaseOblaNix_ViewModel.HaveScoll)
                    return;                
                
                var _UIelement = sender as IInputElement;
                if (!StopScroll && _UIelement != null)
                    AppListScorllBar_MouseMoveScroll(true, e.GetPosition(_UIelement));

                _UpdateValueTimer.Stop();
                g_myScrollView.Cursor = Cursors.Hand;
                mouseScroll = true;
                // Set after MouseMoveScroll, so the first move measures from the press point.
                nowScollPoint = e.GetPosition(_UIelement);
                
            }
            else if (e.ButtonState == MouseButtonState.Released)
            {
                _AnimationTimer.Stop();
                _ScollDelayTimer.Stop();

                _UpdateValueTimer.Start();
                mouseScroll = false;
                g_myScrollView.Cursor = Cursors.Arrow;

                var _UIelement = sender as IInputElement;
                if (!StopScroll && _UIelement != null)
                    AppListScorllBar_MouseMoveScroll(false, e.GetPosition(_UIelement));

                // StopScroll is cleared on every release.
                StopScroll = false;
            }
        }
        //-------------------------------------------------------------------
        void AppListScorllBar_MouseMove(object sender, MouseEventArgs e)
        {
            var _UIelement = sender as IInputElement;
            if (!StopScroll && _UIelement != null)
            {
                // The direct cast relies on these handlers being attached only to the
                // MyScrollViewer, which is how EnableMouseControl attaches them.
                AppListScorllBar_MoveScrollPosition((MyScrollViewer)sender, e.GetPosition(_UIelement));
            }
        }
        //-------------------------------------------------------------------
        void AppListScorllBar_GotTouchCapture(object sender, TouchEventArgs e)
        {
            _AnimationTimer.Stop();
            _ScollDelayTimer.Stop();
            _UpdateValueTimer.Stop();
        }
        //-------------------------------------------------------------------
        void AppListScorllBar_LostTouchCapture(object sender, TouchEventArgs e)
        {            
            _UpdateValueTimer.Start();
        }
        #endregion

        #region--滾動到指定的位置--
        //-------------------------------------------------------------------
        void _UpdateValueTimer_Tick(object sender, EventArgs e)
        {
            (sender as DispatcherTimer).Stop();            
            // Stopping the sender makes this a one-shot for both the update timer and the knob
            // delay timer.
            CheckMovePostion(g_myScrollView.HorizontalOffset);            
            
            _AnimationTimer.Start();
        }
        //-------------------------------------------------------------------
        void _AnimationTimer_Tick(object sender, EventArgs e)
        {
            double _goal_position = 0;

            // A page-start index targets entry MovePosition. A midpoint index targets the page
            // start before it, entry MovePosition - 1.
            if (IsRightScoll)
            {
                _goal_position = SeparatePosition[MovePosition] * g_PercentWidth;

                //----差距在3.0 pixel 之內直接跳動---
                if (Math.Abs(g_myScrollView.HorizontalOffset - _goal_position) <= 3)
                {
                    (sender as DispatcherTimer).Stop();
                    // MovePosition / 2 maps entries 0-1 to page 0, 2-3 to page 1, 4-5 to page 2
                    // and 6 to page 3.
                    g_ROGAppTilesPanel.EnableGroupTiles(MovePosition/2);

                    g_myScrollView.ScrollToHorizontalOffset(_goal_position);
                    BaseOblaNix_ViewModel.HaveScoll = false;
                    
                }
                else
                {
                    // Each 50 ms tick moves a fifth of the remaining gap. From 400 toward 530 the
                    // steps are 26, then 20.8, and so on until within 3.
                    double _move_position = (_goal_position - g_myScrollView.HorizontalOffset) / 5;
                    g_myScrollView.ScrollToHorizontalOffset(g_myScrollView.HorizontalOffset + _move_position);
                }
            }
            else
            {
                _goal_position = SeparatePosition[MovePosition - 1] * g_PercentWidth;
                if (Math.Abs(g_myScrollView.HorizontalOffset - _goal_position) <= 3)
                {
                    (sender as DispatcherTimer).Stop();
                    g_ROGAppTilesPanel.EnableGroupTiles(MovePosition/2);

                    g_myScrollView.ScrollToHorizontalOffset(_goal_position);
                    BaseOblaNix_ViewModel.HaveScoll = false;
                }
                else
                {
                    double _move_position = (g_myScrollView.HorizontalOffset - _goal_position) / 5;
                    g_myScrollView.ScrollToHorizontalOffset(g_myScrollView.HorizontalOffset - _move_position);
                }
            }

            // The page is reported only when the offset read here is within 0.1 of the target and
            // a callback was given.
            if (Math.Abs(g_myScrollView.HorizontalOffset - _goal_position) <= 0.1 && g_ScrollBarChangeEvent != null)
            {                
                g_SelectPage = MovePosition / 2;

                g_ScrollBarChangeEvent(g_SelectPage);
            }            
        }
        //-------------------------------------------------------------------
        void scrollViewerControl_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The animation's own scrolling must not restart the debounce; otherwise each change
            // would push the snap back by another 100 ms.
            if(!_AnimationTimer.IsEnabled)
            {
                _UpdateValueTimer.Stop();
                _UpdateValueTimer.Start();
            }

            // Marks a scroll in progress. The animation clears it on landing, and new drags are
            // refused until then.
            BaseOblaNix_ViewModel.HaveScoll = true;
        }

        #endregion
        
        //------------------------------------------------------------------

        #region 旋鈕滾動程式--
        public void SetRightScoll()
        {
            _AnimationTimer.Stop();
            _UpdateValueTimer.Stop();
            _ScollDelayTimer.Stop();

            // Moves 30 unscaled toward the start, then starts the one-second delay whose tick runs
            // the same snap. Repeated calls restart that wait.
            g_myScrollView.ScrollToHorizontalOffset(g_myScrollView.HorizontalOffset - 30);

            _ScollDelayTimer.Start();
        }

        //------------------------------------------------------------------
        public void SetLeftScoll()
        {
            _AnimationTimer.Stop();
            _UpdateValueTimer.Stop();
            _ScollDelayTimer.Stop();

            // Same as SetRightScoll, but moves 30 toward the end.
            g_myScrollView.ScrollToHorizontalOffset(g_myScrollView.HorizontalOffset + 30);

            _ScollDelayTimer.Start();
        }

        #endregion        
    }
    //-------------------------------------------------------------------
}
