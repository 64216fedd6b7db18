/*
 * Turns an Image into the drop-down button: it swaps the button picture on hover, press and
 * release, and runs an action callback when a button is released over it. The list type indexes
 * the BaseDropDownList image arrays, so it must be 0 or 1 for their two entries.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace OblaNix.Unit.Model
{
    public class ROGListImageControl
    {
        private Image g_DropDownListImage;

        private int g_DorwnListType;
        private ActionHandler g_ActionEvent;


        public ROGListImageControl(Image DropDownListImage,ActionHandler actionEvent,int DownListType)
        {
            g_ActionEvent = actionEvent;
            g_DorwnListType = DownListType;
            g_DropDownListImage = DropDownListImage;

            // A null image leaves the control inert, with no handlers attached.
            if (g_DropDownListImage != null)
            {
                g_DropDownListImage.MouseDown += DropDownListImage_MouseEvent;
                g_DropDownListImage.MouseUp += DropDownListImage_MouseEvent;
                g_DropDownListImage.MouseEnter += DropDownListImage_MouseEnter;
                g_DropDownListImage.MouseLeave += DropDownListImage_MouseLeave;
            }

        }

        /// <summary>
        /// Mouse down and mouse up share this handler and are told apart by ButtonState; any mouse
        /// button counts.
        /// </summary>
        void DropDownListImage_MouseEvent(object sender, MouseButtonEventArgs e)
        {            
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                g_DropDownListImage.Source = BaseDropDownList.OnPressBitmapImage[g_DorwnListType];
            }
            else
            {
                // The action fires on release over the image, even when the press began elsewhere,
                // because no mouse capture is taken.
                g_DropDownListImage.Source = BaseDropDownList.OnNormalBitmapImage[g_DorwnListType];
                if (g_ActionEvent != null)
                {
                    g_ActionEvent();
                }
            }
        }
        void DropDownListImage_MouseEnter(object sender, MouseEventArgs e)
        {
            g_DropDownListImage.Source = BaseDropDownList.OnOverBitmapImage[g_DorwnListType];
        }

        void DropDownListImage_MouseLeave(object sender, MouseEventArgs e)
        {
            g_DropDownListImage.Source = BaseDropDownList.OnNormalBitmapImage[g_DorwnListType];
        }

        
    }
}
