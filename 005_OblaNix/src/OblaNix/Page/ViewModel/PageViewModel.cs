namespace OblaNix.Page.ViewModel
{
    /// <summary>
    /// A dialog page closed: its type and whether the user said yes
    /// </summary>
    public delegate void SelectedResultHandler(int SelectType, bool IsYes);
}
