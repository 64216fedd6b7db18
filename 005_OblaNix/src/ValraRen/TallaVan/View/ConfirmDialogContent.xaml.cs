/*
 * Code-behind for a confirmation dialog shown in a popup window. It forwards the device details
 * and the dialog type to the view model read from DataContext, and reports that view model's size
 * to the hosting window. Subscribers attach through the custom event, whose accessors store them
 * in a public multicast delegate field.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ValraRen.TallaVan.ViewModel;
using WelnoDex.Common;
using WelnoDex.Module;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.View
{
    /// <summary>
    /// ConfirmDialogContent.xaml 的互動邏輯
    /// </summary>
    public partial class ConfirmDialogContent : UserControl, IROGPopupWindowContent
    {
        ConfirmDialogContent_ViewModel ViewModel = null;
        /// <summary>
        /// Multicast list behind OblaNixNotifyEvent; because it is public, it can also be invoked
        /// or reassigned directly.
        /// </summary>
        public OblaNixEventHandler OblaNixNotifyCallback;

        public event OblaNixEventHandler OblaNixNotifyEvent
        {
            add
            {
                // Delegate.Combine appends the handler, and combining with a null field yields
                // just the new handler, so the first subscription needs no special case.
                this.OblaNixNotifyCallback = (OblaNixEventHandler)Delegate.Combine(this.OblaNixNotifyCallback, value);
            }
            remove
            {
                // Removes the last matching occurrence; once the final handler is removed, the
                // field returns to null.
                this.OblaNixNotifyCallback = (OblaNixEventHandler)Delegate.Remove(this.OblaNixNotifyCallback, value);
            }
        }

        public ConfirmDialogContent()
        {
            this.InitializeComponent();
            this.Loaded += BaseOblaNix_ViewModel.View_Loaded;
            this.ViewModel = this.DataContext as ConfirmDialogContent_ViewModel;
        }

        public void ConnectInformation(string _DeviceName, string _DeviceMAC)
        {
            if (this.ViewModel != null)
                this.ViewModel.ConnectInformation(_DeviceName, _DeviceMAC);
        }

        public ConfirmDialogType DialogType
        {
            get
            {
                if (this.ViewModel != null)
                    return this.ViewModel.DialogType;

                // Falls back to Unknow when there is no view model to ask.
                return ConfirmDialogType.Unknow;
            }
            set
            {
                if (this.ViewModel != null)
                    this.ViewModel.DialogType = value;
            }
        }

        public void CloseWindowEvent()
        {

        }

        public void ContentWindowScale(double ScaleWidth, double ScaleHeight)
        {

        }

        /// <summary>
        /// Returns 0 without a view model, so callers receive a zero width, and getContentHeight
        /// likewise a zero height.
        /// </summary>
        public double getContentWidth()
        {
            if (this.ViewModel != null)
                return this.ViewModel.UserControlWidth;

            return 0;
        }

        public double getContentHeight()
        {
            if (this.ViewModel != null)
                return this.ViewModel.UserControlHeight;

            return 0;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        public bool CanCloseWindow()
        {
            return true;
        }
    }
}
