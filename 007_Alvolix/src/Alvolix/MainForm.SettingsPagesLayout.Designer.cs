using DevExpress.XtraEditors;
namespace Alvolix
{
    partial class MainForm
    {
        private void InitializeComponentPart3()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            DevExpress.Utils.SuperToolTip superToolTip57 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem57 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem57 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip58 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem58 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem58 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip59 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem59 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem59 = new DevExpress.Utils.ToolTipItem();
            this.defaultToolTipController1.SetAllowHtmlText(this.galleryControlClient1, DevExpress.Utils.DefaultBoolean.Default);
            this.galleryControlClient1.GalleryControl = this.galleryThirdParty;
            this.galleryControlClient1.Location = new System.Drawing.Point(1, 1);
            this.galleryControlClient1.Size = new System.Drawing.Size(518, 368);
            // 
            // pictureBox6
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox6, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox6.Image = global::Alvolix.Properties.Resources.database_next1;
            this.pictureBox6.Location = new System.Drawing.Point(8, 13);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(64, 64);
            this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox6.TabIndex = 15;
            this.pictureBox6.TabStop = false;
            this.pictureBox6.Tag = "MAINICON";
            // 
            // labelControl24
            // 
            this.labelControl24.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right;
            this.labelControl24.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl24.Location = new System.Drawing.Point(78, 37);
            this.labelControl24.Name = "labelControl24";
            this.labelControl24.Size = new System.Drawing.Size(471, 26);
            this.labelControl24.TabIndex = 17;
            this.labelControl24.Tag = "MESSAGE";
            this.labelControl24.Text = "Click an icon below to manage, or check the status of, the link between the Datab" +
    "ase and an external charting/analysis application or platform.";
            // 
            // labelControl25
            // 
            this.labelControl25.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl25.Appearance.Options.UseFont = true;
            this.labelControl25.Location = new System.Drawing.Point(78, 13);
            this.labelControl25.Name = "labelControl25";
            this.labelControl25.Size = new System.Drawing.Size(93, 19);
            this.labelControl25.TabIndex = 16;
            this.labelControl25.Tag = "TITLE";
            this.labelControl25.Text = "Integration";
            // 
            // pageSettingCompUsage
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pageSettingCompUsage, DevExpress.Utils.DefaultBoolean.Default);
            this.pageSettingCompUsage.BackColor = System.Drawing.SystemColors.Control;
            this.pageSettingCompUsage.Controls.Add(this.panelFIX_PERF);
            this.pageSettingCompUsage.Location = new System.Drawing.Point(4, 22);
            this.pageSettingCompUsage.Name = "pageSettingCompUsage";
            this.pageSettingCompUsage.Padding = new System.Windows.Forms.Padding(3);
            this.pageSettingCompUsage.Size = new System.Drawing.Size(568, 479);
            this.pageSettingCompUsage.TabIndex = 3;
            this.pageSettingCompUsage.Text = "set-usage";
            // 
            // panelFIX_PERF
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.panelFIX_PERF, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_PERF.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_PERF.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.panelFIX_PERF.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_PERF.Controls.Add(this.simpleButton1);
            this.panelFIX_PERF.Controls.Add(this.pictureBox7);
            this.panelFIX_PERF.Controls.Add(this.labelControl26);
            this.panelFIX_PERF.Controls.Add(this.labelControl27);
            this.panelFIX_PERF.Controls.Add(this.groupControl5);
            this.panelFIX_PERF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_PERF.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_PERF.Name = "panelFIX_PERF";
            this.panelFIX_PERF.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_PERF.TabIndex = 1;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.simpleButton1.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.simpleButton1.Appearance.Options.UseFont = true;
            this.simpleButton1.ImageOptions.Image = global::Alvolix.Properties.Resources.back;
            this.simpleButton1.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton1.Location = new System.Drawing.Point(517, 2);
            this.simpleButton1.LookAndFeel.SkinName = "Office 2010 Blue";
            this.simpleButton1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(43, 43);
            this.simpleButton1.TabIndex = 19;
            this.simpleButton1.Click += new System.EventHandler(this.lblSettMAIN_Click);
            // 
            // pictureBox7
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox7, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox7.Image = global::Alvolix.Properties.Resources.computer_process1;
            this.pictureBox7.Location = new System.Drawing.Point(8, 13);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(64, 64);
            this.pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox7.TabIndex = 20;
            this.pictureBox7.TabStop = false;
            // 
            // labelControl26
            // 
            this.labelControl26.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl26.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl26.Location = new System.Drawing.Point(78, 37);
            this.labelControl26.Name = "labelControl26";
            this.labelControl26.Size = new System.Drawing.Size(438, 13);
            this.labelControl26.TabIndex = 22;
            this.labelControl26.Text = "Control how much of your computer’s resources are devoted to the update process.\r" +
    "\n";
            // 
            // labelControl27
            // 
            this.labelControl27.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl27.Appearance.Options.UseFont = true;
            this.labelControl27.Location = new System.Drawing.Point(78, 13);
            this.labelControl27.Name = "labelControl27";
            this.labelControl27.Size = new System.Drawing.Size(104, 19);
            this.labelControl27.TabIndex = 21;
            this.labelControl27.Text = "Performance";
            // 
            // groupControl5
            // 
            this.groupControl5.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.groupControl5.Controls.Add(this.pictureBox30);
            this.groupControl5.Controls.Add(this.labelControl12);
            this.groupControl5.Controls.Add(this.labelControl11);
            this.groupControl5.Controls.Add(this.cboThreadUsage);
            this.groupControl5.Location = new System.Drawing.Point(90, 100);
            this.groupControl5.LookAndFeel.SkinName = "Office 2010 Blue";
            this.groupControl5.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl5.Name = "groupControl5";
            this.groupControl5.Size = new System.Drawing.Size(363, 86);
            this.groupControl5.TabIndex = 16;
            this.groupControl5.Text = "CPU Usage";
            this.groupControl5.ToolTipController = this.defaultToolTipController1.DefaultController;
            // 
            // labelControl12
            // 
            this.labelControl12.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic);
            this.labelControl12.Appearance.Options.UseFont = true;
            this.labelControl12.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl12.Enabled = false;
            this.labelControl12.Location = new System.Drawing.Point(28, 134);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(210, 26);
            this.labelControl12.TabIndex = 4;
            this.labelControl12.Text = "Only Affects Vista (and above) Operating systems";
            this.labelControl12.Visible = false;
            // 
            // labelControl11
            // 
            this.labelControl11.Enabled = false;
            this.labelControl11.Location = new System.Drawing.Point(28, 133);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(52, 13);
            this.labelControl11.TabIndex = 3;
            this.labelControl11.Text = "Disk Usage";
            this.labelControl11.Visible = false;
            // 
            // cboThreadUsage
            // 
            this.cboThreadUsage.EditValue = "Lowest";
            this.cboThreadUsage.Location = new System.Drawing.Point(116, 46);
            this.cboThreadUsage.Name = "cboThreadUsage";
            this.cboThreadUsage.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cboThreadUsage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboThreadUsage.Properties.ImmediatePopup = true;
            this.cboThreadUsage.Properties.Items.AddRange(new object[] {
            "Lowest",
            "Below Average",
            "Average",
            "Above Average",
            "Highest"});
            this.cboThreadUsage.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboThreadUsage.Size = new System.Drawing.Size(122, 20);
            this.cboThreadUsage.TabIndex = 0;
            this.cboThreadUsage.SelectedIndexChanged += new System.EventHandler(this.cboThreadUsage_SelectionChangeCommitted);
            // 
            // pageSettingUpdate
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pageSettingUpdate, DevExpress.Utils.DefaultBoolean.Default);
            this.pageSettingUpdate.BackColor = System.Drawing.SystemColors.Control;
            this.pageSettingUpdate.Controls.Add(this.panelFIX_MODE);
            this.pageSettingUpdate.Location = new System.Drawing.Point(4, 22);
            this.pageSettingUpdate.Name = "pageSettingUpdate";
            this.pageSettingUpdate.Padding = new System.Windows.Forms.Padding(3);
            this.pageSettingUpdate.Size = new System.Drawing.Size(568, 479);
            this.pageSettingUpdate.TabIndex = 4;
            this.pageSettingUpdate.Text = "set-upd";
            // 
            // panelFIX_MODE
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.panelFIX_MODE, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_MODE.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_MODE.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.panelFIX_MODE.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_MODE.Controls.Add(this.groupControl10);
            this.panelFIX_MODE.Controls.Add(this.simpleButton2);
            this.panelFIX_MODE.Controls.Add(this.groupControl3);
            this.panelFIX_MODE.Controls.Add(this.groupControl2);
            this.panelFIX_MODE.Controls.Add(this.pictureBox8);
            this.panelFIX_MODE.Controls.Add(this.labelControl28);
            this.panelFIX_MODE.Controls.Add(this.labelControl29);
            this.panelFIX_MODE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_MODE.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_MODE.Name = "panelFIX_MODE";
            this.panelFIX_MODE.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_MODE.TabIndex = 1;
            // 
            // groupControl10
            // 
            this.groupControl10.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.groupControl10.Controls.Add(this.chkRunExportTasksAfterScheduledUpdate2);
            this.groupControl10.Controls.Add(this.chkRunExportTasksAfterManualUpdate2);
            this.groupControl10.Controls.Add(this.pictureBox35);
            this.groupControl10.Location = new System.Drawing.Point(96, 243);
            this.groupControl10.LookAndFeel.SkinName = "Office 2010 Blue";
            this.groupControl10.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl10.Name = "groupControl10";
            this.groupControl10.Size = new System.Drawing.Size(366, 77);
            this.groupControl10.TabIndex = 28;
            this.groupControl10.Text = "Run Export Task(s) after";
            this.groupControl10.ToolTipController = this.defaultToolTipController1.DefaultController;
            // 
            // chkRunExportTasksAfterScheduledUpdate2
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.chkRunExportTasksAfterScheduledUpdate2, DevExpress.Utils.DefaultBoolean.Default);
            this.chkRunExportTasksAfterScheduledUpdate2.AutoSize = true;
            this.chkRunExportTasksAfterScheduledUpdate2.Location = new System.Drawing.Point(101, 52);
            this.chkRunExportTasksAfterScheduledUpdate2.Name = "chkRunExportTasksAfterScheduledUpdate2";
            this.chkRunExportTasksAfterScheduledUpdate2.Size = new System.Drawing.Size(136, 17);
            this.chkRunExportTasksAfterScheduledUpdate2.TabIndex = 29;
            this.chkRunExportTasksAfterScheduledUpdate2.Text = "Specified Time updates";
            this.chkRunExportTasksAfterScheduledUpdate2.UseVisualStyleBackColor = true;
            this.chkRunExportTasksAfterScheduledUpdate2.CheckedChanged += new System.EventHandler(this.chkRunExportTasksAfterScheduledUpdate_CheckedChanged);
            // 
            // chkRunExportTasksAfterManualUpdate2
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.chkRunExportTasksAfterManualUpdate2, DevExpress.Utils.DefaultBoolean.Default);
            this.chkRunExportTasksAfterManualUpdate2.AutoSize = true;
            this.chkRunExportTasksAfterManualUpdate2.Location = new System.Drawing.Point(101, 30);
            this.chkRunExportTasksAfterManualUpdate2.Name = "chkRunExportTasksAfterManualUpdate2";
            this.chkRunExportTasksAfterManualUpdate2.Size = new System.Drawing.Size(102, 17);
            this.chkRunExportTasksAfterManualUpdate2.TabIndex = 28;
            this.chkRunExportTasksAfterManualUpdate2.Text = "Manual updates";
            this.chkRunExportTasksAfterManualUpdate2.UseVisualStyleBackColor = true;
            this.chkRunExportTasksAfterManualUpdate2.CheckedChanged += new System.EventHandler(this.chkRunExportTasksAfterManualUpdate_CheckedChanged);
            // 
            // pictureBox35
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox35, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox35.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.pictureBox35.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox35.Image")));
            this.pictureBox35.Location = new System.Drawing.Point(337, 23);
            this.pictureBox35.Name = "pictureBox35";
            this.pictureBox35.Size = new System.Drawing.Size(24, 24);
            this.pictureBox35.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            superToolTip57.AllowHtmlText = DevExpress.Utils.DefaultBoolean.False;
            toolTipTitleItem57.Text = "Run Export Task(s) Help";
            toolTipItem57.LeftIndent = 6;
            toolTipItem57.Text = "Only tick one (or both) of these options if you have actually created an export t" +
    "ask via Tools > Export Task Manager.";
            superToolTip57.Items.Add(toolTipTitleItem57);
            superToolTip57.Items.Add(toolTipItem57);
            this.defaultToolTipController1.SetSuperTip(this.pictureBox35, superToolTip57);
            this.pictureBox35.TabIndex = 25;
            this.pictureBox35.TabStop = false;
            // 
            // simpleButton2
            // 
            this.simpleButton2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.simpleButton2.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.simpleButton2.Appearance.Options.UseFont = true;
            this.simpleButton2.ImageOptions.Image = global::Alvolix.Properties.Resources.back;
            this.simpleButton2.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton2.Location = new System.Drawing.Point(517, 2);
            this.simpleButton2.LookAndFeel.SkinName = "Office 2010 Blue";
            this.simpleButton2.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(43, 43);
            this.simpleButton2.TabIndex = 19;
            this.simpleButton2.Click += new System.EventHandler(this.lblSettMAIN_Click);
            // 
            // groupControl3
            // 
            this.groupControl3.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.groupControl3.Controls.Add(this.pictureBox29);
            this.groupControl3.Controls.Add(this.rdoServer4);
            this.groupControl3.Controls.Add(this.rdoServer3);
            this.groupControl3.Controls.Add(this.rdoServer2);
            this.groupControl3.Controls.Add(this.rdoServer1);
            this.groupControl3.Controls.Add(this.rdoServerDefault);
            this.groupControl3.Location = new System.Drawing.Point(96, 325);
            this.groupControl3.LookAndFeel.SkinName = "Office 2010 Blue";
            this.groupControl3.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl3.Name = "groupControl3";
            this.groupControl3.Size = new System.Drawing.Size(366, 80);
            this.groupControl3.TabIndex = 27;
            this.groupControl3.Text = "Server Selection";
            this.groupControl3.ToolTipController = this.defaultToolTipController1.DefaultController;
            // 
            // pictureBox29
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox29, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox29.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.pictureBox29.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox29.Image")));
            this.pictureBox29.Location = new System.Drawing.Point(337, 23);
            this.pictureBox29.Name = "pictureBox29";
            this.pictureBox29.Size = new System.Drawing.Size(24, 24);
            this.pictureBox29.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            superToolTip58.AllowHtmlText = DevExpress.Utils.DefaultBoolean.False;
            toolTipTitleItem58.Text = "Server Selection Help";
            toolTipItem58.LeftIndent = 6;
            toolTipItem58.Text = "Select the server to be tried first for an update. \"Default\" allows the selectio" +
    "n to rotate. Selection of a specific server is maintained until the application" +
    " is re-started.\r\n";
            superToolTip58.Items.Add(toolTipTitleItem58);
            superToolTip58.Items.Add(toolTipItem58);
            this.defaultToolTipController1.SetSuperTip(this.pictureBox29, superToolTip58);
            this.pictureBox29.TabIndex = 25;
            this.pictureBox29.TabStop = false;
            // 
            // rdoServer4
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.rdoServer4, DevExpress.Utils.DefaultBoolean.Default);
            this.rdoServer4.AutoSize = true;
            this.rdoServer4.Location = new System.Drawing.Point(178, 60);
            this.rdoServer4.Margin = new System.Windows.Forms.Padding(2);
            this.rdoServer4.Name = "rdoServer4";
            this.rdoServer4.Size = new System.Drawing.Size(66, 17);
            this.rdoServer4.TabIndex = 4;
            this.rdoServer4.Text = "Server 4";
            this.rdoServer4.CheckedChanged += new System.EventHandler(this.rdoServerDefault_CheckedChanged);
            // 
            // rdoServer3
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.rdoServer3, DevExpress.Utils.DefaultBoolean.Default);
            this.rdoServer3.AutoSize = true;
            this.rdoServer3.Location = new System.Drawing.Point(75, 60);
            this.rdoServer3.Margin = new System.Windows.Forms.Padding(2);
            this.rdoServer3.Name = "rdoServer3";
            this.rdoServer3.Size = new System.Drawing.Size(66, 17);
            this.rdoServer3.TabIndex = 3;
            this.rdoServer3.Text = "Server 3";
            this.rdoServer3.CheckedChanged += new System.EventHandler(this.rdoServerDefault_CheckedChanged);
            // 
            // rdoServer2
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.rdoServer2, DevExpress.Utils.DefaultBoolean.Default);
            this.rdoServer2.AutoSize = true;
            this.rdoServer2.Location = new System.Drawing.Point(178, 41);
            this.rdoServer2.Margin = new System.Windows.Forms.Padding(2);
            this.rdoServer2.Name = "rdoServer2";
            this.rdoServer2.Size = new System.Drawing.Size(66, 17);
            this.rdoServer2.TabIndex = 2;
            this.rdoServer2.Text = "Server 2";
            this.rdoServer2.CheckedChanged += new System.EventHandler(this.rdoServerDefault_CheckedChanged);
            // 
            // rdoServer1
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.rdoServer1, DevExpress.Utils.DefaultBoolean.Default);
            this.rdoServer1.AutoSize = true;
            this.rdoServer1.Location = new System.Drawing.Point(75, 41);
            this.rdoServer1.Margin = new System.Windows.Forms.Padding(2);
            this.rdoServer1.Name = "rdoServer1";
            this.rdoServer1.Size = new System.Drawing.Size(66, 17);
            this.rdoServer1.TabIndex = 1;
            this.rdoServer1.Text = "Server 1";
            this.rdoServer1.CheckedChanged += new System.EventHandler(this.rdoServerDefault_CheckedChanged);
            // 
            // rdoServerDefault
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.rdoServerDefault, DevExpress.Utils.DefaultBoolean.Default);
            this.rdoServerDefault.AutoSize = true;
            this.rdoServerDefault.Checked = true;
            this.rdoServerDefault.Location = new System.Drawing.Point(99, 21);
            this.rdoServerDefault.Margin = new System.Windows.Forms.Padding(2);
            this.rdoServerDefault.Name = "rdoServerDefault";
            this.rdoServerDefault.Size = new System.Drawing.Size(138, 17);
            this.rdoServerDefault.TabIndex = 0;
            this.rdoServerDefault.TabStop = true;
            this.rdoServerDefault.Text = "Default (recommended)";
            this.rdoServerDefault.CheckedChanged += new System.EventHandler(this.rdoServerDefault_CheckedChanged);
            // 
            // groupControl2
            // 
            this.groupControl2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.groupControl2.Controls.Add(this.pictureBox37);
            this.groupControl2.Controls.Add(this.radioButtonUpdateSched);
            this.groupControl2.Controls.Add(this.radioButtonUpdateMan);
            this.groupControl2.Controls.Add(this.radioButtonUpdateAuto);
            this.groupControl2.Controls.Add(this.labelControl19);
            this.groupControl2.Controls.Add(this.timeEditSingleUpdateTime);
            this.groupControl2.Controls.Add(this.labelUpdateChoiceOR);
            this.groupControl2.Location = new System.Drawing.Point(96, 92);
            this.groupControl2.LookAndFeel.SkinName = "Office 2010 Blue";
            this.groupControl2.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(366, 147);
            this.groupControl2.TabIndex = 26;
            this.groupControl2.Text = "Run Updates";
            this.groupControl2.ToolTipController = this.defaultToolTipController1.DefaultController;
            // 
            // pictureBox37
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox37, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox37.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.pictureBox37.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox37.Image")));
            this.pictureBox37.Location = new System.Drawing.Point(337, 63);
            this.pictureBox37.Name = "pictureBox37";
            this.pictureBox37.Size = new System.Drawing.Size(24, 24);
            this.pictureBox37.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            superToolTip59.AllowHtmlText = DevExpress.Utils.DefaultBoolean.False;
            toolTipTitleItem59.Text = "Manual Updates";
            toolTipItem59.LeftIndent = 6;
            toolTipItem59.Text = "Manual updates can be run at any time irrespective of the Update Mode setting.";
            superToolTip59.Items.Add(toolTipTitleItem59);
            superToolTip59.Items.Add(toolTipItem59);
            this.defaultToolTipController1.SetSuperTip(this.pictureBox37, superToolTip59);
            this.pictureBox37.TabIndex = 26;
            this.pictureBox37.TabStop = false;
            // 
            // radioButtonUpdateSched
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.radioButtonUpdateSched, DevExpress.Utils.DefaultBoolean.Default);
            this.radioButtonUpdateSched.AutoSize = true;
            this.radioButtonUpdateSched.Location = new System.Drawing.Point(93, 97);
            this.radioButtonUpdateSched.Name = "radioButtonUpdateSched";
            this.radioButtonUpdateSched.Size = new System.Drawing.Size(115, 17);
            this.radioButtonUpdateSched.TabIndex = 20;
            this.radioButtonUpdateSched.TabStop = true;
            this.radioButtonUpdateSched.Text = "at a Specified Time";
            this.radioButtonUpdateSched.UseVisualStyleBackColor = true;
            this.radioButtonUpdateSched.CheckedChanged += new System.EventHandler(this.radioButtonUpdateAuto_CheckedChanged);
            // 
            // radioButtonUpdateMan
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.radioButtonUpdateMan, DevExpress.Utils.DefaultBoolean.Default);
            this.radioButtonUpdateMan.AutoSize = true;
            this.radioButtonUpdateMan.Location = new System.Drawing.Point(93, 61);
            this.radioButtonUpdateMan.Name = "radioButtonUpdateMan";
            this.radioButtonUpdateMan.Size = new System.Drawing.Size(67, 17);
            this.radioButtonUpdateMan.TabIndex = 19;
            this.radioButtonUpdateMan.TabStop = true;
            this.radioButtonUpdateMan.Text = "Manually";
            this.radioButtonUpdateMan.UseVisualStyleBackColor = true;
            this.radioButtonUpdateMan.CheckedChanged += new System.EventHandler(this.radioButtonUpdateAuto_CheckedChanged);
            // 
            // radioButtonUpdateAuto
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.radioButtonUpdateAuto, DevExpress.Utils.DefaultBoolean.Default);
            this.radioButtonUpdateAuto.AutoSize = true;
            this.radioButtonUpdateAuto.Location = new System.Drawing.Point(93, 25);
            this.radioButtonUpdateAuto.Name = "radioButtonUpdateAuto";
            this.radioButtonUpdateAuto.Size = new System.Drawing.Size(89, 17);
            this.radioButtonUpdateAuto.TabIndex = 18;
            this.radioButtonUpdateAuto.TabStop = true;
            this.radioButtonUpdateAuto.Text = "Automatically";
            this.radioButtonUpdateAuto.UseVisualStyleBackColor = true;
            this.radioButtonUpdateAuto.CheckedChanged += new System.EventHandler(this.radioButtonUpdateAuto_CheckedChanged);
            // 
            // labelControl19
            // 
            this.labelControl19.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl19.Appearance.Options.UseFont = true;
            this.labelControl19.Location = new System.Drawing.Point(126, 81);
            this.labelControl19.Name = "labelControl19";
            this.labelControl19.Size = new System.Drawing.Size(17, 13);
            this.labelControl19.TabIndex = 17;
            this.labelControl19.Text = "OR";
            // 
            // timeEditSingleUpdateTime
            // 
            this.timeEditSingleUpdateTime.EditValue = new System.DateTime(2020, 4, 30, 0, 0, 0, 0);
            this.timeEditSingleUpdateTime.Enabled = false;
            this.timeEditSingleUpdateTime.Location = new System.Drawing.Point(111, 117);
            this.timeEditSingleUpdateTime.Name = "timeEditSingleUpdateTime";
            this.timeEditSingleUpdateTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.timeEditSingleUpdateTime.Size = new System.Drawing.Size(117, 20);
            this.timeEditSingleUpdateTime.TabIndex = 3;
            this.timeEditSingleUpdateTime.EditValueChanged += new System.EventHandler(this.timeEditSingleUpdateTime_EditValueChanged);
            // 
            // labelUpdateChoiceOR
            // 
            this.labelUpdateChoiceOR.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelUpdateChoiceOR.Appearance.Options.UseFont = true;
            this.labelUpdateChoiceOR.Location = new System.Drawing.Point(126, 45);
            this.labelUpdateChoiceOR.Name = "labelUpdateChoiceOR";
            this.labelUpdateChoiceOR.Size = new System.Drawing.Size(17, 13);
            this.labelUpdateChoiceOR.TabIndex = 4;
            this.labelUpdateChoiceOR.Text = "OR";
            // 
            // pictureBox8
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox8, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox8.Image = global::Alvolix.Properties.Resources.globe_process1;
            this.pictureBox8.Location = new System.Drawing.Point(8, 13);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(64, 64);
            this.pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox8.TabIndex = 23;
            this.pictureBox8.TabStop = false;
            // 
            // labelControl28
            // 
            this.labelControl28.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.labelControl28.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl28.Location = new System.Drawing.Point(78, 37);
            this.labelControl28.Name = "labelControl28";
            this.labelControl28.Size = new System.Drawing.Size(433, 26);
            this.labelControl28.TabIndex = 25;
            this.labelControl28.Text = "Select the method of updating the Database.\r\nNote: Server Selection is disabled " +
    "unless Run Updates is set to Manually.\r\n";
            // 
            // labelControl29
            // 
            this.labelControl29.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl29.Appearance.Options.UseFont = true;
            this.labelControl29.Location = new System.Drawing.Point(78, 13);
            this.labelControl29.Name = "labelControl29";
            this.labelControl29.Size = new System.Drawing.Size(108, 19);
            this.labelControl29.TabIndex = 24;
            this.labelControl29.Text = "Update Mode";
            // 
            // pageSettingProgRun
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pageSettingProgRun, DevExpress.Utils.DefaultBoolean.Default);
            this.pageSettingProgRun.BackColor = System.Drawing.SystemColors.Control;
            this.pageSettingProgRun.Controls.Add(this.panelFIX_STARTUP);
            this.pageSettingProgRun.Location = new System.Drawing.Point(4, 22);
            this.pageSettingProgRun.Name = "pageSettingProgRun";
            this.pageSettingProgRun.Padding = new System.Windows.Forms.Padding(3);
            this.pageSettingProgRun.Size = new System.Drawing.Size(568, 479);
            this.pageSettingProgRun.TabIndex = 5;
            this.pageSettingProgRun.Text = "set-progrun";
            // 
            // panelFIX_STARTUP
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.panelFIX_STARTUP, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_STARTUP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_STARTUP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.panelFIX_STARTUP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_STARTUP.Controls.Add(this.chkShowAsMiniWindow);
            this.panelFIX_STARTUP.Controls.Add(this.simpleButton3);
            this.panelFIX_STARTUP.Controls.Add(this.groupControl8);
            this.panelFIX_STARTUP.Controls.Add(this.pictureBox9);
            this.panelFIX_STARTUP.Controls.Add(this.labelControl30);
            this.panelFIX_STARTUP.Controls.Add(this.labelControl31);
            this.panelFIX_STARTUP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_STARTUP.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_STARTUP.Name = "panelFIX_STARTUP";
            this.panelFIX_STARTUP.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_STARTUP.TabIndex = 1;
            // 
            // chkShowAsMiniWindow
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.chkShowAsMiniWindow, DevExpress.Utils.DefaultBoolean.Default);
            this.chkShowAsMiniWindow.Enabled = false;
            this.chkShowAsMiniWindow.Location = new System.Drawing.Point(152, 291);
            this.chkShowAsMiniWindow.Name = "chkShowAsMiniWindow";
            this.chkShowAsMiniWindow.Size = new System.Drawing.Size(276, 22);
            this.chkShowAsMiniWindow.TabIndex = 20;
            this.chkShowAsMiniWindow.Text = "Show updater as a Mini-Window";
            this.chkShowAsMiniWindow.Visible = false;
            this.chkShowAsMiniWindow.CheckedChanged += new System.EventHandler(this.chkShowAsMiniWindow_CheckedChanged);
            // 
            // simpleButton3
            // 
            this.simpleButton3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.simpleButton3.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.simpleButton3.Appearance.Options.UseFont = true;
            this.simpleButton3.ImageOptions.Image = global::Alvolix.Properties.Resources.back;
            this.simpleButton3.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton3.Location = new System.Drawing.Point(517, 2);
            this.simpleButton3.LookAndFeel.SkinName = "Office 2010 Blue";
            this.simpleButton3.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Size = new System.Drawing.Size(43, 43);
            this.simpleButton3.TabIndex = 19;
            this.simpleButton3.Click += new System.EventHandler(this.lblSettMAIN_Click);
            // 
            // groupControl8
            // 
            this.groupControl8.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.groupControl8.Controls.Add(this.chkShowProgramAfterLoading);
            this.groupControl8.Controls.Add(this.chkRunOnWindowsStart);
            this.groupControl8.Location = new System.Drawing.Point(96, 100);
            this.groupControl8.LookAndFeel.SkinName = "Office 2010 Blue";
            this.groupControl8.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl8.Name = "groupControl8";
            this.groupControl8.ShowCaption = false;
            this.groupControl8.Size = new System.Drawing.Size(366, 112);
            this.groupControl8.TabIndex = 29;
            this.groupControl8.Text = "groupControl8";
            this.groupControl8.ToolTipController = this.defaultToolTipController1.DefaultController;
            // 
            // chkShowProgramAfterLoading
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.chkShowProgramAfterLoading, DevExpress.Utils.DefaultBoolean.Default);
            this.chkShowProgramAfterLoading.AutoSize = true;
            this.chkShowProgramAfterLoading.Enabled = false;
            this.chkShowProgramAfterLoading.Location = new System.Drawing.Point(60, 68);
            this.chkShowProgramAfterLoading.Name = "chkShowProgramAfterLoading";
            this.chkShowProgramAfterLoading.Size = new System.Drawing.Size(262, 17);
            this.chkShowProgramAfterLoading.TabIndex = 19;
            this.chkShowProgramAfterLoading.Text = "Show program after loading on Windows start-up";
            this.chkShowProgramAfterLoading.CheckedChanged += new System.EventHandler(this.rdoShowWindowType_SelectedIndexChanged);
            // 
            // chkRunOnWindowsStart
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.chkRunOnWindowsStart, DevExpress.Utils.DefaultBoolean.Default);
            this.chkRunOnWindowsStart.AutoSize = true;
            this.chkRunOnWindowsStart.Checked = true;
            this.chkRunOnWindowsStart.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRunOnWindowsStart.Location = new System.Drawing.Point(60, 26);
            this.chkRunOnWindowsStart.Name = "chkRunOnWindowsStart";
            this.chkRunOnWindowsStart.Size = new System.Drawing.Size(230, 17);
            this.chkRunOnWindowsStart.TabIndex = 18;
            this.chkRunOnWindowsStart.Text = "Load on Windows start-up (recommended)";
            this.chkRunOnWindowsStart.CheckedChanged += new System.EventHandler(this.chkRunOnWindowsStart_CheckedChanged);
            // 
            // pictureBox9
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox9, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox9.Image = global::Alvolix.Properties.Resources.folder_process;
            this.pictureBox9.Location = new System.Drawing.Point(8, 13);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(64, 64);
            this.pictureBox9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox9.TabIndex = 26;
            this.pictureBox9.TabStop = false;
            // 
            // labelControl30
            // 
            this.labelControl30.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.labelControl30.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl30.Location = new System.Drawing.Point(77, 37);
            this.labelControl30.Name = "labelControl30";
            this.labelControl30.Size = new System.Drawing.Size(476, 13);
            this.labelControl30.TabIndex = 28;
            this.labelControl30.Text = "Control how the program starts up.";
            // 
            // labelControl31
            // 
            this.labelControl31.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl31.Appearance.Options.UseFont = true;
            this.labelControl31.Location = new System.Drawing.Point(78, 13);
            this.labelControl31.Name = "labelControl31";
            this.labelControl31.Size = new System.Drawing.Size(143, 19);
            this.labelControl31.TabIndex = 27;
            this.labelControl31.Text = "Program Start-up";
            // 
            // pageSettingsLogin
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pageSettingsLogin, DevExpress.Utils.DefaultBoolean.Default);
            this.pageSettingsLogin.BackColor = System.Drawing.SystemColors.Control;
            this.pageSettingsLogin.Controls.Add(this.panelFIX_LOGIN);
            this.pageSettingsLogin.Location = new System.Drawing.Point(4, 22);
            this.pageSettingsLogin.Name = "pageSettingsLogin";
            this.pageSettingsLogin.Padding = new System.Windows.Forms.Padding(3);
            this.pageSettingsLogin.Size = new System.Drawing.Size(568, 479);
            this.pageSettingsLogin.TabIndex = 7;
            this.pageSettingsLogin.Text = "set-login";
            this.pageSettingsLogin.Enter += new System.EventHandler(this.pageSettingsLogin_Enter);
            // 
            // panelFIX_LOGIN
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.panelFIX_LOGIN, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_LOGIN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_LOGIN.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.panelFIX_LOGIN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_LOGIN.Controls.Add(this.groupControl7);
            this.panelFIX_LOGIN.Controls.Add(this.simpleButton4);
            this.panelFIX_LOGIN.Controls.Add(this.pictureBox2);
            this.panelFIX_LOGIN.Controls.Add(this.labelControl4);
            this.panelFIX_LOGIN.Controls.Add(this.labelControl3);
            this.panelFIX_LOGIN.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_LOGIN.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_LOGIN.Name = "panelFIX_LOGIN";
            this.panelFIX_LOGIN.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_LOGIN.TabIndex = 2;
            // 
            // groupControl7
            // 
            this.groupControl7.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.groupControl7.Controls.Add(this.lblPasswordWarning);
            this.groupControl7.Controls.Add(this.btnShowPasswords);
            this.groupControl7.Controls.Add(this.btnPasswordSave);
            this.groupControl7.Controls.Add(this.txtUsername);
            this.groupControl7.Controls.Add(this.lblUsername);
            this.groupControl7.Controls.Add(this.txtPassword1);
            this.groupControl7.Controls.Add(this.labelControl18);
            this.groupControl7.Controls.Add(this.lblPasswordEntry);
            this.groupControl7.Controls.Add(this.txtPassword2);
            this.groupControl7.Location = new System.Drawing.Point(96, 100);
            this.groupControl7.LookAndFeel.SkinName = "Office 2010 Blue";
            this.groupControl7.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl7.Name = "groupControl7";
            this.groupControl7.ShowCaption = false;
            this.groupControl7.Size = new System.Drawing.Size(366, 100);
            this.groupControl7.TabIndex = 21;
            this.groupControl7.Text = "groupControl7";
            this.groupControl7.ToolTipController = this.defaultToolTipController1.DefaultController;
            // 
            // lblPasswordWarning
            // 
            this.lblPasswordWarning.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right;
            this.lblPasswordWarning.Appearance.ForeColor = System.Drawing.Color.DarkRed;
            this.lblPasswordWarning.Appearance.Options.UseForeColor = true;
            this.lblPasswordWarning.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lblPasswordWarning.Location = new System.Drawing.Point(86, 194);
            this.lblPasswordWarning.Name = "lblPasswordWarning";
            this.lblPasswordWarning.Size = new System.Drawing.Size(181, 13);
            this.lblPasswordWarning.TabIndex = 21;
            this.lblPasswordWarning.Text = "Username/Password cannot be blank!";
            this.lblPasswordWarning.Visible = false;
            // 
            // btnShowPasswords
            // 
            this.btnShowPasswords.Location = new System.Drawing.Point(242, 166);
            this.btnShowPasswords.LookAndFeel.SkinName = "Money Twins";
            this.btnShowPasswords.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnShowPasswords.Name = "btnShowPasswords";
            this.btnShowPasswords.Size = new System.Drawing.Size(98, 19);
            this.btnShowPasswords.TabIndex = 20;
            this.btnShowPasswords.Text = "Show Password";
            this.btnShowPasswords.Visible = false;
            this.btnShowPasswords.Click += new System.EventHandler(this.btnShowPasswords_Click);
            // 
            // btnPasswordSave
            // 
            this.btnPasswordSave.Appearance.Font = new System.Drawing.Font("Tahoma", 10F);
            this.btnPasswordSave.Appearance.Options.UseFont = true;
            this.btnPasswordSave.Enabled = false;
            this.btnPasswordSave.ImageOptions.Image = global::Alvolix.Properties.Resources.save_32x32;
            this.btnPasswordSave.Location = new System.Drawing.Point(122, 208);
            this.btnPasswordSave.LookAndFeel.SkinName = "Money Twins";
            this.btnPasswordSave.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnPasswordSave.Name = "btnPasswordSave";
            this.btnPasswordSave.Size = new System.Drawing.Size(111, 47);
            this.btnPasswordSave.TabIndex = 19;
            this.btnPasswordSave.Text = "Save";
            this.btnPasswordSave.Visible = false;
            this.btnPasswordSave.Click += new System.EventHandler(this.btnPasswordSave_Click);
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(212, 14);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(128, 20);
            this.txtUsername.TabIndex = 13;
            this.txtUsername.EditValueChanged += new System.EventHandler(this.txtUsername_EditValueChanged);
            // 
            // lblUsername
            // 
            this.lblUsername.Location = new System.Drawing.Point(34, 18);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(48, 13);
            this.lblUsername.TabIndex = 14;
            this.lblUsername.Text = "Username";
            // 
            // txtPassword1
            // 
            this.txtPassword1.EditValue = "";
            this.txtPassword1.Location = new System.Drawing.Point(212, 64);
            this.txtPassword1.Name = "txtPassword1";
            this.txtPassword1.Size = new System.Drawing.Size(128, 20);
            this.txtPassword1.TabIndex = 15;
            this.txtPassword1.EditValueChanged += new System.EventHandler(this.txtPassword1_EditValueChanged);
            // 
            // labelControl18
            // 
            this.labelControl18.Location = new System.Drawing.Point(34, 144);
            this.labelControl18.Name = "labelControl18";
            this.labelControl18.Size = new System.Drawing.Size(157, 13);
            this.labelControl18.TabIndex = 18;
            this.labelControl18.Text = "Please enter the password again";
            this.labelControl18.Visible = false;
            // 
            // lblPasswordEntry
            // 
            this.lblPasswordEntry.Location = new System.Drawing.Point(34, 68);
            this.lblPasswordEntry.Name = "lblPasswordEntry";
            this.lblPasswordEntry.Size = new System.Drawing.Size(46, 13);
            this.lblPasswordEntry.TabIndex = 16;
            this.lblPasswordEntry.Text = "Password";
            // 
            // txtPassword2
            // 
            this.txtPassword2.Location = new System.Drawing.Point(212, 140);
            this.txtPassword2.Name = "txtPassword2";
            this.txtPassword2.Properties.NullText = "*******";
            this.txtPassword2.Properties.PasswordChar = '*';
            this.txtPassword2.Size = new System.Drawing.Size(128, 20);
            this.txtPassword2.TabIndex = 17;
            this.txtPassword2.Visible = false;
            this.txtPassword2.EditValueChanged += new System.EventHandler(this.txtPassword1_EditValueChanged);
            // 
            // simpleButton4
            // 
            this.simpleButton4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.simpleButton4.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.simpleButton4.Appearance.Options.UseFont = true;
            this.simpleButton4.ImageOptions.Image = global::Alvolix.Properties.Resources.back;
            this.simpleButton4.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton4.Location = new System.Drawing.Point(517, 2);
            this.simpleButton4.LookAndFeel.SkinName = "Office 2010 Blue";
            this.simpleButton4.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButton4.Name = "simpleButton4";
            this.simpleButton4.Size = new System.Drawing.Size(43, 43);
            this.simpleButton4.TabIndex = 20;
            this.simpleButton4.Click += new System.EventHandler(this.lblSettMAIN_Click);
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl4.Appearance.Options.UseFont = true;
            this.labelControl4.Location = new System.Drawing.Point(78, 13);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(113, 19);
            this.labelControl4.TabIndex = 11;
            this.labelControl4.Text = "Log-in Details";
            // 
            // labelControl3
            // 
            this.labelControl3.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl3.Location = new System.Drawing.Point(78, 38);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(433, 13);
            this.labelControl3.TabIndex = 12;
            this.labelControl3.Text = "Enter the username and password given to you by your service provider. ";
            // 
            // pageDatabase
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pageDatabase, DevExpress.Utils.DefaultBoolean.Default);
            this.pageDatabase.BackColor = System.Drawing.SystemColors.Control;
            this.pageDatabase.Controls.Add(this.panelFIX_DB);
            this.pageDatabase.Location = new System.Drawing.Point(4, 22);
            this.pageDatabase.Name = "pageDatabase";
            this.pageDatabase.Padding = new System.Windows.Forms.Padding(3);
            this.pageDatabase.Size = new System.Drawing.Size(568, 479);
            this.pageDatabase.TabIndex = 6;
            this.pageDatabase.Text = "db";
            this.pageDatabase.Enter += new System.EventHandler(this.pageDatabase_Enter);
            // 
            // panelFIX_DB
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.panelFIX_DB, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_DB.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_DB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.panelFIX_DB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_DB.Controls.Add(this.btnCleanupDatabase);
            this.panelFIX_DB.Controls.Add(this.picMasterDBHelp);
            this.panelFIX_DB.Controls.Add(this.btnBrowseForDB);
            this.panelFIX_DB.Controls.Add(this.btnDBDelete);
            this.panelFIX_DB.Controls.Add(this.btnDBPause);
            this.panelFIX_DB.Controls.Add(this.btnDBDownload);
            this.panelFIX_DB.Controls.Add(this.gridControlDatabases);
            this.panelFIX_DB.Controls.Add(this.labelControl2);
            this.panelFIX_DB.Controls.Add(this.groupControl6);
            this.panelFIX_DB.Controls.Add(this.labelControl6);
            this.panelFIX_DB.Controls.Add(this.pictureBox1);
            this.panelFIX_DB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_DB.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_DB.Name = "panelFIX_DB";
            this.panelFIX_DB.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_DB.TabIndex = 0;
            this.panelFIX_DB.Resize += new System.EventHandler(this.panelFIX_DB_Resize);
            // 
            // btnCleanupDatabase
            // 
            this.btnCleanupDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCleanupDatabase.Enabled = false;
            this.btnCleanupDatabase.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnCleanupDatabase.ImageOptions.Image")));
            this.btnCleanupDatabase.Location = new System.Drawing.Point(464, 444);
            this.btnCleanupDatabase.LookAndFeel.SkinName = "Office 2010 Blue";
            this.btnCleanupDatabase.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnCleanupDatabase.Name = "btnCleanupDatabase";
            this.btnCleanupDatabase.Size = new System.Drawing.Size(88, 21);
        }
    }
}
