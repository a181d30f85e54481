/*
 * Serves diagnostic GET endpoints: the file version of this web assembly, the Api version, and the
 * last update time of a security's prices or of a named database. Both timestamps are written as
 * invariant-culture ISO-style text, and a missing value yields a bare 404.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Globalization;
using System.Reflection;
using System.Diagnostics;

// This file contains the methods that users would call via HTTP GET from their chosen programming languages 


namespace EllaRel.DataAccess.WebAPI
{
    // Class supporting web service methods
    public class InformationalController : ControllerBase
    {

        [HttpGet("api/diagnostics/webapiversion"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult webapiversion()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The version is read from the assembly file on disk at its Location.
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);

            string version = fileVersionInfo?.FileVersion;

            return Ok(version);
        }

        [HttpGet("api/diagnostics/apiversion"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult apiversion()
        {
            var version = Api.Version;
            return Ok(version);
        }

        [HttpGet("api/v1/security/{symbol}/lastupdatetime"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult symbollastupdatetime([FromRoute] string symbol)
        {
            var assetid_symbol = Helpers.DetermineAssetidSymbol(symbol);
            int assetid = assetid_symbol.Item1;
            symbol = assetid_symbol.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", $"{symbol} not found");
                return NotFound();
            }

            // The Api result is passed through Helpers.Found, whose pair gives the OperationResult
            // and a non-nullable DateTime.
            var op_DateTime = Helpers.Found(Api.GetLastPriceUpdateTime(assetid));
            OperationResult op = op_DateTime.Item1;
            System.DateTime lastupdatetime = op_DateTime.Item2;
            if (op.IsSuccess())
            {
                // K appends "Z" for UTC, a numeric offset for local time, and nothing for an
                // unspecified Kind.
                return Ok(lastupdatetime.ToString("yyyy-MM-ddTHH:mm:ssK", CultureInfo.InvariantCulture));
            }
            else
            {
                // This 404 carries no X-EllaRel-Error header.
                return NotFound();
            }
        }

        [HttpGet("api/v1/database/{databasename}/lastupdatetime"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult databaselastupdatetime([FromRoute] string databasename)
        {
            var lastupdatetime = Api.GetLastDatabaseUpdateTime(databasename);
            // DateTime.MinValue serves as the marker for an unknown database or a missing time.
            if (lastupdatetime != DateTime.MinValue)
            {
                return Ok(lastupdatetime.ToString("yyyy-MM-ddTHH:mm:ssK", CultureInfo.InvariantCulture));
            }
            else
            {
                return NotFound();
            }
        }

        /// <summary>
        /// Same four metadata headers as in FuturesMetadata; none of the actions shown here calls
        /// it.
        /// </summary>
        internal void AddResponseHeaders(int fieldcount, string fieldnames, string formats, int recordcount)
        {
            Response.Headers.Add("X-EllaRel-Field-Count", fieldcount.ToString());
            Response.Headers.Add("X-EllaRel-Field-Names", fieldnames);
            Response.Headers.Add("X-EllaRel-Field-Formats", formats);
            Response.Headers.Add("X-EllaRel-Record-Count", recordcount.ToString());
        }


    }
}
