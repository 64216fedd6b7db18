/*
 * Reads sensor data from an ACPI driver through device I/O control requests on the IDriverWrapper
 * given to the constructor, each under elevated SeSystemEnvironmentPrivilege. The temperature,
 * voltage and fan methods each make two requests. First a count query fills an 8-byte buffer. Then
 * a data query fills a buffer sized from that count, which is returned raw to the caller.
 * GetSamplingPeriod makes one request into a 4-byte buffer and converts it to a uint. Every error
 * is logged and then reaches the caller as a DriverAccessException, whether it is a non-zero
 * driver status or any other exception.
 */
namespace BravaRex.HardwareServices
{
    using System;
    using Common;
    using Common.Privileges;

    public class AcpiMonitoringService : IAcpiMonitoringService
    {
        private const long StatusBufferOverflow = 234;
        /// <summary>
        /// Only a status of zero counts as success; any other value from DeviceIoControl is treated
        /// as a failure.
        /// </summary>
        private const long StatusSuccess = 0;

        /// <summary>
        /// Driver wrapper shared by every query; it is set once in the constructor.
        /// </summary>
        private IDriverWrapper acpiDriver;


        /// <summary>
        /// Each control code uses the same device type, buffered transfer method and any-access
        /// rights, and differs only by function number. The count and data codes for one sensor
        /// kind are used as a pair in the method for that kind.
        /// </summary>
        private readonly uint ctlCodeGetSamplingPeriod = DriverHelpers.CTL_CODE(FILE_DEVICE.UNKNOWN, 2048, METHOD.BUFFERED, FILE.ANY_ACCESS);
        private readonly uint ctlCodeGetTemperatureData = DriverHelpers.CTL_CODE(FILE_DEVICE.UNKNOWN, 2050, METHOD.BUFFERED, FILE.ANY_ACCESS);
        private readonly uint ctlCodeGetTempMonitorCount = DriverHelpers.CTL_CODE(FILE_DEVICE.UNKNOWN, 2053, METHOD.BUFFERED, FILE.ANY_ACCESS);
        private readonly uint ctlCodeGetVoltageData = DriverHelpers.CTL_CODE(FILE_DEVICE.UNKNOWN, 2051, METHOD.BUFFERED, FILE.ANY_ACCESS);
        private readonly uint ctlCodeGetVoltMonitorCount = DriverHelpers.CTL_CODE(FILE_DEVICE.UNKNOWN, 2052, METHOD.BUFFERED, FILE.ANY_ACCESS);

        private readonly uint ctlCodeGetFanSpeedData = DriverHelpers.CTL_CODE(FILE_DEVICE.UNKNOWN, 2059, METHOD.BUFFERED, FILE.ANY_ACCESS);
        private readonly uint ctlCodeGetFanMonitorCount = DriverHelpers.CTL_CODE(FILE_DEVICE.UNKNOWN, 2060, METHOD.BUFFERED, FILE.ANY_ACCESS);

        public AcpiMonitoringService(IDriverWrapper driverWrapper)
        {
            //Verify that an instantiated driver is passed in.
            Contract.Assert(driverWrapper!=null, "Provided driver wrapper must not be null");
            acpiDriver = driverWrapper;
        }

