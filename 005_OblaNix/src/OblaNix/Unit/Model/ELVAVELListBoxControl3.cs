/*
 * Drives a ListBox as an animated drop-down of decimal values. It binds the list to its own
 * collection of ProposedValue items, opens and collapses it by animating Height over 250 ms, and
 * reports a picked value through a callback. AnimiationListBox toggles between opening and
 * closing, and Storyboard_Completed fixes the final height and flips the open flag. CloseDropList
 * collapses the list at once or, during an animation, defers the close until the animation ends.
 */
using ValraRenXMLHelper;
using System;

#region Using
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

#endregion


namespace OblaNix.Unit.Model
{
    public class ELVAVELListBoxControl3
    {
        #region Member

        ListBox g_ELVAVELListBox;
        /// <summary>
        /// This storyboard collapses the list: Resize and AddItems set its From to the open height,
        /// and its To stays 0. InverstStoryboard opens the list, from 0 up to that height.
        /// </summary>
        Storyboard ExtenedStoryboard = new Storyboard();
        DoubleAnimation ExtendedAnimation;
        Storyboard InverstStoryboard = new Storyboard();
        DoubleAnimation InverstAnimation;

        /// <summary>
        /// True while the list is open. It is flipped in Storyboard_Completed and cleared by
        /// CloseDropList.
        /// </summary>
        bool IsExtenedListBox;
        /// <summary>
        /// True while an animation started by AnimiationListBox is running. It blocks a second
        /// start and makes CloseDropList defer; Storyboard_Completed resets it.
        /// </summary>
        private bool IsCompleted;

        double dItemHeight;
        double dItemWidth;

        DispalyChangeHandler g_DispalyChangeEvent;
        DispatcherTimer g_CloseTimer; 
        /// <summary>
        /// Set when CloseDropList is called mid-animation. Storyboard_Completed then collapses the
        /// list if the animation has just opened it.
        /// </summary>
        bool IsClose;
        #endregion

        #region constructor

        public ELVAVELListBoxControl3(ListBox ELVAVELListBox, DispalyChangeHandler ChangeEvent)
        {
            g_ELVAVELListBox = ELVAVELListBox;
            ObservableCollection<ProposedValue> ProposedValueItem = new ObservableCollection<ProposedValue>();
            g_ELVAVELListBox.ItemsSource = ProposedValueItem;
           
            // FillBehavior.Stop drops the animated value when the animation ends, so Height falls
            // back to its base value; for this reason Storyboard_Completed sets Height itself.
            ExtendedAnimation = new DoubleAnimation(0, 0, new Duration(new TimeSpan(0, 0, 0, 0, 250)), FillBehavior.Stop);
            Storyboard.SetTargetProperty(ExtendedAnimation, new PropertyPath("(ListBox.Height)"));
            ExtenedStoryboard.Children.Add(ExtendedAnimation);
            ExtenedStoryboard.Completed += Storyboard_Completed;

            InverstAnimation = new DoubleAnimation(0, 0, new Duration(new TimeSpan(0, 0, 0, 0, 250)), FillBehavior.Stop);
            Storyboard.SetTargetProperty(InverstAnimation, new PropertyPath("(ListBox.Height)"));
            InverstStoryboard.Children.Add(InverstAnimation);
            InverstStoryboard.Completed += Storyboard_Completed;
            g_ELVAVELListBox.ManipulationBoundaryFeedback += DropDownListItem_ManipulationBoundaryFeedback_1;
            g_ELVAVELListBox.SelectionChanged += DropDownListItem_SelectionChanged;
            g_DispalyChangeEvent = ChangeEvent;
            // After a selection, this timer waits 100 ms, then scrolls the selected item into view
            // once and stops itself on the first tick.
            g_CloseTimer = new DispatcherTimer();
            g_CloseTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            g_CloseTimer.Tick += g_CloseTimer_Tick;
        }
        void g_CloseTimer_Tick(object sender, EventArgs e)
        {
            g_CloseTimer.Stop();
            g_ELVAVELListBox.ScrollIntoView(g_ELVAVELListBox.SelectedItem);
        }
        /// <summary>
        /// Searches linearly for the first item whose value equals FindValue as a decimal, so 1.5
        /// matches 1.50. Selecting the item raises SelectionChanged, which closes the list and
        /// calls the callback. When nothing matches, it returns -1 and leaves the selection
        /// unchanged.
        /// </summary>
        public int FindItem(decimal FindValue)
        {
            ObservableCollection<ProposedValue> ProposedValueItem = g_ELVAVELListBox.ItemsSource as ObservableCollection<ProposedValue>; ;
            for (int i = 0; i < ProposedValueItem.Count; ++i)
            {
                if (ProposedValueItem[i].ProfileName == FindValue)
                {
                    g_ELVAVELListBox.SelectedIndex = i;
                    return i;
                }
            }
            return -1;
        }

