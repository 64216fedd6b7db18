/*
 * One entry of the drop-down list: a decimal value plus the width and height used to size its
 * item. ELVAVELListBoxControl3 creates these entries and updates their sizes on Resize.
 */
using OblaNix.CommonHelper;

namespace OblaNix.Unit.Model
{
    /// <summary>
    /// Proposed Value
    /// </summary>
    public class ProposedValue : BaseOblaNix_ViewModel
    {
        public ProposedValue()
        {
        }

        #region member

        decimal g_ProfileName;
        double g_ItemWidth;
        double g_ItemHeight;

        #endregion

        #region Properties

     
        
        /// <summary>
        /// ProfileName
        /// </summary>
        public decimal ProfileName
        {
            get
            {
                return g_ProfileName;
            }

            // Unlike the size setters, this one calls no NotifyPropertyChanged, so a changed value
            // is not announced to bindings. The list control sets it only when it creates the
            // item.
            set
            {
                g_ProfileName = value;
            }
        }

        public double ItemWidth
        {
            get
            {
                return g_ItemWidth;
            }

            set
            {
                g_ItemWidth = value;
                NotifyPropertyChanged("ItemWidth");
            }
        }

        public double ItemHeight
        {
            get
            {
                return g_ItemHeight;
            }

            set
            {
                g_ItemHeight = value;
                NotifyPropertyChanged("ItemHeight");
            }
        }


        #endregion
    }
}
