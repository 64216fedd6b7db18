using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WelnoDex.Structure;

namespace WelnoDex.Module
{
    public delegate void ListItemClickEventHandler(string name, object sender);

    /// <summary>
    /// List of FreeUpFileList items with a check box each and a "select all" check box (look: ELVAVEL_UIResource).
    /// A click on an item sends its title and its new check state, a click on "select all" sends "SelectedAll"
    /// </summary>
    public class ELVAVELFreeUpFileListModule : ItemsControl
    {
        public event ListItemClickEventHandler ListItemClickEvent;

        public ELVAVELFreeUpFileListModule()
        {
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(CheckBox_Click));
        }

        public int SelectedAllCount
        {
            get
            {
                int count = 0;
                foreach (object item in Items)
                {
                    FreeUpFileList file = item as FreeUpFileList;
                    if (file != null && file.IsChecked)
                        count++;
                }
                return count;
            }
        }

        public void Refresh()
        {
            Items.Refresh();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = e.OriginalSource as CheckBox;
            if (checkBox == null)
                return;

            FreeUpFileList file = checkBox.DataContext as FreeUpFileList;
            if (file != null)
            {
                if (ListItemClickEvent != null)
                    ListItemClickEvent(file.Title, file.IsChecked);
                return;
            }

            foreach (object item in Items)
            {
                file = item as FreeUpFileList;
                if (file != null)
                    file.IsChecked = checkBox.IsChecked == true;
            }
            if (ListItemClickEvent != null)
                ListItemClickEvent("SelectedAll", checkBox.IsChecked == true);
        }
    }
}
