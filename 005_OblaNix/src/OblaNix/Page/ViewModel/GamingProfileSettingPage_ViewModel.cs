/*
 * Drives the gaming profile settings page by scaling its sizes, margins and fonts to the page's
 * actual size, laying out feature tiles chosen by bits in AppList.SUPPORT_APPLICATION_LIST, and
 * moving profile values between the page controls and a GamingProfileXmlHelper. On load, the page
 * handler wires the buttons and starts a background worker that creates the XML helper and checks
 * eye-care support. When the worker completes, it sets IsClicked on the first mode button and
 * starts a 500 ms timer that fills the macro key drop-down. Save writes the controls into the
 * helper and flushes it. Cancel reloads the selected profile. Restore resets the controls and
 * locks the other mode buttons until Save or Cancel unlocks them.
 */
using OblaNix.Unit.ViewModel;
using ValraRen.Model;
using ValraRenLibrary;
using ValraRenLibrary.MacroKeyWrapper;
using ValraRenXMLHelper;
using ValraRenXMLHelper.ROGGamingProfileXmlHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using OblaNix.Panel.ViewModel;
using OblaNix.Tile.ViewModel;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using Microsoft.Win32;
using OblaNix.Page.Model;
using OblaNix.Page.View;

namespace OblaNix.Page.ViewModel
{
    /// <summary>
    /// Relies on members of BasePage_ViewModel: NotifyPropertyChanged, WindowWidth, WindowHeight,
    /// DEFAULT_WINDOW_WIDTH, DEFAULT_WINDOW_HIEGHT and SetBlurredBackground. The page instance
    /// reaches this class only through the DoSpecificLoadSourceInitialzed override, and all later
    /// setup hangs off that.
    /// </summary>
    public class GamingProfileSettingPage_ViewModel: BasePage_ViewModel
    {
        /// <summary>
        /// Static, so it is shared by every instance. GetMacroKeyList attaches
        /// MacroKeyProfileListChange to it, and each invocation makes every attached page reload
        /// its macro key list after the timer delay.
        /// </summary>
        public static System.Action MacroKeyProfileListChangeEvent = null;
        /// <summary>
        /// Raised by ROGButton_ButtonClickEvent with 4 for the ResourceRelease tag and 3 for the
        /// TurboGeaManual tag. While nothing is attached, that handler ignores every tag, including
        /// CloseButton and RestoreButton.
        /// </summary>
        public event CreateSecondWindowHandler g_CreateSecondWindowEvent;
        /// <summary>
        /// Runs background_DoWork off the UI thread once per page load. The constructor enables
        /// cancellation but not progress reporting.
        /// </summary>
        private BackgroundWorker g_background = null;
        /// <summary>
        /// Used as a one-shot delay: the tick handler stops it first, so each Start yields a single
        /// macro key reload, and a restart while it is running pushes that reload back.
        /// </summary>
        private DispatcherTimer g_ReadMarcoKeyListTimer = null;
        /// <summary>
        /// Written on the worker thread in background_DoWork. It is read afterwards by
        /// background_RunWorkerCompleted and by SettingSplendidOption when stored Splendid mode 2
        /// is shown.
        /// </summary>
        private bool g_IsSupportEyeCare = false;
        /// <summary>
        /// The view this model drives. It is set in DoSpecificLoadSourceInitialzed and stays null
        /// if the sender was another type; most methods here dereference it without a check and so
        /// depend on that assignment.
        /// </summary>
        private GamingProfileSettingPage g_GamingProfilePage = null;
        /// <summary>
        /// Ratio of the page's real size to the base class's default window size, recomputed by
        /// ComputerControlRate; the layout values computed here are design-space numbers times one
        /// of the two rates. Example: a page half the default width gives 0.5, so a 1669-unit width
        /// becomes 834.5.
        /// </summary>
        private double g_ScaleRateForWidth = 0;
        private double g_ScaleRateForHeight = 0;
        /// <summary>
        /// Set by a left-button press on the mask image and consumed by the following release, so
        /// the page closes only when both happen on the mask.
        /// </summary>
        private Boolean IsClocse = false;
        /// <summary>
        /// Created in background_DoWork, so it is null until the worker finishes. RetrieveProfile
        /// checks for null, while SaveProfile, RestoreProfile, LockProfileMode and
        /// InitialMacroKeyList read it directly.
        /// </summary>
        private GamingProfileXmlHelper g_GamingProfileXmlHelper = null;

        #region PrivateProperty
        private double g_AppImageHeight2;
        private Thickness g_SystemDisplayStatusMargin;
        private Thickness g_AppTileDisplayStatusMargin;
        private double g_AppTileDisplayStatusFontSize = 12;
        private double g_SilderBarWidth;
        private double g_SilderBarHeight;
        private Thickness g_ROGImageMargin;
        private Thickness g_AdjustImageSpace;
        private Boolean g_IsEnableFileControl = false;
        /// <summary>
        /// Starts hidden and becomes visible only when eye care is unsupported, taking the eye care
        /// option's place.
        /// </summary>
        private Visibility g_TheaterVisibility = Visibility.Hidden;
        /// <summary>
        /// Has no initializer, so it starts at Visibility's zero value, Visible. Only
        /// background_RunWorkerCompleted changes it, hiding it when eye care is unsupported.
        /// </summary>
        private Visibility g_EyeCareVisibility;
        /// <summary>
        /// Each feature panel starts hidden; InitialSettingItems makes visible only the panels
        /// whose tiles it places.
        /// </summary>
        private Visibility g_AudioWizardPanelVisibility = Visibility.Hidden;
        private Visibility g_MacroKeyPanelVisibility = Visibility.Hidden;
        private Visibility g_DisableTouchpadPanelVisibility = Visibility.Hidden;
        private Visibility g_DisableWinKeyPanelVisibility = Visibility.Hidden;
        private Visibility g_DisableROGKeyPanelVisibility = Visibility.Hidden;
        private Visibility g_LightBarPanelVisibility = Visibility.Hidden;
        private Visibility g_KeyboardBacklightPanelVisibility = Visibility.Hidden;
        private Visibility g_ResourceReleasePanelVisibility = Visibility.Hidden;
        private Visibility g_ESSPanelVisibility = Visibility.Hidden;
        private Visibility g_ThermalPolicyPanelVisibility = Visibility.Hidden;
        private Visibility g_SplendidPanelVisibility = Visibility.Hidden;
        private Visibility g_SystemFanVisibility = Visibility.Hidden;
        private Visibility g_DockingFanVisibility = Visibility.Hidden;
        private Visibility g_TurboGearPanelVisibility = Visibility.Hidden;
        /// <summary>
        /// Set true by Save and by Restore. Nothing in this class clears it, and callers read it
        /// through the read-only IsProfileUpdated.
        /// </summary>
        private Boolean g_IsProfileUpdated = false;
        private double g_ContentWidth;
        private double g_ContentHeight;
        private double g_ESSImageWidth;
        private double g_ESSImageHeight;
        private ImageSource g_AudioWizardImage;
        private Thickness g_AudioWizardPanelMargin;
        private ImageSource g_MacroKeyImage;
        private Thickness g_MacroKeyPanelMargin;
        /// <summary>
        /// Backs the DropDownListWidth property despite its spelling. It is written only when the
        /// macro key tile is laid out, so otherwise it stays 0.
        /// </summary>
        private double g_DropDownListWith;
        private double g_DropDownListHeight;
        private ImageSource g_DisableTouchpadImage;
        private Thickness g_DisableTouchpadPanelMargin;
        private ImageSource g_DisableWinKeyImage;
        private Thickness g_DisableWinKeyPanelMargin;
        private ImageSource g_DisableROGKeyImage;
        private Thickness g_DisableROGKeyPanelMargin;
        private ImageSource g_LightBarImage;
        private Thickness g_LightBarPanelMargin;
        private ImageSource g_KeyboardBacklightImage;
        private Thickness g_KeyboardBacklightPanelMargin;
        private ImageSource g_ResourceReleaseImage;
        private Thickness g_ResourceReleasePanelMargin;
        private ImageSource g_ESSImage;
        private ImageSource g_ROGImage;
        private double g_SwitchButtonWidth;
        private double g_SwitchButtonHeight;
        private Thickness g_ESSPanelMargin;
        private ImageSource g_ThermalPolicyImage;
        private Thickness g_ThermalPolicyPanelMargin;
        private Thickness g_SplendidPanelMargin;
        private ImageSource g_SplendidImage;
        private ImageSource g_SystemFanImage;
        private ImageSource g_DockingFanImage;
        private ImageSource g_TurboGearImage;
        private Thickness g_TurboGearPanelMargin;
        private Thickness g_DetailButtonMargin;
        private double g_LongPanelWidth;
        private double g_LongPanelHeight;
        private double g_AppImageWidth;
        private double g_AppImageHeight;
        private double g_RadioButtonWidth;
        private double g_RadioButtonHeight;
        private double g_DetailButtonWidth;
        private double g_DetailButtonHeight;
        private double g_AppTileFontSize = 12;
        private double g_OptionFontSize = 12;
        private double g_ButtonFontSize;
        private double g_RestoreButtonWidth;
        private double g_RestoreButtonHeight;
        private Thickness g_RestoreButtonMargin;
        private string g_SaveButtonText;
        private string g_CancelButtonText;
        private Thickness g_SaveButtonMargin;
        private Thickness g_CancelButtonMargin;
        private double g_ButtonWidth;
        private double g_ButtonHeight;
        private double g_GamingModeButtonWidth;
        private double g_GamingModeButtonHeight;
        private double g_GamingModeButtonPanelWidth;
        private double g_GamingModeButtonPanelHeight;
        private string g_GamingMode1ButtonText;
        private string g_GamingMode2ButtonText;
        private string g_GamingMode3ButtonText;
        private string g_GamingMode4ButtonText;
        private Thickness g_GamingModeButtonPanelMargin;
        private Thickness g_GamingMode2ButtonMargin;
        private Thickness g_GamingMode3ButtonMargin;
        private Thickness g_GamingMode4ButtonMargin;
        private double g_ProfileNamePanelWidth;
        private double g_ProfileNamePanelHeight;
        private double g_ProfileNamePanelTileFontSize;
        private double g_ProfileNameTextWidth;
        private double g_ProfileNameTextHeight;
        private string g_ProfileNamePanelTitle;
        private Thickness g_ProfileNamePanelMargin;
        private Thickness g_ProfileNameTextMargin;
        private double g_LaunchAppTileWidth;
        private double g_LaunchAppTileHeight;
        private Thickness g_LaunchAppTileMargin;
        private double g_PageTitleNameFontSize;
        private Thickness g_PageTitleNameMargin;
        private string g_PageTitleName = string.Empty;
        private Thickness g_CloseButtonMargin;
        private double g_CloseButtonWidth;
        private double g_CloseButtonHeight;
        private double g_PanelWidth;
        private double g_PanelHeight;
        private Brush g_PanelImage;
        private double g_GamingModeFontSize;
        #endregion
        /// <summary>
        /// Design-space slots for tall tiles, indexed by how many tall tiles came before: slot 0 is
        /// (630, 170) and slot 1 is (630, 548). InitialSettingItems multiplies X by the width rate
        /// and Y by the height rate.
        /// </summary>
        private static double[] LongTilePositionX = new double[4] { 630, 630, 1039, 1039 };
        private static double[] LongTilePositionY = new double[4] { 170, 548, 170, 548 };
        /// <summary>
        /// Twelve design-space slots for short tiles, filled column by column: tops 170, 360, 548
        /// and 730 in each of the columns at 630, 1039 and 1417. When any tall tile is shown,
        /// InitialSettingItems starts at slot 4, the top of the 1039 column, so short tiles stay
        /// out of the 630 column used by tall tiles.
        /// </summary>
        private static double[] ShortTilePositionX = new double[12] { 630, 630, 630, 630, 1039, 1039, 1039, 1039, 1417, 1417, 1417, 1417 };
        private static double[] ShortTilePositionY = new double[12] { 170, 360, 548, 730, 170, 360, 548, 730, 170, 360, 548, 730 };

