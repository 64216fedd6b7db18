using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

using OblaNix.CommonHelper;
using OblaNix.Panel.Model;
using OblaNix.Panel.View;
using ROGGPUControlLibrary;
using ValraRen.ROGHelper.TuningInformation;
using ValraRenLibrary;
using ValraRenLibrary.ROGRegistry;
using ValraRenXMLHelper;

namespace OblaNix.Panel.ViewModel
{
    /// <summary>
    /// The values of the TurboGear manual mode: reference clock, cache ratio and active-core ratios with the ranges the
    /// service proposes through its tuning pipe, the XMP profile, and the GPU clock offsets within the range of the GPU
    /// helper and of the model's configuration. SaveManualFile writes them to ROGTurboGearManualConfiguration and sets
    /// the GPU offsets; a new reference clock or XMP state takes effect after a restart (DisplayRebootIcon).
    /// </summary>
    public class TurboGearSettingManualPanel_ViewModel : BaseOblaNix_ViewModel
    {
        private static readonly double DEFAULT_CONTROL_WIDTH = 1625;
        private static readonly double DEFAULT_CONTROL_HEIGHT = 450;
        private const int GPU_CLOCK_OFFSET_ID = 1000;
        private const int GPU_MEMORY_OFFSET_ID = 1001;
        private const int GPU_OFFSET_STEPS = 10;
        private const int KHZ_PER_MHZ = 1000;

        /// <summary>The machine has an XMP memory profile (set by the page)</summary>
        public bool g_HaveXMPProfile;

        private TurboGearSettingManualPanel g_TurboGearSettingManualPanel;
        private ROGTurboGearManualConfiguration g_ManualConfig;
        private ROGCPUTuningByAsyncNamedPipe g_TuningPipe;
        private ROGGPUControlHelper g_GPUHelper;
        private bool g_IsGPUReady;

        private readonly Dictionary<uint, decimal> g_DefaultValues = new Dictionary<uint, decimal>();
        private readonly Dictionary<uint, decimal> g_Values = new Dictionary<uint, decimal>();
        private readonly List<decimal> g_ReferenceClocks = new List<decimal>();
        private readonly List<decimal> g_GPUClockOffsets = new List<decimal>();
        private readonly List<decimal> g_GPUMemoryOffsets = new List<decimal>();
        private decimal g_SavedReferenceClock;
        private bool g_SavedXMPStatus;
        private decimal g_ActiveCoreMaximum;

        private int g_SettingOverClock;
        private int g_GPUClockFreqOffset;
        private int g_GPUMemoryFreqOffset;
        private int g_GPUClockMaxFreqOffset;
        private int g_GPUMemoryMaxFreqOffset;
        private int g_GPUClockMinFreqOffset;
        private int g_GPUMemoryMinFreqOffset;
        private Visibility g_XMPProfileVisibility = Visibility.Collapsed;
        private Visibility g_DisplayRebootIcon = Visibility.Hidden;
        private double g_ReferenceClockRebootOpacity = 1;
        private Visibility g_GPUScrollBarVisibility = Visibility.Visible;
        private Visibility g_GPUDropDownListVisibility = Visibility.Collapsed;
        private Visibility g_GPUFreqVisibility = Visibility.Collapsed;
        private double g_ItemWidth;
        private double g_ItemHeight;
        private double g_RestoreButtonSize;
        private double g_FontSize = 12;

        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            base.Control_Loaded(sender, e);

            if (g_TurboGearSettingManualPanel != null)
                return;
            g_TurboGearSettingManualPanel = sender as TurboGearSettingManualPanel;
            if (g_TurboGearSettingManualPanel == null)
                return;

