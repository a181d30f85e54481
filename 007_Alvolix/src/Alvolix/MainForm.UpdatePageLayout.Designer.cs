using System;
using System.Windows.Forms;
using System.Drawing;
using System.Management;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

using Alvolix.Properties;

namespace Alvolix
{
    public partial class MainForm
    {
        private void InitializeComponentPart2()
        {
            #region Help ToolTips

            DevExpress.Utils.SuperToolTip tempToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem tempToolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem tempToolTipItem5 = new DevExpress.Utils.ToolTipItem();

            tempToolTip5.AllowHtmlText = DevExpress.Utils.DefaultBoolean.False;
            tempToolTipTitleItem5.Text = "CPU Usage Help";
            tempToolTipItem5.LeftIndent = 6;
            tempToolTipItem5.Text = "A higher \"CPU Usage\" setting consumes more computer resources to speed up the data distribution.";
            tempToolTip5.Items.Add(tempToolTipTitleItem5);
            tempToolTip5.Items.Add(tempToolTipItem5);
            defaultToolTipController1.SetSuperTip(pictureBox30, tempToolTip5);

            #endregion

            this.pictureBox30.TabIndex = 26;
            this.pictureBox30.TabStop = false;

            defaultToolTipController1.SetAllowHtmlText(this.pictureBox3, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox3.Image = Resources.tools2;
            this.pictureBox3.Location = new System.Drawing.Point(8, 13);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(64, 64);
            this.pictureBox3.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox3.TabIndex = 4;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Tag = "MAINICON";

            defaultToolTipController1.SetAllowHtmlText(this.pictureBox1, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox1.Image = Resources.database1;
            this.pictureBox1.Location = new System.Drawing.Point(8, 13);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabStop = false;

            defaultToolTipController1.SetAllowHtmlText(this.pictureBox2, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox2.Image = Resources.user_edit1;
            this.pictureBox2.Location = new System.Drawing.Point(8, 13);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(64, 64);
            this.pictureBox2.TabIndex = 10;
            this.pictureBox2.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabStop = false;

            defaultToolTipController1.SetAllowHtmlText(this.pictureBoxStatusIcon, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBoxStatusIcon.BackColor = Color.Transparent;
            this.pictureBoxStatusIcon.BackgroundImage = Resources.green_button;
            this.pictureBoxStatusIcon.BackgroundImageLayout = ImageLayout.None;
            this.pictureBoxStatusIcon.Location = new System.Drawing.Point(168, 12);
            this.pictureBoxStatusIcon.Name = "pictureBoxStatusIcon";
            this.pictureBoxStatusIcon.Size = new System.Drawing.Size(64, 64);
            this.pictureBoxStatusIcon.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxStatusIcon.TabIndex = 2;
            this.pictureBoxStatusIcon.TabStop = false;

            defaultToolTipController1.SetAllowHtmlText(this.panelFIX_BMAIN, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_BMAIN.AutoSize = true;
            this.panelFIX_BMAIN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_BMAIN.Controls.Add(this.tabControlMain);
            this.panelFIX_BMAIN.Controls.Add(this.lblUpdateMode);
            this.panelFIX_BMAIN.Controls.Add(this.tabTools);
            this.panelFIX_BMAIN.Controls.Add(this.labelControl21);
            this.panelFIX_BMAIN.Controls.Add(this.tabSettings);
            this.panelFIX_BMAIN.Controls.Add(this.subTabSettings);
            this.panelFIX_BMAIN.Controls.Add(this.panelBackgroundLineSettings);
            this.panelFIX_BMAIN.Controls.Add(this.tabInformation);
            this.panelFIX_BMAIN.Controls.Add(this.subTabInformation);
            this.panelFIX_BMAIN.Controls.Add(this.tabUpdate);
            this.panelFIX_BMAIN.Controls.Add(this.panelBackgroundLineSubscription);
            this.panelFIX_BMAIN.Controls.Add(this.tabDatabase);
            this.panelFIX_BMAIN.Controls.Add(this.tabWatchlistLib);
            this.panelFIX_BMAIN.Controls.Add(this.tabIntegration);
            this.panelFIX_BMAIN.Controls.Add(this.subTabRelatedDB);
            this.panelFIX_BMAIN.Controls.Add(this.panelBackgroundLineRelatedDB);
            this.panelFIX_BMAIN.Controls.Add(this.subTabTools);
            this.panelFIX_BMAIN.Controls.Add(this.panelBackgroundLineTools);
            this.panelFIX_BMAIN.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_BMAIN.Location = new System.Drawing.Point(0, 0);
            this.panelFIX_BMAIN.Name = "panelFIX_BMAIN";
            this.panelFIX_BMAIN.Size = new System.Drawing.Size(740, 585);
            this.panelFIX_BMAIN.TabIndex = 18;

            #region PAGE CONTROLS

            // 
            // tabControlMain
            // 
            defaultToolTipController1.SetAllowHtmlText(this.tabControlMain, DevExpress.Utils.DefaultBoolean.Default);
            this.tabControlMain.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right));
            this.tabControlMain.Controls.Add(this.pageUpdate);
            this.tabControlMain.Controls.Add(this.pageSettingMain);
            this.tabControlMain.Controls.Add(this.pageOtherDatabases);
            this.tabControlMain.Controls.Add(this.pageSettingCompUsage);
            this.tabControlMain.Controls.Add(this.pageSettingUpdate);
            this.tabControlMain.Controls.Add(this.pageSettingProgRun);
            this.tabControlMain.Controls.Add(this.pageSettingsLogin);
            this.tabControlMain.Controls.Add(this.pageDatabase);
            this.tabControlMain.Controls.Add(this.pageInformation);
            this.tabControlMain.Controls.Add(this.pageSubs);
            this.tabControlMain.Controls.Add(this.pageSettingManualProxy);
            this.tabControlMain.Controls.Add(this.pageSettingsBaloonTips);
            this.tabControlMain.Controls.Add(this.pageExchanges);            
            this.tabControlMain.Controls.Add(this.pageEditions);
            this.tabControlMain.Controls.Add(this.pageHolidays);
            this.tabControlMain.Controls.Add(this.pageMktStkTZ);
            this.tabControlMain.Controls.Add(this.pageExchangeDetail);
            this.tabControlMain.Controls.Add(this.pageWatchlistLib);
            this.tabControlMain.Controls.Add(this.pageSubRelatedDB1);
            this.tabControlMain.Controls.Add(this.tabDiagnostics);
            this.tabControlMain.Controls.Add(this.tabDbLoc);
            this.tabControlMain.Controls.Add(this.pageTools);
            this.tabControlMain.Controls.Add(this.pageSubToolsExportTasks);
            this.tabControlMain.Controls.Add(this.pageSettSuffix);
            this.tabControlMain.Location = new System.Drawing.Point(165, 78);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(576, 505);
            this.tabControlMain.TabIndex = 22;
            // 
            // pageUpdate
            // 
            defaultToolTipController1.SetAllowHtmlText(this.pageUpdate, DevExpress.Utils.DefaultBoolean.Default);
            this.pageUpdate.BackColor = System.Drawing.SystemColors.Control;
            this.pageUpdate.Controls.Add(this.panelFIX_UPDATE);
            this.pageUpdate.Location = new System.Drawing.Point(4, 22);
            this.pageUpdate.Name = "pageUpdate";
            this.pageUpdate.Size = new System.Drawing.Size(568, 479);
            this.pageUpdate.TabIndex = 1;
            this.pageUpdate.Text = "update";
            // 
            // panelFIX_UPDATE
            // 
            defaultToolTipController1.SetAllowHtmlText(this.panelFIX_UPDATE, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_UPDATE.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_UPDATE.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.panelFIX_UPDATE.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_UPDATE.Controls.Add(this.splitContainer1);
            this.panelFIX_UPDATE.Controls.Add(this.grpUpdateInformation);
            this.panelFIX_UPDATE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_UPDATE.Location = new System.Drawing.Point(0, 0);
            this.panelFIX_UPDATE.Name = "panelFIX_UPDATE";
            this.panelFIX_UPDATE.Size = new System.Drawing.Size(568, 479);
            this.panelFIX_UPDATE.TabIndex = 0;

            defaultToolTipController1.SetAllowHtmlText(this.splitContainer1, DevExpress.Utils.DefaultBoolean.Default);
            this.splitContainer1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right));
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.Location = new Point(5, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;

            #region SplitterPanel1
            defaultToolTipController1.SetAllowHtmlText(this.splitContainer1.Panel1, DevExpress.Utils.DefaultBoolean.Default);
            this.splitContainer1.Panel1.Controls.Add(this.groupStatusTop);
            this.splitContainer1.Panel1MinSize = 90;
            #endregion

            #region SplitterPanel2
            defaultToolTipController1.SetAllowHtmlText(this.splitContainer1.Panel2, DevExpress.Utils.DefaultBoolean.Default);
            this.splitContainer1.Panel2.Controls.Add(this.grpServiceStatus);
            this.splitContainer1.Panel2MinSize = 90;
            #endregion
            this.splitContainer1.Size = new Size(560, 294);
            this.splitContainer1.SplitterDistance = 100;
            this.splitContainer1.TabIndex = 16;

            // 
            // groupStatusTop
            // 

            this.groupStatusTop.Controls.Add(this.htmlSystemInfo);
            this.groupStatusTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupStatusTop.Location = new System.Drawing.Point(0, 0);
            this.groupStatusTop.LookAndFeel.SkinName = "Office 2010 Blue";
            this.groupStatusTop.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupStatusTop.Name = "groupStatusTop";
            this.groupStatusTop.Size = new System.Drawing.Size(560, 100);
            this.groupStatusTop.TabIndex = 6;
            this.groupStatusTop.Text = "System Information";
            this.groupStatusTop.ToolTipController = defaultToolTipController1.DefaultController;

            // 
            // grpServiceStatus
            // 
            this.grpServiceStatus.Controls.Add(this.labelHtmlBulletinsArchive);
            this.grpServiceStatus.Controls.Add(this.labelHtmlVersionChangeLog);
            this.grpServiceStatus.Controls.Add(this.labelHtmlEditionsReport);
            this.grpServiceStatus.Controls.Add(this.htmlScheduleInformation2);
            this.grpServiceStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpServiceStatus.Location = new System.Drawing.Point(0, 0);
            this.grpServiceStatus.LookAndFeel.SkinName = "Office 2010 Blue";
            this.grpServiceStatus.LookAndFeel.UseDefaultLookAndFeel = false;
            this.grpServiceStatus.Name = "grpServiceStatus";
            this.grpServiceStatus.Size = new System.Drawing.Size(560, 190);
            this.grpServiceStatus.TabIndex = 8;
            this.grpServiceStatus.Text = "Service Information";
            this.grpServiceStatus.ToolTipController = defaultToolTipController1.DefaultController;
            // 
            // labelHtmlBulletinsArchive
            // 
            this.labelHtmlBulletinsArchive.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.labelHtmlBulletinsArchive.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline);
            this.labelHtmlBulletinsArchive.Appearance.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelHtmlBulletinsArchive.Appearance.Options.UseFont = true;
            this.labelHtmlBulletinsArchive.Appearance.Options.UseForeColor = true;
            this.labelHtmlBulletinsArchive.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelHtmlBulletinsArchive.Location = new System.Drawing.Point(191, 2);
            this.labelHtmlBulletinsArchive.Name = "labelHtmlBulletinsArchive";
            this.labelHtmlBulletinsArchive.Size = new System.Drawing.Size(78, 13);
            this.labelHtmlBulletinsArchive.TabIndex = 31;
            this.labelHtmlBulletinsArchive.Text = "Bulletins Archive";
            this.labelHtmlBulletinsArchive.Click += new System.EventHandler(this.labelHtmlBulletinsArchive_Click);
            // 
            // labelHtmlVersionChangeLog
            // 
            this.labelHtmlVersionChangeLog.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.labelHtmlVersionChangeLog.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline);
            this.labelHtmlVersionChangeLog.Appearance.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelHtmlVersionChangeLog.Appearance.Options.UseFont = true;
            this.labelHtmlVersionChangeLog.Appearance.Options.UseForeColor = true;
            this.labelHtmlVersionChangeLog.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelHtmlVersionChangeLog.Location = new System.Drawing.Point(434, 3);
            this.labelHtmlVersionChangeLog.Name = "labelHtmlVersionChangeLog";
            this.labelHtmlVersionChangeLog.Size = new System.Drawing.Size(95, 13);
            this.labelHtmlVersionChangeLog.TabIndex = 30;
            this.labelHtmlVersionChangeLog.Text = "Version Change Log";
            this.labelHtmlVersionChangeLog.Click += new System.EventHandler(this.labelHtmlVersionChangeLog_Click);
            // 
            // labelHtmlEditionsReport
            // 
            this.labelHtmlEditionsReport.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.labelHtmlEditionsReport.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline);
            this.labelHtmlEditionsReport.Appearance.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelHtmlEditionsReport.Appearance.Options.UseFont = true;
            this.labelHtmlEditionsReport.Appearance.Options.UseForeColor = true;
            this.labelHtmlEditionsReport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelHtmlEditionsReport.Location = new System.Drawing.Point(308, 3);
            this.labelHtmlEditionsReport.Name = "labelHtmlEditionsReport";
            this.labelHtmlEditionsReport.Size = new System.Drawing.Size(73, 13);
            this.labelHtmlEditionsReport.TabIndex = 29;
            this.labelHtmlEditionsReport.Text = "Editions Report";
            this.labelHtmlEditionsReport.Click += new System.EventHandler(this.labelHtmlEditionsReport_Click);
            // 
            // htmlScheduleInformation2
            // 
            defaultToolTipController1.SetAllowHtmlText(this.htmlScheduleInformation2, DevExpress.Utils.DefaultBoolean.Default);
            this.htmlScheduleInformation2.BackColor = System.Drawing.SystemColors.Window;
            this.htmlScheduleInformation2.DefaultComposeSettings.BackColor = System.Drawing.Color.White;
            this.htmlScheduleInformation2.DefaultComposeSettings.DefaultFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.htmlScheduleInformation2.DefaultComposeSettings.Enabled = true;
            this.htmlScheduleInformation2.DefaultComposeSettings.ForeColor = System.Drawing.Color.Black;
            this.htmlScheduleInformation2.DefaultPreamble = onlyconnect.EncodingType.UTF8;
            this.htmlScheduleInformation2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.htmlScheduleInformation2.DocumentEncoding = onlyconnect.EncodingType.Unicode;
            this.htmlScheduleInformation2.IsActivationEnabled = false;
            this.htmlScheduleInformation2.IsActiveContentEnabled = false;
            this.htmlScheduleInformation2.Location = new System.Drawing.Point(2, 21);
            this.htmlScheduleInformation2.Name = "htmlScheduleInformation2";
            this.htmlScheduleInformation2.SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.htmlScheduleInformation2.SelectionBackColor = System.Drawing.Color.Empty;
            this.htmlScheduleInformation2.SelectionBullets = false;
            this.htmlScheduleInformation2.SelectionFont = null;
            this.htmlScheduleInformation2.SelectionForeColor = System.Drawing.Color.Empty;
            this.htmlScheduleInformation2.SelectionNumbering = false;
            this.htmlScheduleInformation2.Size = new System.Drawing.Size(556, 167);
            this.htmlScheduleInformation2.TabIndex = 24;
            this.htmlScheduleInformation2.Text = "htmlEditor1";
            this.htmlScheduleInformation2.ReadyStateChanged += new onlyconnect.ReadyStateChangedHandler(this.HtmlPanelsReadyStateChanged);
            this.htmlScheduleInformation2.BeforeNavigate += new onlyconnect.BeforeNavigateEventHandler(this.htmlScheduleInformation2_BeforeNavigate);

            #endregion

            #region Update Information
            // 
            // grpUpdateInformation
            // 
            defaultToolTipController1.SetAllowHtmlText(this.grpUpdateInformation, DevExpress.Utils.DefaultBoolean.Default);
            this.grpUpdateInformation.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.grpUpdateInformation.Controls.Add(this.labelControl78);
            this.grpUpdateInformation.Controls.Add(this.labelControl68);
            this.grpUpdateInformation.Controls.Add(this.labelControl14);
            this.grpUpdateInformation.Controls.Add(this.btnUpdate);
            this.grpUpdateInformation.Controls.Add(this.btnSynchronize);
            this.grpUpdateInformation.Controls.Add(this.groupStatusInfo);
            this.grpUpdateInformation.Controls.Add(this.groupUpdateProgress);
            this.grpUpdateInformation.Controls.Add(this.grpSynchronize);
            this.grpUpdateInformation.Location = new System.Drawing.Point(5, 300);
            this.grpUpdateInformation.LookAndFeel.SkinName = "Office 2010 Blue";
            this.grpUpdateInformation.LookAndFeel.UseDefaultLookAndFeel = false;
            this.grpUpdateInformation.Name = "grpUpdateInformation";
            this.grpUpdateInformation.Size = new System.Drawing.Size(560, 173);
            this.grpUpdateInformation.TabIndex = 15;
            this.grpUpdateInformation.ToolTipController = defaultToolTipController1.DefaultController;
            // 
            // labelControl78
            // 
            this.labelControl78.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.labelControl78.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline);
            this.labelControl78.Appearance.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelControl78.Appearance.Options.UseFont = true;
            this.labelControl78.Appearance.Options.UseForeColor = true;
            this.labelControl78.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelControl78.Location = new System.Drawing.Point(434, 3);
            this.labelControl78.Name = "labelControl78";
            this.labelControl78.Size = new System.Drawing.Size(43, 13);
            this.labelControl78.TabIndex = 29;
            this.labelControl78.Text = "Schedule";
            this.labelControl78.Click += new System.EventHandler(this.labelControl78_Click);
            // 
            // labelControl68
            // 
            this.labelControl68.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.labelControl68.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline);
            this.labelControl68.Appearance.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelControl68.Appearance.Options.UseFont = true;
            this.labelControl68.Appearance.Options.UseForeColor = true;
            this.labelControl68.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelControl68.Location = new System.Drawing.Point(308, 3);
            this.labelControl68.Name = "labelControl68";
            this.labelControl68.Size = new System.Drawing.Size(64, 13);
            this.labelControl68.TabIndex = 28;
            this.labelControl68.Text = "Update Mode";
            this.labelControl68.Click += new System.EventHandler(this.labelControl68_Click);
            // 
            // labelControl14
            // 
            this.labelControl14.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(57)))), ((int)(((byte)(91)))));
            this.labelControl14.Appearance.Options.UseForeColor = true;
            this.labelControl14.Cursor = Cursors.Default;
            this.labelControl14.Location = new System.Drawing.Point(WM_SETREDRAW, 3);
            this.labelControl14.Name = "labelControl14";
            this.labelControl14.Size = new System.Drawing.Size(94, 13);
            this.labelControl14.TabIndex = 27;
            this.labelControl14.Text = "Update Information";
            this.labelControl14.Click += new System.EventHandler(this.labelControl14_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnUpdate.Appearance.Options.UseTextOptions = true;
            this.btnUpdate.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.btnUpdate.ImageOptions.Image = Resources.globe_down3;
            this.btnUpdate.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.btnUpdate.Location = new System.Drawing.Point(454, 26);
            this.btnUpdate.LookAndFeel.SkinName = "Office 2010 Blue";
            this.btnUpdate.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(101, 72);
            this.btnUpdate.TabIndex = 5;
            this.btnUpdate.Text = "Check for Updates";
            // 
            // btnSynchronize
            // 
            this.btnSynchronize.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnSynchronize.Appearance.Options.UseTextOptions = true;
            this.btnSynchronize.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.btnSynchronize.ImageOptions.Image = Resources.database_down2;
            this.btnSynchronize.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.btnSynchronize.Location = new System.Drawing.Point(454, 106);
            this.btnSynchronize.LookAndFeel.SkinName = "Office 2010 Blue";
            this.btnSynchronize.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnSynchronize.Name = "btnSynchronize";
            this.btnSynchronize.Size = new System.Drawing.Size(101, 51);
            this.btnSynchronize.TabIndex = 10;
            this.btnSynchronize.Text = "Synchronize";
            // 
            // groupStatusInfo
            // 
            this.groupStatusInfo.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.groupStatusInfo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.groupStatusInfo.Controls.Add(this.lblUpdateLastUpdateList);
            this.groupStatusInfo.Controls.Add(this.lblUpdateNextUpdateList);
            this.groupStatusInfo.Controls.Add(this.lblUpdateNextUpdate);
            this.groupStatusInfo.Controls.Add(this.lblViewMasterDatabase);
            this.groupStatusInfo.Location = new System.Drawing.Point(5, 25);
            this.groupStatusInfo.LookAndFeel.SkinName = "Office 2010 Blue";
            this.groupStatusInfo.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupStatusInfo.Name = "groupStatusInfo";
            this.groupStatusInfo.ShowCaption = false;
            this.groupStatusInfo.Size = new System.Drawing.Size(443, 73);
            this.groupStatusInfo.TabIndex = 4;
            this.groupStatusInfo.ToolTipController = defaultToolTipController1.DefaultController;

            // 
            // lblUpdateLastUpdateList
            // 
            this.lblUpdateLastUpdateList.Appearance.Options.UseTextOptions = true;
            this.lblUpdateLastUpdateList.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblUpdateLastUpdateList.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.lblUpdateLastUpdateList.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.lblUpdateLastUpdateList.Location = new System.Drawing.Point(19, 56);
            this.lblUpdateLastUpdateList.Name = "lblUpdateLastUpdateList";
            this.lblUpdateLastUpdateList.Size = new System.Drawing.Size(103, 13);
            this.lblUpdateLastUpdateList.TabIndex = 7;
            this.lblUpdateLastUpdateList.Text = "2008/10/10 22:03:03";
            // 
            // lblUpdateNextUpdateList
            // 
            this.lblUpdateNextUpdateList.Appearance.Options.UseTextOptions = true;
            this.lblUpdateNextUpdateList.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblUpdateNextUpdateList.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.lblUpdateNextUpdateList.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.lblUpdateNextUpdateList.Location = new System.Drawing.Point(19, 20);
            this.lblUpdateNextUpdateList.Name = "lblUpdateNextUpdateList";
            this.lblUpdateNextUpdateList.Size = new System.Drawing.Size(144, 13);
            this.lblUpdateNextUpdateList.TabIndex = 3;
            this.lblUpdateNextUpdateList.Text = "Automatic on Server Schedule";
            // 
            // lblUpdateNextUpdate
            // 
            this.lblUpdateNextUpdate.Location = new System.Drawing.Point(6, 3);
            this.lblUpdateNextUpdate.Name = "lblUpdateNextUpdate";
            this.lblUpdateNextUpdate.Size = new System.Drawing.Size(65, 13);
            this.lblUpdateNextUpdate.TabIndex = 2;
            this.lblUpdateNextUpdate.Text = "Next Update:";
            // 
            // lblViewMasterDatabase
            // 
            this.lblViewMasterDatabase.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(57)))), ((int)(((byte)(91)))));
            this.lblViewMasterDatabase.Appearance.Options.UseForeColor = true;
            this.lblViewMasterDatabase.Cursor = Cursors.Arrow;
            this.lblViewMasterDatabase.Location = new System.Drawing.Point(5, 38);
            this.lblViewMasterDatabase.Name = "lblViewMasterDatabase";
            this.lblViewMasterDatabase.Size = new System.Drawing.Size(103, 13);
            this.lblViewMasterDatabase.TabIndex = 9;
            this.lblViewMasterDatabase.Text = "Last Update attempt:";


            // 
            // grpSynchronize
            // 
            this.grpSynchronize.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.grpSynchronize.Controls.Add(this.lblThirdNewDataList);
            this.grpSynchronize.Controls.Add(this.lblThirdDBList);
            this.grpSynchronize.Controls.Add(this.lblThirdDB);
            this.grpSynchronize.Controls.Add(this.lblViewRelatedDatabases);
            this.grpSynchronize.Location = new System.Drawing.Point(5, 106);
            this.grpSynchronize.LookAndFeel.SkinName = "Office 2010 Blue";
            this.grpSynchronize.LookAndFeel.UseDefaultLookAndFeel = false;
            this.grpSynchronize.Name = "grpSynchronize";
            this.grpSynchronize.ShowCaption = false;
            this.grpSynchronize.Size = new System.Drawing.Size(443, 51);
            this.grpSynchronize.TabIndex = WM_SETREDRAW;
            this.grpSynchronize.ToolTipController = defaultToolTipController1.DefaultController;

            // 
            // lblThirdNewDataList
            // 
            this.lblThirdNewDataList.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.lblThirdNewDataList.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(57)))), ((int)(((byte)(91)))));
            this.lblThirdNewDataList.Appearance.Options.UseForeColor = true;
            this.lblThirdNewDataList.Appearance.Options.UseTextOptions = true;
            this.lblThirdNewDataList.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblThirdNewDataList.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.lblThirdNewDataList.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.lblThirdNewDataList.Cursor = Cursors.WaitCursor;
            this.lblThirdNewDataList.Location = new System.Drawing.Point(402, 30);
            this.lblThirdNewDataList.Name = "lblThirdNewDataList";
            this.lblThirdNewDataList.Size = new System.Drawing.Size(13, 13);
            this.lblThirdNewDataList.TabIndex = 7;
            this.lblThirdNewDataList.Text = "No";
            // 
            // lblThirdDBList
            // 
            this.lblThirdDBList.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.lblThirdDBList.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(57)))), ((int)(((byte)(91)))));
            this.lblThirdDBList.Appearance.Options.UseForeColor = true;
            this.lblThirdDBList.Appearance.Options.UseTextOptions = true;
            this.lblThirdDBList.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblThirdDBList.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.lblThirdDBList.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.lblThirdDBList.Location = new System.Drawing.Point(390, 10);
            this.lblThirdDBList.Name = "lblThirdDBList";
            this.lblThirdDBList.Size = new System.Drawing.Size(25, 13);
            this.lblThirdDBList.TabIndex = 3;
            this.lblThirdDBList.Text = "None";
            // 
            // lblThirdDB
            // 
            this.lblThirdDB.Location = new System.Drawing.Point(6, 10);
            this.lblThirdDB.Name = "lblThirdDB";
            this.lblThirdDB.Size = new System.Drawing.Size(55, 13);
            this.lblThirdDB.TabIndex = 2;
            this.lblThirdDB.Text = "Databases:";
            // 
            // lblViewRelatedDatabases
            // 
            this.lblViewRelatedDatabases.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblViewRelatedDatabases.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline);
            this.lblViewRelatedDatabases.Appearance.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblViewRelatedDatabases.Appearance.Options.UseFont = true;
            this.lblViewRelatedDatabases.Appearance.Options.UseForeColor = true;
            this.lblViewRelatedDatabases.Cursor = Cursors.Hand;
            this.lblViewRelatedDatabases.Location = new System.Drawing.Point(6, 30);
            this.lblViewRelatedDatabases.Name = "lblViewRelatedDatabases";
            this.lblViewRelatedDatabases.Size = new System.Drawing.Size(50, 13);
            this.lblViewRelatedDatabases.TabIndex = 12;
            this.lblViewRelatedDatabases.Text = "Last Sync:";
            this.lblViewRelatedDatabases.Click += new System.EventHandler(this.tabRelatedDatabase_Click);


            #endregion

            #region SETTINGS TAB

            #region SETTINGS MAIN
            // 
            // pageSettingMain
            // 
            defaultToolTipController1.SetAllowHtmlText(this.pageSettingMain, DevExpress.Utils.DefaultBoolean.Default);
            this.pageSettingMain.BackColor = System.Drawing.SystemColors.Control;
            this.pageSettingMain.Controls.Add(this.panelFIX_SETT);
            this.pageSettingMain.Location = new System.Drawing.Point(4, 22);
            this.pageSettingMain.Name = "pageSettingMain";
            this.pageSettingMain.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.pageSettingMain.Size = new System.Drawing.Size(568, 479);
            this.pageSettingMain.TabIndex = 0;
            this.pageSettingMain.Text = "set-main";
            this.pageSettingMain.SizeChanged += new System.EventHandler(this.pageSettingMain_SizeChanged);
            // 
            // panelFIX_SETT
            // 
            defaultToolTipController1.SetAllowHtmlText(this.panelFIX_SETT, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_SETT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_SETT.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.panelFIX_SETT.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_SETT.Controls.Add(this.lblStockMarketSuffix);
            this.panelFIX_SETT.Controls.Add(this.picStockMarketSuffex);
            this.panelFIX_SETT.Controls.Add(this.lblDatabaseLocation);
            this.panelFIX_SETT.Controls.Add(this.labelControl34);
            this.panelFIX_SETT.Controls.Add(this.labelControl36);
            this.panelFIX_SETT.Controls.Add(this.labelControl35);
            this.panelFIX_SETT.Controls.Add(this.labelControl66);
            this.panelFIX_SETT.Controls.Add(this.labelControl40);
            this.panelFIX_SETT.Controls.Add(this.labelControl33);
            this.panelFIX_SETT.Controls.Add(this.pictureBox3);
            this.panelFIX_SETT.Controls.Add(this.lblSettings_Info);
            this.panelFIX_SETT.Controls.Add(this.lblSetting_Title);
            this.panelFIX_SETT.Controls.Add(this.pictureBox14);
            this.panelFIX_SETT.Controls.Add(this.pictureBox12);
            this.panelFIX_SETT.Controls.Add(this.pictureBox13);
            this.panelFIX_SETT.Controls.Add(this.picDatabaseLocation);
            this.panelFIX_SETT.Controls.Add(this.picSettProxyConfig);
            this.panelFIX_SETT.Controls.Add(this.pictureBox17);
            this.panelFIX_SETT.Controls.Add(this.pictureBox11);
            this.panelFIX_SETT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_SETT.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_SETT.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.panelFIX_SETT.Name = "panelFIX_SETT";
            this.panelFIX_SETT.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_SETT.TabIndex = 1;

            this.lblStockMarketSuffix.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.lblStockMarketSuffix.Cursor = Cursors.Hand;
            this.lblStockMarketSuffix.Location = new System.Drawing.Point(412, 337);
            this.lblStockMarketSuffix.Name = "lblStockMarketSuffix";
            this.lblStockMarketSuffix.Size = new System.Drawing.Size(62, 26);
            this.lblStockMarketSuffix.TabIndex = 41;
            this.lblStockMarketSuffix.Tag = "2.4";
            this.lblStockMarketSuffix.Text = "Stock Market\r\nSuffixes";
            this.lblStockMarketSuffix.Click += new System.EventHandler(this.PictureBox37_Click);


            // 
            // picStockMarketSuffex
            // 
            defaultToolTipController1.SetAllowHtmlText(this.picStockMarketSuffex, DevExpress.Utils.DefaultBoolean.Default);
            this.picStockMarketSuffex.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.picStockMarketSuffex.Cursor = Cursors.Hand;
            this.picStockMarketSuffex.Image = Resources.tag_blue1;
            this.picStockMarketSuffex.Location = new System.Drawing.Point(410, 267);
            this.picStockMarketSuffex.Name = "picStockMarketSuffex";
            this.picStockMarketSuffex.Size = new System.Drawing.Size(64, 64);
            this.picStockMarketSuffex.TabIndex = 40;
            this.picStockMarketSuffex.TabStop = false;
            this.picStockMarketSuffex.Tag = "2.4";
            this.picStockMarketSuffex.Click += new System.EventHandler(this.PictureBox37_Click);

            this.lblDatabaseLocation.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.lblDatabaseLocation.Cursor = Cursors.Hand;
            this.lblDatabaseLocation.Location = new System.Drawing.Point(401, 203);
            this.lblDatabaseLocation.Margin = new System.Windows.Forms.Padding(3, 3, 35, 3);
            this.lblDatabaseLocation.Name = "lblDatabaseLocation";
            this.lblDatabaseLocation.Size = new System.Drawing.Size(89, 13);
            this.lblDatabaseLocation.TabIndex = 39;
            this.lblDatabaseLocation.Tag = "1.4";
            this.lblDatabaseLocation.Text = "Database Location";
            this.lblDatabaseLocation.Click += new System.EventHandler(picDatabaseLocation_Click);

            this.labelControl34.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.labelControl34.Cursor = Cursors.Hand;
            this.labelControl34.Location = new System.Drawing.Point(187, 203);
            this.labelControl34.Margin = new System.Windows.Forms.Padding(3, 3, 35, 3);
            this.labelControl34.Name = "labelControl34";
            this.labelControl34.Size = new System.Drawing.Size(64, 13);
            this.labelControl34.TabIndex = 27;
            this.labelControl34.Tag = "1.2";
            this.labelControl34.Text = "Update Mode";
            this.labelControl34.Click += new System.EventHandler(this.lblSettUpdateType_Click);

            this.labelControl36.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.labelControl36.Cursor = Cursors.Hand;
            this.labelControl36.Location = new System.Drawing.Point(289, 203);
            this.labelControl36.Margin = new System.Windows.Forms.Padding(3, 3, 35, 3);
            this.labelControl36.Name = "labelControl36";
            this.labelControl36.Size = new System.Drawing.Size(83, 13);
            this.labelControl36.TabIndex = 30;
            this.labelControl36.Tag = "1.3";
            this.labelControl36.Text = "Program Start-up";
            this.labelControl36.Click += new System.EventHandler(this.lblSettProgStart_Click);

            this.labelControl35.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.labelControl35.Cursor = Cursors.Hand;
            this.labelControl35.Location = new System.Drawing.Point(66, 203);
            this.labelControl35.Margin = new System.Windows.Forms.Padding(3, 3, 35, 3);
            this.labelControl35.Name = "labelControl35";
            this.labelControl35.Size = new System.Drawing.Size(64, 13);
            this.labelControl35.TabIndex = 31;
            this.labelControl35.Tag = "1.1";
            this.labelControl35.Text = "Log-in Details";
            this.labelControl35.Click += new System.EventHandler(this.lblSettUserNamePass_Click);

            this.labelControl66.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.labelControl66.Cursor = Cursors.Hand;
            this.labelControl66.Location = new System.Drawing.Point(62, 337);
            this.labelControl66.Name = "labelControl66";
            this.labelControl66.Size = new System.Drawing.Size(54, 13);
            this.labelControl66.TabIndex = 35;
            this.labelControl66.Tag = "2.1";
            this.labelControl66.Text = "Connection";
            this.labelControl66.Click += new System.EventHandler(this.picSettProxyConfig_Click);

            this.labelControl40.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.labelControl40.Cursor = Cursors.Hand;
            this.labelControl40.Location = new System.Drawing.Point(205, 337);
            this.labelControl40.Name = "labelControl40";
            this.labelControl40.Size = new System.Drawing.Size(28, 13);
            this.labelControl40.TabIndex = 33;
            this.labelControl40.Tag = "2.2";
            this.labelControl40.Text = "Alerts";
            this.labelControl40.Click += new System.EventHandler(this.lblSettBalloonTips_Click);

            this.labelControl33.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.labelControl33.Cursor = Cursors.Hand;
            this.labelControl33.Location = new System.Drawing.Point(300, 337);
            this.labelControl33.Name = "labelControl33";
            this.labelControl33.Size = new System.Drawing.Size(61, 13);
            this.labelControl33.TabIndex = 26;
            this.labelControl33.Tag = "2.3";
            this.labelControl33.Text = "Performance";
            this.labelControl33.Click += new System.EventHandler(this.lblSettCompUsage_Click);

            this.lblSettings_Info.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.lblSettings_Info.AutoSizeMode = LabelAutoSizeMode.Vertical;
            this.lblSettings_Info.Location = new System.Drawing.Point(78, 37);
            this.lblSettings_Info.Name = "lblSettings_Info";
            this.lblSettings_Info.Size = new System.Drawing.Size(473, 39);
            this.lblSettings_Info.TabIndex = 6;
            this.lblSettings_Info.Tag = "MESSAGE";
            this.lblSettings_Info.Text = "Changes to settings are saved automatically.\r\n\r\nChanges to certain critical sett" +
    "ings cannot be made whilst an Update is underway.";

            this.lblSetting_Title.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.lblSetting_Title.Appearance.Options.UseFont = true;
            this.lblSetting_Title.Location = new System.Drawing.Point(78, 13);
            this.lblSetting_Title.Name = "lblSetting_Title";
            this.lblSetting_Title.Size = new System.Drawing.Size(67, 19);
            this.lblSetting_Title.TabIndex = 5;
            this.lblSetting_Title.Tag = "TITLE";
            this.lblSetting_Title.Text = "Settings";

            defaultToolTipController1.SetAllowHtmlText(this.pictureBox14, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox14.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.pictureBox14.Cursor = Cursors.Hand;
            this.pictureBox14.Image = Resources.user_edit1;
            this.pictureBox14.Location = new System.Drawing.Point(66, 133);
            this.pictureBox14.Name = "pictureBox14";
            this.pictureBox14.Size = new System.Drawing.Size(64, 64);
            this.pictureBox14.TabIndex = 29;
            this.pictureBox14.TabStop = false;
            this.pictureBox14.Tag = "1.1";
            this.pictureBox14.Click += new System.EventHandler(this.lblSettUserNamePass_Click);

            defaultToolTipController1.SetAllowHtmlText(this.pictureBox12, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox12.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.pictureBox12.Cursor = Cursors.Hand;
            this.pictureBox12.Image = Resources.globe_process1;
            this.pictureBox12.Location = new System.Drawing.Point(187, 133);
            this.pictureBox12.Name = "pictureBox12";
            this.pictureBox12.Size = new System.Drawing.Size(64, 64);
            this.pictureBox12.TabIndex = 24;
            this.pictureBox12.TabStop = false;
            this.pictureBox12.Tag = "1.2";
            this.pictureBox12.Click += new System.EventHandler(this.lblSettUpdateType_Click);

            defaultToolTipController1.SetAllowHtmlText(this.pictureBox13, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox13.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.pictureBox13.Cursor = Cursors.Hand;
            this.pictureBox13.Image = Resources.folder_process;
            this.pictureBox13.Location = new System.Drawing.Point(298, 133);
            this.pictureBox13.Name = "pictureBox13";
            this.pictureBox13.Size = new System.Drawing.Size(64, 64);
            this.pictureBox13.TabIndex = 28;
            this.pictureBox13.TabStop = false;
            this.pictureBox13.Tag = "1.3";
            this.pictureBox13.Click += new System.EventHandler(this.lblSettProgStart_Click);

            defaultToolTipController1.SetAllowHtmlText(this.picDatabaseLocation, DevExpress.Utils.DefaultBoolean.Default);
            this.picDatabaseLocation.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.picDatabaseLocation.Cursor = Cursors.Hand;
            this.picDatabaseLocation.Image = Resources.database_search1;
            this.picDatabaseLocation.Location = new System.Drawing.Point(410, 133);
            this.picDatabaseLocation.Name = "picDatabaseLocation";
            this.picDatabaseLocation.Size = new System.Drawing.Size(64, 64);
            this.picDatabaseLocation.TabIndex = 38;
            this.picDatabaseLocation.TabStop = false;
            this.picDatabaseLocation.Tag = "1.4";
            this.picDatabaseLocation.Click += new System.EventHandler(this.picDatabaseLocation_Click);

            defaultToolTipController1.SetAllowHtmlText(this.picSettProxyConfig, DevExpress.Utils.DefaultBoolean.Default);
            this.picSettProxyConfig.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.picSettProxyConfig.Cursor = Cursors.Hand;
            this.picSettProxyConfig.Image = Resources.users_comments65;
            this.picSettProxyConfig.Location = new System.Drawing.Point(54, 267);
            this.picSettProxyConfig.Name = "picSettProxyConfig";
            this.picSettProxyConfig.Size = new System.Drawing.Size(64, 64);
            this.picSettProxyConfig.TabIndex = 34;
            this.picSettProxyConfig.TabStop = false;
            this.picSettProxyConfig.Tag = "2.1";
            this.picSettProxyConfig.Click += new System.EventHandler(this.picSettProxyConfig_Click);

            defaultToolTipController1.SetAllowHtmlText(this.pictureBox17, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox17.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.pictureBox17.Cursor = Cursors.Hand;
            this.pictureBox17.Image = Resources.comment;
            this.pictureBox17.Location = new System.Drawing.Point(187, 267);
            this.pictureBox17.Name = "pictureBox17";
            this.pictureBox17.Size = new System.Drawing.Size(64, 64);
            this.pictureBox17.TabIndex = 32;
            this.pictureBox17.TabStop = false;
            this.pictureBox17.Tag = "2.2";
            this.pictureBox17.Click += new System.EventHandler(this.lblSettBalloonTips_Click);

            defaultToolTipController1.SetAllowHtmlText(this.pictureBox11, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox11.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.pictureBox11.Cursor = Cursors.Hand;
            this.pictureBox11.Image = Resources.computer_process1;
            this.pictureBox11.Location = new System.Drawing.Point(298, 267);
            this.pictureBox11.Name = "pictureBox11";
            this.pictureBox11.Size = new System.Drawing.Size(64, 64);
            this.pictureBox11.TabIndex = 21;
            this.pictureBox11.TabStop = false;
            this.pictureBox11.Tag = "2.3";
            this.pictureBox11.Click += new System.EventHandler(this.lblSettCompUsage_Click);
            #endregion

            #region OTHER DATABASES MAIN

            // 
            // pageOtherDatabases
            // 
            defaultToolTipController1.SetAllowHtmlText(this.pageOtherDatabases, DevExpress.Utils.DefaultBoolean.Default);
            this.pageOtherDatabases.BackColor = System.Drawing.SystemColors.Control;
            this.pageOtherDatabases.Controls.Add(this.panelFIX_INTEGRATION);
            this.pageOtherDatabases.Location = new System.Drawing.Point(4, 22);
            this.pageOtherDatabases.Name = "pageOtherDatabases";
            this.pageOtherDatabases.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.pageOtherDatabases.Size = new System.Drawing.Size(568, 479);
            this.pageOtherDatabases.TabIndex = 2;
            this.pageOtherDatabases.Text = "other-db";
            this.pageOtherDatabases.SizeChanged += new System.EventHandler(this.pageOtherDatabases_SizeChanged);
            // 
            // panelFIX_INTEGRATION
            // 
            defaultToolTipController1.SetAllowHtmlText(this.panelFIX_INTEGRATION, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_INTEGRATION.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_INTEGRATION.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.panelFIX_INTEGRATION.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_INTEGRATION.Controls.Add(this.galleryThirdParty);
            this.panelFIX_INTEGRATION.Controls.Add(this.pictureBox6);
            this.panelFIX_INTEGRATION.Controls.Add(this.labelControl24);
            this.panelFIX_INTEGRATION.Controls.Add(this.labelControl25);
            this.panelFIX_INTEGRATION.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_INTEGRATION.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_INTEGRATION.Name = "panelFIX_INTEGRATION";
            this.panelFIX_INTEGRATION.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_INTEGRATION.TabIndex = 1;
            //
            // galleryThirdParty
            //
            this.galleryThirdParty.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.galleryThirdParty.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // galleryControlClient1
            this.galleryThirdParty.Controls.Add(this.galleryControlClient1);
            this.galleryThirdParty.Gallery.BackColor = System.Drawing.Color.Transparent;
            this.galleryThirdParty.Gallery.DistanceBetweenItems = 15;
            this.galleryThirdParty.Gallery.ShowGroupCaption = false;
            this.galleryThirdParty.Gallery.ShowScrollBar = DevExpress.XtraBars.Ribbon.Gallery.ShowScrollBar.Hover;
            this.galleryThirdParty.Location = new System.Drawing.Point(29, 83);
            this.galleryThirdParty.Name = "galleryThirdParty";
            this.galleryThirdParty.Size = new System.Drawing.Size(520, 370);
            this.galleryThirdParty.TabIndex = 104;
            this.galleryThirdParty.Text = "galleryControl1";

            #endregion
            #endregion
        }
    }
}
