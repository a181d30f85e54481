namespace SevenZip
{
    /// <summary>Progress of a decoder run, as the decoder reports it (percent of input and of output).</summary>
    public interface ICodeProgress
    {
        void SetProgress(long inSize, long outSize);
    }
}
