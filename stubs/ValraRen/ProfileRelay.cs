// Stand-in for the relay of the Aura, Aura Core and UWP Macro Key applications (their profile lists and the profile they
// apply), which cannot be had here. It knows no profile list; the profile set for an application is kept in memory and
// reported back as the applied one.
using System.Collections.Generic;
using ValraRenLibrary;

namespace ValraRenCommonLibrary
{
    internal static class ProfileRelay
    {
        private static readonly Dictionary<ProfileTypeEnum, string> g_AppliedProfile = new Dictionary<ProfileTypeEnum, string>();

        public static bool SetApplyProfile(ProfileTypeEnum ProfileType, string ProfileID)
        {
            lock (g_AppliedProfile)
            {
                g_AppliedProfile[ProfileType] = ProfileID;
            }
            return true;
        }

        public static bool GetApplyProfileList(ProfileTypeEnum ProfileType, out List<ProfileInfo> ProfileList)
        {
            ProfileList = new List<ProfileInfo>();
            return true;
        }

        public static string GetApplyProfileName(ProfileTypeEnum ProfileType)
        {
            string ProfileID;
            lock (g_AppliedProfile)
            {
                g_AppliedProfile.TryGetValue(ProfileType, out ProfileID);
            }
            return string.IsNullOrEmpty(ProfileID) ? "None" : ProfileID;
        }
    }
}
