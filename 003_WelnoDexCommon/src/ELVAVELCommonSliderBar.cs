using System.Windows.Controls;

namespace WelnoDex.Common
{
    public class ELVAVELCommonSliderBar : Slider
    {
    }
}
