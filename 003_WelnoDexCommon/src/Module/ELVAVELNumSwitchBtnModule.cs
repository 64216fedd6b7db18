using System.Windows;
using System.Windows.Controls;
using WelnoDex.Common;

namespace WelnoDex.Module
{
    /// <summary>
    /// Buttons 1 to 3 of the gaming profiles; notifies the number chosen
    /// </summary>
    public class ELVAVELNumSwitchBtnModule : UserControl
    {
        private const int PROFILE_COUNT = 3;

        private StackPanel g_Buttons = new StackPanel() { Orientation = Orientation.Horizontal };
        private int g_SelectedIndex;

        public event OblaNixEventHandler OblaNixEvent;

        public ELVAVELNumSwitchBtnModule()
        {
            for (int i = 1; i <= PROFILE_COUNT; i++)
            {
                RadioButton button = new RadioButton() { Content = i, Tag = i, GroupName = GetHashCode().ToString(), Margin = new Thickness(0, 0, 10, 0) };
                button.Checked += Button_Checked;
                g_Buttons.Children.Add(button);
            }
            Content = g_Buttons;
        }

        public int SelectedIndex
        {
            get { return g_SelectedIndex; }
            set { ((RadioButton)g_Buttons.Children[value - 1]).IsChecked = true; }
        }

        private void Button_Checked(object sender, RoutedEventArgs e)
        {
            g_SelectedIndex = (int)((RadioButton)sender).Tag;
            if (OblaNixEvent != null)
                OblaNixEvent(this, g_SelectedIndex);
        }
    }
}
