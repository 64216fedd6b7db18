/*
 * Exposes a launch tile's icon index, file path, profile index and admin flag by forwarding to the
 * view model taken from DataContext during construction. When that view model is absent, getters
 * return defaults (0, empty string, false) and setters and event subscriptions are ignored.
 */
using OblaNix.CommonHelper;
using OblaNix.Tile.ViewModel;
using OblaNix.Unit;
using OblaNix.Unit.View;
using System.Windows;
using System.Windows.Controls;

namespace OblaNix.Tile.View
{
    /// <summary>
    /// LaunchAppTile.xaml 的交互逻辑
    /// </summary>
    public partial class LaunchAppTile : UserControl
    {
        /// <summary>
        /// Captured once in the constructor, so a DataContext assigned later is never picked up and
        /// this stays null.
        /// </summary>
        private LaunchAppTile_ViewModel ViewModel = null;
        /// <summary>
        /// Forwards subscriptions to the view model's handler; a handler added while the view model
        /// is null is dropped, and removal likewise needs it non-null.
        /// </summary>
        public event UserChangeDataHandler UserChangedDataEvent
        {
            add
            {
                if (ViewModel != null)
                {
                    ViewModel.g_UserChangeDataHandler += value;
                }
            }//add
            remove
            {
                if (ViewModel != null)
                {
                    ViewModel.g_UserChangeDataHandler -= value;
                }
            }//remove
        }
        public LaunchAppTile()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Non-null only if InitializeComponent set DataContext to this view model type;
            // otherwise the as-cast yields null.
            ViewModel = this.DataContext as LaunchAppTile_ViewModel;

        }

        public int SelectedIconIndex
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.SelectIconIndex;
                return 0;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.SelectIconIndex = value;
            }
        }

        public string SelectedFilePath
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.SelectedFilePath;
                return string.Empty;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.SelectedFilePath = value;
            }
        }
        public int ProfileIndex
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.ProfileIndex;
                return 0;
            }
            set
            {
                if (ViewModel != null)
                    ViewModel.ProfileIndex = value;
            }
        }

        /// <summary>
        /// Has no setter; the value comes only from the view model, and is false without one.
        /// </summary>
        public bool RequiredAdmin
        {
            get
            {
                if (ViewModel != null)
                    return ViewModel.RequiredAdmin;
                return false;
            }
        }

    }
}