            g_TurboGearSettingManualPanel.ProcessorCacheRatio.EventID = (int)ROGTuningItems.ProcesssorCacheRatio;
            g_TurboGearSettingManualPanel.ActiveCore1.EventID = (int)ROGTuningItems.CPUMultiplierActiveCore1;
            g_TurboGearSettingManualPanel.ActiveCore2.EventID = (int)ROGTuningItems.CPUMultiplierActiveCore2;
            g_TurboGearSettingManualPanel.ActiveCore3.EventID = (int)ROGTuningItems.CPUMultiplierActiveCore3;
            g_TurboGearSettingManualPanel.ActiveCore4.EventID = (int)ROGTuningItems.CPUMultiplierActiveCore4;
            g_TurboGearSettingManualPanel.GraphicsFrequencyOffsetScrollBar.EventID = GPU_CLOCK_OFFSET_ID;
            g_TurboGearSettingManualPanel.MemoryFrequencyOffsetScrollBar.EventID = GPU_MEMORY_OFFSET_ID;
            g_TurboGearSettingManualPanel.ReferenceClock.EventID = (int)ROGTuningItems.ReferenceClock;
            g_TurboGearSettingManualPanel.GraphicsFrequencyOffset.EventID = GPU_CLOCK_OFFSET_ID;
            g_TurboGearSettingManualPanel.MemoryFrequencyOffset.EventID = GPU_MEMORY_OFFSET_ID;

            g_TurboGearSettingManualPanel.ProcessorCacheRatio.ScrollBarChangedEvent += ScrollBar_ScrollBarChangedEvent;
            g_TurboGearSettingManualPanel.ActiveCore1.ScrollBarChangedEvent += ScrollBar_ScrollBarChangedEvent;
            g_TurboGearSettingManualPanel.ActiveCore2.ScrollBarChangedEvent += ScrollBar_ScrollBarChangedEvent;
            g_TurboGearSettingManualPanel.ActiveCore3.ScrollBarChangedEvent += ScrollBar_ScrollBarChangedEvent;
            g_TurboGearSettingManualPanel.ActiveCore4.ScrollBarChangedEvent += ScrollBar_ScrollBarChangedEvent;
            g_TurboGearSettingManualPanel.GraphicsFrequencyOffsetScrollBar.ScrollBarChangedEvent += ScrollBar_ScrollBarChangedEvent;
            g_TurboGearSettingManualPanel.MemoryFrequencyOffsetScrollBar.ScrollBarChangedEvent += ScrollBar_ScrollBarChangedEvent;
            g_TurboGearSettingManualPanel.ReferenceClock.UserChangedDataEvent += DropDownList_UserChangedDataEvent;
            g_TurboGearSettingManualPanel.GraphicsFrequencyOffset.UserChangedDataEvent += DropDownList_UserChangedDataEvent;
            g_TurboGearSettingManualPanel.MemoryFrequencyOffset.UserChangedDataEvent += DropDownList_UserChangedDataEvent;
            g_TurboGearSettingManualPanel.XMPProfile.SwitchChangedEvent += XMPProfile_SwitchChangedEvent;
            g_TurboGearSettingManualPanel.RestoreButton.ButtonClickEvent += RestoreButton_ButtonClickEvent;
            g_TurboGearSettingManualPanel.SizeChanged += TurboGearSettingManualPanel_SizeChanged;

            ComputerControlRate(g_TurboGearSettingManualPanel.ActualWidth, g_TurboGearSettingManualPanel.ActualHeight);

            // the units of the panel are loaded after the panel: fill them once they are
            g_TurboGearSettingManualPanel.Dispatcher.BeginInvoke(new Action(InitialValues), DispatcherPriority.Loaded);
        }

        private void InitialValues()
        {
            g_ManualConfig = new ROGTurboGearManualConfiguration();

            bool IsSupportXMPProfile;
            ROGRegSetting.IsSupportXMPProfile(out IsSupportXMPProfile);
            g_HaveXMPProfile |= IsSupportXMPProfile;
            XMPProfileVisibility = g_HaveXMPProfile ? Visibility.Visible : Visibility.Collapsed;
            g_SavedXMPStatus = (g_ManualConfig.XMPProfileStatus == "2");
            g_TurboGearSettingManualPanel.XMPProfile.SwitchStatus = g_SavedXMPStatus;

            InitialGPUOffset();

            // the proposed values of the CPU items come from the service, one message per item
            g_TuningPipe = new ROGCPUTuningByAsyncNamedPipe();
            g_TuningPipe.PipeMessage += TuningPipe_PipeMessage;
            g_TuningPipe.ReadProposedValues();
        }

