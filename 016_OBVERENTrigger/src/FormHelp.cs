/*
 * Fixed help dialog pointing to where command-line usage is documented; Close acts as both Accept
 * and Cancel, and clicking the link label opens that page.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace OBVEREN.Trigger
{
    public class FormHelp : Form
    {
        public FormHelp()
        {
            InitializeComponent();
        }

        private IContainer components;
        private Label label1;
        private Label label2;
        private Button buttonClose;
        private Label label4;
        private LinkLabel linkLabel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormHelp));
            label1 = new Label();
            label2 = new Label();
            buttonClose = new Button();
            label4 = new Label();
            linkLabel1 = new LinkLabel();
            SuspendLayout();
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new Point(87, 21);
            label1.Name = "label1";
            label1.Size = new Size(324, 16);
            label1.TabIndex = 0;
            label1.Text = "Command line utility for Alvolix Data Updater";
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new Point(61, 56);
            label2.Name = "label2";
            label2.Size = new Size(376, 13);
            label2.TabIndex = 1;
            label2.Text = "OBVEREN.trigger.exe can be called from a command line to perform specified tasks.";
            //
            // buttonClose
            //
            buttonClose.DialogResult = DialogResult.OK;
            buttonClose.Location = new Point(187, 152);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(124, 25);
            buttonClose.TabIndex = 10;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Location = new Point(65, 88);
            label4.Name = "label4";
            label4.Size = new Size(368, 13);
            label4.TabIndex = 13;
            label4.Text = "For a list of command line parameters and examples of usage, see this page: ";
            //
            // linkLabel1
            //
            linkLabel1.AutoSize = true;
            linkLabel1.Location = new Point(123, 120);
            linkLabel1.Name = "linkLabel1";
            linkLabel1.Size = new Size(253, 13);
            linkLabel1.TabIndex = 14;
            linkLabel1.TabStop = true;
            linkLabel1.Text = "https://updater-docs.example/usage.php#commandline";
            linkLabel1.LinkClicked += linkLabel1_LinkClicked;
            //
            // FormHelp
            //
            AcceptButton = buttonClose;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(511, 189);
            Controls.Add(linkLabel1);
            Controls.Add(label4);
            Controls.Add(buttonClose);
            Controls.Add(label2);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            Name = "FormHelp";
            Text = "OBVEREN Trigger";
            ResumeLayout(false);
            PerformLayout();
        }
        #region "Form event handlers"
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start with a web address hands it to the system's default browser; the
            // address is written out here rather than read from the label.
            Process.Start("https://updater-docs.example/usage.php#commandline");
        }
        #endregion
    }
}
