using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Alvolix.Forms
{
    /// <summary>
    /// Copies the database folder (G.Cfg.DataPth, with its sub-folders) to a new folder while it
    /// shows which file it is at. It closes with OK when every file was copied, with Abort (after
    /// saying why) when one could not be. The old folder is left as it is.
    /// </summary>
    public class FormSimpleNogateFileMove : Form
    {
        private readonly string newPath;
        private readonly Label lblFile = new Label();

        public FormSimpleNogateFileMove(string newPath)
        {
            this.newPath = newPath;
            Text = "Moving database";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ClientSize = new Size(460, 70);
            var lbl = new Label { Text = "Copying the databases to " + newPath, Location = new Point(12, 12), AutoSize = true };
            lblFile.SetBounds(12, 38, 436, 20);
            Controls.AddRange(new Control[] { lbl, lblFile });
            Shown += (s, e) => DialogResult = CopyFolder(G.Cfg.DataPth, newPath) ? DialogResult.OK : DialogResult.Abort;
        }

        private bool CopyFolder(string from, string to)
        {
            try
            {
                Directory.CreateDirectory(to);
                foreach (string file in Directory.GetFiles(from))
                {
                    lblFile.Text = Path.GetFileName(file);
                    lblFile.Update();
                    File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
                }
                foreach (string dir in Directory.GetDirectories(from))
                {
                    if (!CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir))))
                        return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                G.Cfg.AddLogLine("Could not copy the databases to " + newPath + ": " + ex.Message);
                MessageBox.Show(this, "The databases could not be copied:\n\n" + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
