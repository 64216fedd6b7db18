using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BravaRex.Common;

namespace BravaRex.XtuApplication.EvritraUtility
{
    /// <summary>
    /// The OC profile levels of the platform, read from Profiles.xml in the Evritra folder of the data
    /// directory: one profile element a level (level 1 is no OC), with its LED color (0xRRGGBB) and the
    /// control values the level proposes:
    /// &lt;profiles&gt;&lt;profile level="2" color="0xFF8000"&gt;&lt;control id="7" value="42" /&gt;&lt;/profile&gt;&lt;/profiles&gt;
    /// </summary>
    public class EvritraProfiles : IEvritraProfiles
    {
        private readonly Dictionary<int, XElement> profiles = new Dictionary<int, XElement>();

        public EvritraProfiles()
        {
            string profilesFile = Path.Combine(FileSystemCommon.XtuDataDirectory, "Evritra", "Profiles.xml");
            try
            {
                if (File.Exists(profilesFile))
                {
                    foreach (XElement profile in XDocument.Load(profilesFile).Root.Elements("profile"))
                    {
                        profiles[(int)profile.Attribute("level")] = profile;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LogError(ex + "Exception caught loading the evritra profiles " + profilesFile);
                profiles.Clear();
            }
        }

        /// <summary>
        /// The number of levels defined from level 1 on without a gap.
        /// </summary>
        public int ProfileLevelsSupported
        {
            get { return Enumerable.Range(1, profiles.Count).TakeWhile(profiles.ContainsKey).Count(); }
        }

        public IEnumerable<TuningProposal> GetProfile(int profileLevel)
        {
            XElement profile;
            if (!profiles.TryGetValue(profileLevel, out profile))
            {
                return new List<TuningProposal>();
            }

            return profile.Elements("control").Select(c => new TuningProposal
            {
                ControlId = (uint)c.Attribute("id"),
                ProposedValue = decimal.Parse((string)c.Attribute("value"), CultureInfo.InvariantCulture)
            }).ToList();
        }

        public uint GetProfileColor(int profileLevel)
        {
            XElement profile;
            return profiles.TryGetValue(profileLevel, out profile)
                ? Convert.ToUInt32((string)profile.Attribute("color"), 16)
                : 0;
        }
    }
}
