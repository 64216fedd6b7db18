namespace BravaRex.HardwareServices
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Common;

    /// <summary>
    /// Implements logic for serializing SMI documents of (name, value) pairs.
    /// </summary>
    public static class SmiHardwareSerialization
    {
        /// <summary>
        /// Constant used for checking the found of the SMI document
        /// </summary>
        private const uint Bd2Signature = 0x32444224;

        /// <summary>
        /// Gets a new SmiSettingsHeader instance for a settings document
        /// </summary>
        /// <returns>SmiSettingsHeader instance</returns>
        public static SmiSettingsHeader GetBiosSettingHeader()
        {
            // Only this factory sets the signature and revision. ToReadValues fills in just
            // BiosSettingCount and Length.
            return new SmiSettingsHeader 
            { 
                Signature = Bd2Signature,
                MajorRevision = 2, 
                MinorRevision = 0
            };
        }
        
        /// <summary>
        /// Takes the document buffer and deserializes all of the
        /// individual (name, value) pairs.
        /// </summary>
        /// <param name="readValuesData">Written as a binary data stream</param>
        /// <returns>A list of the setting entries that were in the buffer</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Covered by assertion")]
        public static IEnumerable<SmiSettingEntry> FromReadValues(byte[] readValuesData)
        {
            Contract.Assert(readValuesData != null, "readValueData must not be null");
            // An empty list is returned, without an exception, when the buffer is shorter than a
            // header or too short for the entry count it claims. The signature is not checked
            // here.
            List<SmiSettingEntry> smiEntries = new List<SmiSettingEntry>();

            // Check to see if we have enough data for a header
            int readValueLength = readValuesData.Length;
            int biosStructSize = Marshal.SizeOf(typeof(SmiSettingsHeader));
            if (readValueLength >= biosStructSize)
            {
                // Deserialize the header
                SmiSettingsHeader smiHeader = StructSerializer.RawDeserialize<SmiSettingsHeader>(readValuesData, 0);

                // Check that we have enough data for the provided n entries and data
                int entryDataSize = Marshal.SizeOf(typeof(SmiSettingEntry));
                // BiosSettingCount times an int is computed in long, so a huge count cannot wrap
                // to a small size and pass the check. For example, with a 16-byte header and
                // 8-byte entries, a count of 3 needs 40 bytes.
                long totalSize = (smiHeader.BiosSettingCount * entryDataSize) + biosStructSize;
                // Bytes past the last entry are ignored, and the header's Length field is not
                // compared with the buffer length.
                if (totalSize <= readValueLength)
                {
                    // Loop through the number of entries that we believe
                    // and deserialize the entries into a list.
                    for (int i = 0; i < smiHeader.BiosSettingCount; i++)
                    {
                        // Entries are packed back to back directly after the header, with no
                        // padding between them.
                        int offset = biosStructSize + (i * entryDataSize);
                        SmiSettingEntry smiSettingData =
                            StructSerializer.RawDeserialize<SmiSettingEntry>(readValuesData, offset);

                        smiEntries.Add(smiSettingData);
                    }
                }
                else
                {
                    Log.LogError("Data length must be large enough to contain all setting entries");
                }
            }

            // Return the deserialized data.
            return smiEntries;
        }

        /// <summary>
        /// Serializes the BIOS setting data into an array of bytes
        /// </summary>
        /// <param name="biosEntries">Optional biosEntries to save</param>
        /// <returns>serialized data</returns>
        public static byte[] ToReadValues(IEnumerable<SmiSettingEntry> biosEntries)
        {
            // A default-constructed header is passed, so the output carries only the count and
            // length set below. It does not carry the signature or revisions from
            // GetBiosSettingHeader.
            return ToReadValues(new SmiSettingsHeader(), biosEntries);
        }

        /// <summary>
        /// Serializes the BIOS setting data into a binary capsule file
        /// </summary>
        /// <param name="smiHeader">The pre-populated smi document header</param>
        /// <param name="biosEntries">Optional biosEntries to save</param>
        /// <returns>serialized data</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Covered by Assertion")]
        public static byte[] ToReadValues(SmiSettingsHeader smiHeader, IEnumerable<SmiSettingEntry> biosEntries)
        {
            Contract.Assert(biosEntries != null, "biosEntries must not be null");

            // The sequence is materialised once, so the count, the buffer size and the entries
            // written always agree, even for a lazy sequence.
            List<SmiSettingEntry> settingsEntries = biosEntries.ToList();
            int entryCount = settingsEntries.Count;

            int biosHeaderSize = Marshal.SizeOf(typeof(SmiSettingsHeader));
            int biosEntrySize = Marshal.SizeOf(typeof(SmiSettingEntry));

            // The size is one header plus one fixed-size slot per entry. With zero entries the
            // buffer holds just the header.
            byte[] writeValues = new byte[biosHeaderSize + (biosEntrySize * entryCount)];

            // Writes the entire message into the buffer
            smiHeader.BiosSettingCount = (uint)entryCount;
            // Length covers the header plus all entries, which is exactly the size of the returned
            // array.
            smiHeader.Length = (uint)writeValues.Length;
            
            byte[] headerData = StructSerializer.RawSerialize(smiHeader);
            Array.Copy(headerData, 0, writeValues, 0, biosHeaderSize);

            for (int entryIndex = 0; entryIndex < entryCount; entryIndex++)
            {
                byte[] entryData = StructSerializer.RawSerialize(settingsEntries[entryIndex]);
                // Each entry is copied at the same offset FromReadValues reads it from: the header
                // size plus the index times the entry size.
                Array.Copy(entryData, 0, writeValues, biosHeaderSize + (entryIndex * biosEntrySize), biosEntrySize);
            }

            return writeValues;
        }
    }
}
