using System;
using System.IO;
using System.Windows.Forms;

namespace Alvolix.Exporter
{
	/// <summary>
	/// Edits a saved export task. DataFolder is the Export Tasks folder that holds
	/// &lt;task&gt;.ntf; Save writes the task back and closes with OK.
	/// </summary>
	public class FormTaskEditor : Form
	{
		readonly string taskName;
		readonly ExportTaskOptionsPanel panel = new ExportTaskOptionsPanel { Dock = DockStyle.Fill };
		AlvolixTaskExporter tasks;

		public string DataFolder { get; set; }

		public FormTaskEditor(string task)
		{
			taskName = task;
			Text = "Edit Export Task - " + task;
			Width = 520; Height = 790;
			AutoScroll = true;
			Button save = new Button { Text = "Save", Dock = DockStyle.Bottom };
			save.Click += (s, e) =>
			{
				if (!panel.FillTask(tasks.Task)) return;
				if (tasks.SaveCurrentTaskToFile().IsSuccess()) DialogResult = DialogResult.OK;
				else MessageBox.Show(this, "The task could not be saved.", Text);
			};
			Controls.Add(panel);
			Controls.Add(save);
			Load += (s, e) =>
			{
				string dataPth = Directory.GetParent(DataFolder).Parent.FullName;
				tasks = new AlvolixTaskExporter(dataPth);
				if (!tasks.LoadTaskFromFile(Path.Combine(DataFolder, taskName + ".ntf"), out AlvolixTaskClass task).IsSuccess())
				{
					MessageBox.Show(this, "The task could not be loaded.", Text);
					DialogResult = DialogResult.Cancel;
					return;
				}
				panel.ShowTask(task, new string[0], dataPth);
			};
		}
	}
}
