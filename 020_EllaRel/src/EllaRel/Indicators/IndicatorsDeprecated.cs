/*
 * Keeps older type names compiling by declaring thin subclasses, in this namespace, of the
 * matching types in EllaRel.Integration.RightEdge. Each class adds no members, and its constructor
 * only passes through to the base constructor, so all behaviour comes from the base types. The
 * Obsolete attribute makes every use raise a compiler warning that points callers to the new
 * namespace.
 */
using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms; //ok to have because calling places in RE
using System.Drawing.Design;

using RightEdge.Common;

namespace EllaRel.Indicators
    {
    /// <summary>
    /// SerializableAttribute is not inherited, so each wrapper repeats it to stay serializable like
    /// its base type.
    /// </summary>
    [Serializable]
    [Obsolete("The namespace has changed from Alvolix.Indicators to EllaRel.Integration.RightEdge.  Please use that instead.")]
    public class DividendTimeSeries : EllaRel.Integration.RightEdge.DividendTimeSeries
        {
        public DividendTimeSeries() : base()
            {
            }        
        }
    [Serializable]
    [Obsolete("The namespace has changed from Alvolix.Indicators to EllaRel.Integration.RightEdge.  Please use that instead.")]
    public class IndexConstituentTimeSeries : EllaRel.Integration.RightEdge.IndexConstituentTimeSeries
        {
        /// <summary>
        /// The index symbol is handed unchanged to the base constructor; this is the only wrapper
        /// whose constructor takes an argument.
        /// </summary>
        public IndexConstituentTimeSeries(string IndexSymbol) : base(IndexSymbol)
            {

            }
        }
    [Serializable]
    [Obsolete("The namespace has changed from Alvolix.Indicators to EllaRel.Integration.RightEdge.  Please use that instead.")]
    public class OriginalCloseTimeSeries : EllaRel.Integration.RightEdge.OriginalCloseTimeSeries
        {
        public OriginalCloseTimeSeries() : base()
            {
            }
        }

    [Serializable]
    [Obsolete("The namespace has changed from Alvolix.Indicators to EllaRel.Integration.RightEdge.  Please use that instead.")]
    public class Aux1TimeSeries : EllaRel.Integration.RightEdge.Aux1TimeSeries
        {
        public Aux1TimeSeries() : base()
            {
            }
        }


    [Serializable]
    [Obsolete("The namespace has changed from Alvolix.Indicators to EllaRel.Integration.RightEdge.  Please use that instead.")]
    public class SecurityInfo : EllaRel.Integration.RightEdge.SecurityInfo
        {
        public SecurityInfo() : base()
            {
            }

        }

    [Serializable]
    [Obsolete("The namespace has changed from Alvolix.Indicators to EllaRel.Integration.RightEdge.  Please use that instead.")]
    public class PortfolioFunctions : EllaRel.Integration.RightEdge.PortfolioFunctions
        {
        public PortfolioFunctions() : base()
            {
            }


        }









    }
