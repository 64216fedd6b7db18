// Stand-in for the vendor's ACPI simulation call (the ATK function requests sent through the ATK service window, e.g.
// 153 = fan overboost with 128 + mode), which cannot be had here. The last parameter of each function is kept in memory.
using System;
using System.Collections.Generic;

namespace ValraRenLibrary
{
    public static class ACPISimulationAPIHelper
    {
        public static IntPtr WindowsHandle = IntPtr.Zero;
        private static readonly Dictionary<int, int> g_Parameters = new Dictionary<int, int>();

        public static bool SendParameter(int Function, int Parameter)
        {
            lock (g_Parameters)
            {
                g_Parameters[Function] = Parameter;
            }
            return true;
        }
    }
}
