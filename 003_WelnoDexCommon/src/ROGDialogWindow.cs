using System.Windows;

namespace WelnoDex.Common
{
    /// <summary>
    /// Popup window for a question: its close button shows only when asked for
    /// </summary>
    public class ROGDialogWindow : ELVAVELPopupWindow
    {
        public ROGDialogWindow()
        {
            CloseButtonVisibility = Visibility.Hidden;
        }

        public Visibility CloseButtonVisibility
        {
            get { return CloseButton.Visibility; }
            set { CloseButton.Visibility = value; }
        }
    }
}
