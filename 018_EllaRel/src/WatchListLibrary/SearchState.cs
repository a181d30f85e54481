using BrightIdeasSoftware;
using System.Windows.Forms;

namespace EllaRel.WatchListLibrary
{
    /// <summary>
    /// SearchState is an object where the last state of the search is stored,
    /// so if F3 is pressed, is will search for the same mask as the last one.
    /// </summary>
    class SearchState
    {
        public byte LvNr;
        public byte ColNr;
        public string Mask;
        /// <summary>
        /// The index numbers are kept as bytes, so only values from 0 to 255 can be stored.
        /// </summary>
        internal SearchState(byte lvNr, byte colNr, string mask)
        {
            this.LvNr = lvNr;
            this.ColNr = colNr;
            this.Mask = mask;
        }
    }
}
