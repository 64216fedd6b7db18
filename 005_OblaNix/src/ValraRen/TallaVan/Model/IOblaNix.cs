using System.Windows;

namespace ValraRen.TallaVan.Model
{
    interface IOblaNix
    {
        void Control_Loaded(object sender, RoutedEventArgs e);
        void Control_Unloaded(object sender, RoutedEventArgs e);
    }
}
