using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Alvolix.Exporter
{
	/// <summary>
	/// Creates an export task: a name (not yet used under DataFolder) and the task's fields, with
	/// only the subscribed databases offered. Create saves the task and closes with Yes.
	/// </summary>
	public class FormExportWizard : Form
	{
		readonly TextBox textName = new TextBox { Dock = DockStyle.Top };
		readonly ExportTaskOptionsPanel panel = new ExportTaskOptionsPanel { Dock = DockStyle.Fill };

		public string DataFolder { get; set; }
		public AlvolixTaskClass NewlyCreatedTask { get; private set; }

		public FormExportWizard(string dataPth, List<EllaRel.DataAccess.Database> subscribedDatabases)
		{
			Text = "New Export Task";
			Width = 520; Height = 820;
			AutoScroll = true;
			Button create = new Button { Text = "Create", Dock = DockStyle.Bottom };
			create.Click += (s, e) =>
			{
				string name = textName.Text.Trim();
				if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || File.Exists(Path.Combine(DataFolder, name + ".ntf")))
				{
					MessageBox.Show(this, "Please enter a new, valid task name.", Text);
					return;
				}
				AlvolixTaskClass task = new AlvolixTaskClass { Name = name };
				if (!panel.FillTask(task)) return;
				AlvolixTaskExporter tasks = new AlvolixTaskExporter(dataPth) { Task = task };
				if (!tasks.SaveCurrentTaskToFile().IsSuccess())
				{
					MessageBox.Show(this, "The task could not be saved.", Text);
					return;
				}
				NewlyCreatedTask = task;
				DialogResult = DialogResult.Yes;
			};
			Controls.Add(panel);
			Controls.Add(textName);
			Controls.Add(new Label { Text = "Task name:", Dock = DockStyle.Top });
			Controls.Add(create);
			panel.ShowTask(new AlvolixTaskClass(), subscribedDatabases.Select(d => d.ToString()), dataPth);
		}
	}
}
