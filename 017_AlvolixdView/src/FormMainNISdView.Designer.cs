namespace Alvolix.dView
{
    partial class FormMainNISdView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMainNISdView));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslblPriceRecCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslMouseOverChart = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelCode = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelName = new System.Windows.Forms.ToolStripStatusLabel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.lblCodeOrAssetId = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.splitContainerSideBar = new System.Windows.Forms.SplitContainer();
            this.tabControlLeftSideBarTop = new System.Windows.Forms.TabControl();
            this.tabPageDatabase = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.fastDataListViewDatabases = new BrightIdeasSoftware.FastDataListView();
            this.olvColumnDBSelect = new BrightIdeasSoftware.OLVColumn();
            this.tabPageWatchList = new System.Windows.Forms.TabPage();
            this.panelWatchlists = new System.Windows.Forms.Panel();
            this.fastDataListViewWatchlists = new BrightIdeasSoftware.FastDataListView();
            this.olvColumnWatchListName = new BrightIdeasSoftware.OLVColumn();
            this.fastDataListViewSecurities = new BrightIdeasSoftware.FastDataListView();
            this.olvColumnCode = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnName = new BrightIdeasSoftware.OLVColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBoxCodeSearch = new System.Windows.Forms.TextBox();
            this.textBoxNameSearch = new System.Windows.Forms.TextBox();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.fastDataListViewPriceData = new BrightIdeasSoftware.FastDataListView();
            this.olvColumnDay = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnDate = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnOpen = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnHigh = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnLow = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnClose = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnVolume = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnAux1 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnAux2 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnAux3 = new BrightIdeasSoftware.OLVColumn();
            this.cmsColumnVisibility = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.ribbon1 = new System.Windows.Forms.Ribbon();
            this.ribbonButtonClose = new System.Windows.Forms.RibbonButton();
            this.ribbonTabView = new System.Windows.Forms.RibbonTab();
            this.ribbonPanelScroll = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonScrollPrevious = new System.Windows.Forms.RibbonButton();
            this.ribbonLabelCurrentSymbol = new System.Windows.Forms.RibbonLabel();
            this.ribbonButtonScrollNext = new System.Windows.Forms.RibbonButton();
            this.ribbonPanelPeriodicity = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonPeriodDaily = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonPeriodWeekly = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonPeriodMonthly = new System.Windows.Forms.RibbonButton();
            this.ribbonPanelRange = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonRangeShowAll = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonShowLast = new System.Windows.Forms.RibbonButton();
            this.ribbonHostLimit = new System.Windows.Forms.RibbonHost();
            this.ribbonSeparator2 = new System.Windows.Forms.RibbonSeparator();
            this.ribbonButtonShowDefinedRange = new System.Windows.Forms.RibbonButton();
            this.ribbonHostFromDate = new System.Windows.Forms.RibbonHost();
            this.ribbonHostToDate = new System.Windows.Forms.RibbonHost();
            this.ribbonPanelPadding = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonDatePadNone = new System.Windows.Forms.RibbonButton();
            this.ribbonButtondatePadMarket = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonDatePadWeekdays = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonDatePadCal = new System.Windows.Forms.RibbonButton();
            this.ribbonPanelDataConfig = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonOptionsEquities = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonOptionsFutures = new System.Windows.Forms.RibbonButton();
            this.ribbonPanelOther = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonAbout = new System.Windows.Forms.RibbonButton();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSideBar)).BeginInit();
            this.splitContainerSideBar.Panel1.SuspendLayout();
            this.splitContainerSideBar.Panel2.SuspendLayout();
            this.splitContainerSideBar.SuspendLayout();
            this.tabControlLeftSideBarTop.SuspendLayout();
            this.tabPageDatabase.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fastDataListViewDatabases)).BeginInit();
            this.tabPageWatchList.SuspendLayout();
            this.panelWatchlists.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fastDataListViewWatchlists)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fastDataListViewSecurities)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fastDataListViewPriceData)).BeginInit();
            this.cmsColumnVisibility.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslblPriceRecCount,
            this.tsslMouseOverChart,
            this.toolStripStatusLabelCode,
            this.toolStripStatusLabelName});
            this.statusStrip1.Location = new System.Drawing.Point(0, 668);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1007, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsslblPriceRecCount
            // 
            this.tsslblPriceRecCount.Margin = new System.Windows.Forms.Padding(0, 3, 20, 2);
            this.tsslblPriceRecCount.Name = "tsslblPriceRecCount";
            this.tsslblPriceRecCount.Size = new System.Drawing.Size(165, 17);
            this.tsslblPriceRecCount.Text = "Price Record Count: unknown";
            // 
            // tsslMouseOverChart
            // 
            this.tsslMouseOverChart.Name = "tsslMouseOverChart";
            this.tsslMouseOverChart.Padding = new System.Windows.Forms.Padding(0, 0, 30, 0);
            this.tsslMouseOverChart.Size = new System.Drawing.Size(30, 17);
            // 
            // toolStripStatusLabelCode
            // 
            this.toolStripStatusLabelCode.Name = "toolStripStatusLabelCode";
            this.toolStripStatusLabelCode.Size = new System.Drawing.Size(0, 17);
            // 
            // toolStripStatusLabelName
            // 
            this.toolStripStatusLabelName.Name = "toolStripStatusLabelName";
            this.toolStripStatusLabelName.Size = new System.Drawing.Size(0, 17);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.CreatePrompt = true;
            this.saveFileDialog1.DefaultExt = "xls";
            this.saveFileDialog1.Filter = "Excel Files|*.xls|All Files|*.*";
            // 
            // txtCode
            // 
            this.txtCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCode.Location = new System.Drawing.Point(929, 720);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(52, 20);
            this.txtCode.TabIndex = 0;
            this.txtCode.Text = "BHP";
            this.txtCode.Visible = false;
            // 
            // lblCodeOrAssetId
            // 
            this.lblCodeOrAssetId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCodeOrAssetId.Location = new System.Drawing.Point(873, 723);
            this.lblCodeOrAssetId.Name = "lblCodeOrAssetId";
            this.lblCodeOrAssetId.Size = new System.Drawing.Size(50, 13);
            this.lblCodeOrAssetId.TabIndex = 1;
            this.lblCodeOrAssetId.Text = "AssetID:";
            this.lblCodeOrAssetId.Visible = false;
            this.lblCodeOrAssetId.Click += new System.EventHandler(this.lblCodeOrAssetId_Click);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(0, 131);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 537);
            this.splitter1.TabIndex = 20;
            this.splitter1.TabStop = false;
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.BackColor = System.Drawing.SystemColors.ControlLight;
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMain.Location = new System.Drawing.Point(3, 131);
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.splitContainerSideBar);
            this.splitContainerMain.Panel1MinSize = 320;
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.BackColor = System.Drawing.SystemColors.ControlLight;
            this.splitContainerMain.Panel2.Controls.Add(this.numericUpDown1);
            this.splitContainerMain.Panel2.Controls.Add(this.fastDataListViewPriceData);
            this.splitContainerMain.Panel2.Controls.Add(this.dtpTo);
            this.splitContainerMain.Panel2.Controls.Add(this.dtpFrom);
            this.splitContainerMain.Panel2MinSize = 320;
            this.splitContainerMain.Size = new System.Drawing.Size(1004, 537);
            this.splitContainerMain.SplitterDistance = 320;
            this.splitContainerMain.SplitterWidth = 6;
            this.splitContainerMain.TabIndex = 21;
            this.splitContainerMain.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainerMain_SplitterMoved);
            // 
            // splitContainerSideBar
            // 
            this.splitContainerSideBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerSideBar.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerSideBar.Location = new System.Drawing.Point(0, 0);
            this.splitContainerSideBar.Name = "splitContainerSideBar";
            this.splitContainerSideBar.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerSideBar.Panel1
            // 
            this.splitContainerSideBar.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(222)))), ((int)(((byte)(243)))));
            this.splitContainerSideBar.Panel1.Controls.Add(this.tabControlLeftSideBarTop);
            this.splitContainerSideBar.Panel1MinSize = 150;
            // 
            // splitContainerSideBar.Panel2
            // 
            this.splitContainerSideBar.Panel2.Controls.Add(this.fastDataListViewSecurities);
            this.splitContainerSideBar.Panel2.Controls.Add(this.panel1);
            this.splitContainerSideBar.Panel2.Resize += new System.EventHandler(this.splitContainerSideBar_Panel2_Resize);
            this.splitContainerSideBar.Panel2MinSize = 150;
            this.splitContainerSideBar.Size = new System.Drawing.Size(320, 537);
            this.splitContainerSideBar.SplitterDistance = 291;
            this.splitContainerSideBar.SplitterWidth = 8;
            this.splitContainerSideBar.TabIndex = 0;
            this.splitContainerSideBar.Resize += new System.EventHandler(this.splitContainerSideBar_Resize);
            // 
            // tabControlLeftSideBarTop
            // 
            this.tabControlLeftSideBarTop.Controls.Add(this.tabPageDatabase);
            this.tabControlLeftSideBarTop.Controls.Add(this.tabPageWatchList);
            this.tabControlLeftSideBarTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlLeftSideBarTop.Location = new System.Drawing.Point(0, 0);
            this.tabControlLeftSideBarTop.Name = "tabControlLeftSideBarTop";
            this.tabControlLeftSideBarTop.SelectedIndex = 0;
            this.tabControlLeftSideBarTop.Size = new System.Drawing.Size(320, 291);
            this.tabControlLeftSideBarTop.TabIndex = 0;
            this.tabControlLeftSideBarTop.SelectedIndexChanged += new System.EventHandler(this.tabControlLeftSideBarTop_SelectedIndexChanged);
            // 
            // tabPageDatabase
            // 
            this.tabPageDatabase.Controls.Add(this.panel3);
            this.tabPageDatabase.Location = new System.Drawing.Point(4, 22);
            this.tabPageDatabase.Name = "tabPageDatabase";
            this.tabPageDatabase.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDatabase.Size = new System.Drawing.Size(312, 265);
            this.tabPageDatabase.TabIndex = 1;
            this.tabPageDatabase.Text = "Databases";
            this.tabPageDatabase.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(222)))), ((int)(((byte)(243)))));
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.fastDataListViewDatabases);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(306, 259);
            this.panel3.TabIndex = 1;
            // 
            // fastDataListViewDatabases
            // 
            this.fastDataListViewDatabases.AllColumns.Add(this.olvColumnDBSelect);
            this.fastDataListViewDatabases.AlternateRowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(246)))), ((int)(((byte)(251)))));
            this.fastDataListViewDatabases.CellEditUseWholeCell = false;
            this.fastDataListViewDatabases.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnDBSelect});
            this.fastDataListViewDatabases.DataSource = null;
            this.fastDataListViewDatabases.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fastDataListViewDatabases.FullRowSelect = true;
            this.fastDataListViewDatabases.HideSelection = false;
            this.fastDataListViewDatabases.Location = new System.Drawing.Point(0, 0);
            this.fastDataListViewDatabases.Name = "fastDataListViewDatabases";
            this.fastDataListViewDatabases.ShowGroups = false;
            this.fastDataListViewDatabases.Size = new System.Drawing.Size(304, 257);
            this.fastDataListViewDatabases.TabIndex = 5;
            this.fastDataListViewDatabases.UnfocusedSelectedBackColor = System.Drawing.SystemColors.Highlight;
            this.fastDataListViewDatabases.UnfocusedSelectedForeColor = System.Drawing.Color.White;
            this.fastDataListViewDatabases.UseAlternatingBackColors = true;
            this.fastDataListViewDatabases.UseCellFormatEvents = true;
            this.fastDataListViewDatabases.UseCompatibleStateImageBehavior = false;
            this.fastDataListViewDatabases.View = System.Windows.Forms.View.Details;
            this.fastDataListViewDatabases.VirtualMode = true;
            this.fastDataListViewDatabases.SelectedIndexChanged += new System.EventHandler(this.fastDataListViewDatabases_SelectedIndexChanged);
            // 
            // olvColumnDBSelect
            // 
            this.olvColumnDBSelect.AspectName = "DatabaseName";
            this.olvColumnDBSelect.FillsFreeSpace = true;
            this.olvColumnDBSelect.Text = "Database Name";
            this.olvColumnDBSelect.Width = 250;
            // 
            // tabPageWatchList
            // 
            this.tabPageWatchList.Controls.Add(this.panelWatchlists);
            this.tabPageWatchList.Location = new System.Drawing.Point(4, 22);
            this.tabPageWatchList.Name = "tabPageWatchList";
            this.tabPageWatchList.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageWatchList.Size = new System.Drawing.Size(312, 265);
            this.tabPageWatchList.TabIndex = 0;
            this.tabPageWatchList.Text = "Watchlists";
            this.tabPageWatchList.UseVisualStyleBackColor = true;
            // 
            // panelWatchlists
            // 
            this.panelWatchlists.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(222)))), ((int)(((byte)(243)))));
            this.panelWatchlists.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWatchlists.Controls.Add(this.fastDataListViewWatchlists);
            this.panelWatchlists.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelWatchlists.Location = new System.Drawing.Point(3, 3);
            this.panelWatchlists.Name = "panelWatchlists";
            this.panelWatchlists.Size = new System.Drawing.Size(306, 259);
            this.panelWatchlists.TabIndex = 0;
            // 
            // fastDataListViewWatchlists
            // 
            this.fastDataListViewWatchlists.AllColumns.Add(this.olvColumnWatchListName);
            this.fastDataListViewWatchlists.AlternateRowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(246)))), ((int)(((byte)(251)))));
            this.fastDataListViewWatchlists.CellEditUseWholeCell = false;
            this.fastDataListViewWatchlists.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnWatchListName});
            this.fastDataListViewWatchlists.DataSource = null;
            this.fastDataListViewWatchlists.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fastDataListViewWatchlists.FullRowSelect = true;
            this.fastDataListViewWatchlists.HideSelection = false;
            this.fastDataListViewWatchlists.Location = new System.Drawing.Point(0, 0);
            this.fastDataListViewWatchlists.Name = "fastDataListViewWatchlists";
            this.fastDataListViewWatchlists.ShowGroups = false;
            this.fastDataListViewWatchlists.Size = new System.Drawing.Size(304, 257);
            this.fastDataListViewWatchlists.TabIndex = 6;
            this.fastDataListViewWatchlists.UnfocusedSelectedBackColor = System.Drawing.SystemColors.Highlight;
            this.fastDataListViewWatchlists.UnfocusedSelectedForeColor = System.Drawing.Color.White;
            this.fastDataListViewWatchlists.UseAlternatingBackColors = true;
            this.fastDataListViewWatchlists.UseCellFormatEvents = true;
            this.fastDataListViewWatchlists.UseCompatibleStateImageBehavior = false;
            this.fastDataListViewWatchlists.View = System.Windows.Forms.View.Details;
            this.fastDataListViewWatchlists.VirtualMode = true;
            this.fastDataListViewWatchlists.SelectedIndexChanged += new System.EventHandler(this.fastDataListViewWatchlists_SelectedIndexChanged);
            // 
            // olvColumnWatchListName
            // 
            this.olvColumnWatchListName.AspectName = "Name";
            this.olvColumnWatchListName.FillsFreeSpace = true;
            this.olvColumnWatchListName.Text = "Watchlist Name";
            this.olvColumnWatchListName.Width = 250;
            // 
            // fastDataListViewSecurities
            // 
            this.fastDataListViewSecurities.AllColumns.Add(this.olvColumnCode);
            this.fastDataListViewSecurities.AllColumns.Add(this.olvColumnName);
            this.fastDataListViewSecurities.AlternateRowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(246)))), ((int)(((byte)(251)))));
            this.fastDataListViewSecurities.CellEditUseWholeCell = false;
            this.fastDataListViewSecurities.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnCode,
            this.olvColumnName});
            this.fastDataListViewSecurities.DataSource = null;
            this.fastDataListViewSecurities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fastDataListViewSecurities.FullRowSelect = true;
            this.fastDataListViewSecurities.HideSelection = false;
            this.fastDataListViewSecurities.Location = new System.Drawing.Point(0, 58);
            this.fastDataListViewSecurities.Name = "fastDataListViewSecurities";
            this.fastDataListViewSecurities.ShowGroups = false;
            this.fastDataListViewSecurities.Size = new System.Drawing.Size(320, 180);
            this.fastDataListViewSecurities.TabIndex = 4;
            this.fastDataListViewSecurities.UnfocusedSelectedBackColor = System.Drawing.SystemColors.Highlight;
            this.fastDataListViewSecurities.UnfocusedSelectedForeColor = System.Drawing.Color.White;
            this.fastDataListViewSecurities.UseAlternatingBackColors = true;
            this.fastDataListViewSecurities.UseCellFormatEvents = true;
            this.fastDataListViewSecurities.UseCompatibleStateImageBehavior = false;
            this.fastDataListViewSecurities.View = System.Windows.Forms.View.Details;
            this.fastDataListViewSecurities.VirtualMode = true;
            this.fastDataListViewSecurities.HeaderToolTipShowing += new System.EventHandler<BrightIdeasSoftware.ToolTipShowingEventArgs>(this.fastDataListViewSecurities_HeaderToolTipShowing);
            this.fastDataListViewSecurities.FormatCell += new System.EventHandler<BrightIdeasSoftware.FormatCellEventArgs>(this.fastDataListViewSecurities_FormatCell);
            this.fastDataListViewSecurities.SelectedIndexChanged += new System.EventHandler(this.fastDataListViewSecurities_SelectedIndexChanged);
            // 
            // olvColumnCode
            // 
            this.olvColumnCode.AspectName = "Symbol";
            this.olvColumnCode.Text = "Symbol";
            // 
            // olvColumnName
            // 
            this.olvColumnName.AspectName = "Name";
            this.olvColumnName.FillsFreeSpace = true;
            this.olvColumnName.Text = "Name";
            this.olvColumnName.Width = 207;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(222)))), ((int)(((byte)(243)))));
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(320, 58);
            this.panel1.TabIndex = 4;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.textBoxCodeSearch);
            this.panel2.Controls.Add(this.textBoxNameSearch);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(320, 58);
            this.panel2.TabIndex = 0;
            // 
            // textBoxCodeSearch
            // 
            this.textBoxCodeSearch.Location = new System.Drawing.Point(5, 4);
            this.textBoxCodeSearch.Name = "textBoxCodeSearch";
            this.textBoxCodeSearch.Size = new System.Drawing.Size(130, 20);
            this.textBoxCodeSearch.TabIndex = 1;
            this.textBoxCodeSearch.Text = "Search by symbol";
            this.textBoxCodeSearch.TextChanged += new System.EventHandler(this.textBoxCodeSearch_TextChanged);
            this.textBoxCodeSearch.Enter += new System.EventHandler(this.textBoxCodeSearch_Enter);
            this.textBoxCodeSearch.Leave += new System.EventHandler(this.textBoxCodeSearch_Leave);
            // 
            // textBoxNameSearch
            // 
            this.textBoxNameSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxNameSearch.Location = new System.Drawing.Point(5, 30);
            this.textBoxNameSearch.Name = "textBoxNameSearch";
            this.textBoxNameSearch.Size = new System.Drawing.Size(307, 20);
            this.textBoxNameSearch.TabIndex = 2;
            this.textBoxNameSearch.Text = "Search by name";
            this.textBoxNameSearch.TextChanged += new System.EventHandler(this.textBoxCodeSearch_TextChanged);
            this.textBoxNameSearch.Enter += new System.EventHandler(this.textBoxNameSearch_Enter);
            this.textBoxNameSearch.Leave += new System.EventHandler(this.textBoxNameSearch_Leave);
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Location = new System.Drawing.Point(333, 38);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(81, 20);
            this.numericUpDown1.TabIndex = 4;
            this.numericUpDown1.Value = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            this.numericUpDown1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.numericUpDown1_KeyUp);
            this.numericUpDown1.Leave += new System.EventHandler(this.numericUpDown1_Leave);
            // 
            // fastDataListViewPriceData
            // 
            this.fastDataListViewPriceData.AllColumns.Add(this.olvColumnDay);
            this.fastDataListViewPriceData.AllColumns.Add(this.olvColumnDate);
            this.fastDataListViewPriceData.AllColumns.Add(this.olvColumnOpen);
            this.fastDataListViewPriceData.AllColumns.Add(this.olvColumnHigh);
            this.fastDataListViewPriceData.AllColumns.Add(this.olvColumnLow);
            this.fastDataListViewPriceData.AllColumns.Add(this.olvColumnClose);
            this.fastDataListViewPriceData.AllColumns.Add(this.olvColumnVolume);
            this.fastDataListViewPriceData.AllColumns.Add(this.olvColumnAux1);
            this.fastDataListViewPriceData.AllColumns.Add(this.olvColumnAux2);
            this.fastDataListViewPriceData.AllColumns.Add(this.olvColumnAux3);
            this.fastDataListViewPriceData.AlternateRowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(246)))), ((int)(((byte)(251)))));
            this.fastDataListViewPriceData.CellEditUseWholeCell = false;
            this.fastDataListViewPriceData.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnDay,
            this.olvColumnDate,
            this.olvColumnOpen,
            this.olvColumnHigh,
            this.olvColumnLow,
            this.olvColumnClose,
            this.olvColumnVolume,
            this.olvColumnAux1,
            this.olvColumnAux2,
            this.olvColumnAux3});
            this.fastDataListViewPriceData.ContextMenuStrip = this.cmsColumnVisibility;
            this.fastDataListViewPriceData.Cursor = System.Windows.Forms.Cursors.Default;
            this.fastDataListViewPriceData.DataSource = null;
            this.fastDataListViewPriceData.FullRowSelect = true;
            this.fastDataListViewPriceData.HasCollapsibleGroups = false;
            this.fastDataListViewPriceData.HideSelection = false;
            this.fastDataListViewPriceData.Location = new System.Drawing.Point(236, 222);
            this.fastDataListViewPriceData.Name = "fastDataListViewPriceData";
            this.fastDataListViewPriceData.SelectColumnsOnRightClick = false;
            this.fastDataListViewPriceData.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.None;
            this.fastDataListViewPriceData.ShowGroups = false;
            this.fastDataListViewPriceData.Size = new System.Drawing.Size(775, 431);
            this.fastDataListViewPriceData.TabIndex = 1;
            this.fastDataListViewPriceData.UseAlternatingBackColors = true;
            this.fastDataListViewPriceData.UseCellFormatEvents = true;
            this.fastDataListViewPriceData.UseCompatibleStateImageBehavior = false;
            this.fastDataListViewPriceData.View = System.Windows.Forms.View.Details;
            this.fastDataListViewPriceData.VirtualMode = true;
            this.fastDataListViewPriceData.ColumnRightClick += new BrightIdeasSoftware.ColumnRightClickEventHandler(this.fastDataListViewPriceData_ColumnRightClick);
            // 
            // olvColumnDay
            // 
            this.olvColumnDay.AspectName = "Date";
            this.olvColumnDay.AspectToStringFormat = "{0:dddd}";
            this.olvColumnDay.IsEditable = false;
            this.olvColumnDay.Text = "Day";
            // 
            // olvColumnDate
            // 
            this.olvColumnDate.AspectName = "Date";
            this.olvColumnDate.AspectToStringFormat = "{0:d}";
            this.olvColumnDate.IsEditable = false;
            this.olvColumnDate.Text = "Date";
            // 
            // olvColumnOpen
            // 
            this.olvColumnOpen.AspectName = "Open";
            this.olvColumnOpen.IsEditable = false;
            this.olvColumnOpen.Text = "Open";
            // 
            // olvColumnHigh
            // 
            this.olvColumnHigh.AspectName = "High";
            this.olvColumnHigh.IsEditable = false;
            this.olvColumnHigh.Text = "High";
            // 
            // olvColumnLow
            // 
            this.olvColumnLow.AspectName = "Low";
            this.olvColumnLow.IsEditable = false;
            this.olvColumnLow.Text = "Low";
            // 
            // olvColumnClose
            // 
            this.olvColumnClose.AspectName = "Close";
            this.olvColumnClose.IsEditable = false;
            this.olvColumnClose.Text = "Close";
            // 
            // olvColumnVolume
            // 
            this.olvColumnVolume.AspectName = "Volume";
            this.olvColumnVolume.AspectToStringFormat = "{0:###,###,###,###,###,###0}";
            this.olvColumnVolume.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnVolume.IsEditable = false;
            this.olvColumnVolume.Text = "Volume";
            this.olvColumnVolume.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // olvColumnAux1
            // 
            this.olvColumnAux1.AspectName = "Aux1";
            this.olvColumnAux1.AspectToStringFormat = "{0:###,###,###,###,###,###0}";
            this.olvColumnAux1.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnAux1.IsEditable = false;
            this.olvColumnAux1.Text = "Turnover";
            this.olvColumnAux1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // olvColumnAux2
            // 
            this.olvColumnAux2.AspectName = "Aux2";
            this.olvColumnAux2.AspectToStringFormat = "{0:N}";
            this.olvColumnAux2.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnAux2.IsEditable = false;
            this.olvColumnAux2.Text = "Unadjusted close";
            this.olvColumnAux2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // olvColumnAux3
            // 
            this.olvColumnAux3.AspectName = "Aux3";
            this.olvColumnAux3.AspectToStringFormat = "{0:N}";
            this.olvColumnAux3.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.olvColumnAux3.IsEditable = false;
            this.olvColumnAux3.IsVisible = false;
            this.olvColumnAux3.Text = "Dividend";
            this.olvColumnAux3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmsColumnVisibility
            // 
            this.cmsColumnVisibility.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmsToolStripMenuItem});
            this.cmsColumnVisibility.Name = "cmsColumnVisibility";
            this.cmsColumnVisibility.Size = new System.Drawing.Size(178, 26);
            this.cmsColumnVisibility.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.cmsColumnVisibility_ItemClicked);
            // 
            // cmsToolStripMenuItem
            // 
            this.cmsToolStripMenuItem.Name = "cmsToolStripMenuItem";
            this.cmsToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.cmsToolStripMenuItem.Text = "No Security Loaded";
            // 
            // dtpTo
            // 
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpTo.Location = new System.Drawing.Point(333, 123);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(112, 20);
            this.dtpTo.TabIndex = 3;
            this.dtpTo.ValueChanged += new System.EventHandler(this.dtpFrom_ValueChanged);
            // 
            // dtpFrom
            // 
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFrom.Location = new System.Drawing.Point(333, 80);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(112, 20);
            this.dtpFrom.TabIndex = 2;
            this.dtpFrom.ValueChanged += new System.EventHandler(this.dtpFrom_ValueChanged);
            // 
            // ribbon1
            // 
            this.ribbon1.CaptionBarVisible = false;
            this.ribbon1.Cursor = System.Windows.Forms.Cursors.Default;
            this.ribbon1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ribbon1.Location = new System.Drawing.Point(0, 0);
            this.ribbon1.Minimized = false;
            this.ribbon1.Name = "ribbon1";
            // 
            // ribbon1.OrbDropDown
            // 
            this.ribbon1.OrbDropDown.BorderRoundness = 8;
            this.ribbon1.OrbDropDown.Location = new System.Drawing.Point(0, 0);
            this.ribbon1.OrbDropDown.Name = "";
            this.ribbon1.OrbDropDown.Size = new System.Drawing.Size(527, 72);
            this.ribbon1.OrbDropDown.TabIndex = 0;
            this.ribbon1.QuickAccessToolbar.DropDownButtonVisible = false;
            this.ribbon1.QuickAccessToolbar.Items.Add(this.ribbonButtonClose);
            this.ribbon1.RibbonTabFont = new System.Drawing.Font("Trebuchet MS", 9F);
            this.ribbon1.Size = new System.Drawing.Size(1007, 131);
            this.ribbon1.TabIndex = 22;
            this.ribbon1.Tabs.Add(this.ribbonTabView);
            this.ribbon1.TabsMargin = new System.Windows.Forms.Padding(12, 2, 20, 0);
            this.ribbon1.Text = "ribbon1";
            // 
            // ribbonButtonClose
            // 
            this.ribbonButtonClose.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonClose.Image")));
            this.ribbonButtonClose.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonClose.LargeImage")));
            this.ribbonButtonClose.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButtonClose.Name = "ribbonButtonClose";
            this.ribbonButtonClose.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonClose.SmallImage")));
            this.ribbonButtonClose.Text = "ribbonButton1";
            this.ribbonButtonClose.Visible = false;
            // 
            // ribbonTabView
            // 
            this.ribbonTabView.Name = "ribbonTabView";
            this.ribbonTabView.Panels.Add(this.ribbonPanelScroll);
            this.ribbonTabView.Panels.Add(this.ribbonPanelPeriodicity);
            this.ribbonTabView.Panels.Add(this.ribbonPanelRange);
            this.ribbonTabView.Panels.Add(this.ribbonPanelPadding);
            this.ribbonTabView.Panels.Add(this.ribbonPanelDataConfig);
            this.ribbonTabView.Panels.Add(this.ribbonPanelOther);
            this.ribbonTabView.Text = "";
            // 
            // ribbonPanelScroll
            // 
            this.ribbonPanelScroll.ButtonMoreVisible = false;
            this.ribbonPanelScroll.Image = ((System.Drawing.Image)(resources.GetObject("ribbonPanelScroll.Image")));
            this.ribbonPanelScroll.Items.Add(this.ribbonButtonScrollPrevious);
            this.ribbonPanelScroll.Items.Add(this.ribbonLabelCurrentSymbol);
            this.ribbonPanelScroll.Items.Add(this.ribbonButtonScrollNext);
            this.ribbonPanelScroll.Name = "ribbonPanelScroll";
            this.ribbonPanelScroll.Text = "Scroll";
            // 
            // ribbonButtonScrollPrevious
            // 
            this.ribbonButtonScrollPrevious.Enabled = false;
            this.ribbonButtonScrollPrevious.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonScrollPrevious.Image")));
            this.ribbonButtonScrollPrevious.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonScrollPrevious.LargeImage")));
            this.ribbonButtonScrollPrevious.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonScrollPrevious.Name = "ribbonButtonScrollPrevious";
            this.ribbonButtonScrollPrevious.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonScrollPrevious.SmallImage")));
            this.ribbonButtonScrollPrevious.Text = "Previous";
            this.ribbonButtonScrollPrevious.Click += new System.EventHandler(this.ribbonButtonScrollPrevious_Click);
            // 
            // ribbonLabelCurrentSymbol
            // 
            this.ribbonLabelCurrentSymbol.LabelWidth = 120;
            this.ribbonLabelCurrentSymbol.Name = "ribbonLabelCurrentSymbol";
            this.ribbonLabelCurrentSymbol.Text = "<nothing selected>";
            // 
            // ribbonButtonScrollNext
            // 
            this.ribbonButtonScrollNext.Enabled = false;
            this.ribbonButtonScrollNext.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonScrollNext.Image")));
            this.ribbonButtonScrollNext.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonScrollNext.LargeImage")));
            this.ribbonButtonScrollNext.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonScrollNext.Name = "ribbonButtonScrollNext";
            this.ribbonButtonScrollNext.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonScrollNext.SmallImage")));
            this.ribbonButtonScrollNext.Text = "Next";
            this.ribbonButtonScrollNext.Click += new System.EventHandler(this.ribbonButtonScrollNext_Click);
            // 
            // ribbonPanelPeriodicity
            // 
            this.ribbonPanelPeriodicity.ButtonMoreVisible = false;
            this.ribbonPanelPeriodicity.Image = ((System.Drawing.Image)(resources.GetObject("ribbonPanelPeriodicity.Image")));
            this.ribbonPanelPeriodicity.Items.Add(this.ribbonButtonPeriodDaily);
            this.ribbonPanelPeriodicity.Items.Add(this.ribbonButtonPeriodWeekly);
            this.ribbonPanelPeriodicity.Items.Add(this.ribbonButtonPeriodMonthly);
            this.ribbonPanelPeriodicity.Name = "ribbonPanelPeriodicity";
            this.ribbonPanelPeriodicity.Text = "Periodicity";
            // 
            // ribbonButtonPeriodDaily
            // 
            this.ribbonButtonPeriodDaily.Checked = true;
            this.ribbonButtonPeriodDaily.CheckedGroup = "Periodicity";
            this.ribbonButtonPeriodDaily.CheckOnClick = true;
            this.ribbonButtonPeriodDaily.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPeriodDaily.Image")));
            this.ribbonButtonPeriodDaily.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPeriodDaily.LargeImage")));
            this.ribbonButtonPeriodDaily.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonPeriodDaily.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonPeriodDaily.Name = "ribbonButtonPeriodDaily";
            this.ribbonButtonPeriodDaily.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPeriodDaily.SmallImage")));
            this.ribbonButtonPeriodDaily.Text = "Daily";
            this.ribbonButtonPeriodDaily.Click += new System.EventHandler(this.OnClickRangeType);
            // 
            // ribbonButtonPeriodWeekly
            // 
            this.ribbonButtonPeriodWeekly.CheckedGroup = "Periodicity";
            this.ribbonButtonPeriodWeekly.CheckOnClick = true;
            this.ribbonButtonPeriodWeekly.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPeriodWeekly.Image")));
            this.ribbonButtonPeriodWeekly.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPeriodWeekly.LargeImage")));
            this.ribbonButtonPeriodWeekly.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonPeriodWeekly.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonPeriodWeekly.Name = "ribbonButtonPeriodWeekly";
            this.ribbonButtonPeriodWeekly.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPeriodWeekly.SmallImage")));
            this.ribbonButtonPeriodWeekly.Text = "Weekly";
            this.ribbonButtonPeriodWeekly.Click += new System.EventHandler(this.OnClickRangeType);
            // 
            // ribbonButtonPeriodMonthly
            // 
            this.ribbonButtonPeriodMonthly.CheckedGroup = "Periodicity";
            this.ribbonButtonPeriodMonthly.CheckOnClick = true;
            this.ribbonButtonPeriodMonthly.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPeriodMonthly.Image")));
            this.ribbonButtonPeriodMonthly.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPeriodMonthly.LargeImage")));
            this.ribbonButtonPeriodMonthly.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonPeriodMonthly.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonPeriodMonthly.Name = "ribbonButtonPeriodMonthly";
            this.ribbonButtonPeriodMonthly.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonPeriodMonthly.SmallImage")));
            this.ribbonButtonPeriodMonthly.Text = "Monthly";
            this.ribbonButtonPeriodMonthly.Click += new System.EventHandler(this.OnClickRangeType);
            // 
            // ribbonPanelRange
            // 
            this.ribbonPanelRange.ButtonMoreVisible = false;
            this.ribbonPanelRange.Image = ((System.Drawing.Image)(resources.GetObject("ribbonPanelRange.Image")));
            this.ribbonPanelRange.Items.Add(this.ribbonButtonRangeShowAll);
            this.ribbonPanelRange.Items.Add(this.ribbonButtonShowLast);
            this.ribbonPanelRange.Items.Add(this.ribbonHostLimit);
            this.ribbonPanelRange.Items.Add(this.ribbonSeparator2);
            this.ribbonPanelRange.Items.Add(this.ribbonButtonShowDefinedRange);
            this.ribbonPanelRange.Items.Add(this.ribbonHostFromDate);
            this.ribbonPanelRange.Items.Add(this.ribbonHostToDate);
            this.ribbonPanelRange.Name = "ribbonPanelRange";
            this.ribbonPanelRange.Text = "Range";
            // 
            // ribbonButtonRangeShowAll
            // 
            this.ribbonButtonRangeShowAll.Checked = true;
            this.ribbonButtonRangeShowAll.CheckedGroup = "Range";
            this.ribbonButtonRangeShowAll.CheckOnClick = true;
            this.ribbonButtonRangeShowAll.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonRangeShowAll.Image")));
            this.ribbonButtonRangeShowAll.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonRangeShowAll.LargeImage")));
            this.ribbonButtonRangeShowAll.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonRangeShowAll.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonRangeShowAll.Name = "ribbonButtonRangeShowAll";
            this.ribbonButtonRangeShowAll.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonRangeShowAll.SmallImage")));
            this.ribbonButtonRangeShowAll.Text = "Show All";
            this.ribbonButtonRangeShowAll.Click += new System.EventHandler(this.ribbonButtonRangeShowAll_Click);
            // 
            // ribbonButtonShowLast
            // 
            this.ribbonButtonShowLast.CheckedGroup = "Range";
            this.ribbonButtonShowLast.CheckOnClick = true;
            this.ribbonButtonShowLast.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonShowLast.Image")));
            this.ribbonButtonShowLast.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonShowLast.LargeImage")));
            this.ribbonButtonShowLast.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonShowLast.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonShowLast.Name = "ribbonButtonShowLast";
            this.ribbonButtonShowLast.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonShowLast.SmallImage")));
            this.ribbonButtonShowLast.Text = "Show Last ...";
            this.ribbonButtonShowLast.Click += new System.EventHandler(this.ribbonButtonRangeShowAll_Click);
            // 
            // ribbonHostLimit
            // 
            this.ribbonHostLimit.HostedControl = this.numericUpDown1;
            this.ribbonHostLimit.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonHostLimit.Name = "ribbonHostLimit";
            // 
            // ribbonSeparator2
            // 
            this.ribbonSeparator2.Name = "ribbonSeparator2";
            // 
            // ribbonButtonShowDefinedRange
            // 
            this.ribbonButtonShowDefinedRange.CheckedGroup = "Range";
            this.ribbonButtonShowDefinedRange.CheckOnClick = true;
            this.ribbonButtonShowDefinedRange.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonShowDefinedRange.Image")));
            this.ribbonButtonShowDefinedRange.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonShowDefinedRange.LargeImage")));
            this.ribbonButtonShowDefinedRange.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonShowDefinedRange.Name = "ribbonButtonShowDefinedRange";
            this.ribbonButtonShowDefinedRange.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonShowDefinedRange.SmallImage")));
            this.ribbonButtonShowDefinedRange.Text = "Start/End ...";
            this.ribbonButtonShowDefinedRange.Click += new System.EventHandler(this.ribbonButtonRangeShowAll_Click);
            // 
            // ribbonHostFromDate
            // 
            this.ribbonHostFromDate.HostedControl = this.dtpFrom;
            this.ribbonHostFromDate.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonHostFromDate.Name = "ribbonHostFromDate";
            this.ribbonHostFromDate.Text = "First date";
            // 
            // ribbonHostToDate
            // 
            this.ribbonHostToDate.HostedControl = this.dtpTo;
            this.ribbonHostToDate.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonHostToDate.Name = "ribbonHostToDate";
            this.ribbonHostToDate.Text = "Last date";
            this.ribbonHostToDate.Value = "";
            // 
            // ribbonPanelPadding
            // 
            this.ribbonPanelPadding.ButtonMoreVisible = false;
            this.ribbonPanelPadding.Image = ((System.Drawing.Image)(resources.GetObject("ribbonPanelPadding.Image")));
            this.ribbonPanelPadding.Items.Add(this.ribbonButtonDatePadNone);
            this.ribbonPanelPadding.Items.Add(this.ribbonButtondatePadMarket);
            this.ribbonPanelPadding.Items.Add(this.ribbonButtonDatePadWeekdays);
            this.ribbonPanelPadding.Items.Add(this.ribbonButtonDatePadCal);
            this.ribbonPanelPadding.Name = "ribbonPanelPadding";
            this.ribbonPanelPadding.Text = "Padding";
            // 
            // ribbonButtonDatePadNone
            // 
            this.ribbonButtonDatePadNone.Checked = true;
            this.ribbonButtonDatePadNone.CheckedGroup = "DatePadding";
            this.ribbonButtonDatePadNone.CheckOnClick = true;
            this.ribbonButtonDatePadNone.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDatePadNone.Image")));
            this.ribbonButtonDatePadNone.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDatePadNone.LargeImage")));
            this.ribbonButtonDatePadNone.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButtonDatePadNone.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButtonDatePadNone.Name = "ribbonButtonDatePadNone";
            this.ribbonButtonDatePadNone.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDatePadNone.SmallImage")));
            this.ribbonButtonDatePadNone.Text = "No date padding";
            this.ribbonButtonDatePadNone.TextAlignment = System.Windows.Forms.RibbonItem.RibbonItemTextAlignment.Center;
            this.ribbonButtonDatePadNone.Click += new System.EventHandler(this.ribbonButtonDatePadNone_Click);
            // 
            // ribbonButtondatePadMarket
            // 
            this.ribbonButtondatePadMarket.CheckedGroup = "DatePadding";
            this.ribbonButtondatePadMarket.CheckOnClick = true;
            this.ribbonButtondatePadMarket.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtondatePadMarket.Image")));
            this.ribbonButtondatePadMarket.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtondatePadMarket.LargeImage")));
            this.ribbonButtondatePadMarket.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtondatePadMarket.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtondatePadMarket.Name = "ribbonButtondatePadMarket";
            this.ribbonButtondatePadMarket.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtondatePadMarket.SmallImage")));
            this.ribbonButtondatePadMarket.Text = "All market days";
            this.ribbonButtondatePadMarket.Click += new System.EventHandler(this.ribbonButtonDatePadNone_Click);
            // 
            // ribbonButtonDatePadWeekdays
            // 
            this.ribbonButtonDatePadWeekdays.CheckedGroup = "DatePadding";
            this.ribbonButtonDatePadWeekdays.CheckOnClick = true;
            this.ribbonButtonDatePadWeekdays.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDatePadWeekdays.Image")));
            this.ribbonButtonDatePadWeekdays.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDatePadWeekdays.LargeImage")));
            this.ribbonButtonDatePadWeekdays.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonDatePadWeekdays.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonDatePadWeekdays.Name = "ribbonButtonDatePadWeekdays";
            this.ribbonButtonDatePadWeekdays.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDatePadWeekdays.SmallImage")));
            this.ribbonButtonDatePadWeekdays.Text = "All weekdays";
            this.ribbonButtonDatePadWeekdays.Click += new System.EventHandler(this.ribbonButtonDatePadNone_Click);
            // 
            // ribbonButtonDatePadCal
            // 
            this.ribbonButtonDatePadCal.CheckedGroup = "DatePadding";
            this.ribbonButtonDatePadCal.CheckOnClick = true;
            this.ribbonButtonDatePadCal.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDatePadCal.Image")));
            this.ribbonButtonDatePadCal.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDatePadCal.LargeImage")));
            this.ribbonButtonDatePadCal.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonDatePadCal.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonDatePadCal.Name = "ribbonButtonDatePadCal";
            this.ribbonButtonDatePadCal.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDatePadCal.SmallImage")));
            this.ribbonButtonDatePadCal.Text = "All calendar days";
            this.ribbonButtonDatePadCal.Click += new System.EventHandler(this.ribbonButtonDatePadNone_Click);
            // 
            // ribbonPanelDataConfig
            // 
            this.ribbonPanelDataConfig.ButtonMoreVisible = false;
            this.ribbonPanelDataConfig.Image = global::Alvolix.dView.Properties.Resources.application_edit;
            this.ribbonPanelDataConfig.Items.Add(this.ribbonButtonOptionsEquities);
            this.ribbonPanelDataConfig.Items.Add(this.ribbonButtonOptionsFutures);
            this.ribbonPanelDataConfig.Name = "ribbonPanelDataConfig";
            this.ribbonPanelDataConfig.Text = "Data Configuration";
            // 
            // ribbonButtonOptionsEquities
            // 
            this.ribbonButtonOptionsEquities.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonOptionsEquities.Image")));
            this.ribbonButtonOptionsEquities.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonOptionsEquities.LargeImage")));
            this.ribbonButtonOptionsEquities.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButtonOptionsEquities.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButtonOptionsEquities.Name = "ribbonButtonOptionsEquities";
            this.ribbonButtonOptionsEquities.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonOptionsEquities.SmallImage")));
            this.ribbonButtonOptionsEquities.Text = "Stocks";
            this.ribbonButtonOptionsEquities.ToolTip = "";
            this.ribbonButtonOptionsEquities.Click += new System.EventHandler(this.ribbonButtonOptions_Click);
            // 
            // ribbonButtonOptionsFutures
            // 
            this.ribbonButtonOptionsFutures.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonOptionsFutures.Image")));
            this.ribbonButtonOptionsFutures.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonOptionsFutures.LargeImage")));
            this.ribbonButtonOptionsFutures.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButtonOptionsFutures.MinSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButtonOptionsFutures.Name = "ribbonButtonOptionsFutures";
            this.ribbonButtonOptionsFutures.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonOptionsFutures.SmallImage")));
            this.ribbonButtonOptionsFutures.Text = "Futures";
            this.ribbonButtonOptionsFutures.Click += new System.EventHandler(this.ribbonButtonOptionsFutures_Click);
            // 
            // ribbonPanelOther
            // 
            this.ribbonPanelOther.ButtonMoreVisible = false;
            this.ribbonPanelOther.Image = ((System.Drawing.Image)(resources.GetObject("ribbonPanelOther.Image")));
            this.ribbonPanelOther.Items.Add(this.ribbonButtonAbout);
            this.ribbonPanelOther.Name = "ribbonPanelOther";
            this.ribbonPanelOther.Text = "Other";
            this.ribbonPanelOther.Visible = false;
            // 
            // ribbonButtonAbout
            // 
            this.ribbonButtonAbout.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAbout.Image")));
            this.ribbonButtonAbout.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAbout.LargeImage")));
            this.ribbonButtonAbout.Name = "ribbonButtonAbout";
            this.ribbonButtonAbout.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAbout.SmallImage")));
            this.ribbonButtonAbout.Text = "About";
            this.ribbonButtonAbout.Click += new System.EventHandler(this.ribbonButtonAbout_Click);
            // 
            // FormMainNISdView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1007, 690);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.lblCodeOrAssetId);
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.ribbon1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FormMainNISdView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Alvolix Data Viewer";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMainNISdView_FormClosed);
            this.Load += new System.EventHandler(this.FormMainNISdView_Load);
            this.ResizeBegin += new System.EventHandler(this.FormMainNISdView_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.FormMainNISdView_ResizeEnd);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.splitContainerSideBar.Panel1.ResumeLayout(false);
            this.splitContainerSideBar.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerSideBar)).EndInit();
            this.splitContainerSideBar.ResumeLayout(false);
            this.tabControlLeftSideBarTop.ResumeLayout(false);
            this.tabPageDatabase.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fastDataListViewDatabases)).EndInit();
            this.tabPageWatchList.ResumeLayout(false);
            this.panelWatchlists.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fastDataListViewWatchlists)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fastDataListViewSecurities)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fastDataListViewPriceData)).EndInit();
            this.cmsColumnVisibility.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsslblPriceRecCount;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.SplitContainer splitContainerSideBar;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.Label lblCodeOrAssetId;
        private System.Windows.Forms.ToolStripStatusLabel tsslMouseOverChart;
        private System.Windows.Forms.TextBox textBoxNameSearch;
        private System.Windows.Forms.TextBox textBoxCodeSearch;
        private BrightIdeasSoftware.FastDataListView fastDataListViewSecurities;
        private BrightIdeasSoftware.OLVColumn olvColumnCode;
        private BrightIdeasSoftware.OLVColumn olvColumnName;
        private BrightIdeasSoftware.FastDataListView fastDataListViewPriceData;
        private BrightIdeasSoftware.OLVColumn olvColumnDate;
        private BrightIdeasSoftware.OLVColumn olvColumnOpen;
        private BrightIdeasSoftware.OLVColumn olvColumnHigh;
        private BrightIdeasSoftware.OLVColumn olvColumnLow;
        private BrightIdeasSoftware.OLVColumn olvColumnClose;
        private BrightIdeasSoftware.OLVColumn olvColumnAux1;
        private BrightIdeasSoftware.OLVColumn olvColumnAux2;
        private BrightIdeasSoftware.OLVColumn olvColumnAux3;
        private BrightIdeasSoftware.OLVColumn olvColumnVolume;
        private System.Windows.Forms.Ribbon ribbon1;
        private System.Windows.Forms.RibbonButton ribbonButtonClose;
        private System.Windows.Forms.RibbonTab ribbonTabView;
        private System.Windows.Forms.RibbonPanel ribbonPanelPeriodicity;
        private System.Windows.Forms.RibbonButton ribbonButtonPeriodDaily;
        private System.Windows.Forms.RibbonButton ribbonButtonPeriodWeekly;
        private System.Windows.Forms.RibbonButton ribbonButtonPeriodMonthly;
        private System.Windows.Forms.RibbonPanel ribbonPanelScroll;
        private System.Windows.Forms.RibbonButton ribbonButtonScrollPrevious;
        private System.Windows.Forms.RibbonLabel ribbonLabelCurrentSymbol;
        private System.Windows.Forms.RibbonButton ribbonButtonScrollNext;
        private System.Windows.Forms.RibbonPanel ribbonPanelDatePadding;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelCode;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelName;
        private System.Windows.Forms.RibbonPanel ribbonPanelDataConfig;
        private System.Windows.Forms.RibbonButton ribbonButtonOptionsEquities;
        private System.Windows.Forms.RibbonPanel ribbonPanelOther;
        private System.Windows.Forms.RibbonButton ribbonButtonAbout;
        private System.Windows.Forms.RibbonPanel ribbonPanelRange;
        private System.Windows.Forms.RibbonButton ribbonButtonRangeShowAll;
        private System.Windows.Forms.RibbonButton ribbonButtonShowLast;
        private System.Windows.Forms.RibbonSeparator ribbonSeparator2;
        private System.Windows.Forms.RibbonButton ribbonButtonShowDefinedRange;
        private System.Windows.Forms.RibbonHost ribbonHostFromDate;
        private System.Windows.Forms.RibbonHost ribbonHostToDate;
        private System.Windows.Forms.RibbonPanel ribbonPanelPadding;
        private System.Windows.Forms.RibbonButton ribbonButtonDatePadNone;
        private System.Windows.Forms.RibbonButton ribbonButtondatePadMarket;
        private System.Windows.Forms.RibbonButton ribbonButtonDatePadWeekdays;
        private System.Windows.Forms.RibbonButton ribbonButtonDatePadCal;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.RibbonHost ribbonHostLimit;
        private System.Windows.Forms.RibbonPanel ribbonPanel1;
        private System.Windows.Forms.Panel panel2;
        private BrightIdeasSoftware.OLVColumn olvColumnDay;
        private System.Windows.Forms.TabControl tabControlLeftSideBarTop;
        private System.Windows.Forms.TabPage tabPageWatchList;
        private System.Windows.Forms.TabPage tabPageDatabase;
        private System.Windows.Forms.Panel panelWatchlists;
        private System.Windows.Forms.Panel panel3;
        private BrightIdeasSoftware.FastDataListView fastDataListViewDatabases;
        private BrightIdeasSoftware.OLVColumn olvColumnDBSelect;
        private BrightIdeasSoftware.FastDataListView fastDataListViewWatchlists;
        private BrightIdeasSoftware.OLVColumn olvColumnWatchListName;
        private System.Windows.Forms.RibbonButton ribbonButtonOptionsFutures;
        private System.Windows.Forms.ContextMenuStrip cmsColumnVisibility;
        private System.Windows.Forms.ToolStripMenuItem cmsToolStripMenuItem;

    }
}
