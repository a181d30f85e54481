using System.Collections.Generic;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// The editions known to the Api (Api.Editions).
    /// </summary>
    internal class EditionCollection : List<Edition>
    {
    }
}
