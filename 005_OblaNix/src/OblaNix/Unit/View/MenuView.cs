/*
 * Declares callbacks for an event ID with a selected index, and a parameterless user change.
 */
using System.Windows.Controls;

namespace OblaNix.Unit.View
{
    public delegate void DataChangeHandler(int g_EventID, int SelectedIndex);
    public delegate void UserChangeDataHandler();
}
