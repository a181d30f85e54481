/*
 * Named uint masks, each picking a fixed group of bits from a 32-bit value.
 */
namespace EllaRel.DataAccess
{
    static class BitwiseConstants
    {
        /// <summary>
        /// These three split a uint into a low 30-bit field and two single top bits; for example,
        /// 0xC0000005 &amp; bits0to29 gives 5.
        /// </summary>
        public const uint bits0to29 = 0x3FFFFFFF;

        public const uint bit30only = 0x40000000;

        public const uint bit31only = 0x80000000;

        /// <summary>
        /// The eight nibble masks from here on each cover four bits and do not overlap.
        /// </summary>
        public const uint bits0to3 = 0x0000000f;

        public const uint bits4to7 = 0x000000f0;

        public const uint bits8to11 = 0x00000f00;

        public const uint bits12to15 = 0x0000f000;

        public const uint bits16to19 = 0x000f0000;

        public const uint bits20to23 = 0x00f00000;

        public const uint bits24to27 = 0x0f000000;

        public const uint bits28to31 = 0xf0000000;
    }
}
