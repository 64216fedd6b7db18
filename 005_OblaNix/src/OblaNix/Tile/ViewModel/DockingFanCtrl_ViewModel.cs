/*
 * A view model for a docking-fan tile. When its view loads, it attaches to a DockingFanCtrl and
 * shows the fan setting as AUTO, a percentage or MAX. Each slider move restarts a 500 ms timer
 * whose Tag holds the latest value, and when the timer fires a BackgroundWorker writes that value
 * to the hardware through ATKHelper.SetDockingStatus and to the registry through ROGRegSetting, so
 * a drag becomes a single write. A rotating detail image opens and closes the slider panel, which
 * a 13 ms timer slides over 38 steps. The static members let other code refresh the tile, but they
 * need OblaNix_Loaded to have stored the view first.
 */
using System;
using ValraRenLibrary.ROGRegistry;
using System.Windows;
using OblaNix.Unit.View;
using System.Management;
using System.Windows.Media;
using OblaNix.CommonHelper;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.ComponentModel;
using System.ServiceProcess;
using BriveriaWin32API;
using System.Windows.Threading;
using OblaNix.Tile.View;

namespace OblaNix.Tile.ViewModel
{
    public class DockingFanCtrl_ViewModel : BaseAppTile_ViewModel
    {
        public DockingFanCtrl_ViewModel()
            : base(1, @"Docking_fan_icon.png")
        {

        }

        /// <summary>
        /// Holds the Updated method of the most recently loaded instance; UpdatedStatus calls it so
        /// outside code can make the tile re-read the registry.
        /// </summary>
        public static Action FanCtrlChangeEvent;
        /// <summary>
        /// Static, so the view shared by the static methods belongs to whichever instance loaded
        /// last.
        /// </summary>
        private static DockingFanCtrl g_OblaNix;
        private DispatcherTimer g_AnimitationTimer;
        private DispatcherTimer g_SilderBarTimer;
        private BackgroundWorker g_backgroundwork;

        /// <summary>
        /// True while an open or close slide is running; the click handler ignores clicks until the
        /// animation tick clears it.
        /// </summary>
        private bool IsRotation = false;
        /// <summary>
        /// Negative (-6 scaled by width), so 38 steps add up to -228 scaled units, which is the
        /// closed left margin of the slider.
        /// </summary>
        private double ShiftSetp;
        private bool IsOpenSilder = false;
        private System.Windows.Thickness g_ScrollViewerMargin;
        private double g_AppTileNameHeight;
        private double g_AdvancedTuningAngle;
        private System.Windows.Thickness g_AdvancedTuningMargin;
        private double g_AdvancedTuningWidth;
        private double g_AdvancedTuningHeight;
        private System.Windows.Thickness g_SilderBarMargin;
        private double g_SilderBarWidth;
        private double g_SilderBarHeight;
        Storyboard ExtenedStoryboard = new Storyboard();
        Storyboard InverstStoryboard = new Storyboard();
        /// <summary>
        /// Converts a slider position (0..100) to the offset sent to the hardware;
        /// InitialSilderBarStatus replaces the default with the stored limit divided by 100.
        /// </summary>
        private double StepValue = 0.5;

        /// <summary>
        /// Does nothing until a view has been loaded.
        /// </summary>
        public static void SettingStatus(int Offset)
        {
            if (g_OblaNix != null)
            {
                g_OblaNix.FanCtrl.CurrentValue = Offset;
            }
        }

