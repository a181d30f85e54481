using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;

namespace Alvolix.Utils
{
    /// <summary>
    /// Small general helpers: file digests, the stored-password encoding, URL and hex helpers,
    /// path and log-file helpers.
    /// </summary>
    public static class NgUtils
    {
        private static readonly object logLock = new object();

        /// <summary>MD5 digest (16 bytes) of the file's contents.</summary>
        public static byte[] CalcMd5Digest(string fileName)
        {
            using (var md5 = MD5.Create())
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return md5.ComputeHash(fs);
            }
        }

        /// <summary>True when both digests are present and hold the same bytes.</summary>
        public static bool Md5Compare(byte[] digest1, byte[] digest2)
        {
            if (digest1 == null || digest2 == null || digest1.Length != digest2.Length)
                return false;
            for (int i = 0; i < digest1.Length; i++)
            {
                if (digest1[i] != digest2[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Encodes a stored value (the password) so that it is not kept as plain text. The mapping
        /// is its own inverse (ROT47 over the printable ASCII range), so the same call decodes.
        /// </summary>
        public static string EnDeCode(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            var sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                sb.Append(c >= '!' && c <= '~' ? (char)('!' + (c - '!' + 47) % 94) : c);
            }
            return sb.ToString();
        }

        /// <summary>URL-encodes a value for a form post (e.g. an encrypted, Base64 payload).</summary>
        public static string UrlEncode(string value)
        {
            return HttpUtility.UrlEncode(value);
        }

        /// <summary>Turns a hex string such as an MD5 digest ("9e107d9d...") into its bytes.</summary>
        public static byte[] HexToByteArray(string hex)
        {
            hex = hex.Trim();
            var result = new byte[hex.Length / 2];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return result;
        }

        /// <summary>An elapsed time as hours:minutes:seconds.milliseconds.</summary>
        public static string TimerString(TimeSpan ts)
        {
            return string.Format("{0:00}:{1:00}:{2:00}.{3:000}", (int)ts.TotalHours, ts.Minutes, ts.Seconds, ts.Milliseconds);
        }

        /// <summary>The folder path with a directory separator at its end.</summary>
        public static string IncludeTrailingPathDelimiter(string path)
        {
            if (string.IsNullOrEmpty(path) || path.EndsWith("\\") || path.EndsWith("/"))
                return path;
            return path + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Appends one line to a log file that several threads and processes share. The file is
        /// opened for writing alone; while another writer holds it, the write is retried for about
        /// a second. Logging never throws into the caller.
        /// </summary>
        public static void LogToFileWithLocking(string fileName, string line)
        {
            lock (logLock)
            {
                for (int attempt = 0; attempt < 20; attempt++)
                {
                    try
                    {
                        using (var fs = new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.Read))
                        using (var sw = new StreamWriter(fs))
                        {
                            sw.WriteLine(line);
                        }
                        return;
                    }
                    catch (IOException)
                    {
                        Thread.Sleep(50);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }
        }
    }
}
