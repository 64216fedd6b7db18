using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using WelnoDex.Common;

namespace WelnoDex.Module
{
    /// <summary>
    /// Title with a drop-down list of ROGListBoxItem; SelectValue is the ID of the chosen item, notified when the user picks one
    /// </summary>
    public class ROGComboBoxModule : UserControl
    {
        public static readonly DependencyProperty SelectValueProperty = DependencyProperty.Register("SelectValue", typeof(object), typeof(ROGComboBoxModule),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private TextBlock g_Title = new TextBlock() { VerticalAlignment = VerticalAlignment.Center };
        private ComboBox g_ComboBox = new ComboBox() { DisplayMemberPath = "Name", SelectedValuePath = "ID", MinWidth = 200 };

        public event OblaNixEventHandler OblaNixNotifyEvent;

        public ROGComboBoxModule()
        {
            g_ComboBox.SetBinding(ComboBox.SelectedValueProperty, new Binding("SelectValue") { Source = this, Mode = BindingMode.TwoWay });
            g_ComboBox.SelectionChanged += ComboBox_SelectionChanged;

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(g_ComboBox, Dock.Right);
            panel.Children.Add(g_ComboBox);
            panel.Children.Add(g_Title);
            Content = panel;
        }

        public string Title
        {
            get { return g_Title.Text; }
            set { g_Title.Text = value; }
        }

        public IEnumerable ROGComboBoxModuleItemsSource
        {
            get { return g_ComboBox.ItemsSource; }
            set { g_ComboBox.ItemsSource = value; }
        }

        public object SelectValue
        {
            get { return GetValue(SelectValueProperty); }
            set { SetValue(SelectValueProperty, value); }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (OblaNixNotifyEvent != null && (g_ComboBox.IsDropDownOpen || g_ComboBox.IsKeyboardFocusWithin))
                OblaNixNotifyEvent(this, SelectValue);
        }
    }
}
