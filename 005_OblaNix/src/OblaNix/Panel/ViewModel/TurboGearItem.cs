/*
 * Holds one named entry with its decimal value, copied by value as a struct.
 */
using OblaNix.Unit.ViewModel;

namespace OblaNix.Panel.ViewModel
{
    public struct TurboGearItem
    {
        public string ItemName;
        public decimal ItemValue;
    }
}
