// Stand-in for the "Downloader" library's DownloadConfiguration, which no registry here serves: the options the database downloader sets.
namespace Downloader
{
    public class DownloadConfiguration
    {
        /// <summary>How many parts the file is fetched in (each a ranged GET).</summary>
        public int ChunkCount { get; set; } = 1;

        /// <summary>Kept for the callers; the parts are always written to part files, so a stopped download resumes.</summary>
        public bool OnTheFlyDownload { get; set; } = true;

        /// <summary>Fetch the parts at the same time, else one after the other.</summary>
        public bool ParallelDownload { get; set; }
    }
}
