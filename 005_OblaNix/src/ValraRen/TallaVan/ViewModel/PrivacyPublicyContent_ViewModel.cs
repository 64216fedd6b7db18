/*
 * Backs a privacy policy panel that works in two modes chosen by MessageType: 0 shows an agree
 * button and 1 shows a back button. MessageType is read only in Control_Loaded, so the owner has
 * to set it before the view loads. Button clicks are passed to the view's OblaNixNotifyCallback
 * together with the button's Tag, and the callback's owner decides what happens.
 * ELVAVELComponent_ChangeSize scales fixed design widths, heights and offsets by the ELVAVELBase
 * scales and publishes them through notifying properties.
 */
using System;
using System.Windows;
using ValraRen.TallaVan.View;
using WelnoDex.Common;
using ValraRenLibrary.ROGRegistry;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.ViewModel
{
    public class PrivacyPublicyContent_ViewModel : BaseOblaNix_ViewModel
    {
        //Screen Control
        static double DEFAULT_SCREEN_WIDTH = 600;
        static double DEFAULT_SCREEN_HEIGHT = 700;
        /// <summary>
        /// Set from the sender in Control_Loaded and used as the callback's sender in
        /// ExecuteMouseEvent.
        /// </summary>
        private PrivacyPolicyContent g_Content;
        /// <summary>
        /// Control_Loaded treats any value other than 1 as 0.
        /// </summary>
        public int MessageType = 0;     //0:Privacy Publicy , 1:Privacy Setting

        ELVAVELPopupWindow g_PopupWindow = null;

        double g_BorderWidth = 580;
        double g_ScorllViewWidth = 575;
        double g_RichTextBoxWidth = 570;

        /// <summary>
        /// Both buttons start hidden, and Control_Loaded makes exactly one of them visible.
        /// </summary>
        Visibility g_AgressButtonVisibility = Visibility.Hidden;
        Visibility g_BackButtonVisibility = Visibility.Hidden;

        double g_PrivacyPublicyTextHeigh = 500;

        Thickness g_PrivacyPublicyTextMargin = new Thickness();
        Thickness g_TitlePadding = new Thickness();
        Thickness g_DescribeMessageMargin = new Thickness();
        double g_DescribeFontSize = 20;
        double g_HeadTitleWidth = 200;
        double g_HeadFontSize = 20;
        Thickness g_ButtonMargin = new Thickness();
        double g_ButtonWidth = 110;
        public PrivacyPublicyContent_ViewModel()
        {
        }
        /// <summary>
        /// Caches the view and runs the base load logic, then chooses which single button to show.
        /// </summary>
        public override void Control_Loaded(Object sender, RoutedEventArgs e)
        {
            g_Content = sender as PrivacyPolicyContent;
            base.Control_Loaded(sender, e);

            g_Content.Unloaded += new RoutedEventHandler(Content_Unloaded);

            // Each branch sets both visibilities, so the button that should be hidden is hidden
            // even if an earlier state had shown it.
            if (MessageType == 1)
            {
                BackButtonVisibility = Visibility.Visible;
                AgressButtonVisibility = Visibility.Hidden;
            }
            else
            {
                AgressButtonVisibility = Visibility.Visible;
                BackButtonVisibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// A plain holder with no NotifyPropertyChanged, so bindings do not see later assignments.
        /// </summary>
        public ELVAVELPopupWindow PopupWindow
        {
            get { return g_PopupWindow; }
            set
            {
                g_PopupWindow = value;
            }
        }
        private void Content_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler here pairs with the subscription in Control_Loaded, so
            // reloading the view does not stack handlers.
            g_Content.Unloaded -= Content_Unloaded;
            base.Control_Unloaded(sender, e);
        }
        /// <summary>
        /// Widths use WidthScale and heights use HeightScale; the title font size is scaled by
        /// width too, so at width scale 1.5 it becomes 30.
        /// </summary>
        public override void ELVAVELComponent_ChangeSize()
        {
            //for part-screen use
            UserControlWidth = DEFAULT_SCREEN_WIDTH * ELVAVELBase.WidthScale;
            UserControlHeight = DEFAULT_SCREEN_HEIGHT * ELVAVELBase.HeightScale;


            //FontSize
            HeadFontSize = 20 * ELVAVELBase.WidthScale;

            ButtonWidth = 410 * ELVAVELBase.WidthScale;

            BorderWidth = 580 * ELVAVELBase.WidthScale;
            ScorllViewWidth = 578 * ELVAVELBase.WidthScale;

            RichTextBoxWidth = 570 * ELVAVELBase.WidthScale;

            HeadTitleWidth = 250 * ELVAVELBase.WidthScale;
            // Thickness is a struct, so the left padding is set on the field and then reassigned
            // through TitlePadding to raise the notification.
            g_TitlePadding.Left = 5 * ELVAVELBase.WidthScale;
            PrivacyPublicyTextHeigh = 580 * ELVAVELBase.HeightScale;
            TitlePadding = g_TitlePadding;

            // A fresh Thickness on each call leaves Right and Bottom at 0; at scales 1.5 and 0.8
            // the margin is left 30 and top 24.
            Thickness margin = new Thickness();
            margin.Left = 20 * ELVAVELBase.WidthScale;
            margin.Top = 30 * ELVAVELBase.HeightScale;
            PrivacyPublicyTextMargin = margin;

        }
        /// <summary>
        /// Only an ELVAVELButton survives the cast; any other sender, a missing view or a missing
        /// callback is ignored. The Tag passed on is whatever the view placed on the button.
        /// </summary>
        public override void ExecuteMouseEvent(object[] e)
        {
            ELVAVELButton btn = e[0] as ELVAVELButton;
            if (null != g_Content && null != g_Content.OblaNixNotifyCallback && null != btn)
            {
                g_Content.OblaNixNotifyCallback(g_Content, btn.Tag);
            }
        }
        /// <summary>
        /// The setters below store the value and raise NotifyPropertyChanged with the property
        /// name, which has to match the binding path in the view.
        /// </summary>
        public double BorderWidth
        {
            get { return g_BorderWidth; }
            set
            {
                g_BorderWidth = value;
                NotifyPropertyChanged("BorderWidth");
            }
        }
        public double ScorllViewWidth
        {
            get { return g_ScorllViewWidth; }
            set
            {
                g_ScorllViewWidth = value;
                NotifyPropertyChanged("ScorllViewWidth");
            }
        }
        public double RichTextBoxWidth
        {
            get { return g_RichTextBoxWidth; }
            set
            {
                g_RichTextBoxWidth = value;
                NotifyPropertyChanged("RichTextBoxWidth");
            }
        }
        public Visibility AgressButtonVisibility
        {
            get { return g_AgressButtonVisibility; }
            set
            {
                g_AgressButtonVisibility = value;
                NotifyPropertyChanged("AgressButtonVisibility");
            }
        }
        public Visibility BackButtonVisibility
        {
            get { return g_BackButtonVisibility; }
            set
            {
                g_BackButtonVisibility = value;
                NotifyPropertyChanged("BackButtonVisibility");
            }
        }
        public double PrivacyPublicyTextHeigh
        {
            get { return g_PrivacyPublicyTextHeigh; }
            set
            {
                g_PrivacyPublicyTextHeigh = value;
                NotifyPropertyChanged("PrivacyPublicyTextHeigh");
            }
        }
        public Thickness PrivacyPublicyTextMargin
        {
            get { return g_PrivacyPublicyTextMargin; }
            set
            {
                g_PrivacyPublicyTextMargin = value;
                NotifyPropertyChanged("PrivacyPublicyTextMargin");
            }
        }
        public Thickness TitlePadding
        {
            get { return g_TitlePadding; }
            set
            {
                g_TitlePadding = value;
                NotifyPropertyChanged("TitlePadding");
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
