/*
 * Drives a custom check box's picture and checked flag from raw mouse events on its view.
 * Control_Loaded must run first: it captures the ELVAVELCheckBox and hooks its enter, leave, press
 * and release events, while the constructor starts on the unchecked normal picture. A left press
 * flips IsChecked. Hover, leave and release then pick one of four BaseCheckBox pictures from the
 * pair of checked state and over or normal state.
 */
using OblaNix.CommonHelper;
using OblaNix.Unit.Model;
using OblaNix.Unit.View;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace OblaNix.Unit.ViewModel
{
    public class ELVAVELCheckBox_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        private ELVAVELCheckBox g_RadioControl;
        private bool g_IsChecked = false;
        private int g_ID;
        private string g_GroupName = String.Empty;
        private String g_DisplayText;
        private ImageSource g_DisplayImage;

        public event ROGRadioChoosedHandler g_ROGRadioChoosedEvent;

        public ELVAVELCheckBox_ViewModel()
        {
            g_DisplayImage = BaseCheckBox.UnChoosedOnNormalBitmapImage;
        }

        //初始化。
        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // The sender is cast with as, so a Loaded event from any other element type leaves the
            // control unset and no mouse handlers are attached.
            g_RadioControl = sender as ELVAVELCheckBox;
            if (g_RadioControl != null)
            {
                // Press and release share one handler, which tells them apart by ButtonState: the
                // press toggles the state and the release redraws the picture.
                g_RadioControl.MouseLeftButtonUp += new MouseButtonEventHandler(g_RadioControl_MouseLeftButton);
                g_RadioControl.MouseLeftButtonDown += new MouseButtonEventHandler(g_RadioControl_MouseLeftButton);
                g_RadioControl.MouseLeave += new MouseEventHandler(g_RadioControl_MouseLeave);
                g_RadioControl.MouseEnter += new MouseEventHandler(g_RadioControl_MouseEnter);
            }
        }

        /// <summary>
        /// Shows the resting picture for the current checked state. It runs on leave and on
        /// release, so right after a click the normal picture shows even while the pointer still
        /// sits over the control.
        /// </summary>
        private void SetELVAVELRadioToNormalMode()
        {
            if (g_IsChecked)
            {
                DisplayImage = BaseCheckBox.ChoosedOnNormalBitmapImage;
            }
            else
            {
                DisplayImage = BaseCheckBox.UnChoosedOnNormalBitmapImage;
            }
        }

        /// <summary>
        /// Only flips the flag; the picture follows on the release. Example: when unchecked, the
        /// press makes IsChecked true and the release then shows ChoosedOnNormalBitmapImage.
        /// </summary>
        private void SetELVAVELRadioToPressMode()
        {
            IsChecked = !g_IsChecked;
        }

        private void SetELVAVELRadioToOverMode()
        {
            if (g_IsChecked)
            {
                DisplayImage = BaseCheckBox.ChoosedOnOverBitmapImage;
            }
            else
            {
                DisplayImage = BaseCheckBox.UnChoosedOnOverBitmapImage;
            }
        }

        private void g_RadioControl_MouseEnter(object sender, MouseEventArgs e)
        {
            SetELVAVELRadioToOverMode();
        }

        private void g_RadioControl_MouseLeave(object sender, MouseEventArgs e)
        {
            SetELVAVELRadioToNormalMode();
        }

        private void g_RadioControl_MouseLeftButton(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                SetELVAVELRadioToPressMode();
            }
            else if (e.ButtonState == MouseButtonState.Released)
            {
                SetELVAVELRadioToNormalMode();
            }
        }

        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if ((double.IsNaN(e.NewSize.Width) == true) ||
                (double.IsNaN(e.NewSize.Height) == true))
            {
                return;
            }
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
           //暂时还不需要做比例调整计算。
        }
        #region Handler中属性
        public ImageSource DisplayImage
        {
            get { return g_DisplayImage; }
            set
            {
                g_DisplayImage = value;
                NotifyPropertyChanged("DisplayImage");
            }
        }

        /// <summary>
        /// Setting IsChecked from outside notifies bindings but leaves DisplayImage as it was; the
        /// picture catches up at the next enter, leave or release.
        /// </summary>
        public Boolean IsChecked
        {
            get { return g_IsChecked; }
            set
            {
                g_IsChecked = value;
                NotifyPropertyChanged("IsChecked");
            }

        }

        public String DisplayText
        {
            get { return g_DisplayText; }
            set
            {
                g_DisplayText = value;
                NotifyPropertyChanged("DisplayText");
            }
        }

        /// <summary>
        /// Stored with no change notification, so bindings to ID are not refreshed when it is set
        /// later.
        /// </summary>
        public int ID
        {
            get { return g_ID; }
            set { g_ID = value; }
        }
        #endregion
    }
}
