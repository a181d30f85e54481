using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.IO;

// ReSharper disable once CheckNamespace
namespace Alvolix.Utils
{
    public class NgHttp
    {
        [Flags]
        public enum ConnectionState
        {
            // ReSharper disable InconsistentNaming
            INTERNET_CONNECTION_MODEM = 1,
            INTERNET_CONNECTION_LAN = 2,
            INTERNET_CONNECTION_PROXY = 4,
            INTERNET_RAS_INSTALLED = 16,
            INTERNET_CONNECTION_OFFLINE = 32,
            INTERNET_CONNECTION_CONFIGURED = 64,
            // ReSharper restore InconsistentNaming
        }

        [DllImport("wininet.dll", CharSet = CharSet.Auto)]
        private extern static bool InternetGetConnectedState(ref ConnectionState lpdwFlags, int dwReserved);
        
		private System.Net.NetworkCredential _credentials = null;
        public const int blocksize = 32768;
        private int currentSvrNr;
        public int Timeout = 15 * 1000;
        public bool UseAynch = true;
        public AccessTypes AccessType = AccessTypes.preConfig;
        public string ProxyServerURI = "";
        public int ProxyPort = 8888;
        public string ProxyPassword = "";
        public string ProxyUsername = "";
        public string ProxyDomain = "";
        public bool ConfirmRetry = true;
        public string UserAgent = "Mozilla/4.0 (compatible; MSIE 9.0; Windows NT 6.1; 125LA; .NET CLR 2.0.50727; .NET CLR 3.0.04506.648; .NET CLR 3.5.21022)";
        public string Language = "";
        public List<int> cascadeOrder = new List<int> { 1, 2, 3, 4, 5 };
        public string[] ServerUrls = new string[6];

        public NgHttp()
        {
            CurrentSvrNr = 1;
            ServerUrls[1] = "http://www.feedhost-one.example/datafeed/";
            ServerUrls[2] = "http://feedhost-two.example/datafeed/";
            ServerUrls[3] = "http://www.feedhost-three.example/datafeed/";
            ServerUrls[4] = "https://www.feedhost-one.example/datafeed/";
            ServerUrls[5] = "https://www.feedhost-three.example/datafeed/";
        }

        public void SetCredentials(string username, string password)
        {
            _credentials = new NetworkCredential(username, password);
        }

		public virtual void SaveSettings()
        {
        }

		public bool GetFileUsingCascading(string fileName, string pn, string[] urls) 
		{
			bool bReturnCode = false;
			bool allResults = false;
		    var cascadeCount = 0;
		    var errorCount = 0;
			
			while (!bReturnCode)
			{
				cascadeCount++;
				errorCount++;
				if (cascadeCount > 4) cascadeCount = 1;

				int k = cascadeOrder[cascadeCount - 1];
				var sb = new StringBuilder(urls[k]);

				sb.Append(fileName);
				sb.Replace("datafeed/datafeed", "datafeed");

                allResults = rawGetFile(sb.ToString(), pn);

				Application.DoEvents();

				if (allResults)
				{
					bReturnCode = true;
				}
				else
				{
					if (errorCount > 2)
					{
						if (!continueTrying())
						{
							bReturnCode = true;
						}
						else
						{
							errorCount = 0;
						}
					}
				}
			}
			return allResults;
		}

        /// <summary>
        /// rawGetStream.  This is the heart of the communication.  All of this class uses this method to get files already on the web.
        /// </summary>
        /// <param name="url">
        /// The URL of the file to get</param>
        /// <param name="ms">The MemoryStream that will hold the resulting file, if the file
        /// could be gotten.</param>
        /// <returns>True if the file is sucessfully retreived.  False otherwise.</returns>
        private bool rawGetStream(string url, ref MemoryStream ms)
		{
		    var methodReturn = false;
		    ServicePointManager.DefaultConnectionLimit = 10;
            HttpWebResponse response = null;
			
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

			request.KeepAlive = false;

			BinaryReader br;
			byte[] data;
			int bytesRead;
            if (AccessType == AccessTypes.Proxy && ProxyServerURI != "")
            {
                var proxy = new WebProxy(ProxyServerURI + ":" + ProxyPort, true);
                if (ProxyPassword != "" && ProxyUsername != "")
                {
                    proxy.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword, ProxyDomain);
                }
                request.Proxy = proxy;
                request.KeepAlive = true;
            }
            else if (AccessType == AccessTypes.windowsDefault)
            {
                request.Proxy = null;
            }
			request.Timeout = Timeout;
			request.ReadWriteTimeout = Timeout;
            request.UserAgent = UserAgent;
			request.ContentType = "application/x-www-form-urlencoded";
			if (_credentials == null)
				request.Credentials = CredentialCache.DefaultCredentials;
			else
				request.Credentials = _credentials;

