/*
 * Drives a one-cell tile that shows the current sound output mode and launches the sound
 * application on click. When the view loads, OblaNix_Loaded creates the shared static
 * g_ICEPowerDLLHelper, reads the mode for the current output path and shows it, then registers
 * ICEsoundChangedEvent as the helper's change callback. Each change notification re-reads the mode
 * and marshals it to the UI thread through ModeChangedNotifyEvent, which ends in
 * DisplayROGModeOfAudioWizard. SetStatus does nothing until some tile has loaded, because the
 * helper is null until then.
 */
using System;
using ValraRenLibrary;

namespace OblaNix.Tile.ViewModel
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using ValraRenLibrary;

    /// <summary>
    /// AudioWizard UI 的資料類別
    /// </summary>
    public class AudioWizard_ViewModel : BaseAppTile_ViewModel
    {
        private OblaNix.Tile.View.AudioWizard g_OblaNix = null;
        // 音效模式改變事件
        private delegate void ModeChangedNotifyHandle(ValraRenLibrary.ICEsoundOutputROGMode SoundMode);
        /// <summary>
        /// Static, so every instance and SetStatus share one helper; each load replaces it with a
        /// fresh one.
        /// </summary>
        private static ValraRenLibrary.ICEPowerDLLHelper g_ICEPowerDLLHelper = null;
        /// <summary>
        /// Kept in a field so the delegate handed to SetupCallback stays reachable for as long as
        /// this view model is.
        /// </summary>
        private ValraRenLibrary.ICEsoundChangeEventHandle ICEsoundChangeEvent = null;
        // 音效模式改變通知事件處理
        private AudioWizard_ViewModel.ModeChangedNotifyHandle ModeChangedNotifyEvent = null;
        //===============================================================================
        #region [建構式,解構]
        public AudioWizard_ViewModel()
            : base((int)GAMING_CENTER_CONFIG.APP_TILE_ORIGIN_WIDTH_RATE.ONE, "AudioWizard_icon.png")
        {

        }

        ~AudioWizard_ViewModel()
        {
                
        }
        #endregion
        //===============================================================================
        #region [基底橦別覆寫]
        protected override void OblaNix_Loaded(object sender)
        {
            this.g_OblaNix = sender as OblaNix.Tile.View.AudioWizard;
            if (this.g_OblaNix != null)
            {
                // Both down and up go to one handler, which acts only on the release and resets
                // the scroll flag on each call.
                g_OblaNix.MouseLeftButtonDown += new MouseButtonEventHandler(this.OblaNix_MouseLeftButtonEvent);
                g_OblaNix.MouseLeftButtonUp += new MouseButtonEventHandler(this.OblaNix_MouseLeftButtonEvent);
                g_ICEPowerDLLHelper = new ValraRenLibrary.ICEPowerDLLHelper();
                g_ICEPowerDLLHelper.Initializtion();
                ValraRenLibrary.ICEsoundOutputPath currPath = g_ICEPowerDLLHelper.GetOutputPath();
                ValraRenLibrary.ICEsoundOutputROGMode currMode = g_ICEPowerDLLHelper.GetOutputROGModeForPath(currPath);
                DisplayROGModeOfAudioWizard(currMode);
                // Both delegates are created before SetupCallback, so a notification that arrives
                // right after registration finds ModeChangedNotifyEvent already set.
                ModeChangedNotifyEvent = new AudioWizard_ViewModel.ModeChangedNotifyHandle(DispatcherModeNotifyToUIThread);
                ICEsoundChangeEvent = new ValraRenLibrary.ICEsoundChangeEventHandle(ICEsoundChangedEvent);
                g_ICEPowerDLLHelper.SetupCallback(ICEsoundChangeEvent);
            }
        }
        /// <summary>
        /// 當ICESOUND 有設定通知時，此函式為收到設定通知的進入點
        /// </summary>
        /// <param name="EventType"></param>
        private void ICEsoundChangedEvent(int EventType)
        {
            // Only event type 0 refreshes the display; any other value is ignored.
            if (EventType == 0)
            {
                ValraRenLibrary.ICEsoundOutputPath currPath = g_ICEPowerDLLHelper.GetOutputPath();
                ValraRenLibrary.ICEsoundOutputROGMode currMode = g_ICEPowerDLLHelper.GetOutputROGModeForPath(currPath);
                // Invoke blocks the calling thread until the UI thread has run
                // DispatcherModeNotifyToUIThread with the new mode.
                this.g_OblaNix.Dispatcher.Invoke(ModeChangedNotifyEvent, currMode);
            }
        }
        /// <summary>
        /// UI更新音效模式
        /// </summary>
        /// <param name="SoundMode"></param>
        private void DispatcherModeNotifyToUIThread(ValraRenLibrary.ICEsoundOutputROGMode SoundMode)
        {
            this.DisplayROGModeOfAudioWizard(SoundMode);
        }

        public void DisplayROGModeOfAudioWizard(ValraRenLibrary.ICEsoundOutputROGMode ROGMode)
        {
            string strDestModeName = string.Empty;
            // Maps each known mode to its label; a mode with no case falls to default, leaves the
            // label empty, and still overwrites the shown status.
            switch (ROGMode)
            {
                case ICEsoundOutputROGMode.eICEsoundOutputROGMode_Action:
                    strDestModeName = "Action";
                    break;
                case ICEsoundOutputROGMode.eICEsoundOutputROGMode_BattleGround:
                    strDestModeName = "Battlefield";
                    break;
                case ICEsoundOutputROGMode.eICEsoundOutputROGMode_Multi:
                    strDestModeName = "Multimedia";
                    break;
                case ICEsoundOutputROGMode.eICEsoundOutputROGMode_Off:
                    strDestModeName = "Off";
                    break;
                case ICEsoundOutputROGMode.eICEsoundOutputROGMode_Soundscape:
                    strDestModeName = "Soundscape";
                    break;
                case ICEsoundOutputROGMode.eICEsoundOutputROGMode_WarRoom:
                    strDestModeName = "War Room";
                    break;
                default:
                    break;
            }
            this.AppTileDisplayStatusContent = strDestModeName;
            this.AdjustStatusFont();
        }

        /// <summary>
        /// 使用者點擊TILE後開啟ICESOUND APP
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OblaNix_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Released)
            {
                // When HaveScoll is true, this release launches nothing.
                if (OblaNix.CommonHelper.BaseOblaNix_ViewModel.HaveScoll == false)
                {
                    // The main-window status event is raised only when LaunchApplication reports
                    // success.
                    if (g_ICEPowerDLLHelper.LaunchApplication() == true)
                    {
                        if (OblaNix.CommonHelper.BaseOblaNix_ViewModel.g_MainWindowStatusEvent != null)
                        {
                            OblaNix.CommonHelper.BaseOblaNix_ViewModel.g_MainWindowStatusEvent();
                        }
                    }
                }
            }
            // Cleared on every left-button event, down or up, so a scroll flag set earlier cannot
            // block a later click.
            OblaNix.CommonHelper.BaseOblaNix_ViewModel.HaveScoll = false;
        }
        #endregion
        //===============================================================================
        #region[靜態公用函數]
        /// <summary>
        /// 設定AudioWizard 模式
        /// </summary>
        /// <param name="Status"></param>
        static public void SetStatus(int Status)
        {
            // Does nothing until OblaNix_Loaded has created the helper; Status is cast straight to
            // ICEsoundOutputROGMode, so callers pass that enum's numeric value.
            if(g_ICEPowerDLLHelper != null)
            {
                g_ICEPowerDLLHelper.SetOutputMode((ICEsoundOutputROGMode)Status);
            }            
        }
        #endregion
    }// END AudioWizard_ViewModel CLASS
}// END OblaNix.Tile.ViewModel NAMESPACE
