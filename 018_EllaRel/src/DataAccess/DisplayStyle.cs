using System;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// Representation of Security Symbols in GetSymbols and GetSymbolsByCode
    /// </summary>
    public enum DisplayStyle
    {
        /// <summary>
        /// Securities names only eg: Commonwealth Bank
        /// </summary>
        ByName = 0,

        /// <summary>
        /// Security Symbols only eg: $AORD
        /// </summary>
        BySymbol = 1,

        /// <summary>
        /// Names before Codes - eg: Commonwealth Bank ($AORD)
        /// </summary>
        ByNameThenSymbol = 2,

        /// <summary>
        /// Symbols before Names - eg: $AORD (Commonwealth Bank)
        /// </summary>
        BySymbolThenName = 3,

        /// <summary>
        /// Security Symbols only eg: $AORD (Obsolate - use BySymbol)
        /// </summary>
        [Obsolete("Use BySmybol instead")]
        ByCode = 1,

        /// <summary>
        /// Names before Codes - eg: Commonwealth Bank ($AORD) (Obsolate - use ByNameThenSymbol)
        /// </summary>
        [Obsolete("Use ByNameThenSymbol instead")]
        ByNameThenCode = 2,
        
        /// <summary>
        /// Symbols before Names - eg: $AORD (Commonwealth Bank)(Obsolate - use BySymbolThenName)
        /// </summary>
        [Obsolete("Use BySymbolThenName instead")]
        ByCodeThenName =3,
    }
}
