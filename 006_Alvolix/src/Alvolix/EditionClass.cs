using System;
using System.Collections.Generic;
using Alvolix.UnixTzi;

namespace Alvolix
{
    /// <summary>
    /// One database edition of the schedule the login delivers (G.Cfg.PS.Editions): which database
    /// it updates, what it holds, and when the exchange publishes it.
    /// </summary>
    [Serializable]
    public class EditionClass
    {
        public int EditionID;
        public string PrimaryDB = "";
        public string EditionType = "";
        public string EditionText = "";
        public string EditionDescription = "";
        /// <summary>
        /// The edition's contents; '#' marks a line break.
        /// </summary>
        public string KeyContents = "";
        /// <summary>
        /// The days the exchange is closed and the edition is not published (the holidays page).
        /// </summary>
        public List<DateTime> HolidayList = new List<DateTime>();
        /// <summary>
        /// The exchange's time zone, in which ExchangeUpdateDateTime is given.
        /// </summary>
        public TZI ExchangeTZ;
        /// <summary>
        /// The publication time at the exchange; its time of day repeats on each trading day.
        /// </summary>
        public DateTime ExchangeUpdateDateTime;
        /// <summary>
        /// The same publication time on this computer's clock.
        /// </summary>
        public DateTime LocalUpdateDateTime;
        /// <summary>
        /// The delay after publication before the edition can be downloaded.
        /// </summary>
        public int DlOffsetInSeconds;

        /// <summary>
        /// The next time, on this computer's clock, that the edition can be downloaded: the
        /// exchange's publication time of day on the next weekday (exchange time) after now, plus
        /// the download delay.
        /// </summary>
        public DateTime CalcNextDateBasedOnExchangeDate()
        {
            UnixTimeZoneInfo tzi = G.Cfg.Tzi;
            DateTime exchangeNow = tzi.AdjustedExchangeTimeNow(ExchangeTZ);
            DateTime next = exchangeNow.Date + ExchangeUpdateDateTime.TimeOfDay;
            while (next <= exchangeNow || next.DayOfWeek == DayOfWeek.Saturday || next.DayOfWeek == DayOfWeek.Sunday)
            {
                next = next.AddDays(1);
            }
            return tzi.ConvertTime(next, ExchangeTZ, tzi.LocalBias).AddSeconds(DlOffsetInSeconds);
        }
    }
}
