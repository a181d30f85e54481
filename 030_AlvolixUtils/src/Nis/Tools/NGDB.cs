using Nis.Data;

namespace Nis.Tools
{
    /// <summary>
    /// An SQLite database file opened for a batch of work. The file is created when it is not
    /// there. The statements run inside one transaction: Commit stores what has run so far and
    /// starts the next one, and Close stores what is left and closes the file.
    /// </summary>
    public class NGDB
    {
        public NisDBConnection dbCon;
        private System.Data.Common.DbTransaction transaction;

        public NGDB(string fileName)
        {
            dbCon = new NisDBConnection("Data Source=" + fileName + ";version=3");
            dbCon.Open();
            transaction = dbCon.BeginTransaction();
        }

        /// <summary>Runs a statement that returns no rows.</summary>
        public void ExecSQL(string sql)
        {
            using (var cmd = new NisDBCommand(sql, dbCon))
            {
                cmd.ExecuteNonQuery();
            }
        }

        public void Commit()
        {
            if (transaction == null)
                return;
            transaction.Commit();
            transaction = dbCon.BeginTransaction();
        }

        /// <summary>Commits what is pending and closes the file; closing twice does nothing.</summary>
        public void Close()
        {
            if (transaction != null)
            {
                transaction.Commit();
                transaction = null;
            }
            dbCon.Close();
        }
    }
}