			try
			{
			    var T = ServicePointManager.DefaultConnectionLimit;
                response = (HttpWebResponse)request.GetResponse();
			}
			catch (Exception e)
			{
			    // ReSharper disable once HeuristicUnreachableCode
			    if (response == null)
			    {
			        Console.WriteLine("Error:  response is null");
			        Console.WriteLine(e.Message);
			        return methodReturn;
			    }
			    Console.WriteLine($"Error:  {response.StatusDescription}");
			}

			try
			{
				ms = new MemoryStream();
				br = new BinaryReader(response.GetResponseStream());
				data = new byte[4096];
				bytesRead = 1;

				while (bytesRead > 0)
				{
					bytesRead = br.Read(data, 0, 4096);
					if (bytesRead > 0) 
						ms.Write(data, 0, bytesRead);
				}
				br.Close();
				methodReturn = true;
			}
			catch
			{
				methodReturn = false;
			}
			finally
			{
				response.Close();
			}

			return methodReturn;
		}

		public bool rawGetByteArray(string url, ref byte[] data)
		{
		    MemoryStream ms = null;
		    if (!rawGetStream(url, ref ms) || ms == null)
		        return false;
			ms.Seek(0, SeekOrigin.Begin);
			var br = new BinaryReader(ms);
			int size = (int)ms.Length;
			data = new byte[size];
			ms.Read(data, 0, size);
			ms.Close();
			return true;
		}

		public bool rawGetString(string url, out string data)
		{
			var ms = new MemoryStream();
			data = "";
			var result = rawGetStream(url, ref ms);
			if (result)
			{
				ms.Seek(0, SeekOrigin.Begin);
				var sr = new StreamReader(ms);
				data = sr.ReadToEnd();
				sr.Close();
			}
			return result;
		}

