// Stand-in for DevExpress.XtraGrid, which no registry here serves: only the members this project calls, on Windows Forms.
// GridControl is a DataGridView that shows the rows of its DataSource through the visible columns of its GridView.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public enum FilterPopupMode { Default, List, CheckedList, DateSmart }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public DefaultBoolean AllowGroup { get; set; }
        public bool AllowIncrementalSearch { get; set; } = true;
        public DefaultBoolean AllowMerge { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; }
        public bool ReadOnly { get; set; }
        public bool ShowCaption { get; set; } = true;
    }

    public class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public FilterPopupMode FilterPopupMode { get; set; }
    }

    public class GridColumn : Component
    {
        private string caption;
        public string Name { get; set; }
        public string FieldName { get; set; } = "";
        public string Caption { get => caption ?? FieldName; set => caption = value; }
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public string ToolTip { get; set; }
        /// <summary>Shown when the row has no value here: a literal, or [Field] references into the row.</summary>
        public string UnboundExpression { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    public class GridColumnCollection : List<GridColumn>
    {
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    public abstract class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public GridControl GridControl { get; set; }

        /// <summary>The rows shown, in their shown (sorted) order.</summary>
        public int RowCount => GridControl?.Rows.Count ?? 0;
        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < RowCount ? GridControl.Rows[rowHandle].DataBoundItem : null;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    public class GridOptionsCustomization { public bool AllowColumnMoving { get; set; } = true; public bool AllowColumnResizing { get; set; } = true; public bool AllowFilter { get; set; } = true; public bool AllowGroup { get; set; } = true; public bool AllowSort { get; set; } = true; }
    public class GridOptionsHint { public bool ShowColumnHeaderHints { get; set; } = true; }
    public class GridOptionsMenu { public bool EnableColumnMenu { get; set; } = true; public bool EnableFooterMenu { get; set; } = true; public bool EnableGroupPanelMenu { get; set; } = true; }
    public class GridOptionsSelection { public bool EnableAppearanceFocusedCell { get; set; } = true; public bool EnableAppearanceFocusedRow { get; set; } = true; }

    public class GridOptionsView
    {
        public int BestFitMaxRowCount { get; set; } = -1;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool RowAutoHeight { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
    }

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance) { RowHandle = rowHandle; Column = column; Appearance = appearance; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item, object value) { RowHandle = rowHandle; Column = column; RepositoryItem = item; CellValue = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public class GridView : BaseView
    {
        public GridView() { }
        public GridView(IContainer container) { container?.Add(this); }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public List<GridColumnSortInfo> SortInfo { get; } = new List<GridColumnSortInfo>();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsHint OptionsHint { get; } = new GridOptionsHint();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public event RowCellStyleEventHandler RowCellStyle;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;

        public int FocusedRowHandle
        {
            get => GridControl?.CurrentCell?.RowIndex ?? -1;
            set { if (GridControl != null && value >= 0 && value < RowCount) GridControl.CurrentCell = GridControl.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible); }
        }

        public DataRow GetDataRow(int rowHandle) => (GetRow(rowHandle) as DataRowView)?.Row;

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            DataRow row = GetDataRow(rowHandle);
            return row != null && column != null && row.Table.Columns.Contains(column.FieldName) ? row[column.FieldName] : null;
        }

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            object value = GetRowCellValue(rowHandle, column);
            if (value == null || value == DBNull.Value) return GridControl.Unbound(column, GetDataRow(rowHandle)) ?? "";
            return value is IFormattable f && column.DisplayFormat.FormatString != "" ? f.ToString(column.DisplayFormat.FormatString, null) : value.ToString();
        }

        public void BeginDataUpdate() => GridControl?.SuspendLayout();
        public void EndDataUpdate() { if (GridControl == null) return; GridControl.ResumeLayout(); GridControl.Invalidate(); }
        public void PostEditor() => GridControl?.CommitEdit(DataGridViewDataErrorContexts.Commit);

        /// <summary>Stores the shown columns' order and widths under the given HKEY_CURRENT_USER path.</summary>
        public void SaveLayoutToRegistry(string path)
        {
            if (GridControl == null) return;
            string sub = Regex.Replace(path, @"^HKEY_CURRENT_USER\\", "", RegexOptions.IgnoreCase).TrimEnd('\\');
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(sub))
                foreach (DataGridViewColumn c in GridControl.Columns)
                    key.SetValue(c.Name, c.DisplayIndex + "," + c.Width);
        }

        internal void RaiseRowCellStyle(RowCellStyleEventArgs e) => RowCellStyle?.Invoke(this, e);

        internal RepositoryItem EditFor(int row, GridColumn column, object value)
        {
            if (CustomRowCellEdit == null) return column.ColumnEdit;
            var args = new CustomRowCellEditEventArgs(row, column, column.ColumnEdit, value);
            CustomRowCellEdit(this, args);
            return args.RepositoryItem;
        }
    }
}

namespace DevExpress.XtraGrid
{
    public class GridLevelNode { public string RelationName { get; set; } public BaseView LevelTemplate { get; set; } }
    public class GridLevelTree { public List<GridLevelNode> Nodes { get; } = new List<GridLevelNode>(); }
    public class ControlNavigator { public System.Windows.Forms.Padding Margin { get; set; } }

