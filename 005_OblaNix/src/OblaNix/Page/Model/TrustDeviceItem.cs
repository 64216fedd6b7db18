using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

using OblaNix.CommonHelper;
using ValraRenXMLHelper;

namespace OblaNix.Page.Model
{
    /// <summary>
    /// One trusted phone of the trusted-device page; checked means it is to be removed
    /// </summary>
    public class TrustDeviceItem : BaseOblaNix_ViewModel
    {
        private readonly IList<TrustDeviceItem> g_Items;
        private bool g_IsChecked;
        private bool g_IsOver;

        public TrustDeviceItem(TrustDevice Device, IList<TrustDeviceItem> Items)
        {
            DeviceName = Device.DeviceName;
            MacAddress = Device.DeviceMacAddress;
            g_Items = Items;
        }

        public string DeviceName { get; private set; }

        public string MacAddress { get; private set; }

        public bool IsChecked
        {
            get { return g_IsChecked; }
            set
            {
                g_IsChecked = value;
                NotifyPropertyChanged("IsChecked");
                NotifyPropertyChanged("DisplayImage");
            }
        }

        /// <summary>
        /// No phone of the list is checked
        /// </summary>
        public bool IsAllUnchecked
        {
            get { return !g_Items.Any(Item => Item.IsChecked); }
        }

        public ImageSource DisplayImage
        {
            get
            {
                if (g_IsChecked)
                    return g_IsOver ? ListViewRadioButton.ChoosedOnOverBitmapImage : ListViewRadioButton.ChoosedOnNormalBitmapImage;
                return g_IsOver ? ListViewRadioButton.UnChoosedOnOverBitmapImage : ListViewRadioButton.UnChoosedOnNormalBitmapImage;
            }
        }

        public void SetROGRadioToOverMode()
        {
            g_IsOver = true;
            NotifyPropertyChanged("DisplayImage");
        }

        public void SetROGRadioToNormalMode()
        {
            g_IsOver = false;
            NotifyPropertyChanged("DisplayImage");
        }
    }
}
