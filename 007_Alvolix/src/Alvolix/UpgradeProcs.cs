/*
 * Finds program files whose installed version is older than the version the server lists,
 * downloads them in one POST request and installs them, keeping backups so that a failed batch can
 * be rolled back. RunupgradeCheck is the entry point: it runs checkForDbUpgrade, then calls
 * upgrade unless upgrading is disabled or the DelayUpgradeTo registry time has not passed. upgrade
 * turns each ProgramVersions line into an upgradeFileRec, using fileNeedsUpgrade and
 * versionIsSmaller, and stores outdated ones in the shared filesToBeUpgraded list. It then tries
 * downloadUpgradeFilesAndInstall against server indices 1 to 4 until one attempt returns OK, and
 * reports a file count or -1 with a message.
 */
using Microsoft.Win32;
using Alvolix.General;
using Alvolix.Subscriptions;
using Alvolix.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using static Alvolix.UpgradeProcs;

namespace Alvolix;

public class UpgradeProcs
{
    /// <summary>
    /// Invoked without a null check by upgrade, RunupgradeCheck and addLine, so it must be assigned
    /// before RunupgradeCheck runs.
    /// </summary>
    public NgCallbackHandler callback;
    /// <summary>
    /// Keys are the server file name plus ".lzma", the same name the server returns in each file
    /// header, so downloadUpgradeFilesAndInstall can find records by that name; being a SortedList,
    /// the request lists files in key order.
    /// </summary>
    private SortedList filesToBeUpgraded = new SortedList();

    /// <summary>
    /// Upper bound on each read from the response stream while a file body is copied into its temp
    /// file.
    /// </summary>
    private const int blockSize = 1024 * 16;  // 16KB
    string amibrokerPath = "";
    /// <summary>
    /// Set by upgrade and then used by ConfirmFolderIsOnWindowsDrive; subfolder names are appended
    /// to it directly, so it is expected to end with a path separator.
    /// </summary>
    string installPath = "";
        
    /// <summary>
    /// Read from the registry in upgrade and sent, together with userName, in the User-Agent header
    /// of the download request.
    /// </summary>
    int agentID = 1;
    string userName = "";
    public UpgradeProcs()
    {
        // An empty result leaves amibrokerPath empty; a non-empty path is stored with a trailing
        // backslash added.
        var tmppath = (string)NgRegUtils.readRegValue(Registry.CurrentUser, "software\\tjp\\broker\\defaults", "lastgoodpath", "");
        if (tmppath.Length > 0)
        {
            amibrokerPath = tmppath.AppendTrailingChar('\\');
        }
    }

