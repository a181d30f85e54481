using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using Nis.Data;

namespace Nis.Tools
{
    /// <summary>
    /// The rows of a query, walked with EOF/Next: after construction the first row (if any) is
    /// current. The rows are read in full when the table is made, so the database is not held
    /// while the caller walks them (and writes the same file meanwhile). FieldAsX gives a column
    /// of the current row, with NULL as 0, "", false or DateTime.MinValue; FieldNAsX gives null
    /// for NULL. Dates are stored as OLE Automation day numbers.
    /// </summary>
    public class NGTable
    {
        private readonly List<object[]> rows = new List<object[]>();
        private int current;

        public NGTable(DbCommand command)
        {
            Load(command);
        }

        public NGTable(NisDBConnection connection, string sql)
        {
            using (var command = new NisDBCommand(sql, connection))
            {
                Load(command);
            }
        }

        private void Load(DbCommand command)
        {
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++)
                        row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    rows.Add(row);
                }
            }
        }

        /// <summary>True when there is no current row (past the last one, or none at all).</summary>
        public bool EOF
        {
            get { return current >= rows.Count; }
        }

        public void Next()
        {
            current++;
        }

        public void Close()
        {
            rows.Clear();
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

        public long? FieldNAsInt64(int i)
        {
            object v = Value(i);
            return v == null ? (long?)null : Convert.ToInt64(v, CultureInfo.InvariantCulture);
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
            return rows[current][i];
        }
    }
}
