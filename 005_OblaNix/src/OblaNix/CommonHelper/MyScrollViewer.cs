using System.Windows.Controls;
using System.Windows.Input;

namespace OblaNix.CommonHelper
{
    /// <summary>
    /// Scroll viewer that is scrolled by dragging: no scroll bars, and a left click is left to its content and to the
    /// drag control on it (ScrollViewer itself would take the focus and mark the click handled)
    /// </summary>
    public class MyScrollViewer : ScrollViewer
    {
        public MyScrollViewer()
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
        }
    }
}