        protected override void OblaNix_Loaded(object sender)
        {
            // If the sender is not a DockingFanCtrl, no handler, timer or worker is created.
            g_OblaNix = sender as DockingFanCtrl;
            if (g_OblaNix != null)
            {
                // Press and release both go to one handler, which sets the shared HaveScoll flag
                // from the button state.
                g_OblaNix.FanCtrl.MouseLeftButtonDown += OblaNix_MouseLeftButtonEvent;
                g_OblaNix.FanCtrl.MouseLeftButtonUp += OblaNix_MouseLeftButtonEvent;

                g_OblaNix.SizeChanged += g_OblaNix_SizeChanged;
                g_OblaNix.DetialClickImage.ButtonClickEvent += DetialClickImage_ButtonClickEvent;
                g_OblaNix.FanCtrl.ScrollBarChangedEvent += FanCtrl_ScrollBarChangedEvent;

                // Both storyboards animate this one RotateTransform, 0 to 180 degrees when opening
                // and back to 0 when closing; HoldEnd keeps the image at the final angle.
                RotateTransform rtf = new RotateTransform();
                g_OblaNix.DetialClickImage.RenderTransform = rtf;
                DoubleAnimation RotationValue = new DoubleAnimation(0, 180, new Duration(TimeSpan.FromMilliseconds(500)));
                RotationValue.FillBehavior = FillBehavior.HoldEnd;
                ExtenedStoryboard.Children.Add(RotationValue);
                Storyboard.SetTarget(RotationValue, g_OblaNix.DetialClickImage);
                Storyboard.SetTargetProperty(RotationValue, new PropertyPath("RenderTransform.Angle"));

                RotationValue = new DoubleAnimation(180, 0, new Duration(TimeSpan.FromMilliseconds(500)));
                RotationValue.FillBehavior = FillBehavior.HoldEnd;
                InverstStoryboard.Children.Add(RotationValue);
                Storyboard.SetTarget(RotationValue, g_OblaNix.DetialClickImage);
                Storyboard.SetTargetProperty(RotationValue, new PropertyPath("RenderTransform.Angle"));

                // Lays out the tile before the timers that move those margins are created.
                ComputerControlRate();

                g_AnimitationTimer = new DispatcherTimer();
                g_AnimitationTimer.Interval = TimeSpan.FromMilliseconds(13);
                g_AnimitationTimer.Tick += g_AnimitationTimer_Tick;
                // The Tag counts animation ticks, up to 38.
                g_AnimitationTimer.Tag = 0;
                AppTileDisplayStatusContent = "AUTO";

                g_SilderBarTimer = new DispatcherTimer();
                g_SilderBarTimer.Interval = TimeSpan.FromMilliseconds(500);
                // -1 is a sentinel: the first tick passes it to the worker, which loads the saved
                // offset and limit instead of writing to the hardware.
                g_SilderBarTimer.Tag = -1;
                g_SilderBarTimer.Tick += g_SilderBarTimer_Tick;
                g_SilderBarTimer.Start();


                // The slider timer started above cannot tick until this handler gives control back
                // to the dispatcher, so the worker exists before the first tick needs it.
                g_backgroundwork = new BackgroundWorker();
                g_backgroundwork.DoWork += g_backgroundwork_DoWork;

                CheckDockingStatus();
                FanCtrlChangeEvent = new Action(Updated);
            }

            
        }

