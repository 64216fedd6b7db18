/*
 * Shows a list of profile names that code can fill, select by profile ID and read back. Items are
 * added and cleared through the view model taken from DataContext after InitializeComponent.
 * Selection is done directly on the DropDownListItem list and the DropDownListText label. Event
 * subscriptions are stored on the view model. SetProfileID turns on the view model's
 * IsInitialValue flag just before it changes the selection.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit.Model;
using OblaNix.Unit.ViewModel;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ELVAVELDropDownList2.xaml 的互動邏輯
    /// </summary>
    public partial class ELVAVELDropDownList2 : UserControl
    {
        public ELVAVELDropDownList2()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;

            // Captured once after InitializeComponent, so the markup's DataContext decides it, and
            // a DataContext assigned later is not seen here.
            ViewModel = this.DataContext as ELVAVELDropDownList2_ViewModel;
        }

        private ELVAVELDropDownList2_ViewModel ViewModel;

        /// <summary>
        /// UserChangedDataEvent:
        /// </summary>
        public event UserChangeDataHandler UserChangedDataEvent
        {
            // With no view model the handler is not stored anywhere, so it is never called.
            add
            {
                if (ViewModel != null)
                    ViewModel.g_UserChangeDataHandler += value;
            }
            remove
            {
                if (ViewModel != null)
                    ViewModel.g_UserChangeDataHandler -= value;
            }
        }

        public event SelectedChangeHandler SelectedChangedEvent
        {
            add
            {
                if (ViewModel != null)
                    ViewModel.g_SelectedChangHandler += value;
            }
            remove
            {
                if (ViewModel != null)
                    ViewModel.g_SelectedChangHandler -= value;
            }
        }

        public int SetType
        {
            get { return ViewModel.SetType; }
            set { ViewModel.SetType = value; }
        }

        /// <summary>
        /// Add ProfileItem: with Profile Name and Profile ID
        /// </summary>
        /// <param name="ProfileName"></param>
        /// <param name="ProfileID"></param>
        public void AddProfile(string ProfileName, string ProfileID)
        {
            if (ViewModel != null)
                ViewModel.AddProfile(ProfileName, ProfileID);
        }

        /// <summary>
        /// Clear Profile
        /// </summary>
        public void ClearProfile()
        {
            if (ViewModel != null)
                ViewModel.ClearProfile();
        }

        /// <summary>
        /// SetProfileID: set current profile with profile id;
        /// if not finding profile id, set to 0
        /// </summary>
        /// <param name="ID"></param>
        public void SetProfileID(string ID)
        {
            // Stays 0 when no item matches, so an unknown ID selects the first entry. Example:
            // with IDs "A", "B", "C", the ID "B" gives Index 1 and the label shows B's name. The
            // ID "Z" gives 0 and leaves the label text as it was.
            int Index = 0;
            // IDs are compared with ordinal string equality and the loop stops at the first match,
            // so a duplicate ID selects the earliest item.
            for (int i = 0; i < DropDownListItem.Items.Count; i++)
            {
                ProfileNameItem Item = DropDownListItem.Items[i] as ProfileNameItem;
                if (Item.ProfileID == ID)
                {
                    DropDownListText.Content = Item.ProfileName;
                    Index = i;
                    break;
                }
            }

            /// if selectedindex is not changed, do not turn on ViewModel.IsInitialValue;
            /// otherwise, will trigger Event
            if (ViewModel != null && (DropDownListItem.SelectedIndex != Index))
            {
                ViewModel.IsInitialValue = true;
            }

			
            // Comes after the flag, so any handler run by this assignment already sees
            // IsInitialValue set.
            DropDownListItem.SelectedIndex = Index;
        }

        /// <summary>
        /// GetProfileID: get ID
        /// </summary>
        /// <returns></returns>
        public string GetProfileID()
        {
            // Stays empty when nothing is selected or the selected item is not a ProfileNameItem.
            string ID = string.Empty;
            ProfileNameItem SelectedItem = DropDownListItem.SelectedItem as ProfileNameItem;
            if (SelectedItem != null)
            {
                ID = SelectedItem.ProfileID;
            }
            return ID;
        }

    }
}
