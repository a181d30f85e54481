/*
 * Pairs short region codes with Windows time zone IDs, which are held in each member's Description
 * attribute rather than in the member names.
 */
using System.ComponentModel;

namespace Alvolix.UnixTzi
{
    /// <summary>
    /// Members have implicit values from 0 (AUD) to 5 (UTC) in declaration order, so reordering
    /// them changes their numeric values.
    /// </summary>
    public enum TZI
    {
        [Description("AUS Eastern Standard Time")]
        AUD,

        [Description("Eastern Standard Time")]
        USA,

        [Description("South Africa Standard Time")]
        RSA,

        [Description("Singapore Standard Time")]
        SIN,

        [Description("W. Europe Standard Time")]
        EUR,

        [Description("UTC")]
        UTC
    }
}
