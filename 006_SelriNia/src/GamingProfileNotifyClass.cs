/*
 * Builds payloads describing three gaming profiles, each with a display name and an icon, and
 * keeps the icon bytes open as streams for the caller to read afterwards. GetGamingProfileInfo
 * produces the full set and fills a caller-owned status table with each profile's name and an icon
 * fingerprint. GetChangeGamingProfile rereads the settings, compares them with that table, emits
 * only profiles whose name or icon differ, and updates the table. Both methods first release any
 * earlier streams and reload the UI resource assembly. HaveProfileIconResource then rewinds a
 * stream, and GetProfileIconResource reads it in chunks.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;

using ValraRenXMLHelper.ROGGamingProfileXmlHelper;

using System.Resources;
using System.Globalization;
using System.Windows;
using System.Security.Cryptography;

namespace SelriNia
{
    public class GamingProfileNotifyClass
    {
        private String DataDirectory;
        private string g_UsedUIResource;
        /// <summary>
        /// Built-in icon resource names indexed by icon number 1 to 3; slot 0 holds an empty name.
        /// </summary>
        private String[] DefaultIcon = new String[4]
        {
            "",
            "Image/briveria_rog_ic_gamingprofile1.png",
            "Image/briveria_rog_ic_gamingprofile2.png",
            "Image/briveria_rog_ic_gamingprofile3.png"
        };

        private String DefaultFormateString = "Profile {0}";
        private Assembly asm = null;
        private System.Resources.ResourceSet res = null;
        private HashAlgorithm ha = null;
        /// <summary>
        /// Icon streams indexed by profile number 1 to 3; slot 0 is never filled, so
        /// HaveProfileIconResource(0) returns false.
        /// </summary>
        private Stream[] IconUMS = new Stream[4];

        public GamingProfileNotifyClass(string UsedUIResource = "ROG_UIResource_HD")
        {
            // Custom icons are read from this folder as the profile number plus .png; for example,
            // profile 2 reads 2.png.
            DataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\ASUS\ROGGamingCenter\GameProfile\";
            g_UsedUIResource = @"\" + UsedUIResource + ".dll";

            // A localized "Profile" string, when found, replaces the "Profile {0}" format used for
            // unnamed profiles. String.Format returns a string without {0} unchanged, so all
            // unnamed profiles would then share that text.
            string DefaultName = GetDefaultProfileName();
            if (!String.IsNullOrEmpty(DefaultName))
                DefaultFormateString = DefaultName;
        }

        ~GamingProfileNotifyClass()
        {
            UnInitiaClass();
        }

        /// <summary>
        /// Closes icon streams from slot 1 upward and releases the hash and resource set. It runs
        /// at the start of each Get method, on failure, and from the finalizer; it can repeat
        /// because each field is checked and then cleared.
        /// </summary>
        public void UnInitiaClass()
        {
            if (IconUMS != null)
            {
                for (int i = 1; i < IconUMS.Length; i++)
                {
                    if (IconUMS[i] != null)
                        IconUMS[i].Close();
                    IconUMS[i] = null;
                }
            }

            if (ha != null)
            {
                ha.Clear();
                ha.Dispose();
            }
            if (res != null)
                res.Dispose();

            ha = null;
            res = null;
            asm = null;
        }

        private string GetDefaultProfileName()
        {
            try
            {
                // A missing culture file, a missing key or any other exception yields null, so the
                // built-in format stays in use.
                var resourceLocater = new Uri("../Language/" + System.Globalization.CultureInfo.CurrentUICulture.Name + ".xaml", UriKind.Relative);
                var resourceDictionary = Application.LoadComponent(resourceLocater) as ResourceDictionary;

                if (resourceDictionary != null)
                    return resourceDictionary["Profile"].ToString();
            }
            catch (Exception)
            {
            }

            return null;
        }
        /// <summary>
        /// InitialProfileStatus needs rows up to index 3 and two columns. Column 0 receives the
        /// name; column 1 receives the icon number as text, or an MD5 hex string when the icon came
        /// from a custom file or from the per-profile fallback.
        /// </summary>
        public byte[] GetGamingProfileInfo(ref String[,] InitialProfileStatus)
        {
            int Icon;
            string ProfileName = null;

            try
            {

                ROGGamingProfileNotifyXmlHelper Info = new ROGGamingProfileNotifyXmlHelper();
                string FileName = null;

                UnInitiaClass();

                asm = Assembly.LoadFile(Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + g_UsedUIResource);
                res = new System.Resources.ResourceSet(asm.GetManifestResourceStream(asm.GetManifestResourceNames()[0]));
                ha = MD5.Create();

                GamingProfileXmlHelper xml = new GamingProfileXmlHelper(@"GamingProfile.xml");
                for (int i = 1; i <= 3; i++)
                {
                    xml.SelectProfileIndex = i;
                    ProfileName = xml.ProfileName;
                    if (String.IsNullOrEmpty(ProfileName))
                        ProfileName = String.Format(DefaultFormateString, i);

                    Info.AddElement("Profile" + i.ToString());
                    Info.ProfileIndex = i.ToString();

                    InitialProfileStatus[i, 0] = ProfileName;
                    Info.ProfileName = ProfileName;

                    Icon = xml.LaunchApplicationIconIndex;
                    InitialProfileStatus[i, 1] = Icon.ToString();

                    // Icon number 4 selects a custom PNG. Hashing leaves its stream at the end, so
                    // HaveProfileIconResource must rewind it before reading.
                    if (Icon == 4) //self define Image
                    {
                        FileName = DataDirectory + i + ".png";
                        if (File.Exists(FileName))
                        {
                            IconUMS[i] = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                            if (IconUMS[i].CanRead)
                            {
                                Info.IconSize = IconUMS[i].Length;
                                InitialProfileStatus[i, 1] = BitConverter.ToString(ha.ComputeHash(IconUMS[i]));
                            }
                        }
                    }
                    if (IconUMS[i] == null)
                    {
                        // Icon numbers 1 to 3 pick that built-in image; anything else falls back
                        // to the profile's own slot. For example, icon 0 on profile 3 loads the
                        // third image and records its hash.
                        IconUMS[i] = res.GetObject(DefaultIcon[(Icon > 0 && Icon < 4) ? Icon : i], true) as UnmanagedMemoryStream;
                        if (IconUMS[i] == null)
                        {
                            Info.IconSize = 0;
                        }
                        else
                        {
                            Info.IconSize = IconUMS[i].Length;
                            if (!(Icon > 0 && Icon < 4))
                                InitialProfileStatus[i, 1] = BitConverter.ToString(ha.ComputeHash(IconUMS[i]));
                        }
                    }
                }
                return Info.GetBytes();
            }
            catch (System.Exception)
            {
                // Any exception releases everything and returns null rather than a partial
                // payload.
                UnInitiaClass();
            }
            return null;
        }

        /// <summary>
        /// Expects the table filled by GetGamingProfileInfo and updates it in place, so each call
        /// reports only changes since the previous one; it returns null when nothing changed or on
        /// error.
        /// </summary>
        public byte[] GetChangeGamingProfile(string[,] InitialProfileStatus)
        {
            int Icon = 0;
            string ProfileName = null;
            string checkFile = null;
            long ChangeSize = 0;

            try
            {

                ROGGamingProfileNotifyXmlHelper Info = new ROGGamingProfileNotifyXmlHelper();
                string FileName = null;

                UnInitiaClass();

                asm = Assembly.LoadFile(Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + g_UsedUIResource);
                res = new System.Resources.ResourceSet(asm.GetManifestResourceStream(asm.GetManifestResourceNames()[0]));
                ha = MD5.Create();

                GamingProfileXmlHelper xml = new GamingProfileXmlHelper(@"GamingProfile.xml");
                for (int i = 1; i <= 3; i++)
                {
                    xml.SelectProfileIndex = i;

                    ChangeSize = 0;
                    checkFile = null;

                    ProfileName = xml.ProfileName;
                    if (String.IsNullOrEmpty(ProfileName))
                        ProfileName = String.Format(DefaultFormateString, i);

                    Icon = xml.LaunchApplicationIconIndex;
                    if (Icon == 4) //self define Image
                    {
                        FileName = DataDirectory + i + ".png";
                        if (File.Exists(FileName))
                        {
                            IconUMS[i] = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                            if (IconUMS[i].CanRead)
                            {
                                checkFile = BitConverter.ToString(ha.ComputeHash(IconUMS[i]));
                                // A matching hash means the custom icon is unchanged, so
                                // ChangeSize stays 0 and the stream is closed below.
                                if (checkFile != InitialProfileStatus[i, 1])
                                {
                                    IconUMS[i].Position = 0;
                                    InitialProfileStatus[i, 1] = checkFile;
                                    ChangeSize = IconUMS[i].Length;
                                }
                            }
                            if (ChangeSize == 0) //recover default Icon
                            {
                                IconUMS[i].Close();
                                IconUMS[i] = null;
                            }
                        }
                    }
                    else
                    {
                        // For example, a profile stored as "2" that still reads 2 is skipped,
                        // while one stored as a hash that now reads 2 reloads DefaultIcon[2]. A
                        // number outside 0 to 3 fails the array index, and the call returns null.
                        if (InitialProfileStatus[i, 1] != Icon.ToString())
                        {
                            IconUMS[i] = res.GetObject(DefaultIcon[Icon], true) as UnmanagedMemoryStream;
                            if (IconUMS[i] == null) //recover default Icon
                            {
                                InitialProfileStatus[i, 1] = null;
                                ChangeSize = 0;
                            }
                            else
                            {
                                InitialProfileStatus[i, 1] = Icon.ToString();
                                ChangeSize = IconUMS[i].Length;
                            }
                        }
                    }
                    // A profile is emitted when its icon changed or its name differs from the
                    // table; IconSize is set only for a changed icon.
                    if (ChangeSize > 0 || ProfileName != InitialProfileStatus[i, 0])
                    {
                        Info.AddElement("Profile" + i.ToString());
                        Info.ProfileIndex = i.ToString();

                        InitialProfileStatus[i, 0] = ProfileName;
                        Info.ProfileName = ProfileName;
                        if (ChangeSize > 0)
                            Info.IconSize = ChangeSize;
                    }
                }
                if (Info.Count > 0)
                    return Info.GetBytes();
            }
            catch (System.Exception)
            {
                UnInitiaClass();
            }
            return null;
        }

        /// <summary>
        /// Returns the number of bytes read, which is 0 at the end of the stream or when the slot
        /// holds no icon.
        /// </summary>
        public int GetProfileIconResource(int ProfileIndex, byte[] buffer, int offset, int count)
        {
            if (IconUMS[ProfileIndex] != null)
                return IconUMS[ProfileIndex].Read(buffer, offset, count);
            return 0;
        }
        /// <summary>
        /// Rewinds the stream so that GetProfileIconResource reads from the first byte; slots out
        /// of range or empty return false.
        /// </summary>
        public bool HaveProfileIconResource(int ProfileIndex)
        {
            if (ProfileIndex < 0 || ProfileIndex > 3)
                return false;
            if (IconUMS[ProfileIndex] == null)
                return false;

            IconUMS[ProfileIndex].Position = 0;
            return true;
        }
    }
}
