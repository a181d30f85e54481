/*
 * Returns one fundamental value for a symbol or asset ID as a single line holding the value and
 * its date. The route symbol is resolved with Helpers.DetermineAssetidSymbol, and an unknown asset
 * gets 404 with an X-EllaRel-Error header. A failed Api.GetFundamentals lookup gives 204 No
 * Content rather than an error.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace EllaRel.DataAccess.WebAPI
{
    public class FundamentalsController : ControllerBase
    {
        /// <summary>
        /// The layout headers name the requested field and then Date, with formats f8,str and a
        /// record count of 1.
        /// </summary>
        [HttpGet("api/v1/fundamental/{symbol}/{field}")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult fundamental([FromRoute] string symbol, [FromRoute] string field)
        {
            var (assetID, symbolx) = Helpers.DetermineAssetidSymbol(symbol);
            symbol = symbolx;
            if (assetID == 0)
            {
                (Response.Headers).Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }

            var (result, dvalue, dDate) = Api.GetFundamentals(assetID, field);
            if(result.IsSuccess())
            {
                var fieldnames = new List<string>() { field, "Date" };
                AddResponseHeaders(fieldnames.Count, string.Join(",", fieldnames), "f8,str", 1);
                // The value is written with the G format in the invariant culture, so 1234.5 stays
                // 1234.5 even where the server culture uses a decimal comma; the date follows as
                // yyyy-MM-dd.
                return Ok(dvalue.Value.ToString("G", CultureInfo.InvariantCulture) + "," + dDate.Value.ToString("yyyy-MM-dd"));
            }
            // A failed lookup returns an empty 204 with no layout headers.
            return NoContent();
        }
        internal void AddResponseHeaders(int fieldcount, string fieldnames, string formats, int recordcount)
        {
            (Response.Headers).Add("X-EllaRel-Field-Count", fieldcount.ToString());
            (Response.Headers).Add("X-EllaRel-Field-Names", fieldnames);
            (Response.Headers).Add("X-EllaRel-Field-Formats", formats);
            (Response.Headers).Add("X-EllaRel-Record-Count", recordcount.ToString());
        }
    }
}
