using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;
using WelnoDex.Common;

namespace WelnoDex.Module
{
    /// <summary>
    /// Path of a program, picked with the open-file dialog or cleared; notifies ("LaunchFilePath", path)
    /// </summary>
    public class ELVAVELOpenFileDialogModule : UserControl
    {
        public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(ELVAVELOpenFileDialogModule),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public event OblaNixEventHandler OblaNixEvent;

        public ELVAVELOpenFileDialogModule()
        {
            Button browse = new Button() { Content = "...", Width = 30 };
            browse.Click += Browse_Click;
            Button clear = new Button() { Content = "X", Width = 30 };
            clear.Click += Clear_Click;
            TextBox path = new TextBox() { IsReadOnly = true };
            path.SetBinding(TextBox.TextProperty, new Binding("FilePath") { Source = this, Mode = BindingMode.OneWay });

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(browse, Dock.Right);
            DockPanel.SetDock(clear, Dock.Right);
            panel.Children.Add(browse);
            panel.Children.Add(clear);
            panel.Children.Add(path);
            Content = panel;
        }

        public string FilePath
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }

        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog() { Filter = "Application (*.exe)|*.exe" };
            if (dialog.ShowDialog() == true)
                SetFilePath(dialog.FileName);
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            SetFilePath(string.Empty);
        }

        private void SetFilePath(string filePath)
        {
            FilePath = filePath;
            if (OblaNixEvent != null)
                OblaNixEvent("LaunchFilePath", filePath);
        }
    }
}
