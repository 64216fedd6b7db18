using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace WelnoDex.Common
{
    /// <summary>
    /// Image button: BackgroundImage holds the normal, hover, press and disable images
    /// </summary>
    public class ELVAVELIconBotton : Image
    {
        public BitmapImage[] BackgroundImage;

        public ELVAVELIconBotton()
        {
            Cursor = Cursors.Hand;
        }

        public void ELVAVELComponent_ChangeSize()
        {
            if (BackgroundImage == null || BackgroundImage[0] == null)
                return;

            Width = BackgroundImage[0].PixelWidth * ELVAVELBase.WidthScale;
            Height = BackgroundImage[0].PixelHeight * ELVAVELBase.HeightScale;
        }

        public void ELVAVELComponent_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetImage(IsEnabled ? 0 : 3);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            SetImage(e.LeftButton == MouseButtonState.Pressed ? 2 : 1);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            SetImage(0);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            SetImage(2);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            SetImage(1);
        }

        private void SetImage(int index)
        {
            if (BackgroundImage != null && (IsEnabled || index == 3))
                Source = BackgroundImage[index];
        }
    }
}
