/*
 * Declares a contract requiring handlers for WPF elements' Loaded and Unloaded routed events.
 */
using System.Windows;

namespace OblaNix.CommonHelper
{
    public interface IOblaNix
    {
        void Control_Loaded(object sender, RoutedEventArgs e);
        void Control_Unloaded(object sender, RoutedEventArgs e);
    }
}
