using System;
using System.IO;
using System.Text;
using System.Xml;
using ValraRenXMLHelper;
using ValraRenXMLHelper.ELVAVELMachineInformationXMLHelper;
using ValraRenXMLHelper.ROGGamingProfileXmlHelper;
using ValraRenXMLHelper.ROGReleaseFileListXmlHelper;
using Xunit;

namespace ValraRen.Tests
{
    public class ValraRenXMLHelperTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ValraRenXMLHelperTests_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        // the release list as the program reads it, from a file of the test's folder
        private class ReleaseList : ReleaseFileListXmlHelper
        {
            public ReleaseList(string file, bool create) { Opened = InitialXml(file, create); }
            public bool Opened { get; }
        }

        [Fact]
        public void GamingProfileReloadsItsValuesPerProfile()
        {
            string file = Path.Combine(folder, "GamingProfile.xml");
            var profile = new GamingProfileXmlHelper(file);
            profile.SelectProfileIndex = 2;
            profile.ProfileName = "Raid";
            profile.LaunchApplicationIconIndex = 4;
            profile.IsDisableWinKey = true;
            profile.SplendidMode = 3;
            profile.AuraProfileID = "7";
            profile.FlushXml();

            var reloaded = new GamingProfileXmlHelper(file);
            reloaded.SelectProfileIndex = 2;
            Assert.Equal("Raid", reloaded.ProfileName);
            Assert.Equal(4, reloaded.LaunchApplicationIconIndex);
            Assert.True(reloaded.IsDisableWinKey);
            Assert.Equal(3, reloaded.SplendidMode);
            Assert.Equal("7", reloaded.AuraProfileID);

            // a profile never saved has the defaults: its own icon, Splendid 1, the Windows key on
            reloaded.SelectProfileIndex = 3;
            Assert.Equal(string.Empty, reloaded.ProfileName);
            Assert.Equal(2, reloaded.LaunchApplicationIconIndex);
            Assert.Equal(1, reloaded.SplendidMode);
            Assert.False(reloaded.IsDisableWinKey);
        }

        [Fact]
        public void ReleaseListReadsItsProcessesAndConfirmFlag()
        {
            string file = Path.Combine(folder, "ReleaseProcessList.xml");
            Directory.CreateDirectory(folder);
            var list = new ReleaseList(file, true);
            list.AddReleaseFile(new ReleaseFileProcess { FileIndex = "1", FullPath = @"C:\Tray\tray.exe", IconPath = "tray.png", GroupType = "SystemTray", ProcessType = "0", Title = "Tray" });
            list.AddReleaseFile(new ReleaseFileProcess { FileIndex = "2", FullPath = @"C:\App\app.exe", IconPath = "app.png", GroupType = "App", ProcessType = "1", Title = "App" });
            list.DisplayConfirmDialogMessage = false;
            list.FlushXml();

            var read = new ReleaseList(file, false);
            Assert.True(read.Opened);
            Assert.False(read.DisplayConfirmDialogMessage);
            Assert.True(read.GetReleaseFileList(out ReleaseFileProcess[] processes));
            Assert.Equal(2, processes.Length);
            Assert.Equal(@"C:\Tray\tray.exe", processes[0].FullPath);
            Assert.Equal("0", processes[0].ProcessType);
            Assert.Equal("App", processes[1].GroupType);
            Assert.Equal("App", processes[1].Title);

            // no list yet: nothing to release, and the confirmation is asked
            var missing = new ReleaseList(Path.Combine(folder, "none.xml"), false);
            Assert.False(missing.Opened);
            Assert.False(missing.GetReleaseFileList(out ReleaseFileProcess[] none));
            Assert.Null(none);
            Assert.True(missing.DisplayConfirmDialogMessage);
        }

        [Fact]
        public void TrustedDeviceIsSavedEncryptedAndReadBack()
        {
            var configure = new TrustDeviceConfigure(folder, true);
            Assert.True(configure.AddElement("_" + Guid.NewGuid(), true) >= 0);
            configure.DeviceName = "Pixel of Alice";
            configure.MacAddress = "a4:50:46:12:34:56";
            configure.SaveConfigureFileWithEncrypt();

            byte[] stored = File.ReadAllBytes(Path.Combine(folder, "TrustDevice.xml"));
            Assert.DoesNotContain("Pixel of Alice", Encoding.UTF8.GetString(stored));
            Assert.DoesNotContain("Pixel of Alice", Encoding.Unicode.GetString(stored));

            var read = new TrustDeviceConfigure(folder, false);
            Assert.Equal(1, read.Count);
            read.SelectedElementIndex = 0;
            Assert.Equal("Pixel of Alice", read.DeviceName);
            Assert.Equal("a4:50:46:12:34:56", read.MacAddress);

            // no trust list in another folder: no trusted device
            Assert.True(new TrustDeviceConfigure(Path.Combine(folder, "other"), false).Count <= 0);
        }

        [Fact]
        public void MachineInformationBuildsTheNestedXmlThePhoneReads()
        {
            var machine = new ELVAVELMachineInformation();
            Assert.True(machine.SelectElementWithCreate("DevInfo", true));
            machine.ProcessorName = "CPU X";
            machine.ELVAVELGaminCenterVersion = "1.2";
            Assert.True(machine.SelectElementWithCreate("Utility/TouchPad", true));
            machine.Status = "True";
            Assert.True(machine.SelectElementWithCreate("CPU/Core1", true));
            machine.Clock = "3000";
            Assert.False(machine.SelectElementWithCreate("GPU", false));
            Assert.True(machine.SelectElementWithCreate("Utility/TouchPad", false));
            Assert.Equal("True", machine.Status);

            var xml = new XmlDocument();
            xml.LoadXml(Encoding.UTF8.GetString(machine.GetBytes()));
            Assert.Equal("CPU X", xml.SelectSingleNode("/BRIVERIA_ROG_GAMING_CENTER/DevInfo/@ProcessorName").Value);
            Assert.Equal("1.2", xml.SelectSingleNode("/BRIVERIA_ROG_GAMING_CENTER/DevInfo/@ROGGaminCenterVersion").Value);
            Assert.Equal("True", xml.SelectSingleNode("/BRIVERIA_ROG_GAMING_CENTER/Utility/TouchPad/@Status").Value);
            Assert.Equal("3000", xml.SelectSingleNode("/BRIVERIA_ROG_GAMING_CENTER/CPU/Core1/@Clock").Value);
            Assert.Single(xml.SelectNodes("/BRIVERIA_ROG_GAMING_CENTER/Utility"));

            machine.RemoveAll();
            xml.LoadXml(Encoding.UTF8.GetString(machine.GetBytes()));
            Assert.False(xml.DocumentElement.HasChildNodes);
        }
    }
}