    /// <summary>
    /// Returns -1 with a failure message, or the number of outdated files, with 0 meaning
    /// everything is current. When the registry value "upgrade" is 0 or less, nothing is
    /// downloaded, but the count of outdated files is still returned.
    /// </summary>
    int upgrade(out string upgradeMessage)
    {
        G.Cfg.NgCallbackProc(CallbackFlag.DisplayNotifyIcon, 0, 0, "Looking for program upgrades", false);
        StringCollection binUpgradeList = new StringCollection();

        // BasePath is the fallback when InstallPath is missing or empty; if both are empty the
        // method stops before any parsing.
        installPath = (string)NduRegFuncs.ReadNduTradApps("InstallPath", "");	
        if (installPath.Length == 0)
        {
            installPath = (string)NduRegFuncs.ReadNduTradApps("BasePath", "");
        }
        agentID = (int)NduRegFuncs.ReadNduTradApps("sequenceid", 1);
        userName = (string)NduRegFuncs.ReadNduTradApps("username", "defaulttester"); ;
        if (installPath.Length == 0)
        {
            G.Cfg.IncErrorCount(1000, "Base path length was empty", ConfigNDU.NDUErrorType.Failure, ConfigNDU.NDUErrorArea.AMQ);
            upgradeMessage = "The Install Path was incorrect. Please ensure the program was correctly installed.";
            return -1;
        }

        G.Cfg.HasUpgradedAmibroker = false;
        List<string> restartExeList = new List<string>();
        string currentServerFileName = "";
        try
        {
            string[] packageNames = G.Cfg.PS.ProgramVersions.Split('\n');

            // Reset here and increased once for each file installed by
            // downloadUpgradeFilesAndInstall; a rollback sets it back to 0.
            NduGlobals.UpgradeCount = 0;
            foreach (string strl in packageNames)
            {
                string[] li = strl.Split('=');
                // Holds the raw line so the catch block can log which entry broke parsing, for
                // example one with fewer than four comma fields.
                currentServerFileName = strl;
                if (li.Length == 2 && li[0].Length > 0)
                {
                    upgradeFileRec ri;
                    ri.localFolder = "";
                    ri.serverfilename = li[0];
                    ri.localfilename = li[0];
                    // The prefix checks run in sequence, so stacked prefixes come off one at a
                    // time: "net60.x64.Foo.dll" becomes "x64.Foo.dll" and then "Foo.dll". The
                    // server name stays unchanged for the download request.
                    if (ri.localfilename.StartsWith("netstandard20."))
                        ri.localfilename = ri.localfilename.Replace("netstandard20.", "");
                    if (ri.localfilename.StartsWith("netstandard21."))
                        ri.localfilename = ri.localfilename.Replace("netstandard21.", "");

                    if (ri.localfilename.StartsWith("netframework45."))
                        ri.localfilename = ri.localfilename.Replace("netframework45.", "");

                    if (ri.localfilename.StartsWith("net50."))
                        ri.localfilename = ri.localfilename.Replace("net50.", "");

                    if (ri.localfilename.StartsWith("net60."))
                        ri.localfilename = ri.localfilename.Replace("net60.", "");

                    if (ri.localfilename.StartsWith("x64."))
                        ri.localfilename = ri.localfilename.Replace("x64.", "");

                    if (ri.localfilename.StartsWith("X64."))
                        ri.localfilename = ri.localfilename.Replace("X64.", "");

                    if (ri.localfilename.StartsWith("win32."))
                        ri.localfilename = ri.localfilename.Replace("win32.", "");

                    if (ri.localfilename.StartsWith("Win32."))
                        ri.localfilename = ri.localfilename.Replace("Win32.", "");

                    // Field 0 is the version, 1 the local subfolder, 2 the numeric upgrade type
                    // and 3 the remote folder; a non-numeric type or a missing field throws and is
                    // handled by the catch below.
                    var li2 = li[1].Split(',');
                    ri.verNr = li2[0];
                    ri.upgradeType = Convert.ToInt32(li2[2]);
                    ri.localFolder = installPath + li2[1] + "\\";
                    ri.remoteFolder = li2[3] + "/";
                    if (!ri.verNr.Equals("0.0.0.0") && li2[1].ToLower() == "bin")
                    {
                        binUpgradeList.Add(li[0]);
                    }
                    string localversion = "";
                    // localversion comes back empty when the file does not exist, and that value
                    // is stored as oldVer for naming the backup.
                    if (fileNeedsUpgrade(ri.localfilename, ri.verNr, ri.localFolder, ri.upgradeType, ri.remoteFolder, ref localversion))
                    {
                        // These type flags are set while scanning, before any download, so they
                        // stay set even if the download later fails or is skipped.
                        if (ri.upgradeType == 4)
                        {
                            G.Cfg.HasUpgradedAmibroker = true;
                        }
                        if (ri.upgradeType == 5)
                        {
                            NduGlobals.RunJailBreak = true;
                        }
                        if (ri.upgradeType == 6)
                        {
                            restartExeList.Add(ri.serverfilename);
                        }
                        ri.oldVer = localversion;
                        // A server name that appears twice makes SortedList.Add throw, which the
                        // catch turns into a -1 result.
                        filesToBeUpgraded.Add(ri.serverfilename + ".lzma", ri);
                    }
                }
            }
        }
        catch (Exception exc)
        {
            G.Cfg.AddLogLine("  Failed upgrading on file " + currentServerFileName);
            G.Cfg.AddLogLine(exc.ToString());
            G.Cfg.IncErrorCount(1000, "Exception trying to parse upgrade files list", ConfigNDU.NDUErrorType.Failure, ConfigNDU.NDUErrorArea.AMQ);
            upgradeMessage = "The was an unknown error when attempting to upgrade.";
            return -1;
        }

        // The list is written only when non-empty, so an earlier binList value is left as it was
        // when this scan finds no bin entries.
        if (binUpgradeList.Count > 0)
        {
            string[] strArray = new string[binUpgradeList.Count];
            binUpgradeList.CopyTo(strArray, 0);
            NduRegFuncs.WriteNduTradApps("binList", strArray);
        }

        if (filesToBeUpgraded.Count > 0)
        {
            callback(CallbackFlag.CloseMiscStatusWindow, 1, 0, "", false);
            int localUpgrade = (int)NduRegFuncs.ReadNduTradApps("upgrade", 1);
            if (localUpgrade > 0)
            {
                int sub = 1;
                DownloadAndInstallNewFilesResult r = DownloadAndInstallNewFilesResult.OK;
                bool hadError = false;
                // Tries server indices 1 to 4. A failed attempt has already rolled back whatever
                // it installed, so each retry requests and installs the whole list again; r keeps
                // the result of the last attempt.
                for (; sub < 5; sub++)
                {
                    r = downloadUpgradeFilesAndInstall(sub, filesToBeUpgraded);
                    if (r == DownloadAndInstallNewFilesResult.OK)
                    {
                        break;
                    }
                    else
                    {
                        hadError = true;
                        string errLog = "Tried upgrading from server (failed) : " + G.Http.GetCascadingURL(sub);
                        G.Cfg.AddLogLine(errLog);
                    }
                }

                string upgradeMsg = "";
                if (hadError)
                {
                    // The message follows the final attempt's result; an earlier failure followed
                    // by success still sets hadError, but the message is unused because r is OK.
                    if (r == DownloadAndInstallNewFilesResult.FailMismatchVersions)
                    {
                        upgradeMsg = "The was a versioning issue when trying to upgrade files so upgrades have been temporarly disabled.";
                    }
                    else if (r == DownloadAndInstallNewFilesResult.FailCorruptFileBadMD5)
                    {
                        upgradeMsg = "Upgrade files failed a MD5 check and could not be upgraded.";
                    }
                    else if (r == DownloadAndInstallNewFilesResult.FailErrorMovingUpgradeFiles)
                    {
                        upgradeMsg = "There was a error moving upgrade files locally, this could be due to locked files or missing drives.";
                    }
                    else if (r == DownloadAndInstallNewFilesResult.FailInternetConnection)
                    {
                        upgradeMsg = "There was an issue with the internet connection during the download of the upgrade files.";
                    }
                    else if (r == DownloadAndInstallNewFilesResult.FailCorruptDownloadFailRollback)
                    {
                        upgradeMsg = "The upgrade failed and there were issues trying to roll back to a previous version.";
                    }
                    else if (r == DownloadAndInstallNewFilesResult.FailCorruptDownloadStream)
                    {
                        upgradeMsg = "Logon was successful but there was interference to file download causing the update attempt to be terminated.";
                    }

                    // Logs the full remote path of each requested file so the failed request can
                    // be reproduced.
                    G.Cfg.AddLogLine("  Download list used during error state:");
                    for (int i = 0; i < filesToBeUpgraded.Count; i++)
                    {
                        upgradeFileRec upgradeFileRec = (upgradeFileRec)filesToBeUpgraded.GetByIndex(i);
                        G.Cfg.AddLogLine(upgradeFileRec.remoteFolder + upgradeFileRec.serverfilename + ".lzma");
                    }
                }

                if (r != DownloadAndInstallNewFilesResult.OK)
                {
                    upgradeMessage = upgradeMsg;
                    return -1;
                }
            }
        }
        // The check is on the scanned list, so this runs even when the download was skipped. The
        // handlers and the ValidHistoryDBs entries are copied out first so that they carry over
        // into the new ConfigNDU object assigned to G.Cfg.
        if (filesToBeUpgraded.Contains("app.cf7.lzma"))
        {
            List<ValidDBClass> validHistoryDBs = null;
            if (G.Cfg.PS.ValidHistoryDBs != null && G.Cfg.PS.ValidHistoryDBs.Count > 0)
            {
                validHistoryDBs = new List<ValidDBClass>();
                foreach (ValidDBClass v in G.Cfg.PS.ValidHistoryDBs)
                {
                    validHistoryDBs.Add(v);
                }
            }
            NgCallbackHandler callback = G.Cfg.NgCallbackProc;
            NgProgressHandler progressbar = G.Cfg.NgProgressProc;
            G.Cfg = new ConfigNDU(callback);
            G.Cfg.NgProgressProc = progressbar;
            if (validHistoryDBs != null && validHistoryDBs.Count > 0)
            {
                G.Cfg.PS.ValidHistoryDBs = new List<ValidDBClass>();
                foreach (ValidDBClass v in validHistoryDBs)
                {
                    G.Cfg.PS.ValidHistoryDBs.Add(v);
                }
            }
        }
        // Type 6 server names collected during the scan are passed to CopyApiFiles only after a
        // successful (or skipped) download.
        if (restartExeList.Count > 0)
        {
            Distribution.ApiProcs apiProcs = new();
            apiProcs.CopyApiFiles(restartExeList);
        }
        upgradeMessage = "Upgrade was successful";
        return filesToBeUpgraded.Count;
    }