        #region CPU items of the tuning pipe
        private void TuningPipe_PipeMessage(uint TuningID, decimal DefaultValue, List<decimal> Reply)
        {
            if (TuningID == UInt32.MaxValue || Reply == null || g_TurboGearSettingManualPanel == null)
                return;

            g_TurboGearSettingManualPanel.Dispatcher.BeginInvoke(new Action(() => InitialTuningItem(TuningID, DefaultValue, Reply)));
        }

        private void InitialTuningItem(uint TuningID, decimal DefaultValue, List<decimal> SupportedValues)
        {
            g_DefaultValues[TuningID] = DefaultValue;
            decimal Value = SavedValue(TuningID, DefaultValue);
            g_Values[TuningID] = Value;

            if (TuningID == ROGTuningItems.ReferenceClock)
            {
                g_ReferenceClocks.Clear();
                g_ReferenceClocks.AddRange(SupportedValues);
                foreach (decimal ReferenceClock in SupportedValues)
                {
                    g_TurboGearSettingManualPanel.ReferenceClock.AddData(ReferenceClock);
                }
                // FindItem raises the list's change event, which compares with the saved clock
                g_SavedReferenceClock = Value;
                g_TurboGearSettingManualPanel.ReferenceClock.FindItem(Value);
            }
            else if (SupportedValues.Count > 0)
            {
                Unit.View.ROGScrollBar ScrollBar = TuningScrollBar(TuningID);
                if (ScrollBar != null)
                {
                    ScrollBar.IsInteger = true;
                    ScrollBar.MinimumValue = (double)SupportedValues.Min();
                    ScrollBar.MaximumValue = (double)SupportedValues.Max();
                    ScrollBar.LimitMaximumValue = ScrollBar.MaximumValue;
                    ScrollBar.CurrentValue = (double)Value;
                }
                if (TuningID == ROGTuningItems.CPUMultiplierActiveCore1)
                {
                    g_ActiveCoreMaximum = SupportedValues.Max();
                }
            }
            NotifyCPUFrequency();
        }

        /// <summary>
        /// The value saved for the item, or the proposed one
        /// </summary>
        private decimal SavedValue(uint TuningID, decimal DefaultValue)
        {
            string Saved = null;
            switch (TuningID)
            {
                case ROGTuningItems.ReferenceClock: Saved = g_ManualConfig.ReferenceClock; break;
                case ROGTuningItems.CPUCorVoltage: Saved = g_ManualConfig.CoreVoltage; break;
                case ROGTuningItems.ProcesssorCacheRatio: Saved = g_ManualConfig.ProcessorCacheRatio; break;
                case ROGTuningItems.CPUMultiplierActiveCore1: Saved = g_ManualConfig.ActivitCore1; break;
                case ROGTuningItems.CPUMultiplierActiveCore2: Saved = g_ManualConfig.ActivitCore2; break;
                case ROGTuningItems.CPUMultiplierActiveCore3: Saved = g_ManualConfig.ActivitCore3; break;
                case ROGTuningItems.CPUMultiplierActiveCore4: Saved = g_ManualConfig.ActivitCore4; break;
            }
            decimal Value;
            return decimal.TryParse(Saved, out Value) ? Value : DefaultValue;
        }

        private Unit.View.ROGScrollBar TuningScrollBar(uint TuningID)
        {
            switch (TuningID)
            {
                case ROGTuningItems.ProcesssorCacheRatio: return g_TurboGearSettingManualPanel.ProcessorCacheRatio;
                case ROGTuningItems.CPUMultiplierActiveCore1: return g_TurboGearSettingManualPanel.ActiveCore1;
                case ROGTuningItems.CPUMultiplierActiveCore2: return g_TurboGearSettingManualPanel.ActiveCore2;
                case ROGTuningItems.CPUMultiplierActiveCore3: return g_TurboGearSettingManualPanel.ActiveCore3;
                case ROGTuningItems.CPUMultiplierActiveCore4: return g_TurboGearSettingManualPanel.ActiveCore4;
            }
            return null;
        }

        private decimal TuningValue(uint TuningID)
        {
            decimal Value;
            return g_Values.TryGetValue(TuningID, out Value) ? Value : 0;
        }
        #endregion

