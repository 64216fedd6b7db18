/*
 * Declares a callback that reports a current position together with a maximum item count.
 */
using System.Windows.Threading;

namespace OblaNix.Tile.Model
{
    public delegate void  ShiftCompletedHandler(int CurrentPosition, int MaximumItem);
}
