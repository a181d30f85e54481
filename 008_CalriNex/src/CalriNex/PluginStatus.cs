/*
 * Declares an icon-size enum, two differently numbered enums of third-party sources, and a plain
 * record of one plugin's install state, whose constructor copies each argument into a public field
 * without checks.
 */
using System;

namespace CalriNex
{
    /// <summary>
    /// Values are 16 and 32, so an int cast gives that number directly.
    /// </summary>
    public enum OBVERENImageSize { Small = 16, Large = 32 };
    /// <summary>
    /// Values have gaps (11 to 30, 50 to 61); Python is 3 here but 10 in the second enum, so
    /// casting between them by number changes the name.
    /// </summary>
    public enum ThirdPartySources { AmiBroker = 1, CandleScanner = 2, Python = 3, RealTest = 4, RightEdge = 5, ShareTradeTracker = 6, Stator = 7, TuringTrader = 8, WealthLab = 9, XLQ = 10, Zipline = 11,
                            UpData = 30, CSVText = 40, Excel = 50, QuantaculaStudio = 61, Matlab = 62, Metastock = 64, NinjaTrader = 65, R = 66, OpenQuant2014 = 67 };
    /// <summary>
    /// Numbers run 0 to 15 without gaps, and names such as Zipline and UpData are absent, so
    /// parsing those names into this enum fails.
    /// </summary>
    public enum ThirdPartySources2 { AmiBroker = 0, CandleScanner = 1, RightEdge = 2, Stator = 3, WealthLab = 4, XLQ = 5, CSVText = 6, Matlab = 7, Metastock = 8, NinjaTrader = 9, Python = 10, QuantaculaStudio = 11, R = 12, ShareTradeTracker= 13, Excel = 14, OpenQuant2014 = 15 };

    public class PluginStatus
    {
       
        public bool Installed;
        public string Folder;
        public string Message;
        public DateTime LastFound;
        public string REVersion;
        public string PluginVersion;
        public bool UserDefinedInstall;
        /// <summary>
        /// Parameter order differs from field order: reversion comes before msg.
        /// </summary>
        public PluginStatus(bool inst, string fold, string reversion, string msg, DateTime lastfound, string pluginversion, bool userdefinstall)
        {
            Installed = inst;
            Folder = fold;
            Message = msg;
            LastFound = lastfound;
            REVersion = reversion;
            PluginVersion = pluginversion;
            UserDefinedInstall = userdefinstall;
        }
    }
}
