using System;
using System.Data.Common;
using System.Globalization;
using Nis.Data;

namespace Nis.Tools
{
    /// <summary>
    /// The rows of a query, walked with EOF/Next: after construction the first row (if any) is
    /// current. FieldAsX gives a column of the current row, with NULL as 0, "", false or
    /// DateTime.MinValue; FieldNAsX gives null for NULL. Dates are stored as OLE Automation day
    /// numbers.
    /// </summary>
    public class NGTable
    {
        private readonly DbDataReader reader;
        private readonly DbCommand ownCommand;

        public NGTable(DbCommand command)
        {
            reader = command.ExecuteReader();
            Next();
        }

        public NGTable(NisDBConnection connection, string sql)
        {
            ownCommand = new NisDBCommand(sql, connection);
            reader = ownCommand.ExecuteReader();
            Next();
        }

        /// <summary>True when there is no current row (past the last one, or none at all).</summary>
        public bool EOF { get; private set; }

        public void Next()
        {
            EOF = !reader.Read();
        }

        public void Close()
        {
            reader.Close();
            if (ownCommand != null)
                ownCommand.Dispose();
        }

        public string FieldAsString(int i)
        {
            return FieldNAsString(i) ?? "";
        }

        public int FieldAsInteger(int i)
        {
            return FieldNAsInteger(i) ?? 0;
        }

        public double FieldAsDouble(int i)
        {
            return FieldNAsDouble(i) ?? 0.0;
        }

        public DateTime FieldAsDateTime(int i)
        {
            return FieldNAsDateTime(i) ?? DateTime.MinValue;
        }

        public bool FieldAsBool(int i)
        {
            object v = Value(i);
            return v != null && Convert.ToBoolean(v, CultureInfo.InvariantCulture);
        }

        public string FieldNAsString(int i)
        {
            object v = Value(i);
            return v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public int? FieldNAsInteger(int i)
        {
            object v = Value(i);
            return v == null ? (int?)null : Convert.ToInt32(v, CultureInfo.InvariantCulture);
        }

        public double? FieldNAsDouble(int i)
        {
            object v = Value(i);
            return v == null ? (double?)null : Convert.ToDouble(v, CultureInfo.InvariantCulture);
        }

        public DateTime? FieldNAsDateTime(int i)
        {
            object v = Value(i);
            if (v == null)
                return null;
            if (v is DateTime)
                return (DateTime)v;
            return DateTime.FromOADate(Convert.ToDouble(v, CultureInfo.InvariantCulture));
        }

        /// <summary>The column's value in the current row, or null for NULL.</summary>
        private object Value(int i)
        {
            return reader.IsDBNull(i) ? null : reader.GetValue(i);
        }
    }
}
