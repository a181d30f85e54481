namespace EllaRel.Integration.RightEdge
{
    partial class RightEdgeWatchListSelector
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbCodeSearch;
        private System.Windows.Forms.TextBox tbNameSearch;
        private System.Windows.Forms.Button btnTest;
        private EllaRel.WatchListLibrary.MyVirtualObjectListview lvContents;
        private BrightIdeasSoftware.OLVColumn lvContentsCode;
        private BrightIdeasSoftware.OLVColumn lvContentsName;
        private System.Windows.Forms.Label lblEntityCount;
        private System.Windows.Forms.Button btnDisplayChart;
        private System.Windows.Forms.ContextMenuStrip cmsLvContent;
        private System.Windows.Forms.Timer timerWlSelection;
		private System.Windows.Forms.ToolStripMenuItem tsmiShowQuickChart;
		private System.Windows.Forms.ToolStripMenuItem tsmiShowQuickChartWithSettings;
		private System.Windows.Forms.ToolStripMenuItem tsmiResearchSymbol;
		private System.Windows.Forms.ToolStripMenuItem tsmiBroker;
    

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.btnDisplayChart = new System.Windows.Forms.Button();
            this.lblEntityCount = new System.Windows.Forms.Label();
            this.lvContents = new EllaRel.WatchListLibrary.MyVirtualObjectListview();
            this.lvContentsCode = new BrightIdeasSoftware.OLVColumn();
            this.lvContentsName = new BrightIdeasSoftware.OLVColumn();
            this.cmsLvContent = new System.Windows.Forms.ContextMenuStrip();
			this.tsmiResearchSymbol = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiShowQuickChart = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiShowQuickChartWithSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiBroker = new System.Windows.Forms.ToolStripMenuItem();
            this.btnTest = new System.Windows.Forms.Button();
            this.tbNameSearch = new System.Windows.Forms.TextBox();
            this.tbCodeSearch = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.timerWlSelection = new System.Windows.Forms.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lvContents)).BeginInit();
            this.cmsLvContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Location = new System.Drawing.Point(21, 46);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.Controls.Add(this.btnDisplayChart);
            this.splitContainer1.Panel2.Controls.Add(this.lblEntityCount);
            this.splitContainer1.Panel2.Controls.Add(this.lvContents);
            this.splitContainer1.Panel2.Controls.Add(this.btnTest);
            this.splitContainer1.Panel2.Controls.Add(this.tbNameSearch);
            this.splitContainer1.Panel2.Controls.Add(this.tbCodeSearch);
            this.splitContainer1.Size = new System.Drawing.Size(528, 700);
            this.splitContainer1.SplitterDistance = 350;
            this.splitContainer1.TabIndex = 1;
            // 
            // btnDisplayChart
            // 
            this.btnDisplayChart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDisplayChart.Location = new System.Drawing.Point(369, 310);
            this.btnDisplayChart.Name = "btnDisplayChart";
            this.btnDisplayChart.Size = new System.Drawing.Size(137, 23);
            this.btnDisplayChart.TabIndex = 12;
            this.btnDisplayChart.Text = "Display Checked Charts";
            this.btnDisplayChart.UseVisualStyleBackColor = true;
            this.btnDisplayChart.Click += new System.EventHandler(this.button1_Click);
            // 
            // lblEntityCount
            // 
            this.lblEntityCount.AutoSize = true;
            this.lblEntityCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEntityCount.Location = new System.Drawing.Point(15, 45);
            this.lblEntityCount.Name = "label2";
            this.lblEntityCount.Size = new System.Drawing.Size(35, 13);
            this.lblEntityCount.TabIndex = 11;
            this.lblEntityCount.Text = "label2";
            // 
            // lvContents
            // 
            this.lvContents.AllColumns.Add(this.lvContentsCode);
            this.lvContents.AllColumns.Add(this.lvContentsName);
            this.lvContents.AlternateRowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(246)))), ((int)(((byte)(251)))));
            this.lvContents.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvContents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvContentsCode,
            this.lvContentsName});
            this.lvContents.ContextMenuStrip = this.cmsLvContent;
            this.lvContents.HasCollapsibleGroups = false;
            this.lvContents.HideSelection = false;
            this.lvContents.HighlightBackgroundColor = System.Drawing.SystemColors.Highlight;
            this.lvContents.Location = new System.Drawing.Point(15, 64);
            this.lvContents.MinimumSize = new System.Drawing.Size(300, 4);
            this.lvContents.Name = "lvContents";
            this.lvContents.OverlayText.Alignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.lvContents.OverlayText.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.lvContents.OverlayText.BorderWidth = 1F;
            this.lvContents.OverlayText.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvContents.OverlayText.Text = "";
            this.lvContents.OverlayText.TextColor = System.Drawing.Color.SteelBlue;
            this.lvContents.OwnerDraw = true;
            this.lvContents.ShowGroups = false;
            this.lvContents.ShowImagesOnSubItems = true;
            this.lvContents.ShowItemToolTips = true;
            this.lvContents.Size = new System.Drawing.Size(491, 240);
            this.lvContents.TabIndex = 10;
            this.lvContents.UseAlternatingBackColors = true;
            this.lvContents.UseCellFormatEvents = true;
            this.lvContents.UseCompatibleStateImageBehavior = false;
            this.lvContents.UseFilterIndicator = true;
            this.lvContents.UseFiltering = true;
            this.lvContents.View = System.Windows.Forms.View.Details;
            this.lvContents.VirtualMode = true;
            this.lvContents.CellClick += new System.EventHandler<BrightIdeasSoftware.CellClickEventArgs>(this.lvContents_CellClick);
            this.lvContents.CellToolTipShowing += new System.EventHandler<BrightIdeasSoftware.ToolTipShowingEventArgs>(this.lvContents_CellToolTipShowing);
            this.lvContents.FormatCell += new System.EventHandler<BrightIdeasSoftware.FormatCellEventArgs>(this.lvContents_FormatCell);
            this.lvContents.HeaderCheckBoxChanging += new System.EventHandler<BrightIdeasSoftware.HeaderCheckBoxChangingEventArgs>(this.lvContents_HeaderCheckBoxChanging);
            this.lvContents.HeaderToolTipShowing += new System.EventHandler<BrightIdeasSoftware.ToolTipShowingEventArgs>(this.lvContents_HeaderToolTipShowing);
			this.lvContents.SizeChanged += new System.EventHandler(this.lvContents_SizeChanged);
            this.lvContents.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvContents_MouseDoubleClick);
            this.lvContents.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvContents_MouseDown);
            // 
            // lvContentsCode
            // 
            this.lvContentsCode.AspectName = "";
            this.lvContentsCode.HeaderCheckBox = true;
            this.lvContentsCode.HeaderCheckBoxUpdatesRowCheckBoxes = false;
            this.lvContentsCode.Text = "Ticker";
            this.lvContentsCode.Width = 100;
            // 
            // lvContentsName
            // 
            this.lvContentsName.AspectName = "";
            this.lvContentsName.HeaderCheckBoxUpdatesRowCheckBoxes = false;
            this.lvContentsName.Text = "SecurityName";
            this.lvContentsName.Width = 250;
            // 
            // cmsLvContent
			// 
			this.cmsLvContent.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmiResearchSymbol,
			this.tsmiShowQuickChart,
			this.tsmiShowQuickChartWithSettings,
			this.tsmiBroker});
			this.cmsLvContent.Name = "cmsBob";
			this.cmsLvContent.Size = new System.Drawing.Size(251, 92);
			this.cmsLvContent.Text = "cms";
			this.cmsLvContent.Opening += new System.ComponentModel.CancelEventHandler(this.cmsLvContent_Opening);
			// 
			// tsmiResearchSymbol
			// 
			this.tsmiResearchSymbol.Name = "tsmiResearchSymbol";
			this.tsmiResearchSymbol.Size = new System.Drawing.Size(250, 22);
			this.tsmiResearchSymbol.Text = "Research Symbol";
			// 
			// tsmiShowQuickChart
			// 
			this.tsmiShowQuickChart.Name = "tsmiShowQuickChart";
			this.tsmiShowQuickChart.Size = new System.Drawing.Size(250, 22);
			this.tsmiShowQuickChart.Text = "Quick Chart";
			this.tsmiShowQuickChart.Click += new System.EventHandler(this.tsmiShowQuickChart_Click);
			// 
			// tsmiShowQuickChartWithSettings
			// 
			this.tsmiShowQuickChartWithSettings.Name = "tsmiShowQuickChartWithSettings";
			this.tsmiShowQuickChartWithSettings.Size = new System.Drawing.Size(250, 22);
			this.tsmiShowQuickChartWithSettings.Text = "Quick Chart (With Chart Settings)";
			// 
			// tsmiBroker
			// 
			this.tsmiBroker.Name = "tsmiBroker";
			this.tsmiBroker.Size = new System.Drawing.Size(250, 22);
			this.tsmiBroker.Text = "Broker";
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTest.Location = new System.Drawing.Point(288, 310);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.TabIndex = 3;
            this.btnTest.Text = "Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Visible = false;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // tbNameSearch
            // 
            this.tbNameSearch.Enabled = false;
            this.tbNameSearch.Location = new System.Drawing.Point(91, 17);
            this.tbNameSearch.Name = "tbNameSearch";
            this.tbNameSearch.Size = new System.Drawing.Size(248, 20);
            this.tbNameSearch.TabIndex = 3;
            this.tbNameSearch.Tag = "2";
            this.tbNameSearch.Text = "Search";
            this.tbNameSearch.TextChanged += new System.EventHandler(this.tbSearch_TextChanged);
            this.tbNameSearch.Enter += new System.EventHandler(this.tbSearch_Enter);
            // 
            // tbCodeSearch
            // 
            this.tbCodeSearch.Enabled = false;
            this.tbCodeSearch.Location = new System.Drawing.Point(15, 17);
            this.tbCodeSearch.Name = "tbCodeSearch";
            this.tbCodeSearch.Size = new System.Drawing.Size(47, 20);
            this.tbCodeSearch.TabIndex = 2;
            this.tbCodeSearch.Tag = "1";
            this.tbCodeSearch.Text = "Search";
            this.tbCodeSearch.TextChanged += new System.EventHandler(this.tbSearch_TextChanged);
            this.tbCodeSearch.Enter += new System.EventHandler(this.tbSearch_Enter);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(2, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(115, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Alvolix Watchlists";
            // 
            // timerWlSelection
            // 
            this.timerWlSelection.Interval = 300;
            this.timerWlSelection.Tick += new System.EventHandler(this.timerOnWatchlistSelectionChange_Tick);
            // 
            // RightEdgeWatchListSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.splitContainer1);
            this.DoubleBuffered = true;
            this.Name = "RightEdgeWatchListSelector";
            this.Size = new System.Drawing.Size(587, 797);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lvContents)).EndInit();
            this.cmsLvContent.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
