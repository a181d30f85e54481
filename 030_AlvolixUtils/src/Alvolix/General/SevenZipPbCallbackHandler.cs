namespace Alvolix.General
{
    /// <summary>Decoding progress: the share of the input read and of the output written, in percent.</summary>
    public delegate void SevenZipPbCallbackHandler(long percentin, long percentout);
}
