using BravaRex.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;

namespace BravaRex.HardwareServices
{
    /// <summary>
    /// Helper class for serializing types that are returned by the hardware access layer's ACPI driver wrapper.
    /// </summary>
    /// <remarks>
    /// There is simply more invalid byte arrays than valid ones, so deserialization methods assert on invalid input 
    /// as a convenience only. This in effect makes the input a precondition to valid behavior and that the client 
    /// is required to construct only valid byte representations. Otherwise a test suite would have to be extensively 
    /// defined, which simply isn't easily possible.
    /// </remarks>
    public static class AcpiHardwareSerialization
    {
        /// <summary>
        /// Deserializes the input byte array into a sequence of AcpiControlInfo objects
        /// </summary>
        /// <param name="data">Valid byte array of type AcpiControlInfo</param>
        /// <returns>The deserialized sequence of AcpiControlInfo objects</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Assertion covers this.")]
        public static IEnumerable<AcpiControlInfo> FromGetAvailableControls(byte[] data)
        {
            Contract.Assert(data != null, "Provided data array must not be null");

            // The list is filled eagerly, so the returned sequence is complete when the method
            // returns and never reads data again.
            var objects = new List<AcpiControlInfo>();

            // data size is 4 bytes more than marshaled struct size (accounting for error code)
            //
            var dataLength = data.Length;
            var structSize = Marshal.SizeOf(typeof(AcpiControlInfo));
            // Integer division drops trailing bytes that do not form a whole struct. For example,
            // a 12-byte struct in a 40-byte buffer gives (40 - 4) / 12 = 3 objects, at offsets 4,
            // 16 and 28. A buffer of 4 bytes or fewer gives a count of zero or less, so the loop
            // does not run and the result is empty.
            var numOfObjects = (dataLength - 4) / structSize;

            // NOTE: here and elsewhere, extract the appropriate type starting at offset 4, block size of sizeof(Type), 
            //       skipping the error/index offset at the 0th byte
            //
            for (int i = 0; i < numOfObjects; i++)
            {
                var offset = i * structSize + 4;
                // The count was derived from the length, so every block read here ends inside the
                // array. The assertion checks only the start offset.
                Contract.Assert(offset < dataLength, "Current offset must be within the data's boundaries");

                var obj = data.RawDeserialize<AcpiControlInfo>(offset);
                objects.Add(obj);
            }
            return objects;
        }

        /// <summary>
        /// Serializes a vaild AcpiControlInfo enumeration into a byte array representation
        /// </summary>
        /// <param name="controls">Valid sequence of AcpiControlInfo objects</param>
        /// <returns>The serialized byte array</returns>
        public static byte[] ToGetAvailableControls(IEnumerable<AcpiControlInfo> controls)
        {
            Contract.Assert(controls != null, "Provided control enumeration must not be null");

            // The input is enumerated once, so the count used for sizing and the items copied come
            // from the same pass.
            var objectList = controls.ToList();
            var structSize = Marshal.SizeOf(typeof(AcpiControlInfo));
            // The first 4 bytes stay zero, so the serialized error code is always 0. This is the
            // layout FromGetAvailableControls reads, so the two round-trip.
            var data = new byte[objectList.Count * structSize + 4];

            for (int i = 0; i < objectList.Count; i++)
            {
                var bytes = StructSerializer.RawSerialize(objectList[i]);
                // Each struct goes at i * structSize + 4, the same offset the deserializer reads
                // from.
                Array.Copy(bytes, 0, data, i * structSize + 4, structSize);
            }
            return data;
        }

