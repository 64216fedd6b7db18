/*
 * Keeps one XML document in memory for subclasses. The protected constructor resolves a file name
 * against DEFAULT_XML_BASE_PATH, makes sure the folder exists and calls InitialXml, which loads
 * the file or starts an empty document with the fixed root element. Subclasses pick a child of the
 * root with SelectElement, AddElement, SelectedElementIndex or SelectElementWithCreate, which set
 * the shared g_SelectedElement. They then read or write its attributes through GetAttributeValue
 * and SetAttributeValue. Changes stay in memory until FlushXml saves the document to the path
 * InitialXml recorded.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace ValraRenXMLHelper
{
    public class XmlHelper
    {
        /// <summary>
        /// Folder of the program's XML files (gaming profiles, release list, trusted phones)
        /// </summary>
        public static readonly string DEFAULT_XML_BASE_PATH = Path.Combine(AppContext.BaseDirectory, "Data");

        /// <summary>
        /// Set by InitialXml when it loads or creates a document, and FlushXml saves to it. Once it
        /// is set, InitialXml no longer creates an empty document.
        /// </summary>
        private string Xmlfilepath;
        private XmlDocument LoadDoc;
        private XmlNode rootNode;
        private XmlElement g_SelectedElement;

        /// <summary>
        /// Counts the root's child nodes, comments included, or returns -1 when there is no root.
        /// SelectedElementIndex uses the same index space.
        /// </summary>
        public int Count
        {
            get
            {
                if (rootNode != null)
                {
                    return rootNode.ChildNodes.Count;
                }

                return -1;
            }
        }

        private int g_SelectedIndex = -1;
        protected int SelectedElementIndex
        {
            get
            {
                return g_SelectedIndex;
            }
            // An index past the last child is ignored and keeps the current selection. Only this
            // setter updates g_SelectedIndex; the other select methods change g_SelectedElement
            // without it. A child that is not an element, such as a comment, makes the cast throw.
            set
            {
                if (rootNode != null && rootNode.ChildNodes.Count > value)
                {
                    g_SelectedElement = (XmlElement)rootNode.ChildNodes[value];
                    g_SelectedIndex = value;
                }
            }
        }

        protected XmlHelper()
        {
        }

        /// <summary>
        /// The file FileName of DEFAULT_XML_BASE_PATH (or the full path FileName), loaded or created
        /// </summary>
        protected XmlHelper(string FileName)
        {
            // Path.Combine returns FileName alone when it is rooted, so a full path bypasses
            // DEFAULT_XML_BASE_PATH. A folder that cannot be created is ignored, and InitialXml
            // still runs.
            string filePath = Path.Combine(DEFAULT_XML_BASE_PATH, FileName);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            }
            catch (Exception)
            {
            }
            InitialXml(filePath, true);
        }

        /// <summary>
        /// The content of the XML file, as stored
        /// </summary>
        protected virtual byte[] ReadXmlFile(string filePath)
        {
            return File.ReadAllBytes(filePath);
        }

        protected bool InitialXml(string filePath,bool AlwaysCreate)
        {
            bool IsSuccess = false;
            try
            {
                if (File.Exists(filePath))
                {
                    LoadDoc = new XmlDocument();
                    // With no resolver, external DTDs and entities referenced by the file are not
                    // fetched.
                    LoadDoc.XmlResolver = null;
                    LoadDoc.Load(new MemoryStream(ReadXmlFile(filePath)));
                    rootNode = LoadDoc.SelectSingleNode(@"BRIVERIA_ROG_GAMING_CENTER");
                    IsSuccess = true;
                    Xmlfilepath = filePath;
                }
            }
            catch (Exception e)
            {
                rootNode = null;
                LoadDoc = null;
            }
            finally
            {
                // When the file is missing or fails to parse, and no earlier call recorded a path,
                // a new document holding just the root is built and the path is recorded, so
                // FlushXml will overwrite an unreadable file. A file that parses but lacks the
                // root element has already set Xmlfilepath, so rootNode stays null while the
                // method returns true.
                if (rootNode == null)
                {
                    if (AlwaysCreate && string.IsNullOrEmpty(Xmlfilepath))
                    {
                        LoadDoc = new XmlDocument();
                        rootNode = LoadDoc.CreateElement(@"BRIVERIA_ROG_GAMING_CENTER");
                        LoadDoc.AppendChild(rootNode);
                        IsSuccess = true;
                        Xmlfilepath = filePath;
                    }
                }
            }
            return IsSuccess;
        }

        /// <summary>
        /// Selects the first root child named NodeName and returns its index. When there is none,
        /// one is appended and selected. Returns -1 only when there is no root.
        /// </summary>
        protected int SelectElement(string NodeName)
        {
            int retval = -1;
            if (rootNode != null)
            {
                for (int i = 0; i < rootNode.ChildNodes.Count; i++)
                {
                    if (rootNode.ChildNodes[i].Name == NodeName)
                    {
                        g_SelectedElement = (XmlElement)rootNode.ChildNodes[i];
                        retval = i;
                        break;
                    }
                }
                if(retval == -1)
                {
                    retval = AddElement(NodeName, true);
                }
            }
            return retval;
        }

        protected int AddElement(string NodeName,bool IsSelectElement)
        {
            int retval = -1;
            if (rootNode != null)
            {
                XmlElement nelem = LoadDoc.CreateElement(NodeName);
                rootNode.AppendChild(nelem);
                // The new element is last, so its index is the child count minus one; for example,
                // appended after 3 children it gets index 3.
                retval = rootNode.ChildNodes.Count - 1;
                if(IsSelectElement)
                {
                    g_SelectedElement = nelem;
                }
            }
            return retval;
        }

        protected string GetAttributeValue(string AttributeName)
        {
            string strValue = string.Empty;
            if (g_SelectedElement != null)
            {
                // GetAttribute yields an empty string for a missing attribute, so a missing
                // attribute and no selection both give an empty string.
                strValue = g_SelectedElement.GetAttribute(AttributeName);
            }
            return strValue;
        }

        protected void SetAttributeValue(string AttributeName, string AttributeValue)
        {
            if (g_SelectedElement != null)
            {
                g_SelectedElement.SetAttribute(AttributeName, AttributeValue);
            }
        }

        protected string GetRootAttributeValue(string AttributeName)
        {
            string strValue = string.Empty;
            XmlElement nelem = null;
            if (rootNode != null)
            {
                 nelem = rootNode as XmlElement;
            }

            if (nelem != null)
            {
                strValue = nelem.GetAttribute(AttributeName);
            }

            return strValue;
        }

        protected void SetRootAttributeValue(string AttributeName, string AttributeValue)
        {
            XmlElement nelem = null;
            if (rootNode != null)
            {
                nelem = rootNode as XmlElement;
            }

            if (nelem != null)
            {
                nelem.SetAttribute(AttributeName, AttributeValue);
            }
        }

        /// <summary>
        /// Select the element at NodePath ("A/B" below the root), creating the missing ones when IsCreate
        /// </summary>
        public bool SelectElementWithCreate(string NodePath, bool IsCreate)
        {
            XmlNode parent = rootNode;
            if (parent == null)
                return false;
            foreach (string name in NodePath.Split('/'))
            {
                // Each segment is evaluated as an XPath relative to the current node, and the
                // first match is taken. For example, "Profiles/Game" with only Profiles present
                // appends Game under it when IsCreate is true; otherwise it returns false and
                // leaves the selection unchanged.
                XmlNode child = parent.SelectSingleNode(name);
                if (child == null)
                {
                    if (!IsCreate)
                        return false;
                    child = parent.AppendChild(LoadDoc.CreateElement(name));
                }
                parent = child;
            }
            g_SelectedElement = (XmlElement)parent;
            return true;
        }

        /// <summary>
        /// The document as UTF-8 text
        /// </summary>
        public byte[] GetBytes()
        {
            // Encoding.UTF8.GetBytes adds no byte order mark; after Close the result is an empty
            // array.
            return (LoadDoc == null) ? new byte[0] : Encoding.UTF8.GetBytes(LoadDoc.OuterXml);
        }

        public void FlushXml()
        {
            if (LoadDoc != null)
            {
                LoadDoc.Save(Xmlfilepath);
            }
        }

        public void RemoveAll()
        {
            if (LoadDoc != null)
            {
                // The old selection still refers to an element that is no longer in the document,
                // so attribute writes through it do not reach the document until something is
                // selected again.
                LoadDoc.RemoveAll();
                rootNode = LoadDoc.CreateElement(@"BRIVERIA_ROG_GAMING_CENTER");
                LoadDoc.AppendChild(rootNode);
            }
        }

        public void Close()
        {
            // Only the document is dropped. Afterwards FlushXml, GetBytes and RemoveAll do
            // nothing, while rootNode and the selection are left as they were.
            LoadDoc = null;
        }
    }
}
