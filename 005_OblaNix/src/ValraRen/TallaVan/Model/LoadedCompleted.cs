/*
 * Defines a callback type that takes one integer and returns nothing.
 */
namespace ValraRen.TallaVan.Model
{
    public delegate void LoadedCompleted(int value);
}