        /// <summary>
        /// Deserializes the input byte array into a sequence of AcpiDiscreteValue objects
        /// </summary>
        /// <param name="data">Valid byte array of type AcpiDiscreteValue</param>
        /// <returns>The deserialized sequence of AcpiDiscreteValue objects</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Assertion covers this.")]
        public static IEnumerable<AcpiDiscreteValue> FromGetSupportedDiscreteValues(byte[] data)
        {
            Contract.Assert(data != null, "Provided data array must not be null");

            var objects = new List<AcpiDiscreteValue>();

            // data size is 4 bytes more than marshaled struct size (accounting for error code)
            //
            var dataLength = data.Length;
            var structSize = Marshal.SizeOf(typeof(AcpiDiscreteValue));
            // The layout matches the available-controls buffer: a 4-byte error code followed by
            // whole structs. Trailing partial bytes are ignored, and a short buffer yields an
            // empty result.
            var numOfObjects = (dataLength - 4) / structSize;

            for (int i = 0; i < numOfObjects; i++)
            {
                var offset = i * structSize + 4;
                Contract.Assert(offset < dataLength, "Current offset must be within the data's boundaries");

                var obj = data.RawDeserialize<AcpiDiscreteValue>(offset);
                objects.Add(obj);
            }
            return objects;
        }

        /// <summary>
        /// Serializes a vaild AcpiDiscreteValue enumeration into a byte array representation
        /// </summary>
        /// <param name="values">Valid sequence of AcpiDiscreteValue objects</param>
        /// <returns>The serialized byte array</returns>
        public static byte[] ToGetSupportedDiscreteValues(IEnumerable<AcpiDiscreteValue> values)
        {
            Contract.Assert(values != null, "Provided control id enumeration must not be null");

            var objectList = values.ToList();
            var structSize = Marshal.SizeOf(typeof (AcpiDiscreteValue));
            var dataSize = objectList.Count*structSize + 4; // count error code space
            // The leading 4 bytes are left zero, which reads back as error code 0.
            var data = new byte[dataSize];

            for (int i = 0; i < objectList.Count; i++)
            {
                var bytes = StructSerializer.RawSerialize(objectList[i]);
                Array.Copy(bytes, 0, data, i * structSize + 4, structSize); // copy starting after error code space
            }
            return data;
        }

        /// <summary>
        /// Deserializes the input byte array into a sequence of XmpDisplayValue objects
        /// </summary>
        /// <param name="data">Valid byte array of type XmpDisplayValue</param>
        /// <returns>The deserialized sequence of XmpDisplayValue objects</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Assertion covers this.")]
        public static IEnumerable<XmpDisplayValue> FromGetXmpData(byte[] data)
        {
            Contract.Assert(data != null, "Provided data array must not be null");

            var objects = new List<XmpDisplayValue>();

            // data size is 4 bytes more than marshaled struct size (accounting for error code)
            //
            var dataLength = data.Length;
            var structSize = Marshal.SizeOf(typeof(XmpDisplayValue));
            // This uses the same 4-byte error code prefix and whole-struct count as the other list
            // deserializers.
            var numOfObjects = (dataLength - 4) / structSize;

            for (int i = 0; i < numOfObjects; i++)
            {
                var offset = i * structSize + 4;
                Contract.Assert(offset < dataLength, "Current offset must be within the data's boundaries");

                var obj = data.RawDeserialize<XmpDisplayValue>(offset);
                objects.Add(obj);
            }
            return objects;
        }

        /// <summary>
        /// Serializes a vaild XmpDisplayValue enumeration into a byte array representation
        /// </summary>
        /// <param name="values">Valid sequence of XmpDisplayValue objects</param>
        /// <returns>The serialized byte array</returns>
        public static byte[] ToGetXmpData(IEnumerable<XmpDisplayValue> values)
        {
            Contract.Assert(values != null, "Provided control id enumeration must not be null");

            var objectList = values.ToList();
            var structSize = Marshal.SizeOf(typeof(XmpDisplayValue));
            var dataSize = objectList.Count*structSize + 4; // count error code space
            var data = new byte[dataSize];

            for (int i = 0; i < objectList.Count; i++)
            {
                var bytes = StructSerializer.RawSerialize(objectList[i]);
                Array.Copy(bytes, 0, data, i * structSize + 4, structSize); // copy starting after error code space
            }
            return data;
        }

        /// <summary>
        /// Deserializes the input byte array into an AcpiBiosRead object
        /// </summary>
        /// <param name="data">Valid byte array of type AcpiBiosRead</param>
        /// <returns>The deserialized AcpiBiosRead object</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Assertion covers this.")]
        public static AcpiBiosRead FromReadBiosSetting(byte[] data)
        {
            Contract.Assert(data != null, "Provided data array must not be null");

            var dataLength = data.Length;
            var structSize = Marshal.SizeOf(typeof(AcpiBiosRead));

            // Unlike the list formats, this buffer has no error code prefix. It must be exactly
            // one struct long and is read from offset 0.
            Contract.Assert(structSize == dataLength, 
                "Size of buffer should equal size of acpi read setting structure");

            var retSetting = data.RawDeserialize<AcpiBiosRead>(0);

            return retSetting;
        }