    /// <summary>
    /// Response layout: an Int32 file count, then for each file a length byte, a 250-char name
    /// field and an Int32 size, then for each file in header order a 16-byte MD5 and that many
    /// compressed bytes. Each file is verified, decompressed and swapped in with a backup, and any
    /// failure rolls back every file already replaced in this call.
    /// </summary>
    private DownloadAndInstallNewFilesResult downloadUpgradeFilesAndInstall(int SvrNr, SortedList filesToBeUpgraded)
    {
        DownloadAndInstallNewFilesResult r = DownloadAndInstallNewFilesResult.OK;
        Crypto crypto = new Crypto("CRYPTO_KEY_PLACEHOLDER");
        StringBuilder stringBuilder = new StringBuilder("downloadupgradefiles=");
        for (int i = 0; i < filesToBeUpgraded.Count; i++)
        {
            upgradeFileRec upgradeFileRec = (upgradeFileRec)filesToBeUpgraded.GetByIndex(i);
            // Each entry is remoteFolder + server name + ".lzma", for example
            // "files/Foo.dll.lzma", and is followed by a comma.
            stringBuilder.Append(upgradeFileRec.remoteFolder + upgradeFileRec.serverfilename + ".lzma,");
        }
        // Drops the final comma; upgrade only calls this with a non-empty list, so there is always
        // one to drop.
        stringBuilder.Length--;
        string post = "filedetails=" + crypto.Encrypt(stringBuilder.ToString());
        bool upgradeFailed = false;
        List<string> userLogLines = new List<string>();
        List<string> upgradedFiles = new List<string>();
        Dictionary<string, string> tempfiles = new Dictionary<string, string>();
        List<Pairs> types3files = new List<Pairs>();
        // SvrNr picks which server base URL is used, so the retry loop in upgrade moves through
        // the servers in turn.
        string sUri = G.Http.GetCascadingURL(SvrNr) + "getupgradefiles.ndu.2.php";
        byte[] expectedMd5 = new byte[16];
        byte[] downloadedMd5 = new byte[16];
        int totalBytes = 0;
        byte[] bytes = new ASCIIEncoding().GetBytes(post);
        HttpWebRequest httpWebRequest = null;
        try
        {
            httpWebRequest = (HttpWebRequest)WebRequest.Create(sUri);
        }
        catch
        {
            httpWebRequest = null;
        }
        // Failure to create the request counts as a connection failure, so upgrade moves on to the
        // next server.
        if (httpWebRequest == null)
        {
            return DownloadAndInstallNewFilesResult.FailInternetConnection;
        }

        httpWebRequest.ProtocolVersion = HttpVersion.Version11;
        httpWebRequest.Method = "POST";
        httpWebRequest.UserAgent = string.Format("NDU4 ({0}  {1} {2} GetUpgradeFiles.Ndu)", Application.ProductVersion, userName, agentID);
        httpWebRequest.ContentType = "application/x-www-form-urlencoded";
        httpWebRequest.ContentLength = (long)bytes.Length;
        httpWebRequest.KeepAlive = false;
        // A proxy is used only for the Proxy access type with a non-empty URI, and credentials
        // only when both name and password are set; Direct clears the proxy, and any other access
        // type keeps the request's default proxy.
        if (G.Http.AccessType == AccessTypes.Proxy && G.Http.ProxyServerURI != "")
        {
            WebProxy webProxy = new WebProxy(G.Http.ProxyServerURI + ":" + G.Http.ProxyPort.ToString(), true);
            if (G.Http.ProxyPassword != "" && G.Http.ProxyUsername != "")
            {
                webProxy.Credentials = new NetworkCredential(G.Http.ProxyUsername, G.Http.ProxyPassword, G.Http.ProxyDomain);
            }
            httpWebRequest.Proxy = webProxy;
            httpWebRequest.KeepAlive = true;
        }
        else if (G.Http.AccessType == AccessTypes.Direct)
        {
            httpWebRequest.Proxy = null;
        }
        Stream stream = null;
        try
        {
            // Any failure opening or writing the request body is reported as a connection problem.
            stream = httpWebRequest.GetRequestStream();
            stream.Write(bytes, 0, bytes.Length);
        }
        catch
        {
            stream = null;
        }
        if (stream == null)
        {
            return DownloadAndInstallNewFilesResult.FailInternetConnection;
        }

        stream.Close();
        // Normally LocalApplicationData\NDU\<flavor>\temp\. If that folder is on a different drive
        // from the install path, for example C:\ against D:\Prog\, the base becomes D:\Prog\bin
        // and the folder is D:\Prog\bin\NDU\<flavor>\temp\.
        string tempFolder = ConfirmFolderIsOnWindowsDrive(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)) + "\\NDU\\" + GlobalProcs.NduFlavorName + "\\temp\\";
        Directory.CreateDirectory(tempFolder);
        // This name appears only in error messages written before the per-file temp names are
        // created below.
        string tempFile = tempFolder + DateTime.Now.ToString("yyyyMMdd") + "." + DateTime.Now.ToString("hhmmss") + ".tempfile.bin";
        HttpWebResponse httpWebResponse = null;
        System.IO.Stream responseStream = null;
        BinaryReader binaryReader = null;
        try
        {
            httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            responseStream = httpWebResponse.GetResponseStream();
            binaryReader = new BinaryReader(responseStream);
        }
        catch
        {
            return DownloadAndInstallNewFilesResult.FailInternetConnection;
        }
        if (httpWebResponse == null || responseStream == null || binaryReader == null)
        {
            return DownloadAndInstallNewFilesResult.FailInternetConnection;
        }

