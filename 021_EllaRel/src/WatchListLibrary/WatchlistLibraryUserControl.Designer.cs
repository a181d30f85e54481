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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pnlLibrary = new System.Windows.Forms.Panel();
            this.dgvWatchlistLibrary = new System.Windows.Forms.DataGridView();
            this.lblVersion = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnManageDefaults = new System.Windows.Forms.Button();
            this.btnCombine = new System.Windows.Forms.Button();
            this.btnRename = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnCreateStatic = new System.Windows.Forms.Button();
            this.btnCreateDynamic = new System.Windows.Forms.Button();
            this.btnModify = new System.Windows.Forms.Button();
            this.btnClone = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.cms = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiEditWatchlistName = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCopyWatchlists = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timerTooltips = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.coIsChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WLName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WLType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WLAuthor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlLibrary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWatchlistLibrary)).BeginInit();
            this.panel1.SuspendLayout();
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
            this.pnlLibrary.Controls.Add(this.dgvWatchlistLibrary);
            this.pnlLibrary.Controls.Add(this.lblVersion);
            this.pnlLibrary.Controls.Add(this.panel1);
            this.pnlLibrary.Controls.Add(this.tbSearch);
            this.pnlLibrary.Location = new System.Drawing.Point(0, 0);
            this.pnlLibrary.Name = "pnlLibrary";
            this.pnlLibrary.Size = new System.Drawing.Size(342, 484);
            this.pnlLibrary.TabIndex = 0;
            this.pnlLibrary.SizeChanged += new System.EventHandler(this.pnlLibrary_Resize);
            this.pnlLibrary.Leave += new System.EventHandler(this.pnlLibrary_Leave);
            // 
            // dgvWatchlistLibrary
            // 
            this.dgvWatchlistLibrary.AllowUserToAddRows = false;
            this.dgvWatchlistLibrary.AllowUserToDeleteRows = false;
            this.dgvWatchlistLibrary.AllowUserToResizeRows = false;
            this.dgvWatchlistLibrary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvWatchlistLibrary.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvWatchlistLibrary.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvWatchlistLibrary.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvWatchlistLibrary.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvWatchlistLibrary.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.coIsChecked,
            this.WLName,
            this.WLType,
            this.WLAuthor});
            this.dgvWatchlistLibrary.GridColor = System.Drawing.Color.White;
            this.dgvWatchlistLibrary.Location = new System.Drawing.Point(0, 27);
            this.dgvWatchlistLibrary.MultiSelect = false;
            this.dgvWatchlistLibrary.Name = "dgvWatchlistLibrary";
            this.dgvWatchlistLibrary.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgvWatchlistLibrary.RowHeadersVisible = false;
            this.dgvWatchlistLibrary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvWatchlistLibrary.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvWatchlistLibrary.ShowEditingIcon = false;
            this.dgvWatchlistLibrary.ShowRowErrors = false;
            this.dgvWatchlistLibrary.Size = new System.Drawing.Size(342, 386);
            this.dgvWatchlistLibrary.TabIndex = 4;
            this.dgvWatchlistLibrary.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvWatchlistLibrary_CellContentClick);
            this.dgvWatchlistLibrary.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dgvWatchlistLibrary_CellToolTipTextNeeded);
            this.dgvWatchlistLibrary.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvWatchlistLibrary_CellValidated);
            this.dgvWatchlistLibrary.ColumnDividerDoubleClick += new System.Windows.Forms.DataGridViewColumnDividerDoubleClickEventHandler(this.dgvWatchlistLibrary_ColumnDividerDoubleClick);
            this.dgvWatchlistLibrary.ColumnDividerWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dgvWatchlistLibrary_ColumnDividerWidthChanged);
            this.dgvWatchlistLibrary.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvWatchlistLibrary_ColumnHeaderMouseClick);
            this.dgvWatchlistLibrary.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dgvWatchlistLibrary_ColumnWidthChanged);
            this.dgvWatchlistLibrary.SelectionChanged += new System.EventHandler(this.dgvWatchlistLibrary_SelectionChanged);
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblVersion.AutoSize = true;
            this.lblVersion.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblVersion.Location = new System.Drawing.Point(273, 4);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(64, 13);
            this.lblVersion.TabIndex = 3;
            this.lblVersion.Text = "00.00.00.00";
            // 
            // panel1
            // 
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(this.btnManageDefaults);
            this.panel1.Controls.Add(this.btnCombine);
            this.panel1.Controls.Add(this.btnRename);
            this.panel1.Controls.Add(this.btnImport);
            this.panel1.Controls.Add(this.btnCreateStatic);
            this.panel1.Controls.Add(this.btnCreateDynamic);
            this.panel1.Controls.Add(this.btnModify);
            this.panel1.Controls.Add(this.btnClone);
            this.panel1.Controls.Add(this.btnDelete);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 414);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(342, 70);
            this.panel1.TabIndex = 0;
            // 
            // btnManageDefaults
            // 
            this.btnManageDefaults.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnManageDefaults.AutoSize = true;
            this.btnManageDefaults.Location = new System.Drawing.Point(239, 5);
            this.btnManageDefaults.Name = "btnManageDefaults";
            this.btnManageDefaults.Size = new System.Drawing.Size(98, 30);
            this.btnManageDefaults.TabIndex = 11;
            this.btnManageDefaults.Tag = "1";
            this.btnManageDefaults.Text = "Manage Defaults";
            this.btnManageDefaults.UseVisualStyleBackColor = true;
            this.btnManageDefaults.Click += new System.EventHandler(this.btnManageDefaults_Click);
            // 
            // btnCombine
            // 
            this.btnCombine.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnCombine.AutoSize = true;
            this.btnCombine.Enabled = false;
            this.btnCombine.Location = new System.Drawing.Point(140, 37);
            this.btnCombine.Name = "btnCombine";
            this.btnCombine.Size = new System.Drawing.Size(66, 30);
            this.btnCombine.TabIndex = 10;
            this.btnCombine.Tag = "1";
            this.btnCombine.Text = "Combine";
            this.btnCombine.UseVisualStyleBackColor = true;
            this.btnCombine.Click += new System.EventHandler(this.btnCombine_Click);
            // 
            // btnRename
            // 
            this.btnRename.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnRename.AutoSize = true;
            this.btnRename.Enabled = false;
            this.btnRename.Location = new System.Drawing.Point(208, 37);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(66, 30);
            this.btnRename.TabIndex = 9;
            this.btnRename.Tag = "1";
            this.btnRename.Text = "Rename";
            this.btnRename.UseVisualStyleBackColor = true;
            this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
            // 
            // btnImport
            // 
            this.btnImport.AutoSize = true;
            this.btnImport.Location = new System.Drawing.Point(182, 5);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(52, 30);
            this.btnImport.TabIndex = 8;
            this.btnImport.Tag = "1";
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnCreateStatic
            // 
            this.btnCreateStatic.AutoSize = true;
            this.btnCreateStatic.Location = new System.Drawing.Point(99, 5);
            this.btnCreateStatic.Name = "btnCreateStatic";
            this.btnCreateStatic.Size = new System.Drawing.Size(78, 30);
            this.btnCreateStatic.TabIndex = 4;
            this.btnCreateStatic.Tag = "1";
            this.btnCreateStatic.Text = "Create Static";
            this.btnCreateStatic.UseVisualStyleBackColor = true;
            this.btnCreateStatic.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnCreateDynamic
            // 
            this.btnCreateDynamic.AutoSize = true;
            this.btnCreateDynamic.Location = new System.Drawing.Point(0, 5);
            this.btnCreateDynamic.Name = "btnCreateDynamic";
            this.btnCreateDynamic.Size = new System.Drawing.Size(94, 30);
            this.btnCreateDynamic.TabIndex = 3;
            this.btnCreateDynamic.Tag = "0";
            this.btnCreateDynamic.Text = "Create Dynamic";
            this.btnCreateDynamic.UseVisualStyleBackColor = true;
            this.btnCreateDynamic.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnModify
            // 
            this.btnModify.AutoSize = true;
            this.btnModify.Enabled = false;
            this.btnModify.Location = new System.Drawing.Point(0, 37);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(71, 30);
            this.btnModify.TabIndex = 5;
            this.btnModify.Tag = "1";
            this.btnModify.Text = "Modify";
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // btnClone
            // 
            this.btnClone.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnClone.AutoSize = true;
            this.btnClone.Enabled = false;
            this.btnClone.Location = new System.Drawing.Point(73, 37);
            this.btnClone.Name = "btnClone";
            this.btnClone.Size = new System.Drawing.Size(65, 30);
            this.btnClone.TabIndex = 6;
            this.btnClone.Tag = "1";
            this.btnClone.Text = "Clone";
            this.btnClone.UseVisualStyleBackColor = true;
            this.btnClone.Click += new System.EventHandler(this.btnClone_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.AutoSize = true;
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(276, 37);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(61, 30);
            this.btnDelete.TabIndex = 7;
            this.btnDelete.Tag = "1";
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // tbSearch
            // 
            this.tbSearch.Location = new System.Drawing.Point(3, 2);
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Size = new System.Drawing.Size(195, 20);
            this.tbSearch.TabIndex = 2;
            this.tbSearch.Tag = "1";
            this.tbSearch.Text = "Search";
            this.tbSearch.TextChanged += new System.EventHandler(this.tbSearch_TextChanged);
            this.tbSearch.Enter += new System.EventHandler(this.tbSearch_Enter);
            this.tbSearch.Leave += new System.EventHandler(this.tbSearch_Leave);
            // 
            // cms
            // 
            this.cms.ImageScalingSize = new System.Drawing.Size(24, 24);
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
            // timerTooltips
            // 
            this.timerTooltips.Enabled = true;
            this.timerTooltips.Interval = 200;
            this.timerTooltips.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 10000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ShowAlways = true;
            this.toolTip1.UseAnimation = false;
            this.toolTip1.UseFading = false;
            // 
            // coIsChecked
            // 
            this.coIsChecked.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.coIsChecked.FalseValue = "False";
            this.coIsChecked.FillWeight = 17F;
            this.coIsChecked.HeaderText = "";
            this.coIsChecked.IndeterminateValue = "False";
            this.coIsChecked.MinimumWidth = 10;
            this.coIsChecked.Name = "coIsChecked";
            this.coIsChecked.ReadOnly = true;
            this.coIsChecked.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.coIsChecked.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.coIsChecked.TrueValue = "True";
            this.coIsChecked.Width = 19;
            // 
            // WLName
            // 
            this.WLName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.WLName.FillWeight = 245.1749F;
            this.WLName.HeaderText = "Watchlist Name";
            this.WLName.MinimumWidth = 180;
            this.WLName.Name = "WLName";
            this.WLName.ReadOnly = true;
            // 
            // WLType
            // 
            this.WLType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.WLType.FillWeight = 50F;
            this.WLType.HeaderText = "Type";
            this.WLType.MinimumWidth = 40;
            this.WLType.Name = "WLType";
            this.WLType.ReadOnly = true;
            this.WLType.Width = 56;
            // 
            // WLAuthor
            // 
            this.WLAuthor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.WLAuthor.FillWeight = 50F;
            this.WLAuthor.HeaderText = "Author";
            this.WLAuthor.MinimumWidth = 50;
            this.WLAuthor.Name = "WLAuthor";
            this.WLAuthor.ReadOnly = true;
            this.WLAuthor.Width = 63;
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
            ((System.ComponentModel.ISupportInitialize)(this.dgvWatchlistLibrary)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.cms.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel pnlLibrary;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.Button btnCreateDynamic;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button btnClone;
        private System.Windows.Forms.Timer timerTooltips;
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
        private System.Windows.Forms.Button btnCombine;
        private System.Windows.Forms.DataGridView dgvWatchlistLibrary;
        private System.Windows.Forms.Button btnManageDefaults;
        private System.Windows.Forms.DataGridViewCheckBoxColumn coIsChecked;
        private System.Windows.Forms.DataGridViewTextBoxColumn WLName;
        private System.Windows.Forms.DataGridViewTextBoxColumn WLType;
        private System.Windows.Forms.DataGridViewTextBoxColumn WLAuthor;
    }
}
