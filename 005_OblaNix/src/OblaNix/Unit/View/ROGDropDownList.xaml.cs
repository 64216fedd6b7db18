/*
 * Wraps a drop-down list control around a view model taken once from DataContext, and forwards
 * every member to it: profiles are added or cleared there, the selection is read and written
 * there, and selection-changed handlers are attached straight to its delegate. Most members fall
 * back to a no-op, an empty string or -1 when there is no view model, but SetType does not.
 */
using OblaNix.Unit.ViewModel;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ROGDropDownList.xaml 的互動邏輯
    /// </summary>
    public partial class ROGDropDownList : UserControl
    {
        /// <summary>
        /// Captured once in the constructor, so replacing DataContext later does not change which
        /// view model the members talk to.
        /// </summary>
        private ROGDropDownList_ViewModel ViewModel;

        public ROGDropDownList()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Comes after InitializeComponent because a DataContext assigned in the XAML is set
            // there; a DataContext of another type leaves the field null.
            ViewModel = this.DataContext as ROGDropDownList_ViewModel;
        }

        /// <summary>
        /// Handlers are stored on the view model's delegate, so with no view model a subscription
        /// is silently dropped and nothing is ever raised to it.
        /// </summary>
        public event SelectedChangeHandler SelectedChangedEvent
        {
            add
            {
                if(ViewModel != null)
                {
                    ViewModel.g_SelectedChangHandler += value;
                }
            }
            remove
            {
                if (ViewModel != null)
                {
                    ViewModel.g_SelectedChangHandler -= value;               
                }
            }
        }

        public int SetType
        {
            get
            {
                // Not null-guarded like the other members, so this throws when no view model was
                // found.
                return ViewModel.SetType;
            }
            set
            {
                ViewModel.SetType = value;
            }
        }

        public string SelectedProfileID
        {
            get { 
                if(ViewModel != null)
                {
                  return  ViewModel.SelectedProfileID;                
                }
                
                return string.Empty;
            }
        }

        public string SelectedProfileName
        {
            get { 
                if(ViewModel != null)
                {
                  return  ViewModel.DropDownMenuText;                
                }

                return string.Empty;
            }
        }

        public void AddProfile(string ProfileName, string ProfileID)
        {
            if(ViewModel != null)
            {
                ViewModel.AddProfile(ProfileName, ProfileID);
            }
        }

        public void ClearProfile()
        {
            if(ViewModel != null)
            {
                ViewModel.ClearProfile();            
            }        
        }


        public int SelectedIndex
        {
            get
            {
               if(ViewModel != null)
               {
                    return ViewModel.SelectedIndex;               
               }
               // -1 stands for no selection when there is no view model.
               return -1;
            }
            set
            {
               if(ViewModel != null)
               {
                    ViewModel.SelectedIndex = value;               
               }
            }
        }
    }
}