        /// <summary>
        /// Gets the Temperature sensor data from the platform
        /// </summary>
        /// <returns>Returns the temperature sensor data in the array of bytes</returns>
        public byte[] GetTemperatureSensorData()
        {
            long driverStatusCode;
            try
            {
                // The count query writes 32-bit values at offsets 0 and 4 of this 8-byte buffer;
                // only the value at offset 4, the monitor count, affects the next request.
                byte[] inBuffer = new byte[8];
                // Elevation is acquired before any driver call and held in a using block, so it is
                // disposed on every exit path, including the return and the throws inside the
                // block.
                var dtPrivilegeElevation = Privilege.ElevatePrivileges(new[] { "SeSystemEnvironmentPrivilege" });
                using (dtPrivilegeElevation)
                {
                    //Find the number of Temperature monitors.
                    driverStatusCode = acpiDriver.DeviceIoControl(ctlCodeGetTempMonitorCount,
                                                                  null,  //no ref data in device io control for firmware
                                                                  ref inBuffer);

                    // A failed count query stops here, before any count is read from the buffer or
                    // a data buffer is allocated.
                    if (driverStatusCode != StatusSuccess)
                    {
                        Log.LogError("Non success status occurred while retrieving number of temperature monitors: " +
                                          driverStatusCode);
                        throw new DriverAccessException(string.Format("GetTemperatureSensorData failed with driver status code {0}",driverStatusCode),driverStatusCode);
                    }

                    //parse monitor count from returned buffer.
                    uint outputBufferlength = (uint) BitConverter.ToInt32(inBuffer, 0); //size of returned data buffer
                    uint numRecords = (uint) BitConverter.ToInt32(inBuffer, 4); //number of monitors reported
                    // The value read at offset 0 is replaced by a size computed from the count.
                    // For example, a count of 3 gives 8 + 48 = 56 bytes, and a count of 0 gives
                    // just the 8-byte header. The arithmetic is unsigned 32-bit.
                    outputBufferlength = 8 + (16*numRecords); //size of output buffer with 16 bytes per monitor
                    Contract.Assert(numRecords >= 0, "Number of monitors should be zero or higher.");
                    Contract.Assert(outputBufferlength >= (16*numRecords),
                                    "Output buffer size must be large enough to the number of monitors specified.");
                    // A fresh buffer replaces the count buffer and is passed by ref, so the driver
                    // fills it and that same array is returned to the caller on success.
                    inBuffer = new byte[outputBufferlength];

                    driverStatusCode = acpiDriver.DeviceIoControl(ctlCodeGetTemperatureData, null, ref inBuffer);

                    // A failed data query discards the sized buffer; the caller never receives
                    // partial data.
                    if (driverStatusCode != StatusSuccess)
                    {
                        Log.LogError("Non success status occurred while retrieving temperature monitors: " +
                                          driverStatusCode);
                        throw new DriverAccessException(string.Format("GetTemperatureSensorData failed with driver status code {0}", driverStatusCode), driverStatusCode);
                    }

                    //Return monitor data.
                    return inBuffer;
                }
            }
            catch (Exception ex)
            {
                // This catch also receives the DriverAccessException thrown above for a bad
                // status. Each failure is therefore wrapped once more: the caller gets a new
                // DriverAccessException whose InnerException holds the original error.
                Log.LogError(ex + "Exception occurred retrieving temperature monitor data from ACPI driver");
                throw new DriverAccessException("Fatal exception occurred retrieving temperature monitor data from ACPI driver",ex);
            }
        }

        /// <summary>
        /// Gets the voltage data from the sensor on the platform in an array of bytes
        /// </summary>
        /// <returns>the voltage sensor data</returns>
        public byte[] GetVoltageSensorData()
        {
            long driverStatusCode;
            try
            {
                // Same count-then-data sequence as the temperature query, using the voltage
                // control codes and the same buffer layout.
                byte[] inBuffer = new byte[8];
                var dtPrivilegeElevation = Privilege.ElevatePrivileges(new[] { "SeSystemEnvironmentPrivilege" });
                using (dtPrivilegeElevation)
                {
                    //Find the number of Voltage monitors.
                    driverStatusCode = acpiDriver.DeviceIoControl(ctlCodeGetVoltMonitorCount,
                                                                  null,  //no ref data in device io control for firmware
                                                                  ref inBuffer);

                    if (driverStatusCode != StatusSuccess)
                    {
                        Log.LogError("Non success status occurred while retrieving number of voltage monitors: " +
                                          driverStatusCode);
                        throw new DriverAccessException(string.Format("GetVoltageSensorData failed with driver status code {0}", driverStatusCode), driverStatusCode);
                    }

                    //parse monitor count from returned buffer.
                    uint outputBufferlength = (uint) BitConverter.ToInt32(inBuffer, 0); //size of returned data buffer
                    uint numRecords = (uint) BitConverter.ToInt32(inBuffer, 4); //number of monitors reported
                    // Same sizing rule as for temperature; for example 5 voltage monitors give 8 +
                    // 80 = 88 bytes.
                    outputBufferlength = 8 + (16*numRecords); //size of output buffer with 16 bytes per monitor
                    Contract.Assert(numRecords >= 0, "Number of monitors should be zero or higher.");
                    Contract.Assert(outputBufferlength >= (16*numRecords),
                                    "Output buffer size must be large enough to the number of monitors specified.");
                    inBuffer = new byte[outputBufferlength];

                    // The data request uses the resized buffer, so the driver sees room for the
                    // header plus every reported monitor.
                    driverStatusCode = acpiDriver.DeviceIoControl(ctlCodeGetVoltageData, null, ref inBuffer);

                    if (driverStatusCode != StatusSuccess)
                    {
                        Log.LogError("Non success status occurred while retrieving voltage monitors: " +
                                          driverStatusCode);
                        throw new DriverAccessException(string.Format("GetVoltageSensorData failed with driver status code {0}", driverStatusCode), driverStatusCode);
                    }

                    //Return monitor data.
                    return inBuffer;
                }
            }
            catch (Exception ex)
            {
                Log.LogError(ex + "Exception occurred retrieving voltage monitor data from ACPI driver");
                // Wraps every failure, including the status-code exceptions thrown earlier in this
                // method, so callers see a single exception type.
                throw new DriverAccessException("Fatal exception occurred retrieving voltage monitor data from ACPI driver",ex);
            }
        }

