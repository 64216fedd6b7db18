using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ValraRenXMLHelper
{
    /// <summary>
    /// A trusted phone: it connects without asking the user again
    /// </summary>
    public class TrustDevice
    {
        public string DeviceName;
        public string DeviceMacAddress;
    }

    /// <summary>
    /// The trusted phones (TrustDevice.xml in the given folder), one element per phone; the file is stored
    /// AES-encrypted with a key bound to this machine
    /// </summary>
    public class TrustDeviceConfigure : XmlHelper
    {
        private const string TRUST_DEVICE_FILE_NAME = "TrustDevice.xml";
        private readonly string g_FilePath;

        public TrustDeviceConfigure(string BasePath, bool AlwaysCreate)
        {
            g_FilePath = Path.Combine(BasePath, TRUST_DEVICE_FILE_NAME);
            InitialXml(g_FilePath, AlwaysCreate);
        }

        public new int SelectedElementIndex
        {
            get { return base.SelectedElementIndex; }
            set { base.SelectedElementIndex = value; }
        }

        public string DeviceName
        {
            get { return GetAttributeValue("DeviceName"); }
            set { SetAttributeValue("DeviceName", value); }
        }

        public string MacAddress
        {
            get { return GetAttributeValue("MacAddress"); }
            set { SetAttributeValue("MacAddress", value); }
        }

        public new int AddElement(string NodeName, bool IsSelectElement)
        {
            return base.AddElement(NodeName, IsSelectElement);
        }

        public void ClearAllData()
        {
            RemoveAll();
        }

        public void SaveConfigureFileWithEncrypt()
        {
            using (Aes aes = CreateAes())
            {
                aes.GenerateIV();
                byte[] plain = GetBytes();
                byte[] cipher = aes.EncryptCbc(plain, aes.IV);
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(g_FilePath)));
                using (FileStream file = new FileStream(g_FilePath, FileMode.Create, FileAccess.Write))
                {
                    file.Write(aes.IV, 0, aes.IV.Length);
                    file.Write(cipher, 0, cipher.Length);
                }
            }
        }

        protected override byte[] ReadXmlFile(string filePath)
        {
            byte[] stored = File.ReadAllBytes(filePath);
            using (Aes aes = CreateAes())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(stored, iv, iv.Length);
                return aes.DecryptCbc(new ReadOnlySpan<byte>(stored, iv.Length, stored.Length - iv.Length), iv);
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes("BRIVERIA ROG Gaming Center trusted devices/" + Environment.MachineName));
            return aes;
        }
    }
}