        /// <summary>
        /// Enables the tile and shows the detail image only when the status query succeeds and
        /// reports STATUS_000; a failed query or any other status disables the tile and hides the
        /// image.
        /// </summary>
        public static void CheckDockingStatus()
        {
            if (g_OblaNix != null)
            {
                BriveriaWin32API.DOCKING_STATUS DockingStatus = DOCKING_STATUS.STATUS_888;
                if (BriveriaWin32API.ATKHelper.GetDockingStatus(out DockingStatus) && DockingStatus == DOCKING_STATUS.STATUS_000)
                {
                    g_OblaNix.IsEnabled = true;
                    g_OblaNix.DetialClickImage.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    g_OblaNix.IsEnabled = false;
                    g_OblaNix.DetialClickImage.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }
            

        private void FanCtrl_MouseLeave(object sender, MouseEventArgs e)
        {
            if (g_SilderBarTimer.IsEnabled)
            {
                g_SilderBarTimer.Stop();
                int SilderBarValue;
                int iOffset;
                if (g_SilderBarTimer.Tag != null)
                {
                    SilderBarValue = (int)(g_SilderBarTimer.Tag);
                    if (SilderBarValue == -1)
                    {
                        g_SilderBarTimer.Tag = 0;
                        InitialSilderBarStatus();
                    }
                    else if (SilderBarValue >= 100)    //max status
                    {
                        BriveriaWin32API.ATKHelper.SetDockingStatus(255);
                        ROGRegSetting.SetDockingFanOffseValue(255, SilderBarValue);
                                      
                    }
                    else        //less max status
                    {
                        iOffset = (int)(Math.Round(SilderBarValue * StepValue));

                        BriveriaWin32API.ATKHelper.SetDockingStatus(iOffset);
                        ROGRegSetting.SetDockingFanOffseValue(iOffset, SilderBarValue);

                        
                    }


                }
            }


        }

        /// <summary>
        /// Loads the saved offset into the slider, then clamps the stored limit to 10..100 before
        /// using it for StepValue: a limit of 5 gives 0.1, 150 gives 1.0 and 60 gives 0.6.
        /// </summary>
        private void InitialSilderBarStatus()
        {
            int Curret = 0;
            int Imit = 0;
            ROGRegSetting.GetDockingFanOffset(ref Curret);

            g_OblaNix.FanCtrl.CurrentValue = Curret;
            ROGRegSetting.GetDockingFanLimit(ref Imit);
            if (Imit < 10)
            {
                Imit = 10;
            }
            else if (Imit > 100)
            {
                Imit = 100;
            }
            StepValue = Imit / 100.0;
        }


        /// <summary>
        /// Restarting the timer on every change means nothing is written until the slider has been
        /// still for 500 ms. The Tag cast truncates (42.6 becomes 42), while the label's {0:0}
        /// format rounds (42.6 shows "43%"); 100 or more shows MAX and exactly 0 shows AUTO.
        /// </summary>
        private void FanCtrl_ScrollBarChangedEvent(string GroupName, int EventID, double CurrentValue)
        {
            g_SilderBarTimer.Stop();
            g_SilderBarTimer.Start();
            g_SilderBarTimer.Tag = (int)CurrentValue;

            string FanCtrlDisplay;

            if (CurrentValue >= 100)
            {
                FanCtrlDisplay = "MAX";
            }
            else if (CurrentValue == 0)
            {
                FanCtrlDisplay = "AUTO";
            }
            else
            {
                FanCtrlDisplay = string.Format("{0:0}%", CurrentValue);
            }

            AppTileDisplayStatusContent = FanCtrlDisplay;

        }


        /// <summary>
        /// Mirrors the registry offset into the slider and the label; any value of 100 or more pins
        /// the slider at 100 and shows MAX.
        /// </summary>
        private void Updated()
        {

            int Offset = 0;

            ROGRegSetting.GetDockingFanOffset(ref Offset);
            if (Offset >= 100)
            {
                g_OblaNix.FanCtrl.CurrentValue = 100;
                AppTileDisplayStatusContent = "MAX";
                return;
            }
            else if (Offset == 0)
            {
                g_OblaNix.FanCtrl.CurrentValue = 0;
                AppTileDisplayStatusContent = "AUTO";
                return;
            }

            g_OblaNix.FanCtrl.CurrentValue = Offset;
            AppTileDisplayStatusContent = string.Format("{0:0}%", Offset);
        }


        #region -- AppTile Button Click Event Funcation --

        /// <summary>
        /// Detial Setting Event
        /// </summary>
        /// <param name="Tag"></param>
        private void DetialClickImage_ButtonClickEvent(object Tag)
        {
            // While IsRotation is set, further clicks do nothing until the slide finishes.
            if (IsRotation == false)
            {
                IsRotation = true;
                if (IsOpenSilder == true)
                {
                    // Closing: the Tag is reset after Start, which is fine because no tick can run
                    // before this handler returns.
                    g_AnimitationTimer.Start();
                    g_AnimitationTimer.Tag = 0;
                    InverstStoryboard.Begin();  //image rotation effect
                    IsOpenSilder = false;
                }
                else
                {
                    // When opening, the slider is made visible before it starts moving so the
                    // slide-in can be seen.
                    AppTileStatusVisibility = Visibility.Hidden;
                    SilderBarVisibility = Visibility.Visible;


                    g_AnimitationTimer.Start();
                    g_AnimitationTimer.Tag = 0;
                    ExtenedStoryboard.Begin();  //image rotation effect
                    AppTileStatusVisibility = Visibility.Hidden;
                    IsOpenSilder = true;



                }
            }
        }


        /// <summary>
        /// The timer stops on each tick and restarts only while fewer than 38 steps are done. When
        /// closing, adding the negative ShiftSetp moves the slider and the status label left; when
        /// opening, subtracting it moves them right, from -228 scaled units to 0. After the last
        /// step IsRotation is cleared, and a closed panel swaps the slider back for the status
        /// label.
        /// </summary>
        private void g_AnimitationTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer tm = sender as DispatcherTimer;
            tm.Stop();
            int iValue = (int)tm.Tag;
            if (iValue < 38)
            {
                tm.Start();
                iValue = iValue + 1;
                if (IsOpenSilder == false)
                {
                    g_SilderBarMargin.Left = g_SilderBarMargin.Left + ShiftSetp;
                    g_AppTileDisplayStatusMargin.Left = g_AppTileDisplayStatusMargin.Left + ShiftSetp;
                }
                else
                {
                    g_SilderBarMargin.Left = g_SilderBarMargin.Left - ShiftSetp;
                    g_AppTileDisplayStatusMargin.Left = g_AppTileDisplayStatusMargin.Left - ShiftSetp;
                }
                AppTileDisplayStatusMargin = g_AppTileDisplayStatusMargin;
                SilderBarMargin = g_SilderBarMargin;
                tm.Tag = iValue;
            }
            else
            {
                IsRotation = false;
                if (IsOpenSilder == false)
                {
                    AppTileStatusVisibility = Visibility.Visible;
                    SilderBarVisibility = Visibility.Hidden;
                }
            }
        }

        #endregion

        #region -- Source Rate Define --

        /// <summary>
        /// Multiplies base sizes by the scale rates from the base class. The slider's left margin
        /// is set to match the current open or closed state, so a resize mid-state keeps it where
        /// it belongs.
        /// </summary>
        private void ComputerControlRate()
        {
            AdvancedTuningHeight = 25 * g_ScaleRateForHeight;
            AdvancedTuningWidth = 25 * g_ScaleRateForWidth;
            g_AdvancedTuningMargin.Right = 35 * g_ScaleRateForWidth;
            g_AdvancedTuningMargin.Top = 10 * g_ScaleRateForHeight;
            AdvancedTuningMargin = g_AdvancedTuningMargin;
            SilderBarHeight = 61 * g_ScaleRateForHeight;
            SilderBarWidth = 260 * g_ScaleRateForWidth;
            ShiftSetp = -6 * g_ScaleRateForWidth;
            if (IsOpenSilder == true)
            {
                g_SilderBarMargin.Left = 0;
                g_AppTileDisplayStatusMargin.Left = g_AppTileDisplayStatusMargin.Left - ShiftSetp * 38;
                AppTileDisplayStatusMargin = g_AppTileDisplayStatusMargin;

            }
            else
            {
                // The closed position equals 38 steps of ShiftSetp, so one full slide reaches 0
                // exactly.
                g_SilderBarMargin.Left = -228 * g_ScaleRateForWidth;
            }

            g_SilderBarMargin.Top = 3 * g_ScaleRateForHeight;
            SilderBarMargin = g_SilderBarMargin;

            g_ScrollViewerMargin.Left = 150 * g_ScaleRateForWidth;
            ScrollViewerMargin = g_ScrollViewerMargin;

            // These cultures get a larger name font, a taller name area and a bottom margin; every
            // other culture changes only the height.
            if (strCurLanguage == "th-TH" || strCurLanguage == "es-ES" || strCurLanguage == "fr-FR" || strCurLanguage == "pl-PL" || strCurLanguage == "pt-BR"
                || strCurLanguage == "pt-PT" || strCurLanguage == "ru-RU")
            {
                AppTileNameFontSize = 24 * g_ScaleRateForWidth;
                AppTileNameHeight = 80 * g_ScaleRateForHeight;
                g_AppTileNameMargin.Bottom = 40 * g_ScaleRateForHeight;
                AppTileNameMargin = g_AppTileNameMargin;
            }
            else
            {
                AppTileNameHeight = 55 * g_ScaleRateForHeight;
            }
        }


        #endregion


        /// <summary>
        /// Scale rates can change with size, so the whole layout is recomputed.
        /// </summary>
        private void g_OblaNix_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate();
        }


