using System.Windows.Controls;

namespace WelnoDex.Common
{
    /// <summary>
    /// Text field that notifies every change of its text
    /// </summary>
    public class ELVAVELTextFieldLong : TextBox
    {
        public event OblaNixEventHandler OblaNixNotifyEvent;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (OblaNixNotifyEvent != null)
                OblaNixNotifyEvent(this, Text);
        }
    }
}
