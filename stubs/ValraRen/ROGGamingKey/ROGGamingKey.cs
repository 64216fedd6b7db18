// Stand-in for the vendor's ROG key program, which runs from logon and which is not in this repository: a hidden window of
// class "ROGGamingKey" (no title), which the gaming centre, the companion and SelriNia post their key commands to. It does
// not block the keys itself. At its start it says that the keyboard has a ROG key (ROGRegSetting.SetROGKeyIsExist).
// - Windows key: wParam 161, lParam the command (WinKeyCommand: 0 disable, 1 enable), under either registered name that the
//   programs use ("BRIVERIA ROG Gaming Center Window Key Status" in the gaming centre, "BRIVERIA ROG Gaming Center Window
//   Control MESSAGE" in the companion). It keeps the state and answers the gaming centre's window ("BRIVERIA ROG Gaming
//   Center") with "...Window Key Status", wParam 162, lParam the state, which the tile and the overlay write and show.
// - ROG key: "...Window Control MESSAGE", wParam 2 (RogkeyOperatorEnum.SetEnableOrDisablELVAVELKey), lParam 1 enable, 0
//   disable (RogkeyControlEnum). It keeps the state in DisableROGKey (ROGRegSetting.SetROGKeyStatus), then tells the gaming
//   centre (sync function ELVAVEL_KEY_STATUS), whose tile, overlay and phone link read it.
using System;
using System.Runtime.InteropServices;
using BriveriaWin32API;
using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;

namespace ROGGamingKey
{
    public static class Program
    {
        private const string GAMING_CENTER_WINDOW_TITLE = "BRIVERIA ROG Gaming Center";
        private const int WIN_KEY_COMMAND = 161;
        private const int WIN_KEY_STATUS = 162;

        private delegate IntPtr WndProcDelegate(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct WNDCLASS
        {
            public uint style;
            public WndProcDelegate lpfnWndProc;
            public int cbClsExtra;
            public int cbWndExtra;
            public IntPtr hInstance;
            public IntPtr hIcon;
            public IntPtr hCursor;
            public IntPtr hbrBackground;
            public string lpszMenuName;
            public string lpszClassName;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MSG
        {
            public IntPtr hwnd;
            public uint message;
            public IntPtr wParam;
            public IntPtr lParam;
            public uint time;
            public int ptX;
            public int ptY;
        }

        [DllImport("kernel32.dll", EntryPoint = "GetModuleHandleW", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        [DllImport("user32.dll", EntryPoint = "RegisterClassW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern ushort RegisterClass(ref WNDCLASS lpWndClass);

        [DllImport("user32.dll", EntryPoint = "CreateWindowExW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateWindowEx(uint dwExStyle, string lpClassName, string lpWindowName, uint dwStyle,
            int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

        [DllImport("user32.dll", EntryPoint = "DefWindowProcW")]
        private static extern IntPtr DefWindowProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "GetMessageW")]
        private static extern int GetMessage(out MSG lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax);

        [DllImport("user32.dll", EntryPoint = "DispatchMessageW")]
        private static extern IntPtr DispatchMessage(ref MSG lpMsg);

        private static readonly WndProcDelegate g_WndProc = WndProc;
        private static uint MSG_WIN_KEY_STATUS;
        private static uint MSG_BRIVERIA_ROG_WINDOW_CONTROL;
        private static uint MSG_SYNC_FUNC_MESSAGE;
        private static int g_WinKeyState = (int)WinKeyCommand.WIN_KEY_ENABLE;

        [STAThread]
        public static int Main()
        {
            if (User32.FindWindow("ROGGamingKey", null) != IntPtr.Zero)
                return 0;

            WNDCLASS windowClass = new WNDCLASS { lpfnWndProc = g_WndProc, hInstance = GetModuleHandle(null), lpszClassName = "ROGGamingKey" };
            if (RegisterClass(ref windowClass) == 0)
                return 1;
            IntPtr hwnd = CreateWindowEx(0, "ROGGamingKey", string.Empty, 0, 0, 0, 0, 0, IntPtr.Zero, IntPtr.Zero, windowClass.hInstance, IntPtr.Zero);
            if (hwnd == IntPtr.Zero)
                return 1;

            MSG_WIN_KEY_STATUS = BriveriaAPIClass.RegistrySpecialWindowMessage(hwnd, DisableWinKeyControl.DisableWinKeyControlMessageString);
            MSG_BRIVERIA_ROG_WINDOW_CONTROL = BriveriaAPIClass.RegistrySpecialWindowMessage(hwnd, "BRIVERIA ROG Gaming Center Window Control MESSAGE");
            MSG_SYNC_FUNC_MESSAGE = User32.RegisterWindowMessage("Sync ROG Gaming Center Message With Other Application");
            ROGRegSetting.SetROGKeyIsExist();

            MSG message;
            while (GetMessage(out message, IntPtr.Zero, 0, 0) > 0)
                DispatchMessage(ref message);
            return 0;
        }

        private static IntPtr WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            if ((msg == MSG_WIN_KEY_STATUS || msg == MSG_BRIVERIA_ROG_WINDOW_CONTROL) && wParam.ToInt32() == WIN_KEY_COMMAND)
            {
                g_WinKeyState = lParam.ToInt32();
                PostToGamingCenter(MSG_WIN_KEY_STATUS, WIN_KEY_STATUS, g_WinKeyState);
                return IntPtr.Zero;
            }
            if (msg == MSG_BRIVERIA_ROG_WINDOW_CONTROL && wParam.ToInt32() == (int)RogkeyOperatorEnum.SetEnableOrDisablELVAVELKey)
            {
                ROGRegSetting.SetROGKeyStatus(lParam.ToInt32() == (int)RogkeyControlEnum.DisablroGKey);
                PostToGamingCenter(MSG_SYNC_FUNC_MESSAGE, (int)ROGSYNCFUNC.ELVAVEL_KEY_STATUS, 0);
                return IntPtr.Zero;
            }
            return DefWindowProc(hWnd, msg, wParam, lParam);
        }

        private static void PostToGamingCenter(uint Message, int wParam, int lParam)
        {
            IntPtr gamingCenter = User32.FindWindow(IntPtr.Zero, GAMING_CENTER_WINDOW_TITLE);
            if (gamingCenter != IntPtr.Zero)
                User32.PostMessage(gamingCenter, Message, wParam, lParam);
        }
    }
}
