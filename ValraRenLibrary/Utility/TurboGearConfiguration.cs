using System.IO;
using ValraRenLibrary.ROGSystemInformation;
using ValraRenXMLHelper;

namespace ValraRenLibrary
{
    /// <summary>
    /// The TurboGear configuration of this model (TurboGearConfiguration.xml in the data folder): the processor it is
    /// made for, the TurboGear modes and overclocking type it supports and the GPU offset limits of the manual mode.
    /// Without the file nothing matches and TurboGear is not offered.
    /// </summary>
    public class ELVAVELTurboGearConfiguration : XmlHelper
    {
        public enum OverClockMode
        {
            OVERCLOCK_MODE_INVALID = 0,
            CPU_SYNC_GPU_AUTOMANUAL = 1,
            CPU_SYNC_GPU_UNIQUE_AUTOMANUAL = 2,
        }

        public ELVAVELTurboGearConfiguration(bool AlwaysCreate)
            : this(Path.Combine(DEFAULT_XML_BASE_PATH, "TurboGearConfiguration.xml"), AlwaysCreate)
        {
        }

        protected ELVAVELTurboGearConfiguration(string FilePath, bool AlwaysCreate)
        {
            InitialXml(FilePath, AlwaysCreate);
        }

        /// <summary>
        /// The configuration is for this machine's processor
        /// </summary>
        public bool CPUModelIsMatch()
        {
            string model = GetRootAttributeValue("CPUModel");
            return !string.IsNullOrEmpty(model) && SystemInformationHelper.ProcessorName().Contains(model);
        }

        public string GetConfigureVersion
        {
            get { return GetRootAttributeValue("Version"); }
        }

        /// <summary>
        /// ELVAVELValueDefinition.TURBOGEAR_RELATIVE_VALUE
        /// </summary>
        public int SupportOverClockMode
        {
            get { return GetRootInt("SupportOverClockMode"); }
        }

        /// <summary>
        /// OverClockMode
        /// </summary>
        public int OverClockType
        {
            get { return GetRootInt("OverClockType"); }
        }

        public bool SelectedGPUManualLimitSection()
        {
            return SelectElementWithCreate("GPUManualLimit", false);
        }

        public string GraphicsOffsetLimit { get { return GetAttributeValue("GraphicsOffsetLimit"); } }
        public string GraphicsOffsetLowerLimit { get { return GetAttributeValue("GraphicsOffsetLowerLimit"); } }
        public string MemoryOffsetLimit { get { return GetAttributeValue("MemoryOffsetLimit"); } }
        public string MemoryOffsetLowerLimit { get { return GetAttributeValue("MemoryOffsetLowerLimit"); } }

        /// <summary>
        /// GPU clock offsets (kHz) of the selected section
        /// </summary>
        public string GPUProcessorClockOffset { get { return GetAttributeValue("GPUProcessorClockOffset"); } set { SetAttributeValue("GPUProcessorClockOffset", value); } }
        public string GPUMemoryClockOffset { get { return GetAttributeValue("GPUMemoryClockOffset"); } set { SetAttributeValue("GPUMemoryClockOffset", value); } }

        private int GetRootInt(string AttributeName)
        {
            int value;
            return int.TryParse(GetRootAttributeValue(AttributeName), out value) ? value : 0;
        }
    }
}