        #region GPU offsets
        /// <summary>
        /// The range of the GPU helper, within the limits of the model's configuration (both kHz, shown in MHz)
        /// </summary>
        private void InitialGPUOffset()
        {
            g_GPUHelper = new ROGGPUControlHelper();
            g_IsGPUReady = g_GPUHelper.Initialization(1) && g_GPUHelper.GetTuningRange();
            if (!g_IsGPUReady)
                return;

            g_GPUClockMinFreqOffset = g_GPUHelper.MinimumProcessorClockOffset / KHZ_PER_MHZ;
            g_GPUClockMaxFreqOffset = g_GPUHelper.MaximumProcessorClockOffset / KHZ_PER_MHZ;
            g_GPUMemoryMinFreqOffset = g_GPUHelper.MinimumMemoryClockOffset / KHZ_PER_MHZ;
            g_GPUMemoryMaxFreqOffset = g_GPUHelper.MaximumMemoryClockOffset / KHZ_PER_MHZ;

            ELVAVELTurboGearConfiguration Configuration = new ELVAVELTurboGearConfiguration(false);
            if (Configuration.SelectedGPUManualLimitSection())
            {
                LimitRange(Configuration.GraphicsOffsetLowerLimit, Configuration.GraphicsOffsetLimit, ref g_GPUClockMinFreqOffset, ref g_GPUClockMaxFreqOffset);
                LimitRange(Configuration.MemoryOffsetLowerLimit, Configuration.MemoryOffsetLimit, ref g_GPUMemoryMinFreqOffset, ref g_GPUMemoryMaxFreqOffset);
            }

            int Offset;
            g_GPUClockFreqOffset = int.TryParse(g_ManualConfig.GPUProcessorClockOffset, out Offset) ? Offset / KHZ_PER_MHZ : 0;
            g_GPUMemoryFreqOffset = int.TryParse(g_ManualConfig.GPUMemoryClockOffset, out Offset) ? Offset / KHZ_PER_MHZ : 0;
            g_GPUClockFreqOffset = Math.Max(g_GPUClockMinFreqOffset, Math.Min(g_GPUClockMaxFreqOffset, g_GPUClockFreqOffset));
            g_GPUMemoryFreqOffset = Math.Max(g_GPUMemoryMinFreqOffset, Math.Min(g_GPUMemoryMaxFreqOffset, g_GPUMemoryFreqOffset));

            int ClockOffset = g_GPUClockFreqOffset;
            int MemoryOffset = g_GPUMemoryFreqOffset;
            InitialGPUOffsetControls(g_TurboGearSettingManualPanel.GraphicsFrequencyOffsetScrollBar, g_TurboGearSettingManualPanel.GraphicsFrequencyOffset, g_GPUClockOffsets, g_GPUClockMinFreqOffset, g_GPUClockMaxFreqOffset, ClockOffset);
            InitialGPUOffsetControls(g_TurboGearSettingManualPanel.MemoryFrequencyOffsetScrollBar, g_TurboGearSettingManualPanel.MemoryFrequencyOffset, g_GPUMemoryOffsets, g_GPUMemoryMinFreqOffset, g_GPUMemoryMaxFreqOffset, MemoryOffset);
            // the lists' FindItem reported their nearest step: the saved offsets stand
            GPUClockFreqOffset = ClockOffset;
            GPUMemoryFreqOffset = MemoryOffset;
            GPUFreqVisibility = Visibility.Visible;
        }

        private static void LimitRange(string LowerLimit, string UpperLimit, ref int Minimum, ref int Maximum)
        {
            int Limit;
            if (int.TryParse(LowerLimit, out Limit))
                Minimum = Math.Max(Minimum, Limit / KHZ_PER_MHZ);
            if (int.TryParse(UpperLimit, out Limit))
                Maximum = Math.Min(Maximum, Limit / KHZ_PER_MHZ);
        }

