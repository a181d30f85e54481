using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace Nis.Data
{
    /// <summary>
    /// A connection to an SQLite database file, e.g. "Data Source=C:\data\core.ngdb;version=3".
    /// It runs on Mono's Mono.Data.Sqlite over the system's libsqlite3.
    /// </summary>
    public class NisDBConnection : DbConnection
    {
        internal readonly SqliteConnection Inner;

        public NisDBConnection(string connectionString)
        {
            Inner = new SqliteConnection(LocalPaths(connectionString));
        }

        /// <summary>The version of the SQLite library underneath.</summary>
        public string DllVersion
        {
            get { return Inner.ServerVersion; }
        }

        public override string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = LocalPaths(value); }
        }

        public override string Database
        {
            get { return Inner.Database; }
        }

        public override string DataSource
        {
            get { return Inner.DataSource; }
        }

        public override string ServerVersion
        {
            get { return Inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return Inner.State; }
        }

        public override void Open()
        {
            Inner.Open();
        }

        public override void Close()
        {
            Inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            Inner.ChangeDatabase(databaseName);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return Inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new NisDBCommand("", this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The native library opens the file itself, past Mono's path mapping, so where the
        /// directory separator is '/' the Windows separators in the path are turned round.
        /// </summary>
        private static string LocalPaths(string connectionString)
        {
            if (connectionString == null || Path.DirectorySeparatorChar == '\\')
                return connectionString;
            return connectionString.Replace('\\', '/');
        }
    }
}
