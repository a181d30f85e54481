using System;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// Rounding to a number of significant figures, as the price reads round dividends.
    /// </summary>
    public static class SignificantDigits
    {
        /// <summary>For example Round(1234.567, 5) gives 1234.6; zero stays zero.</summary>
        public static double Round(double value, int digits)
        {
            if (value == 0)
                return 0;
            int power = digits - (int)Math.Ceiling(Math.Log10(Math.Abs(value)));
            double magnitude = Math.Pow(10, power);
            return Math.Round(value * magnitude) / magnitude;
        }
    }
}
