// Stand-in for RightEdge.Common, the RightEdge trading host's plug-in interfaces and data types, which no registry
// serves: only the members the EllaRel-RightEdge plug-in and the example host (Host/) call. Written from those callers.
using System;
using System.Collections.Generic;

namespace RightEdge.Common
{
    /// <summary>Reads and writes the items (bars or ticks) of one symbol.</summary>
    public interface IDataAccessor<T> : IDisposable
    {
        /// <summary>Items from start to end inclusive; at most maxItems (0 or less: all), the last ones if loadFromEnd.</summary>
        List<T> Load(DateTime start, DateTime end, long maxItems, bool loadFromEnd);
        long GetCount(DateTime start, DateTime end);
        DateTime GetDateTimeAtIndex(long index, out long numSameDatePreceding);
        long Save(IList<T> items);
        long Delete(DateTime start, DateTime end);
    }

    /// <summary>A data store plug-in: the host asks it for each symbol's storage.</summary>
    public interface IDataStore
    {
        IDataAccessor<BarData> GetBarStorage(SymbolFreq symbol);
        IDataAccessor<TickData> GetTickStorage(SymbolFreq symbol);
        void FlushAll();
    }

    /// <summary>Marks a plug-in that the host may offer on its system results.</summary>
    public interface ISystemResultPlugin
    {
    }

    /// <summary>A watch-list plug-in: builds the control the host shows in its watch-list pane.</summary>
    public interface IWatchListPlugin
    {
        IWatchListControl CreateWatchlistControl(IRightEdgeApp rightEdgeApp);
    }

    /// <summary>The control a watch-list plug-in hands the host (a Windows Forms control).</summary>
    public interface IWatchListControl
    {
        List<SymbolSetup> GetAllSymbols();
        List<SymbolSetup> GetSelectedSymbols();
        void RemoveSelectedSymbols();
        void ShowNewFolderWizard();
        void SelectItems(IEnumerable<string> items);
        List<string> GetPossibleDataImportFolders();
        void AddSymbols(string folderName, IEnumerable<SymbolFreq> symbols);
    }

    /// <summary>What the host offers its plug-ins.</summary>
    public interface IRightEdgeApp
    {
        void ShowQuickChart(SymbolSetup symbolSetup);
        IEnumerable<KeyValuePair<string, Action>> GetQuickChartSettingsDelegates(SymbolSetup symbolSetup);
        IDataStore GetDataStore();
    }

    /// <summary>A plug-in's settings editor (a Windows Forms control) that the host shows.</summary>
    public interface IPluginEditor
    {
        void ShowSettings(object plugin);
        object GetSettings();
    }

    /// <summary>The plug-in has no settings to edit.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HasNoSettingsAttribute : Attribute
    {
    }

    /// <summary>Names the IPluginEditor type that edits the plug-in's settings.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginEditorAttribute : Attribute
    {
        public PluginEditorAttribute(Type editorType) { EditorType = editorType; }
        public Type EditorType { get; }
    }

    /// <summary>One price bar.</summary>
    [Serializable]
    public class BarData
    {
        public DateTime BarStartTime { get; set; }
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
        public ulong Volume { get; set; }
        public int OpenInterest { get; set; }
    }

    /// <summary>One trade tick.</summary>
    [Serializable]
    public class TickData
    {
        public DateTime Time { get; set; }
        public double Price { get; set; }
        public ulong Size { get; set; }
    }

    public enum AssetClass { Stock, Future, Index, Forex, ForexSpot, InterestRate, Option }

    public enum ContractType { None, Call, Put }

    public enum CurrencyType { None, AUD, CAD, EUR, GBP, CHF, JPY, HKD, KRW, SGD, USD, BRL, CLP, CNY, DKK, HUF, INR, ILS, MYR, MXN, NZD, NOK, PLN, RUB, ZAR, SEK, TWD, TRY }

    /// <summary>The contract details of a symbol.</summary>
    [Serializable]
    public class SymbolInformation
    {
        public string CompanyName { get; set; } = "";
        public int DecimalPlaces { get; set; } = 2;
        public string Sector { get; set; } = "";
        public string Industry { get; set; } = "";
        public double TickSize { get; set; }
        public double Margin { get; set; }
        public double ShortMargin { get; set; }
        public double ContractSize { get; set; } = 1;
    }

    /// <summary>A tradeable symbol.</summary>
    [Serializable]
    public class Symbol : IComparable<Symbol>
    {
        public Symbol(string name) : this(name, "") { }
        public Symbol(string name, string exchange) { Name = name; Exchange = exchange ?? ""; }

        public string Name { get; set; }
        public string Exchange { get; set; }
        public AssetClass AssetClass { get; set; }
        public ContractType ContractType { get; set; }
        public CurrencyType CurrencyType { get; set; }
        public DateTime ExpirationDate { get; set; } = DateTime.MaxValue;
        public bool IgnoreDataValidation { get; set; }
        public SymbolInformation SymbolInformation { get; set; } = new SymbolInformation();

        /// <summary>Name, then exchange, asset class and contract type, so no two different symbols share it.</summary>
        public string ToUniqueId()
        {
            return Name + "_" + Exchange + "_" + AssetClass + (ContractType == ContractType.None ? "" : "_" + ContractType);
        }

        public int CompareTo(Symbol other)
        {
            return other == null ? 1 : string.CompareOrdinal(ToUniqueId(), other.ToUniqueId());
        }

        public override string ToString() { return Name; }
    }

    /// <summary>A symbol at a bar length in minutes (1440 is daily).</summary>
    [Serializable]
    public class SymbolFreq
    {
        public SymbolFreq(Symbol symbol, int frequency) { Symbol = symbol; Frequency = frequency; }

        public Symbol Symbol { get; set; }
        public int Frequency { get; set; }

        public string ToUniqueId() { return Symbol.ToUniqueId() + "_" + Frequency; }
    }

    /// <summary>A symbol as the host trades and charts it: its bar length and its broker.</summary>
    [Serializable]
    public class SymbolSetup
    {
        public SymbolSetup(Symbol symbol, int frequency) { Symbol = symbol; Frequency = frequency; }

        public Symbol Symbol { get; set; }
        public int Frequency { get; set; }
        public string BrokerService { get; set; }
    }

    /// <summary>A trading system's results; the plug-in names only its chart delegate type.</summary>
    public class FinalSystemResults
    {
        public delegate void ShowChartDelegate(Symbol symbol, DateTime date);
    }
}
