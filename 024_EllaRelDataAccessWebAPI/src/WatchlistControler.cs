/*
 * Serves watchlists over HTTP. One action lists every watchlist name, and the other returns the
 * members of one named list. Both read through Api, set X-EllaRel field headers describing the
 * columns, and build text bodies with FastASCIIStringBuilder, whose ToByteArray gives the bytes
 * handed to File.
 */
using System.IO;
using System.Linq;

using Microsoft.AspNetCore.Mvc;
using EllaRel.WatchListLibrary;

namespace EllaRel.DataAccess.WebAPI
{
    public class WatchlistControler : ControllerBase
    {
        [HttpGet("api/v1/watchlists")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult Watchlists(string format = "csv")
        {
            var result = Api.GetAllWatchlistNames();
            var operationresult = result.Item1;
            var data = result.Item2;

            if (operationresult.IsSuccess())
            {
                // Headers are set before the format check, so an unknown format gets a 400 that
                // still carries them.
                AddResponseHeaders(1, "name", "str", data.Count);

                if (format == "json")
                    return Ok(data);
                else if (format == "csv")
                {
                    // Capacity is a guess of 70 bytes per name; longer names make Append grow the
                    // buffer, so the guess only affects how often copying happens. An empty list
                    // gives capacity 0, and the first Append then grows it to 8 for a
                    // one-character name.
                    FastASCIIStringBuilder output = new FastASCIIStringBuilder(data.Count * 70);
                    foreach (var name in data)
                    {
                        // Each name becomes one line with no header row and no quoting, matching
                        // the single "name" field in the headers.
                        output.Append(name + "\n");
                    }
                    return File(output.ToByteArray(), "text/csv", "watchlists.csv");
                }
                return BadRequest();
            }
            // A failed lookup returns a 404 with no X-EllaRel-Error header, unlike the
            // single-watchlist action.
            return NotFound();
        }

        [HttpGet("api/v1/watchlist/{watchlistname}")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult Watchlist([FromRoute] string watchlistname, string format = "csv")
        {
            var result = Api.GetWatchlist(watchlistname);
            var operation = result.Item1;
            var data = result.Item2;

            if (operation.IsSuccess())
            {
                // The operation result from GetSecurityList overwrites operation and is
                // checked before list is used.
                operation = data.GetSecurityList(out SecurityList list);
                if (!operation.IsSuccess())
                    return NotFound();

                if (format == "csv")
                {
                    // Headers are set only inside the text branches, so json responses and
                    // rejected formats go out without them.
                    AddResponseHeaders(3, "symbol,assetid,securityname", "str,int,str", list.Count);
                    FastASCIIStringBuilder output = new FastASCIIStringBuilder(list.Count * 80);
                    // The header row here is written in a different case from the
                    // X-EllaRel-Field-Names value "symbol,assetid,securityname".
                    output.Append("Symbol,Assetid,SecurityName\n");

                    foreach (var entry in list)
                    {
                        // Only the name is wrapped in quotes, so a comma inside a security name
                        // stays in one field. Symbol and AssetID are written bare.
                        output.Append(entry.Symbol + "," + entry.AssetID.ToString() + ",\"" + entry.Name + "\"\n");
                    }
                    return File(output.ToByteArray(), "text/csv", watchlistname + ".csv");
                }

                else if (format == "symbolsonly")
                {
                    AddResponseHeaders(1, "symbol", "str", list.Count);
                    FastASCIIStringBuilder output = new FastASCIIStringBuilder(list.Count * 10);

                    foreach (var entry in list)
                    {
                        output.Append(entry.Symbol + "\n");
                    }
                    return File(output.ToByteArray(), "text/csv", watchlistname + ".csv");
                }

                else if (format == "json")
                {
                    return Ok(list);
                }

                return BadRequest();
            }
            // Reached when the watchlist lookup fails. A failure from GetSecurityList returns 404
            // earlier, without this header.
            Response.Headers.Add("X-EllaRel-Error", watchlistname + " not found");
            return NotFound();
        }

        /// <summary>
        /// Writes the same four header names as the time-series controller, so clients can read
        /// both responses the same way.
        /// </summary>
        internal void AddResponseHeaders(int fieldcount, string fieldnames, string formats, int recordcount)
        {
            this.Response.Headers.Add("X-EllaRel-Field-Count", fieldcount.ToString());
            this.Response.Headers.Add("X-EllaRel-Field-Names", fieldnames);
            this.Response.Headers.Add("X-EllaRel-Field-Formats", formats);
            this.Response.Headers.Add("X-EllaRel-Record-Count", recordcount.ToString());
        }
    }
}
