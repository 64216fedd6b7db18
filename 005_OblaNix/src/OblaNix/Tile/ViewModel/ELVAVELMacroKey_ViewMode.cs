/*
 * Shows a tile for a macro-key application that displays the name of the applied profile and
 * launches the application when clicked. One static MacroKeyHelper is shared by all instances and
 * by the static methods, and each user loads it lazily under one lock. A BackgroundWorker reads
 * the profile name off the UI thread, and its completion handler puts the name into the tile
 * status. The load handler starts the first read and publishes NotifiyApplyChangeEvent through a
 * static delegate, so outside code can ask for a refresh. The finalizer releases the shared
 * library.
 */
using System;
using System.Timers;
using System.Windows.Input;
using System.ComponentModel;
using ValraRenLibrary;
using OblaNix.Tile.View;
using OblaNix.CommonHelper;
using ValraRenLibrary.MacroKeyWrapper;
using System.Collections.Generic;

namespace OblaNix.Tile.ViewModel
{
    public class ELVAVELMacroKey_ViewMode : BaseAppTile_ViewModel
    {
        /// <summary>
        /// Created by whichever of DoWork, SettingProfileID or GetProfileItemsList runs first. It
        /// is set back to null when the library fails to load, so the next call tries again.
        /// </summary>
        static MacroKeyHelper m_MacroKeyHelper = null;
        /// <summary>
        /// Serialises creation and use of the shared helper between the worker thread and the
        /// static callers.
        /// </summary>
        static Object thisLock = new Object();
        /// <summary>
        /// Reassigned on every load, so it points at the most recently loaded tile and stays null
        /// until a tile loads.
        /// </summary>
        public static Action<uint> MacroKeyProfileChangeEvent = null;

        BackgroundWorker g_backgroundwork;
        ELVAVELMacroKey g_ELVAVELTile;
        //========================================= Function =========================================

        public static bool IsInstalled()
        {
            return MacroKeyHelper.GetMacroKeyDllPath();
        }

        public ELVAVELMacroKey_ViewMode()
            : base(1, "MacroKey_icon.png")
        {
        }

        /// <summary>
        /// The helper is static, so releasing it here affects every instance. The next DoWork or
        /// static call loads the library again.
        /// </summary>
        ~ELVAVELMacroKey_ViewMode()
        {
            if(m_MacroKeyHelper != null)
                m_MacroKeyHelper.ReleaseMacroKeyDllLibrary();
            m_MacroKeyHelper = null;
        }

        protected override void OblaNix_Loaded(object sender)
        {
            AppTileDisplayStatusContent = "None";
            g_ELVAVELTile = sender as ELVAVELMacroKey;
            if (g_ELVAVELTile != null)
            {
                g_ELVAVELTile.MouseLeftButtonDown += ELVAVELTile_MouseLeftButtonEvent;
                g_ELVAVELTile.MouseLeftButtonUp += ELVAVELTile_MouseLeftButtonEvent;
            }

            MacroKeyProfileChangeEvent = new Action<uint>(NotifiyApplyChangeEvent);

            /*********************************************/
            g_backgroundwork = new BackgroundWorker();
            g_backgroundwork.DoWork += g_backgroundwork_DoWork;
            g_backgroundwork.RunWorkerCompleted += g_backgroundwork_RunWorkerCompleted;
            // The first run has no argument, so DoWork reads profile index 0.
            g_backgroundwork.RunWorkerAsync();
        }

        private void g_backgroundwork_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An error, a cancellation or a null result all show "None".
            if (e.Error == null && !e.Cancelled && e.Result != null)
                AppTileDisplayStatusContent = e.Result.ToString();
            else
                AppTileDisplayStatusContent = "None";
        }

        private void g_backgroundwork_DoWork(object sender, DoWorkEventArgs e)
        {
            string Status = "None";
            lock (thisLock)
            {
                if (m_MacroKeyHelper == null)
                {
                    m_MacroKeyHelper = new MacroKeyHelper();
                    if (!m_MacroKeyHelper.LoadMacroKeyDllLibrary())
                        m_MacroKeyHelper = null;
                }
                if (m_MacroKeyHelper != null)
                {
                    object Index = e.Argument;
                    UInt32 ProfileIndex = 0;
                    // The argument is parsed through its string form, so a boxed uint 3 becomes
                    // "3" and then 3. A null or non-numeric argument falls back to index 0.
                    if ((Index == null) || (!UInt32.TryParse(Index.ToString(), out ProfileIndex)))
                        ProfileIndex = 0;
                    Status = m_MacroKeyHelper.GetApplyProfileName(ProfileIndex);
                }
                // If the helper could not be loaded, or the name it returns is null or empty, the
                // result is "None".
                if (string.IsNullOrEmpty(Status))
                    e.Result = "None";
                else
                    e.Result = Status;
            }
        }

        private void ELVAVELTile_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Released)
            {
                if (!BaseOblaNix_ViewModel.HaveScoll)
                {
                    // The path is built by plain concatenation, so LibraryDirectory must end with
                    // a separator for this to name a file inside that directory.
                    LaunchApp(MacroKeyHelper.LibraryDirectory + "MacroKey.exe");
                    if (BaseOblaNix_ViewModel.g_MainWindowStatusEvent != null)
                    {
                        BaseOblaNix_ViewModel.g_MainWindowStatusEvent();
                    }
                }
            }
            BaseOblaNix_ViewModel.HaveScoll = false;
        }

        public void NotifiyApplyChangeEvent(uint ProfileIndex)
        {
            // While the worker is busy, the request is dropped rather than queued, and the tile
            // keeps showing the earlier name until the next notification.
            if (!g_backgroundwork.IsBusy)
                g_backgroundwork.RunWorkerAsync(ProfileIndex);
        }

        static public void SettingProfileID(string ProfileID)
        {
            lock (thisLock)
            {
                // Load failures and exceptions from the helper are swallowed, so a failed profile
                // change leaves no trace.
                try
                {
                    if (m_MacroKeyHelper == null)
                    {
                        m_MacroKeyHelper = new MacroKeyHelper();
                        if (!m_MacroKeyHelper.LoadMacroKeyDllLibrary())
                            m_MacroKeyHelper = null;
                    }
                    if ((m_MacroKeyHelper != null))
                    {
                        m_MacroKeyHelper.SetApplyProfileByID(ProfileID);
                    }
                }
                catch
                {
                    ;// do nothing.
                }
            }
        }

        static public bool GetProfileItemsList(out List<ProfileInfo> m_ProfileList)
        {
            lock (thisLock)
            {
                bool ret = false;
                // If the helper cannot load or it throws, the caller gets a null list and false.
                m_ProfileList = null;
                try
                {
                    if (m_MacroKeyHelper == null)
                    {
                        m_MacroKeyHelper = new MacroKeyHelper();
                        if (!m_MacroKeyHelper.LoadMacroKeyDllLibrary())
                            m_MacroKeyHelper = null;
                    }
                    if ((m_MacroKeyHelper != null))
                    {
                        ret = m_MacroKeyHelper.GetProfileItemsList(out m_ProfileList);
                    }
                }
                catch
                {
                    // ignore error
                }
                return ret;
            }
        }
    }; // End of class
} // End of namespace
