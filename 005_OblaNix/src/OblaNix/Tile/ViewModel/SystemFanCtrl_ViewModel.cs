/*
 * Shows a fan-control tile with a hidden slider that slides in when the detail image is clicked.
 * On load it builds two rotation storyboards for that image, computes a layout scaled to the tile,
 * and starts a 500 ms one-shot timer whose Tag holds -1. That first tick sends -1 to a
 * BackgroundWorker, which reads the saved offset and fan limit on the UI thread. After that, each
 * slider move stores its value in the timer Tag and restarts the timer, so only the last value of
 * a drag reaches the worker, which writes the fan speed and the registry and raises
 * NotifyStatusChangedEvent. The static SettingStatus and UpdatedStatus methods act on the most
 * recently loaded tile.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;

using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;
using OblaNix.Tile.View;
using OblaNix.CommonHelper;
using OblaNix.Unit.View;
using OblaNix.Unit.ViewModel;


using BriveriaWin32API;

namespace OblaNix.Tile.ViewModel
{
    public class SystemFanCtrl_ViewModel : BaseAppTile_ViewModel
    {
        /// <summary>
        /// Points at Updated on the most recently loaded instance. UpdatedStatus calls it so
        /// outside code can reload the saved value.
        /// </summary>
        public static Action FanCtrlChangeEvent;
        /// <summary>
        /// Static, so the static methods reach the tile that loaded last.
        /// </summary>
        static SystemFanCtrl g_OblaNix;
        Storyboard ExtenedStoryboard = new Storyboard();
        Storyboard InverstStoryboard = new Storyboard();
        DispatcherTimer g_AnimitationTimer;
        DispatcherTimer g_SilderBarTimer;
        BackgroundWorker g_backgroundwork;
        bool IsRotation;
        /// <summary>
        /// The horizontal shift for each animation step, set to -6 × width scale. The open and
        /// close animations apply it 38 times.
        /// </summary>
        double ShiftSetp;
        bool IsOpenSilder;
        /// <summary>
        /// Fan speed per unit of slider offset. It starts at 0.5 and InitialSilderBarStatus
        /// replaces it with the saved limit divided by 100.
        /// </summary>
        double StepValue = 0.5;
        double g_AppTileNameHeight;
        Thickness g_ScrollViewerMargin;
        double g_AdvancedTuningAngle;
        Thickness g_AdvancedTuningMargin;
        double g_AdvancedTuningWidth;
        double g_AdvancedTuningHeight;
        Thickness g_SilderBarMargin;//滑動桿的位置
        Visibility g_SilderBarVisibility = Visibility.Hidden;
        double g_SilderBarWidth;
        double g_SilderBarHeight;

        //========================================= Function =========================================//

        public SystemFanCtrl_ViewModel()
            : base(1, "Sys_fan_icon.png")
        {
        }

        public static void SettingStatus(int Offset)
        {
            if (g_OblaNix != null)
                g_OblaNix.FanCtrl.CurrentValue = Offset;
        }

        protected override void OblaNix_Loaded(object sender) {
            g_OblaNix = sender as SystemFanCtrl;
            if (g_OblaNix != null) {
                // The image needs its own RotateTransform so the storyboards'
                // "RenderTransform.Angle" path has a property to animate.
                RotateTransform RoateTransForm = new RotateTransform();

                g_OblaNix.DetialClickImage.RenderTransform = RoateTransForm;
                // HoldEnd keeps the image at 180° once the opening rotation ends, until the
                // reverse storyboard turns it back.
                DoubleAnimation PerRatioAnimation = new DoubleAnimation(0.0, 180, new Duration(new TimeSpan(0, 0, 0, 0, 500)), FillBehavior.HoldEnd);
                ExtenedStoryboard.Children.Add(PerRatioAnimation);
                Storyboard.SetTarget(PerRatioAnimation, g_OblaNix.DetialClickImage);
                Storyboard.SetTargetProperty(PerRatioAnimation, new PropertyPath("RenderTransform.Angle"));

                PerRatioAnimation = new DoubleAnimation(180, 0.0, new Duration(new TimeSpan(0, 0, 0, 0, 500)), FillBehavior.HoldEnd);
                InverstStoryboard.Children.Add(PerRatioAnimation);
                Storyboard.SetTarget(PerRatioAnimation, g_OblaNix.DetialClickImage);
                Storyboard.SetTargetProperty(PerRatioAnimation, new PropertyPath("RenderTransform.Angle"));

                g_backgroundwork = new BackgroundWorker();
                g_backgroundwork.DoWork += g_backgroundwork_DoWork;

                ComputerControlRate();

                g_AnimitationTimer = new DispatcherTimer();
                g_AnimitationTimer.Interval = new TimeSpan(0, 0, 0, 0, 13);
                g_AnimitationTimer.Tick += g_AnimitationTimer_Tick;
                // The Tag holds the step count of the current animation as a boxed int, and the
                // tick handler casts it back.
                g_AnimitationTimer.Tag = 0;

                AppTileDisplayStatusContent = "AUTO";

                /**********Timer for Silder Bar***********/
                g_SilderBarTimer = new DispatcherTimer();
                g_SilderBarTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                // -1 asks for an initial read instead of a write. DoWork and FanCtrl_MouseLeave
                // reset it to 0 once the saved values are loaded.
                g_SilderBarTimer.Tag = -1;
                g_SilderBarTimer.Tick += g_SilderBarTimer_Tick;
                g_SilderBarTimer.Start();
                /*****************************************/

                g_OblaNix.FanCtrl.MouseLeftButtonDown += OblaNix_MouseLeftButtonEvent;
                g_OblaNix.FanCtrl.MouseLeftButtonUp += OblaNix_MouseLeftButtonEvent;
                g_OblaNix.SizeChanged += g_OblaNix_SizeChanged;
                g_OblaNix.DetialClickImage.ButtonClickEvent += DetialClickImage_ButtonClickEvent;
                g_OblaNix.FanCtrl.ScrollBarChangedEvent += FanCtrl_ScrollBarChangedEvent;
                FanCtrlChangeEvent = new Action(Updated);
            }
        }

        private void g_backgroundwork_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the timer Tag. The cast to int relies on the Tag always holding a
            // boxed int.
            object arg = e.Argument;
            if (arg != null)
            {
                int Offset = (int)arg;
                // For -1, the slider and StepValue are loaded through the dispatcher because they
                // belong to the UI thread. The early return skips the change notification.
                if (Offset == -1) {
                    g_SilderBarTimer.Tag = 0;
                    g_OblaNix.Dispatcher.Invoke(new Action(InitialSilderBarStatus));
                    return;
                }
                else {
                    // An offset of 100 or more writes 255 as the speed. Otherwise the speed is
                    // Math.Round(offset × StepValue): offset 40 with a step of 0.5 gives 20, and
                    // offset 45 gives 22.5, which rounds to even and gives 22.
                    if (Offset >= 100)
                    {
                        ATKHelper.SetSystemFanStatus(255);
                        ROGRegSetting.SetSystemFanOffsetValue(255, Offset);
                    }
                    else
                    {
                        int FanSpeed = (int)Math.Round(Offset * StepValue);
                        ATKHelper.SetSystemFanStatus(FanSpeed);
                        ROGRegSetting.SetSystemFanOffsetValue(FanSpeed, Offset);
                    }
                }   
                // This is raised on the worker thread, not the UI thread.
                if (NotifyStatusChangedEvent != null)
                    NotifyStatusChangedEvent(ROGSYNCFUNC.SYS_FAN, Offset);
            }
        }

        // 滑鼠離開區塊
        private void FanCtrl_MouseLeave(object sender, MouseEventArgs e)
        {
            // If a value is still waiting on the timer, it is applied here at once, with the same
            // branches as DoWork but on the calling thread and without raising
            // NotifyStatusChangedEvent.
            if (g_SilderBarTimer.IsEnabled) {
                g_SilderBarTimer.Stop();
                //存取風扇
                object arg = g_SilderBarTimer.Tag;
                if (arg != null) {
                    int Offset = (int)arg;
                    if (Offset == -1) {
                        g_SilderBarTimer.Tag = 0;
                        InitialSilderBarStatus();
                    }
                    else {
                        if (Offset >= 100) {
                            ATKHelper.SetSystemFanStatus(255);
                            ROGRegSetting.SetSystemFanOffsetValue(255, Offset);
                        }
                        else {
                            int FanSpeed = (int)Math.Round(Offset * StepValue);
                            ATKHelper.SetSystemFanStatus(FanSpeed);
                            ROGRegSetting.SetSystemFanOffsetValue(FanSpeed, Offset);
                        }
                    }
                }
            }
        }

        private void InitialSilderBarStatus()
        {
            int FanValue = 0;
            // FanValue is reused: it first holds the saved offset for the slider and then the fan
            // limit.
            ROGRegSetting.GetSystemFanOffset(ref FanValue);
            g_OblaNix.FanCtrl.CurrentValue = FanValue;
            ROGRegSetting.GetSystemFanLimit(ref FanValue);
            // The limit is clamped to 10..100, so a saved 5 gives a step of 0.1 and 150 gives 1.0.
            if (FanValue < 10)
                FanValue = 10;
            else if (FanValue > 100)
                FanValue = 100;
            StepValue = (double)FanValue / 100.0;
        }

        private void g_SilderBarTimer_Tick(object sender, EventArgs e) {
            // Stopping first makes the timer fire once per slider change. If the worker is busy,
            // the timer restarts and the same Tag is retried 500 ms later instead of being lost.
            g_SilderBarTimer.Stop();
            if (!g_backgroundwork.IsBusy) {
                g_backgroundwork.RunWorkerAsync(g_SilderBarTimer.Tag);
            }
            else {
                g_SilderBarTimer.Start();
            }
        }

        private void FanCtrl_ScrollBarChangedEvent(string GroupName, int EventID, double CurrentValue)
        {
            g_SilderBarTimer.Tag = (int)CurrentValue;
            // Stopping and starting restarts the 500 ms countdown, so a fast drag writes only its
            // final value.
            g_SilderBarTimer.Stop();
            g_SilderBarTimer.Start();
            string szDataString;
            // 100 or more shows "MAX" and 0 shows "AUTO". Anything else is shown as a whole
            // percent, so 37.6 becomes "38%".
            if (CurrentValue >= 100)
                szDataString = "MAX";
            else if (CurrentValue == 0)
                szDataString = "AUTO";
            else
                szDataString = string.Format("{0:0}%", CurrentValue);
            AppTileDisplayStatusContent = szDataString;
        }

        private void Updated()
        {
            int FanSpeedValue = 0;
            // Reads the saved offset and mirrors it into the slider and status text without
            // writing to the fan. The text follows the same rules as a slider change.
            ROGRegSetting.GetSystemFanOffset(ref FanSpeedValue);
            if (FanSpeedValue >= 100) {
                g_OblaNix.FanCtrl.CurrentValue = 100;
                AppTileDisplayStatusContent = "MAX";
            }
            else if (FanSpeedValue == 0) {
                g_OblaNix.FanCtrl.CurrentValue = 0;
                AppTileDisplayStatusContent = "AUTO";
            }
            else {
                g_OblaNix.FanCtrl.CurrentValue = FanSpeedValue;
                AppTileDisplayStatusContent = string.Format("{0:0}%", FanSpeedValue);
            }

        }

        private void DetialClickImage_ButtonClickEvent(object Tag)
        {
            // IsRotation blocks clicks while an animation runs, and the animation timer clears it
            // after its last step.
            if (!IsRotation) {
                IsRotation = true;
                if (IsOpenSilder) {
                    g_AnimitationTimer.Start();
                    // Setting the Tag right after Start is fine, because the first tick comes 13
                    // ms later on the same dispatcher.
                    g_AnimitationTimer.Tag = 0;
                    InverstStoryboard.Begin();
                    IsOpenSilder = false;
                    return;
                }
                else {
                    // When opening, the slider is made visible before it slides in. When closing,
                    // it stays visible until the final tick hides it.
                    AppTileStatusVisibility = Visibility.Hidden;
                    SilderBarVisibility = Visibility.Visible;
                    g_AnimitationTimer.Start();
                    g_AnimitationTimer.Tag = 0;
                    ExtenedStoryboard.Begin();
                    AppTileStatusVisibility = Visibility.Hidden;
                    IsOpenSilder = true;
                    return;
                }
            }
        }

        private void g_AnimitationTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer CurrentTimer = sender as DispatcherTimer;
            // The timer restarts itself for each of its 38 steps. At 13 ms per step that is about
            // 494 ms, close to the 500 ms rotation.
            CurrentTimer.Stop();

            int CurrentStep = (int)CurrentTimer.Tag;
            if (CurrentStep < 38) {
                CurrentTimer.Start();
                CurrentStep++;

                // IsOpenSilder has already been flipped when the animation starts. Opening
                // subtracts the negative step, which moves the slider right by 228 × width scale
                // in total, from -228 × scale to 0. Closing moves it back by the same amount.
                if (!IsOpenSilder) {
                    g_SilderBarMargin.Left = g_SilderBarMargin.Left + ShiftSetp;
                    g_AppTileDisplayStatusMargin.Left = g_AppTileDisplayStatusMargin.Left + ShiftSetp;
                }
                else {
                    g_SilderBarMargin.Left = g_SilderBarMargin.Left - ShiftSetp;
                    g_AppTileDisplayStatusMargin.Left = g_AppTileDisplayStatusMargin.Left - ShiftSetp;
                }

                // Thickness is a struct, so the edited copies are assigned back through the
                // properties to raise change notifications.
                AppTileDisplayStatusMargin = g_AppTileDisplayStatusMargin;
                SilderBarMargin = g_SilderBarMargin;
                CurrentTimer.Tag = CurrentStep;
            }
            else {
                IsRotation = false;
                // Only the close animation restores the status text and hides the slider when it
                // ends. After opening, the slider stays shown.
                if (!IsOpenSilder) {
                    AppTileStatusVisibility = Visibility.Visible;
                    SilderBarVisibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Runs on load and on every size change, scaling fixed sizes by the tile's scale factors.
        /// At a scale of 1, for example, the slider is 260 × 61.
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
            // While the slider is open, it is placed at 0 and the status text is moved right by 38
            // × 6 × width scale, the same distance the open animation moves it.
            if (IsOpenSilder)
            {
                g_SilderBarMargin.Left = 0;
                g_AppTileDisplayStatusMargin.Left -= (ShiftSetp * 38);
                AppTileDisplayStatusMargin = g_AppTileDisplayStatusMargin;
            }
            else
                g_SilderBarMargin.Left = -228 * g_ScaleRateForWidth;
            g_SilderBarMargin.Top = 3 * g_ScaleRateForHeight;
            SilderBarMargin = g_SilderBarMargin;

            g_ScrollViewerMargin.Left = 150 * g_ScaleRateForWidth;
            ScrollViewerMargin = g_ScrollViewerMargin;

            //目前需要微調AppTitle 名字的字體樣式
            string strCurrentLanguage = System.Globalization.CultureInfo.CurrentUICulture.Name;
            // For these UI cultures the tile name gets a 24 × scale font, an 80 × scale height and
            // a 40 × scale bottom margin. Every other culture only gets a height of 55 × scale.
            if (strCurrentLanguage == "es-ES"
                || strCurrentLanguage == "fr-FR"
                || strCurrentLanguage == "pl-PL"
                || strCurrentLanguage == "pt-BR"
                || strCurrentLanguage == "pt-PT"
                || strCurrentLanguage == "ru-RU"
                )
            {
                AppTileNameFontSize = 24 * g_ScaleRateForWidth;
                AppTileNameHeight = 80 * g_ScaleRateForHeight;
                g_AppTileNameMargin.Bottom = 40 * g_ScaleRateForHeight;
                AppTileNameMargin = g_AppTileNameMargin;
                
            }
            else
                AppTileNameHeight = 55 * g_ScaleRateForHeight;
        }

        private void g_OblaNix_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate();
        }

        public double AppTileNameHeight
        {
            get { return g_AppTileNameHeight; }
            set
            {
                g_AppTileNameHeight = value;
                NotifyPropertyChanged("AppTileNameHeight");
            }
        }

        public static void UpdatedStatus()
        {
            // Does nothing until a tile has loaded and set the delegate.
            if(g_OblaNix != null && FanCtrlChangeEvent != null)
                FanCtrlChangeEvent();
        }

        private void OblaNix_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            // Pressing the fan slider sets the shared HaveScoll flag, which the launch handlers of
            // the other tiles check before launching. Releasing it clears the flag.
            if (e.ButtonState == MouseButtonState.Pressed)
                BaseOblaNix_ViewModel.HaveScoll = true;
            else
                BaseOblaNix_ViewModel.HaveScoll = false;
        }

        /// <summary>
        /// Each setter raises NotifyPropertyChanged with its own property name so bindings refresh,
        /// and the string must match the property name.
        /// </summary>
        public Thickness ScrollViewerMargin
        {
            get { return g_ScrollViewerMargin; }
            set
            {
                g_ScrollViewerMargin = value;
                NotifyPropertyChanged("ScrollViewerMargin");
            }
        }

        public double AdvancedTuningAngle
        {
            get { return g_AdvancedTuningAngle; }
            set
            {
                g_AdvancedTuningAngle = value;
                NotifyPropertyChanged("AdvancedTuningAngle");
            }
        }

        /// <summary>
        /// Starts Hidden from the field initializer. It is shown when the slider opens and hidden
        /// at the end of the close animation.
        /// </summary>
        public Visibility SilderBarVisibility
        {
            get { return g_SilderBarVisibility; }
            set
            {
                g_SilderBarVisibility = value;
                NotifyPropertyChanged("SilderBarVisibility");
            }
        }

        public Thickness AdvancedTuningMargin
        {
            get { return g_AdvancedTuningMargin; }
            set
            {
                g_AdvancedTuningMargin = value;
                NotifyPropertyChanged("AdvancedTuningMargin");
            }
        }

        public double AdvancedTuningWidth
        {
            get { return g_AdvancedTuningWidth; }
            set
            {
                g_AdvancedTuningWidth = value;
                NotifyPropertyChanged("AdvancedTuningWidth");
            }
        }

        public double AdvancedTuningHeight
        {
            get { return g_AdvancedTuningHeight; }
            set
            {
                g_AdvancedTuningHeight = value;
                NotifyPropertyChanged("AdvancedTuningHeight");
            }
        }

        /// <summary>
        /// The animation timer and ComputerControlRate assign this from the edited
        /// g_SilderBarMargin copy, so the new value reaches the binding.
        /// </summary>
        public Thickness SilderBarMargin
        {
            get { return g_SilderBarMargin; }
            set
            {
                g_SilderBarMargin = value;
                NotifyPropertyChanged("SilderBarMargin");
            }
        }

        public double SilderBarWidth
        {
            get { return g_SilderBarWidth; }
            set
            {
                g_SilderBarWidth = value;
                NotifyPropertyChanged("SilderBarWidth");
            }
        }

        public double SilderBarHeight
        {
            get { return g_SilderBarHeight; }
            set
            {
                g_SilderBarHeight = value;
                NotifyPropertyChanged("SilderBarHeight");
            }
        }
    }; // End of class 
} // End of namespace
