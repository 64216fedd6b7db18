/*
 * Builds and runs the gaming-profile settings page: it lets the user view, edit, reset and save
 * the stored profiles, with one combo box or toggle switch for each supported utility. When the
 * view loads, Control_Loaded creates item lists only for the utilities flagged in
 * AppList.SUPPORT_APPLICATION_LIST and starts a BackgroundWorker. DoWork fills those lists off the
 * UI thread, and RunWorkerCompleted then reads the selected profile from GamingProfileXmlHelper
 * and adds one control per feature, each two-way bound to a property of this view model. Edits
 * raise notify events that enable the buttons and set LockedNumber to the edited profile.
 * IsSelectChange is true while code itself writes values, so those writes are not taken as user
 * edits. Save writes every bound value back through the helper and calls FlushXml, Cancel reloads
 * the profile, and Reset puts default values into the controls without saving them.
 */
using BriveriaWin32API;
using WelnoDex.Common;
using WelnoDex.Module;
using ValraRen.TallaVan.Model;
using ValraRen.TallaVan.View;
using ValraRenCommonLibrary;
using ValraRenLibrary;
using ValraRenLibrary.ELVAVELFreeUpMemory;
using ValraRenLibrary.ROGRegistry;
using ValraRenXMLHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ValraRenXMLHelper.ROGGamingProfileXmlHelper;
using System.Windows.Threading;
using OblaNix.CommonHelper;

namespace ValraRen.TallaVan.ViewModel
{
    public class GamingProfileSettingContent_ViewModel : BaseOblaNix_ViewModel
    {
        #region Private Fields
        /// <summary>
        /// Read on the worker thread before LoadSplendidResource runs, because it chooses between
        /// the two fixed Splendid name sets.
        /// </summary>
        bool g_IsSupportEyeCare = false;
        /// <summary>
        /// Holds the in-memory profile store and its selected index. It is created in
        /// background_DoWork, so it is null until the worker has run, and RetrieveProfile checks
        /// for that.
        /// </summary>
        GamingProfileXmlHelper g_GamingProfileXmlHelper;
        /// <summary>
        /// The loaded view, taken from the Loaded sender. Module rows are added to its
        /// AppUtilityPanel, and its resources supply localized titles.
        /// </summary>
        GamingProfileSettingContent g_Content = null;
        BackgroundWorker g_background;
        /// <summary>
        /// Folder for custom profile icons, each stored as "{index}.png". It is set in
        /// background_DoWork and must be set before LoadIconImage or SaveProfile builds a path.
        /// </summary>
        string DataDirectory;
        /// <summary>
        /// True while code, rather than the user, sets bound values (load, reset, save). The switch
        /// and combo notify handlers check it so they do not enable the buttons.
        /// </summary>
        bool IsSelectChange = false;
        /// <summary>
        /// Set once a Save has happened and exposed read-only through IsUpdatedProfile. Nothing
        /// here clears it again.
        /// </summary>
        bool g_IsUpdatedProfile = false;
        /// <summary>
        /// -1 means no unsaved edits. Otherwise it holds the index of the profile being edited.
        /// </summary>
        int g_LockedNumber = -1;
        /// <summary>
        /// The profile being shown, starting at 1. It is also the key for the icon file name and
        /// for the default icon table.
        /// </summary>
        int g_ProfileSelectIndex = 1;
        double g_ItemTitleFontSize = 20d;
#pragma warning disable
        ImageSource g_IconImage;
        ImageBrush g_IconFrame;
        bool g_IsEnableButton = false;
        string g_ProfileName;
        string g_LaunchApplicationPath;
        Thickness g_ItemPadding;
        double g_ItemNameWidth;
        double g_LeftGridHeight;
        Thickness g_LaunchAppMargin;
        Thickness g_ProfileNameMargin;
        double g_IconFrameWidth;
        double g_IconFrameHeight;
        Thickness g_IconFrameMargin;
        double g_RectWidth;
        double g_RectHeight;
        Thickness g_RectMargin;
        double g_ScrollViewWidth;
        double g_ScrollViewHeight;
        Thickness g_ScrollViewMargin;
        Thickness g_ResetMargin;
        Thickness g_SwitchModuleMargin;
        Thickness g_LaunchAppTextMargin;
        Thickness g_CancelButtonMargin;
        Thickness g_IconImageMargin;
        double g_IconImageSize;
        bool g_FreeUPMemoryIsChecked;
        bool g_WinKeyIsChecked;
        bool g_ROGKeyIsChecked;
        bool g_TouchPadIsChecked;
        bool g_ESSAmplifierIsChecked;
        bool g_LightBarIsChecked;
        bool g_HotZoneIsChecked;
        bool g_ThermalPolicyIsChecked;
        bool g_ECOModeIsChecked = true;
        ObservableCollection<ROGListBoxItem> g_MacroKeyitemList;
        ObservableCollection<ROGListBoxItem> g_AudioWizarditemList;
        ObservableCollection<ROGListBoxItem> g_SplendidItemList;
        ObservableCollection<ROGListBoxItem> g_ROGAuraitemList;
        ObservableCollection<ROGListBoxItem> g_FanOverboostModeList;
        /// <summary>
        /// The combo selections are typed object because Audio Wizard, Splendid and fan modes carry
        /// int values, while macro-key and Aura carry string profile IDs with "0" meaning None.
        /// </summary>
        object g_AudioWizardSelectValue = -1;
        object g_SplendidSelectValue;
        object g_ROGMacroKeySelectValue = "0";
        object g_ROGAuraSelectValue = "0";
        object g_FanOverboostSelectValue = 0;
#pragma warning restore
        #endregion
        #region Constructor
        public GamingProfileSettingContent_ViewModel()
            : base()
        {
        }
        #endregion

        #region Method
        /// <summary>
        /// Runs on the BackgroundWorker thread. It prepares the data folder and the XML helper and
        /// fills every item list that Control_Loaded created. Lists left null are skipped by each
        /// loader.
        /// </summary>
        void background_DoWork(object sender, DoWorkEventArgs e)
        {
            // CommonApplicationData is the machine-wide folder shared by all users, so every user
            // sees the same profile icons.
            DataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\ASUS\ROGGamingCenter\GameProfile";

            if (!Directory.Exists(DataDirectory))
            {
                Directory.CreateDirectory(DataDirectory);
            }

            // Must come before LoadSplendidResource, which reads this flag to choose between the
            // "Eyecare" and "Theater" name sets.
            g_IsSupportEyeCare = SplendidControl.IsSupportEyecareMode();
            g_GamingProfileXmlHelper = new GamingProfileXmlHelper("GamingProfile.xml");

            LoadMacroKeyProfileList();
            LoadROGAuraProfileList();
   
            LoadSplendidResource();
            LoadAudioWizardResource();

        }

        /// <summary>
        /// Runs after DoWork. BackgroundWorker raises this event through the synchronization
        /// context that was current at RunWorkerAsync, which is the UI thread here because the
        /// worker was started from the Loaded handler. That is why this method can build controls.
        /// Modules are added in a fixed order, combo boxes first and then switches, and each one's
        /// backing field is set before its module is added, so the binding starts with the stored
        /// value.
        /// </summary>
        void background_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            object ItemValue = null;

            // Selects the starting profile (1 by default) in the helper before any per-profile
            // property is read from it.
            g_GamingProfileXmlHelper.SelectProfileIndex = g_ProfileSelectIndex;

            IconFrame = new ImageBrush(new BitmapImage(new Uri(ELVAVELBase.UsedUIResourcePath + @"briveria_rog_profile_thumbnail_big.png")));
            // false lets a saved custom icon "{index}.png" take priority over the built-in one.
            LoadIconImage(g_ProfileSelectIndex, false);

