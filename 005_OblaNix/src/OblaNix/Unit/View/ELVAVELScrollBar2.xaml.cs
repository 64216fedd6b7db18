/*
 * Exposes a scroll bar whose double-valued range and current value are held in its view model,
 * read from DataContext right after InitializeComponent. It declares no dependency properties, so
 * values arrive only through these CLR wrappers and cannot be binding targets. Setting
 * CurrentValue stores the value and then repositions the dot.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit.ViewModel;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ELVAVELScrollBar2.xaml 的互動邏輯
    /// </summary>
    public partial class ELVAVELScrollBar2 : UserControl
    {
        public ELVAVELScrollBar2()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;

            ViewModel = this.DataContext as ELVAVELScrollBar2_ViewModel;
        }

        private ELVAVELScrollBar2_ViewModel ViewModel;

        public event ScrollBarChangeHandler ScrollBarChangedEvent
        {
            add
            {
                // Without a view model the handler is discarded, so it never fires.
                if (ViewModel != null)
                    ViewModel.g_ScrollBarChangeEvent += value;
            }
            remove
            {
                if (ViewModel != null)
                    ViewModel.g_ScrollBarChangeEvent -= value;
            }
        }

        public string GroupName
        {
            get
            {
                // Reads empty when no view model was found.
                if (ViewModel != null)
                    return ViewModel.GroupName;
                return string.Empty;
            }
            set { if (ViewModel != null) ViewModel.GroupName = value; }
        }

        public int EventID
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.EventID;
                return 0;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.EventID = value;
            }
        }

        public double MinimumValue
        {
            get
            {
                // Reads 0 without a view model, which looks the same as a real minimum of 0.
                if (ViewModel != null)
                    return ViewModel.MinimumValue;
                return 0;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.MinimumValue = value;
            }
        }

        public double CurrentValue
        {
            set 
            {
                // There is no equality check here: every assignment, even of the current value,
                // stores it and calls AjustDotPosition again. Example: setting 2.5 twice
                // repositions the dot twice with 2.5.
                if (ViewModel != null)
                {
                    ViewModel.CurrentValue = value;
                    ViewModel.AjustDotPosition(value);
                }
            }
            get
            {
                if (ViewModel != null)
                    return ViewModel.CurrentValue;
                return 0;
            }
        }

        public double MaximumValue
        {
            get
            {
                // Reads 0 without a view model, the same as a real maximum of 0.
                if (ViewModel != null)
                    return ViewModel.MaximumValue;
                return 0;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.MaximumValue = value;
            }
        }

    }
}
