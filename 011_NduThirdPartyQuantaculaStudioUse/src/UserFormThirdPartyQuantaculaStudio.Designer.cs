namespace NduThirdPartyQuantaculaStudio.UserForms
{
    partial class UserFormThirdPartyQuantaculaStudio
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserFormThirdPartyQuantaculaStudio));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            this.panelControl24 = new DevExpress.XtraEditors.PanelControl();
            this.btnInstall = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddAmiBrokerInstallation = new DevExpress.XtraEditors.SimpleButton();
            this.bntReinstallAmiBroker = new DevExpress.XtraEditors.SimpleButton();
            this.groupControl9 = new DevExpress.XtraEditors.GroupControl();
            this.htmlEditorQuantaculaStudio = new onlyconnect.HtmlEditor();
            this.btnSubToolsReturn = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl88 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl89 = new DevExpress.XtraEditors.LabelControl();
            this.pictureBox34 = new System.Windows.Forms.PictureBox();
            this.folderBrowserDialogGeneral = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl24)).BeginInit();
            this.panelControl24.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl9)).BeginInit();
            this.groupControl9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox34)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl24
            // 
            this.panelControl24.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelControl24.Controls.Add(this.btnInstall);
            this.panelControl24.Controls.Add(this.btnAddAmiBrokerInstallation);
            this.panelControl24.Controls.Add(this.bntReinstallAmiBroker);
            this.panelControl24.Controls.Add(this.groupControl9);
            this.panelControl24.Controls.Add(this.btnSubToolsReturn);
            this.panelControl24.Controls.Add(this.labelControl88);
            this.panelControl24.Controls.Add(this.labelControl89);
            this.panelControl24.Controls.Add(this.pictureBox34);
            this.panelControl24.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl24.Location = new System.Drawing.Point(0, 0);
            this.panelControl24.LookAndFeel.SkinName = "Office 2010 Blue";
            this.panelControl24.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelControl24.Name = "panelControl24";
            this.panelControl24.Size = new System.Drawing.Size(450, 434);
            this.panelControl24.TabIndex = 6;
            // 
            // btnInstall
            // 
            this.btnInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInstall.Image = ((System.Drawing.Image)(resources.GetObject("btnInstall.Image")));
            this.btnInstall.Location = new System.Drawing.Point(305, 408);
            this.btnInstall.LookAndFeel.SkinName = "Office 2010 Blue";
            this.btnInstall.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(140, 21);
            toolTipTitleItem1.Text = "Install Plugin";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Make sure that all instances of QuantaculaStudio are closed before attempting to installl the plugin.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.btnInstall.SuperTip = superToolTip1;
            this.btnInstall.TabIndex = 39;
            this.btnInstall.Text = "Install Plugin";
            this.btnInstall.Visible = false;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // btnAddAmiBrokerInstallation
            // 
            this.btnAddAmiBrokerInstallation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddAmiBrokerInstallation.Image = ((System.Drawing.Image)(resources.GetObject("btnAddAmiBrokerInstallation.Image")));
            this.btnAddAmiBrokerInstallation.Location = new System.Drawing.Point(10, 408);
            this.btnAddAmiBrokerInstallation.LookAndFeel.SkinName = "Office 2010 Blue";
            this.btnAddAmiBrokerInstallation.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnAddAmiBrokerInstallation.Name = "btnAddAmiBrokerInstallation";
            this.btnAddAmiBrokerInstallation.Size = new System.Drawing.Size(165, 21);
            toolTipTitleItem2.Text = "Add QuantaculaStudio Location";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "This button allows you add a custom Location for QuantaculaStudio if it is not already found above";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.btnAddAmiBrokerInstallation.SuperTip = superToolTip2;
            this.btnAddAmiBrokerInstallation.TabIndex = 38;
            this.btnAddAmiBrokerInstallation.Text = "Add QuantaculaStudio Location";
            this.btnAddAmiBrokerInstallation.Visible = false;
            this.btnAddAmiBrokerInstallation.Click += new System.EventHandler(this.btnAddQuantaculaStudioInstallation_Click);
            // 
            // bntReinstallAmiBroker
            // 
            this.bntReinstallAmiBroker.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.bntReinstallAmiBroker.Image = ((System.Drawing.Image)(resources.GetObject("bntReinstallAmiBroker.Image")));
            this.bntReinstallAmiBroker.Location = new System.Drawing.Point(191, 408);
            this.bntReinstallAmiBroker.LookAndFeel.SkinName = "Office 2010 Blue";
            this.bntReinstallAmiBroker.LookAndFeel.UseDefaultLookAndFeel = false;
            this.bntReinstallAmiBroker.Name = "bntReinstallAmiBroker";
            this.bntReinstallAmiBroker.Size = new System.Drawing.Size(90, 21);
            toolTipTitleItem3.Text = "Refresh";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Click to recheck QuantaculaStudio locations and other information.";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.bntReinstallAmiBroker.SuperTip = superToolTip3;
            this.bntReinstallAmiBroker.TabIndex = 37;
            this.bntReinstallAmiBroker.Text = "Refresh";
            this.bntReinstallAmiBroker.Click += new System.EventHandler(this.bntReinstallAmiBroker_Click);
            // 
            // groupControl9
            // 
            this.groupControl9.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl9.Controls.Add(this.htmlEditorQuantaculaStudio);
            this.groupControl9.Location = new System.Drawing.Point(8, 109);
            this.groupControl9.LookAndFeel.SkinName = "Office 2010 Blue";
            this.groupControl9.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl9.Name = "groupControl9";
            this.groupControl9.Size = new System.Drawing.Size(437, 293);
            this.groupControl9.TabIndex = 36;
            // 
            // htmlEditorQuantaculaStudio
            // 
            this.htmlEditorQuantaculaStudio.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.htmlEditorQuantaculaStudio.BackColor = System.Drawing.SystemColors.Window;
            this.htmlEditorQuantaculaStudio.DefaultComposeSettings.BackColor = System.Drawing.Color.White;
            this.htmlEditorQuantaculaStudio.DefaultComposeSettings.DefaultFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.htmlEditorQuantaculaStudio.DefaultComposeSettings.Enabled = true;
            this.htmlEditorQuantaculaStudio.DefaultComposeSettings.ForeColor = System.Drawing.Color.Black;
            this.htmlEditorQuantaculaStudio.DefaultPreamble = onlyconnect.EncodingType.UTF8;
            this.htmlEditorQuantaculaStudio.DocumentEncoding = onlyconnect.EncodingType.WindowsCurrent;
            this.htmlEditorQuantaculaStudio.IsActivationEnabled = false;
            this.htmlEditorQuantaculaStudio.IsActiveContentEnabled = false;
            this.htmlEditorQuantaculaStudio.IsContextMenuEnabled = false;
            this.htmlEditorQuantaculaStudio.Location = new System.Drawing.Point(2, 20);
            this.htmlEditorQuantaculaStudio.Name = "htmlEditorQuantaculaStudio";
            this.htmlEditorQuantaculaStudio.SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.htmlEditorQuantaculaStudio.SelectionBackColor = System.Drawing.Color.Empty;
            this.htmlEditorQuantaculaStudio.SelectionBullets = false;
            this.htmlEditorQuantaculaStudio.SelectionFont = null;
            this.htmlEditorQuantaculaStudio.SelectionForeColor = System.Drawing.Color.Empty;
            this.htmlEditorQuantaculaStudio.SelectionNumbering = false;
            this.htmlEditorQuantaculaStudio.Size = new System.Drawing.Size(434, 272);
            this.htmlEditorQuantaculaStudio.TabIndex = 25;
            this.htmlEditorQuantaculaStudio.Text = "htmlEditor1";
            this.htmlEditorQuantaculaStudio.VisibleChanged += new System.EventHandler(this.UserFormThirdPartyQuantaculaStudio_VisibleChanged);
            // 
            // btnSubToolsReturn
            // 
            this.btnSubToolsReturn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSubToolsReturn.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.btnSubToolsReturn.Appearance.Options.UseFont = true;
            this.btnSubToolsReturn.Image = ((System.Drawing.Image)(resources.GetObject("btnSubToolsReturn.Image")));
            this.btnSubToolsReturn.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnSubToolsReturn.Location = new System.Drawing.Point(405, 2);
            this.btnSubToolsReturn.LookAndFeel.SkinName = "Office 2010 Blue";
            this.btnSubToolsReturn.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnSubToolsReturn.Name = "btnSubToolsReturn";
            this.btnSubToolsReturn.Size = new System.Drawing.Size(43, 43);
            this.btnSubToolsReturn.TabIndex = 30;
            // 
            // labelControl88
            // 
            this.labelControl88.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl88.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl88.Location = new System.Drawing.Point(78, 38);
            this.labelControl88.LookAndFeel.SkinName = "Office 2010 Blue";
            this.labelControl88.Name = "labelControl88";
            this.labelControl88.Size = new System.Drawing.Size(321, 26);
            this.labelControl88.TabIndex = 9;
            this.labelControl88.Text = "Shows information about QuantaculaStudio installations found on your machine.\r\n\r\n";
            // 
            // labelControl89
            // 
            this.labelControl89.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl89.Location = new System.Drawing.Point(78, 13);
            this.labelControl89.LookAndFeel.SkinName = "Office 2010 Blue";
            this.labelControl89.Name = "labelControl89";
            this.labelControl89.Size = new System.Drawing.Size(179, 19);
            this.labelControl89.TabIndex = 8;
            this.labelControl89.Text = "QuantaculaStudio Status && Settings";
            // 
            // pictureBox34
            // 
            this.pictureBox34.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox34.Image")));
            this.pictureBox34.Location = new System.Drawing.Point(8, 13);
            this.pictureBox34.Name = "pictureBox34";
            this.pictureBox34.Size = new System.Drawing.Size(64, 64);
            this.pictureBox34.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox34.TabIndex = 7;
            this.pictureBox34.TabStop = false;
            // 
            // folderBrowserDialogGeneral
            // 
            this.folderBrowserDialogGeneral.ShowNewFolderButton = false;
            // 
            // UserFormThirdPartyQuantaculaStudio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl24);
            this.Name = "UserFormThirdPartyQuantaculaStudio";
            this.Size = new System.Drawing.Size(450, 434);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl24)).EndInit();
            this.panelControl24.ResumeLayout(false);
            this.panelControl24.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl9)).EndInit();
            this.groupControl9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox34)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.PanelControl panelControl24;
        private DevExpress.XtraEditors.LabelControl labelControl88;
        private DevExpress.XtraEditors.LabelControl labelControl89;
        private System.Windows.Forms.PictureBox pictureBox34;
        private DevExpress.XtraEditors.GroupControl groupControl9;
        private onlyconnect.HtmlEditor htmlEditorQuantaculaStudio;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogGeneral;
        public DevExpress.XtraEditors.SimpleButton btnSubToolsReturn;
        private DevExpress.XtraEditors.SimpleButton btnInstall;
        private DevExpress.XtraEditors.SimpleButton btnAddAmiBrokerInstallation;
        private DevExpress.XtraEditors.SimpleButton bntReinstallAmiBroker;
    }
}
