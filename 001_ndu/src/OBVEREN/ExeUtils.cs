/*
 * Provides static helpers for a desktop client: an HTTP reachability check and a form post, both
 * built from one shared set of stored connection settings read through ObverenRegFuncs. It also
 * covers file download, icon extraction through a Shell32 call, a table of mirror URLs, a check
 * that expected binaries are present, LZMA stream decoding with progress reporting, and a deferred
 * file-deletion list. Paths added by AddDeleteFile are deleted later by DeleteInstallFiles, which
 * then clears the stored list. The network methods catch their own exceptions and report failure
 * as false.
 */
using Alvolix;
using Alvolix.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using SevenZip;
using SevenZip.Compression.LZMA;





namespace OBVEREN
{
	internal class ExeUtils
	{
        /// <summary>
        /// Receives the two values the LZMA decoder passes to ICodeProgress.SetProgress;
        /// LzmaProgressInfo forwards them unchanged.
        /// </summary>
        public delegate void SevenZipPbCallbackHandlerFOREXE(long percentin,long percentout);

		/// <summary>
		/// Stored under the AccessType setting as an int. direct forces no proxy and Proxy uses the
		/// configured proxy. preConfig is the default when the setting is unset, and it leaves the
		/// request's default proxy in place because neither branch in the network methods touches
		/// it.
		/// </summary>
		public enum AccessTypes : int
		{
			direct = 0,
			preConfig = 1,
			Proxy = 2,
		}

