namespace WelnoDex.Module
{
    /// <summary>
    /// Item of a ROGComboBoxModule: the Name shown and the ID selected
    /// </summary>
    public class ROGListBoxItem
    {
        public ROGListBoxItem(object Name, object ID)
        {
            this.Name = Name;
            this.ID = ID;
        }

        public object Name { get; private set; }

        public object ID { get; private set; }
    }
}
