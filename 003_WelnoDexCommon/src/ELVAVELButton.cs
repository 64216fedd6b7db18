using System.Windows.Controls;

namespace WelnoDex.Common
{
    /// <summary>
    /// Text button of the popups (look: ELVAVEL_UIResource); the view-models tell them apart by Name or Tag
    /// </summary>
    public class ELVAVELButton : Button
    {
    }
}
