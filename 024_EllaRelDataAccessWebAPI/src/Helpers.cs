using System;
using System.Collections.Generic;
using System.Globalization;

namespace EllaRel.DataAccess.WebAPI
{
    /// <summary>
    /// The controllers' shared steps: a route's symbol to its asset id, and the date words.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// The asset id and symbol of a symbol, or of an asset id given as a number; (0, symbol)
        /// when neither is known.
        /// </summary>
        public static (int assetid, string symbol) DetermineAssetidSymbol(string symbol)
        {
            var (result, assetid) = Api.GetAssetId(symbol);
            if (result.IsSuccess() && assetid != 0)
                return (assetid, symbol);
            if (int.TryParse(symbol, out assetid))
            {
                string known = Api.GetSymbol(assetid);
                if (!string.IsNullOrEmpty(known))
                    return (assetid, known);
            }
            return (0, symbol);
        }

        /// <summary>
        /// Start and end dates: today, yesterday, weekago, monthago, yearago, or a date.
        /// </summary>
        public static (DateTime start, DateTime end) parse_start_end(string start, string end)
        {
            return (ParseDate(start), ParseDate(end));
        }

        static DateTime ParseDate(string date)
        {
            switch (date.ToLowerInvariant())
            {
                case "today": return DateTime.Today;
                case "yesterday": return DateTime.Today.AddDays(-1);
                case "weekago": return DateTime.Today.AddDays(-7);
                case "monthago": return DateTime.Today.AddMonths(-1);
                case "yearago": return DateTime.Today.AddYears(-1);
            }
            return DateTime.Parse(date, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A library value that is null or empty when not found, with its result.
        /// </summary>
        public static (OperationResult, string) Found(string value)
        {
            return (string.IsNullOrEmpty(value) ? OperationResult.ErrorAccessingItem : OperationResult.Success, value);
        }

        public static (OperationResult, T) Found<T>(T value)
        {
            return (EqualityComparer<T>.Default.Equals(value, default(T)) ? OperationResult.ErrorAccessingItem : OperationResult.Success, value);
        }
    }
}
