using System;
using System.Collections.Generic;
using System.Linq;
using EllaRel;
using EllaRel.DataAccess;

namespace Alvolix.Exporter
{
    /// <summary>
    /// Provides a method to return symbols of assets in a certain list, cycling through them as required
    /// </summary>
    public class AssetSymbolList
    {
        /// <summary>
        /// The security list, objects can be either asset info or security.
        /// </summary>
        public object SecurityList;

        /// <summary>
        /// processing counter, used to cycle through the list
        /// </summary>
        public int InternalCounter ;

        /// <summary>
        /// used for delisted, otherwise we skip any delisted and aren't active
        /// </summary>
        public bool DoDelisted;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="s">Security List, could be asset info or security</param>
        /// <param name="isDelist">will it be used by delisted export or not</param>
        public AssetSymbolList(object s, bool isDelist)
        {
            SecurityList = s;
            DoDelisted = isDelist;
        }

        


        /// <summary>
        /// the processing function, returns symbols, but keeps track of the next one to return as well.
        /// </summary>
        /// <returns></returns>
        internal string GetNextSymbol()
        {

            // The value stays -1 when the list is empty, holds no entry of the wanted group (see
            // the status codes below), or is neither of the two handled types, and it is still
            // passed to GetSymbol.
            int assetID = -1;

            // The counter is wrapped before indexing because the previous call may have left it
            // one past the last entry. For example, with 3 entries, a counter of 3 becomes 0.
            if (SecurityList is List<AssetInfo>)
            {
                if (((List<AssetInfo>)SecurityList).Any(a => (a.StatusCode >= 100) == DoDelisted))
                {
                    // check the counter against the number of entries we have
                    if (InternalCounter >= ((List<AssetInfo>)SecurityList).Count)
                    {
                        // reset
                        InternalCounter = 0;
                    }

                    // Status codes below 100 count as active and 100 or above as delisted. The
                    // export wants only one group, so entries of the other group are stepped over.
                    if (DoDelisted == false)
                    {
                        // get an active asset if you want the normal data export
                        // renew the counter if needed
                        while (((List<AssetInfo>)SecurityList)[InternalCounter].StatusCode >= 100)
                        {
                            // Stepping wraps around the end, so the search can begin partway
                            // through the list and still reach earlier entries.
                            InternalCounter++;
                            if (InternalCounter >= ((List<AssetInfo>)SecurityList).Count)
                            {
                                InternalCounter = 0;
                            }
                        }
                    } else
                    {
                        // get a delisted asset for the delisted export
                        while (((List<AssetInfo>)SecurityList)[InternalCounter].StatusCode < 100)
                        {
                            InternalCounter++;
                            if (InternalCounter >= ((List<AssetInfo>)SecurityList).Count)
                            {
                                InternalCounter = 0;
                            }
                        }
                    }
                    
                    // The counter is moved past the returned entry, so the next call starts with
                    // the following asset rather than returning this one again.
                    assetID = ((List<AssetInfo>)SecurityList)[InternalCounter].AssetID;
                    InternalCounter++;
                }
            }
            else if (SecurityList is EllaRel.WatchListLibrary.SecurityList && ((EllaRel.WatchListLibrary.SecurityList)SecurityList).Count > 0)
            {
                // This branch takes every entry in turn whatever DoDelisted is, since no status
                // check is made here.
                if (InternalCounter >= ((EllaRel.WatchListLibrary.SecurityList)SecurityList).Count)
                {
                    InternalCounter = 0;
                }
                assetID = ((EllaRel.WatchListLibrary.SecurityList)SecurityList)[InternalCounter].AssetID;
                InternalCounter++;
            }

            string sym = EllaRel.DataAccess.Api.GetSymbol(assetID);

            return sym;
        }
    }
}
