/*
 * Backs a settings panel that binds a privacy policy check box straight to
 * ROGRegSetting.IsEnablePrivacyPublicy and offers a hyperlink command. The command is a small
 * ICommand whose CanExecuteChanged rides on CommandManager.RequerySuggested. When the command
 * runs, it forwards to the view's OblaNixNotifyCallback with the fixed text naming this panel, and
 * the callback's owner acts on it. Until Control_Loaded has stored the view, the command does
 * nothing. ELVAVELComponent_ChangeSize scales design sizes by the ELVAVELBase scales and publishes
 * them through notifying properties.
 */
using System;
using System.Windows;
using System.Windows.Input;
using WelnoDex.Common;
using ValraRen.TallaVan.View;
using ValraRenLibrary.ROGRegistry;
using OblaNix.CommonHelper;


namespace ValraRen.TallaVan.ViewModel
{
    /// <summary>
    /// Wraps an action delegate as a WPF command.
    /// </summary>
    internal class HyperLinkerRelayCommand : ICommand
    {

        private Action<object> execute;
        private Func<object> canExecute;

        /// <summary>
        /// Forwarding to CommandManager.RequerySuggested lets WPF re-query CanExecute after its own
        /// input events, with no manual raise needed.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public HyperLinkerRelayCommand(Action<object> execute, Func<object> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Returns true only when no canExecute delegate was supplied; the panel below passes none,
        /// so its command reports executable.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return this.canExecute == null;

        }

        /// <summary>
        /// Passes the command parameter straight to the stored action.
        /// </summary>
        public void Execute(object parameter)
        {
            this.execute(parameter);
        }
    }
    public class SettingPrivacyPolicyPanel_ViewModel : BaseOblaNix_ViewModel
    {
        //Screen Control
        static double DEFAULT_SCREEN_WIDTH = 1000f;
        static double DEFAULT_SCREEN_HEIGHT = 350f;
        private SettingPrivacyPolicyPanel g_Content;
        /// <summary>
        /// Created on the first read of OpenSupportWebsiteCommand and reused after that.
        /// </summary>
        private HyperLinkerRelayCommand mOpenSupportWebsiteCommand;

        ELVAVELPopupWindow g_PopupWindow = null;

        double g_SettingPPDescribeWidth = 600;
        double g_DescribeFontSize = 20;
        double g_HeadTitleWidth = 200;
        double g_HeadFontSize = 20;
        double g_ButtonWidth = 110;

        Thickness g_DescribeMessageMargin = new Thickness();
        Thickness g_ButtonMargin = new Thickness();
        public SettingPrivacyPolicyPanel_ViewModel()
        {
        }
        public override void Control_Loaded(Object sender, RoutedEventArgs e)
        {
            // Caches the view so the command handler can reach its callback.
            g_Content = sender as SettingPrivacyPolicyPanel;
            base.Control_Loaded(sender, e);

            g_Content.Unloaded += new RoutedEventHandler(Content_Unloaded);

        }
        private void Content_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches before the base unload logic runs, so a reload subscribes only a single
            // handler.
            g_Content.Unloaded -= Content_Unloaded;
            base.Control_Unloaded(sender, e);
        }
        /// <summary>
        /// Widths and font sizes scale by WidthScale, while the height and top offset scale by
        /// HeightScale; at width scale 0.9 the description width becomes 540.
        /// </summary>
        public override void ELVAVELComponent_ChangeSize()
        {
            //for part-screen use
            UserControlWidth = DEFAULT_SCREEN_WIDTH * ELVAVELBase.WidthScale;
            UserControlHeight = DEFAULT_SCREEN_HEIGHT * ELVAVELBase.HeightScale;


            HeadFontSize = 20 * ELVAVELBase.WidthScale;

            ButtonWidth = 410 * ELVAVELBase.WidthScale;

            HeadTitleWidth = 250 * ELVAVELBase.WidthScale;

            DescribeFontSize = 20 * ELVAVELBase.WidthScale;

            // Edited on the struct field and then assigned back through the property, because
            // changing a Thickness member alone raises no notification.
            g_DescribeMessageMargin.Top = 20 * ELVAVELBase.HeightScale;
            g_DescribeMessageMargin.Left = 25 * ELVAVELBase.WidthScale;
            DescribeMessageMargin = g_DescribeMessageMargin;

            SettingPPDescribeWidth = 600 * ELVAVELBase.WidthScale;
        }


        /// <summary>
        /// Builds the command lazily once, so every binding reads the same instance.
        /// </summary>
        public ICommand OpenSupportWebsiteCommand
        {
            get
            {
                if (this.mOpenSupportWebsiteCommand == null)
                {
                    this.mOpenSupportWebsiteCommand = new HyperLinkerRelayCommand(OpenSupportWebsite);
                }
                return this.mOpenSupportWebsiteCommand;
            }
        }

        /// <summary>
        /// Whatever the hyperlink passes in, the callback gets the view and the fixed text naming
        /// this panel. Nothing happens before Control_Loaded has set the view or while no callback
        /// is set.
        /// </summary>
        private void OpenSupportWebsite(object url)
        {
            if (null != g_Content && null != g_Content.OblaNixNotifyCallback)
            {
                g_Content.OblaNixNotifyCallback(g_Content, "SettingPrivacyPolicyPanel");
            }
        }
        /// <summary>
        /// Stored without change notification.
        /// </summary>
        public ELVAVELPopupWindow PopupWindow
        {
            get { return g_PopupWindow; }
            set
            {
                g_PopupWindow = value;
            }
        }

        /// <summary>
        /// There is no backing field: each get reads the setting and each set writes it before
        /// notifying, so a read returns the stored value.
        /// </summary>
        public bool IsCheckedPrivacyPublicy
        {
            get { return ROGRegSetting.IsEnablePrivacyPublicy; }
            set
            {
                ROGRegSetting.IsEnablePrivacyPublicy = value;
                NotifyPropertyChanged("IsCheckedPrivacyPublicy");
            }
        }
        /// <summary>
        /// The setters below store the value and raise NotifyPropertyChanged with their own name,
        /// matching the view's binding path.
        /// </summary>
        public double SettingPPDescribeWidth
        {
            get { return g_SettingPPDescribeWidth; }
            set
            {
                g_SettingPPDescribeWidth = value;
                NotifyPropertyChanged("SettingPPDescribeWidth");
            }
        }
        public Thickness DescribeMessageMargin
        {
            get { return g_DescribeMessageMargin; }
            set
            {
                g_DescribeMessageMargin = value;
                NotifyPropertyChanged("DescribeMessageMargin");
            }
        }
        public double DescribeFontSize
        {
            get { return g_DescribeFontSize; }
            set
            {
                g_DescribeFontSize = value;
                NotifyPropertyChanged("DescribeFontSize");
            }
        }
        public double HeadTitleWidth
        {
            get { return g_HeadTitleWidth; }
            set
            {
                g_HeadTitleWidth = value;
                NotifyPropertyChanged("HeadTitleWidth");
            }
        }
        public double HeadFontSize
        {
            get { return g_HeadFontSize; }
            set
            {
                g_HeadFontSize = value;
                NotifyPropertyChanged("HeadFontSize");
            }
        }
        public Thickness ButtonMargin
        {
            get { return g_ButtonMargin; }
            set
            {
                g_ButtonMargin = value;
                NotifyPropertyChanged("ButtonMargin");
            }
        }
        public double ButtonWidth
        {
            get { return g_ButtonWidth; }
            set
            {
                g_ButtonWidth = value;
                NotifyPropertyChanged("ButtonWidth");
            }
        }
    }
}
