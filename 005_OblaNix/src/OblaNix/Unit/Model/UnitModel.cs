/*
 * Declares callback signatures for a selection change carrying index and data, a profile change,
 * and a parameterless action.
 */
using System.Windows;

namespace OblaNix.Unit.Model
{
    public delegate void DispalyChangeHandler(int SelectedIndex, object SelectedData);
    public delegate void ProfileChangeEvent(string ProfileName, string ProfileID);
    public delegate void ActionHandler();
}
