/*
 * Code-behind for a gaming profile settings popup. It merges the HD or 4K resource dictionary
 * before InitializeComponent, casts DataContext to its view model, and clears its resources on
 * unload. It also lets a caller preselect an entry in ProfileSelectPanel, and it exposes whether
 * the view model reports the profile as updated.
 */
using WelnoDex.Common;
using ValraRen.TallaVan.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using OblaNix.CommonHelper;
namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// Interaction logic for GamingProfileSettingPanel.xaml
    /// </summary>
    public partial class GamingProfileSettingContent : UserControl, IROGPopupWindowContent
    {
        GamingProfileSettingContent_ViewModel ViewModel = null;

        public GamingProfileSettingContent()
        {
            ResourceDictionary ComponentDic = new ResourceDictionary();
            if (ELVAVELBase.IsHDResource == true)
                ComponentDic.Source = new System.Uri("pack://application:,,,/WelnoDex;Component/UIResource/ELVAVEL_UIResource_HD.xaml");
            else
                ComponentDic.Source = new System.Uri("pack://application:,,,/WelnoDex;Component/UIResource/ELVAVEL_UIResource_4K.xaml");

            this.Resources.MergedDictionaries.Add(ComponentDic);

            this.InitializeComponent();
            this.Loaded += BaseOblaNix_ViewModel.View_Loaded;
            // Direct cast: a DataContext of another type throws here, after the markup has already
            // been built.
            this.ViewModel = (GamingProfileSettingContent_ViewModel)this.DataContext;
        }

        public void CloseWindowEvent()
        {

        }

        /// <summary>
        /// Sets the selector's index directly; any exception raised by the assignment is swallowed,
        /// so this call itself never throws.
        /// </summary>
        public void SetDefaultProfile(int DefaultProfile)
        {
            try
            {
                this.ProfileSelectPanel.SelectedIndex = DefaultProfile;
            }
            catch (Exception e)
            {

            }
        }

        public void ContentWindowScale(double ScaleWidth, double ScaleHeight)
        {

        }

        public double getContentWidth()
        {
            if (this.ViewModel != null)
                return this.ViewModel.UserControlWidth;

            return 0;
        }

        public double getContentHeight()
        {
            if (this.ViewModel != null)
                return this.ViewModel.UserControlHeight;

            return 0;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Empties and releases the control's resources once it is unloaded.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.Resources != null)
                this.Resources.Clear();
            this.Resources = null;
        }

        /// <summary>
        /// Reports false when no view model exists, and otherwise the view model's own flag.
        /// </summary>
        public bool IsUpdatedProfile
        {
            get
            {
                if (this.ViewModel == null)
                    return false;

                return this.ViewModel.IsUpdatedProfile;
            }
        }

        public bool CanCloseWindow()
        {
            return true;
        }
    }
}
