/*
 * Extends the WPF grid-view column header with one extra double, ELVAVELHeight, a plain stored
 * value with no change notification or layout effect of its own.
 */
#region Using

using System.Windows.Controls;

#endregion


namespace OblaNix.Unit.Model
{
    public class ELVAVELGridViewColumnHeader : GridViewColumnHeader
    {
        #region member

        double g_ELVAVELHeight;

        #endregion

        #region constructor

        public ELVAVELGridViewColumnHeader()
        {
           
        }

        #endregion


        #region Properties

        public double ELVAVELHeight
        {
            get
            {
                return g_ELVAVELHeight;
            }

            set
            {
                g_ELVAVELHeight = value;
            }
        }

        #endregion
    }
}
