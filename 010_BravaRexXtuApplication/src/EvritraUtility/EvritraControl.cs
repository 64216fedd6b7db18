using BravaRex.Common;
using BravaRex.HardwareAccess;
using Unity;
using System;
using System.IO;
using System.Xml.Linq;

namespace BravaRex.XtuApplication.EvritraUtility
{
    /// <summary>
    /// See IEvritraControl for interface details
    /// </summary>
    class EvritraControl: IEvritraControl
    {
        private readonly IRegistryAbstraction                   registryAbstraction;
        private readonly IEvritraControlAccess                             controlAccess;

        // Directory that stores sim file and supported profiles
        private static readonly string                          EvritraConfigDirectory = Path.Combine(FileSystemCommon.XtuDataDirectory, "Evritra");

        // Path to the sim file that will be loaded to simulation profile
        private static readonly string                          EvritraSimFilePath = Path.Combine(EvritraConfigDirectory, "sim.xml");

        /// <summary>
        /// Initialize a <see cref="EvritraControl"/> instance
        /// </summary>
        public EvritraControl(IRegistryAbstraction registry, IEvritraControlAccess controlAccess)
        {
            Contract.Assert(registry != null, "registry must not be null");
            Contract.Assert(controlAccess != null, "controlAccess must not be null");

            this.registryAbstraction = registry;
            this.controlAccess = controlAccess;
        }

        /// <summary>
        /// True if OC access is supported by the platform, false otherwise
        /// </summary>
        public bool ControlSupported
        {
            get;
            private set;
        }

        /// <summary>
        /// The number of profile levels supported by the evritra firmware
        /// </summary>
        public int MaximumAllowedProfile
        {
            get;
            private set;
        }

        /// <summary>
        /// Initialize our state / interfaces etc
        /// </summary>
        [InjectionMethod]
        public void Initialize()
        {
            // Initialize our state variables
            this.ControlSupported = false;
            // Defaults until a source is read: unsupported, maximum -1. EvritraApp treats a
            // maximum of 0 or less as having no valid profiles.
            this.MaximumAllowedProfile = -1;

            // Determine whether to use the simulation BIOS interface
            if (registryAbstraction.EvritraOcDebug)
            {
                try
                {
                    // Load and parse the simulation file
                    XDocument       simFile = XDocument.Load(EvritraSimFilePath);
                    XElement        rootNode = simFile.Root;

                    // Read the maximum profile node
                    this.MaximumAllowedProfile = System.Convert.ToInt32(rootNode.Element("maximumProfile").
                        Attribute("value").Value);

                    // Read the system supported node
                    this.ControlSupported = System.Convert.ToBoolean(rootNode.Element("systemIdentification").
                        Attribute("supported").Value);
                }
                catch (Exception ex)
                {
                    Log.LogError(ex.ToString() + "Exception caught attempting to load evritra simulation file");
                    // Both are reset because the maximum may already have been read before the
                    // supported flag failed.
                    this.MaximumAllowedProfile = -1;
                    this.ControlSupported = false;
                }

                // With the simulation in use the hardware interface is skipped
                return;
            }

            Log.LogInformation("LC -> Reading control information");
            try
            {
                this.ControlSupported = controlAccess.GetUtilitySupportFlag();
                Log.LogInformation("Evritra Control Supported: {0}", ControlSupported);
                // The maximum is read only when supported. Otherwise it stays -1.
                if (this.ControlSupported == true)
                {
                    this.MaximumAllowedProfile = (int)controlAccess.GetMaximumProfile();
                    Log.LogInformation("Evritra Maximum Profile: {0}", MaximumAllowedProfile);
                }
            }
            catch (Exception ex)
            {
                Log.LogError(ex.ToString() + "Exception caught attempting to load LOKOC configuration");
                // Both are reset because the supported flag may already be true when reading the
                // maximum throws.
                this.MaximumAllowedProfile = -1;
                this.ControlSupported = false;
            }
        }

        /// <summary>
        /// Get the Firmware status of the lighting
        /// </summary>
        public uint GetLightingColor()
        {
            return controlAccess.GetActiveLedColor();
        }

        /// <summary>
        /// Set the Firmware status of the lighting
        /// </summary>
        /// <param name="color">
        /// 24-bit 0xRRGGBB value for red / green / blue color - black is all zeros
        /// </param>
        public void SetLightingColor(UInt32 color)
        {
            // For example, 0xFF8000 is logged as "FF8000h".
            Log.LogInformation("LC->SetLightingColor({0:X}h)", color);
            controlAccess.SetActiveLedColor(color);
        }
    }
}
