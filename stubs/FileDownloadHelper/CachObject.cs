// Stand-in for the FileDownloadHelper library's CachObject, which no registry here serves: one cache entry, as a cache stores it.
namespace FileDownloadHelper
{
    public class CachObject
    {
        public string URI { get; set; }
        public string PATH { get; set; }
        public string[] HEADERS { get; set; }
    }
}
