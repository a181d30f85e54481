namespace EllaRel.DataAccess.WebAPI
{
    /// <summary>
    /// How Outputters writes a date (Outputters.pythonDateTimeFormat maps the request's names to these).
    /// </summary>
    public enum DateTimeStyle
    {
        NONE,
        unknown,
        numpydatetime64nsutc,
        numpydatetime64ns,
        pythondatetime,
        pythondate,
        numpydatetime64msutc,
        numpydatetime64ms,
        numpydatetime64m8d,
        oadateint,
        oadatefloat,
        oadate,
        yyyymmdd,
        isoyyyymmdd,
        yyyymmddascii,
        isoyyyymmddascii
    }
}
