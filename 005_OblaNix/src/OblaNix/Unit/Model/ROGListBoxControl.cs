/*
 * Drives a ListBox as an animated drop-down of profiles. It owns the list's items, opens and
 * collapses it by animating its Height over 250 ms, and reports a chosen profile through the
 * ProfileChangeEvent callback. IsExtenedListBox is true while the list is open, and IsCompleted is
 * true while an animation runs. The two flags let toggles and close requests that arrive
 * mid-animation be ignored or deferred until Storyboard_Completed settles the state. Resize or
 * AddProfile must run before opening, since they set the item height that the open height is
 * derived from.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace OblaNix.Unit.Model
{
    public class ROGListBoxControl
    {
        private ListBox g_ROGListBox;
        // For extended animation
        private Storyboard ExtenedStoryboard = new Storyboard();
        private DoubleAnimation ExtendedAnimation;
        // For inverse animation
        private Storyboard InverstStoryboard = new Storyboard();
        private DoubleAnimation InverstAnimation;
        // flag
        private Boolean IsExtenedListBox;
        /// <summary>
        /// True from the start of an animation until its Completed handler, so callers can tell a
        /// transition is in progress.
        /// </summary>
        private Boolean IsCompleted;

        private double dItemHeight;
        private double dItemWidth;
        private ProfileChangeEvent g_ProfileChangeEvent;

        private DispatcherTimer g_CloseTimer;
        /// <summary>
        /// Records a close request made while an animation was running, to be honoured when it
        /// completes.
        /// </summary>
        private bool IsClose;

        public ROGListBoxControl(ListBox ROGListBox, ProfileChangeEvent ChangeEvent)
        {
            g_ROGListBox = ROGListBox;
            g_ProfileChangeEvent = ChangeEvent;
            ObservableCollection<OblaNix.Unit.Model.ProfileNameItem> ProfileList = new ObservableCollection<OblaNix.Unit.Model.ProfileNameItem>();
            g_ROGListBox.ItemsSource = ProfileList;
            
            // FillBehavior.Stop makes Height revert to its local value when the animation ends,
            // which is why Storyboard_Completed sets the final Height explicitly.
            ExtendedAnimation = new DoubleAnimation(0, 0, new Duration(new TimeSpan(0, 0, 0, 0, 250)), FillBehavior.Stop);
            Storyboard.SetTargetProperty(ExtendedAnimation, new PropertyPath("(ListBox.Height)"));
            ExtenedStoryboard.Children.Add(ExtendedAnimation);

            ExtenedStoryboard.Completed += Storyboard_Completed;

            InverstAnimation = new DoubleAnimation(0, 0, new Duration(new TimeSpan(0, 0, 0, 0, 250)), FillBehavior.Stop);
            Storyboard.SetTargetProperty(InverstAnimation, new PropertyPath("(ListBox.Height)"));
            InverstStoryboard.Children.Add(InverstAnimation);
            InverstStoryboard.Completed += Storyboard_Completed;

            // Marking boundary feedback handled stops the window from being shifted when a touch
            // pan reaches the end of the list.
            g_ROGListBox.ManipulationBoundaryFeedback += DropDownListItem_ManipulationBoundaryFeedback_1;
            g_ROGListBox.SelectionChanged += DropDownListItem_SelectionChanged;

            g_CloseTimer = new DispatcherTimer();
            g_CloseTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            g_CloseTimer.Tick += g_CloseTimer_Tick;
        }

        
        //Scrollview was dragged the scroll bar in the "Scrollview move to touch coordinate"
        //Cause the StackPanel move the view
        void g_CloseTimer_Tick(object sender, EventArgs e)
        {
            // Stopping here makes the timer fire once per start, 100 ms after a selection.
            g_CloseTimer.Stop();
            g_ROGListBox.ScrollIntoView(g_ROGListBox.SelectedItem);
        }

        private void DropDownListItem_ManipulationBoundaryFeedback_1(object sender, System.Windows.Input.ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Toggles the list: an open list collapses with the scrollbar disabled during the
        /// animation, and a closed list opens. Calls made while an animation is running are
        /// ignored.
        /// </summary>
        public void AnimiationListBox()
        {
            if (!IsCompleted)
            {
                if (IsExtenedListBox)
                {
                    // A fresh collapse cancels any pending close request so Storyboard_Completed
                    // does not start a second collapse.
                    IsClose = false;
                    g_ROGListBox.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
                    ExtenedStoryboard.Begin(g_ROGListBox, true);
                }
                else
                {
                    InverstStoryboard.Begin(g_ROGListBox, true);
                }
                IsCompleted = !IsCompleted;
            }
        }
        /// <summary>
        /// Snaps the list shut with no animation when idle; if an animation is running it only sets
        /// IsClose.
        /// </summary>
        public void CloseDropList()
        {
            if (!IsCompleted)
            {
                g_ROGListBox.Height = 0;
                IsExtenedListBox = false;

                g_ROGListBox.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
            }
            else
            {
                IsClose = true;
            }
        }
        public void CloseDropListWhenLoseFocused()
        {
            if (g_ROGListBox.IsFocused == false)
            {
                CloseDropList();
            }
        }

        /// <summary>
        /// Stores the item size, pushes it to every existing item and recomputes the open height as
        /// item height times at most five items; with 30 px items, 8 entries give 150 and 3 entries
        /// give 90.
        /// </summary>
        public void Resize(double NewWidth, double NewHeight)
        {
            dItemWidth = NewWidth;
            dItemHeight = NewHeight;
            if (g_ROGListBox != null)
            {
                var ItemSource = g_ROGListBox.ItemsSource as ObservableCollection<OblaNix.Unit.Model.ProfileNameItem>;
                for (int i = 0; i < ItemSource.Count; i++)
                {
                    ItemSource[i].ItemHeight = dItemHeight;
                    ItemSource[i].ItemWidth = dItemWidth;

                }
                int ItemCount = 5;
                // sets the dropdown size (item count, max. is 5)
                if (g_ROGListBox.Items.Count <= ItemCount)
                {
                    ItemCount = g_ROGListBox.Items.Count;
                }
                // The open height feeds both animations at once, so opening and collapsing always
                // agree on the same extent.
                InverstAnimation.To = ExtendedAnimation.From = dItemHeight * ItemCount;
            }
            
        }
        /// <summary>
        /// Completes a transition: after opening, the final Height is set and the scrollbar is
        /// shown only when more than five items overflow the visible area; after collapsing, Height
        /// is set to 0.
        /// </summary>
        private void Storyboard_Completed(object sender, EventArgs e)
        {
            if (IsExtenedListBox == false)
            {
                int ItemCount = 5;
                ScrollBarVisibility DesireScrollbarVisible = ScrollBarVisibility.Visible;
                if (g_ROGListBox.Items.Count <= ItemCount)
                {
                    ItemCount = g_ROGListBox.Items.Count;
                    DesireScrollbarVisible = ScrollBarVisibility.Hidden;
                }

                g_ROGListBox.Height = dItemHeight * ItemCount;

                g_ROGListBox.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, DesireScrollbarVisible);
            }
            else
            {
                g_ROGListBox.Height = 0;
            }

            IsExtenedListBox = !IsExtenedListBox;
            // A close requested during the opening animation starts the collapse right after the
            // list has opened.
            if (IsClose && IsExtenedListBox)
            {
                g_ROGListBox.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
                ExtenedStoryboard.Begin(g_ROGListBox, true);
                IsClose = false;
            }
            IsCompleted = false;
        }

        /// <summary>
        /// Selects the first item whose ID matches, or clears the selection with -1 when none does.
        /// A change of selection fires the SelectionChanged handler, which closes the list and
        /// invokes the profile callback.
        /// </summary>
        public void SetProfileID(string ID)
        {
            int index = -1;
            for (int i = 0; i < g_ROGListBox.Items.Count; i++)
            {
                if ((g_ROGListBox.Items[i] as ProfileNameItem).ProfileID == ID)
                {
                    index = i;
                    break;
                }
            }

            g_ROGListBox.SelectedIndex = index;
        }

        public int SelectedIndex
        {
            get
            {
                return g_ROGListBox.SelectedIndex;
            }
            set
            {
                g_ROGListBox.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Returns an empty string when nothing is selected.
        /// </summary>
        public string GetProfileID()
        {
            string ProfileID = string.Empty;

            ProfileNameItem SelectedItem = g_ROGListBox.SelectedItem as ProfileNameItem;
            if (SelectedItem != null)
            {
                ProfileID = SelectedItem.ProfileID;
            }
            return ProfileID;
        }

        /// <summary>
        /// The new item takes the current item size, so it stays at 0 by 0 until Resize has been
        /// called at least once.
        /// </summary>
        public void AddProfile(string _ProfileName, string _ProfileID,int _Type)
        {
            ObservableCollection<OblaNix.Unit.Model.ProfileNameItem> ProfileList = g_ROGListBox.ItemsSource as ObservableCollection<OblaNix.Unit.Model.ProfileNameItem>;
            if (ProfileList != null)
            {
                ProfileList.Add(new ProfileNameItem(_Type) { ProfileName = _ProfileName, ProfileID = _ProfileID, ItemWidth = dItemWidth, ItemHeight = dItemHeight });
            }

            int ItemCount = 5;
            // sets the dropdown size (item count, max. is 5)
            if (g_ROGListBox.Items.Count <= ItemCount)
            {
                ItemCount = g_ROGListBox.Items.Count;
            }
            InverstAnimation.To = ExtendedAnimation.From = dItemHeight * ItemCount;
        }
        /// <summary>
        /// The open height is reset only when the list actually had items; an already empty list
        /// leaves it unchanged.
        /// </summary>
        public void ClearProfileLis()
        {
            ObservableCollection<OblaNix.Unit.Model.ProfileNameItem> ProfileList = g_ROGListBox.ItemsSource as ObservableCollection<OblaNix.Unit.Model.ProfileNameItem>;
            if (ProfileList != null && ProfileList.Count > 0)
            {
                ProfileList.Clear();
                InverstAnimation.To = ExtendedAnimation.From = 0;
            }
        }

        /// <summary>
        /// Runs for user clicks and for programmatic selection alike; clearing to -1 does nothing
        /// beyond stopping the timer.
        /// </summary>
        private void DropDownListItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            g_CloseTimer.Stop();

            ListBox lb = sender as ListBox;
            string ProfileName = String.Empty;
            string ProfileID = String.Empty;
            if (lb.SelectedIndex != -1)
            {
                ProfileNameItem item = lb.SelectedItem as ProfileNameItem;
                if (item != null)
                {
                    // Name and ID stay empty if the selected object is not a ProfileNameItem, and
                    // the callback still receives them.
                    ProfileName = item.ProfileName;
                    ProfileID = item.ProfileID;

                }
                CloseDropList();
                if (g_ProfileChangeEvent != null)
                {
                    g_ProfileChangeEvent.Invoke(ProfileName, ProfileID);
                }
                // Restarting the timer delays ScrollIntoView until 100 ms after the list has been
                // closed.
                g_CloseTimer.Start();

                
            }
        }

    }
}
