using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using WelnoDex.Common;

namespace WelnoDex.Module
{
    /// <summary>
    /// Title with an on/off switch; notifies the new state when the user switches it
    /// </summary>
    public class ROGToggleSwitchModule : UserControl
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(ROGToggleSwitchModule),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private TextBlock g_Title = new TextBlock() { VerticalAlignment = VerticalAlignment.Center };

        public event OblaNixEventHandler OblaNixNotifyEvent;

        public ROGToggleSwitchModule()
        {
            ELVAVELToggleSwitch toggleSwitch = new ELVAVELToggleSwitch();
            toggleSwitch.SetBinding(ELVAVELToggleSwitch.IsCheckedProperty, new Binding("IsChecked") { Source = this, Mode = BindingMode.TwoWay });
            toggleSwitch.Click += ToggleSwitch_Click;

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(toggleSwitch, Dock.Right);
            panel.Children.Add(toggleSwitch);
            panel.Children.Add(g_Title);
            Content = panel;
        }

        public string Title
        {
            get { return g_Title.Text; }
            set { g_Title.Text = value; }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        private void ToggleSwitch_Click(object sender, RoutedEventArgs e)
        {
            if (OblaNixNotifyEvent != null)
                OblaNixNotifyEvent(this, IsChecked);
        }
    }
}
