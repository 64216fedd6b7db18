// Stand-in for the Evritra platform's OC button, a toggle switch that the vendor's BIOS reports through
// WMI events. None can be had here: the switch stands in the Evritra folder's sim.xml (the file of the
// utility's simulation mode), as <ocButton enabled="true"/>; without it the switch is off. A change of
// the file is a press.
namespace BravaRex.XtuApplication.EvritraUtility
{
    using System;
    using System.IO;
    using System.Xml.Linq;
    using BravaRex.Common;

    public class OcButton : IOcButton
    {
        private static readonly string SimFilePath = Path.Combine(FileSystemCommon.XtuDataDirectory, "Evritra", "sim.xml");

        private FileSystemWatcher watcher;

        public event Action<bool> OcEnabledChanged = state => { };

        public bool OcEnabled { get; private set; }

        public void StartMonitoring()
        {
            this.EvaluateButtonState();
            if (this.watcher == null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(SimFilePath));
                this.watcher = new FileSystemWatcher(Path.GetDirectoryName(SimFilePath), Path.GetFileName(SimFilePath));
                this.watcher.Changed += (sender, args) => this.EvaluateButtonState();
                this.watcher.Created += (sender, args) => this.EvaluateButtonState();
                this.watcher.Deleted += (sender, args) => this.EvaluateButtonState();
                this.watcher.EnableRaisingEvents = true;
            }
        }

        public void EvaluateButtonState()
        {
            bool enabled = false;
            try
            {
                XElement button = File.Exists(SimFilePath) ? XDocument.Load(SimFilePath).Root.Element("ocButton") : null;
                enabled = button != null && (bool)button.Attribute("enabled");
            }
            catch (Exception ex)
            {
                Log.LogError(ex + "Exception caught reading the OC button state; it is read as off");
            }

            if (enabled != this.OcEnabled)
            {
                this.OcEnabled = enabled;
                this.OcEnabledChanged(enabled);
            }
        }
    }
}
