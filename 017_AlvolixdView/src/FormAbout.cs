using System.Drawing;
using System.Windows.Forms;

namespace Alvolix.dView
{
    /// <summary>
    /// The about box: the program's name and version, and the data-access library's version.
    /// </summary>
    public class FormAbout : Form
    {
        public FormAbout()
        {
            Text = "About Alvolix Data Viewer";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 110);

            Controls.Add(new Label
            {
                Text = "Alvolix Data Viewer " + Application.ProductVersion + "\nAPI: " + EllaRel.DataAccess.Api.DllVersion,
                Location = new Point(12, 12),
                Size = new Size(276, 50)
            });
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(213, 75) };
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = ok;
        }
    }
}