        void DropDownListItem_ManipulationBoundaryFeedback_1(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking the event handled stops WPF from moving the window when touch panning
            // reaches the end of the list.
            e.Handled = true;
        }

        #endregion

        #region animation

        #region AnimiationListBox

        /// <summary>
        /// Begin with true makes the storyboards controllable, so CloseDropList can stop them.
        /// Example: on a closed list, one call starts the open animation and sets IsCompleted;
        /// further calls do nothing until completion marks the list open; the next call after that
        /// collapses it.
        /// </summary>
        public void AnimiationListBox()
        {
            if (!IsCompleted)
            {
                if (IsExtenedListBox)
                {
                    // The scroll bar is hidden during the collapse. Storyboard_Completed shows it
                    // again after opening when there are more than five items.
                    g_ELVAVELListBox.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
                    ExtenedStoryboard.Begin(g_ELVAVELListBox, true);
                }
                else
                {
                    InverstStoryboard.Begin(g_ELVAVELListBox, true);
                }
                IsCompleted = !IsCompleted;
            }
        }

        #endregion

        #region CloseDropList

        public void CloseDropList()
        {
            if (!IsCompleted)
            {
                if (IsExtenedListBox || g_ELVAVELListBox.Height != 0)
                {
                    ExtenedStoryboard.Stop(g_ELVAVELListBox);
                    InverstStoryboard.Stop(g_ELVAVELListBox);
                }

                g_ELVAVELListBox.Height = 0;
                IsExtenedListBox = false;
                g_ELVAVELListBox.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
            }
            else
            {
                // Mid-animation, the close is deferred to Storyboard_Completed, which collapses
                // the list if that animation ended with it open.
                IsClose = true;
            }

        }

        #endregion

        #region CloseDropListWhenLoseFocused

        public void CloseDropListWhenLoseFocused()
        {
            if (!g_ELVAVELListBox.IsFocused)
            {
                CloseDropList();
            }
        }
        #endregion

        #region Resize

        public void Resize(double NewWidth, double NewHeight)
        {
            dItemWidth = NewWidth;
            dItemHeight = NewHeight;

            if (g_ELVAVELListBox != null)
            {
                ObservableCollection<ProposedValue> ProposedValueItem = g_ELVAVELListBox.ItemsSource as ObservableCollection<ProposedValue>; ;
                // Assumes ItemsSource is still the collection set in the constructor. The new
                // sizes reach the shown items through ProposedValue's change notifications.
                for (int i = 0; i < ProposedValueItem.Count; ++i)
                {
                    ProposedValueItem[i].ItemHeight = dItemHeight;
                    ProposedValueItem[i].ItemWidth = dItemWidth;
                }

                // The open height is the item height times the item count capped at five. For
                // example, 30 px items give 150 with 8 entries and 90 with 3 entries.
                int ViewShowCount = 5;
                if (g_ELVAVELListBox.Items.Count <= ViewShowCount)
                {
                    ViewShowCount = g_ELVAVELListBox.Items.Count;
                }

                InverstAnimation.To = ExtendedAnimation.From = dItemHeight * ViewShowCount;
            }
        }

