/*
 * Sends a Windows key status command to another window by posting a custom message to the first
 * window found with a fixed class name.
 */
using System;

namespace ValraRenLibrary
{
    public class DisableWinKeyControl
    {
        /// <summary>
        /// While this stays 0, SettingWinKeyStatus does nothing, so it needs a nonzero message id
        /// first.
        /// </summary>
        public static uint DisableWinKeyControlMessage = 0;
        public static string DisableWinKeyControlMessageString = "BRIVERIA ROG Gaming Center Window Key Status";
        public static DisableWinKeyHandle DisableWinKeyEvent = null;

        /// <summary>
        /// Setting WinKey Status
        /// </summary>
        public static void SettingWinKeyStatus(WinKeyCommand Command)
        {
            if (DisableWinKeyControlMessage != 0)
            {
                var TargetWindow = BriveriaWin32API.User32.FindWindow("ROGGamingKey", null);
                // If no window has that class, the command is dropped without any error.
                if (TargetWindow != IntPtr.Zero)
                {
                    // PostMessage does not wait for the target, and the command's numeric value
                    // goes in the last argument.
                    BriveriaWin32API.User32.PostMessage(TargetWindow, DisableWinKeyControlMessage, 161, (int)Command);
                }
            }
        }
    }

}
