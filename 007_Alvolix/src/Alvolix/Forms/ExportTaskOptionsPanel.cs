using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Alvolix.Exporter
{
	/// <summary>
	/// The fields of an export task that the wizard and the task editor show: format,
	/// destination, databases, watch lists, record range, folder layout and the text options.
	/// </summary>
	public class ExportTaskOptionsPanel : TableLayoutPanel
	{
		readonly ComboBox comboFormat = list(Enum.GetValues(typeof(OutputFileFormatTypes)).Cast<object>().Distinct());
		readonly TextBox textDestination = new TextBox { Width = 300 };
		readonly CheckedListBox listDatabases = new CheckedListBox { Width = 300, Height = 90, CheckOnClick = true };
		readonly CheckedListBox listWatchlists = new CheckedListBox { Width = 300, Height = 90, CheckOnClick = true };
		readonly ComboBox comboRange = list(Enum.GetValues(typeof(AlvolixExportRecordRange)).Cast<object>().Distinct());
		readonly NumericUpDown numLast = new NumericUpDown { Maximum = 100000, Value = 500 };
		readonly DateTimePicker dateStart = new DateTimePicker(), dateEnd = new DateTimePicker();
		readonly CheckBox checkAZ = new CheckBox { Text = "Divide equities into A-Z folders", AutoSize = true };
		readonly CheckBox checkExchange = new CheckBox { Text = "Divide equities into exchange folders", AutoSize = true };
		readonly ComboBox comboFutures = list(Enum.GetValues(typeof(FutureMarketFolderStructureTypes)).Cast<object>());
		readonly ComboBox comboDelimiter = list(Enum.GetValues(typeof(FieldDelimiterTypes)).Cast<object>());
		readonly TextBox textDateFormat = new TextBox { Text = "yyyyMMdd" }, textExtension = new TextBox { Text = "csv" };
		readonly CheckBox checkHeader = new CheckBox { Text = "Insert header row", AutoSize = true };
		readonly CheckBox checkNames = new CheckBox { Text = "Write names.txt", AutoSize = true };

		public ExportTaskOptionsPanel()
		{
			ColumnCount = 2;
			AutoSize = true;
			Button browse = new Button { Text = "...", Width = 30 };
			browse.Click += (s, e) =>
			{
				using (FolderBrowserDialog d = new FolderBrowserDialog { SelectedPath = textDestination.Text })
					if (d.ShowDialog(this) == DialogResult.OK) textDestination.Text = d.SelectedPath;
			};
			FlowLayoutPanel dest = new FlowLayoutPanel { AutoSize = true };
			dest.Controls.Add(textDestination);
			dest.Controls.Add(browse);
			row("Format", comboFormat);
			row("Destination folder", dest);
			row("Databases", listDatabases);
			row("Watch lists", listWatchlists);
			row("Records", comboRange);
			row("Last records", numLast);
			row("From", dateStart);
			row("To", dateEnd);
			row("", checkAZ);
			row("", checkExchange);
			row("Futures folders", comboFutures);
			row("Delimiter", comboDelimiter);
			row("Date format", textDateFormat);
			row("File extension", textExtension);
			row("", checkHeader);
			row("", checkNames);
		}

		static ComboBox list(IEnumerable<object> items)
		{
			ComboBox c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
			c.Items.AddRange(items.ToArray());
			c.SelectedIndex = 0;
			return c;
		}

		void row(string label, Control control)
		{
			Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
			Controls.Add(control);
		}

		/// <summary>
		/// Shows the task: databases offered are the given ones (those ticked are the task's
		/// PackageNameList, where a loaded task keeps its databases), watch lists are the
		/// .wls/.wld files of the data folder.
		/// </summary>
		public void ShowTask(AlvolixTaskClass task, IEnumerable<string> databases, string dataPth)
		{
			comboFormat.SelectedItem = task.OutputFormat;
			textDestination.Text = task.DestinationFolder;
			foreach (string db in databases.Union(task.PackageNameList))
				listDatabases.Items.Add(db, task.PackageNameList.Contains(db));
			string wlFolder = Path.Combine(dataPth, "Configuration", "Watchlists");
			IEnumerable<string> wls = Directory.Exists(wlFolder) ? Directory.GetFiles(wlFolder, "*.wl?").Where(f => !f.EndsWith(".wlh")).Select(Path.GetFileNameWithoutExtension) : new string[0];
			foreach (string wl in wls.Union(task.WatchlistNameList))
				listWatchlists.Items.Add(wl, task.WatchlistNameList.Contains(wl));
			comboRange.SelectedItem = task.ExportRecordRange;
			numLast.Value = Math.Max(0, task.LastRecordsCount);
			if (task.StartDate > dateStart.MinDate) dateStart.Value = task.StartDate;
			if (task.EndDate > dateEnd.MinDate) dateEnd.Value = task.EndDate;
			checkAZ.Checked = task.DivideEquitiesIntoAZSubFolders;
			checkExchange.Checked = task.DivideEquitiesIntoExchangeFolders;
			comboFutures.SelectedItem = task.FutureMarketFolderStructureTypes;
			comboDelimiter.SelectedItem = task.FieldDelim;
			if (!string.IsNullOrEmpty(task.DateFormat)) textDateFormat.Text = task.DateFormat;
			if (!string.IsNullOrEmpty(task.Extension)) textExtension.Text = task.Extension;
			checkHeader.Checked = task.InsertHeaderRow;
			checkNames.Checked = task.ExportNamesDotText;
		}

		/// <summary>Writes the shown values into the task; false (with a message) when one is missing.</summary>
		public bool FillTask(AlvolixTaskClass task)
		{
			if (textDestination.Text.Trim().Length == 0 || (listDatabases.CheckedItems.Count == 0 && listWatchlists.CheckedItems.Count == 0))
			{
				MessageBox.Show(this, "Please choose a destination folder and at least one database or watch list.", "Export Task");
				return false;
			}
			task.OutputFormat = (OutputFileFormatTypes)comboFormat.SelectedItem;
			task.DestinationFolder = textDestination.Text.Trim();
			task.PackageNameList = listDatabases.CheckedItems.Cast<string>().ToList();
			task.WatchlistNameList = listWatchlists.CheckedItems.Cast<string>().ToList();
			task.ExportRecordRange = (AlvolixExportRecordRange)comboRange.SelectedItem;
			task.LastRecordsCount = (int)numLast.Value;
			task.StartDate = dateStart.Value.Date;
			task.EndDate = dateEnd.Value.Date;
			task.DivideEquitiesIntoAZSubFolders = checkAZ.Checked;
			task.DivideEquitiesIntoExchangeFolders = checkExchange.Checked;
			task.FutureMarketFolderStructureTypes = (FutureMarketFolderStructureTypes)comboFutures.SelectedItem;
			task.FieldDelim = (FieldDelimiterTypes)comboDelimiter.SelectedItem;
			task.DateFormat = textDateFormat.Text;
			task.Extension = textExtension.Text.Trim().TrimStart('.');
			task.InsertHeaderRow = checkHeader.Checked;
			task.ExportNamesDotText = checkNames.Checked;
			task.IsDirty = true;
			return true;
		}
	}
}
