/*
 * Wraps a drop-down of decimal values, forwarding adds, lookups and a data-change event to the
 * view model taken from DataContext after InitializeComponent. Each member checks for a missing
 * view model and falls back to a neutral result: 0, -1, null, or no action.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit.ViewModel;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ELVAVELDropDownList3.xaml 的互動邏輯
    /// </summary>
    public partial class ELVAVELDropDownList3 : UserControl
    {
        public ELVAVELDropDownList3()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;

            ViewModel = this.DataContext as ELVAVELDropDownList3_ViewModel;
        }

        private ELVAVELDropDownList3_ViewModel ViewModel;

        /// <summary>
        /// UserChangedDataEvent: 
        /// </summary>
        public event DataChangeHandler UserChangedDataEvent
        {
            // Without a view model the handler is not kept, so it never fires.
            add
            {
                if(ViewModel != null)
                    ViewModel.g_DataChangeHandler += value;
            }
            remove
            {
                if(ViewModel != null)
                    ViewModel.g_DataChangeHandler -= value;
            }
        }

        /// <summary>
        /// Held in the view model's g_EventID and reads 0 when there is no view model.
        /// </summary>
        public int EventID
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.g_EventID;
                return 0;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.g_EventID = value;
            }
        }

        public void AddData(decimal ProfileName)
        {
            if (ViewModel != null)
                ViewModel.AddData(ProfileName);
        }

        /// <summary>
        /// Returns -1 without a view model; otherwise it returns the view model's own result.
        /// </summary>
        public int FindItem(decimal FindValue)
        {
            if(ViewModel != null)
                return ViewModel.FindItem(FindValue);
            return -1;
        }

        public object GetItem(int ItemIndex)
        {
            // A negative index gives null before reaching the view model, while a too-large index
            // is passed on unchanged.
            if(ViewModel != null && ItemIndex >= 0)
                return ViewModel.GetItem(ItemIndex);
            return null;
        }



    }
}
