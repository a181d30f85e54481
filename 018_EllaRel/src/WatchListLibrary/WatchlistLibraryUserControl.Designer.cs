namespace EllaRel.WatchListLibrary
{
    partial class WatchlistLibraryUserControl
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
            this.pnlLibrary = new System.Windows.Forms.Panel();
            this.lblVersion = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnRename = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnCreateStatic = new System.Windows.Forms.Button();
            this.btnCreateDynamic = new System.Windows.Forms.Button();
            this.btnModify = new System.Windows.Forms.Button();
            this.btnClone = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.lvwl = new BrightIdeasSoftware.ObjectListView();
            this.lvwlName = new BrightIdeasSoftware.OLVColumn();
            this.lvwlType = new BrightIdeasSoftware.OLVColumn();
            this.lvwlAuthor = new BrightIdeasSoftware.OLVColumn();
            this.cms = new System.Windows.Forms.ContextMenuStrip();
            this.tsmiEditWatchlistName = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCopyWatchlists = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer();
            this.timer2 = new System.Windows.Forms.Timer();
            this.toolTip1 = new System.Windows.Forms.ToolTip();
            this.pnlLibrary.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lvwl)).BeginInit();
            this.cms.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlLibrary
            // 
            this.pnlLibrary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlLibrary.AutoScroll = true;
            this.pnlLibrary.AutoScrollMinSize = new System.Drawing.Size(310, 220);
            this.pnlLibrary.Controls.Add(this.lblVersion);
            this.pnlLibrary.Controls.Add(this.panel1);
            this.pnlLibrary.Controls.Add(this.tbSearch);
            this.pnlLibrary.Controls.Add(this.lvwl);
            this.pnlLibrary.Location = new System.Drawing.Point(0, 0);
            this.pnlLibrary.Name = "pnlLibrary";
            this.pnlLibrary.Size = new System.Drawing.Size(342, 484);
            this.pnlLibrary.TabIndex = 0;
            this.pnlLibrary.Resize += new System.EventHandler(this.pnlLibrary_Resize);
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblVersion.AutoSize = true;
            this.lblVersion.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblVersion.Location = new System.Drawing.Point(269, 4);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(64, 13);
            this.lblVersion.TabIndex = 3;
            this.lblVersion.Text = "00.00.00.00";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.btnRename);
            this.panel1.Controls.Add(this.btnImport);
            this.panel1.Controls.Add(this.btnCreateStatic);
            this.panel1.Controls.Add(this.btnCreateDynamic);
            this.panel1.Controls.Add(this.btnModify);
            this.panel1.Controls.Add(this.btnClone);
            this.panel1.Controls.Add(this.btnDelete);
            this.panel1.Location = new System.Drawing.Point(19, 414);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(304, 67);
            this.panel1.TabIndex = 0;
            // 
            // btnRename
            // 
            this.btnRename.AutoSize = true;
            this.btnRename.Enabled = false;
            this.btnRename.Location = new System.Drawing.Point(118, 36);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(67, 25);
            this.btnRename.TabIndex = 9;
            this.btnRename.Tag = "1";
            this.btnRename.Text = "Rename";
            this.btnRename.UseVisualStyleBackColor = true;
            this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
            // 
            // btnImport
            // 
            this.btnImport.AutoSize = true;
            this.btnImport.Enabled = false;
            this.btnImport.Location = new System.Drawing.Point(73, 36);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(46, 25);
            this.btnImport.TabIndex = 8;
            this.btnImport.Tag = "1";
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Visible = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnCreateStatic
            // 
            this.btnCreateStatic.AutoSize = true;
            this.btnCreateStatic.Location = new System.Drawing.Point(200, 5);
            this.btnCreateStatic.Name = "btnCreateStatic";
            this.btnCreateStatic.Size = new System.Drawing.Size(100, 25);
            this.btnCreateStatic.TabIndex = 4;
            this.btnCreateStatic.Tag = "1";
            this.btnCreateStatic.Text = "Create Static";
            this.toolTip1.SetToolTip(this.btnCreateStatic, "Static watchlists have a user-defined set of constituents. \r\nThe contents of static watchlists do not change.\r\n");
            this.btnCreateStatic.UseVisualStyleBackColor = true;
            this.btnCreateStatic.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnCreateDynamic
            // 
            this.btnCreateDynamic.AutoSize = true;
            this.btnCreateDynamic.Location = new System.Drawing.Point(0, 5);
            this.btnCreateDynamic.Name = "btnCreateDynamic";
            this.btnCreateDynamic.Size = new System.Drawing.Size(100, 25);
            this.btnCreateDynamic.TabIndex = 3;
            this.btnCreateDynamic.Tag = "0";
            this.btnCreateDynamic.Text = "Create Dynamic";
            this.toolTip1.SetToolTip(this.btnCreateDynamic, "Dynamic watchlists follow a set of rules to determine the constituents. \r\nOver time, the contents of such dynamic watchlists will vary according to the rules defined.\r\n");
            this.btnCreateDynamic.UseVisualStyleBackColor = true;
            this.btnCreateDynamic.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnModify
            // 
            this.btnModify.AutoSize = true;
            this.btnModify.Enabled = false;
            this.btnModify.Location = new System.Drawing.Point(118, 5);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(65, 25);
            this.btnModify.TabIndex = 5;
            this.btnModify.Tag = "1";
            this.btnModify.Text = "Modify";
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // btnClone
            // 
            this.btnClone.AutoSize = true;
            this.btnClone.Enabled = false;
            this.btnClone.Location = new System.Drawing.Point(0, 36);
            this.btnClone.Name = "btnClone";
            this.btnClone.Size = new System.Drawing.Size(67, 25);
            this.btnClone.TabIndex = 6;
            this.btnClone.Tag = "1";
            this.btnClone.Text = "Clone";
            this.btnClone.UseVisualStyleBackColor = true;
            this.btnClone.Click += new System.EventHandler(this.btnClone_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.AutoSize = true;
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(233, 36);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(67, 25);
            this.btnDelete.TabIndex = 7;
            this.btnDelete.Tag = "1";
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // tbSearch
            // 
            this.tbSearch.Location = new System.Drawing.Point(19, 16);
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Size = new System.Drawing.Size(195, 20);
            this.tbSearch.TabIndex = 2;
            this.tbSearch.Tag = "1";
            this.tbSearch.Text = "Search";
            this.tbSearch.TextChanged += new System.EventHandler(this.tbSearch_TextChanged);
            this.tbSearch.Enter += new System.EventHandler(this.tbSearch_Enter);
            this.tbSearch.Leave += new System.EventHandler(this.tbSearch_Leave);
            // 
            // lvwl
            // 
            this.lvwl.AllColumns.Add(this.lvwlName);
            this.lvwl.AllColumns.Add(this.lvwlType);
            this.lvwl.AllColumns.Add(this.lvwlAuthor);
            this.lvwl.AlternateRowBackColor = System.Drawing.Color.FromArgb(242, 246, 251);
            this.lvwl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwl.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvwlName,
            this.lvwlType,
            this.lvwlAuthor});
            this.lvwl.CopySelectionOnControlC = false;
            this.lvwl.CopySelectionOnControlCUsesDragSource = false;
            this.lvwl.FullRowSelect = true;
            this.lvwl.HasCollapsibleGroups = false;
            this.lvwl.HideSelection = false;
            this.lvwl.Location = new System.Drawing.Point(19, 51);
            this.lvwl.Name = "lvwl";
            this.lvwl.OwnerDraw = true;
            this.lvwl.PersistentCheckBoxes = false;
            this.lvwl.SelectAllOnControlA = false;
            this.lvwl.ShowGroups = false;
            this.lvwl.ShowItemToolTips = true;
            this.lvwl.Size = new System.Drawing.Size(304, 357);
            this.lvwl.TabIndex = 1;
            this.lvwl.UnfocusedHighlightBackgroundColor = System.Drawing.SystemColors.Highlight;
            this.lvwl.UnfocusedHighlightForegroundColor = System.Drawing.Color.White;
            this.lvwl.UseAlternatingBackColors = true;
            this.lvwl.UseCellFormatEvents = true;
            this.lvwl.UseCompatibleStateImageBehavior = false;
            this.lvwl.UseFilterIndicator = true;
            this.lvwl.UseFiltering = true;
            this.lvwl.View = System.Windows.Forms.View.Details;
            this.lvwl.CellToolTipShowing += new System.EventHandler<BrightIdeasSoftware.ToolTipShowingEventArgs>(this.lvwl_CellToolTipShowing);
            this.lvwl.FormatCell += new System.EventHandler<BrightIdeasSoftware.FormatCellEventArgs>(this.lvwl_FormatCell);
            this.lvwl.SelectedIndexChanged += new System.EventHandler(this.lvwl_SelectedIndexChanged);
            this.lvwl.Click += new System.EventHandler(this.lvwl_Click);
            this.lvwl.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvwl_MouseDoubleClick);
            // 
            // lvwlName
            // 
            this.lvwlName.AspectName = "Name";
            this.lvwlName.Groupable = false;
            this.lvwlName.IsEditable = false;
            this.lvwlName.MinimumWidth = 30;
            this.lvwlName.Text = "Watchlist Name";
            this.lvwlName.Width = 169;
            // 
            // lvwlType
            // 
            this.lvwlType.AspectName = "Type";
            this.lvwlType.AspectToStringFormat = "";
            this.lvwlType.Groupable = false;
            this.lvwlType.IsEditable = false;
            this.lvwlType.MinimumWidth = 30;
            this.lvwlType.Text = "Type";
            // 
            // lvwlAuthor
            // 
            this.lvwlAuthor.AspectName = "Author";
            this.lvwlAuthor.AspectToStringFormat = "";
            this.lvwlAuthor.Groupable = false;
            this.lvwlAuthor.MinimumWidth = 30;
            this.lvwlAuthor.Text = "Author";
            this.lvwlAuthor.Width = 55;
            // 
            // cms
            // 
            this.cms.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiEditWatchlistName,
            this.tsmiCopyWatchlists});
            this.cms.Name = "cms";
            this.cms.Size = new System.Drawing.Size(170, 48);
            this.cms.Click += new System.EventHandler(this.cms_Click);
            // 
            // tsmiEditWatchlistName
            // 
            this.tsmiEditWatchlistName.Name = "tsmiEditWatchlistName";
            this.tsmiEditWatchlistName.Size = new System.Drawing.Size(169, 22);
            this.tsmiEditWatchlistName.Text = "Rename Watchlist";
            this.tsmiEditWatchlistName.Visible = false;
            // 
            // tsmiCopyWatchlists
            // 
            this.tsmiCopyWatchlists.Name = "tsmiCopyWatchlists";
            this.tsmiCopyWatchlists.Size = new System.Drawing.Size(169, 22);
            this.tsmiCopyWatchlists.Text = "Copy Watchlists";
            this.tsmiCopyWatchlists.Click += new System.EventHandler(this.tsmiCopyWatchlists_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Interval = 200;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 10000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.UseAnimation = false;
            this.toolTip1.UseFading = false;
            // 
            // WatchlistLibraryUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.Controls.Add(this.pnlLibrary);
            this.DoubleBuffered = true;
            this.Name = "WatchlistLibraryUserControl";
            this.Size = new System.Drawing.Size(342, 487);
            this.Load += new System.EventHandler(this.UcWatchlistLibrary_Load);
            this.Leave += new System.EventHandler(this.WatchlistLibraryUserControl_Leave);
            this.pnlLibrary.ResumeLayout(false);
            this.pnlLibrary.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lvwl)).EndInit();
            this.cms.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel pnlLibrary;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.Button btnCreateDynamic;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button btnClone;
        private System.Windows.Forms.Timer timer2;
        private BrightIdeasSoftware.ObjectListView lvwl;
        private BrightIdeasSoftware.OLVColumn lvwlName;
        private BrightIdeasSoftware.OLVColumn lvwlType;
        private BrightIdeasSoftware.OLVColumn lvwlAuthor;
        private System.Windows.Forms.TextBox tbSearch;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCreateStatic;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.ContextMenuStrip cms;
        private System.Windows.Forms.ToolStripMenuItem tsmiEditWatchlistName;
        private System.Windows.Forms.Button btnRename;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopyWatchlists;
    }
}
