using System.IO;
using ValraRenLibrary;

namespace ValraRenXMLHelper
{
    /// <summary>
    /// The values of the TurboGear manual mode (TurboGearManual.xml in the data folder, element "Manual")
    /// </summary>
    public class ROGTurboGearManualConfiguration : ELVAVELTurboGearConfiguration
    {
        public ROGTurboGearManualConfiguration()
            : base(Path.Combine(DEFAULT_XML_BASE_PATH, "TurboGearManual.xml"), true)
        {
            SelectElementWithCreate("Manual", true);
        }

        public string ProcessorCacheRatio { get { return GetAttributeValue("ProcessorCacheRatio"); } set { SetAttributeValue("ProcessorCacheRatio", value); } }
        public string MemoryMultipliers { get { return GetAttributeValue("MemoryMultipliers"); } set { SetAttributeValue("MemoryMultipliers", value); } }
        public string MemoryClockMultipliers { get { return GetAttributeValue("MemoryClockMultipliers"); } set { SetAttributeValue("MemoryClockMultipliers", value); } }
        public string ActivitCore1 { get { return GetAttributeValue("ActivitCore1"); } set { SetAttributeValue("ActivitCore1", value); } }
        public string ActivitCore2 { get { return GetAttributeValue("ActivitCore2"); } set { SetAttributeValue("ActivitCore2", value); } }
        public string ActivitCore3 { get { return GetAttributeValue("ActivitCore3"); } set { SetAttributeValue("ActivitCore3", value); } }
        public string ActivitCore4 { get { return GetAttributeValue("ActivitCore4"); } set { SetAttributeValue("ActivitCore4", value); } }
        public string ReferenceClock { get { return GetAttributeValue("ReferenceClock"); } set { SetAttributeValue("ReferenceClock", value); } }
        public string CoreVoltage { get { return GetAttributeValue("CoreVoltage"); } set { SetAttributeValue("CoreVoltage", value); } }

        /// <summary>
        /// XMP profile in use: "0" none, "1" profile 1, "2" profile 2
        /// </summary>
        public string XMPProfileStatus { get { return GetAttributeValue("XMPProfileStatus"); } set { SetAttributeValue("XMPProfileStatus", value); } }

        public bool GPUFanIsFullSpeed { get { return GetAttributeValue("GPUFanIsFullSpeed") == bool.TrueString; } set { SetAttributeValue("GPUFanIsFullSpeed", value.ToString()); } }
        public bool CPUFanIsFullSpeed { get { return GetAttributeValue("CPUFanIsFullSpeed") == bool.TrueString; } set { SetAttributeValue("CPUFanIsFullSpeed", value.ToString()); } }
    }
}
