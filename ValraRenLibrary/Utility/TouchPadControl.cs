using ValraRenLibrary.ELVAVELFreeUpMemory;

namespace ValraRenLibrary
{
    /// <summary>
    /// Touchpad on/off through the HID interface of NativeGamingCenterHelper.dll
    /// </summary>
    public class TouchPadControl
    {
        public TouchPadControl()
        {
            IsInitization = GamingCenterHelper.TouchPadInitialDLL();
        }

        public bool IsInitization { get; private set; }

        /// <summary>
        /// The touchpad can be controlled when the HID interface opens
        /// </summary>
        public static bool IsInstalled()
        {
            bool IsOpen = GamingCenterHelper.TouchPadInitialDLL();
            if (IsOpen)
                GamingCenterHelper.TouchPadReleaseDLL();
            return IsOpen;
        }

        public TOUCHPAD_STATUS BriveriaTPStatusRead()
        {
            return (TOUCHPAD_STATUS)GamingCenterHelper.TouchPadControl(GamingCenterHelper.TOUCH_PAD_CONTROL.STATUS);
        }

        public bool BriveriaTPStatusWrite(TOUCHPAD_STATUS Status)
        {
            GamingCenterHelper.TOUCH_PAD_CONTROL Command = (GamingCenterHelper.TOUCH_PAD_CONTROL)Status;
            return IsInitization && GamingCenterHelper.TouchPadControl(Command) == Command;
        }

        public void Uninitization()
        {
            if (IsInitization)
                GamingCenterHelper.TouchPadReleaseDLL();
            IsInitization = false;
        }
    }
}
