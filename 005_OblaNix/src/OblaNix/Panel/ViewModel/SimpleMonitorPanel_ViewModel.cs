/*
 * Drives a WPF monitor panel that shows CPU and GPU clock, memory clock and temperature readings
 * taken from a ROGMonitorByAsyncNamedPipe helper, plus an optional Turbo Gear mode header.
 * Control_Loaded takes the panel from the event sender and builds a 100 ms DispatcherTimer. The
 * first IsEnabledChanged sets titles and images, starts the Turbo Gear registry watcher when that
 * feature is flagged, lays out every element for the current size, and then unhooks itself.
 * Initialization must hand over the helper before DisplayInformation does anything; its early
 * calls fill the core and GPU selectors and start the timer, and later calls push fresh readings.
 * The timer snapshots the readings once and ramps each displayed figure up from zero in five
 * steps, while values reach the view through properties that raise change notifications.
 */
using OblaNix.CommonHelper;
using OblaNix.Panel.Model;
using OblaNix.Panel.View;
using OblaNix.Tile.ViewModel;
using OblaNix.Unit.ViewModel;
using ValraRen.ROGHelper.MonitorInformation;
using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace OblaNix.Panel.ViewModel
{
    /// <summary>
    /// Holds two kinds of state: raw backing fields, which the enable handler and
    /// ComputerControlRate write directly without raising notifications, and public properties
    /// whose setters always call NotifyPropertyChanged with their own name. Any change the view
    /// must see therefore has to end with an assignment through the property.
    /// </summary>
    public class SimpleMonitorPanel_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        /// <summary>
        /// Integer CPU temperature used for change detection in SetCPUInformation and as the ramp
        /// target in the tick; CPUTemperature carries the same value as text.
        /// </summary>
        private int g_CPUTemperatureValue;

        /// <summary>
        /// Animation step counter for g_Animation_Tick: reset to 0 when a selector list is
        /// initialised, incremented once per tick, and only steps 1 through AnimationSteps produce
        /// frames.
        /// </summary>
        private int g_CurrentStep;

        private int g_GPUTemperatureValue;

        /// <summary>
        /// Whole-number gauge percentages, computed against the helper's maximums and rounded with
        /// Math.Round, or scaled down during the ramp.
        /// </summary>
        private int g_CPUFrequencyPercentage;

        private int g_CPUMemoryFrequencyPercentage;

        private int g_GPUMemoryFrequencyPercentage;

        private int g_GPUFrequencyPercentage;

        /// <summary>
        /// Frequency texts double as the last shown values: SetCPUInformation and SetGPUInformation
        /// compare the new reading's text with these and skip the update when they match.
        /// </summary>
        private string g_CPUFrequency;

        private string g_GPUFrequency;

        private string g_CPUMemoryFrequency;

        private string g_GPUMemoryFrequency;

        private string g_CPUTemperature;

        private string g_GPUTemperature;

        /// <summary>
        /// Index of the chosen CPU core, passed to CPUCoreTmep on every CPU temperature read; set
        /// by the core selector and reset to 0 when the panel is first enabled.
        /// </summary>
        private int g_SelectedIndex;

        /// <summary>
        /// Snapshots filled once at animation step 1: CPU and GPU hold the raw readings, while
        /// CPUPercentage and GPUPercentage hold the gauge percentages, with the raw temperature
        /// copied in as its own percentage. The tick scales these stored values instead of reading
        /// the helper again.
        /// </summary>
        private SimpleMonitorPanel_ViewModel.KeepInfomation CPUPercentage;

        private SimpleMonitorPanel_ViewModel.KeepInfomation GPUPercentage;

        private SimpleMonitorPanel_ViewModel.KeepInfomation CPU;
        
        private SimpleMonitorPanel_ViewModel.KeepInfomation GPU;
        
        /// <summary>
        /// Created in Control_Loaded but only started from InitialCPUCoreList; it stops itself when
        /// the step counter reaches AnimationSteps.
        /// </summary>
        private DispatcherTimer g_Animation;

        /// <summary>
        /// Guards for DisplayInformation: while false, each call tries to build the matching
        /// selector instead of pushing readings. The CPU flag becomes true only when at least one
        /// core is reported, the GPU flag only when at least one GPU is reported.
        /// </summary>
        private bool IsInitialCPUCoreList = false;

        private bool IsInitialGPUList = false;
        
        /// <summary>
        /// Source of every reading. It is null until Initialization runs, and DisplayInformation
        /// does nothing while it is null.
        /// </summary>
        private ROGMonitorByAsyncNamedPipe g_ROGMonitorInformationHelper;

        /// <summary>
        /// Ratios of the current panel size to the 1319 x 677 design size, recomputed by
        /// ComputerControlRate on first enable and on each size change.
        /// </summary>
        protected double g_ScaleRateForWidth;

        protected double g_ScaleRateForHeight;

        private SimpleMonitorPanel g_SimpleMonitorPanel;

        /// <summary>
        /// Created only when Turbo Gear is flagged as supported; it reports registry changes
        /// through RegistryChangeEvent.
        /// </summary>
        private TurboGearMonitorHelper g_RegistryHelper;

        /// <summary>
        /// Holds DisplayTurboGearMode once Turbo Gear is set up; RegistryChangeEvent invokes it on
        /// the panel's dispatcher.
        /// </summary>
        private SimpleMonitorPanel_ViewModel.ModeChangedNotifyHandle ModeChangedNotifyEvent;

        /// <summary>
        /// Raised by the overclock button with the fixed value 3; nothing happens when no handler
        /// is attached.
        /// </summary>
        public event CreateSecondWindowHandler g_CreateSecondWindowEvent;

        /// <summary>
        /// Static, so the configuration version text is shared by every instance of this view
        /// model; ConfigVersion reads and writes it.
        /// </summary>
        public static string TurboGearConfigVersion = string.Empty;

#pragma warning disable 414
        /// <summary>
        /// Timer interval in milliseconds. With AnimationSteps at 5 frames the ramp-up lasts about
        /// 500 ms.
        /// </summary>
        private static readonly int AnimationTime = 100;

        private static readonly int AnimationSteps = 5;
        
        /// <summary>
        /// Design size of the panel. Every coordinate in ComputerControlRate is given at this size
        /// and scaled from it.
        /// </summary>
        private static readonly double DEFAULT_CONTROL_HEIGHT = 677.0;
        
        private static readonly double DEFAULT_CONTROL_WIDTH = 1319.0;
#pragma warning restore 414

        /// <summary>
        /// Factor applied to CPUMaximumFrequency when computing CPU clock percentages. At 1.5 a
        /// reading equal to the maximum shows as 67% (1 / 1.5 = 0.667), leaving room for clocks
        /// above it. The enable handler sets it to 1.0 when Turbo Gear is not supported.
        /// </summary>
        private double OverclockMultiplier = 1.5;

        private Thickness g_ConfigVerMargin;

        private double g_ConfigVerSize = 12.0;

        private string g_CPUVoltage;

        private string g_GPUVoltage;

        private int g_CPUVoltagePercentage;

        private int g_GPUVoltagePercentage;

        private string g_TurboGearMode;

        private ImageSource g_TriangleImage;

        private double g_TriangleImageWidth;

        private double g_TriangleImageHeight;

        private string g_SimpleMonitorTitle;

        /// <summary>
        /// Stays hidden until animation step 1 shows it, and only when the TurboGear flag is set.
        /// </summary>
        private Visibility g_TurboGearButtonVisibility = Visibility.Hidden;

        private Visibility g_TurboGearStatusVisibility;

        private double g_MonitorPanelImage2Width;

        private double g_MonitorPanelImage2Height;

        private ImageSource g_MonitorPanelImage;

        private Thickness g_TurboGearTitleMargin;

        private double g_TurboGearTitleFontSize = 12.0;

        private Thickness g_TurboGearModeMargin;

        private double g_TurboGearModeFontSize = 12.0;

        private double g_TurboGearSettingWidth;

        private double g_TurboGearSettingHeight;

        private Thickness g_TurboGearSettingMargin;

        private double g_CoreListWidth;

        private double g_CoreListHeight;

        private Thickness g_CoreListMargin;

        /// <summary>
        /// Public fields behind TileWidth and TileHeight; writing them directly bypasses the change
        /// notification that the properties raise.
        /// </summary>
        public double g_TileWidth;

        public double g_TileHeight;

        private Thickness g_CPUFrequencyMargin;

        private Thickness g_CPUMemoryFrequencyMargin;

        private Thickness g_CPUTemperatureMargin;

        private Thickness g_GPUFrequencyMargin;

        private Thickness g_GPUMemoryFrequencyMargin;

        private Thickness g_GPUTemperatureMargin;

        private Thickness g_GPUTitleMargin;

        private Thickness g_CPUTitleMargin;

        private double g_ProcessorTypeFontSize = 12.0;

        /// <summary>
        /// Hidden by default; InitialGPUCoreList makes the GPU selector visible only when more than
        /// one GPU is reported.
        /// </summary>
        private Visibility g_GPUListVisibility = Visibility.Hidden;

        private Thickness g_GPUListMargin;

        public SimpleMonitorPanel_ViewModel()
        {

        }

        ~SimpleMonitorPanel_ViewModel()
        {

        }

        /// <summary>
        /// Must run before DisplayInformation has any effect. The list builders and the GPU
        /// selection handler use this helper without a null check.
        /// </summary>
        public void Initialization(ROGMonitorByAsyncNamedPipe _ROGMonitorInformationHelper)
        {
            this.g_ROGMonitorInformationHelper = _ROGMonitorInformationHelper;
        }

        /// <summary>
        /// Adds one entry per reported core, with a one-based label and a zero-based tag; 8 cores
        /// give "Core 1" to "Core 8" tagged "0" to "7". Needs Control_Loaded to have stored
        /// g_SimpleMonitorPanel first.
        /// </summary>
        public void InitialCPUCoreList()
        {
            for (uint i = 0U; (long)i < this.g_ROGMonitorInformationHelper.CPUCoreCount; i += 1U)
            {
                this.g_SimpleMonitorPanel.CPUCoreList.AddProfile("Core " + (i + 1U).ToString(), i.ToString());
            }

            // With zero cores nothing is added and the flag stays false, so DisplayInformation
            // calls this method again on its next run.
            if (this.g_ROGMonitorInformationHelper.CPUCoreCount > 0)
            {
                this.IsInitialCPUCoreList = true;

                // The first entry is selected before this handler is subscribed, so that initial
                // selection cannot reach CPUCoreList_SelectedChangedEvent through it;
                // g_SelectedIndex is already 0 at this point.
                this.g_SimpleMonitorPanel.CPUCoreList.SelectedIndex = 0;

                this.g_SimpleMonitorPanel.CPUCoreList.SelectedChangedEvent += this.CPUCoreList_SelectedChangedEvent;

                // Restarting the step counter makes the next timer tick take the step-1 snapshot.
                this.g_CurrentStep = 0;          
            }
            // Runs on every call of this method, including calls made while the core count is
            // still zero.
            if (this.g_Animation != null)
            {
                this.g_Animation.Start();
            }
        }

        /// <summary>
        /// For a single GPU no entries are added and the selector stays hidden, but the flag,
        /// selection and subscription are still set, so later calls push readings. For 3 GPUs the
        /// list gets "GPU 1" to "GPU 3" tagged "0" to "2" and becomes visible. With zero GPUs
        /// nothing changes and DisplayInformation tries again next time.
        /// </summary>
        public void InitialGPUCoreList()
        {
            int _GPUCount = this.g_ROGMonitorInformationHelper.GetGPUCount;
          
            if (_GPUCount > 0)
            {
                if (_GPUCount > 1)
                {
                    for (uint i = 0U; (long)i < _GPUCount; i += 1U)
                    {
                        this.g_SimpleMonitorPanel.GPUCoreList.AddProfile("GPU " + (i + 1U).ToString(), i.ToString());
                    }

                    GPUListVisibility = Visibility.Visible;
                }

                this.IsInitialGPUList = true;

                this.g_SimpleMonitorPanel.GPUCoreList.SelectedIndex = 0;

                this.g_SimpleMonitorPanel.GPUCoreList.SelectedChangedEvent += this.GPUCoreList_SelectedChangedEvent;

                // If this runs on a later DisplayInformation call than the CPU list setup while
                // the timer is still ticking, the ramp starts over at step 1 with a fresh
                // snapshot.
                this.g_CurrentStep = 0;
            }
        }

        /// <summary>
        /// Selector indexes outside 0 to GPU count minus 1 are ignored. A valid index is written to
        /// the helper's CurrentGPUIndex before the GPU readings are fetched and shown.
        /// </summary>
        void GPUCoreList_SelectedChangedEvent(int SelectedIndex)
        {
            if (0 <= SelectedIndex && SelectedIndex < this.g_ROGMonitorInformationHelper.GetGPUCount)
            {
                this.g_ROGMonitorInformationHelper.CurrentGPUIndex = SelectedIndex;

                SetGPUInformation(this.g_ROGMonitorInformationHelper.CurrentGPUFrequency, this.g_ROGMonitorInformationHelper.CurrentMemoryrequency, this.g_ROGMonitorInformationHelper.Temperature);
            }
        }

        /// <summary>
        /// Only changed readings are pushed, which keeps change notifications down on repeated
        /// refreshes. Example: frequency 2700 with CPUMaximumFrequency 3600 and the 1.5 factor
        /// gives 2700 / 5400 = 0.5, shown as 50.
        /// </summary>
        private void SetCPUInformation(int ProcessorFrequency, int MemoryFrequency, int Temperature)
        {
            double _percentageValue;

            string _Text = ProcessorFrequency.ToString();

            if (this.g_CPUFrequency != _Text)
            {
                _percentageValue = (double)ProcessorFrequency / (this.g_ROGMonitorInformationHelper.CPUMaximumFrequency * OverclockMultiplier);
                // A 0/0 division yields NaN. In that case the percentage keeps its previous value
                // while the text below still updates.
                if (!double.IsNaN(_percentageValue))
                {
                    this.CPUFrequencyPercentage = (int)(Math.Round(_percentageValue * 100));
                }

                this.CPUFrequency = _Text;
            }

            _Text = (MemoryFrequency).ToString();

            if (this.g_CPUMemoryFrequency != _Text)
            {
                // Memory percentage uses the plain maximum with no overclock factor; for example,
                // 1600 of 3200 gives 50.
                _percentageValue = MemoryFrequency / (double)(this.g_ROGMonitorInformationHelper.MemoryMaximumFrequency);
                if (!double.IsNaN(_percentageValue))
                {
                    this.CPUMemoryFrequencyPercentage = (int)(Math.Round(_percentageValue * 100));
                }

                this.CPUMemoryFrequency = _Text;
            }

            _Text = Temperature.ToString();
            // Temperature is compared as a number, not as text, and gets no separate percentage.
            // CPUTemperatureValue carries the number and CPUTemperature the text.
            if (this.CPUTemperatureValue != Temperature)
            {
                this.CPUTemperatureValue = Temperature;

                this.CPUTemperature = _Text;
            }
        }

        /// <summary>
        /// GPU counterpart of SetCPUInformation. Both the clock and the memory percentage use plain
        /// maximums with no overclock factor; for example, 1500 of MaximumGPUFrequency 2000 gives
        /// 75.
        /// </summary>
        private void SetGPUInformation(int ProcessorFrequency, int MemoryFrequency, int Temperature)
        {
            double PercentageValue;

            string _Text = ProcessorFrequency.ToString();

            if (this.g_GPUFrequency != _Text)
            {
                PercentageValue = ProcessorFrequency / (double)this.g_ROGMonitorInformationHelper.MaximumGPUFrequency;

                // NaN from a 0/0 division leaves the old percentage in place.
                if (!double.IsNaN(PercentageValue))
                {
                    this.GPUFrequencyPercentage = (int)(Math.Round(PercentageValue * 100));
                }

                this.GPUFrequency = _Text;
            }

            _Text = (MemoryFrequency).ToString();

            if (this.g_GPUMemoryFrequency != _Text)
            {
                PercentageValue = MemoryFrequency / (double)this.g_ROGMonitorInformationHelper.MaximumMemoryFrequency;

                if (!double.IsNaN(PercentageValue))
                {
                    this.GPUMemoryFrequencyPercentage = (int)(Math.Round(PercentageValue * 100));
                }

                this.GPUMemoryFrequency = _Text;
            }

            _Text = Temperature.ToString();
            if (this.GPUTemperatureValue != Temperature)
            {
                this.GPUTemperatureValue = Temperature;

                this.GPUTemperature = _Text;
            }
        }
        
        /// <summary>
        /// Meant to be called repeatedly to refresh readings. The CPU and GPU halves are
        /// independent: each first builds its selector and only pushes values on later calls, so
        /// the call that builds a list shows no new values for that side.
        /// </summary>
        public void DisplayInformation()
        {
          if (this.g_ROGMonitorInformationHelper != null)
            {
                if (!IsInitialCPUCoreList)
                {
                    InitialCPUCoreList();
                }
                else
                {
                    // The CPU temperature is read for the core picked in the selector, through
                    // g_SelectedIndex.
                    SetCPUInformation(this.g_ROGMonitorInformationHelper.CPUFrequency, this.g_ROGMonitorInformationHelper.MemoryFrequency, this.g_ROGMonitorInformationHelper.CPUCoreTmep(g_SelectedIndex));
                }


                if (!IsInitialGPUList)
                {
                    InitialGPUCoreList();
                }
                else
                {
                    // Uses the helper's current GPU readings, which follow the CurrentGPUIndex
                    // last set by the GPU selector.
                    SetGPUInformation(this.g_ROGMonitorInformationHelper.CurrentGPUFrequency, this.g_ROGMonitorInformationHelper.CurrentMemoryrequency, this.g_ROGMonitorInformationHelper.Temperature);
                }
            }
        }

        /// <summary>
        /// Takes the animation snapshot at step 1, with the same percentage formulas as
        /// SetCPUInformation and SetGPUInformation. On a NaN ratio the CPU and GPU clock
        /// percentages and the GPU memory percentage keep their earlier snapshot value (0 on the
        /// first run, since struct fields start at zero), while the CPU memory percentage is set to
        /// 0.
        /// </summary>
        private void KeepInitialInformation()
        {
            double _percentageValue = 0.0;

            if (this.g_ROGMonitorInformationHelper != null)
            {
                this.CPU.Processor = this.g_ROGMonitorInformationHelper.CPUFrequency;

                // An integer reading divided by a double, so the ratio keeps its fraction; 4000 /
                // (3600 × 1.5) = 0.74 becomes 74.
                _percentageValue = this.CPU.Processor / (this.g_ROGMonitorInformationHelper.CPUMaximumFrequency * OverclockMultiplier);

                if (double.IsNaN(_percentageValue))
                {
                    _percentageValue = 0;
                }
                else
                {
                    this.CPUPercentage.Processor = (int)(Math.Round(_percentageValue * 100));
                }
                
                this.CPU.Memory = this.g_ROGMonitorInformationHelper.MemoryFrequency;

                _percentageValue = this.CPU.Memory / (double)(this.g_ROGMonitorInformationHelper.MemoryMaximumFrequency);
             
                if (double.IsNaN(_percentageValue))
                {
                    this.CPUPercentage.Memory = 0;
                }
                else
                {
                    this.CPUPercentage.Memory = (int)(Math.Round(_percentageValue * 100));
                }
            
                this.CPU.Temperature = this.g_ROGMonitorInformationHelper.CPUCoreTmep(this.g_SelectedIndex);

                // The raw temperature is stored as its own percentage, so the tick can ramp it the
                // same way as the other figures.
                this.CPUPercentage.Temperature = this.CPU.Temperature;

                this.GPU.Processor = this.g_ROGMonitorInformationHelper.CurrentGPUFrequency;

                _percentageValue = this.GPU.Processor / (double)this.g_ROGMonitorInformationHelper.MaximumGPUFrequency;

                if (double.IsNaN(_percentageValue))
                {
                    _percentageValue = 0;
                }
                else
                {
                    this.GPUPercentage.Processor = (int)(Math.Round(_percentageValue * 100));
                }

                this.GPU.Memory = this.g_ROGMonitorInformationHelper.CurrentMemoryrequency;

                _percentageValue = this.GPU.Memory / (double)this.g_ROGMonitorInformationHelper.MaximumMemoryFrequency;

                if (double.IsNaN(_percentageValue))
                {
                    _percentageValue = 0;
                }
                else
                {
                    this.GPUPercentage.Memory = (int)(Math.Round(_percentageValue * 100));
                }

                this.GPU.Temperature = this.g_ROGMonitorInformationHelper.Temperature;
                this.GPUPercentage.Temperature = this.GPU.Temperature;
            }

        }

        /// <summary>
        /// Variant of KeepInitialInformation that snapshots CPU and GPU voltages into the Voltage
        /// fields of the same structs instead of memory clocks. Its CPU clock percentage applies no
        /// overclock factor, so 3600 of a 3600 maximum gives 100.
        /// </summary>
        private void KeepInitialInformation2()
        {
            double _percentageValue = 0.0;

            if (this.g_ROGMonitorInformationHelper != null)
            {
                this.CPU.Processor = this.g_ROGMonitorInformationHelper.CPUFrequency;

                _percentageValue = this.CPU.Processor / (double)this.g_ROGMonitorInformationHelper.CPUMaximumFrequency;

                if (double.IsNaN(_percentageValue))
                {
                    _percentageValue = 0;
                }
                else
                {
                    this.CPUPercentage.Processor = (int)(Math.Round(_percentageValue * 100.0));
                }

                this.CPU.Voltage = (int)(Math.Round(g_ROGMonitorInformationHelper.CPUVoltage * 1000) / 1000.0);

                // CPU voltage percentage is the stored voltage over the helper's
                // CPUMaximumVoltage; a NaN ratio stores 0.
                _percentageValue = this.CPU.Voltage / (double)(this.g_ROGMonitorInformationHelper.CPUMaximumVoltage);
                if (double.IsNaN(_percentageValue))
                {
                    this.CPUPercentage.Voltage = 0;
                }
                else
                {
                    this.CPUPercentage.Voltage = (int)(Math.Round(_percentageValue * 100.0));
                }
               
                

                this.CPU.Temperature = this.g_ROGMonitorInformationHelper.CPUCoreTmep(this.g_SelectedIndex);
                this.CPUPercentage.Temperature = this.CPU.Temperature;

                this.GPU.Processor = this.g_ROGMonitorInformationHelper.CurrentGPUFrequency;

                _percentageValue = this.GPU.Processor / (double)(this.g_ROGMonitorInformationHelper.MaximumGPUFrequency);
                if (double.IsNaN(_percentageValue))
                {
                    _percentageValue = 0;
                }
                else
                {
                    this.GPUPercentage.Processor = (int)(Math.Round(_percentageValue * 100));
                }
                this.GPU.Voltage = this.g_ROGMonitorInformationHelper.Voltage;
                // GPU voltage percentage is taken against MaximumGPUVoltage; on NaN the earlier
                // snapshot value stays.
                _percentageValue = this.GPU.Voltage / (double)(this.g_ROGMonitorInformationHelper.MaximumGPUVoltage);
                if (double.IsNaN(_percentageValue))
                {
                    _percentageValue = 0;
                }
                else
                {
                    this.GPUPercentage.Voltage = (int)(Math.Round(_percentageValue * 100));
                }
            
                this.GPU.Temperature = this.g_ROGMonitorInformationHelper.Temperature;
                this.GPUPercentage.Temperature = this.GPU.Temperature;
            }
        }

        /// <summary>
        /// Each tick advances the counter. Step 1 takes the snapshot and may reveal the Turbo Gear
        /// button, and step AnimationSteps stops the timer but still draws the final frame. Frames
        /// use the multiplier step × 0.2, so a stored reading of 4000 shows as about 800, 1600,
        /// 2400, 3200 and 4000 across steps 1 to 5. The texts come from float products and can
        /// carry a fraction.
        /// </summary>
        public void g_Animation_Tick(object sender, EventArgs e)
        {
            // Ticks whose sender is not a DispatcherTimer change nothing, not even the counter.
            DispatcherTimer _DispatcherTimer = sender as DispatcherTimer;

            if (_DispatcherTimer != null)
            {
                this.g_CurrentStep++;

                if (this.g_CurrentStep == 1)
                {
                    // Bitwise flag test: the button appears only when the TurboGear bit is set in
                    // the supported-application list.
                    if ((AppList.SUPPORT_APPLICATION_LIST & AppList.TurboGear) == AppList.TurboGear)
                    {
                        TurboGearButtonVisibility = Visibility.Visible;
                    }

                    KeepInitialInformation();
                }
                else if (this.g_CurrentStep == SimpleMonitorPanel_ViewModel.AnimationSteps)
                {
                    _DispatcherTimer.Stop();
                }

                // Counters past the last step produce no frame. This happens if the timer is
                // started again without the counter being reset.
                if (this.g_CurrentStep <= SimpleMonitorPanel_ViewModel.AnimationSteps)
                {
                    // 0.2 equals 1 / AnimationSteps, so the last frame shows the full snapshot.
                    float _Mulitiplier = this.g_CurrentStep * 0.2f;
                    
                    this.CPUFrequencyPercentage = (int)(this.CPUPercentage.Processor * _Mulitiplier);
                    this.CPUFrequency = (this.CPU.Processor * _Mulitiplier).ToString();

                    this.CPUMemoryFrequencyPercentage = (int)(this.CPUPercentage.Memory * _Mulitiplier);
                    this.CPUMemoryFrequency = (this.CPU.Memory * _Mulitiplier).ToString();
                    
                    // The temperature ramps from its stored raw value, and the text is built from
                    // the truncated integer just stored.
                    this.CPUTemperatureValue = (int)(this.CPUPercentage.Temperature * _Mulitiplier);
                    this.CPUTemperature = this.g_CPUTemperatureValue.ToString();

                    this.GPUFrequencyPercentage = (int)(this.GPUPercentage.Processor * _Mulitiplier);
                    this.GPUFrequency = (this.GPU.Processor * _Mulitiplier).ToString();

                    this.GPUMemoryFrequencyPercentage = (int)(this.GPUPercentage.Memory * _Mulitiplier);
                    this.GPUMemoryFrequency = (this.GPU.Memory * _Mulitiplier).ToString();

                    this.GPUTemperatureValue = (int)(this.GPUPercentage.Temperature * _Mulitiplier);
                    this.GPUTemperature = this.g_GPUTemperatureValue.ToString();
                 
                }
            }
        }

        /// <summary>
        /// Expects the panel itself as sender; any other sender leaves the panel, the timer and the
        /// enable hook unset. The timer is only prepared here, and InitialCPUCoreList starts it.
        /// </summary>
        public void Control_Loaded(object sender, RoutedEventArgs e)
        {
            this.g_SimpleMonitorPanel = (sender as SimpleMonitorPanel);
            if (this.g_SimpleMonitorPanel != null)
            {
                this.g_SimpleMonitorPanel.IsEnabledChanged += this.SimpleMonitorPanel_IsEnabledChanged;
                
                this.g_Animation = new DispatcherTimer();
                // Interval of AnimationTime milliseconds, which is 100.
                this.g_Animation.Interval = new TimeSpan(0, 0, 0, 0, SimpleMonitorPanel_ViewModel.AnimationTime);
                this.g_Animation.Tick += this.g_Animation_Tick;
            }
        }

        /// <summary>
        /// One of  registry values has updated. Notify to change the profile now.
        /// </summary>
        private void RegistryChangeEvent(int TruboGearMode)
        {
            // Dispatcher.Invoke runs the mode display on the panel's UI thread and blocks until it
            // returns, so the status event below fires after the mode text has been updated.
            this.g_SimpleMonitorPanel.Dispatcher.Invoke(this.ModeChangedNotifyEvent, TruboGearMode);

            // the service applied the saved mode: the companion program relays it to the phone
            if (BaseAppTile_ViewModel.NotifyStatusChangedEvent != null)
                BaseAppTile_ViewModel.NotifyStatusChangedEvent(ROGSYNCFUNC.REGISTRY_NOTIFY_CHANGE, TruboGearMode);
        }

        /// <summary>
        /// One-shot setup: it unhooks itself at the end, so only the panel's first enabled-state
        /// change runs it. It clears readings and margins, picks the Turbo Gear or plain title,
        /// lays out the panel for its current size, and wires the size and button events.
        /// </summary>
        private void SimpleMonitorPanel_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // These fields are written directly, so bound controls receive no change notification
            // for the reset and pick up new values only when the matching properties are next set.
            this.g_CoreListMargin = new Thickness();
            this.g_CPUTemperatureValue = this.g_GPUTemperatureValue = 0;
            this.g_CPUFrequencyPercentage = this.g_CPUMemoryFrequencyPercentage = this.g_GPUMemoryFrequencyPercentage = this.g_GPUFrequencyPercentage = 0;
            // Texts are reset to "0", so the first SetCPUInformation or SetGPUInformation
            // comparison against a nonzero reading sees a change and pushes it.
            this.g_CPUTemperature = this.g_GPUTemperature = this.g_CPUFrequency = this.g_GPUFrequency = this.g_CPUMemoryFrequency = this.g_GPUMemoryFrequency = "0";
            this.g_CPUFrequencyMargin = new Thickness();
            this.g_CPUMemoryFrequencyMargin = new Thickness();
            this.g_CPUTemperatureMargin = new Thickness();
            this.g_GPUFrequencyMargin = new Thickness();
            this.g_GPUMemoryFrequencyMargin = new Thickness();
            this.g_GPUTemperatureMargin = new Thickness();
            this.g_GPUTitleMargin = new Thickness();
            this.g_CPUTitleMargin = new Thickness();
            this.g_TurboGearSettingMargin = new Thickness();
            this.g_TurboGearModeMargin = new Thickness();
            this.g_TurboGearTitleMargin = new Thickness();
           
            this.g_SelectedIndex = 0;
 
            MonitorPanelImage = BaseSimpleMonitorPanel.SimpleMonitorPanelBitmapImage;

            // Turbo Gear branch: it shows the current mode read from the registry, watches for
            // mode changes and keeps the 1.5 overclock factor.
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.TurboGear) == AppList.TurboGear)
            {
                SimpleMonitorTitle = "Turbo Gear";
                ConfigVersion = TurboGearConfigVersion;
                TurboGearStatusVisibility = Visibility.Visible;
                TriangleImage = BaseSimpleMonitorPanel.TriangleImage;

                // Set the mode to display
                this.DisplayTurboGearMode(ROGRegSetting.GetRealTurboGearMode());

                // Registry changes come back through RegistryChangeEvent, which forwards them to
                // ModeChangedNotifyEvent on the UI thread.
                this.g_RegistryHelper = new TurboGearMonitorHelper(RegistryChangeEvent);

                this.ModeChangedNotifyEvent = DisplayTurboGearMode;
            }
            else
            {
                // Without Turbo Gear the title comes from the "SystemInformation" resource when
                // the panel finds it, with "System Information" as fallback, and CPU percentages
                // use the plain maximum clock.
                Object _Text = null;
                if (this.g_SimpleMonitorPanel != null)
                {
                    _Text = this.g_SimpleMonitorPanel.TryFindResource("SystemInformation");
                }

                if (_Text != null)
                {
                    SimpleMonitorTitle = _Text.ToString();
                }
                else
                {
                    SimpleMonitorTitle = "System Information";
                }

                OverclockMultiplier = 1.0;
            }

            // Layout uses the panel's Width and Height. When these are NaN, as WPF leaves them
            // unless set, ComputerControlRate returns early and the first SizeChanged does the
            // layout instead.
            if (this.g_SimpleMonitorPanel != null)
            {
                ComputerControlRate(this.g_SimpleMonitorPanel.Width, this.g_SimpleMonitorPanel.Height);

                this.g_SimpleMonitorPanel.SizeChanged += this.userControl_SizeChanged;

                this.g_SimpleMonitorPanel.OverClockButton.ButtonClickEvent += this.OverClockButton_ButtonClickEvent;

                // Removing this handler here makes it run once, so the SizeChanged and button
                // subscriptions above are added only once too.
                this.g_SimpleMonitorPanel.IsEnabledChanged -= this.SimpleMonitorPanel_IsEnabledChanged;
            }
        }

        /// <summary>
        /// Maps modes 1 to 4 onto the resource keys Standard, Optimized, Extreme and ManualMode;
        /// for example, 3 looks up "Extreme". Any other value, or a key the panel cannot find,
        /// shows an empty mode text.
        /// </summary>
        public void DisplayTurboGearMode(int NowMode)
        {
            Object _Text = null;
            switch (NowMode)
            {
                case 1://Standard
                    _Text = this.g_SimpleMonitorPanel.TryFindResource("Standard");
                    break;

                case 2://Optimized
                    _Text = this.g_SimpleMonitorPanel.TryFindResource("Optimized");
                    break;

                case 3://Extreme
                    _Text = this.g_SimpleMonitorPanel.TryFindResource("Extreme");
                    break;

                case 4://ManualMode
                    _Text = this.g_SimpleMonitorPanel.TryFindResource("ManualMode");
                    break;
            }

            if (_Text != null)
            {
                TurboGearMode = _Text.ToString();
            }
            else
            {
                TurboGearMode = string.Empty;
            }            
        }

        /// <summary>
        /// The button's tag is ignored, and the event always carries 3.
        /// </summary>
        void OverClockButton_ButtonClickEvent(Object Tag)
        {
            if (g_CreateSecondWindowEvent != null)
            {
                g_CreateSecondWindowEvent(3);
            }
        }

        /// <summary>
        /// Stores the chosen core for later reads and refreshes the temperature at once. It writes
        /// both number and text directly, without SetCPUInformation's change check.
        /// </summary>
        private void CPUCoreList_SelectedChangedEvent(int SelectedIndex)
        {
            this.g_SelectedIndex = SelectedIndex;

            this.CPUTemperatureValue = this.g_ROGMonitorInformationHelper.CPUCoreTmep(g_SelectedIndex);

            this.CPUTemperature = this.CPUTemperatureValue.ToString();
        }

        /// <summary>
        /// The new size is taken from the event arguments rather than Width and Height, so layout
        /// also works when those are NaN.
        /// </summary>
        private void userControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        /// <summary>
        /// Every position and size is a constant at the 1319 x 677 design size times the matching
        /// scale ratio. Example: a panel 659.5 wide and 338.5 high gives both ratios as 0.5,
        /// placing the CPU title at left 88 and top 76 and making tiles 220 x 55.
        /// </summary>
        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            // NaN or zero sizes would give NaN or zero ratios and collapse every element, so they
            // leave the previous layout in place.
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight)
                || NewWidth == 0.0 || NewHeight == 0.0)
            {
                return;
            }

            this.g_ScaleRateForHeight = NewHeight / SimpleMonitorPanel_ViewModel.DEFAULT_CONTROL_HEIGHT;
            this.g_ScaleRateForWidth = NewWidth / SimpleMonitorPanel_ViewModel.DEFAULT_CONTROL_WIDTH;

            this.TileWidth = 440.0 * g_ScaleRateForWidth;
            this.TileHeight = 110.0 * g_ScaleRateForHeight;

            // Thickness is a struct, and a copy returned by the property getter could not be
            // edited. The code therefore edits the backing field and then assigns it back through
            // the property to raise the notification.
            this.g_CPUTitleMargin.Left = 176.0 * this.g_ScaleRateForWidth;

            // CPU and GPU items share top offsets. The GPU margins get their left values further
            // down and are published there.
            this.g_CPUTitleMargin.Top = this.g_GPUTitleMargin.Top = 152.0 * this.g_ScaleRateForHeight;
            this.CPUTitleMargin = this.g_CPUTitleMargin;

            this.g_CPUFrequencyMargin.Left = 172.0 * this.g_ScaleRateForWidth;
            
            this.g_CPUFrequencyMargin.Top = this.g_GPUFrequencyMargin.Top = 235.0 * this.g_ScaleRateForHeight;

            this.CPUFrequencyMargin = this.g_CPUFrequencyMargin;

            this.g_CPUMemoryFrequencyMargin.Left = 125.0 * this.g_ScaleRateForWidth;
            
            this.g_CPUMemoryFrequencyMargin.Top = this.g_GPUMemoryFrequencyMargin.Top = 359.0 * this.g_ScaleRateForHeight;
            
            this.CPUMemoryFrequencyMargin = this.g_CPUMemoryFrequencyMargin;

            this.g_CPUTemperatureMargin.Left = 78.0 * this.g_ScaleRateForWidth;
         
            this.g_CPUTemperatureMargin.Top = this.g_GPUTemperatureMargin.Top = 483.0 * this.g_ScaleRateForHeight;

            this.CPUTemperatureMargin = this.g_CPUTemperatureMargin;

            this.g_GPUTitleMargin.Left = 702.0 * this.g_ScaleRateForWidth;
            this.GPUTitleMargin = this.g_GPUTitleMargin;

            this.g_GPUFrequencyMargin.Left = 700.0 * this.g_ScaleRateForWidth;
            this.GPUFrequencyMargin = this.g_GPUFrequencyMargin;

            this.g_GPUMemoryFrequencyMargin.Left = 653.0 * this.g_ScaleRateForWidth;
            this.GPUMemoryFrequencyMargin = this.g_GPUMemoryFrequencyMargin;

            this.g_GPUTemperatureMargin.Left = 606.0 * this.g_ScaleRateForWidth;
            this.GPUTemperatureMargin = this.g_GPUTemperatureMargin;

            // Font sizes scale with the width ratio only, so a panel stretched only vertically
            // keeps its text size.
            this.ProcessorTypeFontSize = 27.0 * this.g_ScaleRateForWidth;

            this.g_CoreListMargin.Left = 265.0 * this.g_ScaleRateForWidth;

            this.g_CoreListMargin.Top = this.g_GPUListMargin.Top = 142.0 * this.g_ScaleRateForHeight;

            this.CoreListMargin = this.g_CoreListMargin;

            this.CoreListWidth = 194.0 * this.g_ScaleRateForWidth;
            this.CoreListHeight = 312.0 * this.g_ScaleRateForHeight;

            this.TurboGearSettingWidth = 28.0 * this.g_ScaleRateForWidth;
            this.TurboGearSettingHeight = 28.0 * this.g_ScaleRateForHeight;

            this.g_TurboGearSettingMargin.Left = 710.0 * this.g_ScaleRateForWidth;
            this.g_TurboGearSettingMargin.Top = 15.0 * this.g_ScaleRateForHeight;
            this.TurboGearSettingMargin = this.g_TurboGearSettingMargin;

            this.TurboGearTitleFontSize = 32.0 * this.g_ScaleRateForWidth;

            // The title and the mode text share a left edge; the mode text sits 50 design units
            // lower.
            this.g_TurboGearModeMargin.Left = this.g_TurboGearTitleMargin.Left = 263.0 * this.g_ScaleRateForWidth;
            this.g_TurboGearTitleMargin.Top = 3.0 * this.g_ScaleRateForHeight;

            this.TurboGearTitleMargin = this.g_TurboGearTitleMargin;

            this.TurboGearModeFontSize = 27.0 * this.g_ScaleRateForWidth;

            this.g_TurboGearModeMargin.Top = 53.0 * this.g_ScaleRateForHeight;
            this.TurboGearModeMargin = this.g_TurboGearModeMargin;

            this.MonitorPanelImage2Height = 660.0 * this.g_ScaleRateForHeight;
            this.MonitorPanelImage2Width = 1319.0 * this.g_ScaleRateForWidth;

            this.TriangleImageHeight = 24.0 * this.g_ScaleRateForHeight;
            this.TriangleImageWidth = 24.0 * this.g_ScaleRateForWidth;

            this.ConfigVerSize = 20.0 * this.g_ScaleRateForWidth;

            this.g_ConfigVerMargin.Left = 450.0 * this.g_ScaleRateForWidth;
            this.g_ConfigVerMargin.Top = 17.0 * this.g_ScaleRateForHeight;

            this.ConfigVerMargin = this.g_ConfigVerMargin;

            // The GPU list top was set together with the core list top above; only its left is set
            // here before the margin is published.
            this.g_GPUListMargin.Left = 790.0 * this.g_ScaleRateForWidth;
            this.GPUListMargin = this.g_GPUListMargin;
        }

        /// <summary>
        /// Reads and writes the static TurboGearConfigVersion, so a set on one instance changes
        /// what every instance returns, though only the setting instance raises the notification.
        /// </summary>
        public string ConfigVersion
        {
            get
            {
                return SimpleMonitorPanel_ViewModel.TurboGearConfigVersion;
            }
            set
            {
                SimpleMonitorPanel_ViewModel.TurboGearConfigVersion = value;
                NotifyPropertyChanged("ConfigVersion");
            }
        }

        public Thickness ConfigVerMargin
        {
            get
            {
                return g_ConfigVerMargin;
            }
            set
            {
                g_ConfigVerMargin = value;
                NotifyPropertyChanged("ConfigVerMargin");
            }
        }

        public double ConfigVerSize
        {
            get
            {
                return g_ConfigVerSize;
            }
            set
            {
                g_ConfigVerSize = value;
                NotifyPropertyChanged("ConfigVerSize");
            }
        }

        public int GPUVoltagePercentage
        {
            get
            {
                return g_GPUVoltagePercentage;
            }
            set
            {
                g_GPUVoltagePercentage = value;
                NotifyPropertyChanged("GPUVoltagePercentage");
            }
        }

        public int CPUVoltagePercentage
        {
            get
            {
                return g_CPUVoltagePercentage;
            }
            set
            {
                g_CPUVoltagePercentage = value;
                NotifyPropertyChanged("CPUVoltagePercentage");
            }
        }

        public string CPUVoltage
        {
            get
            {
                return g_CPUVoltage;
            }
            set
            {
                g_CPUVoltage = value;
                NotifyPropertyChanged("CPUVoltage");
            }
        }

        public string GPUVoltage
        {
            get
            {
                return g_GPUVoltage;
            }
            set
            {
                g_GPUVoltage = value;
                NotifyPropertyChanged("GPUVoltage");
            }
        }

        public string TurboGearMode
        {
            get
            {
                return g_TurboGearMode;
            }
            set
            {
                g_TurboGearMode = value;
                NotifyPropertyChanged("TurboGearMode");
            }
        }

        public ImageSource TriangleImage
        {
            get
            {
                return g_TriangleImage;
            }
            set
            {
                g_TriangleImage = value;
                NotifyPropertyChanged("TriangleImage");
            }
        }

        public double TriangleImageWidth
        {
            get
            {
                return g_TriangleImageWidth;
            }
            set
            {
                g_TriangleImageWidth = value;
                NotifyPropertyChanged("TriangleImageWidth");
            }
        }

        public double TriangleImageHeight
        {
            get
            {
                return g_TriangleImageHeight;
            }
            set
            {
                g_TriangleImageHeight = value;
                NotifyPropertyChanged("TriangleImageHeight");
            }
        }

        public string SimpleMonitorTitle
        {
            get
            {
                return g_SimpleMonitorTitle;
            }
            set
            {
                g_SimpleMonitorTitle = value;
                NotifyPropertyChanged("SimpleMonitorTitle");
            }
        }

        public Visibility TurboGearButtonVisibility
        {
            get
            {
                return this.g_TurboGearButtonVisibility;
            }
            set
            {
                g_TurboGearButtonVisibility = value;
                NotifyPropertyChanged("TurboGearButtonVisibility");
            }
        }

        public Visibility TurboGearStatusVisibility
        {
            get
            {
                return g_TurboGearStatusVisibility;
            }
            set
            {
                g_TurboGearStatusVisibility = value;
                NotifyPropertyChanged("TurboGearStatusVisibility");
            }
        }

        public double MonitorPanelImage2Width
        {
            get
            {
                return g_MonitorPanelImage2Width;
            }
            set
            {
                g_MonitorPanelImage2Width = value;
                NotifyPropertyChanged("MonitorPanelImage2Width");
            }
        }

        public double MonitorPanelImage2Height
        {
            get
            {
                return g_MonitorPanelImage2Height;
            }
            set
            {
                g_MonitorPanelImage2Height = value;
                NotifyPropertyChanged("MonitorPanelImage2Height");
            }
        }

        public ImageSource MonitorPanelImage
        {
            get
            {
                return g_MonitorPanelImage;
            }
            set
            {
                g_MonitorPanelImage = value;
                NotifyPropertyChanged("MonitorPanelImage");
            }
        }

        public Thickness TurboGearTitleMargin
        {
            get
            {
                return g_TurboGearTitleMargin;
            }
            set
            {
                g_TurboGearTitleMargin = value;
                NotifyPropertyChanged("TurboGearTitleMargin");
            }
        }

        public double TurboGearTitleFontSize
        {
            get
            {
                return g_TurboGearTitleFontSize;
            }
            set
            {
                g_TurboGearTitleFontSize = value;
                NotifyPropertyChanged("TurboGearTitleFontSize");
            }
        }

        public Thickness TurboGearModeMargin
        {
            get
            {
                return g_TurboGearModeMargin;
            }
            set
            {
                g_TurboGearModeMargin = value;
                NotifyPropertyChanged("TurboGearModeMargin");
            }
        }

        public double TurboGearModeFontSize
        {
            get
            {
                return g_TurboGearModeFontSize;
            }
            set
            {
                g_TurboGearModeFontSize = value;
                NotifyPropertyChanged("TurboGearModeFontSize");
            }
        }

        public Thickness TurboGearSettingMargin
        {
            get
            {
                return g_TurboGearSettingMargin;
            }
            set
            {
                g_TurboGearSettingMargin = value;
                NotifyPropertyChanged("TurboGearSettingMargin");
            }
        }

        public double TurboGearSettingWidth
        {
            get
            {
                return g_TurboGearSettingWidth;
            }
            set
            {
                g_TurboGearSettingWidth = value;
                NotifyPropertyChanged("TurboGearSettingWidth");
            }
        }

        public double TurboGearSettingHeight
        {
            get
            {
                return g_TurboGearSettingHeight;
            }
            set
            {
                g_TurboGearSettingHeight = value;
                NotifyPropertyChanged("TurboGearSettingHeight");
            }
        }

        public Thickness CoreListMargin
        {
            get
            {
                return g_CoreListMargin;
            }
            set
            {
                g_CoreListMargin = value;
                NotifyPropertyChanged("CoreListMargin");
            }
        }

        public double CoreListWidth
        {
            get
            {
                return g_CoreListWidth;
            }
            set
            {
                g_CoreListWidth = value;
                NotifyPropertyChanged("CoreListWidth");
            }
        }

        public double CoreListHeight
        {
            get
            {
                return g_CoreListHeight;
            }
            set
            {
                g_CoreListHeight = value;
                NotifyPropertyChanged("CoreListHeight");
            }
        }

        /// <summary>
        /// Set by ComputerControlRate to 440 x 110 design units scaled by the current ratios.
        /// </summary>
        public double TileWidth
        {
            get
            {
                return g_TileWidth;
            }
            set
            {
                g_TileWidth = value;
                NotifyPropertyChanged("TileWidth");
            }
        }

        public double TileHeight
        {
            get
            {
                return g_TileHeight;
            }
            set
            {
                g_TileHeight = value;
                NotifyPropertyChanged("TileHeight");
            }
        }

        public Thickness GPUTitleMargin
        {
            get
            {
                return g_GPUTitleMargin;
            }
            set
            {
                g_GPUTitleMargin = value;
                NotifyPropertyChanged("GPUTitleMargin");
            }
        }

        public Thickness CPUTitleMargin
        {
            get
            {
                return g_CPUTitleMargin;
            }
            set
            {
                g_CPUTitleMargin = value;
                NotifyPropertyChanged("CPUTitleMargin");
            }
        }

        public Thickness CPUFrequencyMargin
        {
            get
            {
                return this.g_CPUFrequencyMargin;
            }
            set
            {
                this.g_CPUFrequencyMargin = value;
                NotifyPropertyChanged("CPUFrequencyMargin");
            }
        }

        public Thickness GPUFrequencyMargin
        {
            get
            {
                return this.g_GPUFrequencyMargin;
            }
            set
            {
                this.g_GPUFrequencyMargin = value;
                NotifyPropertyChanged("GPUFrequencyMargin");
            }
        }

        public Thickness CPUMemoryFrequencyMargin
        {
            get
            {
                return this.g_CPUMemoryFrequencyMargin;
            }
            set
            {
                this.g_CPUMemoryFrequencyMargin = value;
                NotifyPropertyChanged("CPUMemoryFrequencyMargin");
            }
        }

        public Thickness GPUMemoryFrequencyMargin
        {
            get
            {
                return this.g_GPUMemoryFrequencyMargin;
            }
            set
            {
                this.g_GPUMemoryFrequencyMargin = value;
                NotifyPropertyChanged("GPUMemoryFrequencyMargin");
            }
        }

        public Thickness CPUTemperatureMargin
        {
            get
            {
                return this.g_CPUTemperatureMargin;
            }
            set
            {
                this.g_CPUTemperatureMargin = value;
                NotifyPropertyChanged("CPUTemperatureMargin");
            }
        }

        public Thickness GPUTemperatureMargin
        {
            get
            {
                return this.g_GPUTemperatureMargin;
            }
            set
            {
                this.g_GPUTemperatureMargin = value;
                NotifyPropertyChanged("GPUTemperatureMargin");
            }
        }

        public double ProcessorTypeFontSize
        {
            get
            {
                return this.g_ProcessorTypeFontSize;
            }
            set
            {
                this.g_ProcessorTypeFontSize = value;
                NotifyPropertyChanged("ProcessorTypeFontSize");
            }
        }

        /// <summary>
        /// Text of the last shown CPU clock. SetCPUInformation compares new readings against its
        /// backing field.
        /// </summary>
        public string CPUFrequency
        {
            get
            {
                return this.g_CPUFrequency;
            }
            set
            {
                this.g_CPUFrequency = value;
                NotifyPropertyChanged("CPUFrequency");
            }
        }

        public int CPUFrequencyPercentage
        {
            get
            {
                return this.g_CPUFrequencyPercentage;
            }
            set
            {
                this.g_CPUFrequencyPercentage = value;
                NotifyPropertyChanged("CPUFrequencyPercentage");
            }
        }

        public string CPUMemoryFrequency
        {
            get
            {
                return this.g_CPUMemoryFrequency;
            }
            set
            {
                this.g_CPUMemoryFrequency = value;
                NotifyPropertyChanged("CPUMemoryFrequency");
            }
        }

        public int CPUMemoryFrequencyPercentage
        {
            get
            {
                return this.g_CPUMemoryFrequencyPercentage;
            }
            set
            {
                this.g_CPUMemoryFrequencyPercentage = value;
                NotifyPropertyChanged("CPUMemoryFrequencyPercentage");
            }
        }

        public string GPUFrequency
        {
            get
            {
                return this.g_GPUFrequency;
            }
            set
            {
                this.g_GPUFrequency = value;
                NotifyPropertyChanged("GPUFrequency");
            }
        }

        public int GPUMemoryFrequencyPercentage
        {
            get
            {
                return this.g_GPUMemoryFrequencyPercentage;
            }
            set
            {
                this.g_GPUMemoryFrequencyPercentage = value;
                NotifyPropertyChanged("GPUMemoryFrequencyPercentage");
            }
        }

        public int GPUFrequencyPercentage
        {
            get
            {
                return this.g_GPUFrequencyPercentage;
            }
            set
            {
                this.g_GPUFrequencyPercentage = value;
                NotifyPropertyChanged("GPUFrequencyPercentage");
            }
        }

        public string GPUMemoryFrequency
        {
            get
            {
                return this.g_GPUMemoryFrequency;
            }
            set
            {
                this.g_GPUMemoryFrequency = value;
                NotifyPropertyChanged("GPUMemoryFrequency");
            }
        }

        /// <summary>
        /// Numeric twin of CPUTemperature, used both for change checks and as the ramp value during
        /// animation.
        /// </summary>
        public int CPUTemperatureValue
        {
            get
            {
                return this.g_CPUTemperatureValue;
            }
            set
            {
                this.g_CPUTemperatureValue = value;
                NotifyPropertyChanged("CPUTemperatureValue");
            }
        }

        public int GPUTemperatureValue
        {
            get
            {
                return this.g_GPUTemperatureValue;
            }
            set
            {
                this.g_GPUTemperatureValue = value;
                NotifyPropertyChanged("GPUTemperatureValue");
            }
        }
              
        public string GPUTemperature
        {
            get
            {
                return this.g_GPUTemperature;
            }
            set
            {
                this.g_GPUTemperature = value;
                NotifyPropertyChanged("GPUTemperature");
            }
        }

        public string CPUTemperature
        {
            get
            {
                return this.g_CPUTemperature;
            }
            set
            {
                this.g_CPUTemperature = value;
                NotifyPropertyChanged("CPUTemperature");
            }
        }

        public Visibility GPUListVisibility
        {
            get
            {
                return this.g_GPUListVisibility;
            }
            set
            {
                this.g_GPUListVisibility = value;
                NotifyPropertyChanged("GPUListVisibility");
            }
        }

        public Thickness GPUListMargin
        {
            get
            {
                return this.g_GPUListMargin;
            }
            set
            {
                this.g_GPUListMargin = value;
                NotifyPropertyChanged("GPUListMargin");
            }
        }

        /// <summary>
        /// Value-type snapshot of one processor's readings. Because instances live in fields, the
        /// Keep methods can set members in place, as in this.CPU.Processor.
        /// </summary>
        private struct KeepInfomation
        {
            public int Processor;
            public int Memory;
            public int Temperature;
            public int Voltage;
        }

        public delegate void CreateSecondWindowEvent(int EventType);

        /// <summary>
        /// Signature matched by DisplayTurboGearMode, which ModeChangedNotifyEvent holds once Turbo
        /// Gear is set up.
        /// </summary>
        delegate void ModeChangedNotifyHandle(int TurboGearMode);
    }
}
