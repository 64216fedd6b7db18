using OblaNix.Panel.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace OblaNix.Panel.ViewModel
{
    public delegate void ConfigureChangeHandler(int NotifyType, bool IsRequired);

    /// <summary>
    /// A panel or page asks its host to open another window: the code is a CreateWindowEnum value
    /// </summary>
    public delegate void CreateSecondWindowHandler(int EventType);

    /// <summary>
    /// Values start at 1, so a code of 0 opens no window. Codes travel as plain ints, so
    /// renumbering changes what existing handlers receive.
    /// </summary>
    public enum CreateWindowEnum
    {
        SystemInformationPanel = 1,
        ConfirmDeleteAllProcesses = 2,
        TurboGearManualSetting = 3,
        ResourceReleaseSetting = 4,
        GamingProfileSetting = 5,
    }
}
