using System;
using System.Windows.Controls;
using System.Windows.Threading;
using OblaNix.CommonHelper;

namespace OblaNix.Tile.Model
{
    /// <summary>
    /// Icon carousel of the launch-application tile: the scroll viewer shows one icon of the panel at a time and slides
    /// to the one on the left or right; the panel holds the default icons, then the icon of the chosen application
    /// </summary>
    public class ScrollBarControl
    {
        private const int SHIFT_STEPS = 8;

        private MyScrollViewer g_ScrollViewer;
        private StackPanel g_ItemPanel;
        private ShiftCompletedHandler g_ShiftCompletedEvent;
        private DispatcherTimer g_ShiftTimer;
        private int g_DefaultItemCount;
        private int g_SelectIndex;
        private double g_ItemWidth;
        private double g_StartOffset;
        private double g_TargetOffset;
        private int g_ShiftCount;

        public ScrollBarControl(MyScrollViewer ScrollViewer, StackPanel ItemPanel, ShiftCompletedHandler ShiftCompletedEvent)
        {
            g_ScrollViewer = ScrollViewer;
            g_ItemPanel = ItemPanel;
            g_ShiftCompletedEvent = ShiftCompletedEvent;
            g_DefaultItemCount = g_ItemPanel.Children.Count;

            g_ShiftTimer = new DispatcherTimer();
            g_ShiftTimer.Interval = TimeSpan.FromMilliseconds(15);
            g_ShiftTimer.Tick += ShiftTimer_Tick;
        }

        public void ToLeft()
        {
            ShiftTo(g_SelectIndex - 1);
        }

        public void ToRight()
        {
            ShiftTo(g_SelectIndex + 1);
        }

        /// <summary>
        /// Adds the icon of the chosen application after the default ones and shows it
        /// </summary>
        public void AddItem(Image Item)
        {
            Item.Width = g_ItemWidth;
            g_ItemPanel.Children.Add(Item);
            SelectIconIndex = g_ItemPanel.Children.Count - 1;
        }

        /// <summary>
        /// Removes the application's icon and shows the default icon SelectIndex
        /// </summary>
        public void DeleteItem(int SelectIndex)
        {
            while (g_ItemPanel.Children.Count > g_DefaultItemCount)
                g_ItemPanel.Children.RemoveAt(g_ItemPanel.Children.Count - 1);
            SelectIconIndex = SelectIndex;
        }

        /// <summary>
        /// Width of one icon, which is the width of the view
        /// </summary>
        public void AdjustImageSize(double Width)
        {
            g_ItemWidth = Width;
            g_ScrollViewer.Width = Width;
            foreach (object child in g_ItemPanel.Children)
            {
                Image image = child as Image;
                if (image != null)
                    image.Width = Width;
            }
            g_ScrollViewer.ScrollToHorizontalOffset(g_SelectIndex * g_ItemWidth);
        }

        public int SelectIconIndex
        {
            get { return g_SelectIndex; }
            set
            {
                g_ShiftTimer.Stop();
                g_SelectIndex = Math.Max(0, Math.Min(value, g_ItemPanel.Children.Count - 1));
                g_ScrollViewer.ScrollToHorizontalOffset(g_SelectIndex * g_ItemWidth);
                ShiftCompleted();
            }
        }

        private void ShiftTo(int Index)
        {
            if (Index < 0 || Index >= g_ItemPanel.Children.Count)
            {
                ShiftCompleted();
                return;
            }

            g_SelectIndex = Index;
            g_StartOffset = g_ScrollViewer.HorizontalOffset;
            g_TargetOffset = Index * g_ItemWidth;
            g_ShiftCount = 0;
            g_ShiftTimer.Start();
        }

        private void ShiftTimer_Tick(object sender, EventArgs e)
        {
            g_ShiftCount++;
            g_ScrollViewer.ScrollToHorizontalOffset(g_StartOffset + (g_TargetOffset - g_StartOffset) * g_ShiftCount / SHIFT_STEPS);
            if (g_ShiftCount >= SHIFT_STEPS)
            {
                g_ShiftTimer.Stop();
                ShiftCompleted();
            }
        }

        private void ShiftCompleted()
        {
            if (g_ShiftCompletedEvent != null)
                g_ShiftCompletedEvent(g_SelectIndex, g_ItemPanel.Children.Count);
        }
    }
}
