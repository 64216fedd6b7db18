/*
 * Holds a radio-button tile's text, checked state, button enabled state, docking-only text
 * visibility, radio type and ID, mostly in a view model taken once from DataContext. Four
 * dependency properties feed XAML and bindings: each change callback casts or converts the new
 * value and writes it through the CLR property of the same name into the view model. The getters
 * read back from the view model. GroupName lives on the ROGRadioButton element instead, and two
 * events attach handlers straight onto the view model's delegates. Most members tolerate a null
 * view model, but ID and ROGRadioChoosedEvent throw.
 */
using OblaNix.Unit.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;

namespace OblaNix.Unit.View
{
    /// <summary>
    /// ROGRadioTile.xaml 的互動邏輯
    /// </summary>
    public partial class ROGRadioTile : UserControl
    {
        /// <summary>
        /// Captured once after InitializeComponent. A DataContext of another type leaves it null,
        /// and a later DataContext change is not seen.
        /// </summary>
        private ROGRadioTile_ViewModel AttachedViewModel;

        #region DependencyProperty

        public static readonly DependencyProperty DisplayTextProperty =
            DependencyProperty.Register(
                "DisplayText",
                typeof(string),
                typeof(ROGRadioTile),
                new PropertyMetadata("", DisplayTextChangedEvent)
            );

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(
                "IsChecked",
                typeof(Boolean),
                typeof(ROGRadioTile),
                new PropertyMetadata(false, IsCheckedChangedEvent)
            );

        /// <summary>
        /// Defaults to true, yet the CLR getter returns false when there is no view model, so the
        /// dependency value and the getter can disagree.
        /// </summary>
        public static readonly DependencyProperty IsEnableButtonProperty =
            DependencyProperty.Register(
                "IsEnableButton",
                typeof(Boolean),
                typeof(ROGRadioTile),
                new PropertyMetadata(true, IsEnableButtonChangedEvent)
            );
        /// <summary>
        /// Defaults to Hidden, the same value the CLR getter falls back to with no view model.
        /// </summary>
        public static readonly DependencyProperty VisibilityDockingOnlyTextProperty =
            DependencyProperty.Register(
                "VisibilityDockingOnlyText",
                typeof(Visibility),
                typeof(ROGRadioTile),
                new PropertyMetadata(Visibility.Hidden, VisibilityDockingOnlyTextChangedEvent)
            );

        private static void IsEnableButtonChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ROGRadioTile selectedImage = dependencyObject as ROGRadioTile;
            if (selectedImage != null && args.NewValue != null)
            {
                // The direct cast relies on WPF having checked the value against the registered
                // Boolean type before this callback runs.
                selectedImage.IsEnableButton = (Boolean)args.NewValue;
            }
        }

        private static void VisibilityDockingOnlyTextChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ROGRadioTile roGRadioTile = dependencyObject as ROGRadioTile;
            if (roGRadioTile != null && args.NewValue != null)
            {
                // Every change is copied into the view model's DockingVisibility, so the view
                // model, not the dependency property, holds the current state.
                roGRadioTile.VisibilityDockingOnlyText = (Visibility)args.NewValue;
            }
        }

        private static void IsCheckedChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ROGRadioTile roGRadioTile = dependencyObject as ROGRadioTile;
            if (roGRadioTile != null && args.NewValue != null)
            {
                // WPF calls this only on a change, so the default false is never pushed into the
                // view model's ROGIsChecked this way.
                roGRadioTile.IsChecked = (Boolean)args.NewValue;
            }
        }

        /// <summary>
        /// Called a value of property changed
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="args"></param>
        private static void DisplayTextChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ROGRadioTile roGRadioTile = dependencyObject as ROGRadioTile;
            if (roGRadioTile != null && args.NewValue != null)
            {
                // A null new value is skipped, so clearing the text through the dependency
                // property leaves the old text in the view model.
                roGRadioTile.DisplayText = args.NewValue.ToString();
            }
        }

        public Visibility VisibilityDockingOnlyText
        {
            set
            {
                if (this.AttachedViewModel != null)
                {
                    this.AttachedViewModel.DockingVisibility = value;
                }
            }
            get
            {
                if (this.AttachedViewModel != null)
                {
                    return this.AttachedViewModel.DockingVisibility;
                }

                return System.Windows.Visibility.Hidden;
            }
        }
        #endregion

        public event ROGRadioChoosedHandler ROGRadioChoosedEvent
        {
            add
            {
                // Unguarded, unlike UserChangedDataEvent below, so subscribing with no view model
                // throws instead of being ignored.
                AttachedViewModel.g_ROGRadioChoosedEvent += value;
            }
            remove
            {
                AttachedViewModel.g_ROGRadioChoosedEvent -= value;
            }
        }

        public event UserChangeDataHandler UserChangedDataEvent
        {
            add
            {
                // With no view model the handler is dropped silently and will never be called.
                if (AttachedViewModel != null)
                {
                    AttachedViewModel.g_UserChangeDataHandler += value;
                }
            }
            remove
            {
                if (AttachedViewModel != null)
                {
                    AttachedViewModel.g_UserChangeDataHandler -= value;
                }
            }
        }

        public ROGRadioTile()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            AttachedViewModel = this.DataContext as ROGRadioTile_ViewModel;
        }

        /// <summary>
        /// Write-only: it is forwarded to the view model's SetRadioType and cannot be read back
        /// through this control.
        /// </summary>
        public int ROGRatioType
        {
            set
            {
                if (this.AttachedViewModel != null)
                {
                    this.AttachedViewModel.SetRadioType = value;
                }
            }
        }

        /// <summary>
        /// Use this value for setting button enabled or disabled
        /// </summary>
        public Boolean IsEnableButton
        {
            get
            {
                if (this.AttachedViewModel != null)
                {
                    return this.AttachedViewModel.SettingButtonStatus;
                }

                // The fallback false differs from the dependency default of true.
                return false;
            }
            set
            {
                if (this.AttachedViewModel != null)
                {
                    this.AttachedViewModel.SettingButtonStatus = value;
                }
            }
        }

        public string DisplayText
        {
            get
            {
                if (this.AttachedViewModel != null)
                {
                    return this.AttachedViewModel.DisplayText;
                }
                return string.Empty;
            }
            set
            {
                if (this.AttachedViewModel != null)
                {
                    this.AttachedViewModel.DisplayText = value;
                }
            }
        }

        public int ID
        {
            get
            {
                // Not null-guarded, so reading or writing ID throws when no view model was found.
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
                // Kept on the element from the XAML rather than in the view model, so it works
                // even with no view model.
                this.ROGRadioButton.GroupName = value;
            }
            get
            {
                return this.ROGRadioButton.GroupName;
            }
        }

        public Boolean IsChecked
        {
            get
            {
                if (this.AttachedViewModel != null)
                {
                    // Reads ROGIsChecked from the view model, which the IsChecked dependency
                    // callback keeps updated.
                    return this.AttachedViewModel.ROGIsChecked;
                }

                return false;
            }
            set
            {
                if (this.AttachedViewModel != null)
                {
                    this.AttachedViewModel.ROGIsChecked = value;
                }
            }
        }
    }
}
