/*
 * Sets the layout, tooltips and event handlers for the database, information, subscriptions and
 * proxy settings pages.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace Alvolix
{

    public partial class MainForm : Form
    {
     
        #region InitializeComponent()

        /// <summary>
        /// Every control field used here must already be instantiated, or the property assignments
        /// throw.
        /// </summary>
        private void InitializeComponentPart4()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            this.btnCleanupDatabase.TabIndex = 24;
            this.btnCleanupDatabase.Text = "Cleanup";
            this.btnCleanupDatabase.ToolTip = "Click Cleanup to remove redundant databases.";
            this.btnCleanupDatabase.Click += new System.EventHandler(this.btnCleanupDatabase_Click);

            this.defaultToolTipController1.SetAllowHtmlText(this.picMasterDBHelp, DevExpress.Utils.DefaultBoolean.Default);
            this.picMasterDBHelp.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.picMasterDBHelp.Image = ((System.Drawing.Image)(resources.GetObject("picMasterDBHelp.Image")));
            this.picMasterDBHelp.Location = new System.Drawing.Point(530, 59);
            this.picMasterDBHelp.Name = "picMasterDBHelp";
            this.picMasterDBHelp.Size = new System.Drawing.Size(24, 24);
            this.picMasterDBHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            superToolTip7.AllowHtmlText = DevExpress.Utils.DefaultBoolean.False;
            toolTipTitleItem5.Text = "Database Help";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "To replace a database marked as “Corrupt”, tick the database and then click Downlo" +
    "ad.";
            superToolTip7.Items.Add(toolTipTitleItem5);
            superToolTip7.Items.Add(toolTipItem5);
            this.defaultToolTipController1.SetSuperTip(this.picMasterDBHelp, superToolTip7);
            this.picMasterDBHelp.TabIndex = 23;
            this.picMasterDBHelp.TabStop = false;
            this.btnBrowseForDB.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnBrowseForDB.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnBrowseForDB.ImageOptions.Image")));
            this.btnBrowseForDB.Location = new System.Drawing.Point(338, 6);
            this.btnBrowseForDB.LookAndFeel.SkinName = "Office 2010 Blue";
            this.btnBrowseForDB.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnBrowseForDB.Name = "btnBrowseForDB";
            this.btnBrowseForDB.Size = new System.Drawing.Size(214, 21);
            this.btnBrowseForDB.TabIndex = 20;
            this.btnBrowseForDB.Text = "Move Database (experimental)";
            this.btnBrowseForDB.Visible = false;
            this.btnBrowseForDB.Click += new System.EventHandler(this.btnBrowseForDB_Click);

            this.btnDBDelete.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left))));
            this.btnDBDelete.Enabled = false;
            this.btnDBDelete.ImageOptions.Image = ((System.Drawing.Image)(Alvolix.Properties.Resources.delete));
            this.btnDBDelete.Location = new System.Drawing.Point(140, 427);
            this.btnDBDelete.LookAndFeel.SkinName = "Office 2010 Blue";
            this.btnDBDelete.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnDBDelete.Name = "btnDBDelete";
            this.btnDBDelete.Size = new System.Drawing.Size(108, 21);
            this.btnDBDelete.TabIndex = 22;
            this.btnDBDelete.Text = "Delete";
            this.btnDBDelete.Visible = false;
            this.btnDBDelete.Click += new System.EventHandler(this.btnDBDelete_Click);

            this.btnDBPause.Anchor = ((AnchorStyles)((AnchorStyles.Bottom)));
            this.btnDBPause.Enabled = false;
            this.btnDBPause.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDBPause.ImageOptions.Image")));
            this.btnDBPause.Location = new System.Drawing.Point(227, 444);
            this.btnDBPause.LookAndFeel.SkinName = "Office 2010 Blue";
            this.btnDBPause.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnDBPause.Name = "btnDBPause";
            this.btnDBPause.Size = new System.Drawing.Size(108, 21);
            this.btnDBPause.TabIndex = 21;
            this.btnDBPause.Text = "Pause/Unpause";
            this.btnDBPause.Click += new System.EventHandler(this.btnDBPause_Click);

            this.btnDBDownload.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left))));
            this.btnDBDownload.Enabled = false;
            this.btnDBDownload.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDBDownload.ImageOptions.Image")));
            this.btnDBDownload.Location = new System.Drawing.Point(8, 444);
            this.btnDBDownload.LookAndFeel.SkinName = "Office 2010 Blue";
            this.btnDBDownload.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnDBDownload.Name = "btnDBDownload";
            this.btnDBDownload.Size = new System.Drawing.Size(108, 21);
            this.btnDBDownload.TabIndex = 20;
            this.btnDBDownload.Text = "Download";
            this.btnDBDownload.Click += new System.EventHandler(this.btnDBDownload_Click);

            this.gridControlDatabases.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left)
            | AnchorStyles.Right))));
            this.gridControlDatabases.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.gridControlDatabases.Location = new System.Drawing.Point(8, 131);
            this.gridControlDatabases.LookAndFeel.SkinName = "Office 2010 Blue";
            this.gridControlDatabases.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControlDatabases.MainView = this.gridViewDBInfo;
            this.gridControlDatabases.Name = "gridControlDatabases";
            this.gridControlDatabases.ContextMenuStrip = this.mnuDatabase;
            this.gridControlDatabases.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repCheckBoxActive,
            this.repositoryItemHyperLinkEdit1,
            this.repTextUneditable,
            this.repCheckBoxDisabled});
            this.gridControlDatabases.Size = new System.Drawing.Size(545, 307);
            this.gridControlDatabases.TabIndex = 2;
            this.gridControlDatabases.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDBInfo});

            this.gridViewDBInfo.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colActive,
            this.colFinalOnly,
            this.colDatabase,
            this.colState,
            this.colLastDate,
            this.colLastEdition,
            this.colHyperlinkAction,
            this.colOriginalName,
            this.colisvaliddb,
            this.colExtent,
            this.colSelected});
            this.gridViewDBInfo.FocusRectStyle = DrawFocusRectStyle.None;
            this.gridViewDBInfo.GridControl = this.gridControlDatabases;
            this.gridViewDBInfo.Name = "gridViewDBInfo";
            this.gridViewDBInfo.OptionsCustomization.AllowFilter = false;
            this.gridViewDBInfo.OptionsCustomization.AllowGroup = false;
            this.gridViewDBInfo.OptionsMenu.EnableColumnMenu = false;
            this.gridViewDBInfo.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewDBInfo.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewDBInfo.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewDBInfo.OptionsView.ShowGroupPanel = false;
            this.gridViewDBInfo.OptionsView.ShowIndicator = false;
            this.gridViewDBInfo.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colDatabase, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewDBInfo.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridViewDBInfo_RowCellStyle);
            this.gridViewDBInfo.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewDBInfo_CustomRowCellEdit);

            this.colActive.Caption = "Active";
            this.colActive.FieldName = "isactive";
            this.colActive.Name = "colActive";
            this.colActive.OptionsColumn.AllowShowHide = false;

            this.colFinalOnly.Caption = "Final only";
            this.colFinalOnly.ColumnEdit = this.repCheckBoxActive;
            this.colFinalOnly.FieldName = "finalonly";
            this.colFinalOnly.Name = "colFinalOnly";
            this.colFinalOnly.OptionsColumn.AllowShowHide = false;
            this.colFinalOnly.OptionsColumn.ReadOnly = true;
            this.colFinalOnly.Width = 74;

            this.repCheckBoxActive.AppearanceReadOnly.BackColor = System.Drawing.Color.Yellow;
            this.repCheckBoxActive.AppearanceReadOnly.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.repCheckBoxActive.AppearanceReadOnly.Options.UseBackColor = true;
            this.repCheckBoxActive.AutoHeight = false;
            this.repCheckBoxActive.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
            this.repCheckBoxActive.Name = "repCheckBoxActive";
            this.repCheckBoxActive.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Grayed;
            this.repCheckBoxActive.ValueGrayed = false;
            this.repCheckBoxActive.EditValueChanged += new System.EventHandler(this.repCheckBoxActive_EditValueChanged);
            this.repCheckBoxActive.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.repCheckBoxActive_EditValueChanging);

            this.colDatabase.Caption = "Database List";
            this.colDatabase.ColumnEdit = this.repTextUneditable;
            this.colDatabase.FieldName = "database";
            this.colDatabase.Name = "colDatabase";
            this.colDatabase.OptionsColumn.AllowEdit = false;
            this.colDatabase.OptionsColumn.AllowFocus = false;
            this.colDatabase.OptionsColumn.AllowShowHide = false;
            this.colDatabase.OptionsColumn.ReadOnly = true;
            this.colDatabase.ToolTip = "Shows the database name.";
            this.colDatabase.Visible = true;
            this.colDatabase.VisibleIndex = 1;
            this.colDatabase.Width = 160;

            this.repTextUneditable.AllowFocused = false;
            this.repTextUneditable.AutoHeight = false;
            this.repTextUneditable.Name = "repTextUneditable";
            this.repTextUneditable.ReadOnly = true;

            this.colState.Caption = "State";
            this.colState.ColumnEdit = this.repTextUneditable;
            this.colState.FieldName = "dbstate";
            this.colState.Name = "colState";
            this.colState.OptionsColumn.AllowEdit = false;
            this.colState.OptionsColumn.AllowFocus = false;
            this.colState.OptionsColumn.AllowShowHide = false;
            this.colState.OptionsColumn.ReadOnly = true;
            this.colState.ToolTip = "Possible states are - “Active”, “Paused”, “Corrupt” or “Missing”.";
            this.colState.Visible = true;
            this.colState.VisibleIndex = 3;
            this.colState.Width = 111;

            this.colLastDate.Caption = "Last Date";
            this.colLastDate.ColumnEdit = this.repTextUneditable;
            this.colLastDate.FieldName = "lastdate";
            this.colLastDate.Name = "colLastDate";
            this.colLastDate.OptionsColumn.AllowEdit = false;
            this.colLastDate.OptionsColumn.AllowFocus = false;
            this.colLastDate.OptionsColumn.AllowShowHide = false;
            this.colLastDate.OptionsColumn.ReadOnly = true;
            this.colLastDate.Visible = true;
            this.colLastDate.VisibleIndex = 5;
            this.colLastDate.Width = 88;

            this.colLastEdition.Caption = "Last Edition";
            this.colLastEdition.ColumnEdit = this.repTextUneditable;
            this.colLastEdition.FieldName = "lastedition";
            this.colLastEdition.Name = "colLastEdition";
            this.colLastEdition.OptionsColumn.AllowEdit = false;
            this.colLastEdition.OptionsColumn.AllowFocus = false;
            this.colLastEdition.OptionsColumn.AllowShowHide = false;
            this.colLastEdition.OptionsColumn.ReadOnly = true;
            this.colLastEdition.Visible = true;
            this.colLastEdition.VisibleIndex = 4;
            this.colLastEdition.Width = 110;

            this.colHyperlinkAction.ColumnEdit = this.repositoryItemHyperLinkEdit1;
            this.colHyperlinkAction.Name = "colHyperlinkAction";
            this.colHyperlinkAction.OptionsColumn.AllowEdit = false;
            this.colHyperlinkAction.OptionsColumn.AllowFocus = false;
            this.colHyperlinkAction.OptionsColumn.AllowShowHide = false;
            this.colHyperlinkAction.OptionsColumn.ShowCaption = false;
            this.colHyperlinkAction.Width = 148;

            this.repositoryItemHyperLinkEdit1.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.repositoryItemHyperLinkEdit1.AutoHeight = false;
            this.repositoryItemHyperLinkEdit1.Name = "repositoryItemHyperLinkEdit1";
            this.repositoryItemHyperLinkEdit1.NullText = "Get Fresh Database";
            this.repositoryItemHyperLinkEdit1.ReadOnly = true;

            this.colOriginalName.Caption = "Original Name";
            this.colOriginalName.ColumnEdit = this.repTextUneditable;
            this.colOriginalName.FieldName = "originalname";
            this.colOriginalName.Name = "colOriginalName";
            this.colOriginalName.OptionsColumn.AllowShowHide = false;
            this.colOriginalName.OptionsColumn.ReadOnly = true;

            this.colisvaliddb.Caption = "isvaliddb";
            this.colisvaliddb.FieldName = "isvaliddb";
            this.colisvaliddb.Name = "colisvaliddb";
            this.colisvaliddb.OptionsColumn.AllowShowHide = false;

            this.colExtent.Caption = "Extent";
            this.colExtent.FieldName = "dbextent";
            this.colExtent.Name = "colExtent";
            this.colExtent.OptionsColumn.AllowEdit = false;
            this.colExtent.OptionsColumn.AllowShowHide = false;
            this.colExtent.ToolTip = "Identifies the database by the extent of history contained.";
            this.colExtent.UnboundExpression = "Yes";
            this.colExtent.Visible = true;
            this.colExtent.VisibleIndex = 2;
            this.colExtent.Width = 85;

            this.colSelected.ColumnEdit = this.repCheckBoxActive;
            this.colSelected.FieldName = "selected";
            this.colSelected.Name = "colSelected";
            this.colSelected.OptionsColumn.AllowShowHide = false;
            this.colSelected.OptionsColumn.ShowCaption = false;
            this.colSelected.Visible = true;
            this.colSelected.VisibleIndex = 0;
            this.colSelected.Width = 24;

            this.repCheckBoxDisabled.AllowGrayed = true;
            this.repCheckBoxDisabled.AutoHeight = false;
            this.repCheckBoxDisabled.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;
            this.repCheckBoxDisabled.ImageOptions.ImageChecked = ((System.Drawing.Image)(resources.GetObject("repCheckBoxDisabled.ImageOptions.ImageChecked")));
            this.repCheckBoxDisabled.ImageOptions.ImageGrayed = ((System.Drawing.Image)(resources.GetObject("repCheckBoxDisabled.ImageOptions.ImageGrayed")));
            this.repCheckBoxDisabled.ImageOptions.ImageUnchecked = ((System.Drawing.Image)(resources.GetObject("repCheckBoxDisabled.ImageOptions.ImageUnchecked")));
            this.repCheckBoxDisabled.Name = "repCheckBoxDisabled";
            this.repCheckBoxDisabled.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            this.repCheckBoxDisabled.ValueGrayed = false;
            this.repCheckBoxDisabled.ValueUnchecked = true;

            this.labelControl2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.labelControl2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl2.Location = new System.Drawing.Point(78, 38);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(476, 26);
            this.labelControl2.TabIndex = 9;
            this.labelControl2.Text = "The Database List describes individual databases that have been installed on your" +
    " machine or are available for Download.";

            this.groupControl6.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.groupControl6.Controls.Add(this.labelControl32);
            this.groupControl6.Controls.Add(this.lblGoToDatabaseLocation);
            this.groupControl6.Controls.Add(this.lblDatabasePath);
            this.groupControl6.Location = new System.Drawing.Point(8, 85);
            this.groupControl6.LookAndFeel.SkinName = "Office 2010 Blue";
            this.groupControl6.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl6.Name = "groupControl6";
            this.groupControl6.ShowCaption = false;
            this.groupControl6.Size = new System.Drawing.Size(545, 40);
            this.groupControl6.TabIndex = 18;
            this.groupControl6.ToolTipController = this.defaultToolTipController1.DefaultController;

            this.labelControl32.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.labelControl32.Location = new System.Drawing.Point(5, 13);
            this.labelControl32.Name = "labelControl32";
            this.labelControl32.Size = new System.Drawing.Size(60, 16);
            this.labelControl32.TabIndex = 22;
            this.labelControl32.Text = "Location:";

            this.lblGoToDatabaseLocation.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.lblGoToDatabaseLocation.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Underline);
            this.lblGoToDatabaseLocation.Appearance.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblGoToDatabaseLocation.Appearance.Options.UseFont = true;
            this.lblGoToDatabaseLocation.Appearance.Options.UseForeColor = true;
            this.lblGoToDatabaseLocation.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblGoToDatabaseLocation.Location = new System.Drawing.Point(426, 13);
            this.lblGoToDatabaseLocation.Name = "lblGoToDatabaseLocation";
            this.lblGoToDatabaseLocation.Size = new System.Drawing.Size(80, 13);
            this.lblGoToDatabaseLocation.TabIndex = 21;
            this.lblGoToDatabaseLocation.Text = "Change Location";
            this.lblGoToDatabaseLocation.Click += new System.EventHandler(this.picDatabaseLocation_Click);

            this.lblDatabasePath.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.lblDatabasePath.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lblDatabasePath.Location = new System.Drawing.Point(72, 13);
            this.lblDatabasePath.Name = "lblDatabasePath";
            this.lblDatabasePath.Size = new System.Drawing.Size(381, 16);
            this.lblDatabasePath.TabIndex = 0;
            this.lblDatabasePath.Text = "Unknown";

            this.labelControl6.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl6.Appearance.Options.UseFont = true;
            this.labelControl6.Location = new System.Drawing.Point(78, 13);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(77, 19);
            this.labelControl6.TabIndex = 8;
            this.labelControl6.Text = "Database";

            this.defaultToolTipController1.SetAllowHtmlText(this.pageInformation, DevExpress.Utils.DefaultBoolean.Default);
            this.pageInformation.BackColor = System.Drawing.SystemColors.Control;
            this.pageInformation.Controls.Add(this.panelFIX_INFO);
            this.pageInformation.Location = new System.Drawing.Point(4, 22);
            this.pageInformation.Name = "pageInformation";
            this.pageInformation.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.pageInformation.Size = new System.Drawing.Size(568, 479);
            this.pageInformation.TabIndex = 9;
            this.pageInformation.Text = "info";
            this.pageInformation.SizeChanged += new System.EventHandler(this.pageInformation_SizeChanged);

            this.defaultToolTipController1.SetAllowHtmlText(this.panelFIX_INFO, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_INFO.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_INFO.BackColor = System.Drawing.ColorTranslator.FromHtml("#CFDDEE");
            this.panelFIX_INFO.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_INFO.Controls.Add(this.lblDiagnostics);
            this.panelFIX_INFO.Controls.Add(this.picDiagnostics);
            this.panelFIX_INFO.Controls.Add(this.lblWorldClock);
            this.panelFIX_INFO.Controls.Add(this.pictureWorldClock);
            this.panelFIX_INFO.Controls.Add(this.labelActivityLog);
            this.panelFIX_INFO.Controls.Add(this.pictureBoxActivityLog);
            this.panelFIX_INFO.Controls.Add(this.labelControl43);
            this.panelFIX_INFO.Controls.Add(this.pictureBox20);
            this.panelFIX_INFO.Controls.Add(this.labelControl41);
            this.panelFIX_INFO.Controls.Add(this.pictureBox19);
            this.panelFIX_INFO.Controls.Add(this.labelControl20);
            this.panelFIX_INFO.Controls.Add(this.pictureBox18);
            this.panelFIX_INFO.Controls.Add(this.labelControl37);
            this.panelFIX_INFO.Controls.Add(this.pictureBox15);
            this.panelFIX_INFO.Controls.Add(this.pictureBox5);
            this.panelFIX_INFO.Controls.Add(this.labelControl22);
            this.panelFIX_INFO.Controls.Add(this.labelControl23);
            this.panelFIX_INFO.Dock = DockStyle.Fill;
            this.panelFIX_INFO.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_INFO.Name = "panelFIX_INFO";
            this.panelFIX_INFO.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_INFO.TabIndex = 3;

            this.lblDiagnostics.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.lblDiagnostics.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblDiagnostics.Location = new System.Drawing.Point(304, 359);
            this.lblDiagnostics.Name = "lblDiagnostics";
            this.lblDiagnostics.Size = new System.Drawing.Size(54, 13);
            this.lblDiagnostics.TabIndex = 39;
            this.lblDiagnostics.Tag = "2.3";
            this.lblDiagnostics.Text = "Diagnostics";
            this.lblDiagnostics.Click += new System.EventHandler(this.picDiagnostics_Click);

            this.defaultToolTipController1.SetAllowHtmlText(this.picDiagnostics, DevExpress.Utils.DefaultBoolean.Default);
            this.picDiagnostics.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.picDiagnostics.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picDiagnostics.Image = ((System.Drawing.Image)(Alvolix.Properties.Resources.help));
            this.picDiagnostics.Location = new System.Drawing.Point(299, 289);
            this.picDiagnostics.Name = "picDiagnostics";
            this.picDiagnostics.Size = new System.Drawing.Size(64, 64);
            this.picDiagnostics.TabIndex = 38;
            this.picDiagnostics.TabStop = false;
            this.picDiagnostics.Tag = "2.3";
            this.picDiagnostics.Click += new System.EventHandler(this.picDiagnostics_Click);

            this.lblWorldClock.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.lblWorldClock.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblWorldClock.Location = new System.Drawing.Point(305, 187);
            this.lblWorldClock.Name = "lblWorldClock";
            this.lblWorldClock.Size = new System.Drawing.Size(56, 13);
            this.lblWorldClock.TabIndex = 27;
            this.lblWorldClock.Tag = "1.3";
            this.lblWorldClock.Text = "World Clock";
            this.lblWorldClock.Click += new System.EventHandler(this.pictureBox26_Click);

            this.defaultToolTipController1.SetAllowHtmlText(this.pictureWorldClock, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureWorldClock.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.pictureWorldClock.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureWorldClock.Image = ((System.Drawing.Image)(Alvolix.Properties.Resources.globe_search));
            this.pictureWorldClock.Location = new System.Drawing.Point(299, 117);
            this.pictureWorldClock.Name = "pictureWorldClock";
            this.pictureWorldClock.Size = new System.Drawing.Size(64, 64);
            this.pictureWorldClock.TabIndex = 26;
            this.pictureWorldClock.TabStop = false;
            this.pictureWorldClock.Tag = "1.3";
            this.pictureWorldClock.Click += new System.EventHandler(this.pictureBox26_Click);

            this.labelActivityLog.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.labelActivityLog.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelActivityLog.Location = new System.Drawing.Point(53, 187);
            this.labelActivityLog.Name = "labelActivityLog";
            this.labelActivityLog.Size = new System.Drawing.Size(56, 13);
            this.labelActivityLog.TabIndex = 25;
            this.labelActivityLog.Tag = "1.1";
            this.labelActivityLog.Text = "Activity Log";
            this.labelActivityLog.Click += new System.EventHandler(this.pictureBox29_Click);

            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBoxActivityLog, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBoxActivityLog.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.pictureBoxActivityLog.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxActivityLog.Image = ((System.Drawing.Image)(Alvolix.Properties.Resources.page_process));
            this.pictureBoxActivityLog.Location = new System.Drawing.Point(49, 117);
            this.pictureBoxActivityLog.Name = "pictureBoxActivityLog";
            this.pictureBoxActivityLog.Size = new System.Drawing.Size(64, 64);
            this.pictureBoxActivityLog.TabIndex = 24;
            this.pictureBoxActivityLog.TabStop = false;
            this.pictureBoxActivityLog.Tag = "1.1";
            this.pictureBoxActivityLog.Click += new System.EventHandler(this.pictureBox29_Click);

            this.labelControl43.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.labelControl43.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelControl43.Location = new System.Drawing.Point(57, 361);
            this.labelControl43.Name = "labelControl43";
            this.labelControl43.Size = new System.Drawing.Size(40, 13);
            this.labelControl43.TabIndex = 23;
            this.labelControl43.Tag = "2.1";
            this.labelControl43.Text = "Holidays";
            this.labelControl43.Click += new System.EventHandler(this.pictureBox20_Click);

            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox20, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox20.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.pictureBox20.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox20.Image = ((System.Drawing.Image)(Alvolix.Properties.Resources.calendar));
            this.pictureBox20.Location = new System.Drawing.Point(49, 291);
            this.pictureBox20.Name = "pictureBox20";
            this.pictureBox20.Size = new System.Drawing.Size(64, 64);
            this.pictureBox20.TabIndex = 22;
            this.pictureBox20.TabStop = false;
            this.pictureBox20.Tag = "2.1";
            this.pictureBox20.Click += new System.EventHandler(this.pictureBox20_Click);

            this.labelControl41.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.labelControl41.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelControl41.Location = new System.Drawing.Point(183, 187);
            this.labelControl41.Name = "labelControl41";
            this.labelControl41.Size = new System.Drawing.Size(43, 13);
            this.labelControl41.TabIndex = 21;
            this.labelControl41.Tag = "1.2";
            this.labelControl41.Text = "Schedule";
            this.labelControl41.Click += new System.EventHandler(this.pictureBox19_Click);

            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox19, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox19.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.pictureBox19.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox19.Image = ((System.Drawing.Image)(Alvolix.Properties.Resources.editions64));
            this.pictureBox19.Location = new System.Drawing.Point(173, 117);
            this.pictureBox19.Name = "pictureBox19";
            this.pictureBox19.Size = new System.Drawing.Size(64, 64);
            this.pictureBox19.TabIndex = 20;
            this.pictureBox19.TabStop = false;
            this.pictureBox19.Tag = "1.2";
            this.pictureBox19.Click += new System.EventHandler(this.pictureBox19_Click);

            this.labelControl20.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.labelControl20.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelControl20.Location = new System.Drawing.Point(411, 361);
            this.labelControl20.Name = "labelControl20";
            this.labelControl20.Size = new System.Drawing.Size(52, 13);
            this.labelControl20.TabIndex = 19;
            this.labelControl20.Tag = "";
            this.labelControl20.Text = "Exchanges";
            this.labelControl20.Visible = false;
            this.labelControl20.Click += new System.EventHandler(this.pictureBox18_Click);

            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox18, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox18.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.pictureBox18.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox18.Image = ((System.Drawing.Image)(Alvolix.Properties.Resources.exchange64));
            this.pictureBox18.Location = new System.Drawing.Point(405, 291);
            this.pictureBox18.Name = "pictureBox18";
            this.pictureBox18.Size = new System.Drawing.Size(64, 64);
            this.pictureBox18.TabIndex = 18;
            this.pictureBox18.TabStop = false;
            this.pictureBox18.Tag = "";
            this.pictureBox18.Visible = false;
            this.pictureBox18.Click += new System.EventHandler(this.pictureBox18_Click);

            this.labelControl37.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.labelControl37.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelControl37.Location = new System.Drawing.Point(174, 361);
            this.labelControl37.Name = "labelControl37";
            this.labelControl37.Size = new System.Drawing.Size(63, 13);
            this.labelControl37.TabIndex = 17;
            this.labelControl37.Tag = "2.2";
            this.labelControl37.Text = "Subscriptions";
            this.labelControl37.Click += new System.EventHandler(this.lblSubscriptions_Click);

            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox15, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox15.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            this.pictureBox15.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox15.Image = ((System.Drawing.Image)(Alvolix.Properties.Resources.subscriptions));
            this.pictureBox15.Location = new System.Drawing.Point(173, 291);
            this.pictureBox15.Name = "pictureBox15";
            this.pictureBox15.Size = new System.Drawing.Size(64, 64);
            this.pictureBox15.TabIndex = 16;
            this.pictureBox15.TabStop = false;
            this.pictureBox15.Tag = "2.2";
            this.pictureBox15.Click += new System.EventHandler(this.lblSubscriptions_Click);

            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox5, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox5.Image = ((System.Drawing.Image)(Alvolix.Properties.Resources.info2));
            this.pictureBox5.Location = new System.Drawing.Point(8, 13);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(64, 64);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox5.TabIndex = 13;
            this.pictureBox5.TabStop = false;

            this.labelControl22.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl22.Appearance.Options.UseFont = true;
            this.labelControl22.Location = new System.Drawing.Point(78, 13);
            this.labelControl22.Name = "labelControl22";
            this.labelControl22.Size = new System.Drawing.Size(97, 19);
            this.labelControl22.TabIndex = 14;
            this.labelControl22.Tag = "TITLE";
            this.labelControl22.Text = "Information";

            this.labelControl23.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.labelControl23.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl23.Location = new System.Drawing.Point(78, 38);
            this.labelControl23.Name = "labelControl23";
            this.labelControl23.Size = new System.Drawing.Size(417, 13);
            this.labelControl23.TabIndex = 15;
            this.labelControl23.Tag = "`";
            this.labelControl23.Text = "Click an icon below to find out information about various aspects of the service" +
    ".";

            this.defaultToolTipController1.SetAllowHtmlText(this.pageSubs, DevExpress.Utils.DefaultBoolean.Default);
            this.pageSubs.BackColor = System.Drawing.SystemColors.Control;
            this.pageSubs.Controls.Add(this.panelFIX_SUBS);
            this.pageSubs.Location = new System.Drawing.Point(4, 22);
            this.pageSubs.Name = "pageSubs";
            this.pageSubs.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.pageSubs.Size = new System.Drawing.Size(568, 479);
            this.pageSubs.TabIndex = 10;
            this.pageSubs.Text = "subs";
            this.pageSubs.Enter += new System.EventHandler(this.pageSubs_Enter);

            this.defaultToolTipController1.SetAllowHtmlText(this.panelFIX_SUBS, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_SUBS.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_SUBS.BackColor = System.Drawing.ColorTranslator.FromHtml("#CFDDEE");
            this.panelFIX_SUBS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_SUBS.Controls.Add(this.labelControl10);
            this.panelFIX_SUBS.Controls.Add(this.gridControlSubscriptions);
            this.panelFIX_SUBS.Controls.Add(this.simpleButton5);
            this.panelFIX_SUBS.Controls.Add(this.labelControl16);
            this.panelFIX_SUBS.Controls.Add(this.labelControl17);
            this.panelFIX_SUBS.Controls.Add(this.pictureBox4);
            this.panelFIX_SUBS.Dock = DockStyle.Fill;
            this.panelFIX_SUBS.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_SUBS.Name = "panelFIX_SUBS";
            this.panelFIX_SUBS.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_SUBS.TabIndex = 3;

            this.labelControl10.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline);
            this.labelControl10.Appearance.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelControl10.Appearance.Options.UseFont = true;
            this.labelControl10.Appearance.Options.UseForeColor = true;
            this.labelControl10.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelControl10.Location = new System.Drawing.Point(78, 38);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(88, 13);
            this.labelControl10.TabIndex = 21;
            this.labelControl10.Text = "Online Order Form";
            this.labelControl10.Click += new System.EventHandler(this.labelControl10_Click);

            this.gridControlSubscriptions.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left)
            | AnchorStyles.Right))));
            this.gridControlSubscriptions.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.gridControlSubscriptions.Location = new System.Drawing.Point(10, 83);
            this.gridControlSubscriptions.LookAndFeel.SkinName = "Office 2010 Blue";
            this.gridControlSubscriptions.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControlSubscriptions.MainView = this.gridViewSubscriptionStatus;
            this.gridControlSubscriptions.Name = "gridControlSubscriptions";
            this.gridControlSubscriptions.Size = new System.Drawing.Size(543, 385);
            this.gridControlSubscriptions.TabIndex = 3;
            this.gridControlSubscriptions.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewSubscriptionStatus});

            this.gridViewSubscriptionStatus.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnSub,
            this.gridColumnSubTo,
            this.gridColumnUpdateTo});
            this.gridViewSubscriptionStatus.FocusRectStyle = DrawFocusRectStyle.None;
            this.gridViewSubscriptionStatus.GridControl = this.gridControlSubscriptions;
            this.gridViewSubscriptionStatus.Name = "gridViewSubscriptionStatus";
            this.gridViewSubscriptionStatus.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewSubscriptionStatus.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewSubscriptionStatus.OptionsCustomization.AllowFilter = false;
            this.gridViewSubscriptionStatus.OptionsCustomization.AllowGroup = false;
            this.gridViewSubscriptionStatus.OptionsCustomization.AllowSort = false;
            this.gridViewSubscriptionStatus.OptionsHint.ShowColumnHeaderHints = false;
            this.gridViewSubscriptionStatus.OptionsMenu.EnableColumnMenu = false;
            this.gridViewSubscriptionStatus.OptionsMenu.EnableFooterMenu = false;
            this.gridViewSubscriptionStatus.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewSubscriptionStatus.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewSubscriptionStatus.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewSubscriptionStatus.OptionsView.ShowGroupPanel = false;
            this.gridViewSubscriptionStatus.OptionsView.ShowIndicator = false;
            this.gridColumnSub.Caption = "Packages";
            this.gridColumnSub.FieldName = "Subscription";
            this.gridColumnSub.Name = "gridColumnSub";
            this.gridColumnSub.OptionsColumn.AllowEdit = false;
            this.gridColumnSub.OptionsColumn.AllowFocus = false;
            this.gridColumnSub.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnSub.OptionsColumn.AllowIncrementalSearch = false;
            this.gridColumnSub.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnSub.OptionsColumn.AllowMove = false;
            this.gridColumnSub.OptionsColumn.AllowSize = false;
            this.gridColumnSub.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnSub.OptionsColumn.ReadOnly = true;
            this.gridColumnSub.Visible = true;
            this.gridColumnSub.VisibleIndex = 0;
            this.gridColumnSubTo.Caption = "Subscription Status";
            this.gridColumnSubTo.FieldName = "SubToDate";
            this.gridColumnSubTo.Name = "gridColumnSubTo";
            this.gridColumnSubTo.OptionsColumn.AllowEdit = false;
            this.gridColumnSubTo.OptionsColumn.AllowFocus = false;
            this.gridColumnSubTo.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnSubTo.OptionsColumn.AllowIncrementalSearch = false;
            this.gridColumnSubTo.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnSubTo.OptionsColumn.AllowMove = false;
            this.gridColumnSubTo.OptionsColumn.AllowSize = false;
            this.gridColumnSubTo.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnSubTo.OptionsColumn.ReadOnly = true;
            this.gridColumnSubTo.Visible = true;
            this.gridColumnSubTo.VisibleIndex = 1;
            this.gridColumnUpdateTo.Caption = "Update to";
            this.gridColumnUpdateTo.FieldName = "LastUpdated";
            this.gridColumnUpdateTo.Name = "gridColumnUpdateTo";
            this.gridColumnUpdateTo.OptionsColumn.AllowEdit = false;
            this.gridColumnUpdateTo.OptionsColumn.AllowFocus = false;
            this.gridColumnUpdateTo.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnUpdateTo.OptionsColumn.AllowIncrementalSearch = false;
            this.gridColumnUpdateTo.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnUpdateTo.OptionsColumn.AllowMove = false;
            this.gridColumnUpdateTo.OptionsColumn.AllowSize = false;
            this.gridColumnUpdateTo.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnUpdateTo.OptionsColumn.ReadOnly = true;

            this.simpleButton5.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.simpleButton5.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.simpleButton5.Appearance.Options.UseFont = true;
            this.simpleButton5.ImageOptions.Image = ((System.Drawing.Image)(Alvolix.Properties.Resources.back));
            this.simpleButton5.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton5.Location = new System.Drawing.Point(517, 2);
            this.simpleButton5.LookAndFeel.SkinName = "Office 2010 Blue";
            this.simpleButton5.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButton5.Name = "simpleButton5";
            this.simpleButton5.Size = new System.Drawing.Size(43, 43);
            this.simpleButton5.TabIndex = 20;
            this.simpleButton5.Click += new System.EventHandler(this.lblInformation_Click);

            this.labelControl16.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.labelControl16.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl16.Location = new System.Drawing.Point(77, 61);
            this.labelControl16.Name = "labelControl16";
            this.labelControl16.Size = new System.Drawing.Size(429, 13);
            this.labelControl16.TabIndex = 6;
            this.labelControl16.Text = "Subscription details.";
            this.labelControl16.Visible = false;

            this.labelControl17.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl17.Appearance.Options.UseFont = true;
            this.labelControl17.Location = new System.Drawing.Point(78, 13);
            this.labelControl17.Name = "labelControl17";
            this.labelControl17.Size = new System.Drawing.Size(108, 19);
            this.labelControl17.TabIndex = 5;
            this.labelControl17.Text = "Subscriptions";

            this.defaultToolTipController1.SetAllowHtmlText(this.pageSettingManualProxy, DevExpress.Utils.DefaultBoolean.Default);
            this.pageSettingManualProxy.BackColor = System.Drawing.SystemColors.Control;
            this.pageSettingManualProxy.Controls.Add(this.panelFIX_PROXY);
            this.pageSettingManualProxy.Location = new System.Drawing.Point(4, 22);
            this.pageSettingManualProxy.Name = "pageSettingManualProxy";
            this.pageSettingManualProxy.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.pageSettingManualProxy.Size = new System.Drawing.Size(568, 479);
            this.pageSettingManualProxy.TabIndex = 8;
            this.pageSettingManualProxy.Text = "set-prox";
            this.pageSettingManualProxy.Enter += new System.EventHandler(this.pageSettingManualProxy_Enter);

            this.defaultToolTipController1.SetAllowHtmlText(this.panelFIX_PROXY, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_PROXY.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_PROXY.BackColor = System.Drawing.ColorTranslator.FromHtml("#CFDDEE");
            this.panelFIX_PROXY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_PROXY.Controls.Add(this.groupControl1);
            this.panelFIX_PROXY.Controls.Add(this.grpConnectionAttemptTimeout);
            this.panelFIX_PROXY.Controls.Add(this.simpleButton12);
            this.panelFIX_PROXY.Controls.Add(this.groupControl11);
            this.panelFIX_PROXY.Controls.Add(this.pictureBox26);
            this.panelFIX_PROXY.Controls.Add(this.labelControl81);
            this.panelFIX_PROXY.Controls.Add(this.labelControl83);
            this.panelFIX_PROXY.Dock = DockStyle.Fill;
            this.panelFIX_PROXY.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_PROXY.Name = "panelFIX_PROXY";
            this.panelFIX_PROXY.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_PROXY.TabIndex = 2;

            this.groupControl1.Anchor = ((AnchorStyles)((AnchorStyles.Top)));
            this.groupControl1.Location = new System.Drawing.Point(73, 372);
            this.groupControl1.LookAndFeel.SkinName = "Office 2010 Blue";
            this.groupControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(409, 51);
            this.groupControl1.TabIndex = 34;
            this.groupControl1.Text = "Database Download Method";
            this.groupControl1.ToolTipController = this.defaultToolTipController1.DefaultController;
            this.groupControl1.Visible = false;

            this.grpConnectionAttemptTimeout.Anchor = ((AnchorStyles)((AnchorStyles.Top)));
            this.grpConnectionAttemptTimeout.Controls.Add(this.labelControl7);
            this.grpConnectionAttemptTimeout.Controls.Add(this.pictureBox31);
            this.grpConnectionAttemptTimeout.Controls.Add(this.cboSegmentedDownloadType);
            this.grpConnectionAttemptTimeout.Controls.Add(this.labelControl5);
            this.grpConnectionAttemptTimeout.Controls.Add(this.pictureBox10);
            this.grpConnectionAttemptTimeout.Controls.Add(this.lblTimeOutSeconds);
            this.grpConnectionAttemptTimeout.Controls.Add(this.edtTimeOut);
            this.grpConnectionAttemptTimeout.Location = new System.Drawing.Point(73, 275);
            this.grpConnectionAttemptTimeout.LookAndFeel.SkinName = "Office 2010 Blue";
            this.grpConnectionAttemptTimeout.LookAndFeel.UseDefaultLookAndFeel = false;
            this.grpConnectionAttemptTimeout.Name = "grpConnectionAttemptTimeout";
            this.grpConnectionAttemptTimeout.Size = new System.Drawing.Size(409, 76);
            this.grpConnectionAttemptTimeout.TabIndex = 31;
            this.grpConnectionAttemptTimeout.Text = "Other";
            this.grpConnectionAttemptTimeout.ToolTipController = this.defaultToolTipController1.DefaultController;

            this.labelControl7.Location = new System.Drawing.Point(19, 54);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(135, 13);
            this.labelControl7.TabIndex = 30;
            this.labelControl7.Text = "Database Download Method";

            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox31, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox31.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.pictureBox31.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox31.Image")));
            this.pictureBox31.Location = new System.Drawing.Point(380, 49);
            this.pictureBox31.Name = "pictureBox31";
            this.pictureBox31.Size = new System.Drawing.Size(24, 24);
            this.pictureBox31.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            superToolTip8.AllowHtmlText = DevExpress.Utils.DefaultBoolean.False;
            toolTipTitleItem6.Text = "Database Download Method Help";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "\"Parallel\" threads are faster but might overwhelm a slow connection. Choose \"Singl" +
    "e\" if you are having trouble downloading historical data.";
            superToolTip8.Items.Add(toolTipTitleItem6);
            superToolTip8.Items.Add(toolTipItem6);
            this.defaultToolTipController1.SetSuperTip(this.pictureBox31, superToolTip8);
            this.pictureBox31.TabIndex = 29;
            this.pictureBox31.TabStop = false;

            this.cboSegmentedDownloadType.EditValue = "Parallel";
            this.cboSegmentedDownloadType.Location = new System.Drawing.Point(201, 51);
            this.cboSegmentedDownloadType.Name = "cboSegmentedDownloadType";
            this.cboSegmentedDownloadType.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cboSegmentedDownloadType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboSegmentedDownloadType.Properties.ImmediatePopup = true;
            this.cboSegmentedDownloadType.Properties.Items.AddRange(new object[] {
            "Parallel - 10 threads",
            "Parallel - 4 threads",
            "Single"});
            this.cboSegmentedDownloadType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cboSegmentedDownloadType.Size = new System.Drawing.Size(122, 20);
            this.cboSegmentedDownloadType.TabIndex = 28;
            this.cboSegmentedDownloadType.SelectedIndexChanged += new System.EventHandler(this.cboSegmentedDownloadType_SelectedIndexChanged);

            this.labelControl5.Location = new System.Drawing.Point(19, 29);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(141, 13);
            this.labelControl5.TabIndex = 25;
            this.labelControl5.Text = "Connection Attempt Time-out";

            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox10, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox10.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.pictureBox10.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox10.Image")));
            this.pictureBox10.Location = new System.Drawing.Point(380, 24);
            this.pictureBox10.Name = "pictureBox10";
            this.pictureBox10.Size = new System.Drawing.Size(24, 24);
            this.pictureBox10.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        }
        #endregion
    }
}