        int fileCount = 0;
        try
        {
            // The first four bytes give the number of files; a stream too short to hold them fails
            // as a corrupt download rather than a connection error.
            fileCount = binaryReader.ReadInt32();
        }
        catch (Exception exc)
        {
            string txt1 = "Logon was successful but there was interference to file download causing the upgrade attempt to fail";
            G.Cfg.AddUserLogLine(System.DateTime.Now, "Upgrading", txt1);
            string errorText = "Error reading temp patch file " + tempFile + ". File was likely corrupted during download";
            G.Cfg.IncErrorCount(20000, errorText, ConfigNDU.NDUErrorType.Failure, ConfigNDU.NDUErrorArea.AMQ);
            G.Cfg.AddLogLine(exc.ToString());
            return DownloadAndInstallNewFilesResult.FailCorruptDownloadStream;
        }

        int progressStep = 0;
        int progress = 0;
        G.Cfg.UpdatePB(1, 101);
        upgradeFailed = false;
        // With a count of zero or less nothing is read or installed, and r stays OK.
        if (fileCount > 0)
        {
            // The step is 100 divided by the count and rounded: 3 files give 33, and 8 files give
            // 12.5, which Math.Round rounds to 12. The step is added after each report, so with 3
            // files the reports are 0, 33 and 66, then 100 on success.
            progressStep = (int)Math.Round(100.0 / fileCount);
            string[] fileNames = null;
            int[] fileSizes = null;
            try
            {
                fileNames = new string[fileCount];
                fileSizes = new int[fileCount];
                for (int j = 0; j < fileCount; j++)
                {
                    // The length byte says how many characters of the fixed 250-char field form
                    // the name; a value of 12 keeps the first 12 characters and drops the padding.
                    byte b = binaryReader.ReadByte();
                    char[] value = new char[250];
                    value = binaryReader.ReadChars(250);
                    StringBuilder stringBuilder2 = new StringBuilder();
                    stringBuilder2.Insert(0, value);
                    stringBuilder2.Length = (int)b;
                    fileNames[j] = stringBuilder2.ToString();
                    // Each size is the number of compressed bytes of that file's body, read later
                    // straight from the response stream.
                    fileSizes[j] = binaryReader.ReadInt32();
                    totalBytes += fileSizes[j];
                }
            }
            catch (Exception exc)
            {
                string txt1 = "Error reading temp patch file " + tempFile + ". File was likely corrupted during download";
                G.Cfg.IncErrorCount(20000, txt1, ConfigNDU.NDUErrorType.Failure, ConfigNDU.NDUErrorArea.AMQ);
                G.Cfg.AddLogLine(exc.ToString());
                string txt = "Logon was successful but there was interference to file download causing the upgrade attempt to fail";
                G.Cfg.AddUserLogLine(System.DateTime.Now, "Upgrading", txt);
                return DownloadAndInstallNewFilesResult.FailCorruptDownloadStream;
            }

            // Bodies arrive in header order, so the header index j pairs each body with its name
            // and size.
            if (fileNames.Length != 0)
            {
                int bytesSoFar = 0;
                for (int j = 0; j < fileNames.Length; j++)
                {
                    upgradeFileRec upgradeFileRec;
                    try
                    {
                        // A name that is not in the requested list yields null, and the cast to
                        // the struct throws, which ends the batch as a corrupt download.
                        upgradeFileRec = (upgradeFileRec)filesToBeUpgraded[fileNames[j]];
                        bytesSoFar += fileSizes[j];
                        expectedMd5 = binaryReader.ReadBytes(16);
                        // A fresh GUID name for each file keeps compressed temp files from
                        // different files or attempts apart.
                        tempFile = tempFolder + Guid.NewGuid().ToString() + ".bin";
                        if (File.Exists(tempFile))
                        {
                            try
                            {
                                File.Delete(tempFile);
                            }
                            catch { }
                        }
                        FileStream fileStream = new FileStream(tempFile, System.IO.FileMode.Create);
                        byte[] buffer = new byte[blockSize];
                        // Read may return fewer bytes than asked for, so the loop runs until
                        // exactly the header's size has been copied; a read of zero means the
                        // stream ended early and is turned into an exception.
                        for (int bytesLeft = fileSizes[j]; bytesLeft > 0; )
                        {
                            int chunkSize = Math.Min(bytesLeft, blockSize);
                            int bytesRead = responseStream.Read(buffer, 0, chunkSize);
                            if (bytesRead <= 0)
                            {
                                fileStream.Close();
                                throw new EndOfStreamException("Download stream ended before the file was complete");
                            }
                            fileStream.Write(buffer, 0, bytesRead);
                            bytesLeft -= bytesRead;
                        }
                        fileStream.Close();
                    }
                    catch (Exception exc)
                    {
                        string txt1 = "Error reading temp patch file " + tempFile + ". File was likely corrupted during download";
                        G.Cfg.IncErrorCount(20000, txt1, ConfigNDU.NDUErrorType.Failure, ConfigNDU.NDUErrorArea.AMQ);
                        G.Cfg.AddLogLine(exc.ToString());
                        string txt = "Logon was successful but there was interference to file download causing the upgrade attempt to fail";
                        G.Cfg.AddUserLogLine(System.DateTime.Now, "Upgrading", txt);
                        return DownloadAndInstallNewFilesResult.FailCorruptDownloadStream;
                    }

                    //  verify the md5 of the temp file
                    downloadedMd5 = NgUtils.CalcMd5Digest(tempFile);
                    // The MD5 covers the compressed bytes as received, so it is checked before
                    // decompression; a mismatch stops the batch with FailCorruptFileBadMD5 and
                    // rolls back earlier files.
                    if (NgUtils.Md5Compare(expectedMd5, downloadedMd5))
                    {
                        string localFolder = ConfirmFolderIsOnWindowsDrive(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)) + "\\NDU\\" + GlobalProcs.NduFlavorName + "\\temp\\download\\";
                        Directory.CreateDirectory(upgradeFileRec.localFolder);
                        Directory.CreateDirectory(localFolder);
                        Directory.CreateDirectory(tempFolder);
                        string downloadTempFile = localFolder + upgradeFileRec.serverfilename;
                        string localFile = upgradeFileRec.localFolder + upgradeFileRec.localfilename;
                        string backupfile = tempFolder + upgradeFileRec.serverfilename + "." + upgradeFileRec.oldVer + ".oldversion";
                        // Stale backup or download files from earlier runs are cleared first; if
                        // one cannot be deleted, the batch stops before this file's installed copy
                        // is touched.
                        if (File.Exists(backupfile))
                        {
                            try
                            {
                                File.Delete(backupfile);
                            }
                            catch
                            {
                                string txt1 = string.Format("Could not delete old backup file {0}", backupfile);
                                G.Cfg.IncErrorCount(20000, txt1, ConfigNDU.NDUErrorType.Failure, ConfigNDU.NDUErrorArea.AMQ);
                                r = DownloadAndInstallNewFilesResult.FailErrorMovingUpgradeFiles;
                                upgradeFailed = true;
                                break;
                            }
                        }
                        if (File.Exists(downloadTempFile))
                        {
                            try
                            {
                                File.Delete(downloadTempFile);
                            }
                            catch
                            {
                                string txt1 = string.Format("Could not delete old download file {0}", downloadTempFile);
                                G.Cfg.IncErrorCount(20000, txt1, ConfigNDU.NDUErrorType.Failure, ConfigNDU.NDUErrorArea.AMQ);
                                r = DownloadAndInstallNewFilesResult.FailErrorMovingUpgradeFiles;
                                upgradeFailed = true;
                                break;
                            }
                        }
                        // Moving the installed file aside frees its path for the new file and
                        // keeps the old copy for rollback; a missing installed file leaves nothing
                        // to back up.
                        if (File.Exists(localFile))
                        {
                            try
                            {
                                File.Move(localFile, backupfile);
                            }
                            catch
                            {
                                string txt1 = string.Format("Could not move file from {0} to backup {1}", localFile, backupfile);
                                G.Cfg.IncErrorCount(20000, txt1, ConfigNDU.NDUErrorType.Failure, ConfigNDU.NDUErrorArea.AMQ);
                                r = DownloadAndInstallNewFilesResult.FailErrorMovingUpgradeFiles;
                                upgradeFailed = true;
                                break;
                            }
                        }
                        System.IO.FileStream downloadStream = new FileStream(tempFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        System.IO.FileStream outStream = new System.IO.FileStream(downloadTempFile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                        // Decompresses from the compressed temp file into the download folder; the
                        // compressed file is then deleted, after its size has been noted for any
                        // error message.
                        Compress.LzmaDecode(downloadStream, outStream, null);
                        downloadStream.Close();
                        string sizeadds = "";
                        if (File.Exists(tempFile))
                        {
                            FileInfo downloadFileInfo = new FileInfo(tempFile);
                            sizeadds += ".  File size of downloaded compressed file is " + downloadFileInfo.Length.ToString();
                            try
                            {
                                File.Delete(tempFile);
                            }
                            catch { }
                        }
                        // Type 3 versions are queued and written to the registry only after the
                        // whole batch succeeds, because versionIsSmaller reads them from there
                        // instead of from the file.
                        if (upgradeFileRec.upgradeType == 3)
                        {
                            types3files.Add(new Pairs(upgradeFileRec.serverfilename, upgradeFileRec.verNr));
                        }
                        outStream.Close();
                        addLine(1, "Attempting upgrade on " + upgradeFileRec.localfilename + " in " + upgradeFileRec.localFolder, 1000);
                        userLogLines.Add("Attempting upgrade on " + upgradeFileRec.localfilename + " in " + upgradeFileRec.localFolder + " to " + upgradeFileRec.verNr);
                        NduGlobals.UpgradeCount++;
                        // Type 3 files skip this check. For the others, the version read from the
                        // decompressed file must match verNr exactly as a string; on a mismatch
                        // the decompressed file is deleted, the backup is moved back and the user
                        // log keeps only the failure line.
                        if (upgradeFileRec.upgradeType != 3 && !Alvolix.Utils.Volid.VerStrLong(downloadTempFile).Equals(upgradeFileRec.verNr))
                        {
                            string txt1 = string.Format("Incorrect version number downloaded on {0} (full path {3} unexpected {1} found {2}", upgradeFileRec.serverfilename, upgradeFileRec.verNr, Alvolix.Utils.Volid.VerStrLong(downloadTempFile), downloadTempFile);
                            userLogLines.Clear();
                            userLogLines.Add("Upgrade failure! Incorrect version number for file " + upgradeFileRec.serverfilename);
                            r = DownloadAndInstallNewFilesResult.FailMismatchVersions;
                            txt1 += sizeadds;
                            if (File.Exists(downloadTempFile))
                            {
                                FileInfo uncompressedDownloadfi = new FileInfo(downloadTempFile);
                                txt1 += ".  File size of uncompressed downloaded file is " + uncompressedDownloadfi.Length.ToString();
                            }
                            else
                            {
                                txt1 += ".  Downloaded File does not appeare to exist any more";
                            }
                            try
                            {
                                File.Delete(downloadTempFile);
                                if (File.Exists(backupfile))
                                    File.Move(backupfile, localFile);
                            }
                            catch { }
                            string txt = txt1;
                            G.Cfg.IncErrorCount(20000, txt, ConfigNDU.NDUErrorType.Failure, ConfigNDU.NDUErrorArea.AMQ);
                            upgradeFailed = true;
                            break;
                        }
                        else
                        {
                            try
                            {
                                // After the move, the file is recorded in upgradedFiles and
                                // tempfiles, which map the installed path to its backup so
                                // rollback can restore it.
                                File.Move(downloadTempFile, localFile);
                                // Server names containing any of these three strings also trigger
                                // G.ForcePostUpdate after a successful move.
                                if (upgradeFileRec.serverfilename.Contains("AlvolixWatchlists") || upgradeFileRec.serverfilename.Contains("alvolix.data") || upgradeFileRec.serverfilename.Contains("ndu.lib"))
                                {
                                    G.ForcePostUpdate();
                                }
                                upgradedFiles.Add(localFile);
                                tempfiles[localFile] = backupfile;
                                G.Cfg.AddLogLine("Success:  Upgraded " + upgradeFileRec.localfilename + " in " + upgradeFileRec.localFolder + " to " + upgradeFileRec.verNr);
                            }
                            catch
                            {
                                // The file moved to backup goes back with the rollback below.
                                if (File.Exists(backupfile))
                                {
                                    upgradedFiles.Add(localFile);
                                    tempfiles[localFile] = backupfile;
                                }
                                string txt1 = string.Format("Unable to move new downloaded file {0} to BIN folder {1}", downloadTempFile, localFile);
                                string txt = txt1;
                                G.Cfg.IncErrorCount(20000, txt, ConfigNDU.NDUErrorType.Failure, ConfigNDU.NDUErrorArea.AMQ);
                                r = DownloadAndInstallNewFilesResult.FailErrorMovingUpgradeFiles;
                                upgradeFailed = true;
                                break;
                            }

                            // Only type 1 files add to RequireRestart.
                            if (upgradeFileRec.upgradeType == 1)
                            {
                                NduGlobals.RequireRestart++;
                            }
                            G.Cfg.UpdatePB(1, progress);
                            progress += progressStep;
                        }
                    }
                    else
                    {
                        string txt1 = string.Format("MD5 error for downloaded file {0}", upgradeFileRec.serverfilename);
                        G.Cfg.IncErrorCount(20000, txt1, ConfigNDU.NDUErrorType.Failure, ConfigNDU.NDUErrorArea.AMQ);
                        r = DownloadAndInstallNewFilesResult.FailCorruptFileBadMD5;
                        upgradeFailed = true;
                        break;
                    }
                }
                // Rollback resets both counters, then for each file replaced in this call deletes
                // the new copy and moves the backup back. Any step that fails makes the result
                // FailCorruptDownloadFailRollback, sends a log and raises RequireRestart.
                if (upgradeFailed)
                {
                    NduGlobals.RequireRestart = 0;
                    NduGlobals.UpgradeCount = 0;
                    foreach (string item in upgradedFiles)
                    {
                        string sourceFileName = tempfiles[item];
                        bool gotError = false;
                        if (File.Exists(item))
                        {
                            try
                            {
                                File.Delete(item);
                            }
                            catch
                            {
                                G.Cfg.AddLogLine("Critical error, unable to delete bad file " + item + "during a rollback");
                                gotError = true;
                            }

                        }
                        if (File.Exists(sourceFileName))
                        {
                            try
                            {
                                File.Move(sourceFileName, item);
                            }
                            catch
                            {
                                G.Cfg.AddLogLine("Critical error, unable to move backup files from " + sourceFileName + " to " + item + " during a rollback");
                                gotError = true;
                            }

                        }
                        else
                        {
                            G.Cfg.AddLogLine("Critical error, missing files to rollback from");
                            gotError = true;
                        }

                        if (gotError)
                        {
                            userLogLines.Add("Upgrade failure! Unable to correctly rollback to original files!");
                            r = DownloadAndInstallNewFilesResult.FailCorruptDownloadFailRollback;
                            G.Cfg.IncErrorCount(50000, "Bad Upgrade! Unable to rollback", ConfigNDU.NDUErrorType.Failure, ConfigNDU.NDUErrorArea.AMQ);
                            new Distribution.SendLog("NDU: " + G.Cfg.UserName + "; Upgrade failure, critical! Unable to rollback", "Bad Upgrade, unable to rollback", false, "NduLog");
                            NduGlobals.RequireRestart++;
                        }
                    }
                }
                else
                {
                    // On success, progress is set to 100, the queued type 3 versions are written,
                    // and the installed paths are stored comma-separated, for example
                    // "D:\Prog\bin\Foo.dll,D:\Prog\bin\Bar.dll".
                    G.Cfg.UpdatePB(1, 100);
                    foreach (Pairs p in types3files)
                    {
                        NduRegFuncs.WriteNduTradApps("type3versions", p.Filename, p.VerNum);
                    }
                    string txt = "";
                    string separatorTxt = "";
                    foreach (string item in upgradedFiles)
                    {
                        txt = txt + separatorTxt + item;
                        separatorTxt = ",";
                    }
                    NduRegFuncs.WriteNduTradApps("LastUpgradedFiles", txt);
                }
            }
            // User log lines are written after the batch, so they include the attempts made before
            // a failure as well as any failure lines.
            foreach (string item in userLogLines)
            {
                G.Cfg.AddUserLogLine(System.DateTime.Now, "Upgrading", item);
            }
        }
        else
        {
            upgradeFailed = true;
        }

        if (httpWebResponse != null)
        {
            httpWebResponse.Close();
        }

        return r;
    }

