namespace ValraRenXMLHelper.ROGReleaseFileListXmlHelper
{
    /// <summary>
    /// One process of the release list (ReleaseProcessList.xml); ProcessType "0" is a tray application, "2" a Metro application
    /// </summary>
    public class ReleaseFileProcess
    {
        public string FileIndex;
        public string FullPath;
        public string IconPath;
        public string GroupType;
        public string ProcessType;
        public string Title;
    }
}
