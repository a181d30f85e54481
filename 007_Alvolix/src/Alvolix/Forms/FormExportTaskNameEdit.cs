using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Alvolix.ExportTaskTools
{
	/// <summary>
	/// Asks for the new name of an export task (rename or clone). OK only with a name that is
	/// a valid file name and not the name of another task.
	/// </summary>
	public class FormExportTaskNameEdit : Form
	{
		readonly string taskName;
		readonly List<string> taskNames;
		readonly TextBox textName = new TextBox { Dock = DockStyle.Top };
		readonly Label labelError = new Label { Dock = DockStyle.Top, ForeColor = System.Drawing.Color.Red, AutoSize = true };

		public bool IsRename { get; set; }
		public bool IsClone { get; set; }
		public string SelectedName { get; private set; }

		public FormExportTaskNameEdit(string task, List<string> existingTaskNames)
		{
			taskName = task;
			taskNames = existingTaskNames;
			Width = 360; Height = 150;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
			ok.Click += (s, e) => accept();
			AcceptButton = ok;
			Controls.Add(labelError);
			Controls.Add(textName);
			Controls.Add(new Label { Text = "Task name:", Dock = DockStyle.Top });
			Controls.Add(ok);
			Load += (s, e) =>
			{
				Text = IsClone ? "Clone Export Task" : "Rename Export Task";
				textName.Text = IsClone ? taskName + " copy" : taskName;
			};
		}

		void accept()
		{
			string name = textName.Text.Trim();
			if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.Contains("\\"))
				labelError.Text = "Please enter a valid task name.";
			else if (taskNames.Exists(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
				labelError.Text = "A task with this name already exists.";
			else
			{
				SelectedName = name;
				DialogResult = DialogResult.OK;
			}
		}
	}
}