    /// <summary>
    /// Compares the drive roots of the path and installPath case-insensitively; if they differ it
    /// returns installPath + "bin". installPath must be set first, which upgrade does before any
    /// download.
    /// </summary>
    private string ConfirmFolderIsOnWindowsDrive(string targetPath)
    {
        if (Path.GetPathRoot(targetPath).ToUpper() != Path.GetPathRoot(installPath).ToUpper())
        {
            return installPath + "bin";
        }

        return targetPath;
    }

    private bool fileNeedsUpgrade(string fn, string verNr, string localFolder, int ugType, string remotePath, ref string localversion)
    {
        localversion = "";
        if (verNr.Equals("0.0.0.0"))
        {
            return false;
        }
        string localFile = localFolder + fn;
        return !File.Exists(localFile) || versionIsSmaller(fn, localFile, verNr, ugType, ref localversion);
    }

    private bool versionIsSmaller(string fn, string localFile, string versionNum, int type, ref string localversion)
    {
        localversion = "";
        try
        {
            System.Version installedVersion;
            System.Version serverVersion;
            if (type == 3)
            {
                string storedVersion = null;
                RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Software\\NDU\\" + GlobalProcs.NduFlavorName + "\\type3versions");
                if (registryKey != null)
                {
                    storedVersion = (string)registryKey.GetValue(fn);
                    registryKey.Close();
                }
                if (storedVersion == null)
                {
                    storedVersion = "0.0.0.0";
                }
                installedVersion = new System.Version(storedVersion);
                localversion = installedVersion.ToString();
            }
            else
            {
                FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(localFile);
                string fileVersion = "0.0.0.0";
                if (fvi.FileVersion != null)
                {
                    fileVersion = string.Format("{0}.{1}.{2}.{3}", fvi.FileMajorPart, fvi.FileMinorPart, fvi.FileBuildPart, fvi.FilePrivatePart);
                }
                installedVersion = new System.Version(fileVersion);
                localversion = installedVersion.ToString();
            }
            serverVersion = new System.Version(versionNum);
            if (installedVersion < serverVersion)
            {
                G.Cfg.AddLogLine(fn + " needs upgrading.  Local version: " + installedVersion.ToString() + " Server: " + serverVersion.ToString());
                return true;
            }
            return false;
        }
        catch
        {
            return true;
        }
    }

