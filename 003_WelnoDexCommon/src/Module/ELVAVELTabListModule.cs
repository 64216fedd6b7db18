using System.Collections;
using System.Windows.Controls;
using WelnoDex.Common;

namespace WelnoDex.Module
{
    /// <summary>
    /// Row of tabs (look: ELVAVEL_UIResource); notifies the index of the chosen tab
    /// </summary>
    public class ELVAVELTabListModule : ListBox
    {
        public event OblaNixEventHandler OblaNixNotifyEvent;

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            SelectedIndex = 0;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (OblaNixNotifyEvent != null && SelectedIndex >= 0)
                OblaNixNotifyEvent(this, SelectedIndex);
        }
    }
}
