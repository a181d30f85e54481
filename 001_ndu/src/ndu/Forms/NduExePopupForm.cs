/*
 * Shows a topmost dialog telling the user that a firewall prompt may follow, then counts down to
 * an automatic answer. The constructor builds the controls, fills in the text and labels the
 * buttons, then starts a one-second timer. Each tick relabels the buttons with the seconds left
 * and lowers the counter. At zero the form closes with a result chosen by the timeout mode.
 * Clicking a button ends the dialog through the DialogResult values set on the buttons at design
 * time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ndu.Forms
{
    /// <summary>
    /// Show a form to the users, and wait for them to click ok
    /// </summary>
    public class NduExePopupForm : Form
    {
        private System.Windows.Forms.Timer timeout;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonIgnore;
        /// <summary>
        /// Seconds left before the automatic answer; both the label text and the close decision
        /// read it.
        /// </summary>
        private int timeCounter = 30;
        private string okButtonText = "Ok";
        private string ignoreButtontext = "Ask again later";
        /// <summary>
        /// OnIgnore makes the countdown return Ignore and keeps both buttons; any other value
        /// returns OK and hides the ignore button.
        /// </summary>
        private TypeOfTimeout ttype = TypeOfTimeout.OnIgnore;

        /// <summary>
        /// Create a new popup to show information to users and wait for them
        /// to confirm an action
        /// </summary>
        public NduExePopupForm()
        {
            // Must run first, since the lines below write to the label and buttons it creates.
            InitializeComponent();
            string title = "Application Upgraded";
            string description = "Data Updater has been newly installed or recently upgraded.\n\n";
            description = description + "As a result, your firewall software may ask you whether \"" + Alvolix.Utils.GlobalProcs.ProcessName + ".exe\" or \"" + Alvolix.Utils.GlobalProcs.NduFlavorName + "\" should be allowed to access the internet.\n\n";
            description += "If so, please answer \"yes\" to grant permission.";

            title = "Data Updater - " + title;
            labelDescription.Text = description;

            setButtonLabels();

            Text = title;

            // A WinForms timer raises Tick on the UI thread, so the handler can change controls
            // directly.
            timeout = new System.Windows.Forms.Timer();
            timeout.Tick += new EventHandler(Timeout_Tick);
            timeout.Interval = 1000;
            timeout.Start();

        }

        /// <summary>
        /// For styles that require some buttons, set their button labels
        /// either in "OK" mode, or in "OK/Ignore" timeout styles.
        /// </summary>
        private void setButtonLabels()
        {
            // The countdown suffix goes on the button whose result the timeout will return.
            if (ttype == TypeOfTimeout.OnTimeout)
            {
                buttonOk.Text = okButtonText + "... (" + timeCounter.ToString() + "s)";
                buttonIgnore.Visible = false;
                // Centres the lone button on the outer form width; with the 146-pixel button this
                // gives Left = Width / 2 - 73.
                buttonOk.Left = (Width / 2) - (buttonOk.Width / 2);
            }
            else // ON Ignore
            {
                buttonOk.Text = okButtonText;
                buttonIgnore.Text = ignoreButtontext + "... (" + timeCounter.ToString() + "s)";
            }
        }

        private void Timeout_Tick(object sender, EventArgs e)
        {
            // Labels are set before the decrement, so the first tick still shows 30s and later
            // ticks show 29s down to 1s. The thirtieth tick brings the counter to 0 and closes the
            // form.
            setButtonLabels();
            timeCounter--;
            if (timeCounter <= 0)
            {
                // Stopping first keeps further ticks from running against a closing form.
                timeout.Stop();
                if (ttype == TypeOfTimeout.OnIgnore)
                {
                    DialogResult = DialogResult.Ignore;
                }
                else
                {
                    DialogResult = DialogResult.OK;
                }
                Close();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only when disposing is true; the base call disposes the form
            // itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NduExePopupForm));
            labelDescription = new System.Windows.Forms.Label();
            buttonOk = new System.Windows.Forms.Button();
            buttonIgnore = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            labelDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            labelDescription.Location = new System.Drawing.Point(12, 19);
            labelDescription.Name = "labelDescription";
            labelDescription.Size = new System.Drawing.Size(363, 109);
            labelDescription.TabIndex = 0;
            labelDescription.Text = "label1";
            // 
            // buttonOk
            // 
            buttonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOk.Location = new System.Drawing.Point(37, 131);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new System.Drawing.Size(146, 23);
            buttonOk.TabIndex = 1;
            buttonOk.Text = "Ok";
            buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonIgnore
            // 
            buttonIgnore.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            buttonIgnore.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            buttonIgnore.Location = new System.Drawing.Point(206, 131);
            buttonIgnore.Name = "buttonIgnore";
            buttonIgnore.Size = new System.Drawing.Size(146, 23);
            buttonIgnore.TabIndex = 2;
            buttonIgnore.Text = "Ask again later... (30s)";
            buttonIgnore.UseVisualStyleBackColor = true;
            // 
            // NduExePopupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(387, 166);
            this.ControlBox = false;
            this.Controls.Add(buttonIgnore);
            this.Controls.Add(buttonOk);
            this.Controls.Add(labelDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NduExePopupForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NduExePopupForm";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
