using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelnoDex.Common
{
    /// <summary>
    /// Round option mark (look: ELVAVEL_UIResource); a click checks it, the view-model unchecks the others
    /// </summary>
    public class ELVAVELRadioButton : Control
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(ELVAVELRadioButton),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public ELVAVELRadioButton()
        {
            Cursor = Cursors.Hand;
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            IsChecked = true;
            base.OnMouseLeftButtonUp(e);
        }
    }
}