        #region ViewModelConstructor
        /// <summary>
        /// Only prepares the worker and the timer. Neither starts here: the worker starts in the
        /// Loaded handler, and the timer starts when the worker completes.
        /// </summary>
        public GamingProfileSettingPage_ViewModel() : base()
        {
            // These font sizes read 12 until ComputerControlRate replaces them with scaled values;
            // some of them carry the same initializer on their field declarations.
            g_AppTileFontSize = g_ButtonFontSize = g_PageTitleNameFontSize = 12;
            g_ProfileNamePanelTileFontSize = g_GamingModeFontSize = g_OptionFontSize = 12;
            g_background = new BackgroundWorker();
            g_background.WorkerReportsProgress = false;
            g_background.WorkerSupportsCancellation = true;
            // DoWork runs on a thread-pool thread. RunWorkerCompleted is raised through the
            // synchronization context of the thread that called RunWorkerAsync, which is the UI
            // thread in GamingProfilePage_Loaded, so the completion handler may touch the page.
            g_background.DoWork += new DoWorkEventHandler(background_DoWork);
            g_background.RunWorkerCompleted += new RunWorkerCompletedEventHandler(background_RunWorkerCompleted);

            g_ReadMarcoKeyListTimer = new DispatcherTimer();
            // Sets the 500 ms interval. A DispatcherTimer ticks on the dispatcher of the thread
            // that created it, so the tick handler can fill the drop-down directly.
            g_ReadMarcoKeyListTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            g_ReadMarcoKeyListTimer.Tick += new EventHandler(g_ReadMarcoKeyListTimer_Tick);
        }
        #endregion

        #region BackGroundWorkerInitial
        /// <summary>
        /// Builds the helper over GamingProfile.xml and queries eye-care support off the UI thread;
        /// anything that touches the page waits for background_RunWorkerCompleted. An exception
        /// thrown here surfaces in the completion handler's e.Error rather than on the UI thread.
        /// </summary>
        private void background_DoWork(object sender, DoWorkEventArgs e)
        {
            //Create XML helper for reading profile settings.
            g_GamingProfileXmlHelper = new GamingProfileXmlHelper("GamingProfile.xml");

            //Check if supporting Eyecare mode.
            g_IsSupportEyeCare = SplendidControl.IsSupportEyecareMode();
        }
        /// <summary>
        /// Fires once after the timer delay, either the first time after loading or after a
        /// list-change notification.
        /// </summary>
        private void g_ReadMarcoKeyListTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps the timer from ticking again every 500 ms; the next reload
            // needs another Start.
            g_ReadMarcoKeyListTimer.Stop();