        /// <summary>
        /// Every setter raises NotifyPropertyChanged, even when the value is unchanged, so bindings
        /// update whenever the animation or layout code assigns one.
        /// </summary>
        public System.Windows.Thickness ScrollViewerMargin
        {
            get { return g_ScrollViewerMargin; }
            set { g_ScrollViewerMargin = value; NotifyPropertyChanged("ScrollViewerMargin"); }
        }

        public double AppTileNameHeight
        {
            get { return g_AppTileNameHeight; }
            set { g_AppTileNameHeight = value; NotifyPropertyChanged("AppTileNameHeight"); }
        }


        public double AdvancedTuningAngle
        {
            get { return g_AdvancedTuningAngle; }
            set { g_AdvancedTuningAngle = value; NotifyPropertyChanged("AdvancedTuningAngle"); }
        }

        private Visibility g_SilderBarVisibility = Visibility.Hidden;
        public Visibility SilderBarVisibility
        {
            get { return g_SilderBarVisibility; }
            set { g_SilderBarVisibility = value; NotifyPropertyChanged("SilderBarVisibility"); }
        }



        public System.Windows.Thickness AdvancedTuningMargin
        {
            get { return g_AdvancedTuningMargin; }
            set { g_AdvancedTuningMargin = value; NotifyPropertyChanged("AdvancedTuningMargin"); }
        }

