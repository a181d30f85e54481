/*
 * Supplies a fixed set of shared result instances that export code returns, each holding a success
 * flag, a numeric code and a message. The flag and code are private and ErrorMessage has a private
 * setter, so only the initializers in this class give them values. Callers read them through
 * IsSuccess, GetErrorCode and ErrorMessage. Several instances share a message, so comparing
 * references against the static fields is what identifies the case.
 */
using System;

namespace Alvolix.Exporter
{
	public class ExportOperationResult
	{
		/// <summary>
		/// These defaults apply to any instance built with the implicit public constructor outside
		/// this class: not successful, code 0 and a null ErrorMessage.
		/// </summary>
		bool isSuccess = false;
		int errorCode = 0;
	
		/// <summary>
		/// Among the static results, only Success and Warning return true.
		/// </summary>
		public bool IsSuccess()
		{
			return (this.isSuccess);
		}
	
		/// <summary>
		/// Success and Warning return 0. Every other static result has a non-zero code of 4 or
		/// above.
		/// </summary>
		public int GetErrorCode()
		{
			return (this.errorCode);
		}
	
		/// <summary>
		/// Success and Warning set this to String.Empty rather than null, so every static result
		/// has a non-null message.
		/// </summary>
		public string ErrorMessage { get; private set; }
	
