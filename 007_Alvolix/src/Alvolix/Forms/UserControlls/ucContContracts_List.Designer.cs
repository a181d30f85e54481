namespace Alvolix.Forms.UserControlls
{
    partial class ucContContracts_List
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucContContracts_List));
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.checkBoxAnyRefDay = new System.Windows.Forms.CheckBox();
            this.checkBoxAnyContractType = new System.Windows.Forms.CheckBox();
            this.checkBoxTabUserDefined = new System.Windows.Forms.CheckBox();
            this.checkBoxTabDefault = new System.Windows.Forms.CheckBox();
            this.dataGridViewContracts = new System.Windows.Forms.DataGridView();
            this.symbolDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contractMonthsDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RollBefore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DaysBefore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cCControllerItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.buttonEdit = new System.Windows.Forms.Button();
            this.checkBoxFilterRefLTD = new System.Windows.Forms.CheckBox();
            this.checkBoxFilterRefFND = new System.Windows.Forms.CheckBox();
            this.checkBoxFilterContractPromAdj = new System.Windows.Forms.CheckBox();
            this.checkBoxFilterContractBackAdj = new System.Windows.Forms.CheckBox();
            this.checkBoxFilterContractSimple = new System.Windows.Forms.CheckBox();
            this.textBoxSearchByName = new System.Windows.Forms.TextBox();
            this.textBoxSearchBySymbol = new System.Windows.Forms.TextBox();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.pictureBoxIconCC = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonDefaultSettings = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonClone = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewContracts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cCControllerItemBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIconCC)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "RollBefore";
            this.dataGridViewTextBoxColumn1.HeaderText = "Roll before...";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // checkBoxAnyRefDay
            // 
            this.checkBoxAnyRefDay.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxAnyRefDay.BackColor = System.Drawing.Color.White;
            this.checkBoxAnyRefDay.Checked = true;
            this.checkBoxAnyRefDay.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAnyRefDay.FlatAppearance.CheckedBackColor = System.Drawing.Color.CornflowerBlue;
            this.checkBoxAnyRefDay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBoxAnyRefDay.ForeColor = System.Drawing.Color.White;
            this.checkBoxAnyRefDay.Location = new System.Drawing.Point(37, 202);
            this.checkBoxAnyRefDay.Name = "checkBoxAnyRefDay";
            this.checkBoxAnyRefDay.Size = new System.Drawing.Size(45, 24);
            this.checkBoxAnyRefDay.TabIndex = 39;
            this.checkBoxAnyRefDay.Text = "Any";
            this.checkBoxAnyRefDay.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxAnyRefDay.UseVisualStyleBackColor = false;
            this.checkBoxAnyRefDay.CheckedChanged += new System.EventHandler(this.toggleCheckBoxFiltersRefDay);
            // 
            // checkBoxAnyContractType
            // 
            this.checkBoxAnyContractType.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxAnyContractType.BackColor = System.Drawing.Color.White;
            this.checkBoxAnyContractType.Checked = true;
            this.checkBoxAnyContractType.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAnyContractType.FlatAppearance.CheckedBackColor = System.Drawing.Color.CornflowerBlue;
            this.checkBoxAnyContractType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBoxAnyContractType.ForeColor = System.Drawing.Color.White;
            this.checkBoxAnyContractType.Location = new System.Drawing.Point(37, 158);
            this.checkBoxAnyContractType.Name = "checkBoxAnyContractType";
            this.checkBoxAnyContractType.Size = new System.Drawing.Size(45, 24);
            this.checkBoxAnyContractType.TabIndex = 38;
            this.checkBoxAnyContractType.Text = "Any";
            this.checkBoxAnyContractType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxAnyContractType.UseVisualStyleBackColor = false;
            this.checkBoxAnyContractType.CheckedChanged += new System.EventHandler(this.checkBoxToggleFilters);
            // 
            // checkBoxTabUserDefined
            // 
            this.checkBoxTabUserDefined.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxTabUserDefined.BackColor = System.Drawing.Color.White;
            this.checkBoxTabUserDefined.FlatAppearance.CheckedBackColor = System.Drawing.Color.CornflowerBlue;
            this.checkBoxTabUserDefined.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBoxTabUserDefined.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBoxTabUserDefined.Location = new System.Drawing.Point(144, 84);
            this.checkBoxTabUserDefined.Name = "checkBoxTabUserDefined";
            this.checkBoxTabUserDefined.Size = new System.Drawing.Size(129, 24);
            this.checkBoxTabUserDefined.TabIndex = 37;
            this.checkBoxTabUserDefined.Text = "Customized";
            this.checkBoxTabUserDefined.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxTabUserDefined.UseVisualStyleBackColor = false;
            this.checkBoxTabUserDefined.CheckedChanged += new System.EventHandler(this.checkBoxTabUserDefined_CheckedChanged);
            // 
            // checkBoxTabDefault
            // 
            this.checkBoxTabDefault.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxTabDefault.BackColor = System.Drawing.Color.White;
            this.checkBoxTabDefault.Checked = true;
            this.checkBoxTabDefault.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxTabDefault.FlatAppearance.CheckedBackColor = System.Drawing.Color.CornflowerBlue;
            this.checkBoxTabDefault.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBoxTabDefault.ForeColor = System.Drawing.Color.White;
            this.checkBoxTabDefault.Location = new System.Drawing.Point(15, 84);
            this.checkBoxTabDefault.Name = "checkBoxTabDefault";
            this.checkBoxTabDefault.Size = new System.Drawing.Size(129, 24);
            this.checkBoxTabDefault.TabIndex = 36;
            this.checkBoxTabDefault.Text = "Primary";
            this.checkBoxTabDefault.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxTabDefault.UseVisualStyleBackColor = false;
            this.checkBoxTabDefault.CheckedChanged += new System.EventHandler(this.checkBoxTabDefault_CheckedChanged);
            // 
            // dataGridViewContracts
            // 
            this.dataGridViewContracts.AllowUserToAddRows = false;
            this.dataGridViewContracts.AllowUserToDeleteRows = false;
            this.dataGridViewContracts.AllowUserToResizeRows = false;
            this.dataGridViewContracts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewContracts.AutoGenerateColumns = false;
            this.dataGridViewContracts.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dataGridViewContracts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewContracts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.symbolDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.contractMonthsDataGridViewTextBoxColumn,
            this.RollBefore,
            this.DaysBefore});
            this.dataGridViewContracts.DataSource = this.cCControllerItemBindingSource;
            this.dataGridViewContracts.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewContracts.Location = new System.Drawing.Point(15, 236);
            this.dataGridViewContracts.MultiSelect = false;
            this.dataGridViewContracts.Name = "dataGridViewContracts";
            this.dataGridViewContracts.ReadOnly = true;
            this.dataGridViewContracts.RowHeadersVisible = false;
            this.dataGridViewContracts.RowHeadersWidth = 22;
            this.dataGridViewContracts.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewContracts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewContracts.ShowCellErrors = false;
            this.dataGridViewContracts.ShowEditingIcon = false;
            this.dataGridViewContracts.ShowRowErrors = false;
            this.dataGridViewContracts.Size = new System.Drawing.Size(561, 215);
            this.dataGridViewContracts.TabIndex = 35;
            this.dataGridViewContracts.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dataGridViewContracts_CellToolTipTextNeeded);
            // 
            // symbolDataGridViewTextBoxColumn
            // 
            this.symbolDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.symbolDataGridViewTextBoxColumn.DataPropertyName = "Symbol";
            this.symbolDataGridViewTextBoxColumn.HeaderText = "Symbol";
            this.symbolDataGridViewTextBoxColumn.Name = "symbolDataGridViewTextBoxColumn";
            this.symbolDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // contractMonthsDataGridViewTextBoxColumn
            // 
            this.contractMonthsDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.contractMonthsDataGridViewTextBoxColumn.DataPropertyName = "ContractMonths";
            this.contractMonthsDataGridViewTextBoxColumn.HeaderText = "Contract Months";
            this.contractMonthsDataGridViewTextBoxColumn.MinimumWidth = 110;
            this.contractMonthsDataGridViewTextBoxColumn.Name = "contractMonthsDataGridViewTextBoxColumn";
            this.contractMonthsDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // RollBefore
            // 
            this.RollBefore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.RollBefore.DataPropertyName = "RollBefore";
            this.RollBefore.HeaderText = "Roll before...";
            this.RollBefore.MinimumWidth = 100;
            this.RollBefore.Name = "RollBefore";
            this.RollBefore.ReadOnly = true;
            // 
            // DaysBefore
            // 
            this.DaysBefore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DaysBefore.DataPropertyName = "DaysBefore";
            this.DaysBefore.HeaderText = "Days before...";
            this.DaysBefore.MinimumWidth = 100;
            this.DaysBefore.Name = "DaysBefore";
            this.DaysBefore.ReadOnly = true;
            // 
            // cCControllerItemBindingSource
            // 
            this.cCControllerItemBindingSource.DataSource = typeof(Alvolix.Classes.CCControllerItem);
            // 
            // buttonEdit
            // 
            this.buttonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEdit.Location = new System.Drawing.Point(420, 454);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(75, 23);
            this.buttonEdit.TabIndex = 34;
            this.buttonEdit.Text = "Edit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Visible = false;
            this.buttonEdit.Click += new System.EventHandler(this.buttonClone_Click);
            // 
            // checkBoxFilterRefLTD
            // 
            this.checkBoxFilterRefLTD.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxFilterRefLTD.BackColor = System.Drawing.Color.White;
            this.checkBoxFilterRefLTD.FlatAppearance.CheckedBackColor = System.Drawing.Color.CornflowerBlue;
            this.checkBoxFilterRefLTD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBoxFilterRefLTD.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBoxFilterRefLTD.Location = new System.Drawing.Point(223, 202);
            this.checkBoxFilterRefLTD.Name = "checkBoxFilterRefLTD";
            this.checkBoxFilterRefLTD.Size = new System.Drawing.Size(129, 24);
            this.checkBoxFilterRefLTD.TabIndex = 33;
            this.checkBoxFilterRefLTD.Text = "Last Trading Day (LTD)";
            this.checkBoxFilterRefLTD.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxFilterRefLTD.UseVisualStyleBackColor = false;
            this.checkBoxFilterRefLTD.CheckedChanged += new System.EventHandler(this.toggleCheckBoxFiltersRefDay);
            // 
            // checkBoxFilterRefFND
            // 
            this.checkBoxFilterRefFND.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxFilterRefFND.BackColor = System.Drawing.Color.White;
            this.checkBoxFilterRefFND.FlatAppearance.CheckedBackColor = System.Drawing.Color.CornflowerBlue;
            this.checkBoxFilterRefFND.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBoxFilterRefFND.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBoxFilterRefFND.Location = new System.Drawing.Point(88, 202);
            this.checkBoxFilterRefFND.Name = "checkBoxFilterRefFND";
            this.checkBoxFilterRefFND.Size = new System.Drawing.Size(129, 24);
            this.checkBoxFilterRefFND.TabIndex = 32;
            this.checkBoxFilterRefFND.Text = "First Notice Day (FND)";
            this.checkBoxFilterRefFND.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxFilterRefFND.UseVisualStyleBackColor = false;
            this.checkBoxFilterRefFND.CheckedChanged += new System.EventHandler(this.toggleCheckBoxFiltersRefDay);
            // 
            // checkBoxFilterContractPromAdj
            // 
            this.checkBoxFilterContractPromAdj.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxFilterContractPromAdj.BackColor = System.Drawing.Color.White;
            this.checkBoxFilterContractPromAdj.FlatAppearance.CheckedBackColor = System.Drawing.Color.CornflowerBlue;
            this.checkBoxFilterContractPromAdj.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBoxFilterContractPromAdj.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBoxFilterContractPromAdj.Location = new System.Drawing.Point(301, 158);
            this.checkBoxFilterContractPromAdj.Name = "checkBoxFilterContractPromAdj";
            this.checkBoxFilterContractPromAdj.Size = new System.Drawing.Size(155, 24);
            this.checkBoxFilterContractPromAdj.TabIndex = 30;
            this.checkBoxFilterContractPromAdj.Text = "Proportionally Adjusted (CCP)";
            this.checkBoxFilterContractPromAdj.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxFilterContractPromAdj.UseVisualStyleBackColor = false;
            this.checkBoxFilterContractPromAdj.CheckedChanged += new System.EventHandler(this.checkBoxToggleFilters);
            // 
            // checkBoxFilterContractBackAdj
            // 
            this.checkBoxFilterContractBackAdj.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxFilterContractBackAdj.BackColor = System.Drawing.Color.White;
            this.checkBoxFilterContractBackAdj.FlatAppearance.CheckedBackColor = System.Drawing.Color.CornflowerBlue;
            this.checkBoxFilterContractBackAdj.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBoxFilterContractBackAdj.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBoxFilterContractBackAdj.Location = new System.Drawing.Point(167, 158);
            this.checkBoxFilterContractBackAdj.Name = "checkBoxFilterContractBackAdj";
            this.checkBoxFilterContractBackAdj.Size = new System.Drawing.Size(129, 24);
            this.checkBoxFilterContractBackAdj.TabIndex = 29;
            this.checkBoxFilterContractBackAdj.Text = "Back-Adjusted (CCB)";
            this.checkBoxFilterContractBackAdj.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxFilterContractBackAdj.UseVisualStyleBackColor = false;
            this.checkBoxFilterContractBackAdj.CheckedChanged += new System.EventHandler(this.checkBoxToggleFilters);
            // 
            // checkBoxFilterContractSimple
            // 
            this.checkBoxFilterContractSimple.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBoxFilterContractSimple.BackColor = System.Drawing.Color.White;
            this.checkBoxFilterContractSimple.FlatAppearance.CheckedBackColor = System.Drawing.Color.CornflowerBlue;
            this.checkBoxFilterContractSimple.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBoxFilterContractSimple.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBoxFilterContractSimple.Location = new System.Drawing.Point(87, 158);
            this.checkBoxFilterContractSimple.Name = "checkBoxFilterContractSimple";
            this.checkBoxFilterContractSimple.Size = new System.Drawing.Size(75, 24);
            this.checkBoxFilterContractSimple.TabIndex = 28;
            this.checkBoxFilterContractSimple.Text = "Simple";
            this.checkBoxFilterContractSimple.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxFilterContractSimple.UseVisualStyleBackColor = false;
            this.checkBoxFilterContractSimple.CheckedChanged += new System.EventHandler(this.checkBoxToggleFilters);
            // 
            // textBoxSearchByName
            // 
            this.textBoxSearchByName.ForeColor = System.Drawing.SystemColors.GrayText;
            this.textBoxSearchByName.Location = new System.Drawing.Point(223, 114);
            this.textBoxSearchByName.Name = "textBoxSearchByName";
            this.textBoxSearchByName.Size = new System.Drawing.Size(310, 20);
            this.textBoxSearchByName.TabIndex = 26;
            this.textBoxSearchByName.Text = "Search by Name";
            this.textBoxSearchByName.Enter += new System.EventHandler(this.textBoxSearchByName_Enter);
            this.textBoxSearchByName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxSearchByName_KeyUp);
            this.textBoxSearchByName.Leave += new System.EventHandler(this.textBoxSearchByName_Leave);
            // 
            // textBoxSearchBySymbol
            // 
            this.textBoxSearchBySymbol.ForeColor = System.Drawing.SystemColors.GrayText;
            this.textBoxSearchBySymbol.Location = new System.Drawing.Point(16, 114);
            this.textBoxSearchBySymbol.Name = "textBoxSearchBySymbol";
            this.textBoxSearchBySymbol.Size = new System.Drawing.Size(181, 20);
            this.textBoxSearchBySymbol.TabIndex = 25;
            this.textBoxSearchBySymbol.Text = "Search by Symbol";
            this.textBoxSearchBySymbol.Enter += new System.EventHandler(this.textBoxSearchBySymbol_Enter);
            this.textBoxSearchBySymbol.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxSearchBySymbol_KeyUp);
            this.textBoxSearchBySymbol.Leave += new System.EventHandler(this.textBoxSearchBySymbol_Leave);
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "RollBefore";
            this.dataGridViewTextBoxColumn2.HeaderText = "Roll before...";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // label23
            // 
            this.label23.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label23.Location = new System.Drawing.Point(102, 44);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(474, 37);
            this.label23.TabIndex = 84;
            this.label23.Text = "Use search and filtering to choose a particular Primary contract to clone; then e" +
    "dit the parameters of the clone to create a customized version of the primary.";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new System.Drawing.Point(101, 13);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(142, 19);
            this.label22.TabIndex = 83;
            this.label22.Text = "Contract Builder";
            // 
            // pictureBoxIconCC
            // 
            this.pictureBoxIconCC.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxIconCC.Image")));
            this.pictureBoxIconCC.Location = new System.Drawing.Point(15, 13);
            this.pictureBoxIconCC.Name = "pictureBoxIconCC";
            this.pictureBoxIconCC.Size = new System.Drawing.Size(64, 64);
            this.pictureBoxIconCC.TabIndex = 82;
            this.pictureBoxIconCC.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 185);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 13);
            this.label1.TabIndex = 88;
            this.label1.Text = "Filter by reference day";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 140);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 13);
            this.label2.TabIndex = 89;
            this.label2.Text = "Filter by Contract Type";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "RollBefore";
            this.dataGridViewTextBoxColumn3.HeaderText = "Roll before...";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 95;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Width = 95;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "RollBefore";
            this.dataGridViewTextBoxColumn4.HeaderText = "Roll before...";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 100;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn5.DataPropertyName = "RollBefore";
            this.dataGridViewTextBoxColumn5.HeaderText = "Roll before...";
            this.dataGridViewTextBoxColumn5.MinimumWidth = 100;
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // buttonDefaultSettings
            // 
            this.buttonDefaultSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDefaultSettings.Location = new System.Drawing.Point(248, 454);
            this.buttonDefaultSettings.Name = "buttonDefaultSettings";
            this.buttonDefaultSettings.Size = new System.Drawing.Size(120, 23);
            this.buttonDefaultSettings.TabIndex = 90;
            this.buttonDefaultSettings.Text = "Primary Settings";
            this.buttonDefaultSettings.UseVisualStyleBackColor = true;
            this.buttonDefaultSettings.Click += new System.EventHandler(this.buttonDefaultSettings_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDelete.Location = new System.Drawing.Point(501, 454);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(75, 23);
            this.buttonDelete.TabIndex = 91;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Visible = false;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonClone
            // 
            this.buttonClone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClone.Location = new System.Drawing.Point(501, 454);
            this.buttonClone.Name = "buttonClone";
            this.buttonClone.Size = new System.Drawing.Size(75, 23);
            this.buttonClone.TabIndex = 93;
            this.buttonClone.Text = "Clone";
            this.buttonClone.UseVisualStyleBackColor = true;
            this.buttonClone.Click += new System.EventHandler(this.buttonClone_Click);
            // 
            // ucContContracts_List
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(222)))), ((int)(((byte)(243)))));
            this.Controls.Add(this.buttonClone);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonDefaultSettings);
            this.Controls.Add(this.checkBoxFilterContractSimple);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.checkBoxFilterContractBackAdj);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBoxFilterContractPromAdj);
            this.Controls.Add(this.checkBoxAnyContractType);
            this.Controls.Add(this.checkBoxFilterRefLTD);
            this.Controls.Add(this.checkBoxFilterRefFND);
            this.Controls.Add(this.checkBoxAnyRefDay);
            this.Controls.Add(this.textBoxSearchByName);
            this.Controls.Add(this.dataGridViewContracts);
            this.Controls.Add(this.textBoxSearchBySymbol);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.checkBoxTabDefault);
            this.Controls.Add(this.checkBoxTabUserDefined);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.pictureBoxIconCC);
            this.Controls.Add(this.label22);
            this.DoubleBuffered = true;
            this.Name = "ucContContracts_List";
            this.Size = new System.Drawing.Size(592, 480);
            this.Load += new System.EventHandler(this.ucContContracts_List_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewContracts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cCControllerItemBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIconCC)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.BindingSource cCControllerItemBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.CheckBox checkBoxTabUserDefined;
        private System.Windows.Forms.CheckBox checkBoxTabDefault;
        private System.Windows.Forms.DataGridView dataGridViewContracts;
        private System.Windows.Forms.Button buttonEdit;
        private System.Windows.Forms.CheckBox checkBoxFilterRefLTD;
        private System.Windows.Forms.CheckBox checkBoxFilterRefFND;
        private System.Windows.Forms.CheckBox checkBoxFilterContractPromAdj;
        private System.Windows.Forms.CheckBox checkBoxFilterContractBackAdj;
        private System.Windows.Forms.CheckBox checkBoxFilterContractSimple;
        private System.Windows.Forms.TextBox textBoxSearchByName;
        private System.Windows.Forms.TextBox textBoxSearchBySymbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.CheckBox checkBoxAnyRefDay;
        private System.Windows.Forms.CheckBox checkBoxAnyContractType;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.PictureBox pictureBoxIconCC;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn symbolDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn contractMonthsDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn RollBefore;
        private System.Windows.Forms.DataGridViewTextBoxColumn DaysBefore;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.Button buttonDefaultSettings;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonClone;
    }
}