            ProfileName = g_GamingProfileXmlHelper.ProfileName;
            LaunchApplicationPath = g_GamingProfileXmlHelper.LaunchApplicationPath;

            // Both the desktop and the UWP macro-key flags lead to the same combo. An empty stored
            // ID falls back to "0", the "None" entry that LoadMacroKeyProfileList adds first.
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.MarcoKey) != 0 ||
                 (AppList.SUPPORT_APPLICATION_LIST & AppList.UWPMacroKey) != 0)
            {
                string key = g_GamingProfileXmlHelper.MacroKeyProfileID;
                if (string.IsNullOrEmpty(key))
                {
                    ROGMacroKeySelectValue = "0";
                }
                else
                {
                    ROGMacroKeySelectValue = key;
                }

                AddComboBoxModule("ROG MACROKEY", ComboxBoxMethod.ROGMacroKey, g_MacroKeyitemList);
                // The list has already been handed to the combo box, so the field is cleared and
                // is not used again after loading.
                g_MacroKeyitemList = null;
            }

            // ROG Aura (desktop or UWP) is checked before Aura Core, so only one Aura combo is
            // added. Both titles bind to the same ROGAuraSelectValue property.
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ROGAura) != 0 ||
                 (AppList.SUPPORT_APPLICATION_LIST & AppList.UWPROGAura) != 0)
            {
                string key = g_GamingProfileXmlHelper.AuraProfileID;
                if (string.IsNullOrEmpty(key))
                {
                    ROGAuraSelectValue = "0";
                }
                else
                {
                    ROGAuraSelectValue = key;
                }
                AddComboBoxModule("ROG AURA", ComboxBoxMethod.ROGAura, g_ROGAuraitemList);
                g_ROGAuraitemList = null;
            }
            else if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ROGAuraCore) != 0 ||
                     (AppList.SUPPORT_APPLICATION_LIST & AppList.UWPROGAuraCore) != 0)
            {
                string key = g_GamingProfileXmlHelper.AuraProfileID;
                if (string.IsNullOrEmpty(key))
                {
                    ROGAuraSelectValue = "0";
                }
                else
                {
                    ROGAuraSelectValue = key;
                }
                AddComboBoxModule("ROG AURA CORE", ComboxBoxMethod.ROGAura, g_ROGAuraitemList);
                g_ROGAuraitemList = null;
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.FanOverBoost) != 0 ||
                (AppList.SUPPORT_APPLICATION_LIST & AppList.FanOverBoost2) != 0)
            {
                // Fills the fan list only now, on the UI thread, because it was not loaded in
                // DoWork. The stored FanOverboost int must equal one of the list values (0, 1 or
                // 2) to show a selection.
                CheckFanOverboostList();
                // TryFindResource returns null when the key is missing, and the English title is
                // then used. The same fallback pattern repeats for each module below.
                ItemValue = g_Content.TryFindResource("FanOverboost");
                if (ItemValue == null)
                {
                    ItemValue = "FAN OVERBOOST";
                }
                FanOverboostSelectValue = g_GamingProfileXmlHelper.FanOverboost;
                AddComboBoxModule(ItemValue.ToString(), ComboxBoxMethod.FanOverboost, g_FanOverboostModeList);
                g_FanOverboostModeList = null;
            }

            // GameVisual takes precedence over plain Splendid. Both use the same list and the same
            // SplendidSelectValue binding, and only the title differs.
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ROGGameVisual) != 0 ||
                (AppList.SUPPORT_APPLICATION_LIST & AppList.UWPGameVisual) != 0) 
            {
                // These set the backing fields directly, without notification, because the combo
                // box does not exist yet and will read the value when its binding is created.
                g_SplendidSelectValue = g_GamingProfileXmlHelper.SplendidMode;
                AddComboBoxModule("ROG GAMEVISUAL", ComboxBoxMethod.Splendid, g_SplendidItemList);
                g_SplendidItemList = null;
            }
            else if ((AppList.SUPPORT_APPLICATION_LIST & AppList.Splendid) != 0 ||
                     (AppList.SUPPORT_APPLICATION_LIST & AppList.UWPSplendid) != 0)
            {
                g_SplendidSelectValue = g_GamingProfileXmlHelper.SplendidMode;
                AddComboBoxModule("SPLENDID", ComboxBoxMethod.Splendid, g_SplendidItemList);
                g_SplendidItemList = null;
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.AudioWizard) != 0)
            {
                g_AudioWizardSelectValue = g_GamingProfileXmlHelper.AudioWizardMode;
                AddComboBoxModule("AUDIO WIZARD", ComboxBoxMethod.AudioWizard, g_AudioWizarditemList);
                g_AudioWizarditemList = null;
            }

            // Free-up-memory is added for every model, with no AppList check.
            g_FreeUPMemoryIsChecked = g_GamingProfileXmlHelper.IsEnableReleaseResource;
            ItemValue = g_Content.TryFindResource("ClearMemory");
            if (ItemValue == null)
            {
                AddSwitchButtonModule("FREE UP MEMORY", SwitchBottonMethod.FreeUPMemory);
            }
            else
            {
                AddSwitchButtonModule(ItemValue.ToString(), SwitchBottonMethod.FreeUPMemory);
            }


            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ECOMode) != 0)
            {
                g_ECOModeIsChecked = g_GamingProfileXmlHelper.ECOModeStatus;
                ItemValue = g_Content.TryFindResource("ECOMode");
                if (ItemValue == null)
                {
                    AddSwitchButtonModule("ECO Model", SwitchBottonMethod.ECOMode);
                }
                else
                {
                    AddSwitchButtonModule(ItemValue.ToString(), SwitchBottonMethod.ECOMode);
                }
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.DisableROGKey) != 0)
            {
                // The XML stores "disabled" while the switch shows "on", so the value is inverted.
                // The same holds for WinKey, TouchPad and LightBar.
                g_ROGKeyIsChecked = !g_GamingProfileXmlHelper.IsDisableROGKey;
                ItemValue = g_Content.TryFindResource("ROGKey");
                if (ItemValue == null)
                {
                    AddSwitchButtonModule("ROG KEY", SwitchBottonMethod.ROGKey);
                }
                else
                {
                    AddSwitchButtonModule(ItemValue.ToString(), SwitchBottonMethod.ROGKey);
                }
            }

            // The Win key switch is always present, like Free up memory.
            g_WinKeyIsChecked = !g_GamingProfileXmlHelper.IsDisableWinKey;
            ItemValue = g_Content.TryFindResource("WinKey");
            if (ItemValue == null)
            {
                ItemValue = "WIN KEY";
                AddSwitchButtonModule(ItemValue.ToString(), SwitchBottonMethod.WinKey);
            }
            else
            {
                AddSwitchButtonModule(ItemValue.ToString(), SwitchBottonMethod.WinKey);
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.SmartGuesture) != 0)
            {
                g_TouchPadIsChecked = !g_GamingProfileXmlHelper.IsDisableTouchPad;
                ItemValue = g_Content.TryFindResource("Touchpad");
                if (ItemValue == null)
                {
                    ItemValue = "TOUCH PAD";
                    AddSwitchButtonModule(ItemValue.ToString(), SwitchBottonMethod.TouchPad);
                }
                else
                {
                    AddSwitchButtonModule(ItemValue.ToString(), SwitchBottonMethod.TouchPad);
                }
            }
        
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ESSControl) != 0)
            {
                g_ESSAmplifierIsChecked = g_GamingProfileXmlHelper.IsEnableESS;
                ItemValue = g_Content.TryFindResource("ESSHP");
                if (ItemValue == null)
                {
                    ItemValue = "ESS HEADPHONE AMPLIFIER";
                    AddSwitchButtonModule(ItemValue.ToString(), SwitchBottonMethod.ESSAmplifier);
                }
                else
                {
                    AddSwitchButtonModule(ItemValue.ToString(), SwitchBottonMethod.ESSAmplifier);
                }
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.HotZone) != 0)
            {
                g_HotZoneIsChecked = g_GamingProfileXmlHelper.IsEnableKeyboardBacklight;
                g_FreeUPMemoryIsChecked = g_GamingProfileXmlHelper.IsEnableReleaseResource;
                ItemValue = g_Content.TryFindResource("HotZoneLight");
                if (ItemValue == null)
                {
                    ItemValue = "HOT ZONE LIGHT";
                    AddSwitchButtonModule(ItemValue.ToString(), SwitchBottonMethod.HotZone);
                }
                else
                {
                    AddSwitchButtonModule(ItemValue.ToString(), SwitchBottonMethod.HotZone);
                }
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.LightBarControl) != 0)
            {
                g_LightBarIsChecked = !g_GamingProfileXmlHelper.IsDisableLightBar;
                // This module has no resource lookup, so its title is always the literal text.
                ItemValue = "LIGHT BAR";
                AddSwitchButtonModule(ItemValue.ToString(), SwitchBottonMethod.LightBar);
            }

            // Handlers are attached only after all initial values are in place, so filling the
            // page does not count as a user edit.
            g_Content.ProfileSelectPanel.OblaNixEvent += ProfileSelectPanel_OblaNixEvent;
            g_Content.Unloaded += Content_Unloaded;
            g_Content.LaunchApplication.OblaNixEvent += GamingProfile_OblaNixNotifyEvent;
            g_Content.ProfileName.OblaNixNotifyEvent += ProfileName_OblaNixNotifyEvent;
        }

        /// <summary>
        /// Entry point when the view loads. It creates item lists only for the supported utilities,
        /// and a null list later tells the loader and the completion handler to skip that feature.
        /// Then it starts the worker.
        /// </summary>
        public override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            g_Content = sender as GamingProfileSettingContent;

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.Splendid | AppList.ROGGameVisual | AppList.UWPGameVisual | AppList.UWPSplendid)) != 0)
            {
                g_SplendidItemList = new ObservableCollection<ROGListBoxItem>();
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.MarcoKey | AppList.UWPMacroKey)) != 0)
            {
                g_MacroKeyitemList = new ObservableCollection<ROGListBoxItem>();
            }

            // The desktop Aura flags are checked first. The UWP check below runs only if no list
            // exists yet, so one shared collection is never replaced.
            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.ROGAura | AppList.ROGAuraCore)) != 0 )
            {
                g_ROGAuraitemList = new ObservableCollection<ROGListBoxItem>();
            }
            
            if (g_ROGAuraitemList == null && (AppList.SUPPORT_APPLICATION_LIST & (AppList.UWPROGAura | AppList.UWPROGAuraCore)) != 0)
            {
                g_ROGAuraitemList = new ObservableCollection<ROGListBoxItem>();
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.AudioWizard) != 0)
            {
                g_AudioWizarditemList = new ObservableCollection<ROGListBoxItem>();
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.FanOverBoost) !=0 ||
                (AppList.SUPPORT_APPLICATION_LIST & AppList.FanOverBoost2) !=0)
            {
                g_FanOverboostModeList = new ObservableCollection<ROGListBoxItem>(); 
            }

            g_background = new BackgroundWorker();
            g_background.WorkerReportsProgress = false;
            // Cancellation is allowed so that Content_Unloaded can request it. CancelAsync only
            // sets CancellationPending, which the worker would have to read itself.
            g_background.WorkerSupportsCancellation = true;
            g_background.DoWork += background_DoWork;
            g_background.RunWorkerCompleted += background_RunWorkerCompleted;
            g_background.RunWorkerAsync();

            base.Control_Loaded(sender, e);
        }

        /// <summary>
        /// Attached in RunWorkerCompleted, so it only runs for a view whose modules were built. It
        /// drops the worker reference before passing the unload on to the base class.
        /// </summary>
        void Content_Unloaded(object sender, RoutedEventArgs e)
        {
            if ((g_background != null) && g_background.IsBusy)
            {
                g_background.CancelAsync();
            }

            g_background = null;

            base.Control_Unloaded(sender, e);
        }

        /// <summary>
        /// Called when the user picks another profile. The value is unboxed straight to int, so the
        /// panel must send a boxed int. Picking the profile already shown skips the reload but
        /// still disables the buttons, so Save and Cancel end up off in both cases.
        /// </summary>
        void ProfileSelectPanel_OblaNixEvent(object sender, object value)
        {
            int profileSelectIndex = (int)value;
            if (profileSelectIndex != g_ProfileSelectIndex)
            {
                g_ProfileSelectIndex = profileSelectIndex;
                RetrieveProfile(g_ProfileSelectIndex);
            }

            IsEnableButton = false;
        }

        /// <summary>
        /// Load Icon Image that need by game profile
        /// </summary>
        /// <param name="ProfileIndex"></param>
        public void LoadIconImage(int ProfileIndex, bool IsLoadDefault)
        {
            // Sets IconImage for a profile: the saved "{DataDirectory}\{index}.png" when it exists
            // and IsLoadDefault is false, otherwise the built-in image from
            // DefaultGamingModeImage. Index 0 maps to a null entry and indexes past 3 fall outside
            // the table. Either throws, the empty catch swallows it, and IconImage keeps its old
            // value.
            Uri imageUri = null;
            string filePath;

            try
            {
                filePath = string.Format("{0}\\{1}.png", DataDirectory, ProfileIndex);
                // IsLoadDefault skips a saved custom icon even when one exists. Reset and an empty
                // launch path use this to show the stock image.
                if (!IsLoadDefault && File.Exists(filePath))
                {
                    LoadIconImageFromPath(filePath);
                }
                else
                {
                    imageUri = new Uri(DefaultGamingModeImage[ProfileIndex]);
                    BitmapImage defaultImage = new BitmapImage();

                    defaultImage.BeginInit();
                    defaultImage.UriSource = imageUri;
                    // OnLoad decodes the whole image during EndInit, so the image does not depend
                    // on the source after this call.
                    defaultImage.CacheOption = BitmapCacheOption.OnLoad;
                    defaultImage.EndInit();

                    IconImage = defaultImage;
                }
            }
            catch (Exception)
            { 
            }
        }
        
        /// <summary>
        /// Load Iocn Image from path
        /// </summary>
        /// <param name="iconFilePath"></param>
        public void LoadIconImageFromPath(string iconFilePath)
        {
            // Copies the file into a MemoryStream before decoding, so the file itself can be
            // closed by the using block while the bitmap keeps reading from memory.
            // FileShare.ReadWrite lets the file open even if another handle is writing it. Nothing
            // here catches errors, so a missing or locked file throws to the caller. LoadIconImage
            // catches it, but other callers must do so themselves.
            BitmapImage image = null;
            using (FileStream f = new FileStream(iconFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                MemoryStream fs = null;
                if (f.CanRead)
                {
                    // The length is cast to Int32 only as the starting capacity of the stream, and
                    // CopyTo still copies the whole file.
                    fs = new MemoryStream((Int32)f.Length);
                    f.CopyTo(fs);
                    fs.Position = 0;
                    BitmapImage iconFile = new BitmapImage();
                    iconFile.BeginInit();
                    iconFile.StreamSource = fs;
                    iconFile.EndInit();

                    image = iconFile;
                }

                f.Close();
            }

            // If CanRead was false, image is still null and the icon is cleared.
            IconImage = image;
        }

        /// <summary>
        /// Scales the layout from an 860 x 620 design to the current window. Horizontal values use
        /// WidthScale and vertical values use HeightScale. For example, with WidthScale 1.5 the
        /// control is 1290 wide and the title font is 20 x 1.5 = 30. Thickness is a struct, so each
        /// g_ copy is edited field by field and then assigned through its property, which raises
        /// the change notification. Editing the field alone would not update the view.
        /// </summary>
        public override void ROGComponent_ChangeSize()
        {
            UserControlWidth = DEFAULT_SCREEN_WIDTH * ELVAVELBase.WidthScale;
            UserControlHeight = DEFAULT_SCREEN_HEIGHT * ELVAVELBase.HeightScale;

            g_SwitchModuleMargin.Top = ((50d) * ELVAVELBase.WidthScale);
            g_ResetMargin.Left = ((25d) * ELVAVELBase.WidthScale);
            g_SwitchModuleMargin.Left = ((20d) * ELVAVELBase.WidthScale);
            SwitchModuleMargin = g_SwitchModuleMargin;
            ResetMargin = g_ResetMargin;

            g_CancelButtonMargin.Right = ((210d) * ELVAVELBase.WidthScale);
            g_CancelButtonMargin.Top = ((570d) * ELVAVELBase.HeightScale);
            CancelButtonMargin = g_CancelButtonMargin;

            ItemTitleFontSize = 20d * ELVAVELBase.WidthScale;

            g_LaunchAppTextMargin.Right = ((10d) * ELVAVELBase.WidthScale);
            LaunchAppTextMargin = g_LaunchAppTextMargin;

            g_IconImageMargin.Top = (200d) * ELVAVELBase.HeightScale;
            IconImageMargin = g_IconImageMargin;
            // Icon image size and title font follow WidthScale only, so they stay the same under a
            // change of height alone.
            IconImageSize = (95d) * ELVAVELBase.WidthScale;

            ScrollViewHeight = (400d) * ELVAVELBase.HeightScale;
            ScrollViewWidth = (450d) * ELVAVELBase.WidthScale;
            g_ScrollViewMargin.Left = ((410d) * ELVAVELBase.WidthScale);
            g_ScrollViewMargin.Top = ((125d) * ELVAVELBase.HeightScale);
            ScrollViewMargin = g_ScrollViewMargin;

            RectWidth = (318d) * ELVAVELBase.WidthScale;
            RectHeight = (400d) * ELVAVELBase.HeightScale;
            g_RectMargin.Left = ((25d) * ELVAVELBase.WidthScale);
            g_RectMargin.Top = ((125d) * ELVAVELBase.HeightScale);
            RectMargin = g_RectMargin;

            g_IconFrameMargin.Left = ((110d) * ELVAVELBase.WidthScale);
            g_IconFrameMargin.Top = ((165d) * ELVAVELBase.HeightScale);
            IconFrameMargin = g_IconFrameMargin;

            IconFrameWidth = (143d) * ELVAVELBase.WidthScale;
            IconFrameHeight = (143d) * ELVAVELBase.HeightScale;

            // The chained assignment gives the launch-app and profile-name rows the same left
            // margin.
            g_LaunchAppMargin.Left = g_ProfileNameMargin.Left = ((50d) * ELVAVELBase.WidthScale);
            g_LaunchAppMargin.Top = (325d) * ELVAVELBase.HeightScale;
            LaunchAppMargin = g_LaunchAppMargin;
            g_ProfileNameMargin.Top = (420d) * ELVAVELBase.HeightScale;
            ProfileNameMargin = g_ProfileNameMargin;

            LeftGridHeight = (85d) * ELVAVELBase.HeightScale;

            ItemNameWidth = 200d * ELVAVELBase.WidthScale;
            g_ItemPadding.Top = (20d) * ELVAVELBase.HeightScale;
            ItemPadding = g_ItemPadding;
        }

        /// <summary>
        /// Handles the three page buttons, looked up by the button's Name. Any other sender type or
        /// name does nothing.
        /// </summary>
        public override void ExecuteMouseEvent(object[] e)
        {
            ELVAVELButton btn = e[0] as ELVAVELButton;
            if (btn != null)
            {
                switch (btn.Name)
                {
                    case "Reset":
                        RestoreProfile();
                        break;
                    case "Save":
                        // IsUpdatedProfile is set before saving, and once set it stays true.
                        g_IsUpdatedProfile = true;
                        SaveProfile();
                        break;
                    case "Cancel":
                        RetrieveProfile(g_ProfileSelectIndex);
                        // Cancel discards edits by reloading from the helper, which still holds
                        // the last saved values, and then clears the lock.
                        LockedNumber = -1;
                        break;
                }
            }
        }

        /// <summary>
        /// Puts default values into the bound properties only. Nothing is written to the helper
        /// until Save, which is why it ends by enabling the buttons and locking the current
        /// profile. The defaults match items the loaders create: fan 0 is Auto or Balanced,
        /// Splendid 1 is the first Splendid entry because items are numbered i + 1, Audio Wizard 5
        /// is "Soundscape", and macro and Aura "0" is "None".
        /// </summary>
        void RestoreProfile()
        {
            // Keeps the setters below from being taken as user edits. The method enables the
            // buttons itself at the end.
            IsSelectChange = true;

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.FanOverBoost) != 0 ||
                (AppList.SUPPORT_APPLICATION_LIST & AppList.FanOverBoost2) != 0)
            {
                FanOverboostSelectValue = 0;
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.Splendid | AppList.UWPSplendid | AppList.ROGGameVisual | AppList.UWPGameVisual)) != 0)
            {
                SplendidSelectValue = 1;
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.AudioWizard) != 0)
            {
                AudioWizardSelectValue = 5;
            }
				
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ESSControl) != 0)
            {
                ESSAmplifierIsChecked = false;
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.HotZone) != 0)
            {
                HotZoneIsChecked = false;
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.MarcoKey | AppList.UWPMacroKey)) != 0)
            {
                ROGMacroKeySelectValue = "0";
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.ROGAura | AppList.ROGAuraCore | AppList.UWPROGAura | AppList.UWPROGAuraCore)) != 0)
            {
                ROGAuraSelectValue = "0";
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.LightBarControl) != 0)
            {
                LightBarIsChecked = true;
            }

            if ((AppList.ThermalPolicy & AppList.ThermalPolicy) != 0)
            {
                ThermalPolicyIsChecked = false;
            }

            if ((AppList.ECOMode & AppList.ECOMode) != 0)
            {
                ECOModeIsChecked = true;
            }

            // Common toggles return to their default states: memory release, Win key, touch pad
            // and ROG key all on.
            FreeUPMemoryIsChecked   = true;
            WinKeyIsChecked         = true;
            TouchPadIsChecked       = true;
            ROGKeyIsChecked         = true;

            // Shows the built-in icon even if a custom "{index}.png" exists. The file itself is
            // only deleted on Save when the launch path is empty.
            LoadIconImage(g_ProfileSelectIndex, true);
            ProfileName = null;
            ProfileName = string.Empty;
            LaunchApplicationPath = string.Empty;

            IsSelectChange = false;
            LockedNumber = g_ProfileSelectIndex;
            IsEnableButton = true;
        }

        /// <summary>
        /// Writes every bound value into the helper, in memory, and then persists it with a single
        /// FlushXml call. Features the machine does not support are left as stored. Combo values
        /// are unboxed with (int), so SplendidSelectValue, AudioWizardSelectValue and
        /// FanOverboostSelectValue must hold boxed ints by then, while macro and Aura IDs are saved
        /// as strings.
        /// </summary>
        void SaveProfile()
        {
            // Moves keyboard focus to the GetFocus element before any value is read.
            g_Content.GetFocus.Focus();
            IsSelectChange = true;

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.FanOverBoost) != 0 ||
                (AppList.SUPPORT_APPLICATION_LIST & AppList.FanOverBoost2) != 0)
            {
                g_GamingProfileXmlHelper.FanOverboost = (int)g_FanOverboostSelectValue;
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ESSControl) != 0)
            {
                g_GamingProfileXmlHelper.IsEnableESS = g_ESSAmplifierIsChecked;
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.HotZone) != 0)
            {
                g_GamingProfileXmlHelper.IsEnableKeyboardBacklight = g_HotZoneIsChecked;
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.Splendid | AppList.UWPSplendid | AppList.ROGGameVisual | AppList.UWPGameVisual)) != 0)
            {
                g_GamingProfileXmlHelper.SplendidMode = (int)g_SplendidSelectValue;
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.MarcoKey | AppList.UWPMacroKey)) != 0)
            {
                g_GamingProfileXmlHelper.MacroKeyProfileID = g_ROGMacroKeySelectValue.ToString();
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.ROGAura | AppList.ROGAuraCore | AppList.UWPROGAura | AppList.UWPROGAuraCore)) != 0)
            {
                g_GamingProfileXmlHelper.AuraProfileID = g_ROGAuraSelectValue.ToString();
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.AudioWizard) != 0)
            {
                g_GamingProfileXmlHelper.AudioWizardMode = (int)g_AudioWizardSelectValue;
            }


            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.SmartGuesture) != 0)
            {
                g_GamingProfileXmlHelper.IsDisableTouchPad = !g_TouchPadIsChecked;
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.DisableROGKey) != 0)
            {
                g_GamingProfileXmlHelper.IsDisableROGKey = !g_ROGKeyIsChecked;
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.LightBarControl) != 0)
            {
                g_GamingProfileXmlHelper.IsDisableLightBar = !g_LightBarIsChecked;
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ThermalPolicy) != 0)
            {
                g_GamingProfileXmlHelper.IsEnableThermalPolicy  = g_ThermalPolicyIsChecked;
            }

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ECOMode) != 0)
            {
                g_GamingProfileXmlHelper.ECOModeStatus  = g_ECOModeIsChecked;
            }

            g_GamingProfileXmlHelper.ProfileName = g_ProfileName;
            g_GamingProfileXmlHelper.LaunchApplicationPath = g_LaunchApplicationPath;
            // Switch states are inverted back into the "disabled" form that the XML uses.
            g_GamingProfileXmlHelper.IsDisableWinKey = !g_WinKeyIsChecked;
            g_GamingProfileXmlHelper.IsEnableReleaseResource = g_FreeUPMemoryIsChecked;

            int index = g_GamingProfileXmlHelper.SelectProfileIndex;

            // With a launch application, the icon index becomes 4 and the current IconImage, for
            // example one taken from the executable, is saved as "{index}.png". Without one, the
            // icon index is the profile index itself and any custom png is deleted, so the next
            // LoadIconImage falls back to the built-in image. A failed delete is ignored.
            if (!string.IsNullOrEmpty(g_LaunchApplicationPath)) 
            {
                g_GamingProfileXmlHelper.LaunchApplicationIconIndex = 4;
                GamingCenterHelper.SavePNGImageFromImageSource((string.Format("{0}\\{1}.png", DataDirectory, index)), g_IconImage);
            }
            else
            {
                try
                {
                    g_GamingProfileXmlHelper.LaunchApplicationIconIndex = index;
                    string file = string.Format("{0}\\{1}.png", DataDirectory, index);
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                catch
                {
                }
            }

            g_GamingProfileXmlHelper.FlushXml();
            // Clearing the lock and disabling the buttons marks the page as having no unsaved
            // edits.
            IsSelectChange = false;
            LockedNumber = -1;
            IsEnableButton = false;
        }

        /// <summary>
        /// Copies one profile from the helper into the bound properties. A ProfileIndex of 0 or
        /// less leaves the helper's selected profile unchanged but is still passed to
        /// LoadIconImage. If the helper is not created yet, nothing loads, and the buttons are
        /// still disabled.
        /// </summary>
        void RetrieveProfile(int ProfileIndex)
        {
            IsSelectChange = true;

            if (g_GamingProfileXmlHelper != null)
            {
                // The profile-name handler does not check IsSelectChange, so it is detached while
                // the name is reloaded and attached again at the end of the block.
                g_Content.ProfileName.OblaNixNotifyEvent -= ProfileName_OblaNixNotifyEvent;
                if (ProfileIndex > 0)
                {
                    g_GamingProfileXmlHelper.SelectProfileIndex = ProfileIndex;
                }

                //Load profile Name
                ProfileName = null;
                // The name is set to null and then to the stored value, so it goes through two
                // separate changes.
                ProfileName = g_GamingProfileXmlHelper.ProfileName;

                //Load profile icon
                LoadIconImage(ProfileIndex, false);

                LaunchApplicationPath = g_GamingProfileXmlHelper.LaunchApplicationPath;
                WinKeyIsChecked = !g_GamingProfileXmlHelper.IsDisableWinKey;
                FreeUPMemoryIsChecked = g_GamingProfileXmlHelper.IsEnableReleaseResource;

                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.FanOverBoost) != 0 ||
                    (AppList.SUPPORT_APPLICATION_LIST & AppList.FanOverBoost2) != 0)
                {
                    FanOverboostSelectValue = g_GamingProfileXmlHelper.FanOverboost;
                }

                if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.Splendid | AppList.UWPSplendid | AppList.ROGGameVisual | AppList.UWPGameVisual)) != 0)
                {
                    SplendidSelectValue = g_GamingProfileXmlHelper.SplendidMode;
                }

                if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.MarcoKey | AppList.UWPMacroKey)) != 0)
                {
                    string key = g_GamingProfileXmlHelper.MacroKeyProfileID;
                    if (string.IsNullOrEmpty(key))
                    {
                        ROGMacroKeySelectValue = "0";
                    }
                    else
                    {
                        ROGMacroKeySelectValue = key;
                    }
                }

                if ((AppList.SUPPORT_APPLICATION_LIST & (AppList.ROGAura | AppList.ROGAuraCore| AppList.UWPROGAura | AppList.UWPROGAuraCore)) != 0)
                {
                    string key = g_GamingProfileXmlHelper.AuraProfileID;
                    if (string.IsNullOrEmpty(key))
                    {
                        ROGAuraSelectValue = "0";
                    }
                    else
                    {
                        ROGAuraSelectValue = key;
                    }
                }

                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.AudioWizard) !=0)
                {
                    AudioWizardSelectValue = g_GamingProfileXmlHelper.AudioWizardMode;
                }

                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.HotZone) !=0)
                {
                    HotZoneIsChecked = g_GamingProfileXmlHelper.IsEnableKeyboardBacklight;
                }
				
				if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ESSControl) != 0)
                {
                    ESSAmplifierIsChecked = g_GamingProfileXmlHelper.IsEnableESS;
                }

                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.SmartGuesture) != 0)
                {
                    TouchPadIsChecked = !g_GamingProfileXmlHelper.IsDisableTouchPad;
                }

                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.DisableROGKey) != 0)
                {
                    ROGKeyIsChecked = !g_GamingProfileXmlHelper.IsDisableROGKey;
                }

                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.LightBarControl) != 0)
                {
                    LightBarIsChecked = !g_GamingProfileXmlHelper.IsDisableLightBar;
                }

                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ThermalPolicy) != 0)
                {
                    ThermalPolicyIsChecked = g_GamingProfileXmlHelper.IsEnableThermalPolicy;
                }

                if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ECOMode) != 0)
                {
                    ECOModeIsChecked = g_GamingProfileXmlHelper.ECOModeStatus;
                }

                g_Content.ProfileName.OblaNixNotifyEvent += ProfileName_OblaNixNotifyEvent;
            }

            IsSelectChange = false;
            IsEnableButton = false;
        }

        /// <summary>
        /// Shared by the combo boxes and the launch-application control. The sender is compared as
        /// a string, and only the "LaunchFilePath" key changes the icon. An empty path, or an
        /// executable with no large icon, brings back the profile's built-in image.
        /// </summary>
        void GamingProfile_OblaNixNotifyEvent(object sender, object value)
        {
            // Only user changes mark the profile as edited. While code is loading or resetting
            // values, IsSelectChange blocks this.
            if (!IsSelectChange)
            {
                IsEnableButton = true;
                LockedNumber = g_ProfileSelectIndex;
            }

            g_Content.GetFocus.Focus();

            if (sender as string == "LaunchFilePath")
            {
                string filePath = value.ToString();
                ImageSource iocn = null;
                if (!string.IsNullOrEmpty(filePath))
                {
                    iocn = GamingCenterHelper.RetrieveLargeIconFromExecuteFile(filePath);
                }
                if (iocn == null)
                {
                    LoadIconImage(g_GamingProfileXmlHelper.SelectProfileIndex, true);
                }
                else
                {
                    IconImage = iocn;
                }
            }
        }

        /// <summary>
        /// Attached to every toggle switch by AddSwitchButtonModule. The switch's new value already
        /// reaches this class through the two-way binding, so this handler only moves focus and
        /// marks the profile as edited.
        /// </summary>
        void SwitchBotton_OblaNixNotifyEvent(object sender, object value)
        {
            g_Content.GetFocus.Focus();

            if (!IsSelectChange)
            {
                IsEnableButton = true;
                LockedNumber = g_ProfileSelectIndex;
            }
        }

        /// <summary>
        /// Unlike the other notify handlers, this one ignores IsSelectChange. RetrieveProfile
        /// detaches it instead while it reloads the name.
        /// </summary>
        void ProfileName_OblaNixNotifyEvent(object sender, object value)
        {
            IsEnableButton = true;
            LockedNumber = g_ProfileSelectIndex;
        }
        #endregion

        #region Public-Property
        /// <summary>
        /// Becomes true after the first Save on this page and never goes back to false here.
        /// </summary>
        public bool IsUpdatedProfile
        {
            get { return g_IsUpdatedProfile; }
        }

        /// <summary>
        /// -1 when nothing is pending. Otherwise it is the index of the profile with unsaved edits,
        /// set by every edit handler and by Reset.
        /// </summary>
        public int LockedNumber
        {
            get { return g_LockedNumber; }
            set
            {
                g_LockedNumber = value;
                NotifyPropertyChanged("LockedNumber");
            }
        }

        public ImageSource IconImage
        {
            get { return g_IconImage; }
            set
            {
                g_IconImage = value;
                NotifyPropertyChanged("IconImage");
            }
        }

        public ImageBrush IconFrame
        {
            get { return g_IconFrame; }
            set
            {
                g_IconFrame = value;
                NotifyPropertyChanged("IconFrame");
            }
        }

        /// <summary>
        /// Setting this only stores and announces the index. Loading a profile happens through
        /// ProfileSelectPanel_OblaNixEvent and RetrieveProfile.
        /// </summary>
        public int ProfileSelectIndex
        {
            get { return g_ProfileSelectIndex; }
            set
            {
                g_ProfileSelectIndex = value;
                NotifyPropertyChanged("ProfileSelectIndex");
            }
        }

        /// <summary>
        /// Backs the Save and Cancel state. Edits and Reset turn it on, while loading, selecting
        /// and saving turn it off.
        /// </summary>
        public bool IsEnableButton
        {
            get { return g_IsEnableButton; }
            set
            {
                g_IsEnableButton = value;
                NotifyPropertyChanged("IsEnableButton");
            }
        }

        public string ProfileName
        {
            get { return g_ProfileName; }
            set
            {
                g_ProfileName = value;
                NotifyPropertyChanged("ProfileName");
            }
        }

        public string LaunchApplicationPath
        {
            get { return g_LaunchApplicationPath; }
            set
            {
                g_LaunchApplicationPath = value;
                NotifyPropertyChanged("LaunchApplicationPath");
            }
        }

        public Thickness ItemPadding
        {
            get { return g_ItemPadding; }
            set
            {
                g_ItemPadding = value;
                NotifyPropertyChanged("ItemPadding");
            }
        }

        /// <summary>
        /// Width of Item Name
        /// </summary>
        public double ItemNameWidth
        {
            get { return g_ItemNameWidth; }
            set
            {
                g_ItemNameWidth = value;
                NotifyPropertyChanged("ItemNameWidth");
            }
        }

        /// <summary>
        /// Left Grid Height
        /// </summary>
        public double LeftGridHeight
        {
            get { return g_LeftGridHeight; }
            set
            {
                g_LeftGridHeight = value;
                NotifyPropertyChanged("LeftGridHeight");
            }
        }


        /// <summary>
        /// Launch APP margin
        /// </summary>
        public Thickness LaunchAppMargin
        {
            get { return g_LaunchAppMargin; }
            set
            {
                g_LaunchAppMargin = value;
                NotifyPropertyChanged("LaunchAppMargin");
            }
        }

        public Thickness ProfileNameMargin
        {
            get { return g_ProfileNameMargin; }
            set
            {
                g_ProfileNameMargin = value;
                NotifyPropertyChanged("ProfileNameMargin");
            }
        }

        /// <summary>
        /// Width of the Frame where has Profile background icon
        /// </summary>
        public double IconFrameWidth
        {
            get { return g_IconFrameWidth; }
            set
            {
                g_IconFrameWidth = value;
                NotifyPropertyChanged("IconFrameWidth");
            }
        }

        /// <summary>
        /// Height of the Frame where has Profile background icon
        /// </summary>
        public double IconFrameHeight
        {
            get { return g_IconFrameHeight; }
            set
            {
                g_IconFrameHeight = value;
                NotifyPropertyChanged("IconFrameHeight");
            }
        }

        public Thickness IconFrameMargin
        {
            get { return g_IconFrameMargin; }
            set
            {
                g_IconFrameMargin = value;
                NotifyPropertyChanged("IconFrameMargin");
            }
        }

        public double RectWidth
        {
            get { return g_RectWidth; }
            set
            {
                g_RectWidth = value;
                NotifyPropertyChanged("RectWidth");
            }
        }

        public double RectHeight
        {
            get { return g_RectHeight; }
            set
            {
                g_RectHeight = value;
                NotifyPropertyChanged("RectHeight");
            }
        }

        public Thickness RectMargin
        {
            get { return g_RectMargin; }
            set
            {
                g_RectMargin = value;
                NotifyPropertyChanged("RectMargin");
            }
        }

        public double ScrollViewHeight
        {
            get { return g_ScrollViewHeight; }
            set
            {
                g_ScrollViewHeight = value;
                NotifyPropertyChanged("ScrollViewHeight");
            }
        }

        public double ScrollViewWidth
        {
            get { return g_ScrollViewWidth; }
            set
            {
                g_ScrollViewWidth = value;
                NotifyPropertyChanged("ScrollViewWidth");
            }
        }

        public Thickness ScrollViewMargin
        {
            get { return g_ScrollViewMargin; }
            set
            {
                g_ScrollViewMargin = value;
                NotifyPropertyChanged("ScrollViewMargin");
            }
        }

        /// <summary>
        /// Margin of Reset
        /// </summary>
        public Thickness ResetMargin
        {
            get { return g_ResetMargin; }
            set
            {
                g_ResetMargin = value;
                NotifyPropertyChanged("ResetMargin");
            }
        }

        public Thickness SwitchModuleMargin
        {
            get { return g_SwitchModuleMargin; }
            set
            {
                g_SwitchModuleMargin = value;
                NotifyPropertyChanged("SwitchModuleMargin");
            }
        }

        public Thickness LaunchAppTextMargin
        {
            get { return g_LaunchAppTextMargin; }
            set
            {
                g_LaunchAppTextMargin = value;
                NotifyPropertyChanged("LaunchAppTextMargin");
            }
        }

        public double ItemTitleFontSize
        {
            get { return g_ItemTitleFontSize; }
            set
            {
                g_ItemTitleFontSize = value;
                NotifyPropertyChanged("ItemTitleFontSize");
            }
        }

        public Thickness CancelButtonMargin
        {
            get { return g_CancelButtonMargin; }
            set
            {
                g_CancelButtonMargin = value;
                NotifyPropertyChanged("CancelButtonMargin");
            }
        }

        public Thickness IconImageMargin
        {
            get { return g_IconImageMargin; }
            set
            {
                g_IconImageMargin = value;
                NotifyPropertyChanged("IconImageMargin");
            }
        }

        public double IconImageSize
        {
            get { return g_IconImageSize; }
            set
            {
                g_IconImageSize = value;
                NotifyPropertyChanged("IconImageSize");
            }
        }
        #endregion

        #region Public-AddModule
        /// <summary>
        /// Adds one toggle row to AppUtilityPanel and binds its IsChecked two-way to the property
        /// named by the enum value plus "IsChecked". For example, SwitchBottonMethod.HotZone binds
        /// to HotZoneIsChecked. Enum names and property names must stay in step, because a mismatch
        /// gives a binding that quietly does nothing. It returns without adding anything if the
        /// view is not loaded yet.
        /// </summary>
        public void AddSwitchButtonModule(string TitleName, SwitchBottonMethod Meothed)
        {
            if (g_Content == null)
            {
                return;
            }
            ROGToggleSwitchModule rog_switch_button = new ROGToggleSwitchModule();
            // Only rows after the first get the top padding, so the first row lines up with the
            // panel's top edge.
            if (g_Content.AppUtilityPanel.Children.Count != 0)
            {
                rog_switch_button.Margin = ItemPadding;
            }

            rog_switch_button.Title = TitleName;
            rog_switch_button.Tag = Meothed;
            Binding binding = new Binding();
            binding.Path = new PropertyPath(Meothed.ToString() + "IsChecked");
            binding.Source = this;
            binding.Mode = BindingMode.TwoWay;

            BindingOperations.SetBinding(rog_switch_button, ROGToggleSwitchModule.IsCheckedProperty, binding);

            rog_switch_button.OblaNixNotifyEvent += SwitchBotton_OblaNixNotifyEvent;
            g_Content.AppUtilityPanel.Children.Add(rog_switch_button);
        }
   

        public bool FreeUPMemoryIsChecked
        {
            get { return g_FreeUPMemoryIsChecked; }
            set
            {
                g_FreeUPMemoryIsChecked = value;
                NotifyPropertyChanged("FreeUPMemoryIsChecked");
            }
        }

        public bool WinKeyIsChecked
        {
            get { return g_WinKeyIsChecked; }
            set
            {
                g_WinKeyIsChecked = value;
                NotifyPropertyChanged("WinKeyIsChecked");
            }
        }

        public bool ROGKeyIsChecked
        {
            get { return g_ROGKeyIsChecked; }
            set
            {
                g_ROGKeyIsChecked = value;
                NotifyPropertyChanged("ROGKeyIsChecked");
            }
        }

        public bool TouchPadIsChecked
        {
            get { return g_TouchPadIsChecked; }
            set
            {
                g_TouchPadIsChecked = value;
                NotifyPropertyChanged("TouchPadIsChecked");
            }
        }

        public bool ESSAmplifierIsChecked
        {
            get { return g_ESSAmplifierIsChecked; }
            set
            {
                g_ESSAmplifierIsChecked = value;
                NotifyPropertyChanged("ESSAmplifierIsChecked");
            }
        }

        public bool LightBarIsChecked
        {
            get { return g_LightBarIsChecked; }
            set
            {
                g_LightBarIsChecked = value;
                NotifyPropertyChanged("LightBarIsChecked");
            }
        }

        public bool HotZoneIsChecked
        {
            get { return g_HotZoneIsChecked; }
            set
            {
                g_HotZoneIsChecked = value;
                NotifyPropertyChanged("HotZoneIsChecked");
            }
        }

        public bool ThermalPolicyIsChecked
        {
            get { return g_ThermalPolicyIsChecked; }
            set
            {
                g_ThermalPolicyIsChecked = value;
                NotifyPropertyChanged("ThermalPolicyIsChecked");
            }
        }

        public bool ECOModeIsChecked
        {
            get { return g_ECOModeIsChecked; }
            set
            {
                g_ECOModeIsChecked = value;
                NotifyPropertyChanged("ECOModeIsChecked");
            }
        }


        /// <summary>
        /// Adds one combo row bound two-way to the property named by the enum value plus
        /// "SelectValue". For example, ComboxBoxMethod.FanOverboost binds to
        /// FanOverboostSelectValue. The selected value must match the value of one of the items in
        /// ItemSource, so an int is compared with int item values and a string ID with string ones.
        /// Like the switch version, it skips silently when no view is loaded.
        /// </summary>
        public void AddComboBoxModule(string TitleName, ComboxBoxMethod Method, ObservableCollection<ROGListBoxItem> ItemSource)
        {
            if (g_Content == null)
            {
                return;
            }
            ROGComboBoxModule rog_combo_box = new ROGComboBoxModule();
            if (g_Content.AppUtilityPanel.Children.Count != 0)
            {
                rog_combo_box.Margin = ItemPadding;
            }
            rog_combo_box.HorizontalAlignment = HorizontalAlignment.Left;
            rog_combo_box.VerticalAlignment = VerticalAlignment.Top;
            rog_combo_box.Title = TitleName;
            rog_combo_box.Tag = Method;
            rog_combo_box.ROGComboBoxModuleItemsSource = ItemSource;
            Binding binding = new Binding();
            binding.Path = new PropertyPath(Method.ToString() + "SelectValue");
            binding.Source = this;
            binding.Mode = BindingMode.TwoWay;

            BindingOperations.SetBinding(rog_combo_box, ROGComboBoxModule.SelectValueProperty, binding);

            rog_combo_box.OblaNixNotifyEvent += GamingProfile_OblaNixNotifyEvent;
            g_Content.AppUtilityPanel.Children.Add(rog_combo_box);
        }
        #endregion

        #region Public-LoadResource
        /// <summary>
        /// Runs on the worker thread. With GameVisual it takes the mode names from SplendidControl
        /// and numbers them from 1, so three names get 1, 2 and 3. Otherwise it looks up four
        /// resource keys, and each key that resolves keeps its position number. If "Theater" were
        /// missing, the values would be 1, 3 and 4, so SaveProfile still stores the same number for
        /// each mode.
        /// </summary>
        void LoadSplendidResource()
        {
            if (g_SplendidItemList == null)
            {
                return;
            }
            string[] Items = null;

            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ROGGameVisual) == AppList.ROGGameVisual ||
                (AppList.SUPPORT_APPLICATION_LIST & AppList.UWPGameVisual) == AppList.UWPGameVisual)
            {
                Items = SplendidControl.GetStatusList();
                for (int i = 0; i < Items.Length; ++i)
                {
                    g_SplendidItemList.Add(new ROGListBoxItem(Items[i], i + 1));
                }
            }
            else
            {
                if (g_IsSupportEyeCare)
                {
                    Items = new string[4] { "Normal", "Eyecare", "Vivid", "Manual" };
                }
                else
                {
                    Items = new string[4] { "Normal", "Theater", "Vivid", "Manual" };
                }

                for (int i = 0; i < Items.Length; ++i)
                {
                    // TryFindResource must run on the UI thread, which owns g_Content, so it is
                    // marshalled with Dispatcher.Invoke. Invoke waits for the lookup, so the
                    // lambda reads i before the loop moves on.
                    object Item = g_Content.Dispatcher.Invoke(new Func<object>(() => g_Content.TryFindResource(Items[i])));
                    if (Item != null)
                    {
                        g_SplendidItemList.Add(new ROGListBoxItem(Item.ToString(), i + 1));
                    }
                }
            }
        }

        /// <summary>
        /// The list is in display order, and the numbers are the stored mode values, which are not
        /// sequential. RestoreProfile's default of 5 selects "Soundscape" and the first entry shown
        /// is "War Room" (1).
        /// </summary>
        void LoadAudioWizardResource()
        {
            if (g_AudioWizarditemList == null)
            {
                return;
            }
            g_AudioWizarditemList.Add(new ROGListBoxItem("War Room", 1));
            g_AudioWizarditemList.Add(new ROGListBoxItem("Soundscape", 5));
            g_AudioWizarditemList.Add(new ROGListBoxItem("Battlefield", 2));
            g_AudioWizarditemList.Add(new ROGListBoxItem("Action", 4));
            g_AudioWizarditemList.Add(new ROGListBoxItem("Multimedia", 3));
            g_AudioWizarditemList.Add(new ROGListBoxItem("Off", 6));
        }

        /// <summary>
        /// Fills the macro-key list only when the profile query succeeds. Then "None" with ID "0"
        /// comes first, followed by each profile's name and ID. On failure the list stays empty, so
        /// even "None" is not offered.
        /// </summary>
        void LoadMacroKeyProfileList()
        {
            if (g_MacroKeyitemList == null)
            {
                return;
            }
            List<ProfileInfo> Profile = null;
            if (ApplicationUtilityControl.GetMacrokeyProfileList(out Profile))
            {
                g_MacroKeyitemList.Add(new ROGListBoxItem("None", "0"));
                if (Profile != null)
                {
                    for (int i = 0; i < Profile.Count; ++i)
                    {
                        g_MacroKeyitemList.Add(new ROGListBoxItem(Profile[i].ProfileName, Profile[i].ID));
                    }
                }
            }
        }

        void LoadROGAuraProfileList()
        {
            if (g_ROGAuraitemList == null)
            {
                return;
            }
            List<ProfileInfo> Profile = null;
            bool GetFlag = false;

            // Desktop or UWP ROG Aura uses the Aura profile list, and any other case reaching here
            // uses the Aura Core list. The result then follows the same pattern as the macro-key
            // list, with "None" and "0" first.
            if ((AppList.SUPPORT_APPLICATION_LIST & AppList.ROGAura) == AppList.ROGAura ||
                (AppList.SUPPORT_APPLICATION_LIST & AppList.UWPROGAura) == AppList.UWPROGAura)
            {
                GetFlag = ApplicationUtilityControl.GetROGAuraProfileList(out Profile);
            }
            else
            {
                GetFlag = ApplicationUtilityControl.GetROGAuraCoreProfileList(out Profile);
            }

            if (GetFlag)
            {
                g_ROGAuraitemList.Add(new ROGListBoxItem("None", "0"));
                if (Profile != null)
                {
                    for (int i = 0; i < Profile.Count; ++i)
                    {
                        g_ROGAuraitemList.Add(new ROGListBoxItem(Profile[i].ProfileName, Profile[i].ID));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the fan-mode list on the UI thread from the low four bits of
        /// FanOverBoostFullStatus. For example, 0x23 &amp; 0x0F = 3, which is at least 2, so
        /// "Silent" (value 2) comes first. A status of 1 gives only two entries. The default mode
        /// is named "Balanced" when ROGRegSetting reports a UWP utility and "Auto" otherwise, and
        /// both are value 0, the value Reset restores.
        /// </summary>
        void CheckFanOverboostList()
        {
            if (g_FanOverboostModeList == null)
            {
                return;
            }
            int FanOverboostStatus = ROGRegSetting.FanOverBoostFullStatus & 0x0F;
            object Item = null;
            if (FanOverboostStatus >= 2)
            {
                Item = "Silent";
                g_FanOverboostModeList.Add(new ROGListBoxItem(Item, 2));
            }
            if (ROGRegSetting.ATKIsUWP())
            {
                Item = "Balanced";
            }
            else
            {
                Item = "Auto";
            }
            g_FanOverboostModeList.Add(new ROGListBoxItem(Item, 0));
            Item = "Overboost";
            g_FanOverboostModeList.Add(new ROGListBoxItem(Item, 1));

        }

        #endregion

        #region Public-MultiSelect
        /// <summary>
        /// Bound two-way to the Audio Wizard combo. SaveProfile unboxes it with (int), so it must
        /// hold a boxed int.
        /// </summary>
        public object AudioWizardSelectValue
        {
            get { return g_AudioWizardSelectValue; }
            set
            {
                g_AudioWizardSelectValue = value;
                NotifyPropertyChanged("AudioWizardSelectValue");
            }
        }

        public object SplendidSelectValue
        {
            get { return g_SplendidSelectValue; }
            set
            {
                g_SplendidSelectValue = value;
                NotifyPropertyChanged("SplendidSelectValue");
            }
        }

        /// <summary>
        /// Holds a string profile ID, and "0" selects "None". SaveProfile stores its ToString()
        /// form.
        /// </summary>
        public object ROGMacroKeySelectValue
        {
            get { return g_ROGMacroKeySelectValue; }
            set
            {
                g_ROGMacroKeySelectValue = value;
                NotifyPropertyChanged("ROGMacroKeySelectValue");
            }
        }

        public object ROGAuraSelectValue
        {
            get { return g_ROGAuraSelectValue; }
            set
            {
                g_ROGAuraSelectValue = value;
                NotifyPropertyChanged("ROGAuraSelectValue");
            }
        }

        /// <summary>
        /// Starts at int 0, the Auto or Balanced entry, and must stay a boxed int for the cast in
        /// SaveProfile.
        /// </summary>
        public object FanOverboostSelectValue
        {
            get { return g_FanOverboostSelectValue; }
            set
            {
                g_FanOverboostSelectValue = value;
                NotifyPropertyChanged("FanOverboostSelectValue");
            }
        }
        #endregion

        #region Static-Field
        /// <summary>
        /// Built-in icons, indexed by profile number. Slot 0 is null so that indexes 1 to 3 line up
        /// with profiles 1 to 3, and asking for index 0 fails inside LoadIconImage's try block.
        /// </summary>
        static string[] DefaultGamingModeImage = {null,
                ELVAVELBase.UsedUIResourcePath + @"briveria_rog_ic_gamingprofile1.png",
                ELVAVELBase.UsedUIResourcePath + @"briveria_rog_ic_gamingprofile2.png",
                ELVAVELBase.UsedUIResourcePath + @"briveria_rog_ic_gamingprofile3.png"
        };
        #endregion

        #region Enum
        /// <summary>
        /// Each member name, with "SelectValue" added, must be the name of a property in this
        /// class, because AddComboBoxModule builds its binding path that way.
        /// </summary>
        public enum ComboxBoxMethod
        {
            Splendid = 0,
            AudioWizard,
            ROGMacroKey,
            ROGAura,
            FanOverboost,
        }

        /// <summary>
        /// Each member name, with "IsChecked" added, must be the name of a bool property here for
        /// AddSwitchButtonModule's binding to work.
        /// </summary>
        public enum SwitchBottonMethod
        {
            FreeUPMemory = 0,
            WinKey,
            ROGKey,
            TouchPad,
            ESSAmplifier,
            LightBar,
            HotZone,
            ThermalPolicy,
            ECOMode
        }
        #endregion

        #region Static-Field
        /// <summary>
        /// Design size in layout units. ROGComponent_ChangeSize multiplies these by the current
        /// scale factors, and every other layout constant there assumes this base.
        /// </summary>
        static double DEFAULT_SCREEN_WIDTH = 860;
        static double DEFAULT_SCREEN_HEIGHT = 620;
        #endregion
    }
}