        // the scroll bar (CPU_SYNC_GPU_AUTOMANUAL) and the list of steps (CPU_SYNC_GPU_UNIQUE_AUTOMANUAL)
        private void InitialGPUOffsetControls(Unit.View.ROGScrollBar ScrollBar, Unit.View.ELVAVELDropDownList3 DropDownList, List<decimal> Steps, int Minimum, int Maximum, int Value)
        {
            ScrollBar.IsInteger = true;
            ScrollBar.MinimumValue = Minimum;
            ScrollBar.MaximumValue = Maximum;
            ScrollBar.LimitMaximumValue = Maximum;
            ScrollBar.CurrentValue = Value;

            Steps.Clear();
            for (int i = 0; i <= GPU_OFFSET_STEPS; i++)
            {
                decimal Step = Minimum + (Maximum - Minimum) * i / GPU_OFFSET_STEPS;
                Steps.Add(Step);
                DropDownList.AddData(Step);
            }
            DropDownList.FindItem(Steps.OrderBy(Step => Math.Abs(Step - Value)).First());
        }
        #endregion

        #region Changes of the user
        private void ScrollBar_ScrollBarChangedEvent(string GroupName, int EventID, double CurrentValue)
        {
            if (EventID == GPU_CLOCK_OFFSET_ID)
                GPUClockFreqOffset = (int)CurrentValue;
            else if (EventID == GPU_MEMORY_OFFSET_ID)
                GPUMemoryFreqOffset = (int)CurrentValue;
            else
                g_Values[(uint)EventID] = (decimal)CurrentValue;
            NotifyCPUFrequency();
        }

        private void DropDownList_UserChangedDataEvent(int EventID, int SelectedIndex)
        {
            if (SelectedIndex < 0)
                return;

            if (EventID == (int)ROGTuningItems.ReferenceClock && SelectedIndex < g_ReferenceClocks.Count)
            {
                g_Values[ROGTuningItems.ReferenceClock] = g_ReferenceClocks[SelectedIndex];
                UpdateRebootIcon();
                NotifyCPUFrequency();
            }
            else if (EventID == GPU_CLOCK_OFFSET_ID && SelectedIndex < g_GPUClockOffsets.Count)
            {
                GPUClockFreqOffset = (int)g_GPUClockOffsets[SelectedIndex];
            }
            else if (EventID == GPU_MEMORY_OFFSET_ID && SelectedIndex < g_GPUMemoryOffsets.Count)
            {
                GPUMemoryFreqOffset = (int)g_GPUMemoryOffsets[SelectedIndex];
            }
        }

        private void XMPProfile_SwitchChangedEvent(string GroupName, int EventID, bool IsToRight)
        {
            UpdateRebootIcon();
            NotifyPropertyChanged("CPUMemoryFreq");
        }

        /// <summary>
        /// Back to the proposed values, no GPU offset, no XMP profile
        /// </summary>
        private void RestoreButton_ButtonClickEvent(object Tag)
        {
            foreach (KeyValuePair<uint, decimal> DefaultValue in g_DefaultValues.ToList())
            {
                g_Values[DefaultValue.Key] = DefaultValue.Value;
                Unit.View.ROGScrollBar ScrollBar = TuningScrollBar(DefaultValue.Key);
                if (ScrollBar != null)
                    ScrollBar.CurrentValue = (double)DefaultValue.Value;
            }
            if (g_DefaultValues.ContainsKey(ROGTuningItems.ReferenceClock))
                g_TurboGearSettingManualPanel.ReferenceClock.FindItem(g_DefaultValues[ROGTuningItems.ReferenceClock]);

            if (g_IsGPUReady)
            {
                GPUClockFreqOffset = Math.Max(g_GPUClockMinFreqOffset, Math.Min(g_GPUClockMaxFreqOffset, 0));
                GPUMemoryFreqOffset = Math.Max(g_GPUMemoryMinFreqOffset, Math.Min(g_GPUMemoryMaxFreqOffset, 0));
                g_TurboGearSettingManualPanel.GraphicsFrequencyOffsetScrollBar.CurrentValue = g_GPUClockFreqOffset;
                g_TurboGearSettingManualPanel.MemoryFrequencyOffsetScrollBar.CurrentValue = g_GPUMemoryFreqOffset;
            }
            g_TurboGearSettingManualPanel.XMPProfile.SwitchStatus = false;
            UpdateRebootIcon();
            NotifyCPUFrequency();
        }

