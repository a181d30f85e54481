/*
 * Subscription defaults: from six months before construction until construction time, marked as
 * trial.
 */
using System;
using System.Runtime.InteropServices;

namespace EllaRel.DataAccess
{
    [ComVisibleAttribute(false)]
    internal class SubsInfo
    {
        public DateTime StartSubs = DateTime.Now.AddMonths(-6);
        public DateTime EndSubs = DateTime.Now;
        public bool Trial = true;
    }
}