        #endregion

        #region Storyboard_Completed

        void Storyboard_Completed(object sender, EventArgs e)
        {
            // The list had been closed, so the open animation has just ended: Height is fixed at
            // the open size, and the scroll bar is shown only when more than five items exist.
            if (!IsExtenedListBox)
            {
                int ViewShowCount = 5;
                ScrollBarVisibility m_ScrollBarVisibility = ScrollBarVisibility.Visible;
                if (g_ELVAVELListBox.Items.Count <= ViewShowCount)
                {
                    ViewShowCount = g_ELVAVELListBox.Items.Count;
                    m_ScrollBarVisibility = ScrollBarVisibility.Hidden;
                }

                g_ELVAVELListBox.Height = dItemHeight * ViewShowCount;
                g_ELVAVELListBox.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, m_ScrollBarVisibility);
            }
            else
            {
                g_ELVAVELListBox.Height = 0;
            }
            // The flag is flipped after the height is set, so it now says whether the list is
            // open.
            IsExtenedListBox = !IsExtenedListBox;
            if (IsClose && IsExtenedListBox)
            {
                g_ELVAVELListBox.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
                ExtenedStoryboard.Begin(g_ELVAVELListBox, true);
                IsClose = false;
            }
            IsCompleted = false;
        }

        #endregion

        #endregion

        #region AddItems

        public int SelectedIndex
        {
            get
            {
                return g_ELVAVELListBox.SelectedIndex;
            }

            set
            {
                g_ELVAVELListBox.SelectedIndex = value;
            }
        }
        #region GetItem
        /// <summary>
        /// Returns the boxed decimal value at Index, or null when Index is past the end. A negative
        /// index reaches the indexer, and any exception there, or from an item that is not a
        /// ProposedValue, also yields null.
        /// </summary>
        public object GetItem(int Index)
        {
            try
            {
                if (Index < g_ELVAVELListBox.Items.Count)
                {
                    ProposedValue mProposedValueItem = g_ELVAVELListBox.Items[Index] as ProposedValue;
                    return mProposedValueItem.ProfileName; 
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
        /// <summary>
        /// New items take their sizes from the last Resize, which are 0 before any Resize. The open
        /// height is recomputed afterwards, so the next open uses the new count.
        /// </summary>
        public void AddItems(decimal ProposedValue)
        {
            ObservableCollection<ProposedValue> ProposedValueItem = g_ELVAVELListBox.ItemsSource as ObservableCollection<ProposedValue>; ;
            if (ProposedValueItem != null)
            {
                ProposedValueItem.Add(
                   new ProposedValue
                    {
                        ProfileName = ProposedValue,
                        ItemWidth = dItemWidth,
                        ItemHeight = dItemHeight
                    }
                );
            }


            int ViewShowCount = 5;
            if (g_ELVAVELListBox.Items.Count <= ViewShowCount)
            {
                ViewShowCount = g_ELVAVELListBox.Items.Count;
            }
            InverstAnimation.To = ExtendedAnimation.From = dItemHeight * ViewShowCount;

        }

        #endregion

        #region DropDownListItem_SelectionChanged

        /// <summary>
        /// A cleared selection does nothing. Otherwise the list closes, the callback receives the
        /// index and the value as text formatted for the current culture, and the timer restarts so
        /// the item is scrolled into view 100 ms later.
        /// </summary>
        void DropDownListItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            g_CloseTimer.Stop();
            ListBox mListBox = sender as ListBox;
            string ProposedValue = string.Empty;
            if (mListBox.SelectedItem != null)
            {
                ProposedValue = (mListBox.SelectedItem as ProposedValue).ProfileName.ToString();
                CloseDropList();
                if (g_DispalyChangeEvent != null)
                {
                    g_DispalyChangeEvent(mListBox.SelectedIndex, ProposedValue);
                }
                g_CloseTimer.Start();
            }
        }
        #endregion
    }
}