        /// <summary>
        /// Gets the fan speed sensor data from the platform
        /// </summary>
        /// <returns>fan speed data in array of bytes</returns>
        public byte[] GetFanSensorData()
        {
            long driverStatusCode;
            try
            {
                // Here elevation is taken before the count buffer is allocated, the reverse of the
                // other two sensor methods; the allocation does not touch the driver, so the
                // requests run in the same order.
                var dtPrivilegeElevation = Privilege.ElevatePrivileges(new[] { "SeSystemEnvironmentPrivilege" });
                using (dtPrivilegeElevation)
                {
                    byte[] inBuffer = new byte[8];
                    //Find the number of fan speed monitors.
                    driverStatusCode = acpiDriver.DeviceIoControl(ctlCodeGetFanMonitorCount,
                                                                  null, //no ref data in device io control for firmware
                                                                  ref inBuffer);

                    if (driverStatusCode != StatusSuccess)
                    {
                        Log.LogError("Non success status occurred while retrieving number of fan speed monitors: " +
                                          driverStatusCode);
                        throw new DriverAccessException(string.Format("GetFanSensorData failed with driver status code {0}", driverStatusCode), driverStatusCode);
                    }

                    //parse monitor count from returned buffer.
                    uint outputBufferlength = (uint) BitConverter.ToInt32(inBuffer, 0); //size of returned data buffer
                    uint numRecords = (uint) BitConverter.ToInt32(inBuffer, 4); //number of monitors reported
                    // For example, a count of 2 fans gives 8 + 32 = 40 bytes for the data request.
                    outputBufferlength = 8 + (16*numRecords); //size of output buffer with 16 bytes per monitor
                    Contract.Assert(numRecords >= 0, "Number of monitors should be zero or higher.");
                    Contract.Assert(outputBufferlength >= (16*numRecords),
                                    "Output buffer size must be large enough to the number of monitors specified.");
                    inBuffer = new byte[outputBufferlength];

                    // The fan data request follows the same rule: a non-zero status throws, and
                    // success returns the whole filled buffer.
                    driverStatusCode = acpiDriver.DeviceIoControl(ctlCodeGetFanSpeedData, null, ref inBuffer);

                    if (driverStatusCode != StatusSuccess)
                    {
                        Log.LogError("Non success status occurred while retrieving fan speed monitors: " +
                                          driverStatusCode);
                        throw new DriverAccessException(string.Format("GetFanSensorData failed with driver status code {0}", driverStatusCode), driverStatusCode);
                    }

                    //Return monitor data.
                    return inBuffer;
                }
            }
            catch (Exception ex)
            {
                Log.LogError(ex + "Exception occurred retrieving fan speed monitor data from ACPI driver");
                throw new DriverAccessException("Fatal exception occurred retrieving fan speed monitor data from ACPI driver",ex);
            }
        }

        /// <summary>
        /// Gets the current polling interval at which the sensors on the platform are polled to get the current data
        /// </summary>
        /// <returns>The value of the polling interval</returns>
        public uint GetSamplingPeriod()
        {
            long driverStatusCode;
            try
            {
                var dtPrivilegeElevation = Privilege.ElevatePrivileges(new[] { "SeSystemEnvironmentPrivilege" });
                using (dtPrivilegeElevation)
                {
                    // Four bytes hold exactly one 32-bit value, which ToUInt32 below reads from
                    // offset 0 in machine byte order.
                    byte[] inBuffer = new byte[4];
                    driverStatusCode = acpiDriver.DeviceIoControl(ctlCodeGetSamplingPeriod, null, ref inBuffer);
                    if (driverStatusCode != StatusSuccess)
                    {
                        Log.LogError("Non Success status occurred calling get monitor sampling period: " +
                                          driverStatusCode);
                        throw new DriverAccessException(string.Format("GetSamplingPeriod failed with driver status code {0}", driverStatusCode), driverStatusCode);
                    }
                    return BitConverter.ToUInt32(inBuffer, 0);
                }
            }
            catch (Exception ex)
            {
                Log.LogError(ex + "Exception occurred retrieving sampling period from ACPI driver");
                // As in the sensor methods, status failures thrown above are caught here and
                // wrapped again, with the original kept as the inner exception.
                throw new DriverAccessException("Fatal exception occurred retrieving sampling period from ACPI driver",ex);
            }
        }
    }
}
