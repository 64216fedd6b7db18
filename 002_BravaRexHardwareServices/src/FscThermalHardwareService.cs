/*
 * Exposes FSC fan controllers and temperature, voltage and fan-speed sensors through
 * IThermalHardwareService by calling into the NativeMethods wrapper. Initialize enumerates sensors
 * and controllers once into two in-memory lists and sets the supported flag. Every later call
 * first checks that flag, then looks entries up by their generated IDs and translates them back to
 * the native type, index or controller index. Sensor reads go straight to the native layer, while
 * duty-cycle writes are wrapped in a begin/set/end configuration sequence that is either applied
 * or discarded. StartMonitoring and StopMonitoring bracket native sampling and only log failures.
 */
namespace BravaRex.HardwareServices
{
    using BravaRex.Common;
    using BravaRex.HardwareServices.ThermalInterfacing;
    using Unity;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// XTP 1.0 hardware service implementation for the FSC /Patch/DLLs/util set of interacfaces (see NativeMethods.cs)
    /// </summary>
    public class FscThermalHardwareService : IThermalHardwareService
    {
        /// <summary>
        /// Filled only by InitializeMonitoring, with one entry per distinct monitor ID.
        /// ReadSensorData uses it to turn a monitor ID back into the native sensor type and index.
        /// </summary>
        private readonly List<SensorHardwareData> sensorData = new List<SensorHardwareData>();
        /// <summary>
        /// Filled only by InitializeFanControllers. WriteControllerDutyCycle uses it to turn a
        /// controller ID back into the native controller index.
        /// </summary>
        private readonly List<ControllerHardwareData> controllerData = new List<ControllerHardwareData>();
        NativeMethods nativeMethods = new NativeMethods();
         
        /// <summary>
        /// True if the FSC API was successfully enumerated; otherwise false. Gets set by Init()
        /// </summary>
        bool supported = false;

        /// <summary>
        /// Select wraps the list in a lazy projection, so callers see the current entries but
        /// cannot cast the result back to the List and modify it.
        /// </summary>
        public IEnumerable<ISensorHardwareData> SensorData
        {
            get { return sensorData.Select(v => v); }
        }

        /// <summary>
        /// Same lazy read-only projection as SensorData, over the controller list.
        /// </summary>
        public IEnumerable<IControllerHardwareData> FanControllerData
        {
            get { return controllerData.Select(v => v); }
        }


        /// <summary>
        /// Initializes the FSC hardware service.
        /// </summary>
        /// <remarks>The underlying NativeMethods class contains resolutions for the FSC util.dll DllImports in
        /// the FSC SDK 1.20.0 release.</remarks>
        [InjectionMethod]
        public void Initialize()
        {
            Log.LogImportant("Initializing FscThermalHardwareService");

            // Either enumeration throwing leaves the service unsupported. Native calls that merely
            // return false are logged and skipped inside the enumerators, so the service can still
            // be supported with few or no sensors or controllers.
            try
            {
                InitializeMonitoring();
                InitializeFanControllers();
                // Set only after both enumerations complete, because every public method checks
                // this flag before touching the lists or the native layer.
                supported = true;
            }
            catch (Exception ex)
            {
                Log.LogError("{0}Caught exception during FCS Thermal Hardware service initialization - disabling support", ex);

                // Empties the sensor list so SensorData reports nothing once support is disabled.
                sensorData.Clear();
                supported = false;
            }


            Log.LogImportant("FscThermalHardwareService Initialized");
        }


