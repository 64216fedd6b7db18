/*
 * Reads a manual tuning configuration in the background and exposes it to a WPF panel as formatted
 * text, along with font sizes and margins scaled to the panel's size. Control_Loaded creates and
 * starts a BackgroundWorker. Its DoWork builds a new ROGTurboGearManualConfiguration and checks
 * XMP support, and its completion handler turns that configuration into display strings. The same
 * load call scales the layout from a 1625 by 450 design size. UpdatedInformation reruns the worker
 * later, and each public property setter raises NotifyPropertyChanged under its own name so
 * bindings refresh.
 */
using ValraRenXMLHelper;
using ValraRenLibrary.ROGRegistry;
using OblaNix.CommonHelper;
using OblaNix.Panel.View;
using System;
using System.Windows;
using System.ComponentModel;

namespace OblaNix.Panel.ViewModel
{
    /// <summary>
    /// View model for TurboGearDisplayManualPanel; it holds one worker and the latest configuration
    /// it read.
    /// </summary>
    internal class TurboGearDisplayManualPanel_ViewModel : BaseOblaNix_ViewModel, IOblaNix
    {
        /// <summary>
        /// Design height that panel heights are divided by; a 900-high panel gives a height rate of
        /// 2.
        /// </summary>
        private static readonly double DEFAULT_CONTROL_HEIGHT = 450;
        /// <summary>
        /// Design width that panel widths are divided by; an 812.5-wide panel gives a width rate of
        /// 0.5.
        /// </summary>
        private static readonly double DEFAULT_CONTROL_WIDTH = 1625;
        #region IOblaNix Properties Methods
        /// <summary>
        /// Font sizes start at 12 and stay there unless ComputerControlRate gets a usable panel
        /// size.
        /// </summary>
        public TurboGearDisplayManualPanel_ViewModel()
        {
            // Sets the backing fields directly, so no change notification is raised; bindings read
            // these values on their first get.
            g_ItemNameFontSize = g_ItemValueFontSize = g_TitleFontSize = 12;
        }
        /// <summary>
        /// Must run before UpdatedInformation can do anything, because the worker is created here.
        /// Each call builds and starts a new worker.
        /// </summary>
        public void Control_Loaded( object sender, RoutedEventArgs e )
        {
            // The as cast gives null if the sender is not a TurboGearDisplayManualPanel. In that
            // case the worker still runs, but layout scaling is skipped.
            g_TurboGearDisplayManualPanel = sender as TurboGearDisplayManualPanel;
            g_ConfigureManualPanelWorker = new BackgroundWorker( );
            g_ConfigureManualPanelWorker.WorkerReportsProgress = false;
            g_ConfigureManualPanelWorker.WorkerSupportsCancellation = true;
            // DoWork runs on a thread-pool thread.
            g_ConfigureManualPanelWorker.DoWork += new DoWorkEventHandler( g_ConfigureManualPanelWorker_DoWork );
            // With WPF's dispatcher context in place, RunWorkerCompleted is raised back on the
            // thread that started the worker, so the display properties are set there.
            g_ConfigureManualPanelWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler( g_ConfigureManualPanelWorker_RunWorkerCompleted );
            // Started before the scaling below, so reading the configuration and scaling the
            // layout proceed at the same time.
            g_ConfigureManualPanelWorker.RunWorkerAsync( );

            if( null != g_TurboGearDisplayManualPanel )
            {
                // Uses the element's Width and Height properties, which are NaN unless set
                // explicitly; with NaN the scaling below returns early.
                ComputerControlRate( g_TurboGearDisplayManualPanel.Width, g_TurboGearDisplayManualPanel.Height );
            }
        }

