using System.Configuration;
using System.Drawing;

namespace EllaRel.DataAccess.Properties
{
    /// <summary>
    /// The watch-list screens' user settings: window sizes, splitter positions and column widths.
    /// A splitter position or column width of 0 means "not saved yet", which the screens treat as
    /// "use the designer's"; the maker and selector windows start at 1000 x 700 (they take the size as it is).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default { get { return defaultInstance; } }

        [UserScopedSetting, DefaultSettingValue("1000, 700")]
        public Size DynamicFwlSize { get { return (Size)this["DynamicFwlSize"]; } set { this["DynamicFwlSize"] = value; } }

        [UserScopedSetting, DefaultSettingValue("1000, 700")]
        public Size StaticFwlSize { get { return (Size)this["StaticFwlSize"]; } set { this["StaticFwlSize"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int DynamicScMainPos { get { return (int)this["DynamicScMainPos"]; } set { this["DynamicScMainPos"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int DynamicScLhsPos { get { return (int)this["DynamicScLhsPos"]; } set { this["DynamicScLhsPos"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int DynamicScRhsPos { get { return (int)this["DynamicScRhsPos"]; } set { this["DynamicScRhsPos"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int StaticScMainPos { get { return (int)this["StaticScMainPos"]; } set { this["StaticScMainPos"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int StaticScLhsPos { get { return (int)this["StaticScLhsPos"]; } set { this["StaticScLhsPos"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int StaticScRhsPos { get { return (int)this["StaticScRhsPos"]; } set { this["StaticScRhsPos"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int LeftColumnOne { get { return (int)this["LeftColumnOne"]; } set { this["LeftColumnOne"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int LeftColumnTwo { get { return (int)this["LeftColumnTwo"]; } set { this["LeftColumnTwo"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int RightColumnOne { get { return (int)this["RightColumnOne"]; } set { this["RightColumnOne"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int RightColumnTwo { get { return (int)this["RightColumnTwo"]; } set { this["RightColumnTwo"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int WLLMainColOne { get { return (int)this["WLLMainColOne"]; } set { this["WLLMainColOne"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int WLLMainColTwo { get { return (int)this["WLLMainColTwo"]; } set { this["WLLMainColTwo"] = value; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int WLLMainColThree { get { return (int)this["WLLMainColThree"]; } set { this["WLLMainColThree"] = value; } }
    }
}
