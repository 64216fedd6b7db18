/*
 * Manages the page indicator dots in a given StackPanel: it rebuilds them when the page count
 * changes, sizes them to the window scale and checks the dot of the current page. A dot's ID
 * equals its position in the panel, so the shared handler and SelectPageDot use the same indexes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using OblaNix.Unit.View;
using OblaNix.Unit.ViewModel;

namespace OblaNix.Panel.Model
{
    public class PageDotControl
    {
        #region Datamember

        private StackPanel g_PageDotPanel = null;
        private ROGRadioChoosedHandler g_ELVAVELRadioChoosedEvent = null;

        #endregion

        #region Constructor and Destructor

        public PageDotControl(StackPanel PageDotPanel, ROGRadioChoosedHandler ELVAVELRadioChoosedEvent)
        {
            g_PageDotPanel = PageDotPanel;
            g_ELVAVELRadioChoosedEvent = ELVAVELRadioChoosedEvent;
        }

        #endregion

        #region Method

        /// <summary>
        /// Replaces rather than appends: with 3 dots and AddCount 5, all are cleared and five new
        /// dots get IDs 0 to 4. An equal count changes nothing, and AddCount 0 empties the panel.
        /// </summary>
        public void AddPageDots(int AddCount)
        {
            if (AddCount != g_PageDotPanel.Children.Count)
            {
                g_PageDotPanel.Children.Clear();
                int Count = g_PageDotPanel.Children.Count;

                for(int Index = Count; Index < (Count + AddCount); Index++)
                {
                    ROGPageDot PageDot = new ROGPageDot();
                    PageDot.GroupName = "PageDot";
                    PageDot.ID = Index;
                    PageDot.ROGRadioChoosedEvent +=g_ELVAVELRadioChoosedEvent;
                    g_PageDotPanel.Children.Add(PageDot);
                }

                g_PageDotPanel.UpdateLayout();
            }        
        }

        /// <summary>
        /// Uses a 47 by 18 base, so rates 1.5 and 2 give 70.5 by 36. Every child must be an
        /// ROGPageDot.
        /// </summary>
        public void ScalePageDots(double ScaleRateForWidth, double ScaleRateForHeight)
        {
            foreach (ROGPageDot PageDot in g_PageDotPanel.Children)
            {
                if (PageDot != null)
                {
                    PageDot.Width = 47d * ScaleRateForWidth;
                    PageDot.Height = 18d * ScaleRateForHeight;
                }
            }
        }

        public void SelectPageDot(int Index)
        {
            // An index at or past the dot count is ignored.
            if(Index < g_PageDotPanel.Children.Count)
            {
                ROGPageDot PageDot = g_PageDotPanel.Children[Index] as ROGPageDot;
                if (PageDot != null)
                {
                    PageDot.IsChecked = true;
                }
            }
        }
        #endregion
    }
}
