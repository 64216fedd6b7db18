namespace ValraRenXMLHelper.ROGGamingProfileXmlHelper
{
    /// <summary>
    /// The gaming profiles as the phone receives them: one element per profile with its index, name and icon size
    /// </summary>
    public class ROGGamingProfileNotifyXmlHelper : XmlHelper
    {
        public ROGGamingProfileNotifyXmlHelper()
        {
            InitialXml(string.Empty, true);
        }

        public int AddElement(string NodeName)
        {
            return AddElement(NodeName, true);
        }

        public string ProfileIndex
        {
            get { return GetAttributeValue("ProfileIndex"); }
            set { SetAttributeValue("ProfileIndex", value); }
        }

        public string ProfileName
        {
            get { return GetAttributeValue("ProfileName"); }
            set { SetAttributeValue("ProfileName", value); }
        }

        public long IconSize
        {
            get
            {
                long size;
                return long.TryParse(GetAttributeValue("IconSize"), out size) ? size : 0;
            }
            set { SetAttributeValue("IconSize", value.ToString()); }
        }
    }
}
