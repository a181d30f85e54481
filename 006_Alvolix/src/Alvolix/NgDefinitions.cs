using System;

namespace Alvolix
{
    /// <summary>
    /// Zero maps to price, so a DBType that was never set reads as price.
    /// </summary>
    public enum DBType
    {
        price,
        core,
        custom,
        // Spellings the callers use: NG and Core mean the core type; Unknown is a database whose type was not read.
        NG = core,
        Core = core,
        Unknown = 3
    }

    /// <summary>
    /// Used in several places
    /// </summary>
    /// <param name="pbNumber">Progress Bar number (0=common to all my progress bars)</param>
    /// <param name="percent">0 - 100</param>
    public delegate void NgProgressHandler(int pbNumber, int percent);

    /// <summary>
    /// Chooses whether the default chart range is measured in dates or in a number of bars.
    /// </summary>
    public enum DefaultRangeStyleType
    {
        Date,
        Bars
    }

    /// <summary>
    /// OHLC draws open, high, low and close; HLC leaves out the open.
    /// </summary>
    public enum DefaultBarStyleType
    {
        OHLC,
        HLC
    }

    /// <summary>
    /// Values are explicit, so they can be saved and read back as integers; AskUser asks the user
    /// instead of applying a fixed choice.
    /// </summary>
    public enum DefaultChartBarLoadStateType 
    { 
        ShowByPeriod = 0,
        ShowAll = 1,
        AskUser = 2
    }
}
