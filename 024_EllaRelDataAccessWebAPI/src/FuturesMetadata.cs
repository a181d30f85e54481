/*
 * Serves futures metadata as HTTP GET endpoints, each following the same lookup-then-respond
 * pattern. Routes under security/{symbol} first resolve the symbol through
 * Helpers.DetermineAssetidSymbol, stop with a 404 when the asset id is zero, and otherwise query
 * Api by that id. Routes under futuresmarket and futuresmarketsession pass the symbol string
 * straight to an Api overload. Every Api call returns a pair of an OperationResult and a value,
 * and the value is written only when IsSuccess holds. The list endpoints write newline-separated
 * symbols as a CSV download and describe its shape through AddResponseHeaders.
 */
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

// This file contains the methods that users would call via HTTP GET from their chosen programming languages 

namespace EllaRel.DataAccess.WebAPI
{
    /// <summary>
    /// Controller for futures metadata lookups. Each action is gated by
    /// RestrictToLocalhostAndCheckForValidSubscription and reports failures as a 404 (or 204) with
    /// the reason in the X-EllaRel-Error header.
    /// </summary>
    public class FuturesMetadata : ControllerBase
    {
        /// <summary>
        /// The tick size is looked up by asset id. On success the body is the bare double as
        /// serialized by the MVC output formatter, with no wrapper object.
        /// </summary>
        [HttpGet("api/v1/security/{symbol}/lowesteverticksize"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult lowesteverticksize([FromRoute] string symbol)
        {
            // Item1 is the asset id and Item2 is a symbol string from the helper. That string
            // overwrites the route value, so the error header below quotes the helper's form
            // rather than the raw URL text.
            var assetid_symbol = Helpers.DetermineAssetidSymbol(symbol);
            int assetid = assetid_symbol.Item1;
            symbol = assetid_symbol.Item2;

            // An id of zero is treated as an unknown symbol, so the Api is never called with it.
            if(assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", $"{symbol} not found");
                return NotFound();
            }

            // Item2 is read regardless of outcome but returned only when op reports success.
            var op_lowesteverticksize = Api.GetLowestEverTickSize(assetid);
            OperationResult op = op_lowesteverticksize.Item1;
            double lowesteverticksize = op_lowesteverticksize.Item2;

            if (op.IsSuccess())
            {
                return Ok(lowesteverticksize);
            }

            // On failure the Api's own error text is forwarded unchanged to the caller.
            Response.Headers.Add("X-EllaRel-Error", op.ErrorMessage);
            return NotFound();
        }

        /// <summary>
        /// This is the market-level counterpart of the route above. There is no asset-id lookup, so
        /// an unknown market symbol is reported only through the OperationResult message.
        /// </summary>
        [HttpGet("api/v1/futuresmarket/{futuresmarketsymbol}/lowesteverticksize"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult FuturesMarketLowestEverTickSize([FromRoute] string futuresmarketsymbol)
        {
            var op_lowesteverticksize = Api.GetFuturesMarketLowestEverTickSize(futuresmarketsymbol);
            OperationResult op = op_lowesteverticksize.Item1;
            double lowesteverticksize = op_lowesteverticksize.Item2;

            if (op.IsSuccess())
            {
                return Ok(lowesteverticksize);
            }

            Response.Headers.Add("X-EllaRel-Error", op.ErrorMessage);
            return NotFound();
        }


        /// <summary>
        /// Margin for one security, using the same resolve, zero-check, fetch and respond sequence
        /// as lowesteverticksize.
        /// </summary>
        [HttpGet("api/v1/security/{symbol}/margin"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult Margin([FromRoute] string symbol)
        {
            var assetid_symbol = Helpers.DetermineAssetidSymbol(symbol);
            int assetid = assetid_symbol.Item1;
            symbol = assetid_symbol.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", $"{symbol} not found");
                return NotFound();
            }

            var op_margin = Api.GetMargin(assetid);
            OperationResult op = op_margin.Item1;
            double margin = op_margin.Item2;

            if (op.IsSuccess())
            {
                return Ok(margin);
            }

            Response.Headers.Add("X-EllaRel-Error", op.ErrorMessage);
            return NotFound();
        }

        /// <summary>
        /// Margin keyed by market symbol; as with the other futuresmarket routes, validation rests
        /// entirely with the Api call.
        /// </summary>
        [HttpGet("api/v1/futuresmarket/{futuresmarketsymbol}/margin"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult futuresmarketmargin([FromRoute] string futuresmarketsymbol)
        {
            var op_margin = Api.GetFuturesMarketMargin(futuresmarketsymbol);
            OperationResult op = op_margin.Item1;
            double margin = op_margin.Item2;

            if (op.IsSuccess())
            {
                return Ok(margin);
            }

            Response.Headers.Add("X-EllaRel-Error", op.ErrorMessage);
            return NotFound();
        }

        /// <summary>
        /// Point value for one security, resolved by asset id.
        /// </summary>
        [HttpGet("api/v1/security/{symbol}/pointvalue"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult pointvalue([FromRoute] string symbol)
        {
            var assetid_symbol = Helpers.DetermineAssetidSymbol(symbol);
            int assetid = assetid_symbol.Item1;
            symbol = assetid_symbol.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", $"{symbol} not found");
                return NotFound();
            }

            var op_pointvalue = Api.GetPointValue(assetid);
            OperationResult op = op_pointvalue.Item1;
            double pointvalue = op_pointvalue.Item2;

            if (op.IsSuccess())
            {
                return Ok(pointvalue);
            }

            Response.Headers.Add("X-EllaRel-Error", op.ErrorMessage);
            return NotFound();
        }

        /// <summary>
        /// Point value keyed by market symbol rather than by a single security.
        /// </summary>
        [HttpGet("api/v1/futuresmarket/{futuresmarketsymbol}/pointvalue"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult futuresmarketpointvalue([FromRoute] string futuresmarketsymbol)
        {
            var op_pointvalue = Api.GetFuturesMarketPointValue(futuresmarketsymbol);
            OperationResult op = op_pointvalue.Item1;
            double pointvalue = op_pointvalue.Item2;

            if (op.IsSuccess())
            {
                return Ok(pointvalue);
            }

            Response.Headers.Add("X-EllaRel-Error", op.ErrorMessage);
            return NotFound();
        }

        /// <summary>
        /// Tick size for one security; this is a separate Api call from GetLowestEverTickSize.
        /// </summary>
        [HttpGet("api/v1/security/{symbol}/ticksize"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult ticksize([FromRoute] string symbol)
        {
            var assetid_symbol = Helpers.DetermineAssetidSymbol(symbol);
            int assetid = assetid_symbol.Item1;
            symbol = assetid_symbol.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", $"{symbol} not found");
                return NotFound();
            }

            var op_ticksize = Api.GetTickSize(assetid);
            OperationResult op = op_ticksize.Item1;
            double ticksize = op_ticksize.Item2;

            if (op.IsSuccess())
            {
                return Ok(ticksize);
            }

            Response.Headers.Add("X-EllaRel-Error", op.ErrorMessage);
            return NotFound();
        }

        /// <summary>
        /// Tick size keyed by market symbol.
        /// </summary>
        [HttpGet("api/v1/futuresmarket/{futuresmarketsymbol}/ticksize"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult futuresmarketticksize([FromRoute] string futuresmarketsymbol)
        {
            var op_ticksize = Api.GetFuturesMarketTickSize(futuresmarketsymbol);
            OperationResult op = op_ticksize.Item1;
            double ticksize = op_ticksize.Item2;

            if (op.IsSuccess())
            {
                return Ok(ticksize);
            }

            Response.Headers.Add("X-EllaRel-Error", op.ErrorMessage);
            return NotFound();
        }

        /// <summary>
        /// The first notice date is returned as text rather than as a serialized DateTime.
        /// </summary>
        [HttpGet("api/v1/security/{symbol}/firstnoticedate"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult firstnoticedate([FromRoute] string symbol)
        {
            var assetid_symbol = Helpers.DetermineAssetidSymbol(symbol);
            int assetid = assetid_symbol.Item1;
            symbol = assetid_symbol.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", $"{symbol} not found");
                return NotFound();
            }

            var op_firstnoticedate = Api.GetFirstNoticeDate(assetid);
            OperationResult op = op_firstnoticedate.Item1;
            // The value is nullable, so success does not guarantee a date.
            System.DateTime? dt = op_firstnoticedate.Item2;

            if (op.IsSuccess())
            {
                // we are not in an error state, but there is no first notice date
                if (dt == null)
                    return Ok();

                // The format keeps only a four-digit year, month and day joined by dashes,
                // dropping any time part.
                return Ok(dt.Value.ToString("yyyy-MM-dd"));
            }

            // Unlike the other endpoints, a failure here ends with 204 No Content. A client must
            // therefore check for the error header, because the status code alone is in the
            // success range.
            Response.Headers.Add("X-EllaRel-Error", op.ErrorMessage);
            return NoContent();
        }

        /// <summary>
        /// This calls the same Api method as the futuresmarketsymbol route below, so both return
        /// the same string; only the failure text differs.
        /// </summary>
        [HttpGet("api/v1/security/{symbol}/basesymbol"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult basesymbol([FromRoute] string symbol)
        {
            var assetid_symbol = Helpers.DetermineAssetidSymbol(symbol);
            int assetid = assetid_symbol.Item1;
            symbol = assetid_symbol.Item2;

            if(assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", $"{symbol} not found");
                return NotFound();
            }

            var op_basesymbol = Api.GetFuturesMarketSymbol(assetid);
            OperationResult op = op_basesymbol.Item1;
            string basesymbol = op_basesymbol.Item2;
            if (op.IsSuccess())
            {
                return Ok(basesymbol);
            }

            // On failure a fixed hint is sent instead of op.ErrorMessage.
            Response.Headers.Add("X-EllaRel-Error", $"Unable to determine base symbol.  Is this a futures asset?");
            return NotFound();
        }


        /// <summary>
        /// The market symbol is derived from a single security's asset id.
        /// </summary>
        [HttpGet("api/v1/security/{symbol}/futuresmarketsymbol"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult futuresmarketsymbol([FromRoute] string symbol)
        {
            var assetid_symbol = Helpers.DetermineAssetidSymbol(symbol);
            int assetid = assetid_symbol.Item1;
            symbol = assetid_symbol.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", $"{symbol} not found");
                return NotFound();
            }

            var op_baseymbol = Api.GetFuturesMarketSymbol(assetid);
            OperationResult op = op_baseymbol.Item1;
            string basesymbol = op_baseymbol.Item2;
            if (op.IsSuccess())
            {
                return Ok(basesymbol);
            }

            Response.Headers.Add("X-EllaRel-Error", $"Unable to determine futuresmarketsymbol.  Is this a futures asset?");
            return NotFound();
        }

        /// <summary>
        /// The session symbol is looked up by asset id. A failure yields a fixed hint rather than
        /// the Api message.
        /// </summary>
        [HttpGet("api/v1/security/{symbol}/futuresmarketsessionsymbol"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult futuresmarketsessionsymbol([FromRoute] string symbol)
        {
            var assetid_symbol = Helpers.DetermineAssetidSymbol(symbol);
            int assetid = assetid_symbol.Item1;
            symbol = assetid_symbol.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", $"{symbol} not found");
                return NotFound();
            }

            var op_baseymbol = Api.GetFuturesMarketSessionSymbol(assetid);
            OperationResult op = op_baseymbol.Item1;
            string futuresmarketsessionsymbol = op_baseymbol.Item2;
            if (op.IsSuccess())
            {
                return Ok(futuresmarketsessionsymbol);
            }

            Response.Headers.Add("X-EllaRel-Error", $"Unable to determine futuresmarketsessionsymbol.  Is this a futures asset?");
            return NotFound();
        }


        /// <summary>
        /// The market name is looked up by asset id.
        /// </summary>
        [HttpGet("api/v1/security/{symbol}/futuresmarketname"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult futuresmarketname([FromRoute] string symbol)
        {
            var assetid_symbol = Helpers.DetermineAssetidSymbol(symbol);
            int assetid = assetid_symbol.Item1;
            symbol = assetid_symbol.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", $"{symbol} not found");
                return NotFound();
            }

            var op_futuresmarketname = Api.GetFuturesMarketName(assetid);
            OperationResult op = op_futuresmarketname.Item1;
            string futuresmarketname = op_futuresmarketname.Item2;
            if (op.IsSuccess())
            {
                return Ok(futuresmarketname);
            }

            Response.Headers.Add("X-EllaRel-Error", $"Unable to determine futuresmarketname.  Is this a futures asset?");
            return NotFound();
        }


        /// <summary>
        /// The session name is looked up by asset id. The futuresmarketsession route below reaches
        /// the same data through the string overload.
        /// </summary>
        [HttpGet("api/v1/security/{symbol}/futuresmarketsessionname"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult futuresmarketsessionname([FromRoute] string symbol)
        {
            var assetid_symbol = Helpers.DetermineAssetidSymbol(symbol);
            int assetid = assetid_symbol.Item1;
            symbol = assetid_symbol.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", $"{symbol} not found");
                return NotFound();
            }

            var op_futuresmarketsessionname = Api.GetFuturesMarketSessionName(assetid);
            OperationResult op = op_futuresmarketsessionname.Item1;
            string futuresmarketsessionname = op_futuresmarketsessionname.Item2;
            if (op.IsSuccess())
            {
                return Ok(futuresmarketsessionname);
            }

            Response.Headers.Add("X-EllaRel-Error", $"Unable to determine futuresmarketsessionname.  Is this a futures asset?");
            return NotFound();
        }
        /// <summary>
        /// The session name is keyed by session symbol. The helper's returned symbol is what both
        /// the Api lookup and the error text use.
        /// </summary>
        [HttpGet("api/v1/futuresmarketsession/{sessionsymbol}/sessionname"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult sessionname([FromRoute] string sessionsymbol)
        {
            var assetid_symbol = Helpers.DetermineAssetidSymbol(sessionsymbol);
            int assetid = assetid_symbol.Item1;
            sessionsymbol = assetid_symbol.Item2;

            // This is the string overload of GetFuturesMarketSessionName, not the asset-id one
            // used above.
            var op_futuresmarketsessionname = Api.GetFuturesMarketSessionName(sessionsymbol);
            OperationResult op = op_futuresmarketsessionname.Item1;
            string futuresmarketsessionname = op_futuresmarketsessionname.Item2;
            if (op.IsSuccess())
            {
                return Ok(futuresmarketsessionname);
            }

            // Every failure is reported as "not found", whatever the Api's message says.
            Response.Headers.Add("X-EllaRel-Error", $"{sessionsymbol} not found");
            return NotFound();
        }

        /// <summary>
        /// The market name is keyed by market symbol, through the string overload of
        /// GetFuturesMarketName.
        /// </summary>
        [HttpGet("api/v1/futuresmarket/{futuresmarketsymbol}/name"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult futuressymbolmarketname([FromRoute] string futuresmarketsymbol)
        {
            // Here for consistency with other methods
            var assetid_symbol = Helpers.DetermineAssetidSymbol(futuresmarketsymbol);
            int assetid = assetid_symbol.Item1;
            futuresmarketsymbol = assetid_symbol.Item2;

            var op_futuresmarketname = Api.GetFuturesMarketName(futuresmarketsymbol);
            OperationResult op = op_futuresmarketname.Item1;
            string futuresmarketname = op_futuresmarketname.Item2;
            if (op.IsSuccess())
            {
                return Ok(futuresmarketname);
            }

            Response.Headers.Add("X-EllaRel-Error", $"{futuresmarketsymbol} not found");
            return NotFound();
        }


        /// <summary>
        /// Returns every futures market symbol as a one-column CSV file, one symbol per line with
        /// no header row. Field and record metadata go in X-EllaRel-* headers instead.
        /// </summary>
        [HttpGet("api/v1/futuresmarket/symbols/"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult futuresmarketsymbols()
        {
            var op_fms = Api.GetFuturesMarketSymbols();
            OperationResult op = op_fms.Item1;
            List<string> symbols = op_fms.Item2;

            // The header declares one field named symbol with format str, and the record count
            // equals the list length. The headers are placed on Response before the File result
            // runs, so they are sent with the body.
            AddResponseHeaders(1, "symbol", "str", symbols.Count);

            // The capacity hint assumes ten characters per line; for example, 50 symbols reserve
            // 500.
            FastASCIIStringBuilder sb = new FastASCIIStringBuilder(symbols.Count * 10);

            foreach (string symbol in symbols)
            {
                // Each symbol ends with a newline, so the file has a trailing newline and no
                // header row.
                sb.Append(symbol + "\n");
            }


            // Return a .csv file.
            byte[] bytedata = sb.ToByteArray();
            // Passing a download name makes the File result send a Content-Disposition attachment
            // with that filename.
            return File(bytedata, "text/csv", "futuresmarketsymbols.csv");
        }


        /// <summary>
        /// Session symbols use the same one-column CSV layout and headers as futuresmarketsymbols.
        /// </summary>
        [HttpGet("api/v1/futuresmarket/sessionsymbols/"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult futuresmarketsessionsymbols()
        {
            List<string> symbols = new List<string>();
            var op_fms = Api.GetFuturesMarketSessionSymbols();
            OperationResult op = op_fms.Item1;
            symbols = op_fms.Item2;

            AddResponseHeaders(1, "symbol", "str", symbols.Count);

            FastASCIIStringBuilder sb = new FastASCIIStringBuilder(symbols.Count * 10);

            foreach (string symbol in symbols)
            {
                sb.Append(symbol + "\n");
            }


            // Return a .csv file.
            byte[] bytedata = sb.ToByteArray();
            // The response is sent as a download named futuresmarketsessionsymbols.csv.
            return File(bytedata, "text/csv", "futuresmarketsessionsymbols.csv");
        }


        /// <summary>
        /// This lists the contract symbols belonging to one session, in the same one-column CSV
        /// form as the symbol lists.
        /// </summary>
        [HttpGet("api/v1/futuresmarketsession/{session_symbol}/sessioncontracts/"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult futuresmarketsessioncontracts([FromRoute] string session_symbol)
        {
            var assetid_symbol = Helpers.DetermineAssetidSymbol(session_symbol);
            int assetid = assetid_symbol.Item1;
            session_symbol = assetid_symbol.Item2;

            var op_Contracts = Api.GetFuturesMarketSessionContracts(session_symbol);
            List<string> Contracts;
            OperationResult op = op_Contracts.Item1;
            Contracts = op_Contracts.Item2;
            // The result is checked before any metadata header is added, so a 404 carries only the
            // error header.
            if (!op.IsSuccess())
            {
                Response.Headers.Add("X-EllaRel-Error", $"{session_symbol} not found");
                return NotFound();
            }

            // The record count is the number of contracts, which may be zero; an empty session
            // gives an empty file.
            AddResponseHeaders(1, "symbol", "str", Contracts.Count);

            FastASCIIStringBuilder sb = new FastASCIIStringBuilder(Contracts.Count * 10);

            foreach (string contract in Contracts)
            {
                sb.Append(contract + "\n");
            }


            // Return a .csv file.
            byte[] bytedata = sb.ToByteArray();
            return File(bytedata, "text/csv", "futuresmarketsessioncontracts.csv");
        }

        /// <summary>
        /// The session's type is returned as a plain string.
        /// </summary>
        [HttpGet("api/v1/futuresmarketsession/{session_symbol}/sessiontype/"), RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult futuresmarketsessiontype([FromRoute] string session_symbol)
        {
            var assetid_symbol = Helpers.DetermineAssetidSymbol(session_symbol);
            int assetid = assetid_symbol.Item1;
            session_symbol = assetid_symbol.Item2;

            string session_type = "";
            var op_session_type = Api.GetFuturesMarketSessionType(session_symbol);
            OperationResult op = op_session_type.Item1;
            session_type = op_session_type.Item2;
            if (op.IsSuccess())
            {
                return Ok(session_type);
            }

            Response.Headers.Add("X-EllaRel-Error", $"{session_symbol} not found");
            return NotFound();
        }

        /// <summary>
        /// This writes the four metadata headers that describe a CSV body. Field names and formats
        /// arrive as single strings, and counts are written as decimal text. The headers are added
        /// through a dictionary Add, which rejects a key already present, so it should be called at
        /// most once per response.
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
