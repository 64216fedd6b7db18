/*
 * One profile entry for the drop-down list, carrying its name, ID and display size.
 */
using System;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.Model
{
    public class ProfileNameItem : BaseOblaNix_ViewModel, IEquatable<ProfileNameItem>
    {
        private string g_ProfileName;
        private string g_ProfileID;
        private double gItemWidth;
        private double gItemHeight;
        private int g_Type;
        public ProfileNameItem(int _Type) { g_Type = _Type; }
        public string ProfileID
        {
            set { g_ProfileID = value; }
            get { return g_ProfileID; }
        }
        public string ProfileName
        {
            set { g_ProfileName = value; }
            get { return g_ProfileName; }
        }
        public double ItemWidth
        {
            // Only the size properties raise change notifications, so bound item templates resize
            // live while name or ID changes after display are not pushed to bindings.
            set { gItemWidth = value;NotifyPropertyChanged("ItemWidth"); }
            get { return gItemWidth; }
        }
        public double ItemHeight
        {
            set { gItemHeight = value; NotifyPropertyChanged("ItemHeight"); }
            get { return gItemHeight; }
        }

        /// <summary>
        /// Equality is by ProfileName alone: two entries with the same name but different IDs or
        /// types compare equal.
        /// </summary>
        public bool Equals(ProfileNameItem other)
        {
            if (other == null)
            {
                return false;
            }
            return (this.ProfileName == other.ProfileName);
        }
    }
}
