// Stand-in for the 7-Zip archive callback interfaces (AlvolixSevenZip), which no registry here serves:
// only the members that 006's ArchiveExtractCallback and ArchiveOpenCallback implement. No 7-Zip engine is loaded.
using System;

namespace AlvolixSevenZip
{
    public enum AskMode { kExtract, kTest, kSkip }

    public enum OperationResult { kOK, kUnSupportedMethod, kDataError, kCRCError }

    /// <summary>Progress of an archive operation, in bytes.</summary>
    public interface IProgress
    {
        void SetTotal(ulong total);
        void SetCompleted(ref ulong completeValue);
    }

    /// <summary>Where an archive writes each entry it extracts.</summary>
    public interface ISequentialOutStream
    {
        int Write(byte[] data, uint size, IntPtr processedSize);
    }

    /// <summary>Asked for a stream per entry (null skips it) and told each entry's result.</summary>
    public interface IArchiveExtractCallback : IProgress
    {
        int GetStream(uint index, out ISequentialOutStream outStream, AskMode askExtractMode);
        void PrepareOperation(AskMode askExtractMode);
        void SetOperationResult(OperationResult resultEOperationResult);
    }

    public interface IArchiveOpenCallback
    {
        void SetTotal(IntPtr files, IntPtr bytes);
        void SetCompleted(IntPtr files, IntPtr bytes);
    }

    /// <summary>The password of an archive being read.</summary>
    public interface ICryptoGetTextPassword
    {
        int CryptoGetTextPassword(out string password);
    }

    /// <summary>The password of an archive being written.</summary>
    public interface ICryptoGetTextPassword2
    {
        void CryptoGetTextPassword2(out bool passwordIsDefined, out string password);
    }
}
