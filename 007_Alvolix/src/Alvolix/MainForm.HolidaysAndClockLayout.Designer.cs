using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System;
using DevExpress.XtraGrid.Columns;

namespace Alvolix
{
    public partial class MainForm : Form
    {
        private void InitializeComponentPart6()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            // 
            // gridColumnKeyContents
            // 
            this.gridColumnKeyContents.Caption = "Key Contents";
            this.gridColumnKeyContents.ColumnEdit = this.repositoryItemTextEdit1;
            this.gridColumnKeyContents.FieldName = "edikeycontents";
            this.gridColumnKeyContents.Name = "gridColumnKeyContents";
            this.gridColumnKeyContents.OptionsColumn.AllowEdit = false;
            this.gridColumnKeyContents.OptionsColumn.AllowFocus = false;
            this.gridColumnKeyContents.OptionsColumn.AllowShowHide = false;
            this.gridColumnKeyContents.OptionsColumn.ReadOnly = true;
            this.gridColumnKeyContents.OptionsFilter.AllowAutoFilter = false;
            this.gridColumnKeyContents.OptionsFilter.AllowFilter = false;
            this.gridColumnKeyContents.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gridColumnKeyContents.Visible = true;
            this.gridColumnKeyContents.VisibleIndex = 3;
            this.gridColumnKeyContents.Width = 204;
            // 
            // labelControl46
            // 
            this.labelControl46.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl46.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl46.Location = new System.Drawing.Point(78, 38);
            this.labelControl46.Name = "labelControl46";
            this.labelControl46.Size = new System.Drawing.Size(433, 52);
            this.labelControl46.TabIndex = 9;
            this.labelControl46.Text = resources.GetString("labelControl46.Text");
            // 
            // labelControl47
            // 
            this.labelControl47.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl47.Appearance.Options.UseFont = true;
            this.labelControl47.Appearance.Options.UseTextOptions = true;
            this.labelControl47.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelControl47.Location = new System.Drawing.Point(78, 13);
            this.labelControl47.Name = "labelControl47";
            this.labelControl47.Size = new System.Drawing.Size(73, 19);
            this.labelControl47.TabIndex = 8;
            this.labelControl47.Text = "Schedule";
            // 
            // pictureBox22
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox22, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox22.Image = global::Alvolix.Properties.Resources.editions64;
            this.pictureBox22.Location = new System.Drawing.Point(8, 13);
            this.pictureBox22.Name = "pictureBox22";
            this.pictureBox22.Size = new System.Drawing.Size(64, 64);
            this.pictureBox22.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox22.TabIndex = 7;
            this.pictureBox22.TabStop = false;
            // 
            // pageHolidays
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pageHolidays, DevExpress.Utils.DefaultBoolean.Default);
            this.pageHolidays.BackColor = System.Drawing.SystemColors.Control;
            this.pageHolidays.Controls.Add(this.panelFIX_HOLS);
            this.pageHolidays.Location = new System.Drawing.Point(4, 22);
            this.pageHolidays.Name = "pageHolidays";
            this.pageHolidays.Padding = new System.Windows.Forms.Padding(3);
            this.pageHolidays.Size = new System.Drawing.Size(568, 479);
            this.pageHolidays.TabIndex = 14;
            this.pageHolidays.Text = "infohols";
            this.pageHolidays.Enter += new System.EventHandler(this.pageHolidays_Enter);
            this.pageHolidays.Leave += new System.EventHandler(this.pageHolidays_Leave);
            // 
            // panelFIX_HOLS
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.panelFIX_HOLS, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_HOLS.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_HOLS.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.panelFIX_HOLS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_HOLS.Controls.Add(this.simpleButton9);
            this.panelFIX_HOLS.Controls.Add(this.gridControlHolidays);
            this.panelFIX_HOLS.Controls.Add(this.labelControl48);
            this.panelFIX_HOLS.Controls.Add(this.labelControl49);
            this.panelFIX_HOLS.Controls.Add(this.pictureBox23);
            this.panelFIX_HOLS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_HOLS.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_HOLS.Name = "panelFIX_HOLS";
            this.panelFIX_HOLS.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_HOLS.TabIndex = 3;
            // 
            // simpleButton9
            // 
            this.simpleButton9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButton9.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.simpleButton9.Appearance.Options.UseFont = true;
            this.simpleButton9.ImageOptions.Image = global::Alvolix.Properties.Resources.back;
            this.simpleButton9.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButton9.Location = new System.Drawing.Point(517, 2);
            this.simpleButton9.LookAndFeel.SkinName = "Office 2010 Blue";
            this.simpleButton9.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButton9.Name = "simpleButton9";
            this.simpleButton9.Size = new System.Drawing.Size(43, 43);
            this.simpleButton9.TabIndex = 21;
            this.simpleButton9.Click += new System.EventHandler(this.lblInformation_Click);
            // 
            // gridControlHolidays
            // 
            this.gridControlHolidays.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControlHolidays.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2);
            this.gridControlHolidays.Location = new System.Drawing.Point(8, 109);
            this.gridControlHolidays.LookAndFeel.SkinName = "Office 2010 Blue";
            this.gridControlHolidays.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControlHolidays.MainView = this.gridViewHolidays;
            this.gridControlHolidays.Name = "gridControlHolidays";
            this.gridControlHolidays.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit3,
            this.repositoryItemTextEdit2,
            this.repositoryItemDateEdit1});
            this.gridControlHolidays.Size = new System.Drawing.Size(542, 359);
            this.gridControlHolidays.TabIndex = 25;
            this.gridControlHolidays.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewHolidays});
            // 
            // gridViewHolidays
            // 
            this.gridViewHolidays.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridHolColumnDate,
            this.gridHolColumnHoliday,
            this.gridHolColumnExchange});
            this.gridViewHolidays.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewHolidays.GridControl = this.gridControlHolidays;
            this.gridViewHolidays.Name = "gridViewHolidays";
            this.gridViewHolidays.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewHolidays.OptionsCustomization.AllowGroup = false;
            this.gridViewHolidays.OptionsMenu.EnableColumnMenu = false;
            this.gridViewHolidays.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewHolidays.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewHolidays.OptionsView.BestFitMaxRowCount = 2;
            this.gridViewHolidays.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewHolidays.OptionsView.RowAutoHeight = true;
            this.gridViewHolidays.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewHolidays.OptionsView.ShowGroupPanel = false;
            this.gridViewHolidays.OptionsView.ShowIndicator = false;
            this.gridViewHolidays.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridHolColumnDate, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // gridHolColumnDate
            // 
            this.gridHolColumnDate.Caption = "Date";
            this.gridHolColumnDate.ColumnEdit = this.repositoryItemDateEdit1;
            this.gridHolColumnDate.DisplayFormat.FormatString = "d";
            this.gridHolColumnDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridHolColumnDate.FieldName = "edidate";
            this.gridHolColumnDate.Name = "gridHolColumnDate";
            this.gridHolColumnDate.OptionsColumn.AllowEdit = false;
            this.gridHolColumnDate.OptionsColumn.AllowFocus = false;
            this.gridHolColumnDate.OptionsColumn.AllowShowHide = false;
            this.gridHolColumnDate.OptionsColumn.ReadOnly = true;
            this.gridHolColumnDate.OptionsFilter.AllowAutoFilter = false;
            this.gridHolColumnDate.OptionsFilter.AllowFilter = false;
            this.gridHolColumnDate.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.DateSmart;
            this.gridHolColumnDate.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            this.gridHolColumnDate.Visible = true;
            this.gridHolColumnDate.VisibleIndex = 0;
            this.gridHolColumnDate.Width = 101;
            // 
            // repositoryItemDateEdit1
            // 
            this.repositoryItemDateEdit1.AutoHeight = false;
            this.repositoryItemDateEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit1.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemDateEdit1.Name = "repositoryItemDateEdit1";
            // 
            // gridHolColumnHoliday
            // 
            this.gridHolColumnHoliday.Caption = "Holiday";
            this.gridHolColumnHoliday.ColumnEdit = this.repositoryItemTextEdit3;
            this.gridHolColumnHoliday.FieldName = "ediholiday";
            this.gridHolColumnHoliday.Name = "gridHolColumnHoliday";
            this.gridHolColumnHoliday.OptionsColumn.AllowEdit = false;
            this.gridHolColumnHoliday.OptionsColumn.AllowFocus = false;
            this.gridHolColumnHoliday.OptionsColumn.AllowShowHide = false;
            this.gridHolColumnHoliday.OptionsColumn.ReadOnly = true;
            this.gridHolColumnHoliday.OptionsFilter.AllowAutoFilter = false;
            this.gridHolColumnHoliday.OptionsFilter.AllowFilter = false;
            this.gridHolColumnHoliday.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gridHolColumnHoliday.Visible = true;
            this.gridHolColumnHoliday.VisibleIndex = 1;
            this.gridHolColumnHoliday.Width = 162;
            // 
            // repositoryItemTextEdit3
            // 
            this.repositoryItemTextEdit3.AllowFocused = false;
            this.repositoryItemTextEdit3.AutoHeight = false;
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            this.repositoryItemTextEdit3.ReadOnly = true;
            // 
            // gridHolColumnExchange
            // 
            this.gridHolColumnExchange.Caption = "Exchange";
            this.gridHolColumnExchange.ColumnEdit = this.repositoryItemTextEdit3;
            this.gridHolColumnExchange.FieldName = "ediexchange";
            this.gridHolColumnExchange.Name = "gridHolColumnExchange";
            this.gridHolColumnExchange.OptionsColumn.AllowEdit = false;
            this.gridHolColumnExchange.OptionsColumn.AllowFocus = false;
            this.gridHolColumnExchange.OptionsColumn.AllowShowHide = false;
            this.gridHolColumnExchange.OptionsColumn.ReadOnly = true;
            this.gridHolColumnExchange.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gridHolColumnExchange.Visible = true;
            this.gridHolColumnExchange.VisibleIndex = 2;
            this.gridHolColumnExchange.Width = 191;
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AutoHeight = false;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // labelControl48
            // 
            this.labelControl48.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl48.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl48.Location = new System.Drawing.Point(78, 38);
            this.labelControl48.Name = "labelControl48";
            this.labelControl48.Size = new System.Drawing.Size(433, 52);
            this.labelControl48.TabIndex = 9;
            this.labelControl48.Text = "Holiday information is shown for 6 months into the past and 6 months into the fut" +
    "ure.\r\n\r\nTo filter the list by Exchange, click the filter icon at the top-right " +
    "corner of the corresponding header cell.";
            // 
            // labelControl49
            // 
            this.labelControl49.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl49.Appearance.Options.UseFont = true;
            this.labelControl49.Location = new System.Drawing.Point(78, 13);
            this.labelControl49.Name = "labelControl49";
            this.labelControl49.Size = new System.Drawing.Size(69, 19);
            this.labelControl49.TabIndex = 8;
            this.labelControl49.Text = "Holidays";
            // 
            // pictureBox23
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox23, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox23.Image = global::Alvolix.Properties.Resources.calendar;
            this.pictureBox23.Location = new System.Drawing.Point(8, 13);
            this.pictureBox23.Name = "pictureBox23";
            this.pictureBox23.Size = new System.Drawing.Size(64, 64);
            this.pictureBox23.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox23.TabIndex = 7;
            this.pictureBox23.TabStop = false;
            // 
            // pageMktStkTZ
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pageMktStkTZ, DevExpress.Utils.DefaultBoolean.Default);
            this.pageMktStkTZ.BackColor = System.Drawing.SystemColors.Control;
            this.pageMktStkTZ.Controls.Add(this.panelFIX_CLOCK);
            this.pageMktStkTZ.Location = new System.Drawing.Point(4, 22);
            this.pageMktStkTZ.Name = "pageMktStkTZ";
            this.pageMktStkTZ.Padding = new System.Windows.Forms.Padding(3);
            this.pageMktStkTZ.Size = new System.Drawing.Size(568, 479);
            this.pageMktStkTZ.TabIndex = 16;
            this.pageMktStkTZ.Text = "mktStkTZ";
            this.pageMktStkTZ.Enter += new System.EventHandler(this.mktStkTZ_Enter);
            this.pageMktStkTZ.Leave += new System.EventHandler(this.mktStkTZ_Leave);
            // 
            // panelFIX_CLOCK
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.panelFIX_CLOCK, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_CLOCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_CLOCK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.panelFIX_CLOCK.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_CLOCK.Controls.Add(this.btnBackMarketInfo);
            this.panelFIX_CLOCK.Controls.Add(this.panelControl21);
            this.panelFIX_CLOCK.Controls.Add(this.labelControl55);
            this.panelFIX_CLOCK.Controls.Add(this.labelControl56);
            this.panelFIX_CLOCK.Controls.Add(this.pictureBox25);
            this.panelFIX_CLOCK.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_CLOCK.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_CLOCK.Name = "panelFIX_CLOCK";
            this.panelFIX_CLOCK.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_CLOCK.TabIndex = 3;
            // 
            // btnBackMarketInfo
            // 
            this.btnBackMarketInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBackMarketInfo.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.btnBackMarketInfo.Appearance.Options.UseFont = true;
            this.btnBackMarketInfo.ImageOptions.Image = global::Alvolix.Properties.Resources.back;
            this.btnBackMarketInfo.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnBackMarketInfo.Location = new System.Drawing.Point(517, 2);
            this.btnBackMarketInfo.LookAndFeel.SkinName = "Office 2010 Blue";
            this.btnBackMarketInfo.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnBackMarketInfo.Name = "btnBackMarketInfo";
            this.btnBackMarketInfo.Size = new System.Drawing.Size(43, 43);
            this.btnBackMarketInfo.TabIndex = 22;
            this.btnBackMarketInfo.Click += new System.EventHandler(this.lblInformation_Click);
            // 
            // panelControl21
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.panelControl21, DevExpress.Utils.DefaultBoolean.Default);
            this.panelControl21.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl21.Controls.Add(this.lblTZ_Wellington);
            this.panelControl21.Controls.Add(this.labelControl67);
            this.panelControl21.Controls.Add(this.lblTZ_Frankfurt);
            this.panelControl21.Controls.Add(this.lblTZ_Dubai);
            this.panelControl21.Controls.Add(this.labelControl76);
            this.panelControl21.Controls.Add(this.labelControl77);
            this.panelControl21.Controls.Add(this.lblTZ_Rio);
            this.panelControl21.Controls.Add(this.labelControl79);
            this.panelControl21.Controls.Add(this.lblTZ_fKansas);
            this.panelControl21.Controls.Add(this.lblTZ_fChicago);
            this.panelControl21.Controls.Add(this.lblTZ_fMontreal);
            this.panelControl21.Controls.Add(this.lblTZ_fJhb);
            this.panelControl21.Controls.Add(this.labelControl97);
            this.panelControl21.Controls.Add(this.labelControl98);
            this.panelControl21.Controls.Add(this.labelControl86);
            this.panelControl21.Controls.Add(this.labelControl82);
            this.panelControl21.Controls.Add(this.lblTZ_Toronto);
            this.panelControl21.Controls.Add(this.lblTZ_NewYork);
            this.panelControl21.Controls.Add(this.lblTZ_London);
            this.panelControl21.Controls.Add(this.lblTZ_Paris);
            this.panelControl21.Controls.Add(this.lblTZ_Bombay);
            this.panelControl21.Controls.Add(this.lblTZ_Taipei);
            this.panelControl21.Controls.Add(this.labelControl70);
            this.panelControl21.Controls.Add(this.labelControl71);
            this.panelControl21.Controls.Add(this.labelControl72);
            this.panelControl21.Controls.Add(this.labelControl73);
            this.panelControl21.Controls.Add(this.labelControl74);
            this.panelControl21.Controls.Add(this.labelControl75);
            this.panelControl21.Controls.Add(this.lblTZ_Shanghai);
            this.panelControl21.Controls.Add(this.lblTZ_Singapore);
            this.panelControl21.Controls.Add(this.lblTZ_HongKong);
            this.panelControl21.Controls.Add(this.lblTZ_Seoul);
            this.panelControl21.Controls.Add(this.lblTZ_Tokyo);
            this.panelControl21.Controls.Add(this.lblTZ_Sydney);
            this.panelControl21.Controls.Add(this.labelControl63);
            this.panelControl21.Controls.Add(this.labelControl62);
            this.panelControl21.Controls.Add(this.labelControl61);
            this.panelControl21.Controls.Add(this.labelControl60);
            this.panelControl21.Controls.Add(this.labelControl59);
            this.panelControl21.Controls.Add(this.labelControl58);
            this.panelControl21.Location = new System.Drawing.Point(32, 100);
            this.panelControl21.LookAndFeel.SkinName = "Office 2010 Blue";
            this.panelControl21.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelControl21.Name = "panelControl21";
            this.panelControl21.Size = new System.Drawing.Size(501, 242);
            this.panelControl21.TabIndex = 23;
            // 
            // lblTZ_Wellington
            // 
            this.lblTZ_Wellington.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_Wellington.Location = new System.Drawing.Point(137, 7);
            this.lblTZ_Wellington.Name = "lblTZ_Wellington";
            this.lblTZ_Wellington.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_Wellington.TabIndex = 41;
            this.lblTZ_Wellington.Text = "dd/mm hh:mm";
            // 
            // labelControl67
            // 
            this.labelControl67.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl67.Location = new System.Drawing.Point(71, 7);
            this.labelControl67.Name = "labelControl67";
            this.labelControl67.Size = new System.Drawing.Size(57, 13);
            this.labelControl67.TabIndex = 40;
            this.labelControl67.Text = "Wellington: ";
            // 
            // lblTZ_Frankfurt
            // 
            this.lblTZ_Frankfurt.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_Frankfurt.Location = new System.Drawing.Point(359, 55);
            this.lblTZ_Frankfurt.Name = "lblTZ_Frankfurt";
            this.lblTZ_Frankfurt.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_Frankfurt.TabIndex = 39;
            this.lblTZ_Frankfurt.Text = "dd/mm hh:mm";
            // 
            // lblTZ_Dubai
            // 
            this.lblTZ_Dubai.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_Dubai.Location = new System.Drawing.Point(137, 223);
            this.lblTZ_Dubai.Name = "lblTZ_Dubai";
            this.lblTZ_Dubai.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_Dubai.TabIndex = 38;
            this.lblTZ_Dubai.Text = "dd/mm hh:mm";
            // 
            // labelControl76
            // 
            this.labelControl76.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl76.Location = new System.Drawing.Point(295, 55);
            this.labelControl76.Name = "labelControl76";
            this.labelControl76.Size = new System.Drawing.Size(52, 13);
            this.labelControl76.TabIndex = 37;
            this.labelControl76.Text = "Frankfurt: ";
            // 
            // labelControl77
            // 
            this.labelControl77.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl77.Location = new System.Drawing.Point(93, 223);
            this.labelControl77.Name = "labelControl77";
            this.labelControl77.Size = new System.Drawing.Size(31, 13);
            this.labelControl77.TabIndex = 36;
            this.labelControl77.Text = "Dubai:";
            // 
            // lblTZ_Rio
            // 
            this.lblTZ_Rio.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_Rio.Location = new System.Drawing.Point(359, 103);
            this.lblTZ_Rio.Name = "lblTZ_Rio";
            this.lblTZ_Rio.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_Rio.TabIndex = 35;
            this.lblTZ_Rio.Text = "dd/mm hh:mm";
            // 
            // labelControl79
            // 
            this.labelControl79.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl79.Location = new System.Drawing.Point(296, 103);
            this.labelControl79.Name = "labelControl79";
            this.labelControl79.Size = new System.Drawing.Size(51, 13);
            this.labelControl79.TabIndex = 34;
            this.labelControl79.Text = "São Paulo:";
            // 
            // lblTZ_fKansas
            // 
            this.lblTZ_fKansas.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_fKansas.Location = new System.Drawing.Point(359, 199);
            this.lblTZ_fKansas.Name = "lblTZ_fKansas";
            this.lblTZ_fKansas.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_fKansas.TabIndex = 33;
            this.lblTZ_fKansas.Text = "dd/mm hh:mm";
            // 
            // lblTZ_fChicago
            // 
            this.lblTZ_fChicago.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_fChicago.Location = new System.Drawing.Point(359, 223);
            this.lblTZ_fChicago.Name = "lblTZ_fChicago";
            this.lblTZ_fChicago.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_fChicago.TabIndex = 32;
            this.lblTZ_fChicago.Text = "dd/mm hh:mm";
            // 
            // lblTZ_fMontreal
            // 
            this.lblTZ_fMontreal.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_fMontreal.Location = new System.Drawing.Point(359, 175);
            this.lblTZ_fMontreal.Name = "lblTZ_fMontreal";
            this.lblTZ_fMontreal.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_fMontreal.TabIndex = 31;
            this.lblTZ_fMontreal.Text = "dd/mm hh:mm";
            // 
            // lblTZ_fJhb
            // 
            this.lblTZ_fJhb.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_fJhb.Location = new System.Drawing.Point(359, 7);
            this.lblTZ_fJhb.Name = "lblTZ_fJhb";
            this.lblTZ_fJhb.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_fJhb.TabIndex = 30;
            this.lblTZ_fJhb.Text = "dd/mm hh:mm";
            // 
            // labelControl97
            // 
            this.labelControl97.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl97.Location = new System.Drawing.Point(275, 7);
            this.labelControl97.Name = "labelControl97";
            this.labelControl97.Size = new System.Drawing.Size(72, 13);
            this.labelControl97.TabIndex = 29;
            this.labelControl97.Text = "Johannesburg:";
            // 
            // labelControl98
            // 
            this.labelControl98.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl98.Location = new System.Drawing.Point(301, 175);
            this.labelControl98.Name = "labelControl98";
            this.labelControl98.Size = new System.Drawing.Size(46, 13);
            this.labelControl98.TabIndex = 28;
            this.labelControl98.Text = "Montreal:";
            // 
            // labelControl86
            // 
            this.labelControl86.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl86.Location = new System.Drawing.Point(284, 199);
            this.labelControl86.Name = "labelControl86";
            this.labelControl86.Size = new System.Drawing.Size(63, 13);
            this.labelControl86.TabIndex = 26;
            this.labelControl86.Text = "Kansas City: ";
            // 
            // labelControl82
            // 
            this.labelControl82.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl82.Location = new System.Drawing.Point(303, 223);
            this.labelControl82.Name = "labelControl82";
            this.labelControl82.Size = new System.Drawing.Size(42, 13);
            this.labelControl82.TabIndex = 24;
            this.labelControl82.Text = "Chicago:";
            // 
            // lblTZ_Toronto
            // 
            this.lblTZ_Toronto.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_Toronto.Location = new System.Drawing.Point(359, 151);
            this.lblTZ_Toronto.Name = "lblTZ_Toronto";
            this.lblTZ_Toronto.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_Toronto.TabIndex = 23;
            this.lblTZ_Toronto.Text = "dd/mm hh:mm";
            // 
            // lblTZ_NewYork
            // 
            this.lblTZ_NewYork.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_NewYork.Location = new System.Drawing.Point(359, 127);
            this.lblTZ_NewYork.Name = "lblTZ_NewYork";
            this.lblTZ_NewYork.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_NewYork.TabIndex = 22;
            this.lblTZ_NewYork.Text = "dd/mm hh:mm";
            // 
            // lblTZ_London
            // 
            this.lblTZ_London.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_London.Location = new System.Drawing.Point(359, 79);
            this.lblTZ_London.Name = "lblTZ_London";
            this.lblTZ_London.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_London.TabIndex = 21;
            this.lblTZ_London.Text = "dd/mm hh:mm";
            // 
            // lblTZ_Paris
            // 
            this.lblTZ_Paris.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_Paris.Location = new System.Drawing.Point(359, 31);
            this.lblTZ_Paris.Name = "lblTZ_Paris";
            this.lblTZ_Paris.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_Paris.TabIndex = 20;
            this.lblTZ_Paris.Text = "dd/mm hh:mm";
            // 
            // lblTZ_Bombay
            // 
            this.lblTZ_Bombay.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_Bombay.Location = new System.Drawing.Point(137, 199);
            this.lblTZ_Bombay.Name = "lblTZ_Bombay";
            this.lblTZ_Bombay.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_Bombay.TabIndex = 19;
            this.lblTZ_Bombay.Text = "dd/mm hh:mm";
            // 
            // lblTZ_Taipei
            // 
            this.lblTZ_Taipei.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_Taipei.Location = new System.Drawing.Point(137, 175);
            this.lblTZ_Taipei.Name = "lblTZ_Taipei";
            this.lblTZ_Taipei.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_Taipei.TabIndex = 18;
            this.lblTZ_Taipei.Text = "dd/mm hh:mm";
            // 
            // labelControl70
            // 
            this.labelControl70.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl70.Location = new System.Drawing.Point(307, 79);
            this.labelControl70.Name = "labelControl70";
            this.labelControl70.Size = new System.Drawing.Size(39, 13);
            this.labelControl70.TabIndex = 17;
            this.labelControl70.Text = "London:";
            // 
            // labelControl71
            // 
            this.labelControl71.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl71.Location = new System.Drawing.Point(293, 127);
            this.labelControl71.Name = "labelControl71";
            this.labelControl71.Size = new System.Drawing.Size(52, 13);
            this.labelControl71.TabIndex = 16;
            this.labelControl71.Text = "New York: ";
            // 
            // labelControl72
            // 
            this.labelControl72.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl72.Location = new System.Drawing.Point(305, 151);
            this.labelControl72.Name = "labelControl72";
            this.labelControl72.Size = new System.Drawing.Size(42, 13);
            this.labelControl72.TabIndex = 15;
            this.labelControl72.Text = "Toronto:";
            // 
            // labelControl73
            // 
            this.labelControl73.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl73.Location = new System.Drawing.Point(319, 31);
            this.labelControl73.Name = "labelControl73";
            this.labelControl73.Size = new System.Drawing.Size(27, 13);
            this.labelControl73.TabIndex = 14;
            this.labelControl73.Text = "Paris:";
            // 
            // labelControl74
            // 
            this.labelControl74.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl74.Location = new System.Drawing.Point(83, 199);
            this.labelControl74.Name = "labelControl74";
            this.labelControl74.Size = new System.Drawing.Size(42, 13);
            this.labelControl74.TabIndex = 13;
            this.labelControl74.Text = "Bombay:";
            // 
            // labelControl75
            // 
            this.labelControl75.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl75.Location = new System.Drawing.Point(92, 175);
            this.labelControl75.Name = "labelControl75";
            this.labelControl75.Size = new System.Drawing.Size(32, 13);
            this.labelControl75.TabIndex = 12;
            this.labelControl75.Text = "Taipei:";
            // 
            // lblTZ_Shanghai
            // 
            this.lblTZ_Shanghai.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_Shanghai.Location = new System.Drawing.Point(137, 127);
            this.lblTZ_Shanghai.Name = "lblTZ_Shanghai";
            this.lblTZ_Shanghai.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_Shanghai.TabIndex = 11;
            this.lblTZ_Shanghai.Text = "dd/mm hh:mm";
            // 
            // lblTZ_Singapore
            // 
            this.lblTZ_Singapore.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_Singapore.Location = new System.Drawing.Point(137, 151);
            this.lblTZ_Singapore.Name = "lblTZ_Singapore";
            this.lblTZ_Singapore.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_Singapore.TabIndex = 10;
            this.lblTZ_Singapore.Text = "dd/mm hh:mm";
            // 
            // lblTZ_HongKong
            // 
            this.lblTZ_HongKong.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_HongKong.Location = new System.Drawing.Point(137, 103);
            this.lblTZ_HongKong.Name = "lblTZ_HongKong";
            this.lblTZ_HongKong.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_HongKong.TabIndex = 9;
            this.lblTZ_HongKong.Text = "dd/mm hh:mm";
            // 
            // lblTZ_Seoul
            // 
            this.lblTZ_Seoul.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_Seoul.Location = new System.Drawing.Point(137, 79);
            this.lblTZ_Seoul.Name = "lblTZ_Seoul";
            this.lblTZ_Seoul.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_Seoul.TabIndex = 8;
            this.lblTZ_Seoul.Text = "dd/mm hh:mm";
            // 
            // lblTZ_Tokyo
            // 
            this.lblTZ_Tokyo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_Tokyo.Location = new System.Drawing.Point(137, 55);
            this.lblTZ_Tokyo.Name = "lblTZ_Tokyo";
            this.lblTZ_Tokyo.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_Tokyo.TabIndex = 7;
            this.lblTZ_Tokyo.Text = "dd/mm hh:mm";
            // 
            // lblTZ_Sydney
            // 
            this.lblTZ_Sydney.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTZ_Sydney.Location = new System.Drawing.Point(137, 31);
            this.lblTZ_Sydney.Name = "lblTZ_Sydney";
            this.lblTZ_Sydney.Size = new System.Drawing.Size(67, 13);
            this.lblTZ_Sydney.TabIndex = 6;
            this.lblTZ_Sydney.Text = "dd/mm hh:mm";
            // 
            // labelControl63
            // 
            this.labelControl63.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl63.Location = new System.Drawing.Point(69, 103);
            this.labelControl63.Name = "labelControl63";
            this.labelControl63.Size = new System.Drawing.Size(56, 13);
            this.labelControl63.TabIndex = 5;
            this.labelControl63.Text = "Hong Kong:";
            // 
            // labelControl62
            // 
            this.labelControl62.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl62.Location = new System.Drawing.Point(71, 151);
            this.labelControl62.Name = "labelControl62";
            this.labelControl62.Size = new System.Drawing.Size(52, 13);
            this.labelControl62.TabIndex = 4;
            this.labelControl62.Text = "Singapore:";
            // 
            // labelControl61
            // 
            this.labelControl61.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl61.Location = new System.Drawing.Point(75, 127);
            this.labelControl61.Name = "labelControl61";
            this.labelControl61.Size = new System.Drawing.Size(48, 13);
            this.labelControl61.TabIndex = 3;
            this.labelControl61.Text = "Shanghai:";
            // 
            // labelControl60
            // 
            this.labelControl60.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl60.Location = new System.Drawing.Point(95, 79);
            this.labelControl60.Name = "labelControl60";
            this.labelControl60.Size = new System.Drawing.Size(30, 13);
            this.labelControl60.TabIndex = 2;
            this.labelControl60.Text = "Seoul:";
            // 
            // labelControl59
            // 
            this.labelControl59.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl59.Location = new System.Drawing.Point(91, 55);
            this.labelControl59.Name = "labelControl59";
            this.labelControl59.Size = new System.Drawing.Size(33, 13);
            this.labelControl59.TabIndex = 1;
            this.labelControl59.Text = "Tokyo:";
            // 
            // labelControl58
            // 
            this.labelControl58.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelControl58.Location = new System.Drawing.Point(83, 31);
            this.labelControl58.Name = "labelControl58";
            this.labelControl58.Size = new System.Drawing.Size(40, 13);
            this.labelControl58.TabIndex = 0;
            this.labelControl58.Text = "Sydney:";
            // 
            // labelControl55
            // 
            this.labelControl55.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl55.Location = new System.Drawing.Point(78, 38);
            this.labelControl55.Name = "labelControl55";
            this.labelControl55.Size = new System.Drawing.Size(423, 13);
            this.labelControl55.TabIndex = 12;
            this.labelControl55.Text = "Local times for major market centres.";
            // 
            // labelControl56
            // 
            this.labelControl56.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl56.Appearance.Options.UseFont = true;
            this.labelControl56.Location = new System.Drawing.Point(78, 13);
            this.labelControl56.Name = "labelControl56";
            this.labelControl56.Size = new System.Drawing.Size(98, 19);
            this.labelControl56.TabIndex = 11;
            this.labelControl56.Text = "World Clock";
            // 
            // pictureBox25
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pictureBox25, DevExpress.Utils.DefaultBoolean.Default);
            this.pictureBox25.Image = global::Alvolix.Properties.Resources.globe_search;
            this.pictureBox25.Location = new System.Drawing.Point(8, 13);
            this.pictureBox25.Name = "pictureBox25";
            this.pictureBox25.Size = new System.Drawing.Size(64, 64);
            this.pictureBox25.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox25.TabIndex = 10;
            this.pictureBox25.TabStop = false;
            // 
            // pageExchangeDetail
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.pageExchangeDetail, DevExpress.Utils.DefaultBoolean.Default);
            this.pageExchangeDetail.BackColor = System.Drawing.SystemColors.Control;
            this.pageExchangeDetail.Controls.Add(this.panelFIX_EXCHANGE);
            this.pageExchangeDetail.Location = new System.Drawing.Point(4, 22);
            this.pageExchangeDetail.Name = "pageExchangeDetail";
            this.pageExchangeDetail.Padding = new System.Windows.Forms.Padding(3);
            this.pageExchangeDetail.Size = new System.Drawing.Size(568, 479);
            this.pageExchangeDetail.TabIndex = 17;
            this.pageExchangeDetail.Text = "exchDet";
            this.pageExchangeDetail.Enter += new System.EventHandler(this.pageMktFutTZ_Enter);
            this.pageExchangeDetail.Leave += new System.EventHandler(this.pageMktFutTZ_Leave);
            // 
            // panelFIX_EXCHANGE
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.panelFIX_EXCHANGE, DevExpress.Utils.DefaultBoolean.Default);
            this.panelFIX_EXCHANGE.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFIX_EXCHANGE.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(221)))), ((int)(((byte)(238)))));
            this.panelFIX_EXCHANGE.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFIX_EXCHANGE.Controls.Add(this.panelControl23);
            this.panelFIX_EXCHANGE.Controls.Add(this.simpleButton10);
            this.panelFIX_EXCHANGE.Controls.Add(this.labelControl94);
            this.panelFIX_EXCHANGE.Controls.Add(this.labelExchDetTitle);
            this.panelFIX_EXCHANGE.Controls.Add(this.pictureBox27);
            this.panelFIX_EXCHANGE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFIX_EXCHANGE.Location = new System.Drawing.Point(3, 3);
            this.panelFIX_EXCHANGE.Name = "panelFIX_EXCHANGE";
            this.panelFIX_EXCHANGE.Size = new System.Drawing.Size(562, 473);
            this.panelFIX_EXCHANGE.TabIndex = 4;
            // 
            // panelControl23
            // 
            this.defaultToolTipController1.SetAllowHtmlText(this.panelControl23, DevExpress.Utils.DefaultBoolean.Default);
            this.panelControl23.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl23.Controls.Add(this.labelExchDetCurrentName);
            this.panelControl23.Controls.Add(this.labelExchDetNextName);
            this.panelControl23.Controls.Add(this.labelExchDetNextDesc);
            this.panelControl23.Controls.Add(this.labelExchDetCurrentDesc);
            this.panelControl23.Controls.Add(this.labelControl9);
            this.panelControl23.Controls.Add(this.labelExchDetNextStatus);
            this.panelControl23.Controls.Add(this.labelControl64);
            this.panelControl23.Controls.Add(this.labelExchDetCurrentStatus);
            this.panelControl23.Controls.Add(this.labelExhDetStatus);
            this.panelControl23.Controls.Add(this.labelControl57);
            this.panelControl23.Controls.Add(this.labelExhDetLocalTime);
            this.panelControl23.Location = new System.Drawing.Point(32, 93);
            this.panelControl23.LookAndFeel.SkinName = "Office 2010 Blue";
            this.panelControl23.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelControl23.Name = "panelControl23";
            this.panelControl23.Size = new System.Drawing.Size(505, 318);
            this.panelControl23.TabIndex = 23;
            // 
            // labelExchDetCurrentName
            // 
            this.labelExchDetCurrentName.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelExchDetCurrentName.Location = new System.Drawing.Point(130, 64);
            this.labelExchDetCurrentName.Name = "labelExchDetCurrentName";
            this.labelExchDetCurrentName.Size = new System.Drawing.Size(115, 13);
            this.labelExchDetCurrentName.TabIndex = 10;
            this.labelExchDetCurrentName.Text = "Not currently supported";
            // 
            // labelExchDetNextName
            // 
            this.labelExchDetNextName.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelExchDetNextName.Location = new System.Drawing.Point(130, 172);
            this.labelExchDetNextName.Name = "labelExchDetNextName";
            this.labelExchDetNextName.Size = new System.Drawing.Size(115, 13);
            this.labelExchDetNextName.TabIndex = 9;
            this.labelExchDetNextName.Text = "Not currently supported";
            // 
            // labelExchDetNextDesc
            // 
            this.labelExchDetNextDesc.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelExchDetNextDesc.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelExchDetNextDesc.Location = new System.Drawing.Point(130, 211);
            this.labelExchDetNextDesc.Name = "labelExchDetNextDesc";
            this.labelExchDetNextDesc.Size = new System.Drawing.Size(351, 13);
            this.labelExchDetNextDesc.TabIndex = 8;
            this.labelExchDetNextDesc.Text = "Not currently supported";
            // 
            // labelExchDetCurrentDesc
            // 
            this.labelExchDetCurrentDesc.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelExchDetCurrentDesc.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelExchDetCurrentDesc.Location = new System.Drawing.Point(130, 102);
            this.labelExchDetCurrentDesc.Name = "labelExchDetCurrentDesc";
            this.labelExchDetCurrentDesc.Size = new System.Drawing.Size(351, 13);
            this.labelExchDetCurrentDesc.TabIndex = 7;
            this.labelExchDetCurrentDesc.Text = "Not currently supported";
            // 
            // labelControl9
            // 
            this.labelControl9.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelControl9.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl9.Appearance.Options.UseFont = true;
            this.labelControl9.Location = new System.Drawing.Point(47, 172);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(69, 13);
            this.labelControl9.TabIndex = 6;
            this.labelControl9.Text = "Next Status:";
            // 
            // labelExchDetNextStatus
            // 
            this.labelExchDetNextStatus.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelExchDetNextStatus.Location = new System.Drawing.Point(130, 191);
            this.labelExchDetNextStatus.Name = "labelExchDetNextStatus";
            this.labelExchDetNextStatus.Size = new System.Drawing.Size(115, 13);
            this.labelExchDetNextStatus.TabIndex = 5;
            this.labelExchDetNextStatus.Text = "Not currently supported";
            // 
            // labelControl64
            // 
            this.labelControl64.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelControl64.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl64.Appearance.Options.UseFont = true;
            this.labelControl64.Location = new System.Drawing.Point(29, 64);
            this.labelControl64.Name = "labelControl64";
            this.labelControl64.Size = new System.Drawing.Size(86, 13);
            this.labelControl64.TabIndex = 4;
            this.labelControl64.Text = "Current Status:";
            // 
            // labelExchDetCurrentStatus
            // 
            this.labelExchDetCurrentStatus.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelExchDetCurrentStatus.Location = new System.Drawing.Point(130, 84);
            this.labelExchDetCurrentStatus.Name = "labelExchDetCurrentStatus";
            this.labelExchDetCurrentStatus.Size = new System.Drawing.Size(115, 13);
            this.labelExchDetCurrentStatus.TabIndex = 3;
            this.labelExchDetCurrentStatus.Text = "Not currently supported";
            // 
            // labelExhDetStatus
            // 
            this.labelExhDetStatus.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelExhDetStatus.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelExhDetStatus.Appearance.Options.UseFont = true;
            this.labelExhDetStatus.Location = new System.Drawing.Point(394, 37);
            this.labelExhDetStatus.Name = "labelExhDetStatus";
            this.labelExhDetStatus.Size = new System.Drawing.Size(52, 13);
            this.labelExhDetStatus.TabIndex = 2;
            this.labelExhDetStatus.Text = "Unknown";
            // 
            // labelControl57
            // 
            this.labelControl57.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelControl57.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl57.Appearance.Options.UseFont = true;
            this.labelControl57.Location = new System.Drawing.Point(53, 37);
            this.labelControl57.Name = "labelControl57";
            this.labelControl57.Size = new System.Drawing.Size(63, 13);
            this.labelControl57.TabIndex = 1;
            this.labelControl57.Text = "Local Time:";
            // 
            // labelExhDetLocalTime
            // 
            this.labelExhDetLocalTime.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelExhDetLocalTime.Location = new System.Drawing.Point(130, 37);
            this.labelExhDetLocalTime.Name = "labelExhDetLocalTime";
            this.labelExhDetLocalTime.Size = new System.Drawing.Size(109, 13);
            this.labelExhDetLocalTime.TabIndex = 0;
            this.labelExhDetLocalTime.Text = "dd/mm/yyyy hh:mm:ss";
            // 
            // simpleButton10
            // 
            this.simpleButton10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButton10.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
            this.simpleButton10.Appearance.Options.UseFont = true;
            this.simpleButton10.ImageOptions.Image = global::Alvolix.Properties.Resources.back;
            this.simpleButton10.Location = new System.Drawing.Point(444, 423);
            this.simpleButton10.LookAndFeel.SkinName = "Office 2010 Blue";
            this.simpleButton10.LookAndFeel.UseDefaultLookAndFeel = false;
            this.simpleButton10.Name = "simpleButton10";
        }
    }
}
