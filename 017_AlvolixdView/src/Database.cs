/*
 * Plain data types for the viewer: a name and path list entry, an OHLC chart record and a variant
 * with string prices, a holder for a database name, a watchlist file reference, XML-serializable
 * market field overrides, and a choice of what to load at startup. ChartRecOHLC is filled either
 * from an EllaRel.DataAccess.RecOHLC or from separate values, and its price and volume getters
 * unwrap nullable backing fields. MarketOverride and FieldOverride carry XmlSerializer attributes,
 * so a market's field list can be read or written as XML.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;
using System.Xml.Serialization;

namespace Alvolix.dView
{
    public class DatabaseListItem
    {
        public string Name;
        public string Path;

        public DatabaseListItem(string name, string path)
        {
            Name = name;
            Path = path;
        }

        /// <summary>
        /// Formatting the item as text yields only Name and leaves Path out, so two entries with
        /// the same name look identical.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    public class ChartRecOHLC
    {
        private DateTime date;
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// Prices and volume are stored as nullable so the constructors can accept missing values,
        /// but each getter reads .Value, which throws InvalidOperationException on null; for
        /// example, a record built with highin null throws when High is read.
        /// </summary>
        private float? high;
        public float High
        {
            get { return high.Value; }
            set { high = value; }
        }

        private float? open;
        public float Open
        {
            get { return open.Value; }
            set { open = value; }
        }

        private float? low;
        public float Low
        {
            get { return low.Value; }
            set { low = value; }
        }

        private float? close;
        public float Close
        {
            get { return close.Value; }
            set { close = value; }
        }

        private float? volume;
        public float Volume
        {
            get { return volume.Value; }
            set { volume = value; }
        }

        [Obsolete("Turnover is deprecated, please use Aux1 instead.")]
        public float? TurnOver
        {
            // This property only forwards to Aux1, so it is null whenever Aux1 is null.
            get { return Aux1; }
        }

        public float? Aux1;
        public float? Aux2;
        public float? Aux3;
        public Int32? Status;

        public ChartRecOHLC() { }

        /// <summary>
        /// Copies every value of rec one to one, including the nullable Aux fields and Status.
        /// </summary>
        public ChartRecOHLC(EllaRel.DataAccess.RecOHLC rec)
        {
            date = rec.Date;
            open = rec.Open;
            high = rec.High;
            low = rec.Low;
            close = rec.Close;
            volume = rec.Volume;
            Aux1 = rec.Aux1;
            Aux2 = rec.Aux2;
            Aux3 = rec.Aux3;
            Status = rec.Status;
        }

        /// <summary>
        /// The turnover argument goes into Aux1, which TurnOver reads.
        /// </summary>
        public ChartRecOHLC(DateTime datein, float? openin, float? highin, float? lowin, float? closein, float? volumein, float? turnover, Int32? status)
        {
            date = datein;
            open = openin;
            high = highin;
            low = lowin;
            close = closein;
            volume = volumein;
            Aux1 = turnover;
            // This overload never assigns Aux2 or Aux3, so both keep their default of null.
            Status = status;
        }

        public ChartRecOHLC(DateTime datein, float? openin, float? highin, float? lowin, float? closein, float? volumein, float? aux1, float? aux2, float? aux3, Int32? status)
        {
            date = datein;
            open = openin;
            high = highin;
            low = lowin;
            close = closein;
            volume = volumein;
            Aux1 = aux1;
            Aux2 = aux2;
            Aux3 = aux3;
            Status = status;
        }
    }

    /// <summary>
    /// Pairs a name with an EllaRel.DataAccess.Database object so the two travel together.
    /// </summary>
    public class DatabaseNameItem
    {
        public string DatabaseName;
        public EllaRel.DataAccess.Database DB;

        public DatabaseNameItem(string name, EllaRel.DataAccess.Database db)
        {
            DatabaseName = name;
            DB = db;
        }
    }


    /// <summary>
    /// Pairs a watchlist name with the full path of its file; the parameterless constructor leaves
    /// both null.
    /// </summary>
    public class UnloadedWatchlist
    {
        public string Name;
        public string FullFilePath;

        public UnloadedWatchlist() { }
    }

    /// <summary>
    /// Holds prices as strings, while volume, the Aux values and Status stay nullable numbers;
    /// unlike ChartRecOHLC, reading a null field returns null instead of throwing.
    /// </summary>
    public class RecStringOHLC
    {
        public DateTime Date;
        public string Open;
        public string High;
        public string Low;
        public string Close;
        public float? Volume;
        public float? Aux1;
        public float? Aux2;
        public float? Aux3;
        public Int32? Status;

        /// <summary>
        /// This property returns Aux1 and is null whenever Aux1 is null.
        /// </summary>
        public float? TurnOver
        {
            get { return Aux1; }
        }

        public RecStringOHLC(DateTime date, string open, string high, string low, string close, float? volume, float? aux1, float? aux2, float? aux3, Int32? status)
        {
            Date = date;
            Open = open;
            High = high;
            Low = low;
            Close = close;
            Volume = volume;
            Aux1 = aux1;
            Aux2 = aux2;
            Aux3 = aux3;
            Status = status;
        }
    }

    /// <summary>
    /// One entry in a MarketOverride's FieldList, pairing a field name with a visibility flag.
    /// </summary>
    public class FieldOverride
    {
        public string FieldName;
        public bool IsVisible;

        public FieldOverride() { }
    }

    [Serializable]
    [XmlRoot("MarketOverride")]
    public class MarketOverride
    {
        public string MarketName;
        public string AdjustmentType;
        /// <summary>
        /// XmlSerializer writes the list as one FieldList element wrapping one FieldOverride
        /// element per entry.
        /// </summary>
        [XmlArray("FieldList")]
        [XmlArrayItem(typeof(FieldOverride), ElementName = "FieldOverride")]
        public List<FieldOverride> FieldList;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor; FieldList stays null after
        /// construction until it is assigned.
        /// </summary>
        public MarketOverride() { }
    }

    /// <summary>
    /// The explicit values 0 to 2 fix the number stored for each choice, so renaming or reordering
    /// the members does not change the number.
    /// </summary>
    public enum LoadOnStart
    {
        Nothing = 0,
        Database = 1,
        Watchlist = 2
    }
}