    /// <summary>
    /// UpgradeCount is -1 until upgrade resets it to 0, so -1 afterwards means no scan ran. A
    /// failed upgrade pushes DelayUpgradeTo three hours ahead, which blocks later checks until that
    /// time passes.
    /// </summary>
    public void RunupgradeCheck()
    {
        checkForDbUpgrade();
        NduGlobals.UpgradeCount = -1;
        try
        {
            callback(CallbackFlag.ShowMiscStatusWindow, 1, 0, "", false);
            DateTime delayUpgradeTo = DateTime.MinValue;
            try
            {
                // DelayUpgradeTo defaults to DateTime.MinValue, and a read failure is ignored, so
                // a missing or bad value never delays upgrading.
                delayUpgradeTo = NduRegFuncs.ReadNduTradApps("DelayUpgradeTo", delayUpgradeTo);
            }
            catch
            {
            }
            bool upgradeAllowed = G.Cfg.AllowUpgrade && DateTime.Now > delayUpgradeTo;
            if (!G.Cfg.AllowUpgrade)
            {
                G.Cfg.AddLogLine("Upgrading was disabled in Global Config");
            }
            if (DateTime.Now < delayUpgradeTo)
            {
                TimeSpan ts = delayUpgradeTo.Subtract(DateTime.Now);
                G.Cfg.AddLogLine("Upgrading is delayed for " + ((int)ts.TotalMinutes).ToString() + " minutes due to DelayUpgradeTo being set");
            }
            if (upgradeAllowed)
            {
                addLine(1, "Checking Application modules");
                string upgradeMessage;
                // The count decides the callback: negative reports an error with the message, zero
                // closes the status window, and a positive count shows the upgrading window.
                int upgradeCount = upgrade(out upgradeMessage);
                addLine(1, "Application upgrade check complete. " + upgradeCount.ToString() + " files found to upgrade");
                if (upgradeCount < 0)
                {
                    G.Cfg.IncErrorCount(10000, "Failed Upgrade", ConfigNDU.NDUErrorType.Failure, ConfigNDU.NDUErrorArea.AMQ);
                    NduRegFuncs.WriteNduTradApps("DelayUpgradeTo", DateTime.Now.AddHours(3.0));
                    callback(CallbackFlag.ErrorCloseWindowFailedDownload, 1, 0, upgradeMessage, true);
                    G.Cfg.AddUserLogLine(System.DateTime.Now, "Upgrading", "Failed to upgrade! " + upgradeMessage);
                }
                else if (upgradeCount == 0)
                {
                    callback(CallbackFlag.AttemptCloseUpgradeStatusWindow, 1, 0, "", false);
                }
                else
                {
                    callback(CallbackFlag.ShowUpgradingStatusWindow, 1, 0, "", false);
                    G.Cfg.AddUserLogLine(System.DateTime.Now, "Upgrading", upgradeCount.ToString() + " files upgraded.");
                }
            }
            else
            {
                G.Cfg.AddLogLine("Upgrading has been temporarly disabled until " + delayUpgradeTo.ToString());
                callback(CallbackFlag.AttemptCloseUpgradeStatusWindow, 1, 0, "", false);
            }
        }
        catch (ThreadAbortException)
        {
        }
        catch (Exception exc)
        {
            G.Cfg.IncErrorCount(1000, "Connection Exception " + exc.Message, ConfigNDU.NDUErrorType.NuggetOrBad, ConfigNDU.NDUErrorArea.AMQ);
            G.Cfg.AddLogLine(exc.ToString());
            callback(CallbackFlag.UpgradeError, 0, 0, "Exception: " + exc.ToString(), true);
        }
    }

