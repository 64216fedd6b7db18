/*
 * Defines a callback type that takes no arguments and returns nothing.
 */
namespace ValraRen.TallaVan.ViewModel
{
    public delegate void MainWindowStatusHandler();
}
