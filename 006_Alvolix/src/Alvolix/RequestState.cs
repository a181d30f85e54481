/*
 * Bundles the state of one download: a 32 KB read buffer, the output file stream, and the request,
 * response and response stream.
 */
using System.IO;
using System.Net;

namespace Alvolix
{
    public class RequestState
    {
        private const int BUFFER_SIZE = 32 * 1024;
        public FileStream requestData;
        public byte[] BufferRead;
        public HttpWebRequest request;
        public HttpWebResponse response;
        public Stream streamResponse;

        /// <summary>
        /// Creates or truncates the file at filePath, marks it Temporary and NotContentIndexed, and
        /// keeps the stream open.
        /// </summary>
        public RequestState(string filePath)
        {
            BufferRead = new byte[BUFFER_SIZE];
            requestData = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            File.SetAttributes(filePath, File.GetAttributes(filePath) | FileAttributes.Temporary | FileAttributes.NotContentIndexed);
            request = null;
            streamResponse = null;
        }
    }
}
