using System.Windows.Controls.Primitives;

namespace WelnoDex.Common
{
    /// <summary>
    /// On/off switch (look: ELVAVEL_UIResource)
    /// </summary>
    public class ELVAVELToggleSwitch : ToggleButton
    {
    }
}
