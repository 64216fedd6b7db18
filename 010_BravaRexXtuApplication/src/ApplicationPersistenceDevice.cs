namespace BravaRex.XtuApplication
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using Common;
    using HardwareAccessInterfaces;

    /// <summary>
    /// ApplicationPersistenceDevice allows XTU to store performance settings between system restarts in platform specific way
    /// </summary>
    public class ApplicationPersistenceDevice : IHardwareAccessDevice, IAppPersistenceDevice
    {
        private List<TuningSetting> bootValueCache = new List<TuningSetting>();
        private List<TuningSetting> controlValueCache = new List<TuningSetting>();
        /// <summary>
        /// Starts locked, so no Write reaches the cache until UnlockWriteChanges has been called.
        /// </summary>
        private bool writeChangesLocked = true;

        /// <summary>
        /// PersistencePath Parameter
        /// </summary>
        private static string PersistencePath
        {
            get
            {
                return Path.Combine(FileSystemCommon.XtuDataDirectory, "PerformanceSettings.bin");
            }
        }

        /// <summary>
        /// Gets a value of false indicating that this device does not contain platform default values
        /// </summary>
        public bool SuppliesDefaultValue
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating if this HardwareAccessDevice is Real Time
        /// </summary>
        public bool IsRealTimeDevice
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating if this device will promiscuously respond of controls if it is first in the chain
        /// </summary>
        public bool PromiscuousListener
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the tuning data from the device
        /// </summary>
        public IEnumerable<TuningControlData> TuningControls
        {
            get
            {
                // Contributes no controls of its own, and a new empty list is returned on each
                // call.
                return new List<TuningControlData>();
            }
        }

        /// <summary>
        /// Gets the list of persisted nontuned modifications.
        /// </summary>
        public IEnumerable<TuningProposal> PlatformChanges
        {
            get
            {
                // Projects to new TuningProposal objects and materializes them, so callers get a
                // snapshot that later writes do not change.
                return this.controlValueCache.Select((TuningSetting v) => new TuningProposal() { ControlId = v.ControlId, ProposedValue = v.Value }).ToList();
            }
        }

        /// <summary>
        /// Gets a TuningProposal enumerable containing the AtBoot values of the tuned controls
        /// </summary>
        public IEnumerable<TuningProposal> BootValues
        {
            get
            {
                return this.bootValueCache.Select((TuningSetting v) => new TuningProposal() { ControlId = v.ControlId, ProposedValue = v.Value }).ToList();
            }
        }

        /// <summary>
        /// Load settings from Binary files.
        /// </summary>
        /// <param name="hardwareKey">The Hardware unique ID.</param>
        public void LoadSettings(string hardwareKey)
        {
            Log.LogInformation("Loading Application Persistence settings from file {0} with hardware key of \"{1}\"", PersistencePath, hardwareKey);
            // LoadPlatformSettings assigns both lists on every path, so a failed load or a key
            // mismatch leaves both caches empty rather than null. Previous contents are replaced
            // either way.
            this.controlValueCache = LoadPlatformSettings(PersistencePath, hardwareKey, out this.bootValueCache);
        }

        /// <summary>
        /// Commits the pending changes to storage.
        /// </summary>
        /// <param name="hardwareKey">The Hardware Unique ID.</param>
        /// <param name="tuningState">The TuningControl values to save.</param>
        public void CommitChanges(string hardwareKey, IEnumerable<ProposableTuningControl> tuningState)
        {
            Contract.Assert(tuningState != null, "tuningState must not be null");

            Log.LogInformation("Comitting Changes to file {0} with hardware key of \"{1}\"", PersistencePath, hardwareKey);

            // Commit the local cache to the registry store
            var persistedValues =
                tuningState.Where(t => this.controlValueCache.Contains(s => s.ControlId == t.ControlId))
                .Select(v => new TuningSetting() { ControlId = v.ControlId, Value = v.AtBoot })
                .ToList();

            SavePlatformSettings(PersistencePath, this.controlValueCache, hardwareKey, persistedValues);
        }

        /// <summary>
        /// Locks the persistence device so changes are not stored until UnlockWriteChanges is called
        /// </summary>
        public void LockWriteChanges()
        {
            Log.LogInformation("Application persistence device locking write changes");
            this.writeChangesLocked = true;
        }

        /// <summary>
        /// Unlocks the persistence device so changes will be stored again until LockWriteChanges is called
        /// </summary>
        public void UnlockWriteChanges()
        {
            Log.LogInformation("Application persistence device unlocking write changes");
            this.writeChangesLocked = false;
        }

        /// <summary>
        /// Removes all stored AtBoot setting changes.
        /// </summary>
        public void ClearChanges()
        {
            Log.LogInformation("Application persistence device clearing platform changes database");
            // Clears memory only. The file keeps the old entries until CommitChanges rewrites it,
            // and RemoveChange behaves the same way.
            this.controlValueCache.Clear();
        }

        /// <summary>
        /// Removes a setting change made to a given control from the database.
        /// </summary>
        /// <param name="controlId">The control's ID whose setting should be removed.</param>
        public void RemoveChange(uint controlId)
        {
            Log.LogInformation("Application persistence device: change removal request for Control ID {0}", ControlIdHelper.ControlIdToString(controlId));
            this.controlValueCache.RemoveAll((TuningSetting v) => { return v.ControlId == controlId; });
        }

        /// <summary>
        /// Store the values in Application Settings.
        /// </summary>
        /// <param name="controlId">Control Id of the tuning control value</param>
        /// <param name="value">Decimal value to write in to the tuning control</param>
        /// <returns>HardwareAccess Write Result</returns>
        public WriteResult Write(uint controlId, decimal value)
        {
            // Broadcast control IDs are never cached, whether the device is locked or not.
            if (ControlIdHelper.IsBroadcastControl(controlId))
            {
                return WriteResult.Success;
            }

            // setting values is an AtBoot operation for the persistence device
            Log.LogInformation("Application Persistence Write Control (Locked = {2}) {0} -> {1}", ControlIdHelper.ControlIdToString(controlId), value, this.writeChangesLocked);
            // While locked, the value is dropped and Success is reported. Only unlocked writes are
            // cached, and they report Pending until CommitChanges saves them.
            if (!this.writeChangesLocked)
            {
                // There is at most one cached entry per control ID. Repeated writes update it in
                // place, so only the last value is kept.
                var setting = this.controlValueCache.FirstOrDefault(v => v.ControlId == controlId);
                // Create a new setting
                if (setting == null)
                {
                    setting = new TuningSetting() { ControlId = controlId, Value = value };
                    this.controlValueCache.Add(setting);
                }
                else
                {
                    setting.Value = value;
                }

                return WriteResult.Pending;
            }

            return WriteResult.Success;
        }

        /// <summary>
        /// Save the Common Settings and To Bin and Log Files 
        /// </summary>
        /// <param name="settingsDatabase">Setting Binary File Path</param>
        /// <param name="platformSettings">List of Tuning setting values</param>
        /// <param name="hardwareKey">HardwareKey Instance</param>
        /// <param name="bootValues">List of Boot values</param>
        private static void SavePlatformSettings(string settingsDatabase, List<TuningSetting> platformSettings, string hardwareKey, List<TuningSetting> bootValues)
        {
            try
            {
                // A failed binary save is only logged, and the debug log below is still written.
                try
                {
                    HardwareKey hwKey = new HardwareKey() { Key = hardwareKey };
                    CommonSetting commonSettings = new CommonSetting() { PlatformInfo = platformSettings, Boot = bootValues, HardwareKey = hwKey };
                    BinaryFormatter binFormatter;
                    // FileMode.Create truncates an existing file, so each save replaces the whole
                    // previous content.
                    using (Stream dbStream = File.Open(settingsDatabase, FileMode.Create))
                    {
                        binFormatter = new BinaryFormatter();
                        binFormatter.Serialize(dbStream, commonSettings);
                    }
                }
                catch (Exception err)
                {
                    Log.LogError("Issue with creating bin file");
                    Log.LogError(err.ToString());
                }

                // Create or opens the log file in the application data logs folder
                // This is used for debugging later and to check log informations
                FileStream logStream = null;
                try
                {
                    // Ticks in the name give every save its own file, so older logs are never
                    // overwritten and the directory grows by one file per commit.
                    string logFile = Path.Combine(FileSystemCommon.XtuLogDataDirectory, string.Format("platformsettings-{0}.log", DateTime.Now.Ticks));
                    logStream = new FileStream(logFile, FileMode.Create);
                    using (StreamWriter logFileStream = new StreamWriter(logStream))
                    {
                        // The StreamWriter now owns the stream and disposes it, so clearing the
                        // reference stops finally from disposing it a second time. If the
                        // StreamWriter constructor throws, the reference is still set and finally
                        // closes the stream.
                        logStream = null;
                        foreach (var v in platformSettings)
                        {
                            // Only platform changes are logged here, not boot values.
                            logFileStream.WriteLine(string.Format("{0},{1}", v.ControlId, v.Value));
                        }
                    }
                }
                catch (Exception err)
                {
                    Log.LogError(err + "Failed to write platform settings log file");
                }
                finally
                {
                    if (logStream != null)
                    {
                        logStream.Dispose();
                    }
                }
            }
            catch (Exception err)
            {
                Log.LogError(err + "Failed to save platform setting values");
            }
        }

        /// <summary>
        /// Load the binary common settings file if the hardware key matches the system key, 
        /// so that user doesnot have to reset the tuning settings after application restart 
        /// </summary>
        /// <param name="settingsDatabase">Setting Binary File Path</param>
        /// <param name="hardwareKey">Current uniqueID of the system</param>
        /// <param name="bootValues">List of boot values</param>
        /// <returns>List of Tuning Settings</returns>
        private static List<TuningSetting> LoadPlatformSettings(string settingsDatabase, string hardwareKey, out List<TuningSetting> bootValues)
        {
            try
            {
                // Binary Formatter 
                using (Stream dbStream = File.Open(settingsDatabase, FileMode.Open))
                {
                    BinaryFormatter binFormatter = new BinaryFormatter();
                    // Any type outside SettingsBinder.AllowedTypes makes Deserialize throw
                    // SerializationException, which the catch below turns into two empty lists.
                    binFormatter.Binder = new SettingsBinder();
                    CommonSetting parsedSettings = (CommonSetting)binFormatter.Deserialize(dbStream);

                    // A file written under a different hardware key is ignored and both lists come
                    // back empty. The file itself stays on disk until the next save overwrites it.
                    if (parsedSettings.HardwareKey.Key != hardwareKey)
                    {
                        Log.LogInformation("Unrecognized hardware key in platform setting values: \"{0}\". Current Key is \"{1}\"", parsedSettings.HardwareKey.Key, hardwareKey);
                    }
                    else
                    {
                        bootValues = parsedSettings.Boot;
                        return parsedSettings.PlatformInfo;
                    }
                }
            }
            catch (Exception err)
            {
                Log.LogError(err + "Failed to load persisted platform setting values");
            }

            bootValues = new List<TuningSetting>();
            return new List<TuningSetting>();
        }

        /// <summary>
        /// Restricts deserialization of the settings file to the settings types.
        /// </summary>
        private sealed class SettingsBinder : SerializationBinder
        {
            /// <summary>
            /// Matching is by exact type. List&lt;TuningSetting&gt; and TuningSetting[] are both
            /// listed because serializing a List also writes its backing array.
            /// </summary>
            private static readonly Type[] AllowedTypes =
            {
                typeof(CommonSetting),
                typeof(TuningSetting),
                typeof(HardwareKey),
                typeof(List<TuningSetting>),
                typeof(TuningSetting[])
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType returns null when the assembly-qualified name cannot be resolved,
                // and that case is rejected the same way as an unlisted type.
                var type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
                if (type == null || !AllowedTypes.Contains(type))
                {
                    throw new SerializationException("Unexpected type in platform settings file: " + typeName);
                }

                return type;
            }
        }

        /// <summary>
        /// Internal hardware key serialized class.
        /// </summary>
        [Serializable]
        private class HardwareKey
        {
            public string Key { get; set; }
        }

        /// <summary>
        /// Setting serialized class.
        /// </summary>
        [Serializable]
        private class TuningSetting
        {
            /// <summary>
            /// Gets or sets control ID 
            /// </summary>
            public uint ControlId { get; set; }

            /// <summary>
            /// Gets or sets Setting value
            /// </summary>
            public decimal Value { get; set; }

            /// <summary>
            /// Gets or sets setting value in string
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used by reflection in the SqlCompactAdapter")]
            public string StringValue 
            { 
                get 
                { 
                    return this.Value.ToString(); 
                }
                
                set 
                { 
                    // decimal.Parse uses the current culture and throws FormatException on
                    // unparsable text. ToString above also uses the current culture, so a value
                    // round-trips only under the same culture.
                    this.Value = decimal.Parse(value); 
                } 
            }
        }

        /// <summary>
        /// Common setting which contains the update TuningSetting class, boot values and hardware key for a system
        /// </summary>
        [Serializable]
        private class CommonSetting
        {
            /// <summary>
            /// Gets or sets TuningSetting
            /// </summary>
            public List<TuningSetting> PlatformInfo { get; set; }

            /// <summary>
            /// Gets or sets tuning control boot value
            /// </summary>
            public List<TuningSetting> Boot { get; set; }

            /// <summary>
            /// Gets or sets Hardware key instance
            /// </summary>
            public HardwareKey HardwareKey { get; set; }
        }
    }
}
