/*
 * Exposes a radio-button dot whose ID, checked state and choose event live in a view model taken
 * once from DataContext, while GroupName goes straight to the ROGRadioButton element from the
 * XAML. No member checks for a null view model, so a DataContext of another type makes every
 * member except GroupName throw.
 */
using OblaNix.Unit.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ROGPageDot.xaml 的互動邏輯
    /// </summary>
    public partial class ROGPageDot : UserControl
    {
        private ROGPageDot_ViewModel AttachedViewModel;
        
        public ROGPageDot()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            AttachedViewModel = this.DataContext as ROGPageDot_ViewModel;
        }

        public event ROGRadioChoosedHandler ROGRadioChoosedEvent
        {
            add
            {
                    AttachedViewModel.g_ROGRadioChoosedEvent += value;
            }
            remove
            {
                    AttachedViewModel.g_ROGRadioChoosedEvent -= value;
            }
        }

        public int ID
        {
            get
            {
                return AttachedViewModel.ID;
            }
            set
            {
                AttachedViewModel.ID = value;
            }
        }

        public string GroupName
        {
            set
            {
                // Not stored in the view model; it is read from and written to the element itself,
                // so it works even with no view model.
                this.ROGRadioButton.GroupName = value;
            }
            get
            {
                return this.ROGRadioButton.GroupName;
            }
        }

        public Boolean IsChecked
        {
            get { 
                return AttachedViewModel.IsChecked; 
            }
            set { 
                AttachedViewModel.IsChecked = value; 
            }
        }
    }
}
