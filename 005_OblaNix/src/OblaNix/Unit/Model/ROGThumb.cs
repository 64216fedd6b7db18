/*
 * An Image used as a scroll thumb that switches its picture between normal, hover and pressed
 * states. It shows the normal picture whenever it becomes visible, the hover picture on mouse
 * enter and the pressed picture on a left-button press. No handler restores the picture on mouse
 * leave or release, so the last state stays until the thumb becomes visible again. The nested
 * ROGThumbImage class loads the three pictures once from the resource assembly named by the main
 * window's UsedUIResource.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace OblaNix.Unit.Model
{
    public class ROGThumb : Image
    {
        public ROGThumb() : base()
        {
            this.MouseLeftButtonDown += ROGThumb_MouseLeftButtonEvent;
            this.MouseEnter += ROGThumb_MouseEnter;
            this.IsVisibleChanged += ROGThumb_IsVisibleChanged;
        }

        void ROGThumb_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                Source = ROGThumbImage.OnNormalBitmapImage;
            }
        }
        void ROGThumb_MouseLeftButtonEvent(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                Source = ROGThumbImage.OnPressBitmapImage;
            }
        }
        void ROGThumb_MouseEnter(object sender, MouseEventArgs e)
        {
            Source = ROGThumbImage.OnOverBitmapImage;
        }

        /// <summary>
        /// Being a separate type, this class runs its static constructor on the first read of one
        /// of its fields, which is the first time a ROGThumb event fires, not when a thumb is
        /// constructed.
        /// </summary>
        public static class ROGThumbImage
        {
            public static BitmapImage OnNormalBitmapImage;
            public static BitmapImage OnOverBitmapImage;
            public static BitmapImage OnPressBitmapImage;

            // Static constructor to avoid performance penalty in Constructor
            static ROGThumbImage()
            {
                // If no resource assembly is set at that point, the three images stay null and
                // every state change sets an empty Source.
                if (!String.IsNullOrEmpty(ValraRen.Model.BaseMainWindow.UsedUIResource))
                {
                    LoadUILibrary(ValraRen.Model.BaseMainWindow.UsedUIResource);
                }
            }

            private static void LoadUILibrary(string UsedUIResource)
            {
                OnNormalBitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/resource_release_settings/scroll_normal.png"));
                OnPressBitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/resource_release_settings/scroll_click.png"));
                OnOverBitmapImage = new BitmapImage(new Uri("pack://application:,,,/" + UsedUIResource + ";Component/Images/resource_release_settings/scroll_hover.png"));
            }
        }


    }
}
