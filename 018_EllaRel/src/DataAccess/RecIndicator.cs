/*
 * Holds one dated indicator value, which may be null; the parameterless constructor leaves Date at
 * its default and value null.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// Represents a Indicator record for scripting use.
    /// </summary>
    [ComVisibleAttribute(false)]
    public class RecIndicator
    {
        public DateTime Date;
        public double? value;

        public RecIndicator()
        {
        }

        public RecIndicator(DateTime date, double? val)
        {
            Date = date;
            value = val;
        }
    }
}
