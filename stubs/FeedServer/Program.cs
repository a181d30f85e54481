// Stand-in for the vendor's feed server, which can't be had here. A small HTTP server on 127.0.0.1 that
// answers the updater's scripts from a folder, in the formats the client code reads:
//   upgrade/<type>/<local subfolder>/<file>   upgrade files (version list; packed to LZMA on request;
//                                             a <file>.lzma beside it is sent as it lies instead)
//   history/<db>.ngdb, history/cobraprice_<x>.zip   database files (.ngdb packed to LZMA, .zip as it lies)
//   ngz/<file>                                files for the ngz/ngdbl file posts
//   posted/                                   where the log-off report and log uploads are stored
// Its sign-in always refuses. Start: mono bin/FeedServer.exe <folder> [port]   (port 8765 if not given)
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Alvolix.Utils;
using SharpCompress.Archives.Zip;
using SharpCompress.Compressors.LZMA;

namespace FeedServer
{
    public static class Program
    {
        private static string root;
        private static int port;
        private static readonly Crypto crypto = new Crypto("CRYPTO_KEY_PLACEHOLDER");
        private static readonly Dictionary<string, Tuple<DateTime, byte[]>> packed = new Dictionary<string, Tuple<DateTime, byte[]>>();

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: FeedServer.exe <folder> [port]");
                return;
            }
            root = Path.GetFullPath(args[0]);
            port = args.Length > 1 ? int.Parse(args[1]) : 8765;
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Feed server stand-in on http://127.0.0.1:" + port + "/ serving " + root);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                Task.Run(() => Handle(ctx));
            }
        }

        private static void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            HttpListenerResponse res = ctx.Response;
            try
            {
                string body = new StreamReader(req.InputStream, Encoding.ASCII).ReadToEnd();
                var form = new Dictionary<string, string>();
                foreach (string kv in body.Split('&').Where(s => s.IndexOf('=') > 0))
                {
                    // Base64 that the client did not URL-encode keeps its '+'.
                    string v = kv.Substring(kv.IndexOf('=') + 1);
                    form[kv.Substring(0, kv.IndexOf('='))] = v.Contains("%") ? HttpUtility.UrlDecode(v) : v;
                }
                string name = req.Url.AbsolutePath.Split('/').Last();
                string script = name.ToLowerInvariant();
                Console.WriteLine(req.HttpMethod + " " + req.Url.AbsolutePath);
                if (script == "ndu4versionstatus.02.php")
                    Send(res, VersionList());
                else if (script == "getupgradefiles.ndu.2.php")
                    Send(res, UpgradeFiles(Decrypt(form["filedetails"])));
                else if (script == "pdu.historydownloads.cobra.01.php")
                    Send(res, HistoryList());
                else if (script.Contains("pdu.userlogin"))
                    Send(res, "<userlogin><serveroperational>1</serveroperational><loginfailreason>-7</loginfailreason></userlogin>");
                else if (script.Contains("getngzfilelist"))
                    Send(res, "<ngzfilelist><serverstatus>1</serverstatus><files>" + string.Concat(Files("ngz").Select(f =>
                        "<file><filename>" + Path.GetFileName(f) + "</filename><filesize>" + new FileInfo(f).Length + "</filesize><md5>" + Md5Hex(File.ReadAllBytes(f)) + "</md5></file>")) + "</files></ngzfilelist>");
                else if (script.StartsWith("getng"))
                    Send(res, NgzFiles(string.Join("\n", form.Values.Select(v => Decrypt(v) ?? v))));
                else if (req.HttpMethod == "POST")
                {
                    // The log-off report and the log uploads: kept as posted, with each field that decrypts.
                    Directory.CreateDirectory(Path.Combine(root, "posted"));
                    File.WriteAllText(Path.Combine(root, "posted", DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "." + name + ".txt"),
                        body + "\n" + string.Concat(form.Where(kv => Decrypt(kv.Value) != null).Select(kv => kv.Key + ": " + Decrypt(kv.Value) + "\n")));
                    Send(res, "1");
                }
                else
                {
                    // A database file: <cloud prefix><group>/<name> or <server>taipanhistory/<group>/<name>.
                    string f = Files("history").FirstOrDefault(p => Path.GetFileName(p).Split('.')[0] == name.Split('.')[0]);
                    if (f == null)
                        res.StatusCode = 404;
                    else
                        SendRange(req, res, Payload(f));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                res.StatusCode = 500;
            }
            finally
            {
                try { res.Close(); } catch { }
            }
        }

        // Lines "serverfilename=version,localsubfolder,upgradetype,remotefolder", as the upgraders parse them.
        private static string VersionList()
        {
            var sb = new StringBuilder();
            string up = Path.Combine(root, "upgrade");
            foreach (string f in Directory.Exists(up) ? Directory.GetFiles(up, "*", SearchOption.AllDirectories) : new string[0])
            {
                if (f.EndsWith(".lzma"))
                    continue;
                string rel = Path.GetDirectoryName(f).Substring(up.Length).Trim('/');
                string type = rel.Split('/')[0], sub = rel.Substring(type.Length).Trim('/');
                FileVersionInfo v = FileVersionInfo.GetVersionInfo(f);
                // A file with no version (upgrade type 3) gets its time of writing as its version.
                string ver = string.IsNullOrEmpty(v.FileVersion) ? File.GetLastWriteTime(f).ToString("yyyy.M.d.Hmm")
                    : v.FileMajorPart + "." + v.FileMinorPart + "." + v.FileBuildPart + "." + v.FilePrivatePart;
                sb.Append(Path.GetFileName(f) + "=" + ver + "," + sub.Replace('/', '\\') + "," + type + "," + rel + "\n");
            }
            return sb.ToString();
        }

        // details: "downloadupgradefiles=<remotefolder>/<serverfilename>.lzma,..."; each answered as <serverfilename>.lzma.
        private static byte[] UpgradeFiles(string details)
        {
            var files = new List<Tuple<string, byte[]>>();
            foreach (string r in details.Substring(details.IndexOf('=') + 1).Split(','))
            {
                string p = Path.Combine(root, "upgrade", r);
                string plain = p.Substring(0, p.Length - ".lzma".Length);
                if (File.Exists(p) || File.Exists(plain))
                    files.Add(Tuple.Create(Path.GetFileName(r), File.Exists(p) ? File.ReadAllBytes(p) : Pack(plain)));
            }
            return Bundle(files, 250);
        }

        // The files of ngz/ that the post names (all of them when it names none), as FetchNgzFiles / FetchNgdblFiles read them.
        private static byte[] NgzFiles(string said)
        {
            List<string> all = Files("ngz").ToList();
            List<string> named = all.Where(f => said.Contains(Path.GetFileName(f))).ToList();
            return Bundle((named.Count > 0 ? named : all).Select(f => Tuple.Create(Path.GetFileName(f), File.ReadAllBytes(f))).ToList(), 60);
        }

        // int32 count; per file: byte name length, the name padded to width chars, int32 size; then per file: MD5 (16 bytes) and the bytes.
        private static byte[] Bundle(List<Tuple<string, byte[]>> files, int width)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(files.Count);
            foreach (var f in files)
            {
                w.Write((byte)f.Item1.Length);
                w.Write(Encoding.ASCII.GetBytes(f.Item1.PadRight(width, '\0')));
                w.Write(f.Item2.Length);
            }
            foreach (var f in files)
            {
                w.Write(MD5.Create().ComputeHash(f.Item2));
                w.Write(f.Item2);
            }
            return ms.ToArray();
        }

        // The MD5 of the file as sent is the last field but one of its name: core.<date>.<md5>, <db>.<date>.<size>.<md5>.
        private static string HistoryList()
        {
            var sb = new StringBuilder("<historydownloads>\n  <cloudserverhistoryurlprefixes>http://127.0.0.1:" + port + "/cloud/</cloudserverhistoryurlprefixes>\n  <files>\n");
            foreach (string f in Files("history"))
            {
                byte[] data = Payload(f);
                string stem = Path.GetFileName(f).Split('.')[0], ext = Path.GetExtension(f) == ".ngdb" ? "ngdbl" : Path.GetExtension(f).TrimStart('.');
                string date = File.GetLastWriteTime(f).ToString("yyyyMMdd");
                string served = stem == "core" ? string.Join(".", stem, date, Md5Hex(data), ext) : string.Join(".", stem, date, data.Length, Md5Hex(data), ext);
                long unpacked = ext == "zip" ? ZipArchive.Open(f).Entries.Sum(e => e.Size) : new FileInfo(f).Length;
                sb.Append("    <file><filename>" + served + "</filename><dbname>" + stem.Replace("cobraprice_", "price_") + "</dbname><filesize>" + data.Length
                    + "</filesize><uncompressedsize>" + unpacked + "</uncompressedsize></file>\n");
            }
            return sb.Append("  </files>\n</historydownloads>\n").ToString();
        }

        private static byte[] Payload(string f)
        {
            return f.EndsWith(".ngdb") ? Pack(f) : File.ReadAllBytes(f);
        }

        // LZMA-alone, as Compress.LzmaDecode reads it: 5 property bytes, the unpacked size (int64), the packed data.
        private static byte[] Pack(string f)
        {
            DateTime t = File.GetLastWriteTimeUtc(f);
            lock (packed)
            {
                if (!packed.TryGetValue(f, out var c) || c.Item1 != t)
                {
                    byte[] data = File.ReadAllBytes(f);
                    var body = new MemoryStream();
                    var lz = new LzmaStream(new LzmaEncoderProperties(), false, body);
                    lz.Write(data, 0, data.Length);
                    lz.Close();
                    c = Tuple.Create(t, lz.Properties.Concat(BitConverter.GetBytes((long)data.Length)).Concat(body.ToArray()).ToArray());
                    packed[f] = c;
                }
                return c.Item2;
            }
        }

        // Whole file, or the part a "Range: bytes=a-[b]" asks for (206 with Content-Range), as the resuming downloads read it.
        private static void SendRange(HttpListenerRequest req, HttpListenerResponse res, byte[] data)
        {
            long from = 0, to = data.Length - 1;
            string range = req.Headers["Range"];
            if (range != null && range.StartsWith("bytes="))
            {
                string[] r = range.Substring(6).Split('-');
                from = long.Parse(r[0]);
                if (r[1] != "")
                    to = Math.Min(to, long.Parse(r[1]));
                res.StatusCode = 206;
                res.AddHeader("Content-Range", "bytes " + from + "-" + to + "/" + data.Length);
            }
            res.AddHeader("Accept-Ranges", "bytes");
            res.ContentLength64 = to - from + 1;
            if (req.HttpMethod != "HEAD")
                res.OutputStream.Write(data, (int)from, (int)(to - from + 1));
        }

        private static void Send(HttpListenerResponse res, string text)
        {
            Send(res, Encoding.UTF8.GetBytes(text));
        }

        private static void Send(HttpListenerResponse res, byte[] data)
        {
            res.ContentLength64 = data.Length;
            res.OutputStream.Write(data, 0, data.Length);
        }

        private static IEnumerable<string> Files(string folder)
        {
            string dir = Path.Combine(root, folder);
            return Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f) : Enumerable.Empty<string>();
        }

        private static string Decrypt(string value)
        {
            try { return crypto.Decrypt(value); } catch { return null; }
        }

        private static string Md5Hex(byte[] data)
        {
            return BitConverter.ToString(MD5.Create().ComputeHash(data)).Replace("-", "").ToLowerInvariant();
        }
    }
}
