using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// The 8-byte date and record status of every Cobra record and block bound. The low 6 bits
    /// hold the record status (0 to 63). The upper 58 bits hold the date as whole seconds since
    /// 0001-01-01 00:00:00 (DateTime.Ticks / TicksPerSecond), so raw values sort in date order.
    /// Raw 0 is an empty slot (and DateTime.MinValue), ulong.MaxValue an open end date.
    /// Comparisons and equality look at the date only, never at the status bits.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CobraDateTimeRecordstatus : IComparable<CobraDateTimeRecordstatus>, IEquatable<CobraDateTimeRecordstatus>
    {
        const int StatusBits = 6;
        const ulong StatusMask = (1UL << StatusBits) - 1;
        static readonly ulong MaxSeconds = (ulong)(DateTime.MaxValue.Ticks / TimeSpan.TicksPerSecond);

        public ulong raw;

        public CobraDateTimeRecordstatus(ulong raw)
        {
            this.raw = raw;
        }

        public CobraDateTimeRecordstatus(DateTime date) : this(date, 0)
        {
        }

        public CobraDateTimeRecordstatus(DateTime date, int recordstatus)
        {
            raw = ((ulong)(date.Ticks / TimeSpan.TicksPerSecond) << StatusBits) | ((ulong)recordstatus & StatusMask);
        }

        /// <summary>dateOnly drops the time of day before encoding.</summary>
        public CobraDateTimeRecordstatus(DateTime date, bool dateOnly, int recordstatus) : this(dateOnly ? date.Date : date, recordstatus)
        {
        }

        /// <summary>yyyymmdd, as stored in the registry value dbfd.</summary>
        public CobraDateTimeRecordstatus(string yyyymmdd) : this(DateTime.ParseExact(yyyymmdd, "yyyyMMdd", CultureInfo.InvariantCulture))
        {
        }

        /// <summary>The date; the open-end value reads as DateTime.MaxValue.</summary>
        public DateTime DateTime
        {
            get
            {
                ulong seconds = raw >> StatusBits;
                if (seconds > MaxSeconds)
                    return DateTime.MaxValue;
                return new DateTime((long)seconds * TimeSpan.TicksPerSecond);
            }
        }

        public int RecordStatus
        {
            get { return (int)(raw & StatusMask); }
            set { raw = (raw & ~StatusMask) | ((ulong)value & StatusMask); }
        }

        ulong dateBits { get { return raw >> StatusBits; } }

        public int CompareTo(CobraDateTimeRecordstatus other)
        {
            return dateBits.CompareTo(other.dateBits);
        }

        public bool Equals(CobraDateTimeRecordstatus other)
        {
            return dateBits == other.dateBits;
        }

        public override bool Equals(object obj)
        {
            return obj is CobraDateTimeRecordstatus && Equals((CobraDateTimeRecordstatus)obj);
        }

        public override int GetHashCode()
        {
            return dateBits.GetHashCode();
        }

        public override string ToString()
        {
            return DateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "/" + RecordStatus;
        }

        public static bool operator ==(CobraDateTimeRecordstatus a, CobraDateTimeRecordstatus b) { return a.dateBits == b.dateBits; }
        public static bool operator !=(CobraDateTimeRecordstatus a, CobraDateTimeRecordstatus b) { return a.dateBits != b.dateBits; }
        public static bool operator <(CobraDateTimeRecordstatus a, CobraDateTimeRecordstatus b) { return a.dateBits < b.dateBits; }
        public static bool operator >(CobraDateTimeRecordstatus a, CobraDateTimeRecordstatus b) { return a.dateBits > b.dateBits; }
        public static bool operator <=(CobraDateTimeRecordstatus a, CobraDateTimeRecordstatus b) { return a.dateBits <= b.dateBits; }
        public static bool operator >=(CobraDateTimeRecordstatus a, CobraDateTimeRecordstatus b) { return a.dateBits >= b.dateBits; }
    }
}
