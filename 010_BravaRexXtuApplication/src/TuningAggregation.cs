namespace BravaRex.XtuApplication
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BravaRex.Common;
    using BravaRex.HardwareAccessInterfaces;
    using Unity;

    /// <summary>
    /// This class is used to combine the tuning controls of the leaf nodes of a hardware device subtree.  Results are combined of the
    /// following methods at each non-leaf node:
    /// GetTuningControlList - Result of all child nodes is combined in to single list
    /// Write - Each value is invoked with the provided value, Write returns true if successfull for all child nodes
    /// </summary>
    public class TuningAggregation : ITuningAggregation
    {
        /// <summary>
        /// This is a collection of IHardwareAccessDevice objects. Writes are dispatched to each of them.
        /// </summary>
        private IEnumerable<IHardwareAccessDevice> hardwareAccessDevices;
        /// <summary>
        /// Applied once, at the end of Initialize, to the merged list. Controls it removes cannot
        /// be written.
        /// </summary>
        private IControlFilter controlFilter;

        /// <summary>
        /// The main control aggregate - these verion expose settings that can be made available
        /// for tuning in the main host application UIs.
        /// </summary>
        private IList<TuningControlData> tuningControls = new List<TuningControlData>();

        /// <summary>
        /// Initializes a new instance of the TuningAggregation class with the specified control filtering policy.
        /// </summary>
        /// <param name="controlFilter">Control filter instance to filter aggregate control list by.</param>
        public TuningAggregation(IControlFilter controlFilter)
        {
            Contract.Assert(controlFilter != null, "controlFilter must not be null");
            this.controlFilter = controlFilter;
        }

        /// <summary>
        /// Gets the aggregated, filtered list of tuning controls.
        /// </summary>
        public IEnumerable<TuningControlData> TuningControls
        {
            get { return this.tuningControls; }
        }

        /// <summary>
        /// Initializes the aggregation layer using Unity injection pattern, resolving the necessary IHardwareAccessDevices
        /// </summary>
        [InjectionMethod]
        public void Initialize()
        {
            // The overload below copies the resolved sequence.
            this.Initialize(IoC.TryResolveAll<IHardwareAccessDevice>());
        }

        /// <summary>
        /// Initializes an aggregation of tuning controls using the provided list of all hardware devices.
        /// </summary>
        /// <param name="hardwareDevices">All Hardware Access Devices</param>
        public void Initialize(IEnumerable<IHardwareAccessDevice> hardwareDevices)
        {
            Contract.Assert(hardwareDevices != null, "hardwareDevices must not be null");

            Log.LogImportant("Initializing tuning aggregation");

            // Copied to a list so the device sequence is enumerated once, and Write iterates this
            // same fixed set.
            this.hardwareAccessDevices = hardwareDevices.ToList();

            foreach (IHardwareAccessDevice hardwareDevice in this.hardwareAccessDevices)
            {
                Contract.Assert(hardwareDevice.TuningControls != null, "Tuning controls collection must not be null");

                Log.LogInformation("Aggregating tuning controls from {0} hardware device", hardwareDevice);

                foreach (TuningControlData controlData in hardwareDevice.TuningControls)
                {
                    // Devices are merged in enumeration order. Later devices refine the entry
                    // created by the first device that reported the control ID.
                    this.InitializeHardwareControl(controlData, hardwareDevice.IsRealTimeDevice, hardwareDevice.SuppliesDefaultValue);
                }
            }

            Log.LogInformation("Running controls aggregate through the control filter");

            // Filtering runs only after every device is merged, so the filter sees combined
            // values. Its result replaces the list used by Write and TuningControls.
            this.tuningControls = this.controlFilter.FilterControlList(this.tuningControls);

            Contract.Assert(this.hardwareAccessDevices != null, "Hardware access devices enumeration must not be null");

            Log.LogInformation("Tuning aggregation initialization completed");
        }

        /// <summary>
        /// Performs a write operation to all applicable hardware access devices in the aggregated collection.
        /// </summary>
        /// <param name="controlId">The control ID to write a value to</param>
        /// <param name="value">The value to write to the hardware</param>
        /// <param name="skipRealTime">When true, skips all controls that can take effect on the hardware device instantaneously.</param>
        /// <returns>Returns false if any hardware nodes fail during a write attempt</returns>
        public bool Write(uint controlId, decimal value, bool skipRealTime)
        {
            string controlIdString = ControlIdHelper.ControlIdToString(controlId);
            List<WriteResult> writeResults = new List<WriteResult>();

            Log.LogImportant("Write Aggregation Started: Control ID = {0}, Value = {1}, SkipRealTimeDevices = {2}", controlIdString, value, skipRealTime);

            bool isBroadcastControl = ControlIdHelper.IsBroadcastControl(controlId);

            // Broadcast IDs bypass registration and value checks. Every device gets 0 regardless
            // of value, results are ignored, true is returned and no Active value changes.
            if (isBroadcastControl == true)
            {
                Log.LogImportant("Broadcasting indicator control ID {0} to all hardware devices", ControlIdHelper.ControlIdToString(controlId));

                foreach (IHardwareAccessDevice hardware in this.hardwareAccessDevices)
                {
                    hardware.Write(controlId, new decimal(0x00));
                }

                return true;
            }

            // The lookup uses the filtered list, so an ID removed by the control filter fails here
            // with false.
            TuningControlData controlData = this.tuningControls.FirstOrDefault(v => v.ControlId == controlId);

            if (controlData == null)
            {
                Log.LogError("Write aggregation validation failed: control id {0} is not registered", controlIdString);
                return false;
            }

            if (!controlData.SupportedValues.Contains(value))
            {
                Log.LogError("Write aggregation validation failed: control id {0} does not contain {1} as a valid supported value", controlIdString, value);
                return false;
            }

            // Promiscuous listeners receive every write. Other devices must list the ID, and with
            // skipRealTime only their reboot-required controls qualify. The sequence is lazy and
            // is evaluated by the loop.
            IEnumerable<IHardwareAccessDevice> devices = this.hardwareAccessDevices.Where(
                v => v.PromiscuousListener || v.TuningControls.Contains(t => t.ControlId == controlId && (skipRealTime ? t.RebootRequired : true)));

            foreach (IHardwareAccessDevice device in devices)
            {
                string deviceName = device.ToString();

                if (controlData.SupportsDynamicMode == true)
                {
                    // SingleOrDefault throws if a device lists the ID twice. This is outside the
                    // try below, so the exception reaches the caller. Promiscuous devices without
                    // the control are skipped here.
                    TuningControlData singleRealTimeControl = device.TuningControls.SingleOrDefault(v => v.ControlId == controlId);

                    if (singleRealTimeControl == null)
                    {
                        Log.LogImportant(">> Skipping write operation on hardware device {0} for control {1}. Could not verify dynamic control mode support.", device, ControlIdHelper.ControlIdToString(controlId));
                        continue;
                    }

                    if (singleRealTimeControl.SupportsDynamicMode == false)
                    {
                        Log.LogImportant(">> Skipping write operation on hardware device {0} for control {1}. The hardware device reports this control does not support dynamic control mode.", device, ControlIdHelper.ControlIdToString(controlId));
                        continue;
                    }
                }

                Log.LogImportant(">> Writing to hardware device {0}", deviceName);

                WriteResult result;

                // A throwing device counts as Failed so the remaining devices are still written.
                try
                {
                    result = device.Write(controlId, value);
                }
                catch (Exception e)
                {
                    Log.LogError("Exceptional failure during write to hardware device {0}", deviceName);
                    Log.LogError(e.ToString());
                    result = WriteResult.Failed;
                }

                Log.LogImportant("<< Write from hardware device {0} reported {1}", deviceName, result);

                writeResults.Add(result);
            }

            // Only Failed counts as failure. With no matching device the list is empty, which
            // counts as success. Devices already written keep the value when another fails.
            bool allWritesSucceeded = (writeResults.Contains(WriteResult.Failed) == false);

            if (allWritesSucceeded == true)
            {
                // Updates the aggregate entry itself, so TuningControls reports the new value.
                controlData.Active = value;
            }

            return allWritesSucceeded;
        }

        /// <summary>
        /// Aligns the targetValue to the closest actual supported value
        /// </summary>
        /// <param name="supportedValues">The set of supported values to align to</param>
        /// <param name="targetValue">The raw input value to align to a supported value</param>
        /// <returns>Returns lowest supported value greater than or equal to the targetValue</returns>
        internal static decimal AlignToSupportedValues(IEnumerable<decimal> supportedValues, decimal targetValue)
        {
            // Sorts a copy, so the caller's sequence is untouched. With {1, 3, 5}, target 4 gives
            // 5, target 3 gives 3, and target 6 gives 5, the largest, since nothing is at or above
            // it. An empty set gives 0.
            decimal prevValue = 0;
            List<decimal> supportedValuesList = supportedValues.ToList();
            supportedValuesList.Sort();

            foreach (decimal value in supportedValuesList)
            {
                if (value >= targetValue)
                {
                    return value;
                }

                prevValue = value;
            }

            return prevValue;
        }

        /// <summary>
        /// Merges one device's control into the aggregate. The list holds at most one entry per
        /// control ID, which SingleOrDefault below relies on.
        /// </summary>
        private void InitializeHardwareControl(TuningControlData controlData, bool realTimeDevice, bool suppliesDefaultValue)
        {
            Contract.Assert(controlData != null, "Provided control data must not be null");

            TuningControlData aggregateControlData = this.tuningControls.SingleOrDefault(v => v.ControlId == controlData.ControlId);

            if (aggregateControlData != null)
            {
                // An existing dynamic-mode entry wins over a real-time device's control, which is
                // dropped entirely.
                if (realTimeDevice == true && aggregateControlData.SupportsDynamicMode == true)
                {
                    Log.LogImportant("- A real-time control was found for {0}; this will be ignored because dynamic mode controls only support non-real-time.", ControlIdHelper.ControlIdToString(controlData.ControlId));
                    return;
                }

                // A non-real-time dynamic control replaces the existing entry. A fresh entry is
                // built from it further down.
                if (realTimeDevice == false && controlData.SupportsDynamicMode == true)
                {
                    Log.LogImportant("- A dynamic mode non-real-time control was found for {0}. Only the non-real-time control will be exposed.", ControlIdHelper.ControlIdToString(controlData.ControlId));
                    this.tuningControls.Remove(aggregateControlData);
                    aggregateControlData = null;
                }
            }

            if (aggregateControlData != null)
            {
                Contract.Assert(aggregateControlData.SupportedValues != null, "Aggregate control supported values collection must not be null");

                if (controlData.Settable == true)
                {
                    // Reboot stays required only if every settable contributor requires it.
                    // Non-settable contributions change neither this flag nor the supported
                    // values.
                    aggregateControlData.RebootRequired &= controlData.RebootRequired;

                    if (aggregateControlData.Settable == true)
                    {
                        // Example: {1, 2, 3} with {3, 4} gives {3}. Without RebootRequired, that
                        // single-value intersection is discarded and {1, 2, 3} is kept.
                        List<decimal> intersection = aggregateControlData.SupportedValues.Intersect(controlData.SupportedValues).ToList();

                        // Intersect the supported values only if there is some meaningful OC
                        if (intersection.Count > 1 || aggregateControlData.RebootRequired == true)
                        {
                            aggregateControlData.SupportedValues = intersection;
                        }
                    }
                    else
                    {
                        // A non-settable aggregate adopts the first settable contributor's values
                        // wholesale.
                        aggregateControlData.SupportedValues = controlData.SupportedValues.ToList();
                    }
                }

                // Settable as soon as any contributor is settable.
                aggregateControlData.Settable |= controlData.Settable;

                if (realTimeDevice == true)
                {
                    // Active comes only from real-time devices. With several, the last one merged
                    // wins.
                    aggregateControlData.Active = controlData.Active;
                }

                if (suppliesDefaultValue == true)
                {
                    // With several default-supplying devices, the last one merged wins.
                    aggregateControlData.Default = controlData.Default;
                }
            }
            else
            {
                // ToList gives the aggregate its own list, so later intersections never alter the
                // device's collection.
                aggregateControlData = new TuningControlData()
                {
                    ControlId = controlData.ControlId,
                    RebootRequired = controlData.RebootRequired,
                    Settable = controlData.Settable,
                    Active = controlData.Active,
                    Default = controlData.Default,
                    SupportsDynamicMode = controlData.SupportsDynamicMode,
                    SupportedValues = controlData.SupportedValues.ToList()
                };

                this.tuningControls.Add(aggregateControlData);
            }

            // Alert user if the current value does not exist within the supported values.
            if (aggregateControlData.SupportedValues.Count() > 0)
            {
                // For example, Active 4 with supported values {1, 3, 5} becomes 5.
                if (aggregateControlData.SupportedValues.Contains(aggregateControlData.Active) == false)
                {
                    decimal activeValue = AlignToSupportedValues(aggregateControlData.SupportedValues, aggregateControlData.Active);
                    Log.LogImportant("- Active value of {0} for control {1} is not in the supported values collection. It is being adjusted to {2}, which is the closest appropriate supported value.", aggregateControlData.Active, ControlIdHelper.ControlIdToString(aggregateControlData.ControlId), activeValue);
                    aggregateControlData.Active = activeValue;
                }

                if (aggregateControlData.SupportedValues.Contains(aggregateControlData.Default) == false)
                {
                    decimal defaultValue = AlignToSupportedValues(aggregateControlData.SupportedValues, aggregateControlData.Default);
                    Log.LogImportant("- Default value of {0} for control {1} is not in the supported values collection. It is being adjusted to {2}, which is the closest appropriate supported value.", aggregateControlData.Default, ControlIdHelper.ControlIdToString(aggregateControlData.ControlId), defaultValue);
                    aggregateControlData.Default = defaultValue;
                }
            }
            else
            {
                Log.LogImportant("- Control {0} now has zero supported values, and is being marked Settable = false", ControlIdHelper.ControlIdToString(aggregateControlData.ControlId));
                // An empty list, for example from a reboot-required intersection with no shared
                // values, leaves the control unsettable.
                aggregateControlData.Settable = false;
            }
        }
    }
}
