/*
 * Abstract base for controls shown inside a popup window: keeps the requested content size and
 * offers empty close and scale hooks for subclasses to override.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace WelnoDex.Common
{
    public abstract class ELVAVELPopupWindowContent : UserControl
    {
        public double ContentWidth;
        public double ContentHeight;
        public ELVAVELPopupWindowContent(double ContentWidth, double ContentHeight) 
        {
            // The parameters hide the fields of the same name, so "this." is what makes these
            // assignments reach the fields.
            this.ContentHeight = ContentHeight;
            this.ContentWidth = ContentWidth;
        }

        public virtual void CloseWindowEvent()
        {
            
        }
        public virtual void ContentWindowScale(double ScaleWidth, double ScaleHeight)
        {
            
        }
    }
}
