/*
 * Declares a plugin status record that is filled entirely by its constructor, plus three enums
 * with explicit numeric codes.
 */
using System;

namespace CalriNex
{
  public class PluginStatus
  {
    public bool Installed;
    public string Folder;
    public string Message;
    public DateTime LastFound;
    public string Version;
    public string PluginVersion;
    public bool UserDefinedInstall;

    /// <summary>
    /// Parameter order differs from field order: version comes before msg, so positional callers
    /// must follow it.
    /// </summary>
    public PluginStatus(bool inst, string fold, string version, string msg, DateTime lastfound, string pluginversion, bool userdefinstall)
    {
      Installed = inst;
      Folder    = fold;
      Message   = msg;
      LastFound = lastfound;
      Version   = version;
      PluginVersion = pluginversion;
      UserDefinedInstall = userdefinstall;
    }


  }

  /// <summary>
  /// Small equals _16 and Large equals _32, so either name compares equal and ToString may return
  /// either.
  /// </summary>
  public enum NDUImageSize
  {
    Small = 16,
    Large = 32,
    _16 = 16,
    _32 = 32
  }


  public enum ThirdPartySources
  {
    /// <summary>
    /// NotDefined (-1) differs from None (0), and the codes leave gaps, so integer casts can yield
    /// undefined values.
    /// </summary>
    NotDefined = -1,
    None = 0,
    AmiBroker = 1,
    CandleScanner = 2,
    Metastock = 3,
    Python = 4,
    RealTest = 5,
    RightEdge = 6,
    ShareTradeTracker = 7,
    Stator = 8,
    TuringTrader = 9,
    WealthLab = 10,
    XLQ = 11,
    Zipline = 12,
    WealthLab8 = 13,
    Updata = 14,
    EdgeRaterPRO =15,
    QuantumX = 16,
    CSVText = 40,
    Excel = 50,
    Matlab = 62,
    NinjaTrader = 65,
    R = 66,
    OpenQuant2014 = 67,
    CSI = 100,
    EllaRel = 101
  }

  public enum ThirdPartyUsageState
  {
    Unknown,
    Unused,
    Used
  }


}
