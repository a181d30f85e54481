using System;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;

namespace Alvolix
{
    public partial class MainForm
    {
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponentPart5()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            DevExpress.Utils.SuperToolTip superToolTip17 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem17 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem17 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip18 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem18 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem18 = new DevExpress.Utils.ToolTipItem();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            superToolTip17.AllowHtmlText = DevExpress.Utils.DefaultBoolean.False;
            toolTipTitleItem17.Text = "Connection Attempt Time-out Help";
            toolTipItem17.LeftIndent = 6;
            toolTipItem17.Text = "The amount of time before a connection attempt is abandoned and the next server is tried.";
            superToolTip17.Items.Add(toolTipTitleItem17);
            superToolTip17.Items.Add(toolTipItem17);
            this.defaultToolTipController1.SetSuperTip(this.pictureBox10, superToolTip17);
            this.pictureBox10.TabIndex = 24;
            this.pictureBox10.TabStop = false;
            this.lblTimeOutSeconds.Location = new System.Drawing.Point(284, 28);
            this.lblTimeOutSeconds.Name = "lblTimeOutSeconds";
            this.lblTimeOutSeconds.Size = new System.Drawing.Size(39, 13);
            this.lblTimeOutSeconds.TabIndex = 20;
            this.lblTimeOutSeconds.Text = "seconds";
            this.edtTimeOut.EditValue = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.edtTimeOut.Location = new System.Drawing.Point(202, 26);
            this.edtTimeOut.Name = "edtTimeOut";
            this.edtTimeOut.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edtTimeOut.Properties.IsFloatValue = false;
            this.edtTimeOut.Properties.Mask.EditMask = "N00";
            this.edtTimeOut.Size = new System.Drawing.Size(75, 20);
            this.edtTimeOut.TabIndex = 19;
            // 
            // simpleButton12
            // 
            this.simpleButton12.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.simpleButton12.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.simpleButton12.Appearance.Options.UseFont = true;
            this.simpleButton12.ImageOptions.Image = global::Alvolix.Properties.Resources.back;
            this.simpleButton12.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.simpleButton12.Location = new System.Drawing.Point(517, 2);
            this.simpleButton12.LookAndFeel.SkinName = "Office 2010 Blue";
            this.simpleButton12.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButton12.Name = "simpleButton12";
            this.simpleButton12.Size = new System.Drawing.Size(43, 43);
            this.simpleButton12.TabIndex = 22;
            this.simpleButton12.Click += new System.EventHandler(this.lblSettMAIN_Click);
            // 
            // groupControl11
            // 
            this.groupControl11.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.groupControl11.Controls.Add(this.radioButtonManProxy);
            this.groupControl11.Controls.Add(this.radioButtonAutoProxy);
            this.groupControl11.Controls.Add(this.radioButtonNoProxy);
            this.groupControl11.Controls.Add(this.lblManualProxyDomain);
            this.groupControl11.Controls.Add(this.txtManualProxyDomain);
            this.groupControl11.Controls.Add(this.lblManualProxyPassword);
            this.groupControl11.Controls.Add(this.txtManualProxyPassword);
            this.groupControl11.Controls.Add(this.lblManualProxyUsername);
            this.groupControl11.Controls.Add(this.txtManualProxyUsername);
            this.groupControl11.Controls.Add(this.lblManualProxyUrl);
            this.groupControl11.Controls.Add(this.edtManualProxyPort);
            this.groupControl11.Controls.Add(this.lblManualProxyPort);
            this.groupControl11.Controls.Add(this.txtManualProxyURI);
            this.groupControl11.Location = new System.Drawing.Point(73, 100);
            this.groupControl11.LookAndFeel.SkinName = "Office 2010 Blue";
            this.groupControl11.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl11.Name = "groupControl11";
            this.groupControl11.Size = new System.Drawing.Size(409, 169);
            this.groupControl11.TabIndex = 21;
            this.groupControl11.Text = "Proxy";
            this.groupControl11.ToolTipController = this.defaultToolTipController1.DefaultController;
            // 
            // radioButtonManProxy
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.radioButtonManProxy, DevExpress.Utils.DefaultBoolean.Default);
            this.radioButtonManProxy.AutoSize = true;
            this.radioButtonManProxy.Location = new System.Drawing.Point(122, 69);
            this.radioButtonManProxy.Name = "radioButtonManProxy";
            this.radioButtonManProxy.Size = new System.Drawing.Size(160, 17);
            this.radioButtonManProxy.TabIndex = 31;
            this.radioButtonManProxy.Text = "Manual proxy configuration:";
            this.radioButtonManProxy.UseVisualStyleBackColor = true;
            this.radioButtonManProxy.CheckedChanged += new System.EventHandler(this.rdogrpProxySelect_SelectedIndexChanged);
            // 
            // radioButtonAutoProxy
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.radioButtonAutoProxy, DevExpress.Utils.DefaultBoolean.Default);
            this.radioButtonAutoProxy.AutoSize = true;
            this.radioButtonAutoProxy.Checked = true;
            this.radioButtonAutoProxy.Location = new System.Drawing.Point(122, 47);
            this.radioButtonAutoProxy.Name = "radioButtonAutoProxy";
            this.radioButtonAutoProxy.Size = new System.Drawing.Size(232, 17);
            this.radioButtonAutoProxy.TabIndex = 30;
            this.radioButtonAutoProxy.TabStop = true;
            this.radioButtonAutoProxy.Text = "Auto detect proxy settings (recommended)";
            this.radioButtonAutoProxy.UseVisualStyleBackColor = true;
            this.radioButtonAutoProxy.CheckedChanged += new System.EventHandler(this.rdogrpProxySelect_SelectedIndexChanged);
            // 
            // radioButtonNoProxy
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.radioButtonNoProxy, DevExpress.Utils.DefaultBoolean.Default);
            this.radioButtonNoProxy.AutoSize = true;
            this.radioButtonNoProxy.Location = new System.Drawing.Point(122, 24);
            this.radioButtonNoProxy.Name = "radioButtonNoProxy";
            this.radioButtonNoProxy.Size = new System.Drawing.Size(69, 17);
            this.radioButtonNoProxy.TabIndex = 29;
            this.radioButtonNoProxy.Text = "No proxy";
            this.radioButtonNoProxy.UseVisualStyleBackColor = true;
            this.radioButtonNoProxy.CheckedChanged += new System.EventHandler(this.rdogrpProxySelect_SelectedIndexChanged);
            // 
            // lblManualProxyDomain
            // 
            this.lblManualProxyDomain.Location = new System.Drawing.Point(61, 147);
            this.lblManualProxyDomain.Name = "lblManualProxyDomain";
            this.lblManualProxyDomain.Size = new System.Drawing.Size(35, 13);
            this.lblManualProxyDomain.TabIndex = 28;
            this.lblManualProxyDomain.Text = "Domain";
            // 
            // txtManualProxyDomain
            // 
            this.txtManualProxyDomain.Location = new System.Drawing.Point(110, 140);
            this.txtManualProxyDomain.Name = "txtManualProxyDomain";
            this.txtManualProxyDomain.Size = new System.Drawing.Size(81, 20);
            this.txtManualProxyDomain.TabIndex = 27;
            this.txtManualProxyDomain.EditValueChanged += new System.EventHandler(this.txtManualProxyURI_EditValueChanged);
            // 
            // lblManualProxyPassword
            // 
            this.lblManualProxyPassword.Location = new System.Drawing.Point(211, 123);
            this.lblManualProxyPassword.Name = "lblManualProxyPassword";
            this.lblManualProxyPassword.Size = new System.Drawing.Size(46, 13);
            this.lblManualProxyPassword.TabIndex = 26;
            this.lblManualProxyPassword.Text = "Password";
            // 
            // txtManualProxyPassword
            // 
            this.txtManualProxyPassword.Location = new System.Drawing.Point(260, 116);
            this.txtManualProxyPassword.Name = "txtManualProxyPassword";
            this.txtManualProxyPassword.Properties.UseSystemPasswordChar = true;
            this.txtManualProxyPassword.Size = new System.Drawing.Size(81, 20);
            this.txtManualProxyPassword.TabIndex = 25;
            this.txtManualProxyPassword.EditValueChanged += new System.EventHandler(this.txtManualProxyURI_EditValueChanged);
            // 
            // lblManualProxyUsername
            // 
            this.lblManualProxyUsername.Location = new System.Drawing.Point(61, 123);
            this.lblManualProxyUsername.Name = "lblManualProxyUsername";
            this.lblManualProxyUsername.Size = new System.Drawing.Size(48, 13);
            this.lblManualProxyUsername.TabIndex = 24;
            this.lblManualProxyUsername.Text = "Username";
            // 
            // txtManualProxyUsername
            // 
            this.txtManualProxyUsername.Location = new System.Drawing.Point(110, 116);
            this.txtManualProxyUsername.Name = "txtManualProxyUsername";
            this.txtManualProxyUsername.Size = new System.Drawing.Size(81, 20);
            this.txtManualProxyUsername.TabIndex = 23;
            this.txtManualProxyUsername.EditValueChanged += new System.EventHandler(this.txtManualProxyURI_EditValueChanged);
            // 
            // lblManualProxyUrl
            // 
            this.lblManualProxyUrl.Location = new System.Drawing.Point(84, 99);
            this.lblManualProxyUrl.Name = "lblManualProxyUrl";
            this.lblManualProxyUrl.Size = new System.Drawing.Size(19, 13);
            this.lblManualProxyUrl.TabIndex = 22;
            this.lblManualProxyUrl.Text = "URL";
            // 
            // edtManualProxyPort
            // 
            this.edtManualProxyPort.EditValue = new decimal(new int[] {
            8888,
            0,
            0,
            0});
            this.edtManualProxyPort.Location = new System.Drawing.Point(311, 92);
            this.edtManualProxyPort.Name = "edtManualProxyPort";
            this.edtManualProxyPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edtManualProxyPort.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.edtManualProxyPort.Properties.IsFloatValue = false;
            this.edtManualProxyPort.Properties.Mask.EditMask = "d";
            this.edtManualProxyPort.Size = new System.Drawing.Size(75, 20);
            this.edtManualProxyPort.TabIndex = 21;
            this.edtManualProxyPort.EditValueChanged += new System.EventHandler(this.txtManualProxyURI_EditValueChanged);
            // 
            // lblManualProxyPort
            // 
            this.lblManualProxyPort.Location = new System.Drawing.Point(282, 99);
            this.lblManualProxyPort.Name = "lblManualProxyPort";
            this.lblManualProxyPort.Size = new System.Drawing.Size(20, 13);
            this.lblManualProxyPort.TabIndex = 20;
            this.lblManualProxyPort.Text = "Port";
            // 
            // txtManualProxyURI
            // 
            this.txtManualProxyURI.Location = new System.Drawing.Point(110, 92);
            this.txtManualProxyURI.Name = "txtManualProxyURI";
            this.txtManualProxyURI.Size = new System.Drawing.Size(147, 20);
            this.txtManualProxyURI.TabIndex = 16;
            this.txtManualProxyURI.EditValueChanged += new System.EventHandler(this.txtManualProxyURI_EditValueChanged);
            // 
            // pictureBox26
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox26, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox26.Image = global::Alvolix.Properties.Resources.users_comments65;
            this.pictureBox26.Location = new System.Drawing.Point(8, 13);
            this.pictureBox26.Name = "pictureBox26";
            this.pictureBox26.Size = new System.Drawing.Size(64, 64);
            this.pictureBox26.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox26.TabIndex = 18;
            this.pictureBox26.TabStop = false;
            // 
            // labelControl81
            // 
            this.labelControl81.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl81.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl81.Location = new System.Drawing.Point(78, 37);
            this.labelControl81.Name = "labelControl81";
            this.labelControl81.Size = new System.Drawing.Size(433, 26);
            this.labelControl81.TabIndex = 20;
            this.labelControl81.Text = "Select the proxy method and other communication settings for connection to the In" +
    "ternet and doing an update.";
            // 
            // labelControl83
            // 
            this.labelControl83.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl83.Appearance.Options.UseFont = true;
            this.labelControl83.Location = new System.Drawing.Point(78, 13);
            this.labelControl83.Name = "labelControl83";
            this.labelControl83.Size = new System.Drawing.Size(91, 19);
            this.labelControl83.TabIndex = 19;
            this.labelControl83.Text = "Connection";
            // 
            // pageSettingsBaloonTips
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pageSettingsBaloonTips, DevExpress.Utils.DefaultBoolean.Default);
            this.pageSettingsBaloonTips.BackColor = System.Drawing.SystemColors.Control;
            this.pageSettingsBaloonTips.Controls.Add(this.panelFIX_NOT);
            this.pageSettingsBaloonTips.Location = new System.Drawing.Point(4, 22);
            this.pageSettingsBaloonTips.Name = "pageSettingsBaloonTips";
            this.pageSettingsBaloonTips.Padding = new System.Windows.Forms.Padding(3);
            this.pageSettingsBaloonTips.Size = new System.Drawing.Size(568, 479);
            this.pageSettingsBaloonTips.TabIndex = 11;
            this.pageSettingsBaloonTips.Text = "set-baltip";
            // 
            // panelFIX_NOT
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.panelFIX_NOT, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_NOT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_NOT.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.panelFIX_NOT.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_NOT.Controls.Add(this.groupControl13);
            this.panelFIX_NOT.Controls.Add(this.simpleButton6);
            this.panelFIX_NOT.Controls.Add(this.groupControl4);
            this.panelFIX_NOT.Controls.Add(this.pictureBox16);
            this.panelFIX_NOT.Controls.Add(this.labelControl38);
            this.panelFIX_NOT.Controls.Add(this.labelControl39);
            this.panelFIX_NOT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_NOT.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_NOT.Name = "panelFIX_NOT";
            this.panelFIX_NOT.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_NOT.TabIndex = 3;
            // 
            // groupControl13
            // 
            this.groupControl13.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.groupControl13.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.groupControl13.Appearance.Options.UseBackColor = true;
            this.groupControl13.Controls.Add(this.pictureBox38);
            this.groupControl13.Controls.Add(this.chkShowAlertViaTaskbar);
            this.groupControl13.Controls.Add(this.chkShowAlertViaPopup);
            this.groupControl13.Controls.Add(this.label3);
            this.groupControl13.Location = new System.Drawing.Point(76, 281);
            this.groupControl13.LookAndFeel.SkinName = "Office 2010 Blue";
            this.groupControl13.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl13.Name = "groupControl13";
            this.groupControl13.ShowCaption = false;
            this.groupControl13.Size = new System.Drawing.Size(424, 78);
            this.groupControl13.TabIndex = 23;
            this.groupControl13.Text = "groupControl13";
            this.groupControl13.ToolTipController = this.defaultToolTipController1.DefaultController;
            // 
            // pictureBox38
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox38, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox38.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pictureBox38.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox38.Image")));
            this.pictureBox38.Location = new System.Drawing.Point(395, 5);
            this.pictureBox38.Name = "pictureBox38";
            this.pictureBox38.Size = new System.Drawing.Size(24, 24);
            this.pictureBox38.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            superToolTip18.AllowHtmlText = DevExpress.Utils.DefaultBoolean.False;
            toolTipTitleItem18.Text = "Alert Help";
            toolTipItem18.LeftIndent = 6;
            toolTipItem18.Text = resources.GetString("toolTipItem18.Text");
            superToolTip18.Items.Add(toolTipTitleItem18);
            superToolTip18.Items.Add(toolTipItem18);
            this.defaultToolTipController1.SetSuperTip(this.pictureBox38, superToolTip18);
            this.pictureBox38.TabIndex = 24;
            this.pictureBox38.TabStop = false;
            // 
            // chkShowAlertViaTaskbar
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.chkShowAlertViaTaskbar, DevExpress.Utils.DefaultBoolean.Default);
            this.chkShowAlertViaTaskbar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.chkShowAlertViaTaskbar.AutoSize = true;
            this.chkShowAlertViaTaskbar.Checked = true;
            this.chkShowAlertViaTaskbar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowAlertViaTaskbar.Location = new System.Drawing.Point(39, 54);
            this.chkShowAlertViaTaskbar.Name = "chkShowAlertViaTaskbar";
            this.chkShowAlertViaTaskbar.Size = new System.Drawing.Size(107, 17);
            this.chkShowAlertViaTaskbar.TabIndex = 29;
            this.chkShowAlertViaTaskbar.Text = "The Taskbar icon";
            this.chkShowAlertViaTaskbar.CheckedChanged += new System.EventHandler(this.OnPopBalloonChanged);
            // 
            // chkShowAlertViaPopup
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.chkShowAlertViaPopup, DevExpress.Utils.DefaultBoolean.Default);
            this.chkShowAlertViaPopup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.chkShowAlertViaPopup.AutoSize = true;
            this.chkShowAlertViaPopup.Checked = true;
            this.chkShowAlertViaPopup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowAlertViaPopup.Location = new System.Drawing.Point(39, 33);
            this.chkShowAlertViaPopup.Name = "chkShowAlertViaPopup";
            this.chkShowAlertViaPopup.Size = new System.Drawing.Size(109, 17);
            this.chkShowAlertViaPopup.TabIndex = 28;
            this.chkShowAlertViaPopup.Text = "A pop-up window";
            this.chkShowAlertViaPopup.CheckedChanged += new System.EventHandler(this.OnPopBalloonChanged);
            // 
            // label3
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.label3, DevExpress.Utils.DefaultBoolean.Default);
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(94, 13);
            this.label3.TabIndex = 27;
            this.label3.Text = "Show an alert via:";
            // 
            // simpleButton6
            // 
            this.simpleButton6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.simpleButton6.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.simpleButton6.Appearance.Options.UseFont = true;
            this.simpleButton6.ImageOptions.Image = global::Alvolix.Properties.Resources.back;
            this.simpleButton6.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.simpleButton6.Location = new System.Drawing.Point(517, 2);
            this.simpleButton6.LookAndFeel.SkinName = "Office 2010 Blue";
            this.simpleButton6.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButton6.Name = "simpleButton6";
            this.simpleButton6.Size = new System.Drawing.Size(43, 43);
            this.simpleButton6.TabIndex = 21;
            this.simpleButton6.Click += new System.EventHandler(this.lblSettMAIN_Click);
            // 
            // groupControl4
            // 
            this.groupControl4.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.groupControl4.Controls.Add(this.chkPopBalloonOnDBFailedUpdate);
            this.groupControl4.Controls.Add(this.label2);
            this.groupControl4.Controls.Add(this.label1);
            this.groupControl4.Controls.Add(this.numDiskSpaceLowLimit);
            this.groupControl4.Controls.Add(this.chkPopBalloonOnDiskSpaceLow);
            this.groupControl4.Controls.Add(this.chkPopBalloonOnError);
            this.groupControl4.Controls.Add(this.chkPopBalloonOnDBUpdate);
            this.groupControl4.Location = new System.Drawing.Point(76, 120);
            this.groupControl4.LookAndFeel.SkinName = "Office 2010 Blue";
            this.groupControl4.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl4.Name = "groupControl4";
            this.groupControl4.ShowCaption = false;
            this.groupControl4.Size = new System.Drawing.Size(424, 155);
            this.groupControl4.TabIndex = 22;
            this.groupControl4.Text = "groupControl4";
            this.groupControl4.ToolTipController = this.defaultToolTipController1.DefaultController;
            // 
            // chkPopBalloonOnDBFailedUpdate
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.chkPopBalloonOnDBFailedUpdate, DevExpress.Utils.DefaultBoolean.Default);
            this.chkPopBalloonOnDBFailedUpdate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.chkPopBalloonOnDBFailedUpdate.AutoSize = true;
            this.chkPopBalloonOnDBFailedUpdate.Checked = true;
            this.chkPopBalloonOnDBFailedUpdate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPopBalloonOnDBFailedUpdate.Location = new System.Drawing.Point(38, 56);
            this.chkPopBalloonOnDBFailedUpdate.Name = "chkPopBalloonOnDBFailedUpdate";
            this.chkPopBalloonOnDBFailedUpdate.Size = new System.Drawing.Size(153, 17);
            this.chkPopBalloonOnDBFailedUpdate.TabIndex = 27;
            this.chkPopBalloonOnDBFailedUpdate.Text = "A database fails to update";
            this.chkPopBalloonOnDBFailedUpdate.CheckedChanged += new System.EventHandler(this.OnPopBalloonChanged);
            // 
            // label2
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.label2, DevExpress.Utils.DefaultBoolean.Default);
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(106, 13);
            this.label2.TabIndex = 26;
            this.label2.Text = "Show an alert when:";
            // 
            // label1
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.label1, DevExpress.Utils.DefaultBoolean.Default);
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(292, 127);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 13);
            this.label1.TabIndex = 25;
            this.label1.Text = "GB";
            // 
            // numDiskSpaceLowLimit
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.numDiskSpaceLowLimit, DevExpress.Utils.DefaultBoolean.Default);
            this.numDiskSpaceLowLimit.Location = new System.Drawing.Point(215, 125);
            this.numDiskSpaceLowLimit.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numDiskSpaceLowLimit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDiskSpaceLowLimit.Name = "numDiskSpaceLowLimit";
            this.numDiskSpaceLowLimit.Size = new System.Drawing.Size(71, 21);
            this.numDiskSpaceLowLimit.TabIndex = 24;
            this.numDiskSpaceLowLimit.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numDiskSpaceLowLimit.ValueChanged += new System.EventHandler(this.OnPopBalloonChanged);
            // 
            // chkPopBalloonOnDiskSpaceLow
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.chkPopBalloonOnDiskSpaceLow, DevExpress.Utils.DefaultBoolean.Default);
            this.chkPopBalloonOnDiskSpaceLow.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.chkPopBalloonOnDiskSpaceLow.AutoSize = true;
            this.chkPopBalloonOnDiskSpaceLow.Checked = true;
            this.chkPopBalloonOnDiskSpaceLow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPopBalloonOnDiskSpaceLow.Location = new System.Drawing.Point(38, 102);
            this.chkPopBalloonOnDiskSpaceLow.Name = "chkPopBalloonOnDiskSpaceLow";
            this.chkPopBalloonOnDiskSpaceLow.Size = new System.Drawing.Size(271, 17);
            this.chkPopBalloonOnDiskSpaceLow.TabIndex = 23;
            this.chkPopBalloonOnDiskSpaceLow.Text = "Free disk space falls beneath the defined threshold";
            this.chkPopBalloonOnDiskSpaceLow.CheckedChanged += new System.EventHandler(this.OnPopBalloonChanged);
            // 
            // chkPopBalloonOnError
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.chkPopBalloonOnError, DevExpress.Utils.DefaultBoolean.Default);
            this.chkPopBalloonOnError.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.chkPopBalloonOnError.AutoSize = true;
            this.chkPopBalloonOnError.Checked = true;
            this.chkPopBalloonOnError.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPopBalloonOnError.Location = new System.Drawing.Point(38, 79);
            this.chkPopBalloonOnError.Name = "chkPopBalloonOnError";
            this.chkPopBalloonOnError.Size = new System.Drawing.Size(178, 17);
            this.chkPopBalloonOnError.TabIndex = 22;
            this.chkPopBalloonOnError.Text = "An update attempt fails entirely";
            this.chkPopBalloonOnError.CheckedChanged += new System.EventHandler(this.OnPopBalloonChanged);
            // 
            // chkPopBalloonOnDBUpdate
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.chkPopBalloonOnDBUpdate, DevExpress.Utils.DefaultBoolean.Default);
            this.chkPopBalloonOnDBUpdate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.chkPopBalloonOnDBUpdate.AutoSize = true;
            this.chkPopBalloonOnDBUpdate.Checked = true;
            this.chkPopBalloonOnDBUpdate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPopBalloonOnDBUpdate.Location = new System.Drawing.Point(38, 33);
            this.chkPopBalloonOnDBUpdate.Name = "chkPopBalloonOnDBUpdate";
            this.chkPopBalloonOnDBUpdate.Size = new System.Drawing.Size(146, 17);
            this.chkPopBalloonOnDBUpdate.TabIndex = 20;
            this.chkPopBalloonOnDBUpdate.Text = "Any database is updated";
            this.chkPopBalloonOnDBUpdate.CheckedChanged += new System.EventHandler(this.OnPopBalloonChanged);
            // 
            // pictureBox16
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox16, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox16.Image = global::Alvolix.Properties.Resources.comment;
            this.pictureBox16.Location = new System.Drawing.Point(8, 13);
            this.pictureBox16.Name = "pictureBox16";
            this.pictureBox16.Size = new System.Drawing.Size(64, 64);
            this.pictureBox16.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox16.TabIndex = 13;
            this.pictureBox16.TabStop = false;
            // 
            // labelControl38
            // 
            this.labelControl38.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl38.Appearance.Options.UseFont = true;
            this.labelControl38.Location = new System.Drawing.Point(78, 13);
            this.labelControl38.Name = "labelControl38";
            this.labelControl38.Size = new System.Drawing.Size(49, 19);
            this.labelControl38.TabIndex = 14;
            this.labelControl38.Text = "Alerts";
            // 
            // labelControl39
            // 
            this.labelControl39.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl39.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl39.Location = new System.Drawing.Point(78, 38);
            this.labelControl39.Name = "labelControl39";
            this.labelControl39.Size = new System.Drawing.Size(431, 65);
            this.labelControl39.TabIndex = 15;
            this.labelControl39.Text = resources.GetString("labelControl39.Text");
            // 
            // pageExchanges
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pageExchanges, DevExpress.Utils.DefaultBoolean.Default);
            this.pageExchanges.BackColor = System.Drawing.SystemColors.Control;
            this.pageExchanges.Controls.Add(this.panelFIX_EXH);
            this.pageExchanges.Location = new System.Drawing.Point(4, 22);
            this.pageExchanges.Name = "pageExchanges";
            this.pageExchanges.Padding = new System.Windows.Forms.Padding(3);
            this.pageExchanges.Size = new System.Drawing.Size(568, 479);
            this.pageExchanges.TabIndex = 12;
            this.pageExchanges.Text = "infoexch";
            // 
            // panelFIX_EXH
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.panelFIX_EXH, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_EXH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_EXH.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.panelFIX_EXH.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_EXH.Controls.Add(this.pictureExchDetJhb);
            this.panelFIX_EXH.Controls.Add(this.labelExchDetJhb);
            this.panelFIX_EXH.Controls.Add(this.pictureExchDetSGX);
            this.panelFIX_EXH.Controls.Add(this.pictureExchDetNyse);
            this.panelFIX_EXH.Controls.Add(this.pictureExchDetNASDAQ);
            this.panelFIX_EXH.Controls.Add(this.pictureExchDetASX);
            this.panelFIX_EXH.Controls.Add(this.lblSGXTitle);
            this.panelFIX_EXH.Controls.Add(this.lblNASDAQTitle);
            this.panelFIX_EXH.Controls.Add(this.lblASXTitle);
            this.panelFIX_EXH.Controls.Add(this.labelControl65);
            this.panelFIX_EXH.Controls.Add(this.simpleButton7);
            this.panelFIX_EXH.Controls.Add(this.labelControl44);
            this.panelFIX_EXH.Controls.Add(this.labelControl45);
            this.panelFIX_EXH.Controls.Add(this.pictureBox21);
            this.panelFIX_EXH.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_EXH.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_EXH.Name = "panelFIX_EXH";
            this.panelFIX_EXH.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_EXH.TabIndex = 3;
            // 
            // pictureExchDetJhb
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureExchDetJhb, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureExchDetJhb.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureExchDetJhb.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureExchDetJhb.Image = global::Alvolix.Properties.Resources.page_process;
            this.pictureExchDetJhb.Location = new System.Drawing.Point(260, 291);
            this.pictureExchDetJhb.Name = "pictureExchDetJhb";
            this.pictureExchDetJhb.Size = new System.Drawing.Size(64, 64);
            this.pictureExchDetJhb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureExchDetJhb.TabIndex = 75;
            this.pictureExchDetJhb.TabStop = false;
            this.pictureExchDetJhb.Tag = "jhb";
            this.pictureExchDetJhb.Visible = false;
            this.pictureExchDetJhb.Click += new System.EventHandler(this.drillDownToExchangeDisplay);
            // 
            // labelExchDetJhb
            // 
            this.labelExchDetJhb.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelExchDetJhb.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelExchDetJhb.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelExchDetJhb.Appearance.Options.UseFont = true;
            this.labelExchDetJhb.Appearance.Options.UseForeColor = true;
            this.labelExchDetJhb.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelExchDetJhb.Location = new System.Drawing.Point(260, 361);
            this.labelExchDetJhb.Name = "labelExchDetJhb";
            this.labelExchDetJhb.Size = new System.Drawing.Size(68, 13);
            this.labelExchDetJhb.TabIndex = 74;
            this.labelExchDetJhb.Tag = "jhb";
            this.labelExchDetJhb.Text = "Johannesburg";
            this.labelExchDetJhb.Visible = false;
            this.labelExchDetJhb.Click += new System.EventHandler(this.drillDownToExchangeDisplay);
            // 
            // pictureExchDetSGX
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureExchDetSGX, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureExchDetSGX.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureExchDetSGX.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureExchDetSGX.Image = global::Alvolix.Properties.Resources.page_process;
            this.pictureExchDetSGX.Location = new System.Drawing.Point(50, 291);
            this.pictureExchDetSGX.Name = "pictureExchDetSGX";
            this.pictureExchDetSGX.Size = new System.Drawing.Size(64, 64);
            this.pictureExchDetSGX.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureExchDetSGX.TabIndex = 73;
            this.pictureExchDetSGX.TabStop = false;
            this.pictureExchDetSGX.Tag = "sgx";
            this.pictureExchDetSGX.Click += new System.EventHandler(this.drillDownToExchangeDisplay);
            // 
            // pictureExchDetNyse
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureExchDetNyse, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureExchDetNyse.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureExchDetNyse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureExchDetNyse.Image = global::Alvolix.Properties.Resources.page_process;
            this.pictureExchDetNyse.Location = new System.Drawing.Point(470, 117);
            this.pictureExchDetNyse.Name = "pictureExchDetNyse";
            this.pictureExchDetNyse.Size = new System.Drawing.Size(64, 64);
            this.pictureExchDetNyse.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureExchDetNyse.TabIndex = 72;
            this.pictureExchDetNyse.TabStop = false;
            this.pictureExchDetNyse.Tag = "nyse";
            this.pictureExchDetNyse.Click += new System.EventHandler(this.drillDownToExchangeDisplay);
            // 
            // pictureExchDetNASDAQ
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureExchDetNASDAQ, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureExchDetNASDAQ.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureExchDetNASDAQ.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureExchDetNASDAQ.Image = global::Alvolix.Properties.Resources.page_process;
            this.pictureExchDetNASDAQ.Location = new System.Drawing.Point(260, 117);
            this.pictureExchDetNASDAQ.Name = "pictureExchDetNASDAQ";
            this.pictureExchDetNASDAQ.Size = new System.Drawing.Size(64, 64);
            this.pictureExchDetNASDAQ.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureExchDetNASDAQ.TabIndex = 71;
            this.pictureExchDetNASDAQ.TabStop = false;
            this.pictureExchDetNASDAQ.Tag = "nasdaq";
            this.pictureExchDetNASDAQ.Click += new System.EventHandler(this.drillDownToExchangeDisplay);
            // 
            // pictureExchDetASX
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureExchDetASX, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureExchDetASX.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureExchDetASX.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureExchDetASX.Image = global::Alvolix.Properties.Resources.page_process;
            this.pictureExchDetASX.Location = new System.Drawing.Point(50, 117);
            this.pictureExchDetASX.Name = "pictureExchDetASX";
            this.pictureExchDetASX.Size = new System.Drawing.Size(64, 64);
            this.pictureExchDetASX.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureExchDetASX.TabIndex = 70;
            this.pictureExchDetASX.TabStop = false;
            this.pictureExchDetASX.Tag = "asx";
            this.pictureExchDetASX.Click += new System.EventHandler(this.drillDownToExchangeDisplay);
            // 
            // lblSGXTitle
            // 
            this.lblSGXTitle.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblSGXTitle.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSGXTitle.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSGXTitle.Appearance.Options.UseFont = true;
            this.lblSGXTitle.Appearance.Options.UseForeColor = true;
            this.lblSGXTitle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSGXTitle.Location = new System.Drawing.Point(71, 361);
            this.lblSGXTitle.Name = "lblSGXTitle";
            this.lblSGXTitle.Size = new System.Drawing.Size(19, 13);
            this.lblSGXTitle.TabIndex = 68;
            this.lblSGXTitle.Tag = "sgx";
            this.lblSGXTitle.Text = "SGX";
            this.lblSGXTitle.Click += new System.EventHandler(this.drillDownToExchangeDisplay);
            // 
            // lblNASDAQTitle
            // 
            this.lblNASDAQTitle.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblNASDAQTitle.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNASDAQTitle.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblNASDAQTitle.Appearance.Options.UseFont = true;
            this.lblNASDAQTitle.Appearance.Options.UseForeColor = true;
            this.lblNASDAQTitle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblNASDAQTitle.Location = new System.Drawing.Point(273, 190);
            this.lblNASDAQTitle.Name = "lblNASDAQTitle";
            this.lblNASDAQTitle.Size = new System.Drawing.Size(42, 13);
            this.lblNASDAQTitle.TabIndex = 67;
            this.lblNASDAQTitle.Tag = "nasdaq";
            this.lblNASDAQTitle.Text = "NASDAQ";
            this.lblNASDAQTitle.Click += new System.EventHandler(this.drillDownToExchangeDisplay);
            // 
            // lblASXTitle
            // 
            this.lblASXTitle.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblASXTitle.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblASXTitle.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblASXTitle.Appearance.Options.UseFont = true;
            this.lblASXTitle.Appearance.Options.UseForeColor = true;
            this.lblASXTitle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblASXTitle.Location = new System.Drawing.Point(71, 190);
            this.lblASXTitle.Name = "lblASXTitle";
            this.lblASXTitle.Size = new System.Drawing.Size(19, 13);
            this.lblASXTitle.TabIndex = 66;
            this.lblASXTitle.Tag = "asx";
            this.lblASXTitle.Text = "ASX";
            this.lblASXTitle.Click += new System.EventHandler(this.drillDownToExchangeDisplay);
            // 
            // labelControl65
            // 
            this.labelControl65.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelControl65.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl65.Appearance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelControl65.Appearance.Options.UseFont = true;
            this.labelControl65.Appearance.Options.UseForeColor = true;
            this.labelControl65.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelControl65.Location = new System.Drawing.Point(491, 190);
            this.labelControl65.Name = "labelControl65";
            this.labelControl65.Size = new System.Drawing.Size(25, 13);
            this.labelControl65.TabIndex = 33;
            this.labelControl65.Tag = "nyse";
            this.labelControl65.Text = "NYSE";
            this.labelControl65.Click += new System.EventHandler(this.drillDownToExchangeDisplay);
            // 
            // simpleButton7
            // 
            this.simpleButton7.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.simpleButton7.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.simpleButton7.Appearance.Options.UseFont = true;
            this.simpleButton7.ImageOptions.Image = global::Alvolix.Properties.Resources.back;
            this.simpleButton7.Location = new System.Drawing.Point(443, 423);
            this.simpleButton7.LookAndFeel.SkinName = "Office 2010 Blue";
            this.simpleButton7.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButton7.Name = "simpleButton7";
            this.simpleButton7.Size = new System.Drawing.Size(93, 41);
            this.simpleButton7.TabIndex = 21;
            this.simpleButton7.Text = "Back";
            this.simpleButton7.Click += new System.EventHandler(this.lblInformation_Click);
            // 
            // labelControl44
            // 
            this.labelControl44.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl44.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl44.Location = new System.Drawing.Point(78, 38);
            this.labelControl44.Name = "labelControl44";
            this.labelControl44.Size = new System.Drawing.Size(429, 13);
            this.labelControl44.TabIndex = 9;
            this.labelControl44.Text = "Exchange Info.";
            // 
            // labelControl45
            // 
            this.labelControl45.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl45.Appearance.Options.UseFont = true;
            this.labelControl45.Location = new System.Drawing.Point(78, 13);
            this.labelControl45.Name = "labelControl45";
            this.labelControl45.Size = new System.Drawing.Size(86, 19);
            this.labelControl45.TabIndex = 8;
            this.labelControl45.Text = "Exchanges";
            // 
            // pictureBox21
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox21, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox21.Image = global::Alvolix.Properties.Resources.exchange64;
            this.pictureBox21.Location = new System.Drawing.Point(8, 13);
            this.pictureBox21.Name = "pictureBox21";
            this.pictureBox21.Size = new System.Drawing.Size(64, 64);
            this.pictureBox21.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox21.TabIndex = 7;
            this.pictureBox21.TabStop = false;
            // 
            // pageEditions
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pageEditions, DevExpress.Utils.DefaultBoolean.Default);
            this.pageEditions.BackColor = System.Drawing.SystemColors.Control;
            this.pageEditions.Controls.Add(this.panelFIX_SCHEDULE);
            this.pageEditions.Location = new System.Drawing.Point(4, 22);
            this.pageEditions.Name = "pageEditions";
            this.pageEditions.Padding = new System.Windows.Forms.Padding(3);
            this.pageEditions.Size = new System.Drawing.Size(568, 479);
            this.pageEditions.TabIndex = 13;
            this.pageEditions.Text = "infoedi";
            this.pageEditions.Enter += new System.EventHandler(this.pageEditions_Enter);
            this.pageEditions.Leave += new System.EventHandler(this.pageEditions_Leave);
            // 
            // panelFIX_SCHEDULE
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.panelFIX_SCHEDULE, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_SCHEDULE.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_SCHEDULE.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.panelFIX_SCHEDULE.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_SCHEDULE.Controls.Add(this.simpleButton8);
            this.panelFIX_SCHEDULE.Controls.Add(this.gridControlEditionSched);
            this.panelFIX_SCHEDULE.Controls.Add(this.labelControl46);
            this.panelFIX_SCHEDULE.Controls.Add(this.labelControl47);
            this.panelFIX_SCHEDULE.Controls.Add(this.pictureBox22);
            this.panelFIX_SCHEDULE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_SCHEDULE.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_SCHEDULE.Name = "panelFIX_SCHEDULE";
            this.panelFIX_SCHEDULE.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_SCHEDULE.TabIndex = 3;
            // 
            // simpleButton8
            // 
            this.simpleButton8.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.simpleButton8.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.simpleButton8.Appearance.Options.UseFont = true;
            this.simpleButton8.ImageOptions.Image = global::Alvolix.Properties.Resources.back;
            this.simpleButton8.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.simpleButton8.Location = new System.Drawing.Point(517, 2);
            this.simpleButton8.LookAndFeel.SkinName = "Office 2010 Blue";
            this.simpleButton8.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButton8.Name = "simpleButton8";
            this.simpleButton8.Size = new System.Drawing.Size(43, 43);
            this.simpleButton8.TabIndex = 21;
            this.simpleButton8.Click += new System.EventHandler(this.lblInformation_Click);
            // 
            // gridControlEditionSched
            // 
            this.gridControlEditionSched.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControlEditionSched.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2);
            gridLevelNode1.RelationName = "Level1";
            this.gridControlEditionSched.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridControlEditionSched.Location = new System.Drawing.Point(8, 109);
            this.gridControlEditionSched.LookAndFeel.SkinName = "Office 2010 Blue";
            this.gridControlEditionSched.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControlEditionSched.MainView = this.gridViewEditionInfo;
            this.gridControlEditionSched.Name = "gridControlEditionSched";
            this.gridControlEditionSched.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repTimeTextEdit});
            this.gridControlEditionSched.Size = new System.Drawing.Size(545, 359);
            this.gridControlEditionSched.TabIndex = 24;
            this.gridControlEditionSched.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewEditionInfo});
            // 
            // gridViewEditionInfo
            // 
            this.gridViewEditionInfo.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnTime,
            this.gridColumnDatabase,
            this.gridColumnType,
            this.gridColumnKeyContents});
            this.gridViewEditionInfo.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewEditionInfo.GridControl = this.gridControlEditionSched;
            this.gridViewEditionInfo.Name = "gridViewEditionInfo";
            this.gridViewEditionInfo.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewEditionInfo.OptionsCustomization.AllowGroup = false;
            this.gridViewEditionInfo.OptionsMenu.EnableColumnMenu = false;
            this.gridViewEditionInfo.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewEditionInfo.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewEditionInfo.OptionsView.BestFitMaxRowCount = 2;
            this.gridViewEditionInfo.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewEditionInfo.OptionsView.RowAutoHeight = true;
            this.gridViewEditionInfo.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewEditionInfo.OptionsView.ShowGroupPanel = false;
            this.gridViewEditionInfo.OptionsView.ShowIndicator = false;
            this.gridViewEditionInfo.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumnTime, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewEditionInfo.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridViewEditionInfo_RowCellStyle);
            // 
            // gridColumnTime
            // 
            this.gridColumnTime.Caption = "Time";
            this.gridColumnTime.ColumnEdit = this.repTimeTextEdit;
            this.gridColumnTime.FieldName = "editime";
            this.gridColumnTime.Name = "gridColumnTime";
            this.gridColumnTime.OptionsColumn.AllowEdit = false;
            this.gridColumnTime.OptionsColumn.AllowFocus = false;
            this.gridColumnTime.OptionsColumn.AllowShowHide = false;
            this.gridColumnTime.OptionsColumn.ReadOnly = true;
            this.gridColumnTime.OptionsFilter.AllowAutoFilter = false;
            this.gridColumnTime.OptionsFilter.AllowFilter = false;
            this.gridColumnTime.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gridColumnTime.Visible = true;
            this.gridColumnTime.VisibleIndex = 0;
            this.gridColumnTime.Width = 134;
            // 
            // repTimeTextEdit
            // 
            this.repTimeTextEdit.AutoHeight = false;
            this.repTimeTextEdit.Name = "repTimeTextEdit";
            this.repTimeTextEdit.FormatEditValue += new DevExpress.XtraEditors.Controls.ConvertEditValueEventHandler(this.repTimeTextEdit_FormatEditValue);
            // 
            // gridColumnDatabase
            // 
            this.gridColumnDatabase.Caption = "Database";
            this.gridColumnDatabase.ColumnEdit = this.repositoryItemTextEdit1;
            this.gridColumnDatabase.FieldName = "edidatabase";
            this.gridColumnDatabase.Name = "gridColumnDatabase";
            this.gridColumnDatabase.OptionsColumn.AllowEdit = false;
            this.gridColumnDatabase.OptionsColumn.AllowFocus = false;
            this.gridColumnDatabase.OptionsColumn.AllowShowHide = false;
            this.gridColumnDatabase.OptionsColumn.ReadOnly = true;
            this.gridColumnDatabase.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gridColumnDatabase.Visible = true;
            this.gridColumnDatabase.VisibleIndex = 1;
            this.gridColumnDatabase.Width = 109;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AllowFocused = false;
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.ReadOnly = true;
            // 
            // gridColumnType
            // 
            this.gridColumnType.Caption = "Type";
            this.gridColumnType.ColumnEdit = this.repositoryItemTextEdit1;
            this.gridColumnType.FieldName = "editype";
            this.gridColumnType.Name = "gridColumnType";
            this.gridColumnType.OptionsColumn.AllowEdit = false;
            this.gridColumnType.OptionsColumn.AllowFocus = false;
            this.gridColumnType.OptionsColumn.AllowShowHide = false;
            this.gridColumnType.OptionsColumn.ReadOnly = true;
            this.gridColumnType.OptionsFilter.AllowAutoFilter = false;
            this.gridColumnType.OptionsFilter.AllowFilter = false;
            this.gridColumnType.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gridColumnType.Visible = true;
            this.gridColumnType.VisibleIndex = 2;
            this.gridColumnType.Width = 60;
        }
    }
}
