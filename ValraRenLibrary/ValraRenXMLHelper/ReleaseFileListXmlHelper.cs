/*
 * Keeps a list of release file entries in ReleaseProcessList.xml, in a Data folder beside the
 * running process's main module, using the XmlHelper base class. InitialReleaseFileList binds that
 * file and must run before the other calls. The attribute get and set calls act on the currently
 * selected element. AddReleaseFile adds one element and writes its attributes, and
 * GetReleaseFileList reads them back by selecting each element in turn. A root attribute holds the
 * confirm-dialog flag.
 */
using System.IO;
using System.Diagnostics;

namespace ValraRenXMLHelper.ROGReleaseFileListXmlHelper
{
    public class ReleaseFileListXmlHelper : XmlHelper
    {
        public ReleaseFileListXmlHelper()
        {
        }

        /// <summary>
        /// Returns the Data folder beside the process's first module, creating it when absent; the
        /// result is a folder, not a file.
        /// </summary>
        private string GetSaveFilePath(string FileName)
        {
            Process _Process = Process.GetCurrentProcess();
            string serviceFilePath = Path.GetDirectoryName(_Process.Modules[0].FileName) + "\\" + "Data";

            if(Directory.Exists(serviceFilePath) == false)
            {
                Directory.CreateDirectory(serviceFilePath);
            }

            return serviceFilePath;
        }

        public bool InitialReleaseFileList(bool IsAlwaysCreate)
        {
            string XmlFullFileName = string.Empty;
            // For example, a program in C:\App gives C:\App\Data\ReleaseProcessList.xml.
            XmlFullFileName = GetSaveFilePath("Data") + "\\" + "ReleaseProcessList.xml";
            return this.InitialXml(XmlFullFileName, IsAlwaysCreate);
        }

        public bool DisplayConfirmDialogMessage
        {
            get
            {
                bool result = true;
                string DisplayConfirmDialogMessage = GetRootAttributeValue("DisplayConfirmDialogMessage");
                // TryParse leaves result false on failure, so the reset makes a missing or
                // unparsable value such as "abc" read as true.
                if (bool.TryParse(DisplayConfirmDialogMessage, out result) == false)
                {
                    result = true;
                }
                return result;
            }
            set
            {
                SetRootAttributeValue("DisplayConfirmDialogMessage", value.ToString());
            }
        }
        public bool AddReleaseFile(ReleaseFileProcess fileInfo)
        {
            bool result = false;
            // FileIndex 3 gives the element GamingCenter_3; a negative index from AddElement means
            // nothing is written.
            string IndexXmlElementName = "GamingCenter_" + fileInfo.FileIndex;
            int newElementIndex = AddElement(IndexXmlElementName, true);
            if(newElementIndex >= 0)
            {
                this.SetAttributeValue("FilePath", fileInfo.FullPath);
                this.SetAttributeValue("IconPath", fileInfo.IconPath);
                this.SetAttributeValue("GroupType", fileInfo.GroupType);
                this.SetAttributeValue("ProcessType", fileInfo.ProcessType);
                this.SetAttributeValue("Title", fileInfo.Title);
                result = true;
            }
            return result;
        }
        public bool GetReleaseFileList(out ReleaseFileProcess[] fileInfoList)
        {
            bool result = false;
            int ItemCount = this.Count;
            fileInfoList = null;
            // With no elements the array stays null and the method returns false.
            if(ItemCount > 0)
            {
                fileInfoList = new ReleaseFileProcess[ItemCount];
                for(int ii = 0; ii < ItemCount; ii++)
                {
                    // This moves the selection that the reads below use, and it stays on the last
                    // element afterwards.
                    SelectedElementIndex = ii;
                    fileInfoList[ii] = new ReleaseFileProcess();
                    fileInfoList[ii].FullPath = this.GetAttributeValue("FilePath");
                    fileInfoList[ii].IconPath = GetAttributeValue("IconPath");
                    fileInfoList[ii].ProcessType = GetAttributeValue("ProcessType");
                    fileInfoList[ii].GroupType = GetAttributeValue("GroupType");
                    fileInfoList[ii].Title = GetAttributeValue("Title");
                }
                result = true;
            }
            return result;
        }
    }
}
