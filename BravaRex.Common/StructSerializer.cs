namespace BravaRex.Common
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Converts driver structures to and from their raw bytes.
    /// </summary>
    public static class StructSerializer
    {
        public static byte[] RawSerialize<T>(T value) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] data = new byte[size];
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(value, buffer, false);
                Marshal.Copy(buffer, data, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }

            return data;
        }

        public static T RawDeserialize<T>(this byte[] data, int offset) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            Contract.Assert(data != null && offset >= 0 && offset + size <= data.Length, "Data must hold the whole structure");
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(data, offset, buffer, size);
                return (T)Marshal.PtrToStructure(buffer, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
