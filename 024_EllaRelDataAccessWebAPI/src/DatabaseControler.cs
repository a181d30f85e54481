/*
 * Serves database listings over two GET routes. One route lists every database name from
 * Api.GetAllDatabaseNames. The other lists the symbols of one database, either alone or with an
 * asset ID and security name looked up for each symbol. Both routes write the X-EllaRel layout
 * headers through AddResponseHeaders before looking at the format, so those headers are already
 * set when an unknown format is answered with BadRequest. The format query value picks a CSV file
 * download or a JSON body sent through Ok.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EllaRel.DataAccess.WebAPI
{
    /// <summary>
    /// Serves database listings to local, subscribed callers as CSV or JSON. Each response also
    /// carries X-EllaRel field and record headers that describe the layout.
    /// </summary>
    public class DatabaseControler: ControllerBase
    {
        /// <summary>
        /// Lists database names one per line in CSV, or as a JSON array of strings; the record
        /// count header is the number of names returned.
        /// </summary>
        [HttpGet("api/v1/databases")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult Databases(string format = "csv")
        {
            List<string> strList;
            OperationResult result = Api.GetAllDatabaseNames(out strList);
                        
            AddResponseHeaders(1, "databaseName", "str", strList.Count);

            if (format == "csv")
            {
                // The starting capacity assumes 80 bytes per name, so 3 names reserve 240. There
                // is no header row, only names each followed by a newline.
                var sb = new FastASCIIStringBuilder(strList.Count * 80);
                foreach (var symbol in strList)
                {
                    sb.Append(symbol + "\n");
                }
                return File(sb.ToByteArray(), "text/csv", "databases.csv");
            }
            if (format == "json")
            {
                return Ok(strList);
            }
            return BadRequest();
        }

        /// <summary>
        /// The symbolsonly flag picks one column (1) or three columns (0). Any other flag value
        /// still writes the three-column headers, then matches no branch and gets BadRequest.
        /// </summary>
        [HttpGet("api/v1/database/{databasename}")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult Database([FromRoute] string databasename, string format="csv", int symbolsonly=0)
        {
            List<string> symbols;
            OperationResult result = Api.GetDatabaseSymbols(databasename, out symbols);

            // format=symbolsonly is shorthand: it becomes csv with symbolsonly=1 before any branch
            // is chosen, and this happens even when the lookup failed.
            if (format == "symbolsonly")
            {
                format = "csv";
                symbolsonly = 1;
            }
            // An unknown database gets 404 before any X-EllaRel header is written.
            if (! result.IsSuccess())
                return NotFound();

            // The record count is the raw symbol count in every branch.
            if (symbolsonly == 1)
                AddResponseHeaders(1, "symbol", "str", symbols.Count);
            else
                AddResponseHeaders(3, "symbol,assetID,securityName", "str,int,str", symbols.Count);

            if (format == "csv" && symbolsonly == 1)
            {
                // Reserves 15 bytes per symbol as a starting capacity.
                var sb = new FastASCIIStringBuilder(symbols.Count * 15);
                foreach (var symbol in symbols)
                {
                    sb.Append(symbol + "\n");
                }
                return File(sb.ToByteArray(), "text/csv", databasename + ".csv");
            }
            else if (format == "csv" && symbolsonly == 0)
            {
                // Each symbol triggers two more lookups. Their results are not tested here, so
                // every symbol yields a row, unlike the JSON branch below.
                var sb = new FastASCIIStringBuilder(symbols.Count * 15);
                sb.Append("Symbol,Assetid,SecurityName\n");

                foreach (var symbol in symbols)
                {
                    (result, int assetID) = Api.GetAssetId(symbol);
                    (result, string securityName) = Helpers.Found(Api.GetSecurityName(symbol));
                    // The security name is wrapped in double quotes so a comma inside a name stays
                    // in one field; symbol ABC, asset ID 42 and name Foo Inc give ABC,42,"Foo
                    // Inc".
                    sb.Append(symbol + "," + assetID.ToString() + "," + "\"" + securityName + "\"" + "\n");
                }
                return File(sb.ToByteArray(), "text/csv", databasename + ".csv");
            }
            else if (format == "json" && symbolsonly == 1)
            {
                return Ok(symbols);
            }
            else if (format == "json" && symbolsonly == 0)
            {
                var ret = new List<symbolrec>(symbols.Count);
                // One symbolrec is reused for every symbol. Because it is a struct, ret.Add stores
                // a copy, so later changes to e do not alter rows already added.
                var e = new symbolrec();

                foreach (var symbol in symbols)
                {
                    e.symbol = symbol;
                    (result, e.assetID) = Api.GetAssetId(symbol);
                    (result, e.securityName) = Helpers.Found(Api.GetSecurityName(symbol));
                    // Only the success of the security-name lookup decides inclusion, because
                    // result is overwritten by that call. Symbols without a name are left out, so
                    // the list can be shorter than the X-EllaRel-Record-Count header.
                    if (result.IsSuccess())
                        ret.Add(e);
                }
                return Ok(ret);
            }
            else
                return BadRequest();
        }

        /// <summary>
        /// Writes the four layout headers: field count, comma-separated names, comma-separated
        /// format codes in the same order, and record count.
        /// </summary>
        internal void AddResponseHeaders(int fieldcount, string fieldnames, string formats, int recordcount)
        {
            (Response.Headers).Add("X-EllaRel-Field-Count", fieldcount.ToString());
            (Response.Headers).Add("X-EllaRel-Field-Names", fieldnames);
            (Response.Headers).Add("X-EllaRel-Field-Formats", formats);
            (Response.Headers).Add("X-EllaRel-Record-Count", recordcount.ToString());
        }

        /// <summary>
        /// Value type holding one row of the JSON output.
        /// </summary>
        private struct symbolrec
        {
            public string symbol;
            public int assetID;
            public string securityName;
        }
    }
}
