using OblaNix.Panel.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace OblaNix.Panel.ViewModel
{
    public delegate void ConfigureChangeHandler(int NotifyType, bool IsRequired);
}
