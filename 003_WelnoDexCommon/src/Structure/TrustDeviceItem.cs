namespace WelnoDex.Structure
{
    /// <summary>
    /// One trusted phone of the trust list; IsChecked marks it for removal
    /// </summary>
    public class TrustDeviceItem
    {
        /// <param name="Device">a ValraRenXMLHelper TrustDevice (DeviceName, DeviceMacAddress)</param>
        public TrustDeviceItem(dynamic Device)
        {
            DeviceName = Device.DeviceName;
            MacAddress = Device.DeviceMacAddress;
        }

        public bool IsChecked { get; set; }

        public string DeviceName { get; private set; }

        public string MacAddress { get; private set; }
    }
}
