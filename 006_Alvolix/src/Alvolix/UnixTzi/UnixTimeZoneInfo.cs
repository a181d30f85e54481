/*
 * Keeps a table of named time-zone offsets and uses it to convert times and to give corrected
 * "now" values. The constructor fills the table once from per-user registry values, one per TZI
 * member, and reads a clock-correction offset. Every later lookup and conversion uses that table.
 * A zone that is not found gives a zero offset, so it acts like UTC. The Adjusted* values add the
 * correction offset to the system clock before any zone offset is applied.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Alvolix.Utils;
using System.ComponentModel;

namespace Alvolix.UnixTzi
{
    public class UnixTimeZoneInfo
    {
        /// <summary>
        /// Local offset from UTC, taken once at construction, so a later change of system zone or
        /// daylight saving is not picked up.
        /// </summary>
        private TimeSpan m_LocalBias = TimeSpan.FromSeconds(0);
        /// <summary>
        /// Correction added to every Adjusted* time; it stays zero when no valid setting is stored.
        /// </summary>
        public TimeSpan TimeError = TimeSpan.FromSeconds(0);

        /// <summary>
        /// One loaded zone: its enum member, the name used to find it, and its offset from UTC.
        /// </summary>
        private class TzRec
        {
            public TZI Tzi;
            public string Description;
            public TimeSpan Bias;
            public TzRec(TZI tzi, string description, TimeSpan bias)
            {
                Tzi = tzi;
                Description = description;
                Bias = bias;
            }
        }

        private class TziList : List<TzRec>
        {
            /// <summary>
            /// A zone that is not in the list gives a zero offset, the same as UTC.
            /// </summary>
            public TimeSpan GetBias(TZI tzi)
            {
                TimeSpan r = TimeSpan.FromTicks(0);
                if (Count > 0)
                {
                    TzRec rec = Find(delegate(TzRec x) { return x.Tzi.Equals(tzi); });
                    if (rec != null)
                    {
                        r = rec.Bias;
                    }
                }
                return r;
            }

            public TimeSpan GetBias(string tzName)
            {
                TimeSpan r = TimeSpan.FromTicks(0);
                // Name matching ignores case, so "aud" and "AUD" find the same record.
                TzRec rec = Find(delegate(TzRec x) { return x.Description.Equals(tzName, StringComparison.InvariantCultureIgnoreCase); });
                if (rec != null)
                {
                    r = rec.Bias;
                }
                return r;
            }
        }

        private TziList tzList = new TziList();

        public UnixTimeZoneInfo()
        {
            // Rounds to whole minutes to drop the tiny gap between the two clock reads, e.g.
            // 599.9997 minutes becomes 600.
            m_LocalBias = TimeSpan.FromMinutes(Math.Round((DateTime.Now - DateTime.UtcNow).TotalMinutes, 0));
            // A text that TimeSpan.Parse rejects is ignored, and TimeError stays zero.
            string stErr = (string)NduRegFuncs.ReadNduTradApps("timeerror", "");
            if (stErr.Length > 0)
            {
                try
                {
                    TimeError = TimeSpan.Parse(stErr);
                }
                catch { }
            }

            try
            {
                string keyName = @"software\ndu\" + GlobalProcs.NduFlavorName + @"\tzi";
                RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName);
                if (key != null)
                {
                    // The enum member's Description text is the registry value name, and the same
                    // text becomes the record's Description for name lookups.
                    foreach (TZI tz in Enum.GetValues(typeof(TZI)))
                    {
                        string name = getEnumDesc(tz);
                        TimeSpan res = TimeSpan.FromTicks(0);
                        // UTC is never read from the registry; its offset is always zero.
                        if (!tz.Equals(TZI.UTC))
                        {
                            // The value must hold an int count of minutes. A missing or non-int
                            // value throws, and loading stops with the records added so far kept.
                            res = TimeSpan.FromMinutes((int)key.GetValue(name));
                        }
                        TzRec r = new TzRec(tz, name, res);
                        tzList.Add(r);
                    }
                    key.Close();
                }
            }
            catch { }
        }

        public TimeSpan LocalBias
        {
            get
            {
                return m_LocalBias;
            }
        }

        public DateTime ConvertTime(DateTime time, TimeSpan bias1, TimeSpan bias2)
        {
            // Moves a time from the zone with offset bias1 to the zone with offset bias2. For
            // example, with bias1 +600 min and bias2 −300 min, 10:00 moves back 900 minutes to
            // 19:00 the day before. The DateTime Kind is kept as it is.
            return time.Add(bias2 - bias1);
        }

        public DateTime ConvertTime(DateTime time, TZI tz1, TimeSpan bias2)
        {
            TimeSpan bias1 = tzList.GetBias(tz1);
            return ConvertTime(time, bias1, bias2);
        }

        public DateTime ConvertTime(DateTime time, TimeSpan bias1, TZI tz2)
        {
            TimeSpan bias2 = tzList.GetBias(tz2);
            return ConvertTime(time, bias1, bias2);
        }

        public DateTime ConvertTime(DateTime time, TZI tz1, TZI tz2)
        {
            TimeSpan bias1 = tzList.GetBias(tz1);
            TimeSpan bias2 = tzList.GetBias(tz2);
            return ConvertTime(time, bias1, bias2);
        }

        public TimeSpan GetBias(TZI tzi)
        {
            return tzList.GetBias(tzi);
        }

        public TimeSpan GetBias(String tzName)
        {
            return tzList.GetBias(tzName);
        }

        public DateTime AdjustedLocalTimeNow
        {
            get
            {
                return (DateTime.Now).Add(TimeError);
            }
        }

        public DateTime AdjustedUtcTimeNow
        {
            get
            {
                return (DateTime.UtcNow).Add(TimeError);
            }
        }

        /// <summary>
        /// UTC now plus the correction and the zone's stored offset in minutes; no other rule is
        /// applied to that offset.
        /// </summary>
        public DateTime AdjustedExchangeTimeNow(TZI tzi)
        {
            return AdjustedUtcTimeNow.Add(GetBias(tzi));
        }

        public DateTime AdjustedSydneyTimeNow
        {
            get
            {
                return AdjustedExchangeTimeNow(TZI.AUD);
            }
        }

        public DateTime AdjustedNewYorkTimeNow
        {
            get
            {

                return AdjustedExchangeTimeNow(TZI.USA);
            }
        }

        public DateTime AdjustedSouthAfricaTimeNow
        {
            get
            {
                return AdjustedExchangeTimeNow(TZI.RSA);
            }
        }

        public TZI GetTZI(String description)
        {
            TzRec r = tzList.Find(delegate(TzRec x) { return x.Description.Equals(description, StringComparison.InvariantCultureIgnoreCase); });
            if (r != null)
            {
                return r.Tzi;
            }
            // An unknown name, or an empty table, maps to UTC.
            return TZI.UTC;
        }

        public string GetDesription(TZI tzi)
        {
            TzRec r = tzList.Find(delegate(TzRec x) { return x.Tzi.Equals(tzi); });
            // Falls back to the enum's own description when the table has no record, e.g. after
            // the registry key failed to load.
            return r != null ? r.Description : getEnumDesc(tzi);
        }

        private string getEnumDesc(Enum e)
        {
            // Reads the Description attribute on the enum field of the same name, and returns the
            // member name when the field has none.
            DescriptionAttribute[] da = (DescriptionAttribute[])e.GetType().GetField(e.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (da.Length > 0)
            {
                return da[0].Description;
            }
            else
            {
                return e.ToString();
            }
        }
    }
}
