using Nis.Data;

namespace Nis.Tools
{
    /// <summary>
    /// An SQLite database file opened for a batch of work; the file is created when it is not
    /// there. Each statement is stored as it runs (SQLite's autocommit), so no lock is held between
    /// statements: the integration tools read a table through one NGDB while writing rows of the
    /// same file through another.
    /// </summary>
    public class NGDB
    {
        public NisDBConnection dbCon;

        public NGDB(string fileName)
        {
            dbCon = new NisDBConnection("Data Source=" + fileName + ";version=3");
            dbCon.Open();
        }

        /// <summary>Runs a statement that returns no rows.</summary>
        public void ExecSQL(string sql)
        {
            using (var cmd = new NisDBCommand(sql, dbCon))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Marks the end of a batch; every statement has been stored already as it ran.</summary>
        public void Commit()
        {
        }

        /// <summary>Closes the file; closing twice does nothing.</summary>
        public void Close()
        {
            dbCon.Close();
        }
    }
}
