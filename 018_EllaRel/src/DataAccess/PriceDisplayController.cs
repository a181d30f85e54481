/*
 * Formats a price either as plain text or in fractional form: whole part, a caret, then the
 * fraction count with an optional extra digit. FormattedPrice reads only ShowAsFractional,
 * TickSize, FractionalBase and ConversionFactor.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Nis.Data;
using Nis.Tools;

namespace EllaRel.DataAccess
{
    public class PriceDisplayController
    {
        internal Double TickSize;
        internal int FractionDisplayedID;
        internal int ConversionFactor;
        internal int Divisor;
        internal int DecimalPlaces;
        internal int FractionalPlaces;
        internal bool ShowAsFractional;
        internal int FractionalBase;

        public string FormattedPrice(float? price)
        {
            String result = "";

            // A null price gives the text NULL; without fractional mode the float's own ToString
            // is used.
            if (price == null || price == null || !price.HasValue)
                result = "NULL";
            else if (ShowAsFractional)
            {
                // Rounds to the nearest tick, with half a tick or more rounding up. Example: price
                // 101.5, TickSize 0.03125, FractionalBase 32, ConversionFactor 32 give whole part
                // 101 and fraction floor(0.5*32)=16 padded to two digits, with no extra digit, so
                // 101^16.
                Double valueA = price.Value - (price.Value % TickSize) + ((price.Value % TickSize) < (TickSize / 2) ? 0 : TickSize);
                Double valueI = Math.Truncate(valueA);
                String valueIs = valueI.ToString();
                Double valueF = Math.Floor((valueA - valueI) * FractionalBase);
                // Pad width is the digit count of FractionalBase, e.g. 2 for 32 and 3 for 128.
                int width = (int)Math.Floor((Math.Log10(FractionalBase) + 1));
                String valueFs = valueF.ToString().PadLeft(width, '0');
                String valueExFs = "";
                // For conversion factors 33 to 255, and for 256, a further digit is appended from
                // what remains below one fractional step, keeping only the first character of its
                // formatted value.
                if (ConversionFactor > 32 && ConversionFactor < 256)
                {
                    Double valueEx = ((valueA - valueI - valueF / FractionalBase) * FractionalBase * 10000);
                    valueExFs = valueEx.ToString("F", System.Globalization.CultureInfo.InvariantCulture.NumberFormat).Substring(0, 1);
                }
                else if (ConversionFactor == 256)
                {
                    Double valueEx = ((valueA - valueI - valueF / FractionalBase) * FractionalBase * 8);
                    valueExFs = valueEx.ToString("F", System.Globalization.CultureInfo.InvariantCulture.NumberFormat).Substring(0, 1);
                }
                result = valueIs + "^" + valueFs + valueExFs;
            }
            else
                result = price.Value.ToString();

            return result;
        }
    }
}