            List<ProfileInfo> ListItems = null;
            // ListItems stays null when the macro key bit is off, and the drop-down then keeps
            // whatever it already holds.
            GetMacroKeyList(out ListItems);
            if (ListItems != null)
            {
                InitialMacroKeyList(ListItems);
            }

        }
        /// <summary>
        /// Reads the macro key profile list only when the MarcoKey bit is set in
        /// AppList.SUPPORT_APPLICATION_LIST. Otherwise the out value is null and no subscription is
        /// made.
        /// </summary>
        private void GetMacroKeyList(out List<ProfileInfo> ListItems)
        {
            ListItems = null;

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.MarcoKey) != 0)
            {
                // Removing before adding keeps one copy of this instance's handler on the static
                // event however often the list is read. Delegates with the same target and method
                // compare equal, and removing one that is not attached does nothing.
                MacroKeyProfileListChangeEvent -= new Action(MacroKeyProfileListChange);
                MacroKeyProfileListChangeEvent += new Action(MacroKeyProfileListChange);
                ELVAVELMacroKey_ViewMode.GetProfileItemsList(out ListItems);
            }
        }
        /// <summary>
        /// Rebuilds the drop-down from scratch and reselects the profile ID stored in the helper,
        /// so it must run after background_DoWork has created the helper. Starting the timer in
        /// background_RunWorkerCompleted meets that for the first load.
        /// </summary>
        private void InitialMacroKeyList(List<ProfileInfo> MacroKeyList)
        {
            if (g_GamingProfilePage != null)
            {
                // Clearing first makes repeated reloads replace the entries rather than append
                // duplicates. "None", with an empty ID, is then added so it precedes every listed
                // profile.
                g_GamingProfilePage.MacroKeyList.ClearProfile();
                g_GamingProfilePage.MacroKeyList.AddProfile("None", string.Empty);

                if (MacroKeyList != null)
                {
                    // Adds each profile in list order, with ProfileName as the label and ID as the
                    // value; an empty list leaves only "None".
                    for (int i = 0; i < MacroKeyList.Count; i++)
                    {
                        g_GamingProfilePage.MacroKeyList.AddProfile(MacroKeyList[i].ProfileName, MacroKeyList[i].ID);
                    }
                }

                // Reselects by the ID stored for the selected profile after the list has been
                // rebuilt.
                g_GamingProfilePage.MacroKeyList.SetProfileID(g_GamingProfileXmlHelper.MacroKeyProfileID);
            }
        }
        /// <summary>
        /// Runs on the UI thread after DoWork. It is the first point where both the XML helper and
        /// the eye-care result are available to the page.
        /// </summary>
        private void background_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Hide Eyecare and show theaer mode if it doesn't surport eyecare mode.
            if (!g_IsSupportEyeCare)
            {
                // Without eye care, the theater option takes its place. With eye care, both
                // properties keep their defaults: eye care Visible and theater Hidden.
                EyeCareVisibility = Visibility.Hidden;
                TheaterVisibility = Visibility.Visible;
            }

            //Retrieve profile setting.
            g_GamingProfilePage.GamingMode1Button.IsClicked = true;
            // The macro key list is read only now, after the helper exists, because
            // InitialMacroKeyList reads the helper's MacroKeyProfileID.
            g_ReadMarcoKeyListTimer.Start();
        }
        /// <summary>
        /// Restarting instead of reading at once collapses bursts of notifications. Three
        /// notifications 100 ms apart give a single reload about 500 ms after the last one.
        /// </summary>
        private void MacroKeyProfileListChange()
        {
            g_ReadMarcoKeyListTimer.Stop();
            g_ReadMarcoKeyListTimer.Start();
        }
        #endregion
        //------------------------------------------------------------------
        #region Bindable property

        public double AppImageHeight2
        {
            get { return g_AppImageHeight2; }
            set
            {
                g_AppImageHeight2 = value;
                NotifyPropertyChanged("AppImageHeight2");
            }
        }
        /// <summary>
        /// Like every bindable property here, the setter stores the value and raises
        /// NotifyPropertyChanged with the property's own name on each assignment, even when the
        /// value is unchanged. Bindings refresh only if that string matches the property name.
        /// </summary>
        public Thickness SystemDisplayStatusMargin
        {
            get
            {
                return g_SystemDisplayStatusMargin;
            }
            set
            {
                g_SystemDisplayStatusMargin = value;
                NotifyPropertyChanged("SystemDisplayStatusMargin");
            }
        }
        public Thickness AppTileDisplayStatusMargin
        {
            get
            {
                return g_AppTileDisplayStatusMargin;
            }
            set
            {
                g_AppTileDisplayStatusMargin = value;
                NotifyPropertyChanged("AppTileDisplayStatusMargin");
            }
        }
        public double AppTileDisplayStatusFontSize
        {
            get { return g_AppTileDisplayStatusFontSize; }
            set
            {
                g_AppTileDisplayStatusFontSize = value;
                NotifyPropertyChanged("AppTileDisplayStatusFontSize");
            }
        }
        public double SilderBarWidth
        {
            get
            {
                return g_SilderBarWidth;
            }
            set
            {
                g_SilderBarWidth = value;
                NotifyPropertyChanged("SilderBarWidth");
            }
        }
        public double SilderBarHeight
        {
            get
            {
                return g_SilderBarHeight;
            }
            set
            {
                g_SilderBarHeight = value;
                NotifyPropertyChanged("SilderBarHeight");
            }
        }
        public Thickness ROGImageMargin
        {
            get
            {
                return g_ROGImageMargin;
            }
            set
            {
                g_ROGImageMargin = value;
                NotifyPropertyChanged("ROGImageMargin");
            }
        }
        public Thickness AdjustImageSpace
        {
            get
            {
                return g_AdjustImageSpace;
            }
            set
            {
                g_AdjustImageSpace = value;
                NotifyPropertyChanged("AdjustImageSpace");
            }
        }
        public Boolean IsEnableFileControl
        {
            get
            {
                return g_IsEnableFileControl;
            }
            set
            {
                g_IsEnableFileControl = value;
                NotifyPropertyChanged("IsEnableFileControl");
            }
        }
        public Visibility EyeCareVisibility
        {
            get { return g_EyeCareVisibility; }
            set
            {
                g_EyeCareVisibility = value;
                NotifyPropertyChanged("EyeCareVisibility");
            }
        }
        public Visibility TheaterVisibility
        {
            get
            {
                return g_TheaterVisibility;
            }
            set
            {
                g_TheaterVisibility = value;
                NotifyPropertyChanged("TheaterVisibility");
            }
        }
        /// <summary>
        /// Has no setter. It reports true once Save or Restore has run on this instance.
        /// </summary>
        public Boolean IsProfileUpdated
        {
            get
            {
                return g_IsProfileUpdated;
            }
        }
        public double ContentWidth
        {
            get
            {
                return g_ContentWidth;
            }
            set
            {
                g_ContentWidth = value;
                NotifyPropertyChanged("ContentWidth");
            }
        }
        public double ContentHeight
        {
            get
            {
                return g_ContentHeight;
            }
            set
            {
                g_ContentHeight = value;
                NotifyPropertyChanged("ContentHeight");
            }
        }
        public double ESSImageWidth
        {
            get
            {
                return g_ESSImageWidth;
            }
            set
            {
                g_ESSImageWidth = value;
                NotifyPropertyChanged("ESSImageWidth");
            }
        }
        public double ESSImageHeight
        {
            get
            {
                return g_ESSImageHeight;
            }
            set
            {
                g_ESSImageHeight = value;
                NotifyPropertyChanged("ESSImageHeight");
            }
        }
        public ImageSource AudioWizardImage
        {
            get { return g_AudioWizardImage; }
            set
            {
                g_AudioWizardImage = value;
                NotifyPropertyChanged("AudioWizardImage");
            }
        }
        public Visibility AudioWizardPanelVisibility
        {
            get
            {
                return g_AudioWizardPanelVisibility;
            }
            set
            {
                g_AudioWizardPanelVisibility = value;
                NotifyPropertyChanged("AudioWizardPanelVisibility");
            }
        }
        public Thickness AudioWizardPanelMargin
        {
            get
            {
                return g_AudioWizardPanelMargin;
            }
            set
            {
                g_AudioWizardPanelMargin = value;
                NotifyPropertyChanged("AudioWizardPanelMargin");
            }
        }
        /// <summary>
        /// Exposed as DropDownListWidth but stored in g_DropDownListWith; the notification uses the
        /// property's spelling.
        /// </summary>
        public double DropDownListWidth
        {
            get
            {
                return g_DropDownListWith;
            }
            set
            {
                g_DropDownListWith = value;
                NotifyPropertyChanged("DropDownListWidth");
            }
        }
        public double DropDownListHeight
        {
            get
            {
                return g_DropDownListHeight;
            }
            set
            {
                g_DropDownListHeight = value;
                NotifyPropertyChanged("DropDownListHeight");
            }
        }
        public ImageSource MacroKeyImage
        {
            get { return g_MacroKeyImage; }
            set
            {
                g_MacroKeyImage = value;
                NotifyPropertyChanged("MacroKeyImage");
            }
        }
        public Visibility MacroKeyPanelVisibility
        {
            get
            {
                return g_MacroKeyPanelVisibility;
            }
            set
            {
                g_MacroKeyPanelVisibility = value;
                NotifyPropertyChanged("MacroKeyPanelVisibility");
            }
        }
        public Thickness MacroKeyPanelMargin
        {
            get
            {
                return g_MacroKeyPanelMargin;
            }
            set
            {
                g_MacroKeyPanelMargin = value;
                NotifyPropertyChanged("MacroKeyPanelMargin");
            }
        }
        public ImageSource DisableTouchpadImage
        {
            get { return g_DisableTouchpadImage; }
            set
            {
                g_DisableTouchpadImage = value;
                NotifyPropertyChanged("DisableTouchpadImage");
            }
        }
        public Visibility DisableTouchpadPanelVisibility
        {
            get
            {
                return g_DisableTouchpadPanelVisibility;
            }
            set
            {
                g_DisableTouchpadPanelVisibility = value;
                NotifyPropertyChanged("DisableTouchpadPanelVisibility");
            }
        }
        public Thickness DisableTouchpadPanelMargin
        {
            get
            {
                return g_DisableTouchpadPanelMargin;
            }
            set
            {
                g_DisableTouchpadPanelMargin = value;
                NotifyPropertyChanged("DisableTouchpadPanelMargin");
            }
        }
        public ImageSource DisableWinKeyImage
        {
            get { return g_DisableWinKeyImage; }
            set
            {
                g_DisableWinKeyImage = value;
                NotifyPropertyChanged("DisableWinKeyImage");
            }
        }
        public Visibility DisableWinKeyPanelVisibility
        {
            get
            {
                return g_DisableWinKeyPanelVisibility;
            }
            set
            {
                g_DisableWinKeyPanelVisibility = value;
                NotifyPropertyChanged("DisableWinKeyPanelVisibility");
            }
        }
        public Thickness DisableWinKeyPanelMargin
        {
            get
            {
                return g_DisableWinKeyPanelMargin;
            }
            set
            {
                g_DisableWinKeyPanelMargin = value;
                NotifyPropertyChanged("DisableWinKeyPanelMargin");
            }
        }
        public ImageSource DisableROGKeyImage
        {
            get { return g_DisableROGKeyImage; }
            set
            {
                g_DisableROGKeyImage = value;
                NotifyPropertyChanged("DisableROGKeyImage");
            }
        }
        public Visibility DisableROGKeyPanelVisibility
        {
            get
            {
                return g_DisableROGKeyPanelVisibility;
            }
            set
            {
                g_DisableROGKeyPanelVisibility = value;
                NotifyPropertyChanged("DisableROGKeyPanelVisibility");
            }
        }
        public Thickness DisableROGKeyPanelMargin
        {
            get
            {
                return g_DisableROGKeyPanelMargin;
            }
            set
            {
                g_DisableROGKeyPanelMargin = value;
                NotifyPropertyChanged("DisableROGKeyPanelMargin");
            }
        }
        public ImageSource LightBarImage
        {
            get { return g_LightBarImage; }
            set
            {
                g_LightBarImage = value;
                NotifyPropertyChanged("LightBarImage");
            }
        }
        public Visibility LightBarPanelVisibility
        {
            get
            {
                return g_LightBarPanelVisibility;
            }
            set
            {
                g_LightBarPanelVisibility = value;
                NotifyPropertyChanged("LightBarPanelVisibility");
            }
        }
        public Thickness LightBarPanelMargin
        {
            get
            {
                return g_LightBarPanelMargin;
            }
            set
            {
                g_LightBarPanelMargin = value;
                NotifyPropertyChanged("LightBarPanelMargin");
            }
        }
        public ImageSource KeyboardBacklightImage
        {
            get { return g_KeyboardBacklightImage; }
            set
            {
                g_KeyboardBacklightImage = value;
                NotifyPropertyChanged("KeyboardBacklightImage");
            }
        }
        public Visibility KeyboardBacklightPanelVisibility
        {
            get
            {
                return g_KeyboardBacklightPanelVisibility;
            }
            set
            {
                g_KeyboardBacklightPanelVisibility = value;
                NotifyPropertyChanged("KeyboardBacklightPanelVisibility");
            }
        }
        public Thickness KeyboardBacklightPanelMargin
        {
            get
            {
                return g_KeyboardBacklightPanelMargin;
            }
            set
            {
                g_KeyboardBacklightPanelMargin = value;
                NotifyPropertyChanged("KeyboardBacklightPanelMargin");
            }
        }
        public ImageSource ResourceReleaseImage
        {
            get { return g_ResourceReleaseImage; }
            set
            {
                g_ResourceReleaseImage = value;
                NotifyPropertyChanged("ResourceReleaseImage");
            }
        }
        public Visibility ResourceReleasePanelVisibility
        {
            get
            {
                return g_ResourceReleasePanelVisibility;
            }
            set
            {
                g_ResourceReleasePanelVisibility = value;
                NotifyPropertyChanged("ResourceReleasePanelVisibility");
            }
        }
        public Thickness ResourceReleasePanelMargin
        {
            get
            {
                return g_ResourceReleasePanelMargin;
            }
            set
            {
                g_ResourceReleasePanelMargin = value;
                NotifyPropertyChanged("ResourceReleasePanelMargin");
            }
        }
        public ImageSource ESSImage
        {
            get { return g_ESSImage; }
            set
            {
                g_ESSImage = value;
                NotifyPropertyChanged("ESSImage");
            }
        }
        public ImageSource ROGImage
        {
            get { return g_ROGImage; }
            set
            {
                g_ROGImage = value;
                NotifyPropertyChanged("ROGImage");
            }
        }
        public Thickness ESSPanelMargin
        {
            get
            {
                return g_ESSPanelMargin;
            }
            set
            {
                g_ESSPanelMargin = value;
                NotifyPropertyChanged("ESSPanelMargin");
            }
        }
        public ImageSource ThermalPolicyImage
        {
            get { return g_ThermalPolicyImage; }
            set
            {
                g_ThermalPolicyImage = value;
                NotifyPropertyChanged("ThermalPolicyImage");
            }
        }
        public Thickness ThermalPolicyPanelMargin
        {
            get
            {
                return g_ThermalPolicyPanelMargin;
            }
            set
            {
                g_ThermalPolicyPanelMargin = value;
                NotifyPropertyChanged("ThermalPolicyPanelMargin");
            }
        }
        public Visibility ThermalPolicyPanelVisibility
        {
            get
            {
                return g_ThermalPolicyPanelVisibility;
            }
            set
            {
                g_ThermalPolicyPanelVisibility = value;
                NotifyPropertyChanged("ThermalPolicyPanelVisibility");
            }
        }
        public double SwitchButtonWidth
        {
            get
            {
                return g_SwitchButtonWidth;
            }
            set
            {
                g_SwitchButtonWidth = value;
                NotifyPropertyChanged("SwitchButtonWidth");
            }
        }
        public double SwitchButtonHeight
        {
            get
            {
                return g_SwitchButtonHeight;
            }
            set
            {
                g_SwitchButtonHeight = value;
                NotifyPropertyChanged("SwitchButtonHeight");
            }
        }
        public Visibility ESSPanelVisibility
        {
            get
            {
                return g_ESSPanelVisibility;
            }
            set
            {
                g_ESSPanelVisibility = value;
                NotifyPropertyChanged("ESSPanelVisibility");
            }
        }
        public Visibility SplendidPanelVisibility
        {
            get
            {
                return g_SplendidPanelVisibility;
            }
            set
            {
                g_SplendidPanelVisibility = value;
                NotifyPropertyChanged("SplendidPanelVisibility");
            }
        }
        public ImageSource SplendidImage
        {
            get { return g_SplendidImage; }
            set
            {
                g_SplendidImage = value;
                NotifyPropertyChanged("SplendidImage");
            }
        }
        public Thickness SplendidPanelMargin
        {
            get
            {
                return g_SplendidPanelMargin;
            }
            set
            {
                g_SplendidPanelMargin = value;
                NotifyPropertyChanged("SplendidPanelMargin");
            }
        }
        public Visibility SystemFanVisibility
        {
            get
            {
                return g_SystemFanVisibility;
            }
            set
            {
                g_SystemFanVisibility = value;
                NotifyPropertyChanged("SystemFanVisibility");
            }
        }
        public ImageSource SystemFanImage
        {
            get { return g_SystemFanImage; }
            set
            {
                g_SystemFanImage = value;
                NotifyPropertyChanged("SystemFanImage");
            }
        }
        public Visibility DockingFanVisibility
        {
            get
            {
                return g_DockingFanVisibility;
            }
            set
            {
                g_DockingFanVisibility = value;
                NotifyPropertyChanged("DockingFanVisibility");
            }
        }
        public ImageSource DockingFanImage
        {
            get { return g_DockingFanImage; }
            set
            {
                g_DockingFanImage = value;
                NotifyPropertyChanged("DockingFanImage");
            }
        }
        public Thickness DetailButtonMargin
        {
            get
            {
                return g_DetailButtonMargin;
            }
            set
            {
                g_DetailButtonMargin = value;
                NotifyPropertyChanged("DetailButtonMargin");
            }
        }
        public Visibility TurboGearPanelVisibility
        {
            get
            {
                return g_TurboGearPanelVisibility;
            }
            set
            {
                g_TurboGearPanelVisibility = value;
                NotifyPropertyChanged("TurboGearPanelVisibility");
            }
        }
        public Thickness TurboGearPanelMargin
        {
            get
            {
                return g_TurboGearPanelMargin;
            }
            set
            {
                g_TurboGearPanelMargin = value;
                NotifyPropertyChanged("TurboGearPanelMargin");
            }
        }
        public ImageSource TurboGearImage
        {
            get { return g_TurboGearImage; }
            set
            {
                g_TurboGearImage = value;
                NotifyPropertyChanged("TurboGearImage");
            }
        }
        /// <summary>
        /// Private, unlike the other sizes. ComputerControlRate sets it to 18 times the width rate.
        /// </summary>
        private double OptionFontSize
        {
            get { return g_OptionFontSize; }
            set
            {
                g_OptionFontSize = value;
                NotifyPropertyChanged("OptionFontSize");
            }
        }
        public double AppImageWidth
        {
            get { return g_AppImageWidth; }
            set
            {
                g_AppImageWidth = value;
                NotifyPropertyChanged("AppImageWidth");
            }
        }
        public double AppImageHeight
        {
            get { return g_AppImageHeight; }
            set
            {
                g_AppImageHeight = value;
                NotifyPropertyChanged("AppImageHeight");
            }
        }
        public double DetailButtonWidth
        {
            get { return g_DetailButtonWidth; }
            set
            {
                g_DetailButtonWidth = value;
                NotifyPropertyChanged("DetailButtonWidth");
            }
        }
        public double DetailButtonHeight
        {
            get { return g_DetailButtonHeight; }
            set
            {
                g_DetailButtonHeight = value;
                NotifyPropertyChanged("DetailButtonHeight");
            }
        }
        public double RadioButtonWidth
        {
            get
            {
                return g_RadioButtonWidth;
            }
            set
            {
                g_RadioButtonWidth = value;
                NotifyPropertyChanged("RadioButtonWidth");
            }
        }
        public double RadioButtonHeight
        {
            get
            {
                return g_RadioButtonHeight;
            }
            set
            {
                g_RadioButtonHeight = value;
                NotifyPropertyChanged("RadioButtonHeight");
            }
        }
        public double AppTileFontSize
        {
            get
            {
                return g_AppTileFontSize;
            }
            set
            {
                g_AppTileFontSize = value;
                NotifyPropertyChanged("AppTileFontSize");
            }
        }
        public double LongPanelWidth
        {
            get
            {
                return g_LongPanelWidth;
            }
            set
            {
                g_LongPanelWidth = value;
                NotifyPropertyChanged("LongPanelWidth");
            }
        }
        public double LongPanelHeight
        {
            get
            {
                return g_LongPanelHeight;
            }
            set
            {
                g_LongPanelHeight = value;
                NotifyPropertyChanged("LongPanelHeight");
            }
        }
        public double ButtonFontSize
        {
            get
            {
                return g_ButtonFontSize;
            }
            set
            {
                g_ButtonFontSize = value;
                NotifyPropertyChanged("ButtonFontSize");
            }
        }
        public double RestoreButtonWidth
        {
            get
            {
                return g_RestoreButtonWidth;
            }
            set
            {
                g_RestoreButtonWidth = value;
                NotifyPropertyChanged("RestoreButtonWidth");
            }
        }
        public double RestoreButtonHeight
        {
            get
            {
                return g_RestoreButtonHeight;
            }
            set
            {
                g_RestoreButtonHeight = value;
                NotifyPropertyChanged("RestoreButtonHeight");
            }
        }
        public Thickness RestoreButtonMargin
        {
            get
            {
                return g_RestoreButtonMargin;
            }
            set
            {
                g_RestoreButtonMargin = value;
                NotifyPropertyChanged("RestoreButtonMargin");
            }
        }
        public string SaveButtonText
        {
            get
            {
                return g_SaveButtonText;
            }
            set
            {
                g_SaveButtonText = value;
                NotifyPropertyChanged("SaveButtonText");
            }
        }
        public string CancelButtonText
        {
            get
            {
                return g_CancelButtonText;
            }
            set
            {
                g_CancelButtonText = value;
                NotifyPropertyChanged("CancelButtonText");
            }
        }
        public Thickness SaveButtonMargin
        {
            get
            {
                return g_SaveButtonMargin;
            }
            set
            {
                g_SaveButtonMargin = value;
                NotifyPropertyChanged("SaveButtonMargin");
            }
        }
        public Thickness CancelButtonMargin
        {
            get
            {
                return g_CancelButtonMargin;
            }
            set
            {
                g_CancelButtonMargin = value;
                NotifyPropertyChanged("CancelButtonMargin");
            }
        }
        public double ButtonWidth
        {
            get
            {
                return g_ButtonWidth;
            }
            set
            {
                g_ButtonWidth = value;
                NotifyPropertyChanged("ButtonWidth");
            }
        }
        public double ButtonHeight
        {
            get
            {
                return g_ButtonHeight;
            }
            set
            {
                g_ButtonHeight = value;
                NotifyPropertyChanged("ButtonHeight");
            }
        }
        public Thickness GamingMode2ButtonMargin
        {
            get
            {
                return g_GamingMode2ButtonMargin;
            }
            set
            {
                g_GamingMode2ButtonMargin = value;
                NotifyPropertyChanged("GamingMode2ButtonMargin");
            }
        }
        public Thickness GamingMode3ButtonMargin
        {
            get
            {
                return g_GamingMode3ButtonMargin;
            }
            set
            {
                g_GamingMode3ButtonMargin = value;
                NotifyPropertyChanged("GamingMode3ButtonMargin");
            }
        }
        public Thickness GamingMode4ButtonMargin
        {
            get
            {
                return g_GamingMode4ButtonMargin;
            }
            set
            {
                g_GamingMode4ButtonMargin = value;
                NotifyPropertyChanged("GamingMode4ButtonMargin");
            }
        }
        public Thickness GamingModeButtonPanelMargin
        {
            get
            {
                return g_GamingModeButtonPanelMargin;
            }
            set
            {
                g_GamingModeButtonPanelMargin = value;
                NotifyPropertyChanged("GamingModeButtonPanelMargin");
            }
        }
        public string GamingMode1ButtonText
        {
            get
            {
                return g_GamingMode1ButtonText;
            }
            set
            {
                g_GamingMode1ButtonText = value;
                NotifyPropertyChanged("GamingMode1ButtonText");
            }
        }
        public string GamingMode2ButtonText
        {
            get
            {
                return g_GamingMode2ButtonText;
            }
            set
            {
                g_GamingMode2ButtonText = value;
                NotifyPropertyChanged("GamingMode2ButtonText");
            }
        }
        public string GamingMode3ButtonText
        {
            get
            {
                return g_GamingMode3ButtonText;
            }
            set
            {
                g_GamingMode3ButtonText = value;
                NotifyPropertyChanged("GamingMode3ButtonText");
            }
        }
        public string GamingMode4ButtonText
        {
            get
            {
                return g_GamingMode4ButtonText;
            }
            set
            {
                g_GamingMode4ButtonText = value;
                NotifyPropertyChanged("GamingMode4ButtonText");
            }
        }
        public double GamingModeButtonPanelWidth
        {
            get
            {
                return g_GamingModeButtonPanelWidth;
            }
            set
            {
                g_GamingModeButtonPanelWidth = value;
                NotifyPropertyChanged("GamingModeButtonPanelWidth");
            }
        }
        public double GamingModeButtonPanelHeight
        {
            get
            {
                return g_GamingModeButtonPanelHeight;
            }
            set
            {
                g_GamingModeButtonPanelHeight = value;
                NotifyPropertyChanged("GamingModeButtonPanelHeight");
            }
        }
        public double GamingModeButtonWidth
        {
            get
            {
                return g_GamingModeButtonWidth;
            }
            set
            {
                g_GamingModeButtonWidth = value;
                NotifyPropertyChanged("GamingModeButtonWidth");
            }
        }
        public double GamingModeButtonHeight
        {
            get
            {
                return g_GamingModeButtonHeight;
            }
            set
            {
                g_GamingModeButtonHeight = value;
                NotifyPropertyChanged("GamingModeButtonHeight");
            }
        }
        public Thickness ProfileNamePanelMargin
        {
            get
            {
                return g_ProfileNamePanelMargin;
            }
            set
            {
                g_ProfileNamePanelMargin = value;
                NotifyPropertyChanged("ProfileNamePanelMargin");
            }
        }
        public Thickness ProfileNameTextMargin
        {
            get
            {
                return g_ProfileNameTextMargin;
            }
            set
            {
                g_ProfileNameTextMargin = value;
                NotifyPropertyChanged("ProfileNameTextMargin");
            }
        }
        public double ProfileNameTextWidth
        {
            get
            {
                return g_ProfileNameTextWidth;
            }
            set
            {
                g_ProfileNameTextWidth = value;
                NotifyPropertyChanged("ProfileNameTextWidth");
            }
        }
        public double ProfileNameTextHeight
        {
            get
            {
                return g_ProfileNameTextHeight;
            }
            set
            {
                g_ProfileNameTextHeight = value;
                NotifyPropertyChanged("ProfileNameTextHeight");
            }
        }
        public string ProfileNamePanelTitle
        {
            get
            {
                return g_ProfileNamePanelTitle;
            }
            set
            {
                g_ProfileNamePanelTitle = value;
                NotifyPropertyChanged("ProfileNamePanelTitle");
            }
        }
        public double ProfileNamePanelTileFontSize
        {
            get
            {
                return g_ProfileNamePanelTileFontSize;
            }
            set
            {
                g_ProfileNamePanelTileFontSize = value;
                NotifyPropertyChanged("ProfileNamePanelTileFontSize");
            }
        }
        /// <summary>
        /// The property is spelled ProfleNamePanelWidth while its field is g_ProfileNamePanelWidth;
        /// bindings and the notification both use the property spelling.
        /// </summary>
        public double ProfleNamePanelWidth
        {
            get
            {
                return g_ProfileNamePanelWidth;
            }
            set
            {
                g_ProfileNamePanelWidth = value;
                NotifyPropertyChanged("ProfleNamePanelWidth");
            }
        }
        /// <summary>
        /// Same spelling rule as ProfleNamePanelWidth: the notification and any binding use
        /// ProfleNamePanelHeight.
        /// </summary>
        public double ProfleNamePanelHeight
        {
            get
            {
                return g_ProfileNamePanelHeight;
            }
            set
            {
                g_ProfileNamePanelHeight = value;
                NotifyPropertyChanged("ProfleNamePanelHeight");
            }
        }
        public Thickness LaunchAppTileMargin
        {
            get
            {
                return g_LaunchAppTileMargin;
            }
            set
            {
                g_LaunchAppTileMargin = value;
                NotifyPropertyChanged("LaunchAppTileMargin");
            }
        }
        public double LaunchAppTileHeight
        {
            get
            {
                return g_LaunchAppTileHeight;
            }
            set
            {
                g_LaunchAppTileHeight = value;
                NotifyPropertyChanged("LaunchAppTileHeight");
            }
        }
        public double LaunchAppTileWidth
        {
            get
            {
                return g_LaunchAppTileWidth;
            }
            set
            {
                g_LaunchAppTileWidth = value;
                NotifyPropertyChanged("LaunchAppTileWidth");
            }
        }
        public Thickness PageTitleNameMargin
        {
            get
            {
                return g_PageTitleNameMargin;
            }
            set
            {
                g_PageTitleNameMargin = value;
                NotifyPropertyChanged("PageTitleNameMargin");
            }
        }
        public double PageTitleNameFontSize
        {
            get
            {
                return g_PageTitleNameFontSize;
            }
            set
            {
                g_PageTitleNameFontSize = value;
                NotifyPropertyChanged("PageTitleNameFontSize");
            }
        }
        public string PageTitleName
        {
            get
            {
                return g_PageTitleName;
            }
            set
            {
                g_PageTitleName = value;
                NotifyPropertyChanged("PageTitleName");
            }
        }
        public Thickness CloseButtonMargin
        {
            get
            {
                return g_CloseButtonMargin;
            }
            set
            {
                g_CloseButtonMargin = value;
                NotifyPropertyChanged("CloseButtonMargin");
            }
        }
        public double CloseButtonWidth
        {
            get
            {
                return g_CloseButtonWidth;
            }
            set
            {
                g_CloseButtonWidth = value;
                NotifyPropertyChanged("CloseButtonWidth");
            }
        }
        public double CloseButtonHeight
        {
            get
            {
                return g_CloseButtonHeight;
            }
            set
            {
                g_CloseButtonHeight = value;
                NotifyPropertyChanged("CloseButtonHeight");
            }
        }
        /// <summary>
        /// Set once from BaseGamngProfileSettingPage.PageImageBrush when the page loads;
        /// ComputerControlRate does not rescale it.
        /// </summary>
        public Brush PanelImage
        {
            get
            {
                return g_PanelImage;
            }
            set
            {
                g_PanelImage = value;
                NotifyPropertyChanged("PanelImage");
            }
        }
        public double PanelWidth
        {
            get
            {
                return g_PanelWidth;
            }
            set
            {
                g_PanelWidth = value;
                NotifyPropertyChanged("PanelWidth");
            }
        }
        public double PanelHeight
        {
            get
            {
                return g_PanelHeight;
            }
            set
            {
                g_PanelHeight = value;
                NotifyPropertyChanged("PanelHeight");
            }
        }
        public double GamingModeFontSize
        {
            get { return g_GamingModeFontSize; }
            set
            {
                g_GamingModeFontSize = value;
                NotifyPropertyChanged("GamingModeFontSize");
            }
        }
        #endregion
        //------------------------------------------------------------------
        #region Construct window size and position
        protected override void DoSpecificLoadSourceInitialzed(object sender)
        {
            // The base class passes the view here. If the sender is not a
            // GamingProfileSettingPage, the field stays null and nothing else in this class is
            // wired, because all setup hangs off the Loaded handler attached below.
            g_GamingProfilePage = sender as GamingProfileSettingPage;
            if (g_GamingProfilePage != null)
            {
                g_GamingProfilePage.Loaded += new RoutedEventHandler(GamingProfilePage_Loaded);
            }
        }
        /// <summary>
        /// Does the first scaling pass from the page's Width and Height. If either is NaN or zero,
        /// ComputerControlRate returns without laying anything out, and the display-settings
        /// handler is then the only other caller that retries.
        /// </summary>
        private void GamingProfilePage_Loaded(object sender, RoutedEventArgs e)
        {
            if (g_GamingProfilePage != null)
            {

                // ComputerControlRate ends by calling InitialSettingItems, so the feature tiles
                // are placed and shown here, before the worker starts.
                ComputerControlRate(g_GamingProfilePage.Width, g_GamingProfilePage.Height);
                PanelImage = BaseGamngProfileSettingPage.PageImageBrush;

                //Mask image event handler
                g_GamingProfilePage.MaskImage.MouseDown += new System.Windows.Input.MouseButtonEventHandler(MaskImage_MouseButtonEvent);
                // Down and up both go to one handler, which tells them apart by the left button's
                // state.
                g_GamingProfilePage.MaskImage.MouseUp += new System.Windows.Input.MouseButtonEventHandler(MaskImage_MouseButtonEvent);

                //Control button event handler
                g_GamingProfilePage.CloseButton.ButtonClickEvent += new DetailButtonClickHandler(ROGButton_ButtonClickEvent);
                // CloseButton, ResourceRelease and RestoreButton share ROGButton_ButtonClickEvent,
                // which tells them apart by the string Tag each button passes.
                g_GamingProfilePage.ResourceRelease.ButtonClickEvent += new DetailButtonClickHandler(ROGButton_ButtonClickEvent);

                //button group event handler
                g_GamingProfilePage.GamingMode1Button.ButtonClickEvent += new GroupButtonClickHandler(GamingModeButton_ButtonClickEvent);
                g_GamingProfilePage.GamingMode2Button.ButtonClickEvent += new GroupButtonClickHandler(GamingModeButton_ButtonClickEvent);
                g_GamingProfilePage.GamingMode3Button.ButtonClickEvent += new GroupButtonClickHandler(GamingModeButton_ButtonClickEvent);
                // All four mode buttons share one handler. The ID it receives goes to
                // RetrieveProfile, which makes that number the selected profile.
                g_GamingProfilePage.GamingMode4Button.ButtonClickEvent += new GroupButtonClickHandler(GamingModeButton_ButtonClickEvent);

                //Save and cancel button
                g_GamingProfilePage.SaveButton.ButtonClickEvent += new ButtonClickHandler(SaveButton_ButtonClickEvent);
                // Save writes and unlocks; Cancel reloads the selected profile and unlocks.
                g_GamingProfilePage.CancelButton.ButtonClickEvent += new ButtonClickHandler(CancelButton_ButtonClickEvent);

                //Restore button
                g_GamingProfilePage.RestoreButton.ButtonClickEvent += new DetailButtonClickHandler(ROGButton_ButtonClickEvent);

                // Started after all handlers are attached. Its completion sets IsClicked on the
                // first mode button and starts the macro key timer.
                g_background.RunWorkerAsync();

                // Fallback label for when the page has no "Profile" resource. A found resource is
                // used as the same format string with one argument, so its number placeholder must
                // be {0}; a higher index makes string.Format throw FormatException.
                string buttonText = "Profile {0}";
                object Text = g_GamingProfilePage.TryFindResource("Profile");
                if (Text != null)
                {
                    buttonText = Text.ToString();
                }

                // With the fallback text, these read "Profile 1" through "Profile 4".
                GamingMode1ButtonText = string.Format(buttonText, 1);
                GamingMode2ButtonText = string.Format(buttonText, 2);
                GamingMode3ButtonText = string.Format(buttonText, 3);
                GamingMode4ButtonText = string.Format(buttonText, 4);


                // SystemEvents.DisplaySettingsChanged is static, so the handler is removed when
                // the page closes. Otherwise it would keep firing for a closed page and keep this
                // view model reachable.
                SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged_Close);
                g_GamingProfilePage.Closed += delegate { SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged_Close; };
            }
        }
        /// <summary>
        /// Needs g_GamingProfilePage, so it must be called after DoSpecificLoadSourceInitialzed has
        /// run. It hands the given window and the page's BlurredImage to the base class's
        /// SetBlurredBackground.
        /// </summary>
        public void SetBackgroundFromParentWindow(Window window)
        {
            SetBlurredBackground(window, g_GamingProfilePage.BlurredImage);
        }
        #endregion
        //=================================================
        #region Mask image events
        private void MaskImage_MouseButtonEvent(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A left press arms the close, and a later event with the left button released closes
            // the page only if armed; any other event disarms. So a press that starts elsewhere
            // and is released on the mask does not close the page.
            if (e.LeftButton == MouseButtonState.Pressed)
                IsClocse = true;
            else if (e.LeftButton == MouseButtonState.Released && IsClocse)
                g_GamingProfilePage.Close();
            else
                IsClocse = false;
        }
        #endregion
        //=================================================
        #region Window Resolution
        void SystemEvents_DisplaySettingsChanged_Close(object sender, EventArgs e)
        {
            // Ignored until the page has been assigned.
            if (g_GamingProfilePage != null)
            {
                // A virtual screen taller than it is wide, such as 1080 by 1920, closes the page
                // instead of rescaling it.
                if (SystemParameters.VirtualScreenWidth < SystemParameters.VirtualScreenHeight)
                {
                    g_GamingProfilePage.Close();
                    return;
                }

                // Updates the base class's window size from the whole virtual screen. The rescale
                // below then reads the page's own Width and Height.
                WindowWidth = SystemParameters.VirtualScreenWidth;
                WindowHeight = SystemParameters.VirtualScreenHeight - 1;
                ComputerControlRate(g_GamingProfilePage.Width, g_GamingProfilePage.Height);
            }
        }
        /// <summary>
        /// Turns the page's size into the two scale rates, recomputes the bound sizes, margins and
        /// fonts from fixed design numbers, and then lays out the tiles again. Example: a page 1.5
        /// times the default width gives a width rate of 1.5, so PanelWidth is 1669 × 1.5 = 2503.5
        /// and the close button's left margin is 1620 × 1.5 = 2430.
        /// </summary>
        private void ComputerControlRate(double NewWidth, double NewHeight)
        {
            // Width and Height are NaN until set explicitly, and a zero would collapse every
            // element; in either case the previous layout stays.
            if (Double.IsNaN(NewWidth) || Double.IsNaN(NewHeight) ||
                NewWidth == 0 || NewHeight == 0)
            {
                return;
            }


            // The default width and height come from the base class. Widths scale with the first
            // rate and heights with the second, so a page stretched in one direction changes
            // proportions rather than keeping them.
            g_ScaleRateForWidth = NewWidth / DEFAULT_WINDOW_WIDTH;
            g_ScaleRateForHeight = NewHeight / DEFAULT_WINDOW_HIEGHT;

            ContentWidth = NewWidth;
            ContentHeight = NewHeight;

            //*************************************************************

            PanelWidth = 1669 * g_ScaleRateForWidth;
            PanelHeight = 989 * g_ScaleRateForHeight;
            CloseButtonWidth = 42 * g_ScaleRateForWidth;
            CloseButtonHeight = 42 * g_ScaleRateForHeight;
            // Thickness is a struct, so editing the field changes only this stored copy and raises
            // nothing. Each margin block therefore ends by assigning the whole value back to its
            // property to notify bindings. Sides not set here keep earlier values, zero at first.
            g_CloseButtonMargin.Left = 1620 * g_ScaleRateForWidth;
            g_CloseButtonMargin.Top = 5 * g_ScaleRateForHeight;
            CloseButtonMargin = g_CloseButtonMargin;

            // Fonts scale with the width rate only, so a page 0.8 times the default width gets a
            // 21.6 title font whatever its height.
            PageTitleNameFontSize = 27 * g_ScaleRateForWidth;
            g_PageTitleNameMargin.Left = 30 * g_ScaleRateForWidth;
            g_PageTitleNameMargin.Top = 10 * g_ScaleRateForHeight;
            PageTitleNameMargin = g_PageTitleNameMargin;

            LaunchAppTileWidth = 340 * g_ScaleRateForWidth;
            LaunchAppTileHeight = 270 * g_ScaleRateForHeight;
            g_LaunchAppTileMargin.Left = 50 * g_ScaleRateForWidth;
            g_LaunchAppTileMargin.Top = 400 * g_ScaleRateForHeight;
            LaunchAppTileMargin = g_LaunchAppTileMargin;

            ProfileNamePanelTileFontSize = 27 * g_ScaleRateForWidth;
            GamingModeFontSize = 28 * g_ScaleRateForWidth;
            ProfleNamePanelWidth = 300 * g_ScaleRateForWidth;
            ProfleNamePanelHeight = 80 * g_ScaleRateForHeight;
            g_ProfileNamePanelMargin.Left = 50 * g_ScaleRateForWidth;
            g_ProfileNamePanelMargin.Top = 147 * g_ScaleRateForHeight;
            ProfileNamePanelMargin = g_ProfileNamePanelMargin;
            ProfileNameTextWidth = 289 * g_ScaleRateForWidth;
            ProfileNameTextHeight = 35 * g_ScaleRateForHeight;

            GamingModeButtonPanelHeight = 75 * g_ScaleRateForHeight;
            GamingModeButtonPanelWidth = 1100 * g_ScaleRateForWidth;
            g_GamingModeButtonPanelMargin.Left = 602 * g_ScaleRateForWidth;
            g_GamingModeButtonPanelMargin.Top = 28 * g_ScaleRateForHeight;
            GamingModeButtonPanelMargin = g_GamingModeButtonPanelMargin;

            GamingModeButtonWidth = 271 * g_ScaleRateForWidth;
            GamingModeButtonHeight = 72 * g_ScaleRateForHeight;
            // The second to fourth mode buttons step 245 design units apart inside the button
            // panel (245, 490, 735). There is no margin property for the first button.
            g_GamingMode2ButtonMargin.Left = 245 * g_ScaleRateForWidth;
            GamingMode2ButtonMargin = g_GamingMode2ButtonMargin;
            g_GamingMode3ButtonMargin.Left = 490 * g_ScaleRateForWidth;
            GamingMode3ButtonMargin = g_GamingMode3ButtonMargin;
            g_GamingMode4ButtonMargin.Left = 735 * g_ScaleRateForWidth;
            GamingMode4ButtonMargin = g_GamingMode4ButtonMargin;

            ButtonFontSize = 23 * g_ScaleRateForWidth;
            ButtonHeight = 55 * g_ScaleRateForHeight;
            ButtonWidth = 201 * g_ScaleRateForWidth;
            g_SaveButtonMargin.Left = 1262 * g_ScaleRateForWidth;
            // Save and Cancel share one top of 912 design units, and Cancel sits 180 units right
            // of Save (1442 against 1262).
            g_CancelButtonMargin.Top = g_SaveButtonMargin.Top = 912 * g_ScaleRateForHeight;
            SaveButtonMargin = g_SaveButtonMargin;
            g_CancelButtonMargin.Left = 1442 * g_ScaleRateForWidth;
            CancelButtonMargin = g_CancelButtonMargin;

            RestoreButtonWidth = 35 * g_ScaleRateForWidth;
            RestoreButtonHeight = 35 * g_ScaleRateForHeight;
            // The restore button is placed from the right edge, 70 units in, rather than from the
            // left.
            g_RestoreButtonMargin.Right = 70 * g_ScaleRateForWidth;
            g_RestoreButtonMargin.Top = 830 * g_ScaleRateForHeight;
            RestoreButtonMargin = g_RestoreButtonMargin;

            ESSImageWidth = 60 * g_ScaleRateForWidth;
            ESSImageHeight = 22 * g_ScaleRateForHeight;

            // A tall tile is 378 units high, the gap between tall slot tops 170 and 548, and 409
            // wide, the gap between the 630 and 1039 columns, so neighbouring tall slots meet edge
            // to edge.
            LongPanelHeight = 378 * g_ScaleRateForHeight;
            LongPanelWidth = 409 * g_ScaleRateForWidth;

            AppImageHeight = 60 * g_ScaleRateForWidth;
            AppImageWidth = 60 * g_ScaleRateForHeight;

            
            // Picks the 19-unit font when either label's text is 20 characters or longer, and 21
            // otherwise. At a width rate of 1, a 24-character touchpad label gives 19. ToString is
            // called on both controls' Content, so both must be set.
            if (g_GamingProfilePage.DisableTouchPad.Content.ToString().Length >= 20 ||
               g_GamingProfilePage.DisableWinkey.Content.ToString().Length >= 20)
            {
                AppTileFontSize = 19 * g_ScaleRateForWidth;
            }
            else
            {
                AppTileFontSize = 21 * g_ScaleRateForWidth;
            }

            DetailButtonWidth = 28 * g_ScaleRateForWidth;
            DetailButtonHeight = 28 * g_ScaleRateForHeight;
            RadioButtonHeight = 55 * g_ScaleRateForHeight;
            RadioButtonWidth = 350 * g_ScaleRateForWidth;
            OptionFontSize = 18 * g_ScaleRateForWidth;

            SwitchButtonHeight = 37 * g_ScaleRateForHeight;
            SwitchButtonWidth = 122 * g_ScaleRateForWidth;
            g_DetailButtonMargin.Left = 192 * g_ScaleRateForWidth;
            DetailButtonMargin = g_DetailButtonMargin;

            // The negative design values pull the adjusted image 10 units left and the image bound
            // to ROGImageMargin 10 units up, scaled like the other values.
            g_AdjustImageSpace.Left = -10 * g_ScaleRateForWidth;
            AdjustImageSpace = g_AdjustImageSpace;
            g_ROGImageMargin.Top = -10 * g_ScaleRateForHeight;
            ROGImageMargin = g_ROGImageMargin;
            
            SilderBarHeight = 61 * g_ScaleRateForHeight;
            SilderBarWidth = 275 * g_ScaleRateForWidth;

            AppTileDisplayStatusFontSize = 20 * g_ScaleRateForWidth;
            g_SystemDisplayStatusMargin.Bottom = 20 * g_ScaleRateForHeight;
            SystemDisplayStatusMargin = g_SystemDisplayStatusMargin;

            // Last scaled value. The tile layout that follows multiplies its slot coordinates by
            // the rates just computed, so it must come after them.
            AppImageHeight2 = 55 * g_ScaleRateForHeight;
            //*************************************************************

            InitialSettingItems();
        }
        /// <summary>
        /// Disables every mode button except the selected profile's and records the lock in
        /// IsEnableFileControl; calling it again while locked does nothing. With SelectProfileIndex
        /// 3, buttons 1, 2 and 4 are disabled and button 3 keeps its state. Reads the helper, so
        /// the worker must have finished.
        /// </summary>
        public void LockProfileMode()
        {
            if (!IsEnableFileControl)
            {
                SettingGamingModeButton(g_GamingProfileXmlHelper.SelectProfileIndex, false);
                IsEnableFileControl = true;
            }
        }
        /// <summary>
        /// Undoes LockProfileMode. Passing 0 matches no button, so all four mode buttons are
        /// re-enabled; calling it while unlocked does nothing.
        /// </summary>
        public void UnLockProfileMode()
        {
            if (IsEnableFileControl)
            {
                SettingGamingModeButton(0, true);
                IsEnableFileControl = false;
            }
        }
        /// <summary>
        /// Sets IsEnabled on each mode button whose number differs from LockBotton, so a value
        /// outside 1 to 4 affects all four.
        /// </summary>
        private void SettingGamingModeButton(int LockBotton, bool IsEnable)
        {
            if(LockBotton != 1)
            {
                g_GamingProfilePage.GamingMode1Button.IsEnabled = IsEnable;
            }
            if (LockBotton != 2)
            {
                g_GamingProfilePage.GamingMode2Button.IsEnabled = IsEnable;
            }
            if (LockBotton != 3)
            {
                g_GamingProfilePage.GamingMode3Button.IsEnabled = IsEnable;
            }
            if (LockBotton != 4)
            {
                g_GamingProfilePage.GamingMode4Button.IsEnabled = IsEnable;
            }

        }
        #endregion
        //=================================================
        #region ROG button
        private void SaveButton_ButtonClickEvent()
        {
            // Marks the profile updated, writes the controls into the helper and flushes it, then
            // re-enables any mode buttons Restore locked; unlocking when nothing is locked does
            // nothing.
            g_IsProfileUpdated = true;
            SaveProfile();
            UnLockProfileMode();
        }
        private void CancelButton_ButtonClickEvent()
        {
            // Index 0 keeps the selected profile and reapplies its stored values to the controls.
            // This discards edits or a pending Restore before the mode buttons are unlocked.
            RetrieveProfile(0);
            UnLockProfileMode();
        }
        /// <summary>
        /// Dispatches on the button's string Tag. A non-string Tag, an unknown tag, or having
        /// nothing attached to g_CreateSecondWindowEvent makes the click do nothing.
        /// </summary>
        private void ROGButton_ButtonClickEvent(Object Tag)
        {
            string ButtonName = Tag as string;

            if (ButtonName != null && g_CreateSecondWindowEvent != null)
            {
                if (ButtonName == "ResourceRelease")
                {
                    if (g_CreateSecondWindowEvent != null)
                    {
                        g_CreateSecondWindowEvent(4);
                    }
                }
                else if (ButtonName == "TurboGeaManual")
                {
                    if (g_CreateSecondWindowEvent != null)
                    {
                        g_CreateSecondWindowEvent(3);
                    }
                }
                else if (ButtonName == "CloseButton")
                {
                    // Closing raises the page's Closed event, whose delegate removes the
                    // display-settings handler.
                    g_GamingProfilePage.Close();
                }
                else if(ButtonName == "RestoreButton")
                {
                    RestoreProfile();
                }
                else
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Resets the selected profile's controls to fixed defaults without writing them; only Save
        /// writes them, and Cancel restores the stored values. Controls behind a feature bit are
        /// reset only when the bit is set, the rest always.
        /// </summary>
        private void RestoreProfile()
        {
                
            // Keeps the launch tile on the selected profile's index before its path and icon are
            // reset below.
            g_GamingProfilePage.LaunchAppTile.ProfileIndex = g_GamingProfileXmlHelper.SelectProfileIndex;

            // Defaults are given as stored option values: Splendid 1 checks SplendidItem1, and
            // AudioWizard 5 checks AudioWizardItem2.
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.Splendid) != 0)
            {
                SettingSplendidOption(1);
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.AudioWizard) != 0)
            {
                SettingAudioWizardOption(5);
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ESSControl) != 0)
            {
                g_GamingProfilePage.ESSSwitch.SwitchStatus = false;
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.HotZone) != 0)
            {
                g_GamingProfilePage.HotZoneSwitch.SwitchStatus = false;
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.MarcoKey) != 0)
            {
                g_GamingProfilePage.MacroKeyList.SetProfileID(string.Empty);
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.DisableROGKey) != 0)
            {
                g_GamingProfilePage.ProfileNameText.DisplayText = string.Empty ;
            }

            g_GamingProfilePage.ProfileNameText.DisplayText = string.Empty;
            g_GamingProfilePage.LaunchAppTile.SelectedFilePath = string.Empty;
            // The default icon follows the profile number: profile 1 gets icon index 0, and
            // profile 4 gets 3.
            g_GamingProfilePage.LaunchAppTile.SelectedIconIndex = (g_GamingProfileXmlHelper.SelectProfileIndex - 1);
            g_GamingProfilePage.ThermalPolicy.SwitchStatus = false;
            g_GamingProfilePage.DisableWinKeySwitch.SwitchStatus = false;
            g_GamingProfilePage.DisableTouchpadSwitch.SwitchStatus = false;
            // Resource release and light bar default to on; every other switch reset here defaults
            // to off.
            g_GamingProfilePage.ResourceReleaseSwitch.SwitchStatus = true;
            g_GamingProfilePage.DisableROGKeySwitch.SwitchStatus = false;
            g_GamingProfilePage.LightBarSwitch.SwitchStatus = true;

            // Marks the profile updated and locks the other mode buttons, so switching profiles
            // waits until Save or Cancel unlocks them.
            g_IsProfileUpdated = true;
            LockProfileMode();          
        }
        /// <summary>
        /// ID is the clicked mode button's profile number. It is above 0, so RetrieveProfile makes
        /// it the selected profile before loading it.
        /// </summary>
        private void GamingModeButton_ButtonClickEvent(string GroupName, int ID)
        {
            RetrieveProfile(ID);
        }
        /// <summary>
        /// Checks the Splendid radio item for a stored mode. Stored 2 checks SplendidItem2 with
        /// eye-care support and SplendidItem5 without it, and GetSplendidOption reads either back
        /// as 2. Values other than 1 to 4 check nothing and leave the previous choice.
        /// </summary>
        private void SettingSplendidOption(int SelectIndex)
        {
            switch (SelectIndex)
            {
                case 1:
                    g_GamingProfilePage.SplendidItem1.IsChecked = true;
                    break;
                case 2:
                    if (g_IsSupportEyeCare)
                        g_GamingProfilePage.SplendidItem2.IsChecked = true;
                    else
                        g_GamingProfilePage.SplendidItem5.IsChecked = true;
                    break;
                case 3:
                    g_GamingProfilePage.SplendidItem3.IsChecked = true;
                    break;
                case 4:
                    g_GamingProfilePage.SplendidItem4.IsChecked = true;
                    break;
            }
        }
        /// <summary>
        /// Stored AudioWizard values do not follow item order: 1→Item1, 2→Item3, 3→Item5, 4→Item4,
        /// 5→Item2, 6→Item6. GetAudioWizardOption applies the inverse, so a value survives a save
        /// and reload; other values check nothing.
        /// </summary>
        private void SettingAudioWizardOption(int SelectIndex)
        {
            switch (SelectIndex)
            {
                case 1:
                    g_GamingProfilePage.AudioWizardItem1.IsChecked = true;
                    break;
                case 2:
                    g_GamingProfilePage.AudioWizardItem3.IsChecked = true;
                    break;
                case 3:
                    g_GamingProfilePage.AudioWizardItem5.IsChecked = true;
                    break;
                case 4:
                    g_GamingProfilePage.AudioWizardItem4.IsChecked = true;
                    break;
                case 5:
                    g_GamingProfilePage.AudioWizardItem2.IsChecked = true;
                    break;
                case 6:
                    g_GamingProfilePage.AudioWizardItem6.IsChecked = true;
                    break;
            }
        }
        /// <summary>
        /// Returns the stored value of the first checked item in item order; for example,
        /// AudioWizardItem3 gives 2. With nothing checked it returns -1, which SaveProfile stores
        /// as it is.
        /// </summary>
        private int GetAudioWizardOption()
        {
            if (g_GamingProfilePage.AudioWizardItem1.IsChecked)
            {
                return 1;
            }
            else if (g_GamingProfilePage.AudioWizardItem2.IsChecked)
            {
                return 5;
            }
            else if (g_GamingProfilePage.AudioWizardItem3.IsChecked)
            {
                return 2;
            }
            else if (g_GamingProfilePage.AudioWizardItem4.IsChecked)
            {
                return 4;
            }
            else if (g_GamingProfilePage.AudioWizardItem5.IsChecked)
            {
                return 3;
            }
            else if (g_GamingProfilePage.AudioWizardItem6.IsChecked)
            {
                return 6;
            }
            else
            {
                return -1;
            }
            
        }
        /// <summary>
        /// SplendidItem2 and SplendidItem5 both give 2, the same stored mode that
        /// SettingSplendidOption shows through either item depending on eye-care support. Nothing
        /// checked gives -1.
        /// </summary>
        private int GetSplendidOption()
        {
            if (g_GamingProfilePage.SplendidItem1.IsChecked)
            {
                return 1;
            }
            else if (g_GamingProfilePage.SplendidItem2.IsChecked)
            {
                return 2;
            }
            else if (g_GamingProfilePage.SplendidItem3.IsChecked)
            {
                return 3;
            }
            else if (g_GamingProfilePage.SplendidItem4.IsChecked)
            {
                return 4;
            }
            else if(g_GamingProfilePage.SplendidItem5.IsChecked)
            {
                return 2;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Copies one profile from the helper into the controls. ProfileIndex above 0 first makes
        /// that profile the selected one in the helper and on the launch tile, and 0 reloads
        /// whichever profile is already selected. It does nothing while the helper is still null,
        /// that is, before the worker has finished.
        /// </summary>
        private void RetrieveProfile(int ProfileIndex)
        {
            if (g_GamingProfileXmlHelper != null)
            {
                if (ProfileIndex > 0)
                {
                    g_GamingProfileXmlHelper.SelectProfileIndex = ProfileIndex;
                    g_GamingProfilePage.LaunchAppTile.ProfileIndex = ProfileIndex;
                }

                // Each control behind a feature bit is loaded only when its bit is set in
                // AppList.SUPPORT_APPLICATION_LIST, the same bits InitialSettingItems uses for
                // tiles. The fields after these blocks are loaded without a check.
                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.Splendid) != 0)
                {
                    SettingSplendidOption(g_GamingProfileXmlHelper.SplendidMode);
                }
                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.HotZone) != 0)
                {
                    // The HotZone switch takes the helper's IsEnableKeyboardBacklight value;
                    // further down, the touchpad switch is gated by the SmartGuesture bit.
                    g_GamingProfilePage.HotZoneSwitch.SwitchStatus = g_GamingProfileXmlHelper.IsEnableKeyboardBacklight;
                }
                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.MarcoKey) != 0)
                {
                    g_GamingProfilePage.MacroKeyList.SetProfileID(g_GamingProfileXmlHelper.MacroKeyProfileID);
                }
                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ESSControl) != 0)
                {
                    g_GamingProfilePage.ESSSwitch.SwitchStatus = g_GamingProfileXmlHelper.IsEnableESS;
                }
                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.AudioWizard) != 0)
                {
                    SettingAudioWizardOption(g_GamingProfileXmlHelper.AudioWizardMode);
                }
                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.SmartGuesture) != 0)
                {
                    g_GamingProfilePage.DisableTouchpadSwitch.SwitchStatus = g_GamingProfileXmlHelper.IsDisableTouchPad;
                }
                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.DisableROGKey) != 0)
                {
                    g_GamingProfilePage.DisableROGKeySwitch.SwitchStatus = g_GamingProfileXmlHelper.IsDisableROGKey;
                }
                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.LightBarControl) != 0)
                {
                    g_GamingProfilePage.LightBarSwitch.SwitchStatus = g_GamingProfileXmlHelper.IsDisableLightBar;
                }
                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ThermalPolicy) != 0)
                {
                    g_GamingProfilePage.ThermalPolicy.SwitchStatus = g_GamingProfileXmlHelper.IsEnableThermalPolicy;
                }
                g_GamingProfilePage.ProfileNameText.DisplayText = g_GamingProfileXmlHelper.ProfileName;
                g_GamingProfilePage.DisableWinKeySwitch.SwitchStatus = g_GamingProfileXmlHelper.IsDisableWinKey;
                g_GamingProfilePage.ResourceReleaseSwitch.SwitchStatus = g_GamingProfileXmlHelper.IsEnableReleaseResource;
                g_GamingProfilePage.LaunchAppTile.SelectedFilePath = g_GamingProfileXmlHelper.LaunchApplicationPath;
                g_GamingProfilePage.LaunchAppTile.SelectedIconIndex = g_GamingProfileXmlHelper.LaunchApplicationIconIndex;
            }
        }
        /// <summary>
        /// Writes the controls into the helper's selected profile behind the same feature bits as
        /// RetrieveProfile, then flushes. It reads the helper directly, so it needs the worker to
        /// have finished.
        /// </summary>
        private void SaveProfile()
        {

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ESSControl) != 0)
            {
                g_GamingProfileXmlHelper.IsEnableESS = g_GamingProfilePage.ESSSwitch.SwitchStatus;
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.HotZone) != 0)
            {
                g_GamingProfileXmlHelper.IsEnableKeyboardBacklight = g_GamingProfilePage.HotZoneSwitch.SwitchStatus;
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.Splendid) != 0)
            {
                // Splendid and AudioWizard values are translated back from the checked radio item,
                // and -1 is stored when none is checked.
                g_GamingProfileXmlHelper.SplendidMode = GetSplendidOption();
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.MarcoKey) != 0)
            {
                g_GamingProfileXmlHelper.MacroKeyProfileID = g_GamingProfilePage.MacroKeyList.GetProfileID();
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.AudioWizard) != 0)
            {
                g_GamingProfileXmlHelper.AudioWizardMode = GetAudioWizardOption();
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.SmartGuesture) != 0)
            {
                g_GamingProfileXmlHelper.IsDisableTouchPad = g_GamingProfilePage.DisableTouchpadSwitch.SwitchStatus;
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.DisableROGKey) != 0)
            {
                g_GamingProfileXmlHelper.IsDisableROGKey = g_GamingProfilePage.DisableROGKeySwitch.SwitchStatus;
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.LightBarControl) != 0)
            {
                g_GamingProfileXmlHelper.IsDisableLightBar = g_GamingProfilePage.LightBarSwitch.SwitchStatus;
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ThermalPolicy) != 0)
            {
                g_GamingProfileXmlHelper.IsEnableThermalPolicy = g_GamingProfilePage.ThermalPolicy.SwitchStatus;
            }

            g_GamingProfileXmlHelper.LaunchApplicationIconIndex = g_GamingProfilePage.LaunchAppTile.SelectedIconIndex;
            g_GamingProfileXmlHelper.ProfileName = g_GamingProfilePage.ProfileNameText.DisplayText;
            g_GamingProfileXmlHelper.LaunchApplicationPath = g_GamingProfilePage.LaunchAppTile.SelectedFilePath;
            g_GamingProfileXmlHelper.RequiredAdministrator = g_GamingProfilePage.LaunchAppTile.RequiredAdmin;
            g_GamingProfileXmlHelper.IsDisableWinKey = g_GamingProfilePage.DisableWinKeySwitch.SwitchStatus;
            // FlushXml comes after the last field is set, so the flush covers the whole profile.
            g_GamingProfileXmlHelper.IsEnableReleaseResource = g_GamingProfilePage.ResourceReleaseSwitch.SwitchStatus;
            ((XmlHelper)g_GamingProfileXmlHelper).FlushXml();
        }
        /// <summary>
        /// Places each feature tile in the next free slot of the tall or short position arrays, in
        /// a fixed order, and makes it visible. It runs on every rescale, so positions follow the
        /// current rates and icons are reloaded each time. Panels whose feature bit is clear stay
        /// hidden and take no slot.
        /// </summary>
        private void InitialSettingItems()
        {
            // Next free slot index, used first for the tall-tile arrays and then for the
            // short-tile arrays.
            int TileCount = 0;

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.Splendid) != 0)
            {
                // Icons are pack URIs into the assembly named by BaseMainWindow.UsedUIResource, so
                // that value selects the whole icon set.
                SplendidImage = new BitmapImage(new Uri("pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component/Images/profile_settings/Splendid_icon.png"));
                // When present, Splendid always takes tall slot 0 at (630, 170).
                g_SplendidPanelMargin.Left = LongTilePositionX[TileCount] * g_ScaleRateForWidth;
                g_SplendidPanelMargin.Top = LongTilePositionY[TileCount] * g_ScaleRateForHeight;
                SplendidPanelMargin = g_SplendidPanelMargin;
                SplendidPanelVisibility = Visibility.Visible;
                TileCount++;
            }

            // AudioWizard and macro key share the next tall slot: AudioWizard is chosen when both
            // bits are set, and macro key is laid out only without it. With Splendid present this
            // is slot 1 at (630, 548); without it, slot 0.
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.AudioWizard) != 0)
            {
                AudioWizardImage = new BitmapImage(new Uri("pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component/Images/profile_settings/AudioWizard_icon.png"));
                g_AudioWizardPanelMargin.Left = LongTilePositionX[TileCount] * g_ScaleRateForWidth;
                g_AudioWizardPanelMargin.Top = LongTilePositionY[TileCount] * g_ScaleRateForHeight;
                AudioWizardPanelMargin = g_AudioWizardPanelMargin;
                AudioWizardPanelVisibility = Visibility.Visible;
                TileCount++;
            }
            else if ((AppList.SUPPORT_APPLICATION_LIST & AppList.MarcoKey) != 0)
            {
                MacroKeyImage = new BitmapImage(new Uri("pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component/Images/profile_settings/MacroKey_icon.png"));
                g_MacroKeyPanelMargin.Left = LongTilePositionX[TileCount] * g_ScaleRateForWidth;
                g_MacroKeyPanelMargin.Top = LongTilePositionY[TileCount] * g_ScaleRateForHeight;
                MacroKeyPanelMargin = g_MacroKeyPanelMargin;
                MacroKeyPanelVisibility = Visibility.Visible;
                // The drop-down size is set only here, so it stays 0 when the macro key tile is
                // not shown.
                DropDownListWidth = 270 * g_ScaleRateForWidth;
                DropDownListHeight = 306 * g_ScaleRateForHeight;
                TileCount++;
            }

            // Switches from the tall arrays to the short ones. With any tall tile, short tiles
            // begin at slot 4, the top of the 1039 column; with none, they begin at slot 0, (630,
            // 170).
            if (TileCount != 0)
            {
                TileCount = 4;
            }

            ResourceReleaseImage = new BitmapImage(new Uri("pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component/Images/profile_settings/ResourceRelease_icon.png"));
            // Resource release has no feature check, so it always takes the first short slot.
            g_ResourceReleasePanelMargin.Left = ShortTilePositionX[TileCount] * g_ScaleRateForWidth;
            g_ResourceReleasePanelMargin.Top = ShortTilePositionY[TileCount] * g_ScaleRateForHeight;
            ResourceReleasePanelMargin = g_ResourceReleasePanelMargin;
            ResourceReleasePanelVisibility = Visibility.Visible;
            TileCount++;

            // Optional short tiles follow in a fixed order: thermal policy, ESS, keyboard
            // backlight, light bar, then Win key, ROG key and touchpad. At most eight short tiles
            // exist, so from slot 4 the last lands no further than slot 11. With every feature on:
            // resource release (1039,170), thermal (1039,360), ESS (1039,548), backlight
            // (1039,730), light bar (1417,170), Win key (1417,360), ROG key (1417,548), touchpad
            // (1417,730).
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ThermalPolicy) != 0)
            {
                ThermalPolicyImage = new BitmapImage(new Uri("pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component/Images/profile_settings/thermal_policy_icon.png"));
                g_ThermalPolicyPanelMargin.Left = ShortTilePositionX[TileCount] * g_ScaleRateForWidth;
                g_ThermalPolicyPanelMargin.Top = ShortTilePositionY[TileCount] * g_ScaleRateForHeight;
                ThermalPolicyPanelMargin = g_ThermalPolicyPanelMargin;
                ThermalPolicyPanelVisibility = Visibility.Visible;
                TileCount++;
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ESSControl) != 0)
            {
                // The ESS tile loads two icons, one bound through ROGImage and one through
                // ESSImage.
                ROGImage = new BitmapImage(new Uri("pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component/Images/profile_settings/ESS3_icon.png"));
                ESSImage = new BitmapImage(new Uri("pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component/Images/profile_settings/ESS_icon.png"));
                g_ESSPanelMargin.Left = ShortTilePositionX[TileCount] * g_ScaleRateForWidth;
                g_ESSPanelMargin.Top = ShortTilePositionY[TileCount] * g_ScaleRateForHeight;
                ESSPanelMargin = g_ESSPanelMargin;
                ESSPanelVisibility = Visibility.Visible;
                TileCount++;
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.HotZone) != 0)
            {
                KeyboardBacklightImage = new BitmapImage(new Uri("pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component/Images/profile_settings/KB_backlight_icon.png"));
                g_KeyboardBacklightPanelMargin.Left = ShortTilePositionX[TileCount] * g_ScaleRateForWidth;
                g_KeyboardBacklightPanelMargin.Top = ShortTilePositionY[TileCount] * g_ScaleRateForHeight;
                KeyboardBacklightPanelMargin = g_KeyboardBacklightPanelMargin;
                KeyboardBacklightPanelVisibility = Visibility.Visible;
                TileCount++;
            }
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.LightBarControl) != 0)
            {
                LightBarImage = new BitmapImage(new Uri("pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component/Images/profile_settings/Light_bar_icon.png"));
                g_LightBarPanelMargin.Left = ShortTilePositionX[TileCount] * g_ScaleRateForWidth;
                g_LightBarPanelMargin.Top = ShortTilePositionY[TileCount] * g_ScaleRateForHeight;
                LightBarPanelMargin = g_LightBarPanelMargin;
                LightBarPanelVisibility = Visibility.Visible;
                TileCount++;
            }

            // The Win key tile has no feature check, so it always takes a slot and pushes the
            // later tiles along.
            DisableWinKeyImage = new BitmapImage(new Uri("pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component/Images/profile_settings/DisableWinKey_icon.png"));
            g_DisableWinKeyPanelMargin.Left = ShortTilePositionX[TileCount] * g_ScaleRateForWidth;
            g_DisableWinKeyPanelMargin.Top = ShortTilePositionY[TileCount] * g_ScaleRateForHeight;
            DisableWinKeyPanelMargin = g_DisableWinKeyPanelMargin;
            DisableWinKeyPanelVisibility = Visibility.Visible;
            TileCount++;

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.DisableROGKey) != 0)
            {
                DisableROGKeyImage = new BitmapImage(new Uri("pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component/Images/profile_settings/DisableROGKey_icon.png"));
                g_DisableROGKeyPanelMargin.Left = ShortTilePositionX[TileCount] * g_ScaleRateForWidth;
                g_DisableROGKeyPanelMargin.Top = ShortTilePositionY[TileCount] * g_ScaleRateForHeight;
                DisableROGKeyPanelMargin = g_DisableROGKeyPanelMargin;
                DisableROGKeyPanelVisibility = Visibility.Visible;
                TileCount++;
            }
            // The touchpad tile is gated by the SmartGuesture bit, the same bit RetrieveProfile
            // and SaveProfile use for its switch.
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.SmartGuesture) != 0)
            {
                DisableTouchpadImage = new BitmapImage(new Uri("pack://application:,,,/" + BaseMainWindow.UsedUIResource + ";Component/Images/profile_settings/DisableTouchpad_icon.png"));
                g_DisableTouchpadPanelMargin.Left = ShortTilePositionX[TileCount] * g_ScaleRateForWidth;
                g_DisableTouchpadPanelMargin.Top = ShortTilePositionY[TileCount] * g_ScaleRateForHeight;
                DisableTouchpadPanelMargin = g_DisableTouchpadPanelMargin;
                DisableTouchpadPanelVisibility = Visibility.Visible;
                TileCount++;
            }
        }
        #endregion
    }
}
