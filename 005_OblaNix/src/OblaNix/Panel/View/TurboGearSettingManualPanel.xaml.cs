/*
 * Exposes the manual overclock values held by its view model so the host can read them, and lets
 * the host set the overclock type, the XMP flag and the reboot icon. OverClockType is also
 * registered as a dependency property, so a XAML binding can push a value in. That value travels
 * through the property-changed callback into the view model. When the DataContext is not the view
 * model, each getter falls back to 0, Hidden or false, and each setter does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using OblaNix.Panel.ViewModel;
using ValraRen.Model;
using OblaNix.CommonHelper;

namespace OblaNix.Panel.View
{
    public partial class TurboGearSettingManualPanel : UserControl
    {
        TurboGearSettingManualPanel_ViewModel g_TurboGearSettingManualPanel = null;

        /// <summary>
        /// The field name does not match the registered name "OverClockType". The default is 0. The
        /// CLR property does not call GetValue or SetValue, so reads always come from the view
        /// model and not from the dependency property's stored value.
        /// </summary>
        public static readonly DependencyProperty DisplayTextProperty =
            DependencyProperty.Register("OverClockType", typeof(int),
            typeof(TurboGearSettingManualPanel), new PropertyMetadata(0, new PropertyChangedCallback(OverClockTypeChangedEvent)));

        static void OverClockTypeChangedEvent(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            TurboGearSettingManualPanel panel = dependencyObject as TurboGearSettingManualPanel;
            if ((panel != null) && (args.NewValue != null))
            {
                // This goes through the setter below, so a new value of 0 is ignored there.
                panel.OverClockType = (int)args.NewValue;
            }
        }

        public TurboGearSettingManualPanel()
        {
            InitializeComponent();
            Loaded += BaseOblaNix_ViewModel.View_Loaded;
            g_TurboGearSettingManualPanel = this.DataContext as TurboGearSettingManualPanel_ViewModel;
        }

        public void DisplayXMPControl()
        {
            if (g_TurboGearSettingManualPanel != null)
            {
                // Only true is ever written from here; nothing in this control sets it back to
                // false.
                g_TurboGearSettingManualPanel.g_HaveXMPProfile = true;
            }
        }

        public void SaveManualFile()
        {
            if (g_TurboGearSettingManualPanel != null)
            {
                g_TurboGearSettingManualPanel.SaveManualFile();
            }
        }

        public int OverClockType
        {
            set
            {
                // A value of 0 is skipped, so the dependency property's default never overwrites
                // the view model. For example, setting 2 and then 0 leaves SettingOverClock at 2.
                if (g_TurboGearSettingManualPanel != null && value != 0)
                {
                    g_TurboGearSettingManualPanel.SettingOverClock = value;
                }
            }
            get
            {
                if (g_TurboGearSettingManualPanel != null)
                {
                    return g_TurboGearSettingManualPanel.SettingOverClock;
                }

                return 0;
            }
        }

        /// <summary>
        /// The GPU offsets below are passed straight through from the view model, with 0 when there
        /// is no view model.
        /// </summary>
        public int GPUClockFreqOffset
        {
            get
            {
                if (g_TurboGearSettingManualPanel != null)
                {
                    return g_TurboGearSettingManualPanel.GPUClockFreqOffset;
                }
                return 0;
            }
        }

        public int GPUMemoryFreqOffset
        {
            get
            {
                if (g_TurboGearSettingManualPanel != null)
                {
                    return g_TurboGearSettingManualPanel.GPUMemoryFreqOffset;
                }
                return 0;
            }
        }

        public int GPUClockMaxFreqOffset
        {
            get
            {
                if (g_TurboGearSettingManualPanel != null)
                {
                    return g_TurboGearSettingManualPanel.GPUClockMaxFreqOffset;
                }
                return 0;
            }
        }

        public int GPUMemoryMaxFreqOffset
        {
            get
            {
                if (g_TurboGearSettingManualPanel != null)
                {
                    return g_TurboGearSettingManualPanel.GPUMemoryMaxFreqOffset;
                }
                return 0;
            }
        }

        public int CPUClockFreqOffset
        {
            get
            {
                if (g_TurboGearSettingManualPanel != null)
                {
                    // This returns the view model's CPUClockFreq, not a separate offset value.
                    return g_TurboGearSettingManualPanel.CPUClockFreq;
                }
                return 0;
            }
        }

        public int CPUMemoryFreq
        {
            get
            {
                if (g_TurboGearSettingManualPanel != null)
                {
                    // When XMPProfile.SwitchStatus is on and the XMP controls are visible, the
                    // fixed 2800 replaces the view model's value. If the switch is on but
                    // XMPProfileVisibility is Collapsed, the view model's CPUMemoryFreq is
                    // returned instead.
                    if (XMPProfile.SwitchStatus && g_TurboGearSettingManualPanel.XMPProfileVisibility == Visibility.Visible)
                    {
                        return 2800;
                    }
                    return g_TurboGearSettingManualPanel.CPUMemoryFreq;
                }
                return 0;
            }
        }

        public int CPUClockMaxFreq
        {
            get
            {
                if (g_TurboGearSettingManualPanel != null)
                {
                    return g_TurboGearSettingManualPanel.CPUClockMaxFreq;
                }

                return 0;
            }
        }

        public Visibility DisplayRebootIcon
        {
            set
            {
                if (g_TurboGearSettingManualPanel != null)
                {
                    g_TurboGearSettingManualPanel.DisplayRebootIcon = value;
                }
            }
            get
            {
                if (g_TurboGearSettingManualPanel != null)
                {
                    return g_TurboGearSettingManualPanel.DisplayRebootIcon;
                }
                // With no view model the icon reports Hidden, not Collapsed.
                return Visibility.Hidden;
            }
        }

        public bool EnableRebootIcon
        {
            set
            {
                if (g_TurboGearSettingManualPanel != null)
                {
                    // The bool maps only to full opacity (1) or none (0).
                    if (value == true)
                    {
                        g_TurboGearSettingManualPanel.ReferenceClockRebootOpacity = 1;
                    }
                    else
                        g_TurboGearSettingManualPanel.ReferenceClockRebootOpacity = 0;
                }
            }
            get
            {
                // This reads true only at an opacity of 0.99 or more. An opacity of 0.5 set
                // elsewhere on the view model reads as false.
                return (g_TurboGearSettingManualPanel != null && g_TurboGearSettingManualPanel.ReferenceClockRebootOpacity >= 0.99);
            }
        }
    }
}