        private void UpdateRebootIcon()
        {
            bool IsChanged = TuningValue(ROGTuningItems.ReferenceClock) != g_SavedReferenceClock
                || (XMPProfileVisibility == Visibility.Visible && g_TurboGearSettingManualPanel.XMPProfile.SwitchStatus != g_SavedXMPStatus);
            DisplayRebootIcon = IsChanged ? Visibility.Visible : Visibility.Hidden;
        }

        private void NotifyCPUFrequency()
        {
            NotifyPropertyChanged("CPUClockFreq");
            NotifyPropertyChanged("CPUClockMaxFreq");
            NotifyPropertyChanged("CPUMemoryFreq");
        }
        #endregion

        /// <summary>
        /// Save the manual values (TurboGearManual.xml) and set the GPU offsets
        /// </summary>
        public void SaveManualFile()
        {
            if (g_ManualConfig == null)
                return;

            foreach (KeyValuePair<uint, decimal> Value in g_Values)
            {
                string Text = Value.Value.ToString();
                switch (Value.Key)
                {
                    case ROGTuningItems.ReferenceClock: g_ManualConfig.ReferenceClock = Text; break;
                    case ROGTuningItems.CPUCorVoltage: g_ManualConfig.CoreVoltage = Text; break;
                    case ROGTuningItems.ProcesssorCacheRatio: g_ManualConfig.ProcessorCacheRatio = Text; break;
                    case ROGTuningItems.CPUMultiplierActiveCore1: g_ManualConfig.ActivitCore1 = Text; break;
                    case ROGTuningItems.CPUMultiplierActiveCore2: g_ManualConfig.ActivitCore2 = Text; break;
                    case ROGTuningItems.CPUMultiplierActiveCore3: g_ManualConfig.ActivitCore3 = Text; break;
                    case ROGTuningItems.CPUMultiplierActiveCore4: g_ManualConfig.ActivitCore4 = Text; break;
                }
            }

            if (XMPProfileVisibility == Visibility.Visible)
                g_ManualConfig.XMPProfileStatus = g_TurboGearSettingManualPanel.XMPProfile.SwitchStatus ? "2" : "1";
            else
                g_ManualConfig.XMPProfileStatus = "0";

            if (g_IsGPUReady)
            {
                g_ManualConfig.GPUProcessorClockOffset = (g_GPUClockFreqOffset * KHZ_PER_MHZ).ToString();
                g_ManualConfig.GPUMemoryClockOffset = (g_GPUMemoryFreqOffset * KHZ_PER_MHZ).ToString();
                g_GPUHelper.ConfigureTuningValue(g_GPUClockFreqOffset * KHZ_PER_MHZ, g_GPUMemoryFreqOffset * KHZ_PER_MHZ);
            }
            g_ManualConfig.FlushXml();

            g_SavedReferenceClock = TuningValue(ROGTuningItems.ReferenceClock);
            g_SavedXMPStatus = g_TurboGearSettingManualPanel.XMPProfile.SwitchStatus;
        }