        /// <summary>
        /// Derives separate width and height rates and applies them to every layout value. For
        /// example, a 3250 by 900 panel gives both rates 2: title font 48, item name font 36,
        /// column lefts 100, 680, 1320, 1960 and 2700, and a top margin of 100.
        /// </summary>
        private void ComputerControlRate( double NewWidth, double NewHeight )
        {
            // Guards against NaN or zero sizes, which would produce NaN or zero rates and collapse
            // fonts and margins. When it returns, every layout value keeps its previous value.
            if( double.IsNaN( NewWidth ) || double.IsNaN( NewHeight ) || NewWidth == 0 || NewHeight == 0 )
            {
                return;
            }
            g_ScaleRateForHeight = NewHeight / DEFAULT_CONTROL_HEIGHT;
            g_ScaleRateForWidth = NewWidth / DEFAULT_CONTROL_WIDTH;

            // All three font sizes follow the width rate only, so a tall, narrow panel gets small
            // text.
            TitleFontSize = 24 * g_ScaleRateForWidth;
            ItemNameFontSize = 18 * g_ScaleRateForWidth;
            ItemValueFontSize = 24 * g_ScaleRateForWidth;

            // Only the left edge of each title margin is set here; its other edges keep their
            // earlier values.
            g_CPUTitleMargin.Left = 22 * g_ScaleRateForWidth;
            g_GPUTitleMargin.Left = 950 * g_ScaleRateForWidth;

            // All five columns share one top offset that is computed once; only their left offsets
            // differ.
            g_FourColumn.Top = g_FiveColumn.Top = 50 * g_ScaleRateForHeight;
            g_FirstColumn.Top = g_TwoColumn.Top = g_ThreeColumn.Top = g_FourColumn.Top;

            g_FirstColumn.Left = 50 * g_ScaleRateForWidth;
            g_TwoColumn.Left = 340 * g_ScaleRateForWidth;
            g_ThreeColumn.Left = 660 * g_ScaleRateForWidth;
            g_FourColumn.Left = 980 * g_ScaleRateForWidth;
            g_FiveColumn.Left = 1350 * g_ScaleRateForWidth;


            // Thickness is a value type, so the edits to the g_ fields above are not seen by
            // bindings until they are copied back through the property setters, which raise the
            // notifications.
            FirstColumn = g_FirstColumn;
            TwoColumn = g_TwoColumn;
            ThreeColumn = g_ThreeColumn;
            FourColumn = g_FourColumn;
            FiveColumn = g_FiveColumn;

            GPUTitleMargin = g_GPUTitleMargin;
            CPUTitleMargin = g_CPUTitleMargin;

            // The height of each item row follows the height rate.
            ItemsHeight = 45 * g_ScaleRateForHeight;

            // The button's width and height scale on separate axes, so it stays 48 by 48 only at
            // the design size.
            RestoreButtonWidth = 48 * g_ScaleRateForWidth;
            RestoreButtonHeight = 48 * g_ScaleRateForHeight;

            // Only the bottom and right edges are set, which positions the button from the
            // lower-right corner.
            g_RestorButtonMargin.Bottom = 50 * g_ScaleRateForHeight;
            g_RestorButtonMargin.Right = 20 * g_ScaleRateForWidth;
            RestorButtonMargin = g_RestorButtonMargin;
        }

