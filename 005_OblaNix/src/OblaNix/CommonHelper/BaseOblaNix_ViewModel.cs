using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using OblaNix.Unit.View;
using ValraRen.TallaVan.ViewModel;
using WelnoDex.Common;

namespace OblaNix.CommonHelper
{
    /// <summary>
    /// Base of the view-models: property notification, and the load, size and mouse hooks of the view they belong to
    /// </summary>
    public class BaseOblaNix_ViewModel : INotifyPropertyChanged, IOblaNix
    {
        /// <summary>Set while a scroll bar is dragged: the clicks of the tiles are ignored meanwhile</summary>
        public static bool HaveScoll = false;

        /// <summary>Raised after a tile launched another application: the main window minimises</summary>
        public static MainWindowStatusHandler g_MainWindowStatusEvent;

        /// <summary>Raised by a unit when the user changed its value</summary>
        public UserChangeDataHandler g_UserChangeDataHandler;

        protected Thickness g_UserControlMargin;

        private double g_UserControlWidth;
        private double g_UserControlHeight;
        private FrameworkElement g_View;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Loaded handler of every view (each view adds it in its constructor): an element whose own DataContext is a view-model is its view
        /// </summary>
        public static void View_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement view = sender as FrameworkElement;
            IOblaNix viewModel = view.DataContext as IOblaNix;
            if (viewModel != null && view.ReadLocalValue(FrameworkElement.DataContextProperty) != DependencyProperty.UnsetValue)
            {
                viewModel.Control_Loaded(view, e);
            }
        }

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public virtual void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_View = sender as FrameworkElement;

            ELVAVELBase.OblaNixSizeChangeEvent -= Component_ChangeSize;
            ELVAVELBase.OblaNixSizeChangeEvent += Component_ChangeSize;
            Component_ChangeSize();

            if (g_View != null)
            {
                g_View.RemoveHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(View_MouseLeftButtonUp));
                g_View.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(View_MouseLeftButtonUp), true);
            }
        }

        public virtual void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            ELVAVELBase.OblaNixSizeChangeEvent -= Component_ChangeSize;

            if (g_View != null)
            {
                g_View.RemoveHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(View_MouseLeftButtonUp));
            }
        }

        /// <summary>
        /// A click in the view: e[0] is the named element clicked (a button, label, radio, ...), e[1] the mouse event
        /// </summary>
        public virtual void ExecuteMouseEvent(object[] e)
        {
        }

        public virtual void ROGComponent_ChangeSize()
        {
        }

        public virtual void ELVAVELComponent_ChangeSize()
        {
        }

        private void Component_ChangeSize()
        {
            ROGComponent_ChangeSize();
            ELVAVELComponent_ChangeSize();
        }

        private void View_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DependencyObject element = e.Source as DependencyObject;
            while (element != null && element != g_View)
            {
                FrameworkElement control = element as FrameworkElement;
                if (control != null)
                {
                    // a view inside this one: its own view-model takes the click
                    if (control.ReadLocalValue(FrameworkElement.DataContextProperty) != DependencyProperty.UnsetValue)
                        return;

                    if (!string.IsNullOrEmpty(control.Name))
                    {
                        ExecuteMouseEvent(new object[] { control, e });
                        return;
                    }
                }

                DependencyObject parent = (element is Visual) ? VisualTreeHelper.GetParent(element) : null;
                element = parent ?? LogicalTreeHelper.GetParent(element);
            }
        }

        public double UserControlWidth
        {
            get { return g_UserControlWidth; }
            set
            {
                g_UserControlWidth = value;
                NotifyPropertyChanged("UserControlWidth");
            }
        }

        public double UserControlHeight
        {
            get { return g_UserControlHeight; }
            set
            {
                g_UserControlHeight = value;
                NotifyPropertyChanged("UserControlHeight");
            }
        }

        public Thickness UserControlMargin
        {
            get { return g_UserControlMargin; }
            set
            {
                g_UserControlMargin = value;
                NotifyPropertyChanged("UserControlMargin");
            }
        }
    }
}