    /// <summary>
    /// For each subscribed database whose name starts with "price_" (in any case) and that is valid
    /// on disk, a stored DbOrder higher than the entitled Order, for example 5 against 3, leads to
    /// clearing the cache and deleting the whole database. The check stops after the first failed
    /// delete, whichever button the user chooses.
    /// </summary>
    private void checkForDbUpgrade()
    {
        // Logs the failure and shows a message box; it returns false unless the user chooses OK.
        bool failedDeleteMessages(string errmsg, string dbname)
        {
            string txt = string.Format("DB Upgrade Failure: Could not delete {0} due to {1}", dbname, errmsg);
            bool retval = true;
            G.Cfg.AddLogLine(txt);
            string msgBoxText = "A database needs to be upgraded but the database is currently in use...\n\nPlease shut down any open charting/analysis programs then click 'Retry' or if you wish to try the upgrade later, please click 'Cancel'";
            string caption = "Database Upgrade";
            try
            {
                // The caption keeps its plain text if the product name cannot be read.
                caption = G.Cfg.Agent.nduProductName + " - " + caption;
            }
            catch
            {
            }
            if (NISInsistantMsgBox.Show(msgBoxText, caption, Alvolix.Utils.NisInsistantMsgBoxButtons.OkCancel, Alvolix.Utils.NisInsistantMsgBoxStyle.NoIcon, 20) != DialogResult.OK)
            {
                retval = false;
            }
            return retval;
        }
        try
        {
            foreach (PackageClass package in G.Cfg.PS.Subscription.Packages)
            {
                foreach (DbClass db in package.DBList)
                {
                    if (db.Name.StartsWith("price_", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (CobraExtraTools.IsValidCobraDatabase(db.Name) == CobraExtraTools.CobraDBDiskState.OK)
                        {
                            var dbinfo = CobraExtraTools.GetCobraDatabaseInfo(db.Name);
                            // Information that cannot be read is logged and skipped, and the loop
                            // moves on to the next database.
                            if (dbinfo == null)
                            {
                                G.Cfg.AddLogLine("Could not deserliaze last updated information for DB : " + db.Name);
                                continue;
                            }

                            if (dbinfo.DbOrder > db.Order)
                            {
                                string txt = string.Format("DB Upgrade: {0}, generated on {1} with a dborder of {2} and user is entitled to dborder of {3} ...Attempting upgrade", db.Name, dbinfo.GenerationDate.ToUniversalTime().ToShortDateString(), dbinfo.DbOrder, db.Order);
                                G.Cfg.AddLogLine(txt);
                                EllaRel.DataAccess.Api.ClearDBCache();
                                try
                                {
                                    if (!CobraExtraTools.DeleteCompleteCobraDatabase(db.Name))
                                    {
                                        failedDeleteMessages("Database files appear to be locked or disk is corrupted.", db.Name);
                                        return;
                                    }
                                }
                                catch (Exception exc)
                                {
                                    failedDeleteMessages(exc.Message, db.Name);
                                    return;
                                }
                                // Success is logged only when the database's disk state reads as
                                // Deleted after the delete call.
                                if (CobraExtraTools.IsValidCobraDatabase(db.Name) == CobraExtraTools.CobraDBDiskState.Deleted)
                                {
                                    txt = string.Format("DB Upgrade: Sucess - Deleted {0} to force redownload", db.Name);
                                    G.Cfg.AddLogLine(txt);
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception exc)
        {
            G.Cfg.AddLogLine("Exception in checkForDbUpgrade");
            G.Cfg.AddLogLine(exc.Message);
        }
    }

    /// <summary>
    /// Forwards the text to the status window through callback; the two-argument overload below
    /// passes 0 as the extra value.
    /// </summary>
    private void addLine(int formID, string msg, int parama2)
    {
        callback(CallbackFlag.AddLineToMiscStatusWindow, formID, parama2, msg, true);
    }
    private void addLine(int formID, string msg)
    {
        addLine(formID, msg, 0);
    }
    /// <summary>
    /// A value type, so each cast out of filesToBeUpgraded gives a copy, and changing that copy
    /// does not change the stored record. Fields hold the server and local names, the old and
    /// target versions, the local and remote folders, and the numeric upgrade type.
    /// </summary>
    [Serializable]
    private struct upgradeFileRec
    {
        public string serverfilename;
        public string localfilename;
        public string oldVer;
        public string verNr;
        public string localFolder;
        public string remoteFolder;
        public int upgradeType;
    }

    /// <summary>
    /// OK is the default and the only success value; upgrade turns each failure value into its own
    /// user message.
    /// </summary>
    public enum DownloadAndInstallNewFilesResult
    {
        OK,
        FailCorruptDownloadStream,
        FailInternetConnection,
        FailMismatchVersions,
        FailCorruptFileBadMD5,
        FailCorruptDownloadFailRollback,
        FailErrorMovingUpgradeFiles
    }
}
