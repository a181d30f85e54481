using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Nis.Data
{
    /// <summary>
    /// An SQL command on a NisDBConnection. Its parameters are bound when it runs: unnamed ones to
    /// the "?" marks in order, named ones ("@name") by name.
    /// </summary>
    public class NisDBCommand : DbCommand
    {
        private readonly SqliteCommand inner;
        private readonly NisDBParameterCollection parameters = new NisDBParameterCollection();
        private NisDBConnection connection;

        public NisDBCommand()
        {
            inner = new SqliteCommand();
        }

        public NisDBCommand(string sql, NisDBConnection connection)
        {
            inner = new SqliteCommand(sql);
            Connection = connection;
        }

        public override string CommandText
        {
            get { return inner.CommandText; }
            set { inner.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return inner.CommandTimeout; }
            set { inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return inner.CommandType; }
            set { inner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return inner.UpdatedRowSource; }
            set { inner.UpdatedRowSource = value; }
        }

        public new NisDBConnection Connection
        {
            get { return connection; }
            set
            {
                connection = value;
                inner.Connection = value == null ? null : value.Inner;
            }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { Connection = (NisDBConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return parameters; }
        }

        public new NisDBParameterCollection Parameters
        {
            get { return parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return inner.Transaction; }
            set { inner.Transaction = (SqliteTransaction)value; }
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        public override void Prepare()
        {
            inner.Prepare();
        }

        protected override DbParameter CreateDbParameter()
        {
            return new NisDBParameter();
        }

        public override int ExecuteNonQuery()
        {
            BindParameters();
            return inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            BindParameters();
            return inner.ExecuteScalar();
        }

        public new NisDBDataReader ExecuteReader()
        {
            return (NisDBDataReader)ExecuteDbDataReader(CommandBehavior.Default);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            BindParameters();
            return new NisDBDataReader(inner.ExecuteReader(behavior));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>Hands the current parameters and their values to the SQLite command.</summary>
        private void BindParameters()
        {
            inner.Parameters.Clear();
            foreach (DbParameter p in parameters)
            {
                string name = string.IsNullOrEmpty(p.ParameterName) ? null : p.ParameterName;
                var nis = p as NisDBParameter;
                var sp = nis != null && !nis.HasDbType ? new SqliteParameter(name) : new SqliteParameter(name, p.DbType);
                sp.Value = p.Value ?? DBNull.Value;
                inner.Parameters.Add(sp);
            }
        }
    }
}
