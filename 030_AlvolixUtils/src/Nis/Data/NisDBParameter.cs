using System.Data;
using System.Data.Common;

namespace Nis.Data
{
    /// <summary>
    /// A command parameter: unnamed for a "?" in the SQL (bound by position) or named ("@name").
    /// </summary>
    public class NisDBParameter : DbParameter
    {
        private DbType dbType = DbType.String;
        private bool dbTypeSet;

        public NisDBParameter()
        {
        }

        public NisDBParameter(DbType dbType)
        {
            DbType = dbType;
        }

        public NisDBParameter(string name, DbType dbType)
        {
            ParameterName = name;
            DbType = dbType;
        }

        public NisDBParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public override DbType DbType
        {
            get { return dbType; }
            set { dbType = value; dbTypeSet = true; }
        }

        /// <summary>Whether a type was given; without one the value's own type decides how it binds.</summary>
        internal bool HasDbType
        {
            get { return dbTypeSet; }
        }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = "";
        public override string SourceColumn { get; set; } = "";
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }
        public override int Size { get; set; }

        public override void ResetDbType()
        {
            dbType = DbType.String;
            dbTypeSet = false;
        }
    }
}
