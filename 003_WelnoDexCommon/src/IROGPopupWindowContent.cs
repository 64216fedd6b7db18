namespace WelnoDex.Common
{
    /// <summary>
    /// A view shown in an ELVAVELPopupWindow / ROGDialogWindow
    /// </summary>
    public interface IROGPopupWindowContent
    {
        void CloseWindowEvent();

        void ContentWindowScale(double ScaleWidth, double ScaleHeight);

        double getContentWidth();

        double getContentHeight();

        bool CanCloseWindow();
    }
}
