namespace OblaNix.Panel.Model
{
    /// <summary>
    /// The app list scrolled to another page (index from 0)
    /// </summary>
    public delegate void ScrollBarPageChangeHandler(int SelectPage);

    /// <summary>
    /// Progress of freeing the memory, 0 to 100
    /// </summary>
    public delegate void ProgressValueDelegate(int ProgressValue);
}
