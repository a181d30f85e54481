using System;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// Type of Asset Detail
    /// </summary>
    /// <remarks>For equities, this will be one of AssetEquityDetail group only</remarks>
    /// <seealso cref="AssetEquityDetail"/>
    /// <seealso cref="AssetOptionDetail"/>
    /// <seealso cref="AssetInterestBearingetail"/>
    public enum AssetDetailType
    {
        /// <summary>
        /// Asset Detail Type is Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Asset Detail is an Equity or Trust
        /// </summary>
        AssetEquityDetail = 1,

        /// <summary>
        /// Asset Detail is a Call or Put Option
        /// </summary>
        AssetOptionDetail = 2,

        /// <summary>
        /// Asset Detail is a Government or Corporate bond
        /// </summary>
        AssetInterestBearingetail = 3,

    }
}
