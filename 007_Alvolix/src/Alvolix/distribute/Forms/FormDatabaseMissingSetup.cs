using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvolix.distribute.Forms
{
    /// <summary>
    /// Tells the user that the database folder is missing or holds no databases and asks whether
    /// to set it up (OK) in G.Cfg.DataPth; the caller then creates the folder.
    /// </summary>
    public class FormDatabaseMissingSetup : Form
    {
        public FormDatabaseMissingSetup(CurrentDatabaseState state)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(420, 130);
            string why = state == CurrentDatabaseState.FolderMissing ? "The database folder could not be found:" : "The database folder holds no databases:";
            var lbl = new Label
            {
                Text = why + "\n\n" + G.Cfg.DataPth + "\n\nSet it up now? The databases are then downloaded with the next update.",
                Bounds = new Rectangle(12, 12, 396, 76)
            };
            var btnOK = new Button { Text = "Set up", DialogResult = DialogResult.OK, Location = new Point(252, 96) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(333, 96) };
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lbl, btnOK, btnCancel });
        }
    }
}
