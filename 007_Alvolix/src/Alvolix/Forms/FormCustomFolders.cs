using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvolix.Forms
{
    /// <summary>
    /// Lists the folders the updater works in (databases, logs, temporary files, program), each
    /// with a button that opens it.
    /// </summary>
    public class FormCustomFolders : Form
    {
        public FormCustomFolders()
        {
            Text = "Folders";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            string[,] folders = { { "Databases", G.Cfg.DataPth }, { "Logs", G.Cfg.LogPth }, { "Temporary files", G.Cfg.TempPth }, { "Program", G.Cfg.BinPth } };
            int y = 12;
            for (int i = 0; i < folders.GetLength(0); i++, y += 30)
            {
                string path = folders[i, 1];
                Controls.Add(new Label { Text = folders[i, 0], Location = new Point(12, y + 4), AutoSize = true });
                Controls.Add(new TextBox { Text = path, ReadOnly = true, Bounds = new Rectangle(110, y, 300, 20) });
                var btnOpen = new Button { Text = "Open", Location = new Point(416, y - 1) };
                btnOpen.Click += (s, e) => OpenFolder(path);
                Controls.Add(btnOpen);
            }
            var btnClose = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Location = new Point(416, y + 6) };
            Controls.Add(btnClose);
            CancelButton = btnClose;
            ClientSize = new Size(503, y + 40);
        }

        private void OpenFolder(string path)
        {
            try
            {
                System.Diagnostics.Process.Start(path);
            }
            catch (Exception ex)
            {
                G.Cfg.AddLogLine("Could not open " + path + ": " + ex.Message);
            }
        }
    }
}
