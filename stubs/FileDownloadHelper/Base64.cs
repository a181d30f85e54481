// Stand-in for the FileDownloadHelper library's Base64 helper, which no registry here serves.
using System;
using System.Text;

namespace FileDownloadHelper
{
    public static class Base64
    {
        /// <summary>The text's UTF-8 bytes in Base64, with '_' for '/' so that the result can name a file.</summary>
        public static string Base64Encode(string plainText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText)).Replace('/', '_');
        }
    }
}