        /// <summary>
        /// Reports every failure as false rather than throwing: an unsupported service, an unknown
        /// ID, a failed native step or an exception.
        /// </summary>
        public bool WriteControllerDutyCycle(uint controllerId, bool automatic, decimal dutyCycle)
        {
            if (!supported)
            {
                return false;
            }

            // The caller passes the generated FanControllerId, not the native index. The matching
            // entry supplies ControllerIndex for the native calls.
            var controller = controllerData.FirstOrDefault(v => v.FanControllerId == controllerId);

            if (controller == null)
            {
                Log.LogError("Could not locate a fan controller of ID {0}", ControlIdHelper.ControlIdToString(controllerId));
                return false;
            }

            try
            {
                Log.LogInformation("FSC Thermal Hardware Service -> Write Fan Controller Duty Cycle - Controller Id: {0}, Auto: {1}, Duty Cycle: {2}",
                    ControlIdHelper.ControlIdToString(controllerId), automatic, dutyCycle);

                // Native duty writes must sit between BeginConfiguration and EndConfiguration. If
                // the begin call fails, nothing is open, so the method returns without an end
                // call.
                bool configured = nativeMethods.BeginConfiguration();

                if (!configured)
                {
                    Log.LogError("Could not start fan control configuration");

                    return false;
                }

                // In automatic mode dutyCycle is not used; it is only passed to SetDutyManual.
                if (automatic)
                {
                    configured = nativeMethods.SetDutyAuto(controller.ControllerIndex);
                }
                else
                {
                    configured = nativeMethods.SetDutyManual(controller.ControllerIndex, dutyCycle);
                }

                if (!configured)
                {
                    Log.LogError("Could not write duty information to fan controller");
                    // Closes the configuration opened above without applying the partial change.
                    nativeMethods.EndConfiguration(FscConstants.DiscardConfigMode);

                    return false;
                }

                configured = nativeMethods.EndConfiguration(FscConstants.ApplyConfigMode);

                if (!configured)
                {
                    Log.LogError("Could not apply configuration changes.");
                    // When applying fails, a discard end is also attempted to close the
                    // configuration, and its result is not checked.
                    nativeMethods.EndConfiguration(FscConstants.DiscardConfigMode);

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.LogError("{0}FSC thermal hardware service failed to perform fan controller configuration.", ex);

                // The exception may have been thrown before any configuration was opened, so this
                // end call can itself fail. It is still attempted so that an opened configuration
                // is not left pending.
                try
                {
                    nativeMethods.EndConfiguration(FscConstants.DiscardConfigMode);
                }
                catch
                {
                    // do not want this error to pop along with the real exception.
                }

                return false;
            }
        }



        /// <summary>
        /// Reads the sensor (thermal) associated with the passed in monitor ID
        /// </summary>
        /// <param name="monitorId">The monitor ID to read.</param>
        /// <returns>The current sensor data value</returns>
        /// <exception cref="InvalidOperationException">Thrown when the associated monitor ID could not be found.</exception>
        /// <exception cref="NotSupportedException">Thrown when this API is not supported.</exception>
        public decimal ReadSensorData(uint monitorId)
        {
            // Unlike the write path, reads throw. NotSupportedException signals failed
            // initialization, and InvalidOperationException signals an unknown ID or a false
            // native result.
            if (!supported)
            {
                throw new NotSupportedException();
            }

            // Only monitor IDs registered by InitializeMonitoring are found. An ID that
            // TryMapMonitorId can produce is missing here if its sensor was skipped or was a
            // duplicate.
            var sensor = sensorData.FirstOrDefault(v => v.MonitorId == monitorId);

            if (sensor == null)
            {
                Log.LogError("Attempt to read monitor ID {0} failed - not defined for the FSC thermal hardware service.", ControlIdHelper.ControlIdToString(monitorId));
                throw new InvalidOperationException(string.Format("Monitor ID {0} not defined", ControlIdHelper.ControlIdToString(monitorId))); 
            }

            try
            {
                decimal value = new decimal(0);
                int state = 0;

                // Reads by the native type and index stored at enumeration. The value is returned
                // as-is, with no check against the stored Minimum and Maximum.
                bool read = nativeMethods.GetSensorState(sensor.Type, sensor.Index, out state, out value);

                if (!read)
                {
                    throw new InvalidOperationException(string.Format("Monitor ID {0} could not be read", ControlIdHelper.ControlIdToString(monitorId)));
                }

                return value;
            }
            catch (Exception ex)
            {
                // Logs and then rethrows with a bare throw, so the stack trace is kept. This path
                // also logs the InvalidOperationException raised just above for a false read.
                Log.LogError("{0}FSC thermal hardware service failed to read sensor data: exception encountered.", ex);
                throw;
            }
        }

        /// <summary>
        /// Starts the FSC monitor sampling
        /// </summary>
        public void StartMonitoring()
        {
            // Start and stop are silent no-ops when unsupported and never throw. Failures and
            // exceptions are only logged, so callers cannot tell whether sampling is running.
            if (!supported)
            {
                return;
            }

            try
            {
                Log.LogImportant("FSC Thermal Hardware Service -> Monitoring Start");
                bool monitoring = nativeMethods.BeginMonitoring();

                if (!monitoring)
                {
                    Log.LogWarning("FSC Thermal Hardware Service returned failure during BeginMonitoring call");
                }
            }
            catch (Exception ex)
            {
                Log.LogError("{0}FSC thermal hardware service failed to start monitoring: exception encountered.", ex);
            }
        }

        /// <summary>
        /// Stops the FSC monitor sampling
        /// </summary>
        public void StopMonitoring()
        {
            // Same contract as StartMonitoring: no-op when unsupported, and failures are only
            // logged.
            if (!supported)
            {
                return;
            }

            try
            {
                Log.LogImportant("FSC Thermal Hardware Service -> Monitoring Stop");
                bool stopped = nativeMethods.EndMonitoring();

                if (!stopped)
                {
                    Log.LogWarning("FSC Thermal Hardware Service returned failure during EndMonitoring call");
                }
            }
            catch (Exception ex)
            {
                Log.LogError("{0}FSC thermal hardware service failed to stop monitoring: exception encountered.", ex);
            }
        }


        /// <summary>
        /// Builds one ControllerHardwareData per native controller index from 0 to count - 1. A
        /// failed count read leaves the list empty, while a failed attribute or duty read skips
        /// only that index.
        /// </summary>
        void InitializeFanControllers()
        {
            Log.LogInformation("Enumerating FSC Fan Controllers");

            byte controllerCount = (byte)0;
            bool success = nativeMethods.GetControllerCount(out controllerCount);

            if (!success)
            {
                Log.LogWarning("- Failed to retrieve fan controller count");
                return;
            }

            // Receives the controller's attribute value from GetControllerAttributes, which is
            // shifted into the second byte of the generated ID.
            int type = 0;

            // The byte counter is compared with a byte count, so the loop runs at most 255 times
            // and cannot wrap.
            for (byte i = 0; i < controllerCount; i++)
            {
                success = nativeMethods.GetControllerAttributes(i, out type);

                if (!success)
                {
                    Log.LogWarning("- Failed to retrieve controller attributes for controller index {0}", i);
                    continue;
                }

                bool automatic = false;
                decimal manualDutyCycle = new decimal(0);

                success = nativeMethods.GetDutyCycle(i, out automatic, out manualDutyCycle);

                if (!success)
                {
                    Log.LogWarning("- Failed to retrieve duty cycle information for controller index {0}", i);
                    continue;
                }

                // The individual fan IDs have the lower 16-bits set to the "fan" bit for 0xCXXX0000, with the
                // middle two numbers representing the 8-bit tachometer ID (associated with the 8-bit type enumeration)
                // lower fan id is the controller index.
                uint offset = (uint)(type << 8);

                // Example: type 2 at index 1 gives offset 0x200 and the ID 0xC0000000 + 0x200 + 1
                // = 0xC0000201. Automatic and ManualDutyCycle are a snapshot taken at this point.
                var controller = new ControllerHardwareData()
                {
                    ControllerIndex = i,

                    FanControllerId = 0xC0000000 + offset + i,

                    Automatic = automatic,

                    ManualDutyCycle = manualDutyCycle
                };

                // Placeholder {3} refers to the fourth argument, the controller index, even though
                // it appears first in the message text.
                Log.LogInformation("+ Adding Controller {0} - Index: {3}, Automatic: {1}, Duty Cycle: {2}",
                        ControlIdHelper.ControlIdToString(controller.FanControllerId), controller.Automatic, controller.ManualDutyCycle, controller.ControllerIndex);

                controllerData.Add(controller);
            }
        }



        /// <summary>
        /// Walks each sensor type from MinimumSensorType to MaximumSensorType and each index of
        /// that type. A sensor is kept only when its attributes and thresholds read successfully
        /// and its (type, usage) pair maps to a monitor ID not already taken. A false native result
        /// skips just that type or that sensor.
        /// </summary>
        void InitializeMonitoring()
        {
            Log.LogImportant("Enumerating/Initializing FSC Thermal Monitoring");

            for (int sensorType = FscConstants.MinimumSensorType; sensorType <= FscConstants.MaximumSensorType; sensorType++) // XTP1.0 - "TYPE"
            {
                // Declared once per type and overwritten by each out call. A sensor is added only
                // after every call for it succeeds, so values left over from a skipped sensor are
                // never stored.
                decimal threshold1 = new decimal(0);
                decimal threshold2 = new decimal(0);
                byte sensorCount = 0;
                int sensorUsage = 0;
                bool settable = false;

                uint monitorId = 0;

                bool sensorSuccess = nativeMethods.GetSensorCount(sensorType, out sensorCount);

                if (!sensorSuccess)
                {
                    Log.LogWarning("- Failed to retrieve sensor count for type {0}", sensorType);
                    continue;
                }

                for (byte sensorIndex = 0; sensorIndex < sensorCount; sensorIndex++)
                {
                    sensorSuccess = nativeMethods.GetSensorAttributes(sensorType, sensorIndex, out sensorUsage, out settable);

                    if (!sensorSuccess)
                    {
                        Log.LogWarning("- Failed to retreive sensor attributes for type {0}, index {1}.", sensorType, sensorIndex);
                        continue;
                    }

                    sensorSuccess = nativeMethods.GetSensorThresholds(sensorType, sensorIndex, out threshold1, out threshold2);

                    if (!sensorSuccess)
                    {
                        Log.LogWarning("- Failed to retrieve sensor thresholds for type {0}, index {1}.", sensorType, sensorIndex);
                        continue;
                    }


                    // The mapping depends on usage, not index, so two indices reporting the same
                    // usage resolve to the same monitor ID.
                    sensorSuccess = FscConstants.TryMapMonitorId(sensorType, sensorUsage, out monitorId);

                    if (!sensorSuccess)
                    {
                        Log.LogWarning("- Failed to map the sensor type {0}, index {1} to a monitor id", sensorType, sensorIndex);
                        continue;
                    }

                    // The first sensor wins, so enumeration order (type, then index) decides which
                    // of the sensors sharing an ID is kept. Type 1 usages 9 through 12 are an
                    // example, since they share one ID in the FscConstants table.
                    if (sensorData.Contains(v => v.MonitorId == monitorId))
                    {
                        Log.LogWarning("- Sensor type {0}, index {1}, ID {2} ignored. Duplicate ID found.", sensorType, sensorIndex, MonitorIdHelper.MonitorIdToString(monitorId));
                        continue;
                    }

                    
                    // Some validation for fan max speeds (which might not exist)
                    if (sensorType == FscConstants.FanSpeedSensorType)
                    {
                        threshold2 = new decimal(6000); // The fan speed maximum is forced to 6000 for the UI.
                    }

                    Log.LogInformation("+ Adding sensor type {0}, index {1}. MonitorId: {2}, Min: {3}, Max: {4}.",
                       sensorType, sensorIndex, MonitorIdHelper.MonitorIdToString(monitorId), threshold1, threshold2);

                    // threshold1 becomes Minimum and threshold2 becomes Maximum. For fan-speed
                    // sensors, Maximum is always 6000 whatever the native value was.
                    var sense = new SensorHardwareData()
                    {
                        MonitorId = monitorId,
                        Type = sensorType,
                        Index = sensorIndex,
                        Minimum = threshold1,
                        Maximum = threshold2
                    };

                    sensorData.Add(sense);
                }
            }
        }
    }
}
