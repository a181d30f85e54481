
/*
 * Serves two CSV downloads of per-symbol records, one built from the dilution lookup (d1) and one
 * from the D2 lookup (d2). Both follow the same path: resolve the symbol, fetch the records, check
 * the requested date format, then write one comma-separated line per record with no header row.
 * The bytes are returned as a text/csv file named after the resolved symbol. Symbol lookup and the
 * fetch happen before format checking, so an unknown symbol or a failed fetch gives a 404 even
 * when the format is also invalid.
 */
using System;
using System.IO;
using System.Globalization;

using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
namespace EllaRel.DataAccess.WebAPI
{

    /// <summary>
    /// REST interface methods for RealTest service.
    /// </summary>
    public class RealTestController : ControllerBase
    {

        /// <summary>
        /// "RealTest D1" - returns D1 data records (distribution payouts)
        /// </summary>
        /// <param name = "symbol">The symbol to use.</param>
        [HttpGet("api/v1/realtest/{symbol}/d1")]        // datetimeformat is optional, so don't appear in path
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult realtestd1([FromRoute] string symbol, string datetimeformat = "", string format = "csv")
        {
            (Int32 assetid, symbol) = Helpers.DetermineAssetidSymbol(symbol);

            // An asset ID of 0 means the symbol did not resolve, so a 404 is returned with the
            // reason in a header before any data is fetched.
            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");

                return NotFound();
            }

            (OperationResult result, var realtestd1) = Api.GetDilutionInfo(assetid);

            if (result.IsSuccess())
            {
                (DateTimeStyle d, string dtformat, int ret2) = Outputters.DetermineDateTimeFormats(format, datetimeformat);
                // A zero third value means the format and datetimeformat combination was not
                // accepted, which gives a 400 with no body.
                if (ret2 == 0)
                {
                    return BadRequest();
                }

                // The initial capacity allows about 60 bytes per record, roughly one formatted
                // line.
                FastASCIIStringBuilder Data = new FastASCIIStringBuilder(realtestd1.Count * 60);
                foreach (var rec in realtestd1)
                {
                    // Records with TypeID 50 are left out of the file. Every other record becomes
                    // a line of ex date, entitlement date, factor and type.
                    if (rec.TypeID != 50)
                    {
                        Data.Append((string)Outputters.getDateTime(rec.ExDate, d));
                        Data.Append(",");
                        Data.Append((string)Outputters.getDateTime(rec.EntitlementDate, d));
                        Data.Append(",");
                        // The invariant culture always writes the decimal point as '.', so commas
                        // only ever act as field separators whatever the server culture is.
                        Data.Append(((double)rec.Factor).ToString(CultureInfo.InvariantCulture));
                        Data.Append(",");
                        Data.Append(rec.TypeID.ToString());
                        Data.Append("\n");
                    }
                }
                // The file name uses the resolved symbol, for example a resolved symbol ABC gives
                // ABC-d1.csv.
                return File(Data.ToByteArray(), "text/csv", symbol + "-d1.csv");
            }
            Response.Headers.Add("X-EllaRel-Error", result.ErrorMessage);
            return NotFound();
        }

        /// <summary>
        /// "realtest D2" - returns D2 data records (dividend cash amounts)
        /// </summary>
        /// <param name = "symbol">The symbol to use.</param>
        [HttpGet("api/v1/realtest/{symbol}/d2")]        // datetimeformat is optional, so don't appear in path
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult realtestd2([FromRoute] string symbol, string datetimeformat = "", string format = "csv")
        {
            (Int32 assetid, symbol) = Helpers.DetermineAssetidSymbol(symbol);

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");

                return NotFound();
            }

            (OperationResult result, var realtestd2) = Api.GetRealTestD2(assetid);

            if (result.IsSuccess())
            {
                (DateTimeStyle d, string dtformat, int ret2) = Outputters.DetermineDateTimeFormats(format, datetimeformat);
                if (ret2 == 0)
                {
                    return BadRequest();
                }
                FastASCIIStringBuilder Data = new FastASCIIStringBuilder(realtestd2.Count * 60);

                foreach (var rec in realtestd2)
                {
                    Data.Append((string)Outputters.getDateTime(rec.ExDate, d));
                    Data.Append(",");
                    // A missing paid date leaves that field empty, so the line keeps five columns,
                    // for example "exdate,,0.25,type,franked".
                    if (rec.PaidDate != null)
                    {
                        Data.Append((string)Outputters.getDateTime(rec.PaidDate.Value, d));
                    }
                    Data.Append(",");
                    Data.Append(((double)rec.DivAmount).ToString(CultureInfo.InvariantCulture));
                    Data.Append(",");
                    Data.Append(rec.TypeID.ToString());
                    Data.Append(",");
                    Data.Append(((double)rec.FrankedPct).ToString(CultureInfo.InvariantCulture));
                    Data.Append("\n");
                }
                return File(Data.ToByteArray(), "text/csv", symbol + "-d2.csv");
            }
            Response.Headers.Add("X-EllaRel-Error", result.ErrorMessage);
            return NotFound();
        }
    }
}
