using System;
using System.Data.Common;

namespace Nis.Data
{
    /// <summary>A failure to open or read a database.</summary>
    public class NisDBException : DbException
    {
        public NisDBException(string message) : base(message)
        {
        }

        public NisDBException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