        /// <summary>
        /// Serializes the AcpiBiosRead structure
        /// </summary>
        /// <param name="setting">The valid instance of AcpiBiosRead to be serialized</param>
        /// <returns>An array representing a serialized AcpiBiosRead</returns>
        public static byte[] ToReadBiosSetting(AcpiBiosRead setting)
        {
            var structSize = Marshal.SizeOf(typeof(AcpiBiosRead));

            // Data size should be the same size as the serialized structure.
            var dataSize = structSize;
            // No prefix is reserved, so the output is exactly one struct long, as
            // FromReadBiosSetting requires.
            var data = new byte[dataSize];

            var serializedSetting = StructSerializer.RawSerialize(setting);
            Array.Copy(serializedSetting, data, structSize);

            return data;
        }

        /// <summary>
        /// Deserializes the input byte array into a sequence of AcpiMonitorInfo objects
        /// </summary>
        /// <param name="data">Valid byte array of type AcpiMonitorInfo</param>
        /// <returns>The deserialized sequence of AcpiMonitorInfo objects</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Assertion covers this.")]
        public static IEnumerable<AcpiMonitorInfo> FromGetMonitorData(byte[] data)
        {
            Contract.Assert(data != null, "Provided data array must not be null");

            var objects = new List<AcpiMonitorInfo>();

            var dataLength = data.Length;
            var structSize = Marshal.SizeOf(typeof (AcpiMonitorInfo));

            // Buffer Format
            // Bytes [0-3] = Size
            // Bytes [4-7] = Number of Monitors
            // Size of Monitor Entries

            var monitorCount = BitConverter.ToInt32(data, 4);

            // This format has an 8-byte header. The entry count comes from bytes 4-7, not from the
            // buffer length, and the size field in bytes 0-3 is not read. BitConverter reads in
            // host byte order.
            for (int i = 0; i < monitorCount; i++)
            {
                var offset = i*structSize + 8;
                // The count comes from the header, not the length, so the buffer must hold
                // monitorCount whole entries after the 8-byte header. Only the start offset is
                // checked here.
                Contract.Assert(offset < dataLength, "Current offset must be within the data's boundaries");

                var obj = data.RawDeserialize<AcpiMonitorInfo>(offset);
                objects.Add(obj);
            }
            return objects;
        }

        /// <summary>
        /// Serializes a vaild AcpiMonitorInfo enumeration into a byte array representation
        /// </summary>
        /// <param name="monitors">Valid sequence of AcpiMonitorInfo objects</param>
        /// <returns>The serialized byte array</returns>
        public static byte[] ToGetMonitorData(IEnumerable<AcpiMonitorInfo> monitors)
        {
            Contract.Assert(monitors != null, "Provided control enumeration must not be null");

            var objectList = monitors.ToList();
            var structureSize = Marshal.SizeOf(typeof (AcpiMonitorInfo));

            // Buffer Format
            // Bytes [0-3] = Size
            // Bytes [4-7] = Number of Displays
            // Size of Display Entries

            var data = new byte[objectList.Count*structureSize + 8];

            // The size field holds the total buffer length, header included. For example, two
            // monitors with a 20-byte struct give 2 * 20 + 8 = 48, so bytes 0-3 hold 48 and bytes
            // 4-7 hold 2.
            BitConverter.GetBytes(data.Length).CopyTo(data, 0);
            BitConverter.GetBytes(objectList.Count).CopyTo(data, 4);

            for (int i = 0; i < objectList.Count; i++)
            {
                var bytes = StructSerializer.RawSerialize(objectList[i]);
                // Entries start after the 8-byte header, at the offsets FromGetMonitorData reads.
                Array.Copy(bytes, 0, data, i*structureSize + 8, structureSize);
            }
            return data;
        }
    }
}
