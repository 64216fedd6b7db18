using System.Windows.Controls;

namespace WelnoDex.Common
{
    public class ROGGPUSliderBar : Slider
    {
    }
}