        private void TurboGearSettingManualPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ComputerControlRate(e.NewSize.Width, e.NewSize.Height);
        }

        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            if (double.IsNaN(NewWidth) || double.IsNaN(NewHeight) || NewWidth == 0 || NewHeight == 0)
            {
                return;
            }
            double ScaleRateForWidth = NewWidth / DEFAULT_CONTROL_WIDTH;
            double ScaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;

            ItemWidth = 380 * ScaleRateForWidth;
            ItemHeight = 70 * ScaleRateForHeight;
            RestoreButtonSize = 48 * ScaleRateForWidth;
            FontSize = 18 * ScaleRateForWidth;
        }

        #region Properties
        /// <summary>
        /// The overclocking type of the model (ELVAVELTurboGearConfiguration.OverClockMode): the GPU offsets are set with
        /// scroll bars, or chosen from steps for CPU_SYNC_GPU_UNIQUE_AUTOMANUAL
        /// </summary>
        public int SettingOverClock
        {
            get { return g_SettingOverClock; }
            set
            {
                g_SettingOverClock = value;
                bool IsUnique = (value == (int)ELVAVELTurboGearConfiguration.OverClockMode.CPU_SYNC_GPU_UNIQUE_AUTOMANUAL);
                GPUScrollBarVisibility = IsUnique ? Visibility.Collapsed : Visibility.Visible;
                GPUDropDownListVisibility = IsUnique ? Visibility.Visible : Visibility.Collapsed;
                NotifyPropertyChanged("SettingOverClock");
            }
        }

        public int GPUClockFreqOffset
        {
            get { return g_GPUClockFreqOffset; }
            set { g_GPUClockFreqOffset = value; NotifyPropertyChanged("GPUClockFreqOffset"); }
        }

        public int GPUMemoryFreqOffset
        {
            get { return g_GPUMemoryFreqOffset; }
            set { g_GPUMemoryFreqOffset = value; NotifyPropertyChanged("GPUMemoryFreqOffset"); }
        }

        public int GPUClockMaxFreqOffset
        {
            get { return g_GPUClockMaxFreqOffset; }
        }

        public int GPUMemoryMaxFreqOffset
        {
            get { return g_GPUMemoryMaxFreqOffset; }
        }

        /// <summary>The CPU frequency (MHz) of one active core: reference clock × ratio</summary>
        public int CPUClockFreq
        {
            get { return (int)(TuningValue(ROGTuningItems.ReferenceClock) * TuningValue(ROGTuningItems.CPUMultiplierActiveCore1)); }
        }

        /// <summary>The highest CPU frequency (MHz) the ratios allow</summary>
        public int CPUClockMaxFreq
        {
            get { return (int)(TuningValue(ROGTuningItems.ReferenceClock) * g_ActiveCoreMaximum); }
        }

        /// <summary>The memory frequency (MHz) of the saved memory multiplier</summary>
        public int CPUMemoryFreq
        {
            get
            {
                decimal Multiplier;
                decimal.TryParse(g_ManualConfig != null ? g_ManualConfig.MemoryClockMultipliers : null, out Multiplier);
                return (int)(TuningValue(ROGTuningItems.ReferenceClock) * Multiplier);
            }
        }

        public Visibility XMPProfileVisibility
        {
            get { return g_XMPProfileVisibility; }
            set { g_XMPProfileVisibility = value; NotifyPropertyChanged("XMPProfileVisibility"); }
        }

        public Visibility DisplayRebootIcon
        {
            get { return g_DisplayRebootIcon; }
            set { g_DisplayRebootIcon = value; NotifyPropertyChanged("DisplayRebootIcon"); }
        }

        public double ReferenceClockRebootOpacity
        {
            get { return g_ReferenceClockRebootOpacity; }
            set { g_ReferenceClockRebootOpacity = value; NotifyPropertyChanged("ReferenceClockRebootOpacity"); }
        }

        public ImageSource RebootIconImage
        {
            get { return BaseTurboGearSettingManualPanel.PowerIconBitmapImage; }
        }

        public Visibility GPUFreqVisibility
        {
            get { return g_GPUFreqVisibility; }
            set { g_GPUFreqVisibility = value; NotifyPropertyChanged("GPUFreqVisibility"); }
        }

        public Visibility GPUScrollBarVisibility
        {
            get { return g_GPUScrollBarVisibility; }
            set { g_GPUScrollBarVisibility = value; NotifyPropertyChanged("GPUScrollBarVisibility"); }
        }

        public Visibility GPUDropDownListVisibility
        {
            get { return g_GPUDropDownListVisibility; }
            set { g_GPUDropDownListVisibility = value; NotifyPropertyChanged("GPUDropDownListVisibility"); }
        }

        public double ItemWidth
        {
            get { return g_ItemWidth; }
            set { g_ItemWidth = value; NotifyPropertyChanged("ItemWidth"); }
        }

        public double ItemHeight
        {
            get { return g_ItemHeight; }
            set { g_ItemHeight = value; NotifyPropertyChanged("ItemHeight"); }
        }

        public double RestoreButtonSize
        {
            get { return g_RestoreButtonSize; }
            set { g_RestoreButtonSize = value; NotifyPropertyChanged("RestoreButtonSize"); }
        }

        public double FontSize
        {
            get { return g_FontSize; }
            set { g_FontSize = value; NotifyPropertyChanged("FontSize"); }
        }
        #endregion
    }
}