        /// <summary>
        /// Runs off the UI thread. Each run replaces g_ManualConfig, which DisplayManualInformation
        /// reads after the run completes.
        /// </summary>
        private void g_ConfigureManualPanelWorker_DoWork( object sender, DoWorkEventArgs e )
        {
            g_ManualConfig = new ROGTurboGearManualConfiguration( );

            Boolean bIsSupportXMPProfile = false;
            // The result is taken only from the out flag; a false flag leaves the visibility
            // unchanged.
            ROGRegSetting.IsSupportXMPProfile( out bIsSupportXMPProfile);
            if( bIsSupportXMPProfile == true )
            {
                // This only ever shows the XMP row. Hiding it is left to the status check in
                // DisplayManualInformation.
                XMPProfileVisibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Reached after each worker run finishes, so the displayed text always reflects the
        /// configuration just built.
        /// </summary>
        private void g_ConfigureManualPanelWorker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
        {
            DisplayManualInformation();
        }
        #endregion

        /// <summary>
        /// Maps null or empty input to "0", so a missing value shows as "0 X" or "0 mV" rather than
        /// a bare unit. Any other string passes through unchanged.
        /// </summary>
        private string FormateString( string StringValue )
        {
            if( String.IsNullOrEmpty( StringValue ) )
            {
                return "0";
            }
            return StringValue;
        }

        /// <summary>
        /// Does nothing before Control_Loaded has created the worker. A request that arrives while
        /// a run is still busy is dropped, not queued.
        /// </summary>
        public void UpdatedInformation( )
        {
            if( null != g_ConfigureManualPanelWorker )
            {
                if( !g_ConfigureManualPanelWorker.IsBusy )
                {
                    g_ConfigureManualPanelWorker.RunWorkerAsync( );
                }
            }
        }

        /// <summary>
        /// Converts g_ManualConfig into the bound display strings; it expects DoWork to have set
        /// that field first.
        /// </summary>
        private void DisplayManualInformation( )
        {
            decimal val = 0;
            // TryParse leaves val at 0 when parsing fails, so an unparsable offset shows "0 MHz".
            // A value of "150000" becomes 150 and shows "150 MHz".
            decimal.TryParse( g_ManualConfig.GPUProcessorClockOffset, out val );
            val /= 1000;
            // The decimal is formatted with the current culture, so "1500" shows as 1.5 with that
            // culture's decimal separator.
            this.ProcessorFrequencyOffset = val + " MHz";

            // Reusing val is harmless because TryParse overwrites it, setting it to 0 on failure,
            // so the processor offset cannot leak into this result.
            decimal.TryParse( g_ManualConfig.GPUMemoryClockOffset, out val );
            val /= 1000;
            this.MemoryFrequencyOffset = val + " MHz";

            // The boolean flag selects one of two fixed labels; there is no third state.
            if( g_ManualConfig.GPUFanIsFullSpeed )
            {
                this.GPUFanSpeed = "Full Speed";
            }
            else
            {
                this.GPUFanSpeed = "Auto Speed";
            }

            // Each of these values goes through FormateString, then gets a unit suffix.
            this.ProcessorCacheRation = FormateString( g_ManualConfig.ProcessorCacheRatio ) + " X";
            this.MemoryVoltage = FormateString( g_ManualConfig.MemoryMultipliers ) + " mV";
            this.MemoryMultiplier = FormateString( g_ManualConfig.MemoryClockMultipliers ) + " X";

            // The four core values share one format: the value, or "0", followed by " X".
            this.ActiveCore1 = FormateString( g_ManualConfig.ActivitCore1 ) + " X";
            this.ActiveCore2 = FormateString( g_ManualConfig.ActivitCore2 ) + " X";
            this.ActiveCore3 = FormateString( g_ManualConfig.ActivitCore3 ) + " X";
            this.ActiveCore4 = FormateString( g_ManualConfig.ActivitCore4 ) + " X";

            this.ReferenceClock = FormateString( g_ManualConfig.ReferenceClock ) + " MHz";
            this.CoreVoltage = FormateString( g_ManualConfig.CoreVoltage ) + " mV";

            if( g_ManualConfig.CPUFanIsFullSpeed )
            {
                this.CPUFanSpeed = "Full Speed";
            }
            else
            {
                this.CPUFanSpeed = "Auto Speed";
            }

            // Matches exact status strings. "0" hides the row, "1" shows it as "Disable", and "2"
            // shows it as "Enable". Any other value leaves the visibility and status from earlier,
            // either the initial Hidden and "Disable" or the Visible that DoWork set.
            if( g_ManualConfig.XMPProfileStatus == "0" )
            {
                XMPProfileVisibility = Visibility.Hidden;
                return;
            }
            if( g_ManualConfig.XMPProfileStatus == "1" )
            {
                XMPProfileVisibility = Visibility.Visible;
                XMPProfileStatus = "Disable";
                return;
            }
            if( g_ManualConfig.XMPProfileStatus == "2" )
            {
                XMPProfileVisibility = Visibility.Visible;
                XMPProfileStatus = "Enable";
            }
        }

        #region private variable
        /// <summary>
        /// Both rates are set only by ComputerControlRate and stay 0 until it passes its guard.
        /// </summary>
        protected double g_ScaleRateForWidth;
        protected double g_ScaleRateForHeight;

        /// <summary>
        /// Public field holding the loaded panel; it is null if the sender was not that panel type.
        /// </summary>
        public TurboGearDisplayManualPanel g_TurboGearDisplayManualPanel;
        private BackgroundWorker g_ConfigureManualPanelWorker;
        /// <summary>
        /// Null until the first DoWork run, then replaced on each run.
        /// </summary>
        private ROGTurboGearManualConfiguration g_ManualConfig;

        /// <summary>
        /// Initial XMP state, kept until the worker run or the status check changes it.
        /// </summary>
        private String g_XMPProfileStatus = "Disable";
        private Visibility g_XMPProfileVisibility = Visibility.Hidden;

        private String g_ProcessorFrequencyOffset;
        private String g_MemoryFrequencyOffset;
        private String g_GPUFanSpeed;
        private String g_ProcessorCacheRation;
        private String g_MemoryVoltage;
        private String g_MemoryMultiplier;
        private String g_ActiveCore1;
        private String g_ActiveCore2;
        private String g_ActiveCore3;
        private String g_ActiveCore4;
        private String g_CoreVoltage;
        private String g_DynamicCPUVoltageOffset;
        private String g_CPUFanSpeed;
        private String g_ReferenceClock;

        private double g_RestoreButtonWidth;
        private double g_RestoreButtonHeight;
        private double g_TitleFontSize;
        private double g_ItemNameFontSize;
        private double g_ItemValueFontSize;
        private double g_ItemsHeight;
        private Thickness g_FirstColumn;
        private Thickness g_TwoColumn;
        private Thickness g_ThreeColumn;
        private Thickness g_FourColumn;
        private Thickness g_FiveColumn;
        private Thickness g_CPUTitleMargin;
        private Thickness g_GPUTitleMargin;
        private Thickness g_RestorButtonMargin;

        /// <summary>
        /// Each setter below raises its notification even when the new value equals the old one.
        /// </summary>
        public Visibility XMPProfileVisibility
        {
            get { return g_XMPProfileVisibility; }
            set
            {
                g_XMPProfileVisibility = value;
                NotifyPropertyChanged( "XMPProfileVisibility" );
            }
        }
        public String XMPProfileStatus
        {
            get { return g_XMPProfileStatus; }
            set
            {
                g_XMPProfileStatus = value;
                NotifyPropertyChanged( "XMPProfileStatus" );
            }
        }
        /// <summary>
        /// Holds the GPU processor offset after conversion by the divide by 1000 in
        /// DisplayManualInformation.
        /// </summary>
        public String ProcessorFrequencyOffset
        {
            get { return g_ProcessorFrequencyOffset; }
            set
            {
                g_ProcessorFrequencyOffset = value;
                NotifyPropertyChanged( "ProcessorFrequencyOffset" );
            }
        }

        public String MemoryFrequencyOffset
        {
            get { return g_MemoryFrequencyOffset; }
            set
            {
                g_MemoryFrequencyOffset = value;
                NotifyPropertyChanged( "MemoryFrequencyOffset" );
            }
        }

        public String GPUFanSpeed
        {
            get { return g_GPUFanSpeed; }
            set
            {
                g_GPUFanSpeed = value;
                NotifyPropertyChanged( "GPUFanSpeed" );
            }
        }

        public String ProcessorCacheRation
        {
            get { return g_ProcessorCacheRation; }
            set
            {
                g_ProcessorCacheRation = value;
                NotifyPropertyChanged( "ProcessorCacheRation" );
            }
        }

        public String MemoryVoltage
        {
            get { return g_MemoryVoltage; }
            set
            {
                g_MemoryVoltage = value;
                NotifyPropertyChanged( "MemoryVoltage" );
            }
        }

        public String MemoryMultiplier
        {
            get { return g_MemoryMultiplier; }
            set
            {
                g_MemoryMultiplier = value;
                NotifyPropertyChanged( "MemoryMultiplier" );
            }
        }

        public String ActiveCore1
        {
            get { return g_ActiveCore1; }
            set
            {
                g_ActiveCore1 = value;
                NotifyPropertyChanged( "ActiveCore1" );
            }
        }

        public String ActiveCore2
        {
            get { return g_ActiveCore2; }
            set
            {
                g_ActiveCore2 = value;
                NotifyPropertyChanged( "ActiveCore2" );
            }
        }

        public String ActiveCore3
        {
            get { return g_ActiveCore3; }
            set
            {
                g_ActiveCore3 = value;
                NotifyPropertyChanged( "ActiveCore3" );
            }
        }

        public String ActiveCore4
        {
            get { return g_ActiveCore4; }
            set
            {
                g_ActiveCore4 = value;
                NotifyPropertyChanged( "ActiveCore4" );
            }
        }

        public String ReferenceClock
        {
            get { return g_ReferenceClock; }
            set
            {
                g_ReferenceClock = value;
                NotifyPropertyChanged( "ReferenceClock" );
            }
        }

        public String CoreVoltage
        {
            get { return g_CoreVoltage; }
            set
            {
                g_CoreVoltage = value;
                NotifyPropertyChanged( "CoreVoltage" );
            }
        }

        public String DynamicCPUVoltageOffset
        {
            get { return g_DynamicCPUVoltageOffset; }
            set
            {
                g_DynamicCPUVoltageOffset = value;
                NotifyPropertyChanged( "DynamicCPUVoltageOffset" );
            }
        }

        public String CPUFanSpeed
        {
            get { return g_CPUFanSpeed; }
            set
            {
                g_CPUFanSpeed = value;
                NotifyPropertyChanged( "CPUFanSpeed" );
            }
        }

        /// <summary>
        /// The size and font properties from here on are written by ComputerControlRate.
        /// </summary>
        public double RestoreButtonWidth
        {
            get { return g_RestoreButtonWidth; }
            set
            {
                g_RestoreButtonWidth = value;
                NotifyPropertyChanged( "RestoreButtonWidth" );
            }
        }

        public double RestoreButtonHeight
        {
            get { return g_RestoreButtonHeight; }
            set
            {
                g_RestoreButtonHeight = value;
                NotifyPropertyChanged( "RestoreButtonHeight" );
            }
        }

        public double TitleFontSize
        {
            get { return g_TitleFontSize; }
            set
            {
                g_TitleFontSize = value;
                NotifyPropertyChanged( "TitleFontSize" );
            }
        }

        public double ItemValueFontSize
        {
            get { return g_ItemValueFontSize; }
            set
            {
                g_ItemValueFontSize = value;
                NotifyPropertyChanged( "ItemValueFontSize" );
            }
        }

        public double ItemNameFontSize
        {
            get { return g_ItemNameFontSize; }
            set
            {
                g_ItemNameFontSize = value;
                NotifyPropertyChanged( "ItemNameFontSize" );
            }
        }

        public double ItemsHeight
        {
            get { return g_ItemsHeight; }
            set
            {
                g_ItemsHeight = value;
                NotifyPropertyChanged( "ItemsHeight" );
            }
        }

        /// <summary>
        /// The column margins are bound as whole Thickness values, so changing one edge means
        /// assigning a new or edited copy through the setter.
        /// </summary>
        public Thickness FirstColumn
        {
            get { return g_FirstColumn; }
            set
            {
                g_FirstColumn = value;
                NotifyPropertyChanged( "FirstColumn" );
            }
        }

        public Thickness TwoColumn
        {
            get { return g_TwoColumn; }
            set
            {
                g_TwoColumn = value;
                NotifyPropertyChanged( "TwoColumn" );
            }
        }
        public Thickness ThreeColumn
        {
            get { return g_ThreeColumn; }
            set
            {
                g_ThreeColumn = value;
                NotifyPropertyChanged( "ThreeColumn" );
            }
        }
        public Thickness FourColumn
        {
            get { return g_FourColumn; }
            set
            {
                g_FourColumn = value;
                NotifyPropertyChanged( "FourColumn" );
            }
        }

        public Thickness FiveColumn
        {
            get { return g_FiveColumn; }
            set
            {
                g_FiveColumn = value;
                NotifyPropertyChanged( "FiveColumn" );
            }
        }

        public Thickness CPUTitleMargin
        {
            get { return g_CPUTitleMargin; }
            set
            {
                g_CPUTitleMargin = value;
                NotifyPropertyChanged( "CPUTitleMargin" );
            }
        }

        public Thickness GPUTitleMargin
        {
            get { return g_GPUTitleMargin; }
            set
            {
                g_GPUTitleMargin = value;
                NotifyPropertyChanged( "GPUTitleMargin" );
            }
        }

        /// <summary>
        /// Holds only the bottom and right edges set by ComputerControlRate.
        /// </summary>
        public Thickness RestorButtonMargin
        {
            get { return g_RestorButtonMargin; }
            set
            {
                g_RestorButtonMargin = value;
                NotifyPropertyChanged( "RestorButtonMargin" );
            }
        }
        #endregion
    }
}
