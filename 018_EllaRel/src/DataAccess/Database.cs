using System.ComponentModel;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// The list of available databases.
    /// 
    /// Note this doesnt indicate the date range of the database
    ///
    /// The old databases (obsolete) are there for backwards compat.
    /// Daily only databases are not listed here - these are available via pre-2017 data pack only.
    /// </summary>
    public enum Database
    {
        /// <summary>
        /// ASX stocks - OBSOLETE
        /// </summary>
        [Description("ASX Equities (obsolete - use au instead)")]
        asx = 0,

        /// <summary>
        /// ASX Indices - OBSOLETE
        /// </summary>
        [Description("ASX Indices (obsolete - use auindex instead)")]
        asxindex = 1,

        /// <summary>
        /// ASX Warrants - OBSOLETE
        /// </summary>
        [Description("ASX Warrants (obsolete - use auwarrant instead)")]
        asxwarrant = 2,

        /// <summary>
        /// ASX ETOS - OBSOLETE
        /// </summary>
        [Description("ASX ETOs (obsolete - use aueto instead)")]
        asxeto = 3,

        /// <summary>
        /// US (listed)
        /// </summary>
        [Description("US Equities")]
        us = 4,
        /// <summary>
        /// Forex
        /// </summary>
        [Description("Forex Spot")]
        forex = 5,
        /// <summary>
        /// Continuous Futures 
        /// </summary>
        [Description("Continuous Futures")]
        contfuture = 6,
        /// <summary>
        /// Cash/Forward
        /// </summary>
        [Description("Cash Commodities")]
        cashforward = 7,
        /// <summary>
        /// World Indices
        /// </summary>
        [Description("World Indices")]
        worldindex = 8,

        /// <summary>
        /// JSE Main Board
        /// </summary>
        [Description("JSE Equities")]
        jse = 9,
        /// <summary>
        /// JSE Indices
        /// </summary>
        [Description("JSE Indices")]
        jseindex = 10,

        /// <summary>
        /// ASX Delisted stocks
        /// </summary>
        [Description("AU Equities Delisted")]
        asxdelisted = 11,

        /// <summary>
        /// US Delisted
        /// </summary>
        [Description("US Equities Delisted")]
        usdelisted = 12,

        /// <summary>
        /// SGX Delisted
        /// </summary>
        [Description("SGX Equities Delisted")]
        sgxdelisted = 13,

        /// <summary>
        /// JSE Delisted
        /// </summary>
        [Description("JSE Equities Delisted")]
        jsedelisted = 14,

        /// <summary>
        /// UK Listed
        /// </summary>
        [Description("UK Equities")]
        uk = 15,
        /// <summary>
        /// UK Indices
        /// </summary>
        [Description("UK Indices")]
        ukindex = 16,
        /// <summary>
        /// UK Delisted
        /// </summary>
        [Description("LSE Equities Delisted")]
        lsedelisted = 17,
        /// <summary>
        /// US Indices
        /// </summary>
        [Description("US Indices")]
        usindex = 18,
        /// <summary>
        /// AU Extras
        /// </summary>
        [Description("AU Extras")]
        asxextras = 19,
        /// <summary>
        /// US Extras
        /// </summary>
        [Description("US Extras")]
        usextras = 20,
        /// <summary>
        /// Futures
        /// </summary>
        [Description("Futures")]
        future = 21,

        /// <summary>
        /// Canadia TSX
        /// </summary>
        [Description("CA Equities")]
        ca = 22,
        /// <summary>
        /// Canadian Indices
        /// </summary>
        [Description("CA Indices")]
        caindex = 23,
        /// <summary>
        /// LSE Extras
        /// </summary>
        [Description("LSE Extras")]
        lseextras = 24,
        /// <summary>
        /// Canadia TSX Extras
        /// </summary>
        [Description("CA Extras")]
        caextras = 25,
        /// <summary>
        /// JSE Extras
        /// </summary>
        [Description("JSE Extras")]
        jseextras = 26,
        /// <summary>
        /// Alvolix Test
        /// </summary>
        [Description("Alvolix Test")]
        alvolixtest = 27,
        /// <summary>
        /// Alvolix Collect database for All Inclusive Constituency Files
        /// </summary>
        [Description("Alvolix Collect")]
        alvolixcollect = 28,
        /// <summary>
        /// Singapore listed - SGX
        /// </summary>
        [Description("SGX Equities")]
        sgx = 29,
        /// <summary>
        /// Singapore Indexes - SGX Listed
        /// </summary>
        [Description("SGX Indices")]
        sgxindex = 30,

        /// <summary>
        /// Economic statistics
        /// </summary>
        [Description("Economic")]
        economic = 31,

        /// <summary>
        /// Alvolix_au
        /// </summary>
        [Description("AU Equities")]
        au = 32,

        /// <summary>
        /// Alvolix_auindex
        /// </summary>
        [Description("AU Indices")]
        auindex = 33,
        
        /// <summary>
        /// Alvolix_auwarrant
        /// </summary>
        [Description("AU Warrants")]
        auwarrant = 34,

        /// <summary>
        /// Alvolix_aueto
        /// </summary>
        [Description("AU ETOs")]
        aueto = 35,

        /// <summary>
        /// Alvolix_worldindexex
        /// </summary>
        [Description("World Indices Extended")]
        worldindexext = 36,

        [Description("Sharadar Equities")]
        Sharadar_Equities = 37,
        [Description("Sharadar Equities Unadjusted")]
        Sharadar_Equities_Unadjusted = 38,
        [Description("Sharadar Equities OTC")]
        Sharadar_Equities_OTC = 39,
        [Description("Sharadar Equities OTC Unadjusted")]
        Sharadar_Equities_OTC_Unadjusted = 40,
        [Description("FireAnt SlickCharts Combined")]
        FireAntSlickCharts_Combined = 41,
        [Description("FireAnt SlickCharts Combined Unadjusted")]
        FireAntSlickCharts_Combined_Unadjusted = 42,

        [Description("CA Equities Delisted")]
        cadelisted = 43,

        // The exporter's database groups (switched on by its folder splitting).
        [Description("Securities History")]
        SecuritiesHistory = 44,
        [Description("Securities Extended History")]
        SecuritiesExtendedHistory = 45,
        [Description("Equity CFD History")]
        EquityCFDHistory = 46,
        [Description("Nordic No CFDs History")]
        NordicNoCFDsHistory = 47,
        [Description("Indices")]
        Indices = 48,
        [Description("Indices CFDs")]
        IndicesCFDs = 49,
        [Description("Fundamentals Equities")]
        FundamentalsEquities = 50,
        [Description("Commodity Cash History")]
        CommodityCashHistory = 51,

        /// <summary>
        /// A name that matches no database (Api.GetDatabaseFromName).
        /// </summary>
        [Description("Invalid")]
        Invalid = -1,

        /// <summary>
        /// The updater's answer for a subscribed name that matches no database (MainForm's task wizard).
        /// </summary>
        [Description("ERR")]
        ERR = -2,

        /// <summary>
        /// Reserved and never used.
        /// </summary>
        [Description("ZERO")]
        zero = 0xffff
    }

}