        /// <summary>
        /// P/Invoke to ExtractIconEx. With index -1 and null arrays it returns the number of icons
        /// in the file; otherwise it fills the given arrays with icon handles.
        /// </summary>
        [DllImport("Shell32", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		internal static extern int ExtractIconEx(
			[MarshalAs(UnmanagedType.LPTStr)] string lpszFile,
			int nIconIndex, nint[] phIconLarge, nint[] phIconSmall, int nIcons);




		/// <summary>
		/// Sends a GET to url with a five-second timeout and the stored proxy settings. It returns
		/// false if creating the request, reading a setting or getting the response throws. A
		/// non-success HTTP status also throws from GetResponse and so yields false.
		/// </summary>
		public static bool UrlOK(string url)
		{
			Console.WriteLine("checking url");
			bool result = true;
			HttpWebRequest httpWebRequest = null;
			try
			{
				httpWebRequest = (HttpWebRequest)WebRequest.Create(url);

				httpWebRequest.ProtocolVersion = HttpVersion.Version11;
				// Each cast assumes the stored value has that type; a mismatch throws
				// InvalidCastException, which the catch turns into false.
				int sequenceId = (int)ObverenRegFuncs.ReadObverenTradApps("sequenceid", (object)1);
				string userName = (string)ObverenRegFuncs.ReadObverenTradApps("username", (object)"defaulttester");
				// For example, version 1.2, user defaulttester and id 1 give "OBVEREN (1.2
				// defaulttester 1 sendlog)", with two spaces after the version.
				httpWebRequest.UserAgent = string.Format(
					"OBVEREN ({0}  {1} {2} sendlog)",
					(object)Application.ProductVersion, (object)userName, (object)sequenceId);

				httpWebRequest.Timeout = 5000;

				ExeUtils.AccessTypes accessTypes =

					(ExeUtils.AccessTypes)ObverenRegFuncs.ReadObverenTradApps("AccessType",
					                                                  (object)ExeUtils.AccessTypes.preConfig);
				string proxyUri = (string)ObverenRegFuncs.ReadObverenTradApps("ProxyURI", (object)"");
				int proxyPort = (int)ObverenRegFuncs.ReadObverenTradApps("ProxyPort", (object)8888);
				string proxyUser = (string)ObverenRegFuncs.ReadObverenTradApps("ProxyUsername", (object)"");
				string proxyPassword = (string)ObverenRegFuncs.ReadObverenTradApps("ProxyPassword", (object)"");
				string proxyDomain = (string)ObverenRegFuncs.ReadObverenTradApps("ProxyDomain", (object)"");
				httpWebRequest.KeepAlive = false;

				if (accessTypes == ExeUtils.AccessTypes.Proxy && proxyUri != "")
				{
					WebProxy webProxy = new WebProxy(proxyUri + ":" + proxyPort.ToString(), true);
					if (proxyPassword != "" && proxyUser != "")
					{
                        webProxy.Credentials = new NetworkCredential(proxyUser, proxyPassword, proxyDomain);
					}
					httpWebRequest.Proxy = webProxy;
					// Keep-alive is switched on only on the proxy path; every other path sends the
					// request with it off.
					httpWebRequest.KeepAlive = true;
				}
				else if (accessTypes == ExeUtils.AccessTypes.direct)
				{
					httpWebRequest.Proxy = null;
				}
				int defaultConnectionLimit = ServicePointManager.DefaultConnectionLimit;
				// Disposing the response in the using block releases the connection. Only a 200
				// reaches the assignment; any other outcome is decided by the initial value or the
				// catch.
				using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
				{
					if (httpWebResponse.StatusCode == HttpStatusCode.OK)
					{
						result = true;
					}
				}
			}
			catch
			{
				result = false;
			}
			Console.WriteLine("checked url");
			return result;
		}
		/// <summary>
		/// Appends c unless s already ends with it, so "a/" stays "a/" and "a" becomes "a/". An
		/// empty string gives last = -1 and always gets c; a null s throws.
		/// </summary>
		public static string AppendChar(string s, char c)
		{
			int last = s.Length - 1;
			if (last < 0 || s[last] != c)
			{
				s += c.ToString();
			}
			return s;
		}
		/// <summary>
		/// Replaces every occurrence of s1 with s2 in s3 and writes the result back through the
		/// ref. An empty or null s1 makes StringBuilder.Replace throw.
		/// </summary>
		public static void StrReplace(string s1, string s2, ref string s3)
		{
			StringBuilder stringBuilder = new StringBuilder(s3);
			stringBuilder.Replace(s1, s2);
			s3 = stringBuilder.ToString();
		}
		/// <summary>
		/// Posts postData as an ASCII-encoded form body, using the same stored user and proxy
		/// settings as UrlOK. On success it overwrites postData with the full response body; on any
		/// failure postData keeps its input and false is returned. Non-ASCII characters become '?'
		/// in the body, and a null postData throws before the try, so that exception is not caught.
		/// </summary>
		public static bool SendPostData(string url, ref string postData)
		{
			bool result = true;
            byte[] bytes = new ASCIIEncoding().GetBytes(postData);
			try
			{
				HttpWebRequest httpWebRequest = (HttpWebRequest) WebRequest.Create(url);
				httpWebRequest.ProtocolVersion = HttpVersion.Version11;
				httpWebRequest.Method = "POST";
				httpWebRequest.ContentType = "application/x-www-form-urlencoded";
				int sequenceId = (int)ObverenRegFuncs.ReadObverenTradApps("sequenceid", 1);
				string userName = (string)ObverenRegFuncs.ReadObverenTradApps("username", "defaulttester");
				httpWebRequest.UserAgent = string.Format("OBVEREN ({0}  {1} {2} SendPostData pdu.exeUtils)", Application.ProductVersion, userName, sequenceId);
				AccessTypes accessTypes = (AccessTypes)ObverenRegFuncs.ReadObverenTradApps("AccessType", AccessTypes.preConfig);
				string proxyUri = (string)ObverenRegFuncs.ReadObverenTradApps("ProxyURI", "");
				int proxyPort = (int)ObverenRegFuncs.ReadObverenTradApps("ProxyPort", 8888);
				string proxyUser = (string)ObverenRegFuncs.ReadObverenTradApps("ProxyUsername", "");
				string proxyPassword = (string)ObverenRegFuncs.ReadObverenTradApps("ProxyPassword", "");
				string proxyDomain = (string)ObverenRegFuncs.ReadObverenTradApps("ProxyDomain", "");
				httpWebRequest.KeepAlive = false;
				if (accessTypes == AccessTypes.Proxy && proxyUri != "")
				{
					WebProxy webProxy = new WebProxy(proxyUri + ":" + proxyPort, true);
					if (proxyPassword != "" && proxyUser != "")
					{
                        webProxy.Credentials = (new NetworkCredential(proxyUser, proxyPassword, proxyDomain));
					}
					httpWebRequest.Proxy = webProxy;
					httpWebRequest.KeepAlive = true;
				}
				else if (accessTypes == AccessTypes.direct)
				{
					httpWebRequest.Proxy = null;
				}
				// ContentLength must match the byte count before the request stream is opened and
				// the body is written. Closing the stream completes the request before GetResponse
				// is called.
				httpWebRequest.ContentLength = bytes.Length;
				Stream requestStream = httpWebRequest.GetRequestStream();
				requestStream.Write(bytes, 0, bytes.Length);
				requestStream.Close();
			    using (HttpWebResponse httpWebResponse = (HttpWebResponse) httpWebRequest.GetResponse())
			    {
			        var responseStream = httpWebResponse.GetResponseStream();
			        StreamReader streamReader = new StreamReader(responseStream);
                    string response = streamReader.ReadToEnd();
                    streamReader.Close();
                    responseStream.Close();
                    postData = response;
			    }
			}
			catch
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Downloads url to path pn and returns true only if DownloadFile finished without
		/// throwing; the exception text goes to the console. It does not read the stored access
		/// type or proxy settings.
		/// </summary>
		public static bool RawGetFile(string url, string pn)
		{
			bool result = false;
			try
			{
                WebClient webClient = new WebClient();
				webClient.DownloadFile(url, pn);
                result = true;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
			return result;
		}
		/// <summary>
		/// Returns null when the icon count from the -1 query is below Index. Otherwise Size 1 asks
		/// for the small icon and any other value asks for the large one, and the returned handle
		/// is wrapped with Icon.FromHandle.
		/// </summary>
		public static Icon IconFromFile(string Filename, int Size, int Index)
		{
			if (ExtractIconEx(Filename, -1, null, null, 0) < Index)
			{
				return null;
			}
			nint[] plArge = new nint[1];
			if (Size == 1)
			{
				ExtractIconEx(Filename, Index, null, plArge, 1);
			}
			else
			{
				ExtractIconEx(Filename, Index, plArge, null, 1);
			}



			return System.Drawing.Icon.FromHandle(plArge[0]);
		}
		/// <summary>
		/// Builds a table of five base URLs at indices 1 to 5, each overridable by a url.0N
		/// setting, and returns entry i with a trailing slash ensured. Entry 0 is null, so i = 0
		/// makes AppendChar throw, and i outside 0 to 5 throws IndexOutOfRangeException.
		/// </summary>
		public static string GetCascadingURL(int i)
		{
			string[] array = new string[6];
			array[1] = "http://www.feedmirror-a.example/datafeed/";
			array[2] = "http://www.feedmain.example/datafeed/";
			array[3] = "http://www.feedmirror-b.example/datafeed/";
			array[4] = "https://www.feedmirror-a.example/datafeed/";
			array[5] = "https://www.feedmirror-b.example/datafeed/";


			array[1] = (string)ObverenRegFuncs.ReadObverenTradApps("url.01", array[1]);
			array[2] = (string)ObverenRegFuncs.ReadObverenTradApps("url.02", array[2]);
			array[3] = (string)ObverenRegFuncs.ReadObverenTradApps("url.03", array[3]);
			array[4] = (string)ObverenRegFuncs.ReadObverenTradApps("url.04", array[4]);
			array[5] = (string)ObverenRegFuncs.ReadObverenTradApps("url.05", array[5]);
			return AppendChar(array[i], '/');
		}

		/// <summary>
		/// Returns true when every expected file exists under binPth. binPth is joined to names
		/// without a separator, so it must end with a backslash. The name list is the stored
		/// binList setting, or a built-in default when that setting is absent or empty, plus a
		/// fixed set that is always added.
		/// </summary>
		public static bool SimpleUpgradeCheck(string binPth)
		{
			StringCollection stringCollection = new StringCollection();
			var strings = (string[]) ObverenRegFuncs.ReadObverenTradApps("binList", (object)null);

            if (strings != null)
                stringCollection.AddRange(strings);

			if (stringCollection.Count <= 0)
			{
				stringCollection.Add("app.cf7");
				stringCollection.Add("lzmax.dll");
                stringCollection.Add("ICSharpCode.SharpZipLib.dll");
				stringCollection.Add("Interop.IWshRuntimeLibrary.dll");
				stringCollection.Add("Interop.SHDocVw.dll");
			    stringCollection.Add("7z.dll");
			    stringCollection.Add("7z64.dll");
                stringCollection.Add("obveren.lib.4.dll");
                stringCollection.Add("obveren.general.4.dll");
                stringCollection.Add("DevExpress.CodeParser.v23.2.dll");
                stringCollection.Add("DevExpress.Data.Desktop.v23.2.dll");
                stringCollection.Add("DevExpress.Data.v23.2.dll");
                stringCollection.Add("DevExpress.Dialogs.v23.2.Core.dll");
                stringCollection.Add("DevExpress.Drawing.v23.2.dll");
                stringCollection.Add("DevExpress.Office.v23.2.Core.dll");
                stringCollection.Add("DevExpress.Pdf.v23.2.Core.dll");
                stringCollection.Add("DevExpress.Pdf.v23.2.Drawing.dll");
                stringCollection.Add("DevExpress.PivotGrid.v23.2.Core.dll");
                stringCollection.Add("DevExpress.Printing.v23.2.Core.dll");
                stringCollection.Add("DevExpress.RichEdit.v23.2.Core.dll");
                stringCollection.Add("DevExpress.RichEdit.v23.2.Export.dll");
                stringCollection.Add("DevExpress.Sparkline.v23.2.Core.dll");
                stringCollection.Add("DevExpress.Utils.v23.2.dll");
                stringCollection.Add("DevExpress.XtraBars.v23.2.dll");
                stringCollection.Add("DevExpress.XtraDialogs.v23.2.dll");
                stringCollection.Add("DevExpress.XtraEditors.v23.2.dll");
                stringCollection.Add("DevExpress.XtraGrid.v23.2.dll");
                stringCollection.Add("DevExpress.XtraLayout.v23.2.dll");
                stringCollection.Add("DevExpress.XtraPrinting.v23.2.dll");
                stringCollection.Add("DevExpress.XtraTreeList.v23.2.dll");
                stringCollection.Add("DevExpress.XtraVerticalGrid.v23.2.dll");
            }

            // Move the old versions of the files out of the way
            // (Fiddle for issue of x64.x64.EllaRel.Storage.IO.dll, Win32.Win32.EllaRel.Storage.IO.dll)
            try
            {
                // Renames a prefixed Win32 file to its plain name when the plain one is missing,
                // then deletes the prefixed copy if both exist. The x64 pair below follows the
                // same two steps. Any IO error is ignored so the presence check still runs.
                if (File.Exists(binPth + @"Win32\Win32.EllaRel.Storage.IO.dll") && File.Exists(binPth + @"Win32\EllaRel.Storage.IO.dll")==false)
                {
                    File.Move(binPth + @"Win32\Win32.EllaRel.Storage.IO.dll", binPth + @"Win32\EllaRel.Storage.IO.dll");
                }

                if (File.Exists(binPth + @"Win32\Win32.EllaRel.Storage.IO.dll") && File.Exists(binPth + @"Win32\EllaRel.Storage.IO.dll"))
                {
                    File.Delete(binPth + @"Win32\Win32.EllaRel.Storage.IO.dll");
                }

                if (File.Exists(binPth + @"x64\x64.EllaRel.Storage.IO.dll") && File.Exists(binPth + @"x64\EllaRel.Storage.IO.dll") == false)
                {
                    File.Move(binPth + @"x64\x64.EllaRel.Storage.IO.dll", binPth + @"x64\EllaRel.Storage.IO.dll");
                }

                if (File.Exists(binPth + @"x64\x64.EllaRel.Storage.IO.dll") && File.Exists(binPth + @"x64\EllaRel.Storage.IO.dll"))
                {
                    File.Delete(binPth + @"x64\x64.EllaRel.Storage.IO.dll");
                }
            }
            catch (Exception)
            {
            }


            // These names are added whatever binList holds. The last two carry a platform prefix
            // that the loop below turns into a subfolder.
            stringCollection.Add("Alvolix.General.dll");
            stringCollection.Add("Alvolix.General.Registry.dll");
            stringCollection.Add("Alvolix.General.Compress.dll");
            stringCollection.Add("EllaRel.Storage.dll");
            stringCollection.Add("EllaRel.Storage.Base.dll");
            stringCollection.Add("EllaRel.DataAccess.API.dll");
            stringCollection.Add("EllaRel.DataAccess.Core.dll");
            stringCollection.Add("EllaRel.DataAccess.WebAPI.dll");
            stringCollection.Add("Win32.EllaRel.Storage.IO.dll");
            stringCollection.Add("x64.EllaRel.Storage.IO.dll");



			// Walking backwards lets RemoveAt drop entries without skipping the next one. A
			// leading platform or framework prefix becomes a folder; for example, "x64.Name.dll"
			// becomes "x64\Name.dll".
			for (int i = stringCollection.Count - 1; i >= 0; i--)
			{
                if (stringCollection[i].StartsWith("win32."))
                {
                    stringCollection[i] = stringCollection[i].Replace("win32.", "Win32\\");
                }
                if (stringCollection[i].StartsWith("Win32."))
                {
                    stringCollection[i] = stringCollection[i].Replace("Win32.", "Win32\\");
                }
                if (stringCollection[i].StartsWith("x64."))
				{
					stringCollection[i] = stringCollection[i].Replace("x64.", "x64\\");
				}
                if (stringCollection[i].StartsWith("X64."))
                {
                    stringCollection[i] = stringCollection[i].Replace("X64.", "x64\\");
                }
                if (stringCollection[i].StartsWith("netstandard20."))
                {
                    stringCollection[i] = stringCollection[i].Replace("netstandard20.", "netstandard20\\");
                }
                if (stringCollection[i].StartsWith("net50."))
                {
                    stringCollection[i] = stringCollection[i].Replace("net50.", "net50\\");
                }


                // An entry is dropped if the file exists or its name matches one of the listed
                // exemptions, so those names are never reported as missing.
                string filePath = binPth + stringCollection[i];
				if (File.Exists(filePath) || filePath.EndsWith("System.Drawing.Html.dll") || filePath.EndsWith("nis.data.4.dll")
				    || filePath.EndsWith("nis.data.4.win.dll") || filePath.EndsWith("nis.data.4.win.dll")
				    || filePath.EndsWith("pdu.lib.4.dll") || filePath.EndsWith("pdu.general.4.dll"))
				{
					stringCollection.RemoveAt(i);
				}
            }

			// What remains is the missing set. It is logged as a count and then as a
			// comma-separated list in reverse list order.
			if (stringCollection.Count > 0)
			{
                GlobalProcs.LogEXEMessage("SimpleUpgradeCheck: There were " + stringCollection.Count + " files missing from BIN folder that were expected to be there");
				string missingFiles = "";
				string separator = "";
				for (int j = stringCollection.Count - 1; j >= 0; j--)
				{
					missingFiles = missingFiles + separator + stringCollection[j];
					separator = ", ";
				}
                GlobalProcs.LogEXEMessage("SimpleUpgradeCheck Missing files: " + missingFiles);
			}
			return stringCollection.Count == 0;
		}

		/// <summary>
		/// Read on each access, so a changed setting shows in the title of the next message box.
		/// </summary>
		public static string ProductName => (string)ObverenRegFuncs.ReadObverenTradApps("ProductName", (object)"Crystal Charts");

		public static void MyMsgBox(string msg)
		{
			MessageBox.Show(msg, ProductName);
		}

	    /// <summary>
	    /// Adapts the decoder's ICodeProgress callbacks to the supplied delegate. An instance is
	    /// created only when a delegate is given, so updatePB is never null here.
	    /// </summary>
	    private class LzmaProgressInfo : ICodeProgress
	    {
	        private SevenZipPbCallbackHandlerFOREXE updatePB;

	        public LzmaProgressInfo(SevenZipPbCallbackHandlerFOREXE pp)
	        {
	            updatePB = pp;
	        }

	        public void SetProgress(long percent, long totpercent)
	        {
	            updatePB(percent, totpercent);
	        }
	    }

	    /// <summary>
	    /// Reads the LZMA header from inStream: five property bytes, then the uncompressed size as
	    /// an 8-byte little-endian value. Everything after the header is decoded into outStream.
	    /// inStream must support Length and Position, because the compressed size is whatever
	    /// remains after the 13 header bytes.
	    /// </summary>
	    public static void LzmaDecode_EXE(Stream inStream, Stream outStream, SevenZipPbCallbackHandlerFOREXE pp)
	    {
	        LzmaProgressInfo lzp = null;

	        if (pp != null)
	        {
	            lzp = new LzmaProgressInfo(pp);
	        }

	        byte[] properties = new byte[5];
	        inStream.Read(properties, 0, 5);

	        long outSize = 0L;
	        for (int i = 0; i < 8; i++)
	        {
	            int v = inStream.ReadByte();
	            // A stream that ends inside the size field throws.
	            if (v < 0)
	                throw new Exception("Can't Read 1");
	            // Byte i lands at bit 8*i; for example, bytes 00 01 followed by zeros give 256.
	            outSize |= ((long) ((byte) v)) << (8*i);
	        }
	        long compressedSize = inStream.Length - inStream.Position;
	        SevenZip.Compression.LZMA.Decoder decoder = new SevenZip.Compression.LZMA.Decoder();
	        decoder.SetDecoderProperties(properties);
	        decoder.Code(inStream, outStream, compressedSize, outSize, lzp);
	    }

	    /// <summary>
	    /// Skips missing files, so entries that are already gone do not raise an error.
	    /// </summary>
	    static void deleteFile(string pn)
        {
            if (File.Exists(pn))
                File.Delete(pn);
        }
        /// <summary>
        /// Deletes every path stored in DeleteList, then removes that value from software\OBVEREN
        /// under the current user. The finally block clears the list even if a deletion throws, so
        /// the remaining paths are not retried and the exception still propagates.
        /// </summary>
        public static void DeleteInstallFiles()
        {
            var deleteList = (string[])ObverenRegFuncs.ReadObverenTradApps("DeleteList", null);
            if (deleteList != null)
            {
                var sc = new StringCollection();
                sc.AddRange(deleteList);

                try
                {
                    foreach (string fileToDelete in sc)
                    {
                        deleteFile(fileToDelete);
                    }
                }
                finally
                {
                    RegistryKey obveren = Registry.CurrentUser.OpenSubKey("software\\OBVEREN", true);
                    obveren.DeleteValue("DeleteList", false);
                    obveren.Close();
                }
            }
        }

		/// <summary>
		/// Appends fullPath to the stored DeleteList, creating the list when it is absent, and
		/// writes the whole array back. Duplicates are kept.
		/// </summary>
		public static void AddDeleteFile(string fullPath)
		{
		    var deleteList = (string[]) ObverenRegFuncs.ReadObverenTradApps("DeleteList", (object) null);
			var sc = new StringCollection();

			if (deleteList != null)
				sc.AddRange(deleteList);

			sc.Add(fullPath);

			var sa = new string[sc.Count];
			sc.CopyTo(sa, 0);
			ObverenRegFuncs.WriteObverenTradApps("DeleteList", sa);
		}

	}
}
