using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Alvolix.Exporter
{
	/// <summary>
	/// Loads and saves export tasks: one binary-serialized AlvolixTaskClass per
	/// &lt;data path&gt;\Configuration\Export Tasks\&lt;task name&gt;.ntf. A load makes the task the
	/// current Task; SaveCurrentTaskToFile writes Task under its Name.
	/// </summary>
	public class AlvolixTaskExporter
	{
		readonly string taskFolder;

		public AlvolixTaskClass Task { get; set; }

		public AlvolixTaskExporter(string dataPth)
		{
			taskFolder = Path.Combine(dataPth, "Configuration", "Export Tasks");
		}

		public ExportOperationResult LoadTaskFromFile(string file, out AlvolixTaskClass task)
		{
			task = null;
			if (!File.Exists(file))
				return ExportOperationResult.TaskFileNotFound;
			try
			{
				using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					task = (AlvolixTaskClass)new BinaryFormatter().Deserialize(fs);
				}
			}
			catch (Exception)
			{
				return ExportOperationResult.ExceptionLoadingTask;
			}
			Task = task;
			return ExportOperationResult.Success;
		}

		public ExportOperationResult LoadTaskFromName(string name, out AlvolixTaskClass task)
		{
			return LoadTaskFromFile(Path.Combine(taskFolder, name + ".ntf"), out task);
		}

		public ExportOperationResult SaveCurrentTaskToFile()
		{
			try
			{
				Directory.CreateDirectory(taskFolder);
				using (FileStream fs = new FileStream(Path.Combine(taskFolder, Task.Name + ".ntf"), FileMode.Create, FileAccess.Write))
				{
					new BinaryFormatter().Serialize(fs, Task);
				}
				return ExportOperationResult.Success;
			}
			catch (UnauthorizedAccessException)
			{
				return ExportOperationResult.DiskAccessDenied;
			}
			catch (IOException)
			{
				return ExportOperationResult.FileWasLocked;
			}
		}
	}
}