    public class GridControl : DataGridView
    {
        private BaseView mainView;

        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            BackgroundColor = System.Drawing.SystemColors.Window;
        }

        public BaseView MainView { get => mainView; set { mainView = value; if (value != null) value.GridControl = this; BuildColumns(); } }
        public BaseView DefaultView => mainView;
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public GridLevelTree LevelTree { get; } = new GridLevelTree();
        public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public ToolTipController ToolTipController { get; set; }

        private GridView View => mainView as GridView;
        private GridColumn ColumnAt(int index) => index >= 0 ? Columns[index].Tag as GridColumn : null;

        /// <summary>One DataGridView column per visible GridColumn, in VisibleIndex order; check and link editors give check and link cells.</summary>
        private void BuildColumns()
        {
            if (View == null || !IsHandleCreated) return;
            Columns.Clear();
            foreach (GridColumn gc in View.Columns.Where(c => c.Visible && c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex))
            {
                DataGridViewColumn col =
                    gc.ColumnEdit is RepositoryItemCheckEdit ? new DataGridViewCheckBoxColumn() :
                    gc.ColumnEdit is RepositoryItemHyperLinkEdit ? new DataGridViewLinkColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                col.Name = gc.Name ?? gc.FieldName;
                col.DataPropertyName = gc.FieldName;
                col.HeaderText = gc.OptionsColumn.ShowCaption ? gc.Caption : "";
                col.Width = gc.Width;
                col.ToolTipText = gc.ToolTip;
                col.ReadOnly = col is DataGridViewCheckBoxColumn || !gc.OptionsColumn.AllowEdit || gc.OptionsColumn.ReadOnly || (gc.ColumnEdit?.ReadOnly ?? false);
                col.DefaultCellStyle.Format = gc.DisplayFormat.FormatString;
                col.SortMode = View.OptionsCustomization.AllowSort && gc.OptionsColumn.AllowSort != DefaultBoolean.False ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
                col.Resizable = View.OptionsCustomization.AllowColumnResizing && gc.OptionsColumn.AllowSize ? DataGridViewTriState.True : DataGridViewTriState.False;
                col.Tag = gc;
                Columns.Add(col);
            }
            ApplySort();
        }

        private void ApplySort()
        {
            GridColumnSortInfo s = View?.SortInfo.FirstOrDefault(i => i.SortOrder != ColumnSortOrder.None);
            DataGridViewColumn col = s == null ? null : Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == s.Column);
            if (col != null && DataSource != null)
                Sort(col, s.SortOrder == ColumnSortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
        }

        internal static string Unbound(GridColumn column, DataRow row) =>
            string.IsNullOrEmpty(column?.UnboundExpression) ? null :
            Regex.Replace(column.UnboundExpression, @"\[(\w+)\]", m => row != null && row.Table.Columns.Contains(m.Groups[1].Value) ? row[m.Groups[1].Value].ToString() : "");

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); BuildColumns(); }
        protected override void OnDataSourceChanged(EventArgs e) { base.OnDataSourceChanged(e); ApplySort(); }
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e) { base.OnDataBindingComplete(e); if (e.ListChangedType == ListChangedType.Reset) ApplySort(); }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            GridColumn gc = ColumnAt(e.ColumnIndex);
            if (gc == null || View == null || e.RowIndex < 0) return;
            RepositoryItem edit = View.EditFor(e.RowIndex, gc, e.Value);
            object value = e.Value;
            if (value == null || value == DBNull.Value)
            {
                value = Unbound(gc, View.GetDataRow(e.RowIndex)) ?? (edit as RepositoryItemTextEdit)?.NullText;
                if (value != null) { e.Value = value; e.FormattingApplied = true; }
            }
            if (edit != null && edit.Format(View, ref value)) { e.Value = value; e.FormattingApplied = true; }
            var appearance = new AppearanceObject { ForeColor = e.CellStyle.ForeColor, BackColor = e.CellStyle.BackColor, Font = e.CellStyle.Font };
            View.RaiseRowCellStyle(new RowCellStyleEventArgs(e.RowIndex, gc, appearance));
            e.CellStyle.ForeColor = appearance.ForeColor;
            e.CellStyle.BackColor = appearance.BackColor;
            if (appearance.Font != null) e.CellStyle.Font = appearance.Font;
        }

        /// <summary>A click on an editable check cell toggles it: EditValueChanging may cancel, then the value is stored and EditValueChanged raised.</summary>
        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);
            GridColumn gc = ColumnAt(e.ColumnIndex);
            if (gc == null || e.RowIndex < 0 || !(gc.ColumnEdit is RepositoryItemCheckEdit edit) || !gc.OptionsColumn.AllowEdit || gc.OptionsColumn.ReadOnly || edit.ReadOnly) return;
            object old = Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            bool now = !(old is bool b && b);
            if (!edit.RaiseChanging(edit, old, now)) return;
            if (Rows[e.RowIndex].DataBoundItem is DataRowView drv) drv.Row[gc.FieldName] = now; else Rows[e.RowIndex].Cells[e.ColumnIndex].Value = now;
            InvalidateRow(e.RowIndex);
            edit.RaiseChanged(edit);
        }
    }
}
