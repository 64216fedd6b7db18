/*
 * Stores one gaming profile's settings as string attributes in an XML file, through the base
 * XmlHelper's GetAttributeValue and SetAttributeValue. Each property pairs an attribute name from
 * the static fields with a conversion: strings pass through unchanged, while int and bool values
 * are written with ToString and read back with TryParse, falling back to a per-property default
 * when the text is empty or unparsable. SelectProfileIndex records a profile number and hands the
 * element name "Gaming_Profile_" plus that number to SelectElement. LaunchApplicationIconIndex
 * also derives its fallback from that number.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace ValraRenXMLHelper.ROGGamingProfileXmlHelper
{
    //整个游戏列表对应的实体类 实现游戏列表的Xml存储与读取
    public sealed class GamingProfileXmlHelper : XmlHelper
    {
        /// <summary>
        /// Fallbacks returned by the getters when an attribute is missing, empty or unparsable;
        /// nothing in this class writes them to the file.
        /// </summary>
        private static bool DEFAULT_WIN_KEY_STATUS = false;
        private static bool DEFAULT_TOUCH_PAD_STATUS = false;
        private static bool DEFAULT_ROG_KEY_STATUS = false;
        private static bool DEFAULT_RELEASE_RESOURCE_STATUS = true;
        private static bool DEFAULT_KEYBOARD_BACKLIGHT_STATUS = false; //键盘背光
        private static bool DEFAULT_ESS_STATUS = false;
        private static bool DEFAULT_LIGHTBAR_STATUS = true;
        /// <summary>
        /// Fallbacks for the three mode getters; they are only returned, never range-checked.
        /// </summary>
        private static int DEFAULT_SPLENDID_MODE = 1;
        private static int DEFAULT_AUDIO_WIZARD_MODE = 5;
        private static int DEFAULT_TURBO_GEAR_MODE = 2;
        /// <summary>
        /// Attribute names are the keys stored in the file; XML names are case-sensitive, so
        /// changing any string leaves existing values unread and the getters fall back to their
        /// defaults. Despite the DEFAULT_ prefix, this field is TurboGearMode's attribute name, not
        /// a value.
        /// </summary>
        private static string DEFAULT_TURBO_GEAR_MODE_ATTRIBUTE = "TurboGearMoode";
        private static string ESS_STATUS_ATTRIBUTE = "ESSStatus";
        private static string WIN_KEY_STATUS_ATTRIBUTE = "WinKeyStatus";     //win键状态
        private static string SPLENDID_MODE_STATUS_ATTRIBUTE = "SplendidMode";     //窗口模式
        private static string AUDIO_WIZARD_MODE_ATTRIBUTE = "AudioWizardMode";    //音质模式
        private static string MACROY_KEY_PROFILE_ID_ATTRIBUTE = "MacroKeyProfileID"; //宏键ID
        private static string KEYBOARD_BACKLIGHT_STATUS_ATTRIBUTE = "KeyboardBacklightStatus";   // 键盘背光状态
        private static string RELEASE_RESOURCE_STATUS_ATTRIBUTE = "ReleaseResourceStatus";   // RAM释放启动状态
        private static string TOUCH_PAD_STATUS_ATTRIBUTE = "TouchPadStatus";  // 触摸板状态
        private static string LAUNCH_APPLICATION_PATH_ATTRIBUTE = "LaunchApplicationPath";  //启动程序路径
        private static string LAUNCH_APPLICATION_ICON_INDEX_ATTRIBUTE = "LaunchApplicationIconIndex";  //启动程序图标索引
        private static string PROFILE_NAME_ATTRIBUTE = "PROFILE_NAME";     //属性名称
        private static string LAST_FOCUSE_PROFILE_ATTRIBUTE = "LastFocuseProfile"; //上次选中的游戏列表索引
        private static string ROGKEY_STATUS_ATTRIBUTE = "ROGKeyStatus";
        private static string LIGHTBAR_STATUS_ATTRIBUTE = "LightBarStatus";
        private static string SYSTEM_FAN_OFFSET_ATTRIBUTE = "SystemFanOffset";    //CPU风扇速度
        private static string DOCKING_FAN_OFFSET_ATTRIBUTE = "DockingFanOffSet";  //GPU风扇速度
        private static string AURA_PROFILE_ID_ATTRIBUTE = "AuraProfileID";
        private static string FAN_OVERBOOST_ATTRIBUTE = "FanOverboost";
        private static string ECO_MODE_STATUS_ATTRIBUTE = "ECOModeStatus";
        private static string THERMAL_POLICY_STATUS_ATTRIBUTE = "ThermalPolicyStatus";
        private static string REQUIRED_ADMINISTRATOR_ATTRIBUTE = "RequiredAdministrator";

        /// <summary>
        /// Per-instance and 0 until SelectProfileIndex is set; LaunchApplicationIconIndex reads it
        /// for its fallback.
        /// </summary>
        private int g_SelectProfileIndex; //当前选中的游戏列表

        /// <summary>
        /// The path is handed to the base class unchanged.
        /// </summary>
        public GamingProfileXmlHelper(string filePath) : base(filePath)
        {
        }

        /// <summary>
        /// 启动应用程序的文件路径
        /// </summary>
        public string LaunchApplicationPath
        {
            get
            {
                // Returns the raw attribute text with no fallback applied.
                return GetAttributeValue(LAUNCH_APPLICATION_PATH_ATTRIBUTE);
            }
            set
            {
                SetAttributeValue(LAUNCH_APPLICATION_PATH_ATTRIBUTE, value);
            }
        }

        /// <summary>
        /// 启动应用程序的URI路径对应的图标索引
        /// </summary>
        public int LaunchApplicationIconIndex
        {
            get
            {
                // Fallback is one less than the selected profile: with SelectProfileIndex 3 and no
                // valid attribute the result is 2; before any selection it is -1.
                int result = (g_SelectProfileIndex - 1);
                int value;
                string str = GetAttributeValue(LAUNCH_APPLICATION_ICON_INDEX_ATTRIBUTE);
                if (!string.IsNullOrEmpty(str) && int.TryParse(str, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                // Stored as decimal text, which int.TryParse in the getter reads back.
                SetAttributeValue(LAUNCH_APPLICATION_ICON_INDEX_ATTRIBUTE, value.ToString());
            }
        }

        /// <summary>
        /// 当前游戏列表信息的索引
        /// </summary>
        public int SelectProfileIndex
        {
            get
            {
                return g_SelectProfileIndex;
            }

            set
            {
                // The field changes before SelectElement runs, so if that call throws the index
                // has still moved.
                g_SelectProfileIndex = value;
                // For example, 3 selects "Gaming_Profile_3".
                SelectElement("Gaming_Profile_" + value.ToString());
            }
        }

        /// <summary>
        /// 游戏列表对应的名称
        /// </summary>
        public string ProfileName
        {
            get
            {
                // No fallback: the raw attribute text is returned as is.
                return GetAttributeValue(PROFILE_NAME_ATTRIBUTE);
            }

            set
            {
                SetAttributeValue(PROFILE_NAME_ATTRIBUTE, value);
            }
        }

        /// <summary>
        /// 是否启用WindowsKey
        /// </summary>
        public bool IsDisableWinKey
        {
            get
            {
                // bool.TryParse accepts "True" or "false" in any letter case, matching the
                // "True"/"False" that the setter writes; other text such as "1" or "yes" yields
                // the fallback false.
                bool result = DEFAULT_WIN_KEY_STATUS;
                bool value;
                string str = GetAttributeValue(WIN_KEY_STATUS_ATTRIBUTE);
                if (!string.IsNullOrEmpty(str) && Boolean.TryParse(str, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                // Writes "True" or "False".
                SetAttributeValue(WIN_KEY_STATUS_ATTRIBUTE, value.ToString());
            }
        }

        //当前东智能加速模式    
        public int TurboGearMode
        {
            get
            {
                // Reads the key held in DEFAULT_TURBO_GEAR_MODE_ATTRIBUTE; text such as "abc"
                // gives the fallback 2.
                int result = DEFAULT_TURBO_GEAR_MODE;
                int value;
                string str = GetAttributeValue(DEFAULT_TURBO_GEAR_MODE_ATTRIBUTE);
                if (!string.IsNullOrEmpty(str) && int.TryParse(str, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                SetAttributeValue(DEFAULT_TURBO_GEAR_MODE_ATTRIBUTE, value.ToString());
            }
        }

        /// <summary>
        /// 当前窗口模式     
        /// </summary>
        public int SplendidMode
        {
            get
            {
                // Fallback 1 when the attribute is missing or not a whole number.
                int result = DEFAULT_SPLENDID_MODE;
                int value;
                string str = GetAttributeValue(SPLENDID_MODE_STATUS_ATTRIBUTE);
                if (!string.IsNullOrEmpty(str) && int.TryParse(str, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                SetAttributeValue(SPLENDID_MODE_STATUS_ATTRIBUTE, value.ToString());
            }
        }

        /// <summary>
        /// 当前宏键ID
        /// </summary>
        public string MacroKeyProfileID
        {
            get
            {
                // Returned as stored, with no fallback.
                return GetAttributeValue(MACROY_KEY_PROFILE_ID_ATTRIBUTE);
            }
            set
            {
                // ToString on a string returns the same text; a null value throws
                // NullReferenceException before anything is written.
                SetAttributeValue(MACROY_KEY_PROFILE_ID_ATTRIBUTE, value.ToString());
            }
        }

        /// <summary>
        /// 是否启动ESS模块
        /// </summary>
        public bool IsEnableESS
        {
            get
            {
                // Fallback false.
                bool result = DEFAULT_ESS_STATUS;
                bool value;
                string str = GetAttributeValue(ESS_STATUS_ATTRIBUTE);
                if (!string.IsNullOrEmpty(str) && Boolean.TryParse(str, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                SetAttributeValue(ESS_STATUS_ATTRIBUTE, value.ToString());
            }
        }

        /// <summary>
        /// 是否启用触摸板
        /// </summary>
        public bool IsDisableTouchPad
        {
            get
            {
                // Fallback false, so a missing attribute reports the touch pad as not disabled.
                bool result = DEFAULT_TOUCH_PAD_STATUS;
                bool value;
                string str = GetAttributeValue(TOUCH_PAD_STATUS_ATTRIBUTE);
                if (!string.IsNullOrEmpty(str) && Boolean.TryParse(str, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                SetAttributeValue(TOUCH_PAD_STATUS_ATTRIBUTE, value.ToString());
            }
        }

        /// <summary>
        /// 是否启用ROG特殊键
        /// </summary>
        public bool IsDisableROGKey
        {
            get
            {
                // Fallback false.
                bool result = DEFAULT_ROG_KEY_STATUS;
                bool value;
                string str = GetAttributeValue(ROGKEY_STATUS_ATTRIBUTE);
                if (!string.IsNullOrEmpty(str) && Boolean.TryParse(str, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                SetAttributeValue(ROGKEY_STATUS_ATTRIBUTE, value.ToString());
            }
        }

        /// <summary>
        /// 是否启用光棒
        /// </summary>
        public bool IsDisableLightBar
        {
            get
            {
                // Fallback true, unlike the other IsDisable flags, so a missing attribute reports
                // the light bar as disabled.
                bool result = DEFAULT_LIGHTBAR_STATUS;
                bool value;
                string str = GetAttributeValue(LIGHTBAR_STATUS_ATTRIBUTE);
                if (!string.IsNullOrEmpty(str) && Boolean.TryParse(str, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                SetAttributeValue(LIGHTBAR_STATUS_ATTRIBUTE, value.ToString());
            }
        }

        /// <summary>
        /// 是否释放启动后的无用资源
        /// </summary>
        public bool IsEnableReleaseResource
        {
            get
            {
                // Fallback true, so resource release counts as enabled until false is stored.
                bool result = DEFAULT_RELEASE_RESOURCE_STATUS;
                bool value;
                string str = GetAttributeValue(RELEASE_RESOURCE_STATUS_ATTRIBUTE);
                if (!string.IsNullOrEmpty(str) && Boolean.TryParse(str, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                SetAttributeValue(RELEASE_RESOURCE_STATUS_ATTRIBUTE, value.ToString());
            }
        }

        /// <summary>
        /// 当前游戏列表对应的ESS的音质模式
        /// </summary>
        public int AudioWizardMode
        {
            get
            {
                // Fallback 5 when the attribute is missing or unparsable.
                int result = DEFAULT_AUDIO_WIZARD_MODE;
                int value;
                string str = GetAttributeValue(AUDIO_WIZARD_MODE_ATTRIBUTE);
                if (!string.IsNullOrEmpty(str) && int.TryParse(str, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                SetAttributeValue(AUDIO_WIZARD_MODE_ATTRIBUTE, value.ToString());
            }
        }

        /// <summary>
        /// Fallback 0; int.TryParse accepts a leading minus sign, so stored negative offsets read
        /// back as negative.
        /// </summary>
        public int SystemFanOffset
        {
            get
            {
                int result = 0;
                int value;
                string str = GetAttributeValue(SYSTEM_FAN_OFFSET_ATTRIBUTE);
                if (!string.IsNullOrEmpty(str) && int.TryParse(str, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                SetAttributeValue(SYSTEM_FAN_OFFSET_ATTRIBUTE, value.ToString());
            }
        }

        public int DockingFanOffset
        {
            get
            {
                // Same parsing as SystemFanOffset, with fallback 0.
                int result = 0;
                int value;
                string str = GetAttributeValue(DOCKING_FAN_OFFSET_ATTRIBUTE);
                if (!string.IsNullOrEmpty(str) && int.TryParse(str, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                SetAttributeValue(DOCKING_FAN_OFFSET_ATTRIBUTE, value.ToString());
            }
        }

        public int LastFocuseProfile
        {
            get
            {
                // Fallback 0 when nothing valid is stored.
                int result = 0;
                int value;
                string str = GetAttributeValue(LAST_FOCUSE_PROFILE_ATTRIBUTE);
                if (!string.IsNullOrEmpty(str) && int.TryParse(str, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                SetAttributeValue(LAST_FOCUSE_PROFILE_ATTRIBUTE, value.ToString());
            }
        }

        /// <summary>
        /// 是否启用键盘背光
        /// </summary>
        public bool IsEnableKeyboardBacklight
        {
            get
            {
                // Fallback false.
                bool result = DEFAULT_KEYBOARD_BACKLIGHT_STATUS;
                bool value;
                string str = GetAttributeValue(KEYBOARD_BACKLIGHT_STATUS_ATTRIBUTE);
                if (!string.IsNullOrEmpty(str) && Boolean.TryParse(str, out value))
                {
                    result = value;
                }
                return result;
            }
            set
            {
                SetAttributeValue(KEYBOARD_BACKLIGHT_STATUS_ATTRIBUTE, value.ToString());
            }
        }

        public string AuraProfileID
        {
            get
            {
                // Returned as stored, with no fallback.
                return GetAttributeValue(AURA_PROFILE_ID_ATTRIBUTE);
            }
            set
            {
                SetAttributeValue(AURA_PROFILE_ID_ATTRIBUTE, value);
            }
        }

        /// <summary>
        /// Fan overboost mode of the profile (0 Auto/Balanced, 1 Overboost, 2 Silent)
        /// </summary>
        public int FanOverboost
        {
            get
            {
                // Goes through GetIntAttribute, so empty or non-numeric text gives 0.
                return GetIntAttribute(FAN_OVERBOOST_ATTRIBUTE, 0);
            }
            set
            {
                SetAttributeValue(FAN_OVERBOOST_ATTRIBUTE, value.ToString());
            }
        }

        public bool ECOModeStatus
        {
            get
            {
                // Fallback false through GetBoolAttribute.
                return GetBoolAttribute(ECO_MODE_STATUS_ATTRIBUTE, false);
            }
            set
            {
                SetAttributeValue(ECO_MODE_STATUS_ATTRIBUTE, value.ToString());
            }
        }

        public bool IsEnableThermalPolicy
        {
            get
            {
                // Fallback false through GetBoolAttribute.
                return GetBoolAttribute(THERMAL_POLICY_STATUS_ATTRIBUTE, false);
            }
            set
            {
                SetAttributeValue(THERMAL_POLICY_STATUS_ATTRIBUTE, value.ToString());
            }
        }

        /// <summary>
        /// The profile's application must be started as administrator
        /// </summary>
        public bool RequiredAdministrator
        {
            get
            {
                // Fallback false, so applications are not marked for administrator start unless
                // true is stored.
                return GetBoolAttribute(REQUIRED_ADMINISTRATOR_ATTRIBUTE, false);
            }
            set
            {
                SetAttributeValue(REQUIRED_ADMINISTRATOR_ATTRIBUTE, value.ToString());
            }
        }

        /// <summary>
        /// int.TryParse returns false for null or empty input, so this gives the same results as
        /// the getters that test IsNullOrEmpty first: "12" gives 12, and "" or "x" gives
        /// DefaultValue.
        /// </summary>
        private int GetIntAttribute(string AttributeName, int DefaultValue)
        {
            int value;
            return int.TryParse(GetAttributeValue(AttributeName), out value) ? value : DefaultValue;
        }

        /// <summary>
        /// Boolean.TryParse also fails on null or empty text, so those cases return DefaultValue;
        /// "TRUE" gives true, "1" gives DefaultValue.
        /// </summary>
        private bool GetBoolAttribute(string AttributeName, bool DefaultValue)
        {
            bool value;
            return Boolean.TryParse(GetAttributeValue(AttributeName), out value) ? value : DefaultValue;
        }
    }
}
