using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace WelnoDex.Common
{
    /// <summary>
    /// Window over its owner that shows one IROGPopupWindowContent, with a title and a close button
    /// </summary>
    public partial class ELVAVELPopupWindow : Window
    {
        private IROGPopupWindowContent g_Content;
        private UIElement g_BlurredElement;

        public ELVAVELPopupWindow()
        {
            InitializeComponent();
            Closed += PopupWindow_Closed;
        }

        public void SetWindowContent(UserControl content)
        {
            g_Content = content as IROGPopupWindowContent;
            WindowContent.Content = content;
            content.Loaded += Content_Loaded;
        }

        /// <summary>
        /// Blurs the owner's element until this window closes
        /// </summary>
        public void SetBlurredBackground(UIElement element)
        {
            g_BlurredElement = element;
            g_BlurredElement.Effect = new BlurEffect() { Radius = 10 };
        }

        private void Content_Loaded(object sender, RoutedEventArgs e)
        {
            ELVAVELBase.OblaNixSizeChangeEvent -= ContentWindow_ChangeSize;
            ELVAVELBase.OblaNixSizeChangeEvent += ContentWindow_ChangeSize;
            ContentWindow_ChangeSize();
        }

        private void ContentWindow_ChangeSize()
        {
            if (g_Content == null)
                return;

            g_Content.ContentWindowScale(ELVAVELBase.WidthScale, ELVAVELBase.HeightScale);
            if (g_Content.getContentWidth() > 0)
                WindowContent.Width = g_Content.getContentWidth();
            if (g_Content.getContentHeight() > 0)
                WindowContent.Height = g_Content.getContentHeight();
        }

        private void CloseButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (g_Content == null || g_Content.CanCloseWindow())
                Close();
            else
                g_Content.CloseWindowEvent();
        }

        private void PopupWindow_Closed(object sender, System.EventArgs e)
        {
            ELVAVELBase.OblaNixSizeChangeEvent -= ContentWindow_ChangeSize;
            if (g_BlurredElement != null)
                g_BlurredElement.Effect = null;
        }
    }
}
