/*
 * Gives each instance a background brush of the combo-box scroll-bar image. The brush is built
 * when the grid raises Initialized, from the assembly named in BaseMainWindow.UsedUIResource at
 * that moment, and every grid gets its own BitmapImage.
 */
using System.Windows.Media.Imaging;
using System;
using ValraRen.Model;
using System.Windows.Controls;
using System.Windows.Media;

namespace OblaNix.Unit.Model
{
    public class ELVAVELScrollBarGrid:Grid
    {
        public ELVAVELScrollBarGrid()
        {

            this.Initialized += ELVAVELScrollBar_Initialized;

        }

        void ELVAVELScrollBar_Initialized(object sender, EventArgs e)
        {
            this.Background = new ImageBrush(new BitmapImage(
                              new Uri("pack://application:,,,/" + ValraRen.Model.BaseMainWindow.UsedUIResource + ";Component/Images/profile_settings/combo_box_scrollbar.png")));
        }
    }
}
