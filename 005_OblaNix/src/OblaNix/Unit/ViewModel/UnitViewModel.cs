/*
 * Declares callback signatures that controls raise for clicks, radio choices, scroll values,
 * switch changes and selection changes; several carry a group name plus an ID so one handler can
 * serve many controls.
 */
using OblaNix.Unit.Model;

namespace OblaNix.Unit.ViewModel
{    
    public delegate void GroupButtonClickHandler(string GroupName, int ID);
    public delegate void DetailButtonClickHandler(object Tag);
    public delegate void ROGRadioChoosedHandler(string GroupName, int ID);
    public delegate void ScrollBarChangeHandler(string GroupName, int EventID, double CurrentValue);
    public delegate void ButtonClickHandler();
    public delegate void SwitchChangeHandler(string GroupName, int EventID, bool IsToRight);
    public delegate void SelectedChangeHandler(int SelectedIndex);
}