		/// <summary>
		/// Each static readonly instance is created once and shared by all callers. The private
		/// members keep outside code from changing what every caller sees.
		/// </summary>
		public static readonly ExportOperationResult Success = new ExportOperationResult() { isSuccess = true, errorCode = 0, ErrorMessage = String.Empty };
		/// <summary>
		/// Warning has the same flag, code and message as Success, so none of the accessors can
		/// tell them apart; only a reference comparison can.
		/// </summary>
		public static readonly ExportOperationResult Warning = new ExportOperationResult() { isSuccess = true, errorCode = 0, ErrorMessage = String.Empty };
		/// <summary>
		/// Every result from here down reports IsSuccess false with a non-zero code. A caller that
		/// checks only the flag treats all of them alike, Cancelled included.
		/// </summary>
		public static readonly ExportOperationResult DiskAccessDenied = new ExportOperationResult() { isSuccess = false, errorCode = 4, ErrorMessage = "There was an issue accessing the disk. Please close all open programs that could be locking the export path files and try the export again." };
		public static readonly ExportOperationResult TaskFileNotFound = new ExportOperationResult() { isSuccess = false, errorCode = 5, ErrorMessage = "The task file could not be found." };
		public static readonly ExportOperationResult ExceptionLoadingTask = new ExportOperationResult() { isSuccess = false, errorCode = 6, ErrorMessage = "There was a problem loading the task file. The file could be corrupt or out of date." };
		public static readonly ExportOperationResult ExceptionProcessingTask = new ExportOperationResult() { isSuccess = false, errorCode = 7, ErrorMessage = "There was a problem running the task. Please check logs for more information." };
		public static readonly ExportOperationResult UnableToCreateDirectory = new ExportOperationResult() { isSuccess = false, errorCode = 8, ErrorMessage = "There was an issue creating  a directory. Please close all open programs that could be locking the export path files and try the export again." };
		public static readonly ExportOperationResult UnableToDeleteFile = new ExportOperationResult() { isSuccess = false, errorCode = 9, ErrorMessage = "There was an issue deleting a file, it may have been locked by another process. Please close all open programs that could be locking the export path files and try the export again." };
		public static readonly ExportOperationResult Cancelled = new ExportOperationResult() { isSuccess = false, errorCode = 10, ErrorMessage = "The process was cancelled." };
		/// <summary>
		/// FileWasLocked and SomeFileWasLocked share one message and differ only in code, 11
		/// against 27. Logging only the message loses which of the two was returned.
		/// </summary>
		public static readonly ExportOperationResult FileWasLocked = new ExportOperationResult() { isSuccess = false, errorCode = 11, ErrorMessage = "A file write failed due the file being locked by another process." };
		public static readonly ExportOperationResult SomeFileWasLocked = new ExportOperationResult() { isSuccess = false, errorCode = 27, ErrorMessage = "A file write failed due the file being locked by another process." };
		public static readonly ExportOperationResult FileWasLockedDueToMetastock = new ExportOperationResult() { isSuccess = false, errorCode = 28, ErrorMessage = "A file write failed due the file being locked by another charting process." };
		public static readonly ExportOperationResult SomeFileWasLockedDueToMetastock = new ExportOperationResult() { isSuccess = false, errorCode = 29, ErrorMessage = "A file write failed due the file being locked by another charting process." };
		public static readonly ExportOperationResult UnknownException = new ExportOperationResult() { isSuccess = false, errorCode = 12, ErrorMessage = "There was an unknown exception." };
		public static readonly ExportOperationResult ErrorAccessingFolder = new ExportOperationResult() { isSuccess = false, errorCode = 13, ErrorMessage = "There was an error accessing the output folder." };
		/// <summary>
		/// ErrorAccessingFolder, SomeFolderWasLocked and AllFolderWasLocked share one message; only
		/// codes 13, 14 and 15 tell them apart.
		/// </summary>
		public static readonly ExportOperationResult SomeFolderWasLocked = new ExportOperationResult() { isSuccess = false, errorCode = 14, ErrorMessage = "There was an error accessing the output folder." };
		public static readonly ExportOperationResult AllFolderWasLocked = new ExportOperationResult() { isSuccess = false, errorCode = 15, ErrorMessage = "There was an error accessing the output folder." };
		public static readonly ExportOperationResult SomeMSFolderWasLocked = new ExportOperationResult() { isSuccess = false, errorCode = 25, ErrorMessage = "There was an error accessing the Metastock output folder." };
		public static readonly ExportOperationResult AllMSFolderWasLocked = new ExportOperationResult() { isSuccess = false, errorCode = 26, ErrorMessage = "There was an error accessing the Metastock output folder." };
		public static readonly ExportOperationResult SomeDatabaseNotAvailable = new ExportOperationResult() { isSuccess = false, errorCode = 16, ErrorMessage = "Some databases were not available." };
		public static readonly ExportOperationResult DatabaseNotAvailable = new ExportOperationResult() { isSuccess = false, errorCode = 17, ErrorMessage = "Database is not available." };
		public static readonly ExportOperationResult SomeWatchlistsNotAvailable = new ExportOperationResult() { isSuccess = false, errorCode = 18, ErrorMessage = "Some watchlists were not available." };
		public static readonly ExportOperationResult WatchlistsNotAvailable = new ExportOperationResult() { isSuccess = false, errorCode = 19, ErrorMessage = "Watchlists were not available." };
		public static readonly ExportOperationResult DatabaseCorruption = new ExportOperationResult() { isSuccess = false, errorCode = 25, ErrorMessage = "Database is corrupted." };
		public static readonly ExportOperationResult AbortedFlipDueToLocks = new ExportOperationResult() { isSuccess = false, errorCode = 26, ErrorMessage = "Flip folder structure was requested but files or fodlers were locked." };
		public static readonly ExportOperationResult SomeDatabasesLockedWhenFlipRequested = new ExportOperationResult() { isSuccess = false, errorCode = 30, ErrorMessage = "Flip folder structure was requested but files or folders were locked." };
		public static readonly ExportOperationResult AllDatabasesLockedWhenFlipRequested = new ExportOperationResult() { isSuccess = false, errorCode = 30, ErrorMessage = "Flip folder structure was requested but ALL files or folders were locked." };
		/// <summary>
		/// FullExportFail (51) and PartialExportFail (52) describe the outcome across export tasks
		/// rather than one specific cause.
		/// </summary>
		public static readonly ExportOperationResult FullExportFail = new ExportOperationResult() { isSuccess = false, errorCode = 51, ErrorMessage = "All export tasks failed."};
		public static readonly ExportOperationResult PartialExportFail = new ExportOperationResult() { isSuccess = false, errorCode = 52, ErrorMessage = "Some export tasks failed." };
		/// <summary>
		/// IsSuccess is false even though the message says the export finished, so a flag-only
		/// caller treats a completed run with errors as a failure.
		/// </summary>
		public static readonly ExportOperationResult FinishedWithErrors = new ExportOperationResult() { isSuccess = false, errorCode = 100, ErrorMessage = "Export was finished but there were errors, please check the logs." };
	}
}
