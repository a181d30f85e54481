using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;

namespace EllaRel.DataAccess.WebAPI
{
    /// <summary>
    /// SymbolMetaData API Control Endpoints
    /// </summary>
    public class SymbolMetadata : ControllerBase
    {
        #region GET Method
        /// <summary>
        /// Return the EllaRel assetid of the given security symbol
        /// 
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$"> Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        /// 
        ///  Example Response
        ///  httpcode 200
        ///  1
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        /// 
        /// <returns>Returns the assetid of the security</returns>
        [HttpGet("api/v1/security/{symbol}/assetid")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult AssetId([FromRoute] string symbol)
        {
            // The initial 0 is always overwritten by the tuple below; it is the value sent if the
            // status reports success with no id.
            var assetid = 0;
            var result = Api.GetAssetId(symbol);

            var status = result.Item1;
            assetid = result.Item2;

            // Unlike the other symbol endpoints, no numeric fallback is tried here, so a bare
            // assetid in the route is passed to GetAssetId as if it were a symbol.
            if (status.IsSuccess())
                return Ok(assetid);
            else
            {
                // The header echoes the route value unchanged, because this endpoint does not go
                // through the helper that rewrites the symbol.
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
        }
        /// <summary>
        /// Return the Equity BaseType for the given security symbol, will return the BaseType value of the continuous contract if it is provided the Assetid
        /// 
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$"> Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  BaseType
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        ///  <response code="403" >Unauthorized
        /// 
        /// <pre><code>
        ///  httpcode 403 
        ///  Can Only Access from [host]s or 127.0.0.1
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the BaseType of the security</returns>
        [HttpGet("api/v1/security/{symbol}/basetype")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult BaseType([FromRoute] string symbol)
        {
            string basetype;
            // DetermineAssetidSymbol returns the assetid and a symbol together; an assetid of 0 is
            // the only not-found signal the endpoints below check.
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            // The route value is replaced by the symbol returned from the helper, so the error
            // header reports that value rather than the raw text the caller sent.
            symbol = result.Item2;

            // Zero is treated as "no such security", so a lookup that could legitimately yield
            // assetid 0 would be reported as not found.
            if (assetid == 0)
            {
                // Headers.Add on the header dictionary throws if the key already exists, so each
                // request path must add X-EllaRel-Error at most once.
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {
                var r = Api.GetBaseType(assetid);
                var status = r.Item1;
                basetype = r.Item2;
                if (status.IsSuccess())
                    return Ok(basetype);
                else
                {
                    // BaseType is the one endpoint that turns a failed value lookup into 404 with
                    // the status message in the header; the other field endpoints answer 204 No
                    // Content for the same case.
                    Response.Headers.Add("X-EllaRel-Error", status.ErrorMessage);
                    return NotFound();
                }
            }
        }
        /// <summary>
        /// Return the Domicile Country (e.g. United States, Cayman Islands, etc) for the given security symbol
        /// 
        /// Note only suitable for certain Assetclasses and StockTypes that need to supply Domicile Data
        /// 
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$"> Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  Domicile
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        ///  <response code="403" >Unauthorized
        /// 
        /// <pre><code>
        ///  httpcode 403 
        ///  Can Only Access from [host]s or 127.0.0.1
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the Domicile of the security</returns>
        [HttpGet("api/v1/security/{symbol}/domicile")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult Domicile([FromRoute] string symbol)
        {
            // Resolution and the 0 check come first so that an unknown symbol is always 404 before
            // any field lookup runs.
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {
                var r = Api.GetDomicile(assetid);
                var status = r.Item1;
                var domicile = r.Item2;
                if (status.IsSuccess())
                    return Ok(domicile);
                else
                {
                    // Domicile only applies to some asset classes and stock types, so a failed
                    // lookup for a known security is answered with 204 rather than 404; callers
                    // should read 204 as "no value", not "unknown security".
                    return NoContent();
                }
            }
        }
        /// <summary>
        /// Return the Exchange ShortName for the given security symbol
        /// 
        /// </summary>
        /// <example>ASE, NASDAQ etc</example>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$"> Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  ExchangeName
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        ///  <response code="403" >Unauthorized
        /// 
        /// <pre><code>
        ///  httpcode 403 
        ///  Can Only Access from [host]s or 127.0.0.1
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the Exchange ShortName of the security</returns>
        [HttpGet("api/v1/security/{symbol}/exchange")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult ExchangeName([FromRoute] string symbol)
        {
            string exchangename = "";
            // Resolution runs before the exchange lookup, so GetExchangeName is only ever called
            // with a nonzero assetid.
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {


                var r = Api.GetExchangeName(assetid);
                var status = r.Item1;
                exchangename = r.Item2;
                if (status.IsSuccess())
                    return Ok(exchangename);
                else
                {
                    // A known security with no exchange short name gives 204 No Content, keeping
                    // 404 for securities that do not resolve.
                    return NoContent();
                }
            }
        }
        /// <summary>
        /// Returns the Exchange Fullname 
        /// </summary>
        /// <example>Australian Stock Exchange etc</example>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$">Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  ExchangeFullName
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        ///  <response code="403" >Unauthorized
        /// 
        /// <pre><code>
        ///  httpcode 403 
        ///  Can Only Access from [host]s or 127.0.0.1
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the Exchange Fullname of the security</returns>
        [HttpGet("api/v1/security/{symbol}/exchangenamefull")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult ExchangeNameFull([FromRoute] string symbol)
        {
            string exchangename = "";
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {
                var r = Api.GetExchangeNameFull(assetid);
                var status = r.Item1;
                exchangename = r.Item2;
                if (status.IsSuccess())
                    return Ok(exchangename);
                else
                {
                    // Same split as the short name: 404 only when the symbol does not resolve, 204
                    // when the full name lookup fails.
                    return NoContent();
                }
            }
        }
        /// <summary>
        /// Return the 3 digit ISO currency code (e.g. USD, AUD etc) for the given security symbol. 
        /// Will return the Currency symbol for continuous contracts if passed the Assetid for a continuous contract
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$">Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  Currency Code
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        ///  <response code="403" >Unauthorized
        /// 
        /// <pre><code>
        ///  httpcode 403 
        ///  Can Only Access from [host]s or 127.0.0.1
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the currency code of the security</returns>
        [HttpGet("api/v1/security/{symbol}/currency")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult Currency([FromRoute] string symbol)
        {
            string currency = "";
            // The helper may accept an assetid in place of a symbol, which is how a continuous
            // contract assetid reaches GetCurrency.
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {
                var r = Api.GetCurrency(assetid);

                var status = r.Item1;
                currency = r.Item2;
                if (status.IsSuccess())
                    return Ok(currency);
                else
                {
                    // Failure after a successful resolution is 204, so clients can tell a missing
                    // currency from an unknown symbol.
                    return NoContent();
                }
            }
        }
        /// <summary>
        /// Return the 3 digit ISO currency code (e.g. USD, AUD etc) for the Reporting currency and the cash used by a Company
        /// Will return the reporting currency  for continuous contracts if passed the Assetid for the continuous contract. 
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$">Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  Reporting Currency
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        ///  <response code="403" >Unauthorized
        /// 
        /// <pre><code>
        ///  httpcode 403 
        ///  Can Only Access from [host]s or 127.0.0.1
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the reporting currency code of the security</returns>
        [HttpGet("api/v1/security/{symbol}/reportingcurrency")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult ReportingCurrency([FromRoute] string symbol)
        {
            string currency = "";
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {
                var r = Api.GetReportingCurrency(assetid);

                var status = r.Item1;
                currency = r.Item2;
                if (status.IsSuccess())
                    return Ok(currency);
                else
                {
                    // Reporting currency follows the same 404 versus 204 rule as the trading
                    // currency endpoint.
                    return NoContent();
                }
            }
        }
        /// <summary>
        /// Returns listing type (local, ADR, GDR) details for the given security symbol. Most SecurityAssetclasses don't use it.
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$">Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  Listing Type value
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        ///  <response code="403" >Unauthorized
        /// 
        /// <pre><code>
        ///  httpcode 403 
        ///  Can Only Access from [host]s or 127.0.0.1
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the listing type of the security</returns>
        [HttpGet("api/v1/security/{symbol}/listingtype")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult ListingType([FromRoute] string symbol)
        {
            string listingtype = "";
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {
                var r = Api.GetListingType(assetid);

                var status = r.Item1;
                listingtype = r.Item2;
                if (status.IsSuccess())
                    return Ok(listingtype);
                else
                {
                    // Most asset classes have no listing type, so 204 is the expected answer for
                    // many valid symbols.
                    return NoContent();
                }
            }
        }
        /// <summary>
        /// Returns Equity Type (common, preferred, ADR)  detail for the given US Common Stock symbol. The only Securitytype to use it is US Common Stock.
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$">Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  EquityType
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        ///  <response code="403" >Unauthorized
        /// 
        /// <pre><code>
        ///  httpcode 403 
        ///  Can Only Access from [host]s or 127.0.0.1
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the equity type of the security</returns>
        [HttpGet("api/v1/security/{symbol}/equitytype")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult EquityType([FromRoute] string symbol)
        {
            string equitytype = "";
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {
                var r = Api.GetEquityType(assetid);
                var status = r.Item1;
                equitytype = r.Item2;
                if (status.IsSuccess())
                    return Ok(equitytype);
                else
                {
                    // Equity type is only filled for US common stock, so 204 is the usual answer
                    // for other securities.
                    return NoContent();
                }
            }
        }
        /// <summary>
        /// Return the Company Name for the given security symbol
        /// 
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$">Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  Security Name
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        ///  <response code="403" >Unauthorized
        /// 
        /// <pre><code>
        ///  httpcode 403 
        ///  Can Only Access from [host]s or 127.0.0.1
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the name of the security</returns>
        [HttpGet("api/v1/security/{symbol}/name")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult Name([FromRoute] string symbol)
        {
            string securityname = "";
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {
                var r = Helpers.Found(Api.GetSecurityName(assetid));

                var status = r.Item1;
                securityname = r.Item2;

                if (status.IsSuccess())
                    return Ok(securityname);
                else
                {
                    // A resolved security whose name lookup fails is answered with 204 rather than
                    // an empty 200 body.
                    return NoContent();
                }
            }
        }
        /// <summary>
        /// Returns the SubType1 value for the given security symbol. SubType1 depends on the Securitytype and the Assetclass. Typically indicatesthe type of Fund or ETF.
        /// 
        /// Will return the SubType1 value for the continuous contract if it is provided the Assetid
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$">Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  Subtype1 value
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        ///  <response code="403" >Unauthorized
        /// 
        /// <pre><code>
        ///  httpcode 403 
        ///  Can Only Access from [host]s or 127.0.0.1
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the SubType1 value of the security</returns>
        [HttpGet("api/v1/security/{symbol}/subtype1")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult SubType1([FromRoute] string symbol)
        {
            string subtype1 = "";
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {
                var r = Api.GetSubType1(assetid);
                var status = r.Item1;
                subtype1 = r.Item2;
                if (status.IsSuccess())
                    return Ok(subtype1);
                else
                {
                    // 204 marks a resolved security that has no SubType1 value for its type and
                    // asset class.
                    return NoContent();
                }
            }
        }
        /// <summary>
        /// Returns the SubType2 value for the given security symbol. SubType2 depends on the securitytype and the assetclass.
        /// 
        /// Will return the SubType2 value for the continuous contract if it is provided the Assetid
        /// 
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$">Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  Subtype2 value
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        ///  <response code="403" >Unauthorized
        /// 
        /// <pre><code>
        ///  httpcode 403 
        ///  Can Only Access from [host]s or 127.0.0.1
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the SubType2 value of the security</returns>
        [HttpGet("api/v1/security/{symbol}/subtype2")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult SubType2([FromRoute] string symbol)
        {
            string subtype2 = "";
            int assetid;
            // Unlike the other symbol endpoints, this one resolves the symbol with Api.GetAssetId
            // and its own numeric fallback rather than Helpers.DetermineAssetidSymbol, so the two
            // paths must be changed together if the resolution rules change.
            var a = Api.GetAssetId(symbol);
            var status = a.Item1;
            assetid = a.Item2;

            // A successful lookup keeps the assetid from GetAssetId, and the parse below is
            // skipped, so a symbol that is both a known name and a number resolves by name first.
            if (!status.IsSuccess())
            {
                // When the lookup by symbol fails, a purely numeric route value is taken as an
                // assetid, so "59347" reaches GetSubType2 directly; the TryParse out parameter
                // overwrites the assetid left by the failed lookup.
                var isvalid = int.TryParse(symbol, out assetid);
                // Only input that is neither a known symbol nor an int becomes a 404 here; a
                // number with no matching security still goes on to GetSubType2 and ends as 204.
                if (!isvalid)
                {
                    Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                    return NotFound();
                }
            }
            // This runs for both resolution paths, so a failure here gives 204 No Content rather
            // than 404 for whichever path supplied the assetid.
            var r = Api.GetSubType2(assetid);
            status = r.Item1;
            subtype2 = r.Item2;
            if (status.IsSuccess())
                return Ok(subtype2);
            else
            {
                return NoContent();
            }
        }
        /// <summary>
        /// Returns the SubType3 value for the given security symbol. SubType3 depends on the securitytype and the assetclass.
        /// 
        /// Will return the SubType3 for the Continuous Contract if it is provided the Assetid
        /// 
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$">Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  Subtype3 value
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        ///  <response code="403" >Unauthorized
        /// 
        /// <pre><code>
        ///  httpcode 403 
        ///  Can Only Access from [host]s or 127.0.0.1
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the SubType3 value of the security</returns>
        [HttpGet("api/v1/security/{symbol}/subtype3")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult SubType3([FromRoute] string symbol)
        {
            string subtype3 = "";
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {
                var r = Api.GetSubType3(assetid);

                var status = r.Item1;
                subtype3 = r.Item2;
                if (status.IsSuccess())
                    return Ok(subtype3);
                else
                {
                    // 204 marks a resolved security that has no SubType3 value for its type and
                    // asset class.
                    return NoContent();
                }
            }
        }
        /// <summary>
        /// Return the Financial Summary for the given security symbol
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$">Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  Financial Summary
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        ///  <response code="403" >Unauthorized
        /// 
        /// <pre><code>
        ///  httpcode 403 
        ///  Can Only Access from [host]s or 127.0.0.1
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the financial summary of the security</returns>
        [HttpGet("api/v1/security/{symbol}/financialsummary")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult FinancialSummary([FromRoute] string symbol)
        {
            // The financial summary is looked up only after the symbol resolves to a nonzero
            // assetid.
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {
                var r = Helpers.Found(Api.GetFinancialSummary(assetid));
                var status = r.Item1;
                var summary = r.Item2;
                if (status.IsSuccess())
                    return Ok(summary);
                else
                {
                    // 204 marks a resolved security that has no financial summary.
                    return NoContent();
                }
            }
        }
        /// <summary>
        /// Return an abridged version of the Business Summary from Reuters. Mainly US Common Stock symbols and some ETF's. It Will return the business summary for continuous contracts if passed the Assetid for a continuous contract. 
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$">Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  Business Summary
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        ///  <response code="403" >Unauthorized
        /// 
        /// <pre><code>
        ///  httpcode 403 
        ///  Can Only Access from [host]s or 127.0.0.1
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the business summary of the security</returns>
        [HttpGet("api/v1/security/{symbol}/businesssummary")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult BusinessSummary([FromRoute] string symbol)
        {
            string summary = "";
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {

                var r = Helpers.Found(Api.GetBusinessSummary(assetid));

                var status = r.Item1;
                summary = r.Item2;
                if (status.IsSuccess())
                    return Ok(summary);
                else
                {
                    // Business summaries exist mainly for US common stock and some ETFs, so 204 is
                    // common for other symbols.
                    return NoContent();
                }
            }
        }
        /// <summary>
        /// Returns the symbol for the given EllaRel Assetid. Note does not work with Continuous Contract Assetids
        /// </summary>
        /// 
        /// <param name="assetid" example="59347" pattern="^[0-9]+$"> Any valid NDU Assetid</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  EXG.AUD
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the symbol of the security</returns>
        [HttpGet("api/v1/security/{assetid}/symbol")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult Symbol([FromRoute] int assetid)
        {
            // The route binds assetid as an int, so a non-numeric value fails model binding before
            // this call and never reaches the API.
            var r = Helpers.Found(Api.GetSymbol(assetid));
            var status = r.Item1;
            var symbol = r.Item2;
            if (status.IsSuccess())
            {
                return Ok(symbol);
            }
            else
            {
                // The header is built from the value returned by the failed lookup, not from the
                // requested assetid.
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
        }
        /// <summary>
        /// Return the First Quoted Date
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$">Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  2017-08-02
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the first quoted date as yyyy-MM-dd</returns>
        [HttpGet("api/v1/security/{symbol}/firstquoteddate")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult FirstQuotedDate([FromRoute] string symbol)
        {
            DateTime firstquoteddate;
            // The date lookup is only made for a nonzero assetid; an unresolved symbol stops at
            // 404.
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {
                var r = Api.GetFirstQuotedDate(assetid);

                var status = r.Item1;
                firstquoteddate = r.Item2;
                // The fixed yyyy-MM-dd pattern keeps the response as a date with no time part,
                // e.g. 2017-08-02.
                if (status.IsSuccess())
                    return Ok(firstquoteddate.ToString("yyyy-MM-dd"));
                else
                {
                    // 204 here means the security resolved but has no first quoted date.
                    return NoContent();
                }
            }
        }
        /// <summary>
        /// Returns the Last Quoted Date for the given security symbol. As of the last NDU Update
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$">Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  2019-07-28
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the last quoted date as yyyy-MM-dd</returns>
        [HttpGet("api/v1/security/{symbol}/lastquoteddate")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult LastQuotedDate([FromRoute] string symbol)
        {
            DateTime lastquoteddate;
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {
                var r = Api.GetLastQuotedDate(assetid);

                var status = r.Item1;
                lastquoteddate = r.Item2;
                // Same yyyy-MM-dd format as the first quoted date, so clients can parse both with
                // one pattern.
                if (status.IsSuccess())
                    return Ok(lastquoteddate.ToString("yyyy-MM-dd"));
                else
                {
                    // 204 here means the security resolved but has no last quoted date.
                    return NoContent();
                }
            }
        }
        /// <summary>
        /// Returns the Second Last Quoted Date for the given security symbol. As of the last NDU Update
        /// </summary>
        /// <param name="symbol" example="EXG.AUD" pattern="^([^\s]*)([\s]*\.[a-zA-Z0-9]+)?$">Any valid NDU security symbol</param>
        /// 
        /// <response code="200" >Valid Response
        ///  Example Response
        ///  httpcode 200
        /// 
        ///  2019-07-25
        /// </response>
        /// <response code="404" >Symbol Not Found
        /// 
        /// <pre><code>
        ///  httpcode 404 
        /// 
        ///  X-EllaRel-Error: EXG.AUD not found 
        ///  </code></pre>
        /// </response>
        /// <returns>Returns the second last quoted date as yyyy-MM-dd</returns>
        [HttpGet("api/v1/security/{symbol}/secondlastquoteddate")]
        [RestrictToLocalhostAndCheckForValidSubscription]
        public IActionResult SecondLastQuotedDate([FromRoute] string symbol)
        {
            DateTime lastquoteddate;
            var result = Helpers.DetermineAssetidSymbol(symbol);
            var assetid = result.Item1;
            symbol = result.Item2;

            if (assetid == 0)
            {
                Response.Headers.Add("X-EllaRel-Error", symbol + " not found");
                return NotFound();
            }
            else
            {
                var r = Helpers.Found(Api.GetSecondLastQuotedDate(assetid));

                var status = r.Item1;
                lastquoteddate = r.Item2;
                // Formatted like the other date endpoints, e.g. 2019-07-25.
                if (status.IsSuccess())
                    return Ok(lastquoteddate.ToString("yyyy-MM-dd"));
                else
                {
                    // 204 here means the security resolved but has no second last quoted date.
                    return NoContent();
                }
            }
        }
        #endregion
        /// <summary>
        /// Add custom endpoint headers
        /// </summary>
        /// <param name="fieldcount"></param>
        /// <param name="fieldnames"></param>
        /// <param name="formats"></param>
        /// <param name="recordcount"></param>
        internal void AddResponseHeaders(int fieldcount, string fieldnames, string formats, int recordcount)
        {
            // Counts go out as decimal text because header values are strings; fieldnames and
            // formats are passed through as given.
            Response.Headers.Add("X-EllaRel-Field-Count", fieldcount.ToString());
            Response.Headers.Add("X-EllaRel-Field-Names", fieldnames);
            Response.Headers.Add("X-EllaRel-Field-Formats", formats);
            // Each Add throws if the same header is already on the response, so this method can be
            // called at most once per request.
            Response.Headers.Add("X-EllaRel-Record-Count", recordcount.ToString());
        }
    }
}
