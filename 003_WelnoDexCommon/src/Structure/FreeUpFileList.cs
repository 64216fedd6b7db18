using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WelnoDex.Structure
{
    /// <summary>
    /// One line of a free-up-memory list: a group title, or a process of the release list
    /// </summary>
    public class FreeUpFileList : INotifyPropertyChanged
    {
        private bool g_IsChecked;

        public event PropertyChangedEventHandler PropertyChanged;

        public FreeUpFileList(string Title, string GroupType)
        {
            this.Title = Title;
            this.GroupType = GroupType;
        }

        /// <param name="ReleaseFileInfo">a ValraRenXMLHelper ReleaseFileProcess (Title, GroupType, IconPath)</param>
        public FreeUpFileList(dynamic ReleaseFileInfo)
        {
            Title = ReleaseFileInfo.Title;
            GroupType = ReleaseFileInfo.GroupType;
            string iconPath = ReleaseFileInfo.IconPath;
            if (!string.IsNullOrEmpty(iconPath) && File.Exists(iconPath))
                Icon = new BitmapImage(new Uri(iconPath, UriKind.Absolute));
            g_IsChecked = true;
        }

        public string Title { get; set; }

        public string GroupType { get; private set; }

        public ImageSource Icon { get; private set; }

        public bool IsChecked
        {
            get { return g_IsChecked; }
            set
            {
                g_IsChecked = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
            }
        }
    }
}