		public bool rawGetFile(string url, string pn)
		{
		    var bReturn = false;
			try
			{
                var ah = "User-Agent: " + UserAgent;
			    using (var wc = new WebClient {Headers = {ah}})
			    {
			        if (AccessType == AccessTypes.Proxy && ProxyServerURI != "")
			        {
			            var proxy = new WebProxy(ProxyServerURI + ":" + ProxyPort, true);
			            if (ProxyPassword != "" && ProxyUsername != "")
			            {
			                proxy.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword, ProxyDomain);
			            }
			            wc.Proxy = proxy;
			        }
			        else if (AccessType == AccessTypes.windowsDefault)
			        {
			            wc.Proxy = null;
			        }
			        wc.DownloadFile(url, pn); bReturn = true;
			    }
			}
			catch (Exception e)
			{
				Console.WriteLine(e.ToString());
			}
			return bReturn;
		}

        public int CurrentSvrNr { get { return currentSvrNr; } set 
        { currentSvrNr = value;
        switch(currentSvrNr) 
        {
            case 2:
                cascadeOrder = new List<int> { 2, 1, 3, 4, 5 };
                break;
            case 3:
                cascadeOrder = new List<int> { 3, 2, 1, 4, 5 };
                break;
            case 4:
                cascadeOrder = new List<int> { 4, 5, 2, 3, 1 };
                break;
            case 5:
                cascadeOrder = new List<int> { 5, 4, 2, 3, 1 };
                break;
			default:
                cascadeOrder = new List<int> { 1, 2, 3, 4, 5 };
                break;
        }
        } }
		public int GetBestUrlForPage(ref string url)
		{
			return GetBestUrlForPage(ref url, 0);
		}
		
        /// <summary>
        /// GetBestUrlForPage - Determines which Cascade (URL) should be used to GET or POST from/to.
        /// </summary>
        /// <param name="url">This is the end of the URL.  For example - MarketplaceSvr.ngz.  This
        /// URL will be attached to the end of the base URL to GET or POST from/to.</param>
        /// <param name="startcascade">This parameter specified the base URL to attach</param>
        /// <returns>This method returns (integer) the number of the base URL used (1-5).  
        /// 
        /// The url string will have modified by this method, appending the base URL of the Cascade to
        /// it, along with removing "datafeed/" if it's at the end of the base URL.  The url
        /// string will hold the URL that is to be used by the GET or POST command.</returns>
		public int GetBestUrlForPage(ref string url, int startcascade)
		{
            ConnectionState state;
			
			if (!IsInternetConnectionAvailable(out state))
			{
				return -1;
			}

			if (startcascade <= 0) startcascade = 1;
			if (startcascade > 5) startcascade = 1;
			int quickest = cascadeOrder[startcascade - 1];
			var sb = new StringBuilder(ServerUrls[quickest]);
			sb.Replace("datafeed/", "");
			sb.Append(url);
			url = sb.ToString();
			return startcascade;
		}

        /// <summary>
        /// IsInternetConnectionAvailable
        /// </summary>
        /// <returns>Attempts to resolve www.google.com</returns>
        // ReSharper disable once ReturnTypeCanBeEnumerable.Global
	    public bool IsInternetConnectionAvailable()
		{
		    try
			{
				Dns.GetHostEntry("www.google.com");
				return true;
			}
			catch 
			{
				return false;
			}
		}

        /// <summary>
        /// Queries the local Internet connection state.
        /// </summary>
        /// <param name="stateFlag"></param>
        /// <returns>Returns true/false indicating whether or not the internet is connection available.
        /// The stateFlag holds the connection flags</returns>
        public bool IsInternetConnectionAvailable(out ConnectionState stateFlag)
		{
		    var state = default(ConnectionState);
			bool returnValue = InternetGetConnectedState(ref state, 0);
			stateFlag = state;
			return returnValue;
		}

		/// <summary>
		/// Adds a random number to the end of the url
		/// </summary>
		/// <param name="url">Cascades URL which will be modified to append a random number to the end.</param>
		/// <returns>The same URL with a random number appended to the end.  If the include a query string,
		/// we will used the format &rn=nnnn, however, if there is no query string, we will
		/// use ?rn=nnnn.</returns>
        public string AddRandomNumberToUrl(string url)
		{
			var theRand = new Random();
			string connector;
			if (url.Contains("?"))
			{
				connector = "&";
			}
			else
			{
				connector = "?";
			}
			return $"{url}{connector}rn={theRand.Next(0,32000)}";
		}

        /// <summary>
        /// SendPostData
        /// </summary>
        /// <param name="url">Base URL which we are sending POST data to</param>
        public bool SendPostData(string url, string contentType, byte[] data, ref string msg)
        {
            return SendPostData(url, contentType, data, ref msg, 0);
        }

        public bool SendPostData(string url, string contentType, byte[] data, ref string msg, int reps)
        {
            var retStatus = true;

            try
            {
				ServicePointManager.DefaultConnectionLimit = 10;
                var request = (HttpWebRequest)WebRequest.Create(url);
				request.Timeout = Timeout;
				request.ReadWriteTimeout = Timeout;
				request.KeepAlive = false;

				if (reps == 0)
				{
					request.ProtocolVersion = HttpVersion.Version11;
				}
				else
				{
					request.ProtocolVersion = HttpVersion.Version10;
				}


				request.Method = "POST";
				request.ContentType = contentType;

                if (UserAgent.Length > 0)
                {
                    request.UserAgent = UserAgent;
                }

                if (AccessType == AccessTypes.Proxy && ProxyServerURI != "")
                {
                    var proxy = new WebProxy(ProxyServerURI + ":" + ProxyPort, true);
                    if (ProxyPassword != "" && ProxyUsername != "")
                    {
                        proxy.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword, ProxyDomain);
                    }
                    request.Proxy = proxy;
                    request.KeepAlive = true;
                }
                else if (AccessType == AccessTypes.windowsDefault)
                {
                    request.Proxy = null;
                }

                request.ContentLength = data.Length;

                var st = request.GetRequestStream();
                st.Write(data, 0, data.Length);
                st.Close();

                var resp = (HttpWebResponse)request.GetResponse();
                var st2 = resp.GetResponseStream();
                var reader = new StreamReader(st2);
                var result = reader.ReadToEnd();
                reader.Close();
                st2.Close();
                resp.Close();
				
				// Fill in the response string to be returned.
				msg = result;
			}
			catch(WebException webex)
			{
				retStatus = false;
				Console.WriteLine("The POST failed with a WebException.\n\nException Message :" + webex.Message);
				if(webex.Status == WebExceptionStatus.ProtocolError) 
				{
					Console.WriteLine("Status Code : {0}", ((HttpWebResponse)webex.Response).StatusCode);
					Console.WriteLine("Status Description : {0}", ((HttpWebResponse)webex.Response).StatusDescription);
				}
			}
			catch
			{
				retStatus = false;

				if (reps == 0)
				{
					retStatus = SendPostData(url, contentType, data, ref msg, reps + 1);
				}
			}

			return retStatus;
        }

        /// <summary>
        /// SendPostData
        /// </summary>
        /// <param name="url">Base URL - the URL passed in should not have been modified to include "datafeed/"</param>
        public bool SendPostData(string url, ref string postData)
		{
		    var retStatus = true;

		    var request = new ASCIIEncoding().GetBytes(postData);

			Stream st = null;
		    StreamReader reader = null;
		    HttpWebResponse resp = null;
		    Stream st2 = null;

		    try
			{
			    ServicePointManager.DefaultConnectionLimit = 10;
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
				httpWebRequest.ProtocolVersion = HttpVersion.Version10;
				httpWebRequest.Method = "POST";
				httpWebRequest.Timeout = Timeout;
				httpWebRequest.ReadWriteTimeout = Timeout;
				
				if (Language.Length > 0)
				{
					httpWebRequest.Headers.Add(HttpRequestHeader.AcceptLanguage, Language);
				}

				httpWebRequest.ContentType = "application/x-www-form-urlencoded";
				
				if (UserAgent.Length > 0)
				{
					httpWebRequest.UserAgent = UserAgent;
				}
				
				
				httpWebRequest.ContentLength = request.Length;
				httpWebRequest.KeepAlive = false;

				if (AccessType == AccessTypes.Proxy && ProxyServerURI != "")
				{
					var proxy = new WebProxy(ProxyServerURI + ":" + ProxyPort, true);
					if (ProxyPassword != "" && ProxyUsername != "")
					{
						proxy.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword, ProxyDomain);
					}
					httpWebRequest.Proxy = proxy;
					httpWebRequest.KeepAlive = true;
				}
				else if (AccessType == AccessTypes.windowsDefault)
				{
					httpWebRequest.Proxy = null;
				}

				st = httpWebRequest.GetRequestStream();
				st.Write(request, 0, request.Length);
				st.Close();
				st = null;

				resp = (HttpWebResponse)httpWebRequest.GetResponse();

                // ReSharper disable once PossibleNullReferenceException
				st2 = resp.GetResponseStream();
				reader = new StreamReader(st2);
				var result = reader.ReadToEnd();
				if(url.ToLower().Contains("pdu.userlogin"))
				{
                    if (result.Contains("<serveroperational>1</serveroperational>"))
					{
						postData = result;
                    }
					else
					{
						retStatus = false;
					}
				}
				else if(url.ToLower().Contains("getngzfilelist"))
				{
                    if (result.Contains("<serverstatus>1</serverstatus>"))
					{
						postData = result;
					}
					else
					{
						retStatus = false;
					}
				}
				else
				{
					postData = result;
				}
				
			}
			catch
			{
				retStatus = false;
			}
			finally
			{
				if (st != null)
					st.Close();
				if (reader != null)
					reader.Close();
				if (st2 != null)
					st2.Close();
                if (resp != null)
				    resp.Close();
			}
			return retStatus;
		}
		
		/// <summary>
		/// GetStringUsingCascading
		/// </summary>
		/// <param name="urls">
		/// The Cascades URL string (a base URL string) that's to be sent to the server as part
		/// of the GET.
		/// </param>
		public string GetStringUsingCascading(string script, string[] urls)
		{
			var bReturnCode = false;
			var returnVal = "";
		    var cascadeCount = 0;
		    var errorCount = 0;
			while (!bReturnCode)
			{
				cascadeCount++;
				errorCount++;
				if (cascadeCount > 4) cascadeCount = 1;

				int k = cascadeOrder[cascadeCount - 1];
				var sb = new StringBuilder(urls[k]);
				sb.Replace("datafeed/", "");
				sb.Append(script);
				// Try to connect to this cascade
				string temp;
				bool allResults = rawGetString(sb.ToString(), out temp);

				Application.DoEvents();

				if (allResults)
				{
					bReturnCode = true;
					returnVal = temp;
				}
				else
				{
					if (errorCount > 2)
					{
						if (!continueTrying())
						{
							bReturnCode = true;
						}
						else
						{
							errorCount = 0;
						}
					}
				}
			}
			return returnVal;
		}
		

		/// <param name="urls">
		/// The Cascades URL string (a base URL string) that's to be sent to the server as part
		/// of the POST.
		/// </param>
		public bool PostDataUsingCascading(string script, string[] urls, ref string postData)
		{
			return !(PostDataUsingCascadingN(script, urls, ref postData) == -1);
		}
		
		public int PostDataUsingCascadingN(string script, string[] urls, ref string postData)
		{
			var bReturnCode = false;
		    var cascadeCount = 0;
		    var errorCount = 0;
			var bestCascade = -1;
			var currentCascade = -1;
			
			while (!bReturnCode)
			{
				currentCascade++;
				cascadeCount++;
				if (currentCascade > cascadeOrder.Count - 1) currentCascade = 0;
				int n = cascadeOrder[currentCascade];
				var sb = new StringBuilder(urls[n]);
				sb.Append(script);
				sb.Replace("datafeed/datafeed", "datafeed");
				bool retStatus = SendPostData(sb.ToString(), ref postData);
				Application.DoEvents();

				if (retStatus)
				{
					bestCascade = n;
					CurrentSvrNr = n;
					bReturnCode = true;
				}
				else
				{
					if (cascadeCount > 5)
					{
						errorCount ++;
						if (errorCount > 2)
						{
							// We've been here three times, let's give up.
							bestCascade = -1;
							bReturnCode = true;
						}
						else
						{				
							if (!continueTrying())
							{
								bReturnCode = true;
							}
							else
							{
								cascadeCount = 0;
							}
						}
					}
				}
			}
			return bestCascade;
		}
		
		
		public virtual bool continueTrying()
		{
		    var retVal = false;
			if (ConfirmRetry)
			{
				var s = "Could not download a required file.\n" +
						"This is most likely due to:\n" +
						"1. Congestion on the Internet; or\n" +
						"2. Loss of Internet connection part-way through the download.\n\n" +
						"Do you wish to retry the download immediately?";

				const string sTitle = "Internet Problem";
				retVal = MsgBoxRF.Show(s, sTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 1000*20) ==
					   DialogResult.Yes;
			}
			return retVal;
		}


        /// <summary>
        /// FileExists.  Determines whether a file exists on the Cascades
        /// </summary>
        /// <param name="url">Url of the file</param>
        /// <returns>Returns true or false</returns>
		public bool FileExists(string url)
		{
            // ServicePoint manager will allow up to 10 connections.
            ServicePointManager.DefaultConnectionLimit = 10;

            bool methodReturn = false;
			WebRequest request = WebRequest.Create(url);

            HttpWebResponse response = null;
			request.Timeout = Timeout;

            if (AccessType == AccessTypes.Proxy && ProxyServerURI != "")
            {
                var proxy = new WebProxy(ProxyServerURI + ":" + ProxyPort, true);
                if (ProxyPassword != "" && ProxyUsername != "")
                {
                    proxy.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword, ProxyDomain);
                }
                request.Proxy = proxy;
            }
            else if (AccessType == AccessTypes.windowsDefault)
            {
                request.Proxy = null;
            }
			
			request.ContentType = "application/x-www-form-urlencoded";
			if (_credentials == null)
				request.Credentials = CredentialCache.DefaultCredentials;
			else
				request.Credentials = _credentials;

			try
			{
			    var T = ServicePointManager.DefaultConnectionLimit;

                response = (HttpWebResponse)request.GetResponse();

                methodReturn = response.StatusCode == HttpStatusCode.OK;

			}
			catch (Exception e)
			{
			    // ReSharper disable once HeuristicUnreachableCode
			    if (response == null)
			    {
			        Console.WriteLine("Error:  response is null");
			        Console.WriteLine(e.Message);
			        return methodReturn;
			    }
			}
            finally
            {
                if (response != null)
                    response.Close();

                response = null;
            }

            return methodReturn;
		}
    }
}
