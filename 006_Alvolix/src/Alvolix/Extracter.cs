/*
 * Writes one chosen entry of a 7-Zip archive to a given file path, and holds plain data classes
 * for plugin install state and downloadable history databases. During extraction the archive calls
 * GetStream for each entry, and the callback opens a file only for the selected index. That file
 * stays open in fileStream until SetOperationResult closes it. The password callbacks return a
 * fixed string, and both callback classes ignore progress reports.
 */
using System;
using System.IO;
using AlvolixSevenZip;
using Alvolix;

namespace Alvolix {
	#region Nested type: ArchiveExtractCallback

		internal class ArchiveExtractCallback : IProgress, IArchiveExtractCallback, ICryptoGetTextPassword2, ICryptoGetTextPassword
	{
		/// <summary>
		/// Archive index of the single entry to write. Every other index is passed over.
		/// </summary>
		private uint FileNumber;
		private string FileName;
		private OutStreamWrapper fileStream = null;

		public ArchiveExtractCallback(uint fileNumber, string fileName)
		{
			this.FileNumber = fileNumber;
			this.FileName = fileName;
		}

		public void SetTotal(ulong total)
		{
			// No reporting progress
		}

		public void SetCompleted(ref ulong completeValue)
		{
			// No reporting progress
		}

		public int GetStream(uint index, out ISequentialOutStream outStream, AskMode askExtractMode)
		{
			try {
				// Only extract mode for the selected index opens a file. Other entries, and
				// requests in any other mode, get a null stream and still return 0.
				if (index == this.FileNumber && askExtractMode == AskMode.kExtract) {
					string parentFolderPath = Path.GetDirectoryName(this.FileName);
					// GetDirectoryName gives an empty or null result for a bare file name, and
					// Directory.CreateDirectory would throw on that, so the call is guarded.
					if (!string.IsNullOrEmpty(parentFolderPath)) {
						Directory.CreateDirectory(parentFolderPath);
					}

					// File.Create overwrites any existing file. The wrapper is kept so
					// SetOperationResult can dispose it once the entry has been written.
					this.fileStream = new OutStreamWrapper(File.Create(this.FileName));
					outStream = this.fileStream;
				}
				else {
					outStream = null;
				}
				return 0;
			}
			catch (Exception) {
				outStream = null;
				// A failure such as an invalid path or denied access is reported as -1 with a null
				// stream instead of an exception.
				return -1;
			}
		}

		public void PrepareOperation(AskMode askExtractMode)
		{
			// No reporting progress
		}

		public void SetOperationResult(OperationResult resultEOperationResult)
		{
			// The null check makes this a no-op for skipped entries. The file is closed whatever
			// the operation result is.
			if (this.fileStream != null) {
				this.fileStream.Dispose();
				this.fileStream = null;
			}
		}

		#region ICryptoGetTextPassword2 Members

		public void CryptoGetTextPassword2(out bool passwordIsDefined, out string password)
		{
			passwordIsDefined = true;
			password = "<ARCHIVE_PASSWORD>";
		}

		#endregion

		#region ICryptoGetTextPassword Members
		public int CryptoGetTextPassword(out string password)
		{
			password = "<ARCHIVE_PASSWORD>";
			return 0;
		}

		#endregion
	}

	#endregion

	/// <summary>
	/// Describes the install state of a charting plugin.
	/// </summary>
	public class PluginStatus
	{
		public bool Installed;
		public string Folder;
		public string Message;
		public string Version;
		public string AFLVersion;
		public string AmiBrokerVersion;
		public int AmiBrokerArch;

		public PluginStatus(bool inst, string fold, string msg, string ver, string aflver, string amiver, int amiarch)
		{
			this.Installed = inst;
			this.Folder = fold;
			this.Message = msg;
			this.Version = ver;
			this.AFLVersion = aflver;
			this.AmiBrokerVersion = amiver;
			this.AmiBrokerArch = amiarch;
		}
	}

	/// <summary>
	/// Represents a history database that can be downloaded.
	/// </summary>
	public class HistoryToDownload
	{
		public string Group;
		public string Filename;
		public long Filesize;
		public int DLSizeInMB;
		public int OnDIskSizeInMB;
		public string FriendlyName = "";
		public bool Active = true;

		public HistoryToDownload(string filename, bool active)
		{
			// Only the "core" test uses the lowercased name, and it matches "core" anywhere in the
			// name. The group prefix keeps the original case, so "US_Stocks.ngdb" gives group
			// "US", and a name with no underscore keeps "price".
			this.Filename = filename.ToLower();
			this.Group = "price";

			if (this.Filename.Contains("core")) {
				this.Group = "core";
			}
			else if (filename.Contains("_")) {
				int underscoreAt = filename.IndexOf("_");
				this.Group = filename.Substring(0, underscoreAt);
			}

			this.Active = active;
		}

		/// <summary>
		/// Returns the database name without extension and group prefix.
		/// </summary>
		public string CleanDBName()
		{
			// ".ngdbl" is removed before ".ngdb" so no stray "l" is left. For example,
			// "price_au.ngdb" becomes "au" and "oracle_funda.ngdbl" becomes "oracle".
			string name = this.Filename.Replace(".ngdbl", "").Replace(".ngdb", "");

			if (name.StartsWith("price") || name.StartsWith("core")) {
				name = name.Replace("price_", "").Replace("core_", "");
			}
			else {
				int underscoreAt = name.IndexOf("_");
				name = name.Substring(0, underscoreAt);
			}
			return name;
		}

		public override string ToString()
		{
			// FriendlyName starts as "", so the cleaned file name is shown until a display name is
			// set.
			if (this.FriendlyName != "") {
				return this.FriendlyName;
			}
			return CleanDBName();
		}
	}

	internal class ArchiveOpenCallback : IArchiveOpenCallback
	{
		public void SetTotal(IntPtr files, IntPtr bytes)
		{
			// No reporting progress
		}

		public void SetCompleted(IntPtr files, IntPtr bytes)
		{
			// No reporting progress
		}

		public ArchiveOpenCallback()
		{
		}
	}
}
