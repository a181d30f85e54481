using System.Globalization;

namespace EllaRel.DataAccess.WebAPI
{
    /// <summary>
    /// FormattedPrice for machine-read output: with asDecimal a plain invariant number, never a
    /// fraction such as 10^16; otherwise the controller's own display form.
    /// </summary>
    public static class PriceDisplayControllerExtensions
    {
        public static string FormattedPrice(this PriceDisplayController controller, float? price, bool asDecimal)
        {
            if (!asDecimal || !price.HasValue)
                return controller.FormattedPrice(price);
            return price.Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
