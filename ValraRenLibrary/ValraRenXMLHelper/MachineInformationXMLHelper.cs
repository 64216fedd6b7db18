namespace ValraRenXMLHelper.ELVAVELMachineInformationXMLHelper
{
    /// <summary>
    /// The device information and monitor snapshot the phone reads: nested elements ("Utility/TouchPad", "CPU/Core0")
    /// whose attributes are the values
    /// </summary>
    public class ELVAVELMachineInformation : XmlHelper
    {
        public ELVAVELMachineInformation()
        {
            InitialXml(string.Empty, true);
        }

        public string GPUHardwareInformation { get { return GetAttributeValue("GPUHardwareInformation"); } set { SetAttributeValue("GPUHardwareInformation", value); } }
        public string ProcessorName { get { return GetAttributeValue("ProcessorName"); } set { SetAttributeValue("ProcessorName", value); } }
        public string ProduceModel { get { return GetAttributeValue("ProduceModel"); } set { SetAttributeValue("ProduceModel", value); } }
        public string ELVAVELGaminCenterVersion { get { return GetAttributeValue("ROGGaminCenterVersion"); } set { SetAttributeValue("ROGGaminCenterVersion", value); } }
        public string UserName { get { return GetAttributeValue("UserName"); } set { SetAttributeValue("UserName", value); } }
        public string DiskInformation { get { return GetAttributeValue("DiskInformation"); } set { SetAttributeValue("DiskInformation", value); } }
        public string MemoryInformation { get { return GetAttributeValue("MemoryInformation"); } set { SetAttributeValue("MemoryInformation", value); } }
        public string TurboGearVersion { get { return GetAttributeValue("TurboGearVersion"); } set { SetAttributeValue("TurboGearVersion", value); } }
        public int SupportTurboGearMode { get { return GetInt("SupportTurboGearMode"); } set { SetAttributeValue("SupportTurboGearMode", value.ToString()); } }
        public int RealTurboGearMode { get { return GetInt("RealTurboGearMode"); } set { SetAttributeValue("RealTurboGearMode", value.ToString()); } }
        public string OCClkMax { get { return GetAttributeValue("OCClkMax"); } set { SetAttributeValue("OCClkMax", value); } }
        public string OCClkMin { get { return GetAttributeValue("OCClkMin"); } set { SetAttributeValue("OCClkMin", value); } }
        public string OCMemMax { get { return GetAttributeValue("OCMemMax"); } set { SetAttributeValue("OCMemMax", value); } }
        public string OCMemMin { get { return GetAttributeValue("OCMemMin"); } set { SetAttributeValue("OCMemMin", value); } }
        public string Status { get { return GetAttributeValue("Status"); } set { SetAttributeValue("Status", value); } }
        public string IsEnabled { get { return GetAttributeValue("IsEnabled"); } set { SetAttributeValue("IsEnabled", value); } }
        public string SplendidWithEyeCare { get { return GetAttributeValue("SplendidWithEyeCare"); } set { SetAttributeValue("SplendidWithEyeCare", value); } }
        public string Clock { get { return GetAttributeValue("Clock"); } set { SetAttributeValue("Clock", value); } }
        public string ClockMax { get { return GetAttributeValue("ClockMax"); } set { SetAttributeValue("ClockMax", value); } }
        public string Memory { get { return GetAttributeValue("Memory"); } set { SetAttributeValue("Memory", value); } }
        public string MemoryMax { get { return GetAttributeValue("MemoryMax"); } set { SetAttributeValue("MemoryMax", value); } }
        public string Voltage { get { return GetAttributeValue("Voltage"); } set { SetAttributeValue("Voltage", value); } }
        public string VoltageMax { get { return GetAttributeValue("VoltageMax"); } set { SetAttributeValue("VoltageMax", value); } }
        public string FanSpeed { get { return GetAttributeValue("FanSpeed"); } set { SetAttributeValue("FanSpeed", value); } }
        public string Tempture { get { return GetAttributeValue("Tempture"); } set { SetAttributeValue("Tempture", value); } }
        public string Usage { get { return GetAttributeValue("Usage"); } set { SetAttributeValue("Usage", value); } }

        private int GetInt(string AttributeName)
        {
            int value;
            return int.TryParse(GetAttributeValue(AttributeName), out value) ? value : 0;
        }
    }
}
