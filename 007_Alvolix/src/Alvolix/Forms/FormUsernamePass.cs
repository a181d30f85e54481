using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvolix.Forms
{
    /// <summary>
    /// Asks for the user name (or member ID) and password the updater signs in with. The caller
    /// reads UserName and Password after OK and stores them.
    /// </summary>
    public class FormUsernamePass : Form
    {
        private readonly TextBox txtUserName = new TextBox();
        private readonly TextBox txtPassword = new TextBox();

        /// <param name="userName">the user name shown to start with</param>
        /// <param name="testerCat">the user's tester category (1 beta, 2 alpha), named in the title</param>
        /// <param name="memberIdMode">the login is a member ID (agents 33 and 41)</param>
        public FormUsernamePass(string userName, int testerCat, bool memberIdMode)
        {
            Text = testerCat == 1 ? "Log-in Details (Beta Tester)" : testerCat == 2 ? "Log-in Details (Alpha Tester)" : "Log-in Details";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(320, 130);

            var lblUser = new Label { Text = memberIdMode ? "Member ID" : "Username", Location = new Point(12, 18), AutoSize = true };
            var lblPass = new Label { Text = "Password", Location = new Point(12, 52), AutoSize = true };
            txtUserName.SetBounds(100, 15, 205, 20);
            txtUserName.Text = userName;
            txtPassword.SetBounds(100, 49, 205, 20);
            txtPassword.UseSystemPasswordChar = true;
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(149, 92) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(230, 92) };
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lblUser, txtUserName, lblPass, txtPassword, btnOK, btnCancel });
        }

        public string UserName
        {
            get { return txtUserName.Text; }
        }

        public string Password
        {
            get { return txtPassword.Text; }
        }
    }
}
