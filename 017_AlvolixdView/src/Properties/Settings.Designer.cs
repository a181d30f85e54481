namespace Alvolix.dView.Properties
{
    /// <summary>
    /// The viewer's user settings (Settings.settings): padding and adjustment, the last N count,
    /// the splitters, the list column widths, the window placement and the futures format.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint PadSetting
        {
            get { return ((uint)(this["PadSetting"])); }
            set { this["PadSetting"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public uint AdjSetting
        {
            get { return ((uint)(this["AdjSetting"])); }
            set { this["AdjSetting"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public decimal LastNumCount
        {
            get { return ((decimal)(this["LastNumCount"])); }
            set { this["LastNumCount"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("291")]
        public int SidebarSplitter
        {
            get { return ((int)(this["SidebarSplitter"])); }
            set { this["SidebarSplitter"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("320")]
        public int MainSplitter
        {
            get { return ((int)(this["MainSplitter"])); }
            set { this["MainSplitter"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ColNameWidth
        {
            get { return ((int)(this["ColNameWidth"])); }
            set { this["ColNameWidth"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ColSymbolWidth
        {
            get { return ((int)(this["ColSymbolWidth"])); }
            set { this["ColSymbolWidth"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MainWindowPlacement
        {
            get { return ((string)(this["MainWindowPlacement"])); }
            set { this["MainWindowPlacement"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FormatFuturesAsQuoted
        {
            get { return ((bool)(this["FormatFuturesAsQuoted"])); }
            set { this["FormatFuturesAsQuoted"] = value; }
        }
    }
}
