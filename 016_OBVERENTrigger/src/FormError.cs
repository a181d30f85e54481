/*
 * Modal error dialog: the constructor puts its three strings into three centred lines under a
 * fixed heading and a static list of command words, and Close acts as both Accept and Cancel.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace OBVEREN.Trigger
{
    public class FormError : Form
    {
        public FormError(string l1, string l2, string l3)
        {
            InitializeComponent();

            // These replace the placeholder texts that InitializeComponent gives the three labels,
            // so it must run first.
            lbl1.Text = l1;
            lbl2.Text = l2;
            lbl3.Text = l3;
        }

        private IContainer components;
        private Button buttonClose;
        private Label lbl3;
        private Label lbl2;
        private Label lbl1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormError));
            buttonClose = new Button();
            lbl3 = new Label();
            lbl2 = new Label();
            lbl1 = new Label();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            SuspendLayout();
            //
            // buttonClose
            //
            buttonClose.Anchor = AnchorStyles.Bottom;
            buttonClose.DialogResult = DialogResult.OK;
            buttonClose.Location = new Point(250, 186);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(124, 25);
            buttonClose.TabIndex = 15;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            //
            // lbl3
            //
            lbl3.Location = new Point(12, 109);
            lbl3.Name = "lbl3";
            lbl3.Size = new Size(624, 13);
            lbl3.TabIndex = 14;
            lbl3.Text = "UPDATE  -  Starts a Data Updater Update";
            lbl3.TextAlign = ContentAlignment.TopCenter;
            //
            // lbl2
            //
            lbl2.Location = new Point(12, 82);
            lbl2.Name = "lbl2";
            lbl2.Size = new Size(624, 13);
            lbl2.TabIndex = 13;
            lbl2.Text = "Commannd line usage:";
            lbl2.TextAlign = ContentAlignment.TopCenter;
            //
            // lbl1
            //
            lbl1.Location = new Point(12, 55);
            lbl1.Name = "lbl1";
            lbl1.Size = new Size(624, 13);
            lbl1.TabIndex = 12;
            lbl1.Text = "This tool will open the Alvolix Data Updater (if it is not running) then run any and all commands supplied.";
            lbl1.TextAlign = ContentAlignment.TopCenter;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new Point(202, 24);
            label1.Name = "label1";
            label1.Size = new Size(185, 13);
            label1.TabIndex = 11;
            label1.Text = "OBVEREN Trigger - An error occured";
            //
            // label2
            //
            label2.Location = new Point(12, 125);
            label2.Name = "label2";
            label2.Size = new Size(624, 13);
            label2.TabIndex = 16;
            label2.Text = "SYNC - Starts a synchronize for third party databases";
            label2.TextAlign = ContentAlignment.TopCenter;
            //
            // label3
            //
            label3.Location = new Point(12, 141);
            label3.Name = "label3";
            label3.Size = new Size(624, 13);
            label3.TabIndex = 17;
            label3.Text = "CLOSE - Closes the updater once everything else is finished";
            label3.TextAlign = ContentAlignment.TopCenter;
            //
            // label4
            //
            label4.Location = new Point(12, 157);
            label4.Name = "label4";
            label4.Size = new Size(624, 13);
            label4.TabIndex = 18;
            label4.Text = "DONOTSHOW - Prevents updater main window from showing when started";
            label4.TextAlign = ContentAlignment.TopCenter;
            //
            // FormError
            //
            AcceptButton = buttonClose;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(648, 223);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(buttonClose);
            Controls.Add(lbl3);
            Controls.Add(lbl2);
            Controls.Add(lbl1);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            Name = "FormError";
            Text = "OBVEREN Trigger Error";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
