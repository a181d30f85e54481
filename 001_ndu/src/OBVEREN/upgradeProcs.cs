/*
 * Checks the installed modules against version data from a chain of servers, then downloads,
 * verifies and unpacks any that are missing or older. RunupgradeCheck is the entry point.
 * Ok2Upgrade waits until a server answers or the user cancels. upgrade then reads install
 * settings, posts encrypted user details, and turns the reply into upgradeNDUFile records, keeping
 * those that fileNeedsUpgrade flags in FilesNeedingUpgrade. getUpgradeFiles posts the wanted list
 * and reads one binary response: a header of names and lengths, followed by each file's MD5 and
 * its LZMA bytes. All progress and log text goes through callback, which must be assigned before
 * RunupgradeCheck runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Text;

using System.IO;
using System.IO.Compression;
using Microsoft.Win32;
using Alvolix;
using Alvolix.Utils;

using System.Net;

using System.Windows.Forms;


namespace OBVEREN
{

    /// <summary>
    /// Only selects which message text Ok2Upgrade shows while the servers can't be reached.
    /// </summary>
    public enum UpgradeReason { DataCorrupt, AbortedClose };

    public class UpgradeProcs
    {
        /// <summary>
        /// Defaults to the shutdown wording; set it to DataCorrupt before RunupgradeCheck for the
        /// missing-module wording.
        /// </summary>
        public UpgradeReason Reason = UpgradeReason.AbortedClose;
        public Form FormUpgradeLog;
        public Label lbl;
        public string UserName = "";
        /// <summary>
        /// Called with code 1 when the check finished, 3 when the user cancelled, 2 for a progress
        /// line and 4 for a log line; every path uses it, so a null value throws.
        /// </summary>
        public callbackHandler callback;
        /// <summary>
        /// Becomes true when an installed file's path contains "procs.&lt;flavor&gt;.4.exe";
        /// nothing in this class sets it back to false.
        /// </summary>
        public bool RunJailBreak = false;

        /// <summary>
        /// Keyed by server file name plus ".lzma". getUpgradeFiles looks records up by the names
        /// the server returns, so those names must match these keys. A duplicate name makes Add
        /// throw, and upgrade's catch then abandons the run.
        /// </summary>
        private SortedList FilesNeedingUpgrade = new SortedList();
        private string InstallPath = "";
        private int agentID = 1;
        private string url;
        /// <summary>
        /// Written by Online; upgrade and getUpgradeFiles choose servers by their own counters
        /// instead.
        /// </summary>
        private int firstWorkingServer = 1;
        /// <summary>
        /// Chunk size for copying each downloaded body: 16 * 1024 = 16384 bytes.
        /// </summary>
        private const int blockSize = 1024 * 16;
        
        
        public UpgradeProcs(){}

        /// <summary>
        /// Each read probes servers 1 to 4 in order and stops at the first one whose version-status
        /// script answers, so repeated reads repeat the probes.
        /// </summary>
        private bool Online
        {
            get
            {
                bool result = false;

                for (int i = 1; i < 5; i++)
			    {
                    string url = ExeUtils.GetCascadingURL(i) + "ndu4versionstatus.02.php";

                    if (ExeUtils.UrlOK(url))
				    {
					    firstWorkingServer = i;
                        result = true;
                        break;
				    }
			    }
                return result;
            }
        }

        private bool Ok2Upgrade
        {
            get
            {
                // Returns true at once when online. Otherwise each pass shows a dialog: OK probes
                // again, and Cancel returns false.
                while (!Online)
                {
                    string msg2u = "";

                    if (Reason == UpgradeReason.DataCorrupt)
                    {
                        msg2u = "The application has required modules that are either missing, corrupt or need upgrading but it was unable to connect to the Internet to retrieve them.\n\n";
                        msg2u += "Ensure the Internet is connected and the firewall allows Internet access before clicking OK.\n\n";
                        msg2u += "If you do not wish to run the application at this time, click Cancel.";
                    }
                    else
                    {
                        msg2u = "The application may have been incorrectly shutdown. It needs to confirm all required modules are available but it was unable to connect to the Internet to retrieve them.\n\n";
                        msg2u += "Ensure the Internet is connected and the firewall allows Internet access before clicking OK.\n\n";
                        msg2u += "If you do not wish to run the application at this time, click Cancel.";
                    }
                    string cap = "Internet Connection Required!";
                    try
                    {
                        // Prefixes the caption with the executable's name; if the process module
                        // can't be read, the plain caption stays.
                        cap = System.IO.Path.GetFileNameWithoutExtension(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + " - " + cap;
                    }
                    catch
                    {}

                    // ServiceNotification lets the box appear without an owner form.
                    if (MessageBox.Show(msg2u, cap, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification) == DialogResult.Cancel)
                    {
                        return false;
                    }

                }
                return true;
            }
        }

        //------------------------------------------------------

        private void upgrade()
        {
          addLine(1, "Verifying file integrity...");
          writeToLog("Repairing: Verifying file integrity");
          StringCollection binList = new StringCollection();

          // Falls back to BasePath. If both are empty, the return below leaves UpgradeCount at -1
          // and nothing is checked.
          InstallPath = (string)NduRegFuncs.ReadNduTradApps("InstallPath", "");
            if (InstallPath.Length == 0)
            {
                InstallPath = (string)NduRegFuncs.ReadNduTradApps("BasePath", "");
            }
          agentID = (int)NduRegFuncs.ReadNduTradApps("sequenceid", 1);
          UserName = (string)NduRegFuncs.ReadNduTradApps("username", "defaulttester");

          if (InstallPath.Length == 0)
          {
            return;
          }

          // -1 means no file list was parsed. It becomes 0 once a server reply arrives and rises
          // by one per installed file.
          LocalGlobals.UpgradeCount = -1;
          Crypto upgradeCrypto = new Crypto("CRYPTO_KEY_PLACEHOLDER");
          string fileStatusURL = "";
          bool ok = false;

          // The fields are joined as form data, and the whole string is then encrypted and sent as
          // the single userdetails field.
          string postData = "username=" + UserName;
          postData = postData + "&password=" + NgUtils.EnDeCode((string)NduRegFuncs.ReadNduTradApps("password", "xxx"));
          postData = postData + "&agentid=" + Convert.ToString(agentID);
          postData = postData + "&flavor=" + GlobalProcs.NduFlavorName;

          postData = "userdetails=" + upgradeCrypto.Encrypt(postData);

          int trycount = 0;
          int server = 1;

          // trycount and server rise together, so servers 1 to 7 are tried: the seventh failure
          // makes trycount 7, and 7 > 6 ends the loop.
          while (true)
          {
              url = ExeUtils.GetCascadingURL(server);
              fileStatusURL = url + "ndu4versionstatus.02.php";

              System.Diagnostics.Debug.WriteLine("Repairing: Looking for file versions : " + fileStatusURL);
              writeToLog("Repairing: Looking for file versions : " + fileStatusURL);
              trycount++;
              // postData is passed by ref; on success it holds the server's reply, which is split
              // into lines below.
              if (ExeUtils.SendPostData(fileStatusURL, ref postData))
              {
                  ok = true;
                  break;
              }
              else
              {
                  if (trycount > 6)
                  {
                      writeToLog("Repairing: Failed to retrieve version status!");
                      ok = false;
                      break;
                  }
                  else 
                  {
                      server++;
                  }
              }

          }

          if (!ok) return;

          addLine(1, "Connected to servers...");
          writeToLog("Repairing: Connected to servers...");

          try
          {
            string[] postDataLines = postData.Split('\n');
            LocalGlobals.UpgradeCount = 0;

            foreach (string postDataLine in postDataLines)
            {

              string[] pd = postDataLine.Split('=');
              if (pd.Length == 2)
              {
                if (pd[0].Length > 0)
                {
                  upgradeNDUFile rec;
                  rec.oldVer = "not present";

                  rec.serverfilename = pd[0];
                  string[] ad = pd[1].Split(',');
                  rec.verNr = ad[0];
                  rec.localFolder = InstallPath + ad[1] + "\\";
                  rec.upgradeType = ad[2];
                  rec.remoteFolder = ad[3] + "/";
                  rec.localfilename = pd[0];

                  // The checks run in this order, so stacked prefixes strip only in that order:
                  // "net60.x64.foo" becomes "foo", but "x64.net60.foo" becomes "net60.foo".
                  // Replace removes every match of the prefix, not only the leading one.
                  if (rec.localfilename.StartsWith("netstandard20."))
                  {
                      rec.localfilename = rec.localfilename.Replace("netstandard20.", "");
                  }
                  if (rec.localfilename.StartsWith("netstandard21."))
                  {
                      rec.localfilename = rec.localfilename.Replace("netstandard21.", "");
                  }
                  if (rec.localfilename.StartsWith("netframework45."))
                  {
                      rec.localfilename = rec.localfilename.Replace("netframework45.", "");
                  }
                  if (rec.localfilename.StartsWith("net50."))
                  {
                      rec.localfilename = rec.localfilename.Replace("net50.", "");
                  }
                  if (rec.localfilename.StartsWith("net60."))
                  {
                      rec.localfilename = rec.localfilename.Replace("net60.", "");
                  }
                  if (rec.localfilename.StartsWith("x64."))
                  {
                      rec.localfilename = rec.localfilename.Replace("x64.", "");
                  }
                  if (rec.localfilename.StartsWith("X64."))
                  {
                      rec.localfilename = rec.localfilename.Replace("X64.", "");
                  }
                  if (rec.localfilename.StartsWith("win32."))
                  {
                      rec.localfilename = rec.localfilename.Replace("win32.", "");
                  }
                  if (rec.localfilename.StartsWith("Win32."))
                  {
                      rec.localfilename = rec.localfilename.Replace("Win32.", "");
                  }

                  // Records the unstripped server name of every file with a non-zero version whose
                  // subfolder starts with "bin", in any case.
                  if (rec.verNr.CompareTo("0.0.0.0") != 0)
                  {
                    if (ad[1].ToLower().StartsWith("bin"))
                    {
                      binList.Add(pd[0]);
                    }
                  }

                  // Passed by ref so the check can fill oldVer before the record is copied into
                  // the list.
                  if (fileNeedsUpgrade(ref rec))
                  {
                    FilesNeedingUpgrade.Add(rec.serverfilename + ".lzma", rec);
                  }
                }
              }
            }
          }
          catch (System.Exception ex)
          {
              writeToLog("Repairing: Corrupt or bad update file!");
              writeToLog("Repairing: " + ex.ToString());
              return;
          }

          //store a list of the binaries to clean
          try
          {
            // The registry list is only overwritten when at least one bin file was listed.
            if (binList.Count > 0)
            {
              string[] str = new string[binList.Count];
              binList.CopyTo(str, 0);
              NduRegFuncs.WriteNduTradApps("binList", str);
            }
          }
          catch(System.Exception ex)
          {
              writeToLog("Repairing: Failed to write to the registry!");
              writeToLog("Repairing: " + ex.ToString());
              return;
          }


          //do the actual of the binaries
          if (FilesNeedingUpgrade.Count > 0)
          {
              writeToLog("Repairing: " + FilesNeedingUpgrade.Count.ToString() + " files to upgrade");
            //download each file and compare the md5 to ensure integrity!!
            StringBuilder str = new StringBuilder("downloadupgradefiles=");
            // Builds "remote/name.lzma," for each entry in key order; the line after the loop cuts
            // the trailing comma.
            for(int i=0;i < FilesNeedingUpgrade.Count;i++)
            {
              upgradeNDUFile rec = (upgradeNDUFile)FilesNeedingUpgrade.GetByIndex(i);
              string reqFile = rec.remoteFolder + rec.serverfilename + ".lzma,";
              str.Append(reqFile);
              writeToLog("Repairing:   File need upgrading : " + reqFile + " old ver: " + rec.oldVer + " new ver: " + rec.verNr);
            }
            str.Length = str.Length-1;
            postData = "filedetails=" + upgradeCrypto.Encrypt(str.ToString());
            // An "upgrade" registry value of 0 or less skips the download, though the files stay
            // counted and logged above.
            if ((int)NduRegFuncs.ReadNduTradApps("upgrade", (object)1) > 0)
            {
                // Asks servers 1 to 4 in turn until one delivers every file with a matching MD5.
                for (int i = 1; i < 5; i++)
                {
                    writeToLog("Repairing: Getting upgrade files attempt " + i.ToString());
                    if (getUpgradeFiles(i, postData))
                        break;
                }
            }
          }
          else
          {
              writeToLog("Repairing: File upgrade count was zero!");

          }

        }

        /// <summary>
        /// Returns true only when every file in the response passes its MD5 check. A pass at index
        /// 0 sets the result, a later pass keeps it, and any failure or exception forces false. A
        /// failure therefore makes upgrade re-request the full list from the next server.
        /// </summary>
        private bool getUpgradeFiles(int SvrNr, string postdata)
        {
            bool result = false;

            HttpWebResponse resp = null;
            Stream compressedStream;
            int totbytes = 0;
            try
            {
                string url = ExeUtils.GetCascadingURL(SvrNr);

                String fileGetUrl = url + "getupgradefiles.ndu.2.php";
                byte[] hash1 = new byte[16];
                byte[] hash2 = new byte[16];
                string[] fileNames;
                int[] fileLengths;

                byte[] data = new ASCIIEncoding().GetBytes(postdata);

                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(fileGetUrl);

                req.ProtocolVersion = HttpVersion.Version11;

                req.Method = "POST";
                req.UserAgent = string.Format("NDU4 ({0}  {1} {2} GetUpgradeFiles.Ndu)", Application.ProductVersion, UserName, agentID);

                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = data.Length;

                // A Proxy setting with a non-empty URI uses an explicit proxy that bypasses local
                // addresses, with credentials only when both user and password are set. Direct
                // clears the proxy. Any other value keeps the default proxy.
                AccessTypes access = (AccessTypes)NduRegFuncs.ReadNduTradApps("AccessType", AccessTypes.preConfig);

                string ProxyURI = (string)NduRegFuncs.ReadNduTradApps("ProxyURI", "");
                int ProxyPort = (int)NduRegFuncs.ReadNduTradApps("ProxyPort", 8888);
                string ProxyUsername = (string)NduRegFuncs.ReadNduTradApps("ProxyUsername", "");
                string ProxyPassword = (string)NduRegFuncs.ReadNduTradApps("ProxyPassword", "");
                string ProxyDomain = (string)NduRegFuncs.ReadNduTradApps("ProxyDomain", "");

                req.KeepAlive = false;



                if (access == AccessTypes.Proxy && ProxyURI != "")
                {
                    WebProxy prox = new WebProxy(ProxyURI + ":" + ProxyPort.ToString(), true);
                    if (ProxyPassword != "" && ProxyUsername != "")
                    {
                        prox.Credentials = new NetworkCredential(ProxyUsername, ProxyPassword, ProxyDomain);
                    }
                    req.Proxy = prox;
                    req.KeepAlive = true;
                }
                else if (access == AccessTypes.Direct)
                {
                    req.Proxy = null;
                }

                Stream newStream = req.GetRequestStream();
                newStream.Write(data, 0, data.Length);
                newStream.Close();

                // Uses local application data unless its drive root differs from InstallPath's, in
                // which case the temp folder goes under InstallPath + "bin".
                var tmpFolder = ConfirmFolderIsOnWindowsDrive(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)) + "\\NDU\\alvolix\\temp\\";
                Directory.CreateDirectory(tmpFolder);
                var tmpFile = tmpFolder + DateTime.Now.ToString("yyyyMMdd") + "." + DateTime.Now.ToString("hhmmss") + ".tempfile.bin";

                resp = (HttpWebResponse)req.GetResponse();

                writeToLog("Repairing: WebResponse = " + resp.StatusCode.ToString() + " " + resp.StatusDescription + " ContentLength " + resp.ContentLength);

                compressedStream = resp.GetResponseStream();

                BinaryReader r = new BinaryReader(compressedStream);

                // File count. Zero or less skips straight to the error log, and the result stays
                // false.
                int len = r.ReadInt32();

                if (len > 0)
                {
                    fileNames = new string[len];
                    fileLengths = new int[len];

                    for (int i = 0; i < len; i++)
                    {
                        // The name field is always 250 characters wide, and the leading byte says
                        // how many of them form the name; a size of 12 keeps the first 12 and
                        // drops the padding.
                        byte namesize = r.ReadByte();

                        char[] buf=new char[250];


                        buf = r.ReadChars(250);
                        var sb = new StringBuilder();
                        sb.Insert(0, buf);
                        sb.Length = namesize;
                        fileNames[i] = sb.ToString();
                        fileLengths[i] = r.ReadInt32();
                        totbytes = totbytes + fileLengths[i];

                    }

                    if (fileNames.Length != 0)
                    {
                        int cursor = 0;
                        for (int i = 0; i < fileNames.Length; i++)
                        //ok  we need to extract a file based on the length we received
                        {
                            // A name with no matching key yields null, whose unboxing throws; the
                            // catch then logs the error and the result becomes false.
                            upgradeNDUFile rec = (upgradeNDUFile)FilesNeedingUpgrade[fileNames[i]];
                            string localFile = rec.localFolder + rec.localfilename;

                            writeToLog("Repairing: Processing " + localFile);

                            cursor += fileLengths[i];

                            // The bodies follow the whole header, each preceded by its 16-byte
                            // digest, in the same order as the names.
                            hash1 = r.ReadBytes(16);

                            //create the file
                            if (File.Exists(tmpFile))
                            {
                                File.Delete(tmpFile);
                            }
                            // Copies exactly the declared length in chunks. For 40000 bytes, full
                            // reads give 16384, 16384 and then 7232. A read of zero ends early
                            // with a short temp file, which then fails the MD5 check.
                            var fs = new FileStream(tmpFile, FileMode.Create);
                            byte[] filecontent = new byte[blockSize];
                            int len2 = fileLengths[i];

                            while (len2 > 0)
                            {
                                int size = Math.Min(len2, blockSize);
                                int n = compressedStream.Read(filecontent, 0, size);
                                if (n <= 0)
                                    break;
                                fs.Write(filecontent, 0, n);
                                len2 -= n;
                            }

                            fs.Close();
                            fs = null;

                            // The digest covers the compressed bytes as received, before
                            // decompression.
                            hash2 = NgUtils.CalcMd5Digest(tmpFile);

                            if (NgUtils.Md5Compare(hash1, hash2))
                            {
                                string localFolder = rec.localFolder;
                                Directory.CreateDirectory(localFolder);

                                string outFile = rec.localFolder + rec.localfilename;
                                // Any existing installed file is moved aside into the temp folder
                                // under its server name, replacing an earlier copy there, before
                                // the new one is written.
                                string oldFile = tmpFolder + rec.serverfilename;

                                if (File.Exists(oldFile))
                                {
                                    File.Delete(oldFile);
                                }

                                if (File.Exists(outFile))
                                {
                                    File.Move(outFile, oldFile);
                                }

                                var decompIn = new FileStream(tmpFile, FileMode.Open, FileAccess.Read);
                                var decompOut = new FileStream(outFile, FileMode.Create, FileAccess.Write);

                                ExeUtils.LzmaDecode_EXE(decompIn, decompOut, null);

                                decompIn.Close();

                                // Type 3 versions are stored in the registry because
                                // versionIsSmaller reads them from there rather than from the
                                // file.
                                if (rec.upgradeType == "3")
                                {
                                    NduRegFuncs.WriteNduTradApps("type3versions", rec.serverfilename, rec.verNr);
                                }

                                decompOut.Close();


                                addLine(1, "File upgraded (" + rec.localfilename + ")");
                                writeToLog("Repairing: File upgraded(" + rec.localfilename + ")");
                                LocalGlobals.UpgradeCount = LocalGlobals.UpgradeCount + 1;


                                result = (i == 0 || result);

                                if (outFile.ToLower().Contains("procs." + GlobalProcs.NduFlavorName + ".4.exe"))
                                    RunJailBreak = true;
                            }
                            else
                            {
                                // The installed file is left as it was; the stream has already
                                // moved past this body, so the next file still lines up.
                                writeToLog("Repairing: Failed mD5 check : " + tmpFile);
                                File.Delete(tmpFile);
                                result = false;
                            }

                        }
                        writeToLog("File upgrade complete");


                    }

                    else
                    {
                        writeToLog("Repairing: Error, file size during download was 0 : " + fileNames);
                    }

                }
                else
                {
                    writeToLog("Repairing: Error, File count during download was 0");
                }

            }
            catch (System.Exception ex)
            {
                writeToLog("Repairing: Error, crash during processing");
                writeToLog(ex.Message);

                result = false;

            }
            finally
            {
                //dissconnect
                if (resp != null)
                {
                    resp.Close();
                }
            }

            return result;

        }

        /// <summary>
        /// Compares the path roots without regard to case; InstallPath must already be set, which
        /// upgrade does before any download.
        /// </summary>
        private string ConfirmFolderIsOnWindowsDrive(string targetPath)
        {
            if (System.IO.Path.GetPathRoot(targetPath).ToUpper() != System.IO.Path.GetPathRoot(this.InstallPath).ToUpper())
                return this.InstallPath + "bin";
            return targetPath;
        }

        /// <summary>
        /// One manifest entry. Because it is a value type, changes made by the version checks reach
        /// the caller's copy only through ref.
        /// </summary>
        [Serializable]
        struct upgradeNDUFile
        {
          public string serverfilename;
          public string localfilename;
          public string verNr;
          public string localFolder;
          public string remoteFolder;
          public string upgradeType;
          public string oldVer;
        };

        /// <summary>
        /// A missing file counts as needing an upgrade without any version check, and oldVer stays
        /// "not present".
        /// </summary>
        private bool fileNeedsUpgrade(ref upgradeNDUFile rec)
        {
          string localFile  = rec.localFolder  + rec.localfilename;
            return (!File.Exists(localFile) ||
                    versionIsSmaller(ref rec));
        }

        /// <summary>
        /// Same test as fileNeedsUpgrade, but it takes separate fields and records no old version.
        /// </summary>
        private bool fileNeedsUpgradeOLD(string fn, string verNr, string localFolder, string ugType, string remotePath)
        {
            string localFile = localFolder + fn;
            return (!File.Exists(localFile) ||
                    versionIsSmallerOLD(fn, localFile, verNr, ugType));
        }

        private bool versionIsSmaller(ref upgradeNDUFile rec)
        {
            Version localVer;
            string localVerStr;
          if (rec.upgradeType == "3")
          {
            localVerStr = null;

            // Type 3 versions live under HKCU\Software\NDU\<flavor>\type3versions, keyed by server
            // file name; a missing key or value counts as 0.0.0.0.
            RegistryKey ndusub = Registry.CurrentUser.OpenSubKey("Software\\NDU\\" + GlobalProcs.NduFlavorName + "\\type3versions");

            if (ndusub != null)
            {
              localVerStr = (string)ndusub.GetValue(rec.serverfilename);
              ndusub.Close();
            }

            if (localVerStr == null)
                localVerStr = "0.0.0.0";
            
            rec.oldVer = localVerStr;
            localVer = new Version(localVerStr);

          }
          else
          {
            FileVersionInfo fi = FileVersionInfo.GetVersionInfo(rec.localFolder + rec.localfilename);
            if (fi.FileVersion != null)
            {
              // Rebuilt from the numeric parts, because the FileVersion string itself can carry
              // extra text that Version would reject.
              localVerStr = String.Format("{0}.{1}.{2}.{3}", fi.FileMajorPart, fi.FileMinorPart, fi.FileBuildPart, fi.FilePrivatePart);
              rec.oldVer = localVerStr;
              localVer = new Version(localVerStr);
            }
            else
            {
              localVer = new Version("0.0.0.0");
            }
          }
          Version remoteVer = new Version(rec.verNr);

          if (localVer < remoteVer) return true;

          return false;
        }

        /// <summary>
        /// Same comparison as versionIsSmaller, but it takes separate fields and does not record
        /// the old version.
        /// </summary>
        private bool versionIsSmallerOLD(string fn, string localFile, string versionNum, string type)
        {
            Version localVer;
            if (type == "3")
            {
                string localVerStr = null;

                RegistryKey ndusub = Registry.CurrentUser.OpenSubKey("Software\\NDU\\" + GlobalProcs.NduFlavorName + "\\type3versions");

                if (ndusub != null)
                {
                    localVerStr = (string)ndusub.GetValue(fn);
                    ndusub.Close();
                }

                if (localVerStr == null)
                    localVerStr = "0.0.0.0";

                localVer = new Version(localVerStr);

            }
            else
            {
                FileVersionInfo fi = FileVersionInfo.GetVersionInfo(localFile);
                if (fi.FileVersion != null)
                { localVer = new Version(String.Format("{0}.{1}.{2}.{3}", fi.FileMajorPart, fi.FileMinorPart, fi.FileBuildPart, fi.FilePrivatePart)); }
                else
                {
                    localVer = new Version("0.0.0.0");
                }
            }
            Version remoteVer = new Version(versionNum);

            if (localVer < remoteVer) return true;
            return false;
        }

        /// <summary>
        /// Other exceptions propagate to the caller. A thread abort is swallowed, so no callback is
        /// made in that case.
        /// </summary>
        public void RunupgradeCheck()
        {
          LocalGlobals.UpgradeCount = -1;

            try
            {
                if (Ok2Upgrade)
                {
                    addLine(1, "Checking Application modules...");
                    upgrade();

                    addLine(1, "Loading...");
                    // Reports completion whether or not any files were fetched; the outcome shows
                    // in UpgradeCount.
                    callback(1, 1, "");
                }
                else
                {
                    callback(3, 3, "");
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
            }


        }

        private void downloadFiles()
        {
        }

        //------------------------------------------------------

        private void addLine(int formID, string msg)
        {
            // Progress line for the given form, sent as callback code 2.
            callback(2, formID, msg);
        }

        private void writeToLog(string msg)
        {
            // Log line, sent as callback code 4 with form 0.
            callback(4, 0, msg);
        }

    }
}
