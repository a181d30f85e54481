using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

// Manager for prices, dilutions, further data items.

namespace EllaRel.DataAccess
{
    public partial class DBBase
    {
        /// <summary>
        /// The lookup ignores case, so "$spx" and "$SPX" find the same id. Many keys map to one id:
        /// the tickers, total-return and equal-weight variants, and the plain names of a single
        /// index all share its membership history. A duplicate key in this initializer throws when
        /// the type initializes, and keys that differ only in case count as duplicates.
        /// </summary>
        static Dictionary<String, int> HICDict = new System.Collections.Generic.Dictionary<String, int>(StringComparer.OrdinalIgnoreCase) 
        {
            {"$SPX", 392},
            {"$SPXEW", 392},
            {"$SPXEWTR", 392},
            {"$SPXTR", 392},
            {"S&P 500", 392},
            {"S&P 500 Composite", 392},

            {"$SPTSXESG", 2715909},
            {"$SPTSXESGTR", 2715909},
            {"S&P/TSX Composite ESG", 2715909},

            {"$SPESG", 2719277},
            {"$SPESGTR", 2719277},
            {"$SPXESG", 2719277},
            {"$SPXESGTR", 2719277},
            {"S&P 500 ESG", 2719277},

            {"$COMP", 323},
            {"$XCMP", 323},
            {"Nasdaq Composite", 323},

            {"$NYA", 334},
            {"$NYATR", 334},
            {"NYSE Composite", 334},

            {"$NZ10", 3795505},
            {"$NZ10TR", 3795505},
            {"S&P/NZX 10", 3795505},

            {"$NZ20", 3795506},
            {"$NZ20TR", 3795506},
            {"S&P/NZX 20", 3795506},

            {"$NZ50", 3795507},
            {"$NZ50TR", 3795507},
            {"S&P/NZX 50", 3795507},

            {"$NZMC", 3795509},
            {"$NZMCTR", 3795509},
            {"S&P/NZX MidCap", 3795509},

            {"$NZSC", 3795510},
            {"$NZSCTR", 3795510},
            {"S&P/NZX SmallCap", 3795510},

            {"$IXBT", 322},
            {"$IXBTTR", 322},
            {"$NBI", 322},
            {"$NBITR", 322},
            {"Nasdaq Biotechnology", 322},
            {"Nasdaq Biotech", 322},

            {"$NBIJR", 2682658},
            {"$NBIJRTR", 2682658},
            {"Nasdaq Junior Biotechnology", 2682658},
            {"Nasdaq Junior Biotech", 2682658},

            {"$SOX", 355},
            {"$SOXTR", 355},
            {"$XSOX", 355},
            {"PHLX Semiconductor Sector", 355},

            {"$NDX", 320},
            {"$NDXTR", 320},
            {"$NDXE", 320},
            {"$NDXETR", 320},
            {"$NETR", 320},
            {"Nasdaq-100", 320},
            {"Nasdaq 100", 320},

            {"$QNET", 458540},
            {"$QNETTR", 458540},
            {"Nasdaq Internet", 458540},

            {"$NDXT", 219256},
            {"$NDXTTR", 219256},
            {"$NTTR", 219256},
            {"Nasdaq-100 Technology Sector", 219256},
            {"Nasdaq-100 Technology", 219256},
            {"Nasdaq 100 Technology Sector", 219256},
            {"Nasdaq 100 Technology", 219256},

            {"$N1-200", 2976144},
            {"$N200", 2976144},
            {"$N200TR", 2976144},
            {"Nasdaq-200", 2976144},
            {"Nasdaq-100 + Next Generation 100 Superset", 2976144},
            {"Nasdaq 100 + Next Generation 100 Superset", 2976144},

            {"$N1-150", 2989397},
            {"$N150", 2989397},
            {"$N150TR", 2989397},
            {"Nasdaq-150", 2989397},
            {"Nasdaq 150 (Inferred)", 2989397},
            {"Nasdaq-100 + Q-50 Superset", 2989397},
            {"Nasdaq 100 + Q-50 Superset", 2989397},

            {"$NGX", 2723192},
            {"$NGXTR", 2723192},
            {"$NGXE", 2723192},
            {"$NGXETR", 2723192},
            {"Nasdaq Next Generation 100", 2723192},

            {"$NXTQ", 876489},
            {"$NXTQTR", 876489},
            {"$NXTQE", 876489},
            {"$NXTQETR", 876489},
            {"Nasdaq Q-50", 876489},
            {"Nasdaq Q 50", 876489},
            {"Nasdaq Q50", 876489},

            {"$DJI", 286},
            {"$DJIEW", 286},
            {"$DJIEWTR", 286},
            {"$DJITR", 286},
            {"$DJIT", 286},
            {"DJI", 286},
            {"DJIA", 286},
            {"Dow Jones Industrial Average", 286},

            {"$DJT", 290},
            {"$DJTTR", 290},
            {"DJT", 290},
            {"DJTA", 290},
            {"Dow Jones Transportation Average", 290},

            {"$DJU", 292},
            {"$DJUTR", 292},
            {"DJU", 292},
            {"DJUA", 292},
            {"Dow Jones Utility Average", 292},

            {"$DJC", 279},
            {"$DJCTR", 279},
            {"DJC", 279},
            {"DJCA", 279},
            {"Dow Jones Composite Average", 279},

            {"$RUA", 363},
            {"$RUATR", 363},
            {"Russell 3000", 363},

            {"$RUT", 360},
            {"$RUTTR", 360},
            {"Russell 2000", 360},

            {"$RUI", 357},
            {"$RUITR", 357},
            {"Russell 1000", 357},

            {"MajorExchange", 32},

            {"$RMC", 306},
            {"$RMCTR", 306},
            {"Russell Mid Cap", 306},

            {"$RUMIC", 399792},
            {"$RUMICTR", 399792},
            {"Russell Micro Cap", 399792},

            {"$RSCC", 884089},
            {"$RSCCTR", 884089},
            {"Russell Small Cap Completeness", 884089},

            {"Russell 3000E", 2976143},
            {"Russell 3000E (Inferred)", 2976143},
            {"$R3000E", 2976143},
            {"Russell 1000 + 2000 + Micro Cap Superset", 2976143},
            {"Russell 3000 + Micro Cap Superset", 2976143},
            {"$R1-4000", 2976143},

            {"Russell 2000 + Micro Cap Superset", 3088727},
            {"$R1001-4000", 3088727},

            {"Russell Top 200", 607996},
            {"$RT200", 607996},
            {"$RT200TR", 607996},

            {"$RULTRAMC", 2976145},
            {"Russell Ultra Micro Cap", 2976145},
            {"Russell Ultra Micro Cap (Inferred)", 2976145},
            {"Russell Micro Cap excl Russell 2000", 2976145},
            {"$R3001-4000", 2976145},
            {"$R3001 4000", 2976145},

            {"$RUT.btm.1000", 2976142},
            {"Russell 2000 bottom 1000", 2976142},
            {"$R2001-3000", 2976142},

            {"S&P 900", 625},
            {"$SP900", 625},
            {"$SP900TR", 625},

            {"S&P 1000", 2185090},
            {"$SP1000", 2185090},
            {"$SP1000TR", 2185090},

            {"$MID", 631},
            {"$MIDEWI", 631},
            {"$MIDTR", 631},
            {"S&P Mid Cap 400", 631},
            {"S&P 400 Mid Cap", 631},
            {"S&P 400", 631},

            {"$SML", 633},
            {"$SMLEWI", 633},
            {"$SMLTR", 633},
            {"S&P Small Cap 600", 633},
            {"S&P 600 Small Cap", 633},
            {"S&P 600", 633},

            {"$SP1500", 202563},
            {"$SP1500TR", 202563},
            {"S&P Composite 1500", 202563},
            {"S&P Super Composite", 202563},
            {"S&P Super Composite 1500", 202563},
            {"S&P 1500", 202563},

            {"$SP101-500", 2976141},
            {"$SP101 500", 2976141},
            {"$SPX.ex.OEX", 2976141},
            {"S&P 500 excl S&P 100", 2976141},

            {"$OEX", 388},
            {"$OEXEW", 388},
            {"$OEXEWTR", 388},
            {"$OEXTR", 388},
            {"S&P 100", 388},

            {"$SPDAUDP", 749800},
            {"$SPDAUDT", 749800},
            {"$SPDAUDTR", 749800},
            {"S&P 500 Dividend Aristocrats", 749800},

            {"$XAO", 14681 },
            {"$XAOA", 14681 },
            {"$XAO.au", 14681 },
            {"$XAOA.au", 14681 },
            {"All Ordinaries", 14681 },
            {"S&P/ASX All Ordinaries", 14681 },
            {"ASX All Ordinaries", 14681 },

            {"$XJO", 14702 },
            {"$XJOA", 14702 },
            {"$XJO.au", 14702 },
            {"$XJOA.au", 14702 },
            {"S&P/ASX 200", 14702 },

            {"$XKO", 14706 },
            {"$XKOA", 14706 },
            {"$XKO.au", 14706 },
            {"$XKOA.au", 14706 },
            {"S&P/ASX 300", 14706 },

            {"$XTO", 14725 },
            {"$XTOA", 14725 },
            {"$XTO.au", 14725 },
            {"$XTOA.au", 14725 },
            {"S&P/ASX 100", 14725 },

            {"$XFL", 14695 },
            {"$XFLA", 14695 },
            {"$XFL.au", 14695 },
            {"$XFLA.au", 14695 },
            {"S&P/ASX 50", 14695 },

            {"$XTL", 14724 },
            {"$XTLA", 14724 },
            {"$XTL.au", 14724 },
            {"$XTLA.au", 14724 },
            {"S&P/ASX 20", 14724 },

            {"$XTX", 2630114 },
            {"$XTXA", 2630114 },
            {"$XTX.au", 2630114 },
            {"$XTXA.au", 2630114 },
            {"S&P/ASX All Technology", 2630114 },

            {"$XDI", 516438 },
            {"$XDIA", 516438 },
            {"$XDI.au", 516438 },
            {"$XDIA.au", 516438 },
            {"S&P/ASX Dividend Opportunities", 516438 },

            {"$XMD", 14709 },
            {"$XMDA", 14709 },
            {"$XMD.au", 14709 },
            {"$XMDA.au", 14709 },
            {"S&P/ASX Mid Cap 50", 14709 },

            {"S&P/ASX 300 excl S&P/ASX 50", 2976146 },
            {"$XKO.ex.XFL.au", 2976146 },
            {"$XKO.ex.XFL", 2976146 },
            {"$SPASX51-300.au", 2976146 },
            {"$SPASX51-300", 2976146 },

            {"S&P/ASX 300 excl S&P/ASX 200", 2976147},
            {"$XKO.ex.XJO.au", 2976147},
            {"XKO.ex.XJO", 2976147},
            {"$SPASX201-300.au", 2976147 },
            {"$SPASX201-300", 2976147 },

            {"All Ordinaries excl S&P/ASX 100", 2989233 },
            {"$XAO.ex.XTO.au", 2989233 },
            {"$XAO.ex.XTO", 2989233 },
            {"$SPASX101-500.au", 2989233 },
            {"$SPASX101-500", 2989233 },

            {"All Ordinaries excl S&P/ASX 200", 2989232},
            {"$XAO.ex.XJO.au", 2989232},
            {"$XAO.ex.XJO", 2989232},
            {"$SPASX201-500.au", 2989232},
            {"$SPASX201-500", 2989232},

            {"All Ordinaries excl S&P/ASX 300", 2989231 },
            {"$XAO.ex.XKO.au", 2989231 },
            {"$XAO.ex.XKO", 2989231 },
            {"$SPASX301-500.au", 2989231 },
            {"$SPASX301-500", 2989231 },

            {"S&P/ASX Small Ordinaries", 14720 },
            {"$XSO.au", 14720 },
            {"$XSO", 14720 },

            {"$SPTSX", 540631 },
            {"$SPTSXTR", 540631 },
            {"$SPTSX.ca", 540631 },
            {"$SPTSXTR.ca", 540631 },
            {"S&P/TSX Composite", 540631 },

            {"$SPTSX60", 406973 },
            {"$SPTSX60TR", 406973 },
            {"$SPTSX60.ca", 406973 },
            {"$SPTSX60TR.ca", 406973 },
	        {"$SPTSX60EW.ca", 406973 },
	        {"$SPTSX60EWTR.ca", 406973 },
            {"S&P/TSX 60", 406973 },

            {"$SPTSXSC", 872772 },
            {"$SPTSXSCTR", 872772 },
            {"$SPTSXSC.ca", 872772 },
            {"$SPTSXSCTR.ca", 872772 },
            {"S&P/TSX Small Cap", 872772 },

            {"$SPTSXDATR.ca", 877458 },
            {"$SPTSXDATR", 877458 },
            {"$SPTSXDA", 877458 },
            {"$SPTSXDA.ca", 877458 },
            {"S&P/TSX Canada Dividend Aristocrats", 877458 },
            {"S&P/TSX Canadian Dividend Aristocrats", 877458 },
            {"S&P/TSX Dividend Aristocrats", 877458 },

            {"$SPTSXC.ca", 872771 },
            {"$SPTSXCTR.ca", 872771 },
            {"$SPTSXC", 872771 },
            {"$SPTSXCTR", 872771 },
            {"S&P/TSX Completion", 872771 },

            {"S&P/TSX Mid Cap (Inferred)", 2976148 },
            {"S&P/TSX Mid Cap", 2976148 },
            {"$SPTSXMC.ca", 2976148 },
            {"$SPTSXMCTR.ca", 2976148 },

            { "SPAC", 3387617},
            { "BlankCheckCompany", 3387617},
            { "BCC", 3387617},

            { "S&P 500 Health Care Sector Index", 484},
            { "$SPXA", 484},
            { "$SPXATR", 484},

            { "S&P 500 Consumer Discretionary Sector Index", 480},
            { "$SPXD", 480},
            { "$SPXDTR", 480},

            { "S&P 500 Energy Sector Index", 482},
            { "$SPXE", 482},
            { "$SPXETR", 482},

            { "S&P 500 Financials Sector Index", 483},
            { "$SPXF", 483},
            { "$SPXFTR", 483},

            { "S&P 500 Industrials Sector Index", 485},
            { "$SPXI", 485},
            { "$SPXITR", 485},

            { "S&P 500 Communication Services Sector Index", 488},
            { "$SPXL", 488},
            { "$SPXLTR", 488},

            { "S&P 500 Materials Sector Index", 487},
            { "$SPXM", 487},
            { "$SPXMTR", 487},

            { "S&P 500 Real Estate Sector Index", 2207228},
            { "$SPXR", 2207228},
            { "$SPXRTR", 2207228},

            { "S&P 500 Consumer Staples Sector Index", 481},
            { "$SPXS", 481},
            { "$SPXSTR", 481},

            { "S&P 500 Information Technology Sector Index", 486},
            { "$SPXT", 486},
            { "$SPXTTR", 486},

            { "S&P 500 Utilities Sector Index", 489},
            { "$SPXU", 489},
            { "$SPXUTR", 489},

            { "S&P 1500 Health Care Sector Index", 873131},
            { "$SP1500A", 873131},
            { "$SP1500ATR", 873131},

            { "S&P 1500 Consumer Discretionary Sector Index", 873187},
            { "$SP1500D", 873187},
            { "$SP1500DTR", 873187},

            { "S&P 1500 Energy Sector Index", 873195},
            { "$SP1500E", 873195},
            { "$SP1500ETR", 873195},

            { "S&P 1500 Financials Sector Index", 837211},
            { "$SP1500F", 837211},
            { "$SP1500FTR", 837211},

            { "S&P 1500 Industrials Sector Index", 837238},
            { "$SP1500I", 837238},
            { "$SP1500ITR", 837238},

            { "S&P 1500 Communication Services Sector Index", 837254},
            { "$SP1500L", 837254},
            { "$SP1500LTR", 837254},

            { "S&P 1500 Materials Sector Index", 837259},
            { "$SP1500M", 837259},
            { "$SP1500MTR", 837259},

            { "S&P 1500 Real Estate Sector Index", 2207225},
            { "$SP1500R", 2207225},
            { "$SP1500RTR", 2207225},

            { "S&P 1500 Consumer Staples Sector Index", 873306},
            { "$SP1500S", 873306},
            { "$SP1500STR", 873306},

            { "S&P 1500 Information Technology Sector Index", 873315},
            { "$SP1500T", 873315},
            { "$SP1500TTR", 873315},

            { "S&P 1500 Utilities Sector Index", 873338},
            { "$SP1500U", 873338},
            { "$SP1500UTR", 873338},

            { "S&P/TSX Composite Energy Sector Index", 872642},
            { "$ST10", 872642},
            { "$ST10TR", 872642},

            { "S&P/TSX Composite Materials Sector Index", 872651},
            { "$ST15", 872651},
            { "$ST15TR", 872651},

            { "S&P/TSX Composite Industrials Sector Index", 872665},
            { "$ST20", 872665},
            { "$ST20TR", 872665},

            { "S&P/TSX Composite Consumer Discretionary Sector Index", 872685},
            { "$ST25", 872685},
            { "$ST25TR", 872685},

            { "S&P/TSX Composite Consumer Staples Sector Index", 872707},
            { "$ST30", 872707},
            { "$ST30TR", 872707},

            { "S&P/TSX Composite Health Care Sector Index", 872716},
            { "$ST35", 872716},
            { "$ST35TR", 872716},

            { "S&P/TSX Composite Financials Sector Index", 872723},
            { "$ST40", 872723},
            { "$ST40TR", 872723},

            { "S&P/TSX Composite Information Technology Sector Index", 872742},
            { "$ST45", 872742},
            { "$ST45TR", 872742},

            { "S&P/TSX Composite Communication Services Sector Index", 872755},
            { "$ST50", 872755},
            { "$ST50TR", 872755},

            { "S&P/TSX Composite Utilities Sector Index", 872761},
            { "$ST55", 872761},
            { "$ST55TR", 872761},

            { "S&P/TSX Composite Real Estate Sector Index", 2207112},
            { "$ST60", 2207112},
            { "$ST60TR", 2207112},

            { "S&P/ASX 200 Consumer Discretionary Sector Index", 26234 },
            { "$XDJ", 26234 },
            { "$XDJ.au", 26234 },
            { "$XDJA", 26234 },
            { "$XDJA.au", 26234 },

            { "S&P/ASX 200 Energy Sector Index", 26235 },
            { "$XEJ", 26235 },
            { "$XEJ.au", 26235 },
            { "$XEJA", 26235 },
            { "$XEJA.au", 26235 },

            { "S&P/ASX 200 Financials Sector Index", 26236 },
            { "$XFJ", 26236 },
            { "$XFJ.au", 26236 },
            { "$XFJA", 26236 },
            { "$XFJA.au", 26236 },

            { "S&P/ASX 200 Health Care Sector Index", 26237 },
            { "$XHJ", 26237 },
            { "$XHJ.au", 26237 },
            { "$XHJA", 26237 },
            { "$XHJA.au", 26237 },

            { "S&P/ASX 200 Information Technology Sector Index", 26238 },
            { "$XIJ", 26238 },
            { "$XIJ.au", 26238 },
            { "$XIJA", 26238 },
            { "$XIJA.au", 26238 },

            { "S&P/ASX 200 Materials Sector Index", 26239 },
            { "$XMJ", 26239 },
            { "$XMJ.au", 26239 },
            { "$XMJA", 26239 },
            { "$XMJA.au", 26239 },

            { "S&P/ASX 200 Industrials Sector Index", 26240 },
            { "$XNJ", 26240 },
            { "$XNJ.au", 26240 },
            { "$XNJA", 26240 },
            { "$XNJA.au", 26240 },

            { "S&P/ASX 200 Consumer Staples Sector Index", 26242 },
            { "$XSJ", 26242 },
            { "$XSJ.au", 26242 },
            { "$XSJA", 26242 },
            { "$XSJA.au", 26242 },

            { "S&P/ASX 200 Communication Services Sector Index", 26243 },
            { "$XTJ", 26243 },
            { "$XTJ.au", 26243 },
            { "$XTJA", 26243 },
            { "$XTJA.au", 26243 },

            { "S&P/ASX 200 Utilities Sector Index", 123739 },
            { "$XUJ", 123739 },
            { "$XUJ.au", 123739 },
            { "$XUJA", 123739 },
            { "$XUJA.au", 123739 },

            { "S&P/ASX 200 Real Estate Sector Index", 2312767 },
            { "$XRE", 2312767 },
            { "$XRE.au", 2312767 },
            { "$XREA", 2312767 },
            { "$XREA.au", 2312767 },

            { "S&P/ASX 300 Consumer Discretionary Sector Index", 203990 },
            { "$XDK", 203990 },
            { "$XDK.au", 203990 },
            { "$XDKA", 203990 },
            { "$XDKA.au", 203990 },

            { "S&P/ASX 300 Energy Sector Index", 203991 },
            { "$XEK", 203991 },
            { "$XEK.au", 203991 },
            { "$XEKA", 203991 },
            { "$XEKA.au", 203991 },

            { "S&P/ASX 300 Financials Sector Index", 203992 },
            { "$XFK", 203992 },
            { "$XFK.au", 203992 },
            { "$XFKA", 203992 },
            { "$XFKA.au", 203992 },

            { "S&P/ASX 300 Health Care Sector Index", 203993 },
            { "$XHK", 203993 },
            { "$XHK.au", 203993 },
            { "$XHKA", 203993 },
            { "$XHKA.au", 203993 },

            { "S&P/ASX 300 Information Technology Sector Index", 203994 },
            { "$XIK", 203994 },
            { "$XIK.au", 203994 },
            { "$XIKA", 203994 },
            { "$XIKA.au", 203994 },

            { "S&P/ASX 300 Materials Sector Index", 203995 },
            { "$XMK", 203995 },
            { "$XMK.au", 203995 },
            { "$XMKA", 203995 },
            { "$XMKA.au", 203995 },

            { "S&P/ASX 300 Industrials Sector Index", 203996 },
            { "$XNK", 203996 },
            { "$XNK.au", 203996 },
            { "$XNKA", 203996 },
            { "$XNKA.au", 203996 },

            { "S&P/ASX 300 Consumer Staples Sector Index", 203997 },
            { "$XSK", 203997 },
            { "$XSK.au", 203997 },
            { "$XSKA", 203997 },
            { "$XSKA.au", 203997 },

            { "S&P/ASX 300 Communication Services Sector Index", 203998 },
            { "$XTK", 203998 },
            { "$XTK.au", 203998 },
            { "$XTKA", 203998 },
            { "$XTKA.au", 203998 },

            { "S&P/ASX 300 Utilities Sector Index", 203999 },
            { "$XUK", 203999 },
            { "$XUK.au", 203999 },
            { "$XUKA", 203999 },
            { "$XUKA.au", 203999 },

            { "S&P/ASX 300 Real Estate Sector Index", 2233949 },
            { "$XRK", 2233949 },
            { "$XRK.au", 2233949 },
            { "$XRKA", 2233949 },
            { "$XRKA.au", 2233949 },

        };
    }
}
