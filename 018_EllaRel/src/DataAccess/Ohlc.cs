/*
 * Nullable price-bar records: RecOHLC holds one dated bar with open, high, low, close, volume,
 * three auxiliary values and a status, and RecMsFileDetails holds an asset id with file name and
 * size fields.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// Represents an OHLC record for scripting use.
    /// </summary>
    [ComVisibleAttribute(false)]
    public class RecOHLC
    {
        public DateTime Date;
        public float? Open;
        public float? High;
        public float? Low;
        public float? Close;
        public float? Volume;
        public float? Aux1;
        public float? Aux2;
        public float? Aux3;
        public int? Status;

        public RecOHLC()
        {
        }

        /// <summary>
        /// Stores turnover in Aux1; Aux2 and Aux3 stay null.
        /// </summary>
        public RecOHLC(DateTime date, float? open, float? high, float? low, float? close, float? volume, float? turnover, int? status)
        {
            Date = date;
            Open = open;
            High = high;
            Low = low;
            Close = close;
            Volume = volume;
            Aux1 = turnover;
            Status = status;
        }
        public RecOHLC(DateTime date, float? open, float? high, float? low, float? close, float? volume, float? aux1, float? aux2, float? aux3, int? status)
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
        /// <summary>
        /// Read-only alias for Aux1, so setting Aux1 changes what it returns.
        /// </summary>
        [Obsolete("Turnover is deprecated, please use Aux1 instead.")]       
        public float? TurnOver
        {
            get { return Aux1; }
        }

    }
    [ComVisibleAttribute(false)]
    internal class RecMsFileDetails
    {
        public int AssetID;
        public string FileName;
        public int Size;
        public int fn;
    }
}
