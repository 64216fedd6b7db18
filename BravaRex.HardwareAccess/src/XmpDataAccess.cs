namespace BravaRex.HardwareAccess
{
    using System.Collections.Generic;
    using System.Linq;
    using BravaRex.Common;
    using BravaRex.HardwareServices;

    /// <summary>
    /// The memory (XMP) profiles of the BIOS, read once from ACPI GetXmpData.
    /// </summary>
    public class XmpDataAccess : IXmpDataAccess
    {
        public XmpDataAccess(IAcpiHardwareService acpiService)
        {
            Contract.Assert(acpiService != null, "acpiService must not be null");
            this.Profile1Values = ReadProfile(acpiService, 1);
            this.Profile2Values = ReadProfile(acpiService, 2);
        }

        public IEnumerable<XmpControlData> Profile1Values { get; private set; }

        public IEnumerable<XmpControlData> Profile2Values { get; private set; }

        private static List<XmpControlData> ReadProfile(IAcpiHardwareService acpiService, uint profile)
        {
            uint errorCode;
            byte[] buffer;
            acpiService.GetXmpData(profile, out errorCode, out buffer);
            if (errorCode != 0 || buffer == null)
            {
                return null;
            }

            return AcpiHardwareSerialization.FromGetXmpData(buffer)
                .Select(v => new XmpControlData { ControlId = v.Id, FormattedValue = AcpiHardwareControlData.Scale(v.DisplayValue, v.Precision) })
                .ToList();
        }
    }
}
