using System;

namespace ROGGPUControlLibrary
{
    /// <summary>
    /// Graphics card name, memory type, size and bus width, as the GPU SDK reports them.
    /// </summary>
    public struct ASUSGPUDisplayInformation
    {
        /// <summary>
        /// ASCII name, ended by '\0'
        /// </summary>
        public byte[] GPUFullName;

        /// <summary>
        /// 0 UNKNOWN, 1 SDRAM, 2 DDR1, 3 DDR2, 4 GDDR2, 5 GDDR3, 6 GDDR4, 7 DDR3, 8 GDDR5, 9 LPDDR2
        /// </summary>
        public int RamType;

        /// <summary>
        /// Memory size in KB
        /// </summary>
        public ulong RamSize;

        /// <summary>
        /// Memory bus width in bits
        /// </summary>
        public int BusWidth;
    }
}
