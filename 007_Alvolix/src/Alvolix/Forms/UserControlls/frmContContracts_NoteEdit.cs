using System.Windows.Forms;

namespace Alvolix.Forms.UserControlls
{
    /// <summary>
    /// Edits a contract's user notes. On OK, Notes holds the text.
    /// </summary>
    public class frmContContracts_NoteEdit : Form
    {
        private TextBox textBoxNotes;
        private Button buttonOk;
        private Button buttonCancel;

        public frmContContracts_NoteEdit(string notes)
        {
            InitializeComponent();
            textBoxNotes.Text = notes;
        }

        public string Notes
        {
            get { return textBoxNotes.Text; }
        }

        private void InitializeComponent()
        {
            this.textBoxNotes = new TextBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.textBoxNotes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxNotes.Location = new System.Drawing.Point(12, 12);
            this.textBoxNotes.Multiline = true;
            this.textBoxNotes.AcceptsReturn = true;
            this.textBoxNotes.ScrollBars = ScrollBars.Vertical;
            this.textBoxNotes.Name = "textBoxNotes";
            this.textBoxNotes.Size = new System.Drawing.Size(376, 200);
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(226, 222);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(78, 23);
            this.buttonOk.Text = "OK";
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(310, 222);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(78, 23);
            this.buttonCancel.Text = "Cancel";
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(400, 257);
            this.Controls.Add(this.textBoxNotes);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "frmContContracts_NoteEdit";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Notes";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