        public double AdvancedTuningWidth
        {
            get { return g_AdvancedTuningWidth; }
            set { g_AdvancedTuningWidth = value; NotifyPropertyChanged("AdvancedTuningWidth"); }
        }

        public double AdvancedTuningHeight
        {
            get { return g_AdvancedTuningHeight; }
            set { g_AdvancedTuningHeight = value; NotifyPropertyChanged("AdvancedTuningHeight"); }
        }

        public System.Windows.Thickness SilderBarMargin
        {
            get { return g_SilderBarMargin; }
            set { g_SilderBarMargin = value; NotifyPropertyChanged("SilderBarMargin"); }
        }

        public double SilderBarWidth
        {
            get { return g_SilderBarWidth; }
            set { g_SilderBarWidth = value; NotifyPropertyChanged("SilderBarWidth"); }
        }

        public double SilderBarHeight
        {
            get { return g_SilderBarHeight; }
            set { g_SilderBarHeight = value; NotifyPropertyChanged("SilderBarHeight"); }
        }



        /// <summary>
        /// Runs on the worker thread with the timer's Tag as its argument. With -1 it resets the
        /// Tag and runs the initial load on the UI thread, because that load touches the slider,
        /// then returns without notifying. A value of 100 or more writes 255. Any other value
        /// becomes round(value × StepValue): 50 × 0.6 = 30, and 25 × 0.5 = 12.5 rounds to 12
        /// because Math.Round defaults to round-half-to-even.
        /// </summary>
        private void g_backgroundwork_DoWork(object sender, DoWorkEventArgs e)
        {
            int SilderBarValue;
            int iOffset;
            object sliderBarValue = e.Argument;

            if (sliderBarValue != null)
            {
                SilderBarValue = (int)(sliderBarValue);
                if (SilderBarValue == -1)
                {
                    g_SilderBarTimer.Tag = 0;
                    g_OblaNix.Dispatcher.Invoke(new Action(InitialSilderBarStatus));
                    return;
                }
                else if (SilderBarValue >= 100)    //max status
                {
                    BriveriaWin32API.ATKHelper.SetDockingStatus(255);
                    ROGRegSetting.SetDockingFanOffseValue(255, SilderBarValue);

                }
                else        //less max status
                {
                    iOffset = (int)(Math.Round(SilderBarValue * StepValue));

                    BriveriaWin32API.ATKHelper.SetDockingStatus(iOffset);
                    ROGRegSetting.SetDockingFanOffseValue(iOffset, SilderBarValue);


                }

                // Listeners receive the raw slider value, not the converted offset.
                if (NotifyStatusChangedEvent != null)
                    NotifyStatusChangedEvent(ValraRenLibrary.ROGSYNCFUNC.FUNC_DOCK_FAN, SilderBarValue);


            }

        }

        /// <summary>
        /// A one-shot tick: if the worker is still busy, the timer restarts and tries again in 500
        /// ms. Otherwise the Tag current at this moment is handed to the worker.
        /// </summary>
        private void g_SilderBarTimer_Tick(object sender, EventArgs e)
        {
            g_SilderBarTimer.Stop();
           
            if (g_backgroundwork.IsBusy == false)
            {
                g_backgroundwork.RunWorkerAsync(g_SilderBarTimer.Tag);
               
            }
            else
            {
                g_SilderBarTimer.Start();
            }
           
        }




        /// <summary>
        /// Does nothing before a view has loaded or before the action has been set.
        /// </summary>
        public static void UpdatedStatus()
        {
            if (g_OblaNix != null && FanCtrlChangeEvent != null)
            {
                FanCtrlChangeEvent();
            }
        }



        /// <summary>
        /// Sets the static HaveScoll flag on BaseOblaNix_ViewModel: true while the left button is
        /// pressed on the slider, false once it is released.
        /// </summary>
        private void OblaNix_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
            {
                BaseOblaNix_ViewModel.HaveScoll = true;
            }
            else
            {
                BaseOblaNix_ViewModel.HaveScoll = false;
            }
        }


    }
}
