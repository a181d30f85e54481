// Stand-in for ObjectListView (BrightIdeasSoftware), which no registry here serves: only the members this project calls, on Windows Forms.
// A ListView in Details view whose rows are model objects: each cell is the column's AspectGetter / AspectName value,
// with check boxes through BooleanCheckStateGetter / Putter, model and list filters, sorting, a header check box
// (shown as a mark before the column's text), FormatCell, CellClick and CellToolTipShowing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object AspectGetterDelegate(object rowObject);
    public delegate string AspectToStringConverterDelegate(object value);
    public delegate bool BooleanCheckStateGetterDelegate(object rowObject);
    public delegate bool BooleanCheckStatePutterDelegate(object rowObject, bool newValue);
    public delegate bool CanExpandGetterDelegate(object model);
    public delegate IEnumerable ChildrenGetterDelegate(object model);
    public delegate void ColumnRightClickEventHandler(object sender, ColumnClickEventArgs e);

    public interface IModelFilter { bool Filter(object modelObject); }
    public interface IListFilter { IEnumerable Filter(IEnumerable modelObjects); }
    public interface IRenderer { }
    public interface IDecoration { }

    /// <summary>The rows of a VirtualObjectListView.</summary>
    public interface IVirtualListDataSource
    {
        int GetObjectCount();
        object GetNthObject(int n);
    }

    public class ModelFilter : IModelFilter
    {
        private readonly Predicate<object> predicate;
        public ModelFilter(Predicate<object> predicate) { this.predicate = predicate; }
        public bool Filter(object modelObject) => predicate(modelObject);
    }

    /// <summary>Keeps the last Count objects.</summary>
    public class TailFilter : IListFilter
    {
        public TailFilter(int count) { Count = count; }
        public int Count { get; }
        public IEnumerable Filter(IEnumerable modelObjects) { var all = modelObjects.Cast<object>().ToList(); return all.Skip(Math.Max(0, all.Count - Count)); }
    }

    /// <summary>Keeps the objects where some shown cell contains one of the texts (case ignored).</summary>
    public class TextMatchFilter : IModelFilter
    {
        private readonly ObjectListView olv;
        private readonly string[] texts;
        public TextMatchFilter(ObjectListView olv, params string[] texts) { this.olv = olv; this.texts = texts.Where(t => !string.IsNullOrEmpty(t)).ToArray(); }
        public static TextMatchFilter Contains(ObjectListView olv, params string[] texts) => new TextMatchFilter(olv, texts);
        public bool Matches(string cell) => cell != null && texts.Any(t => cell.IndexOf(t, StringComparison.CurrentCultureIgnoreCase) >= 0);
        public bool Filter(object modelObject) => texts.Length == 0 || olv.Columns.OfType<OLVColumn>().Any(c => Matches(c.GetStringValue(modelObject)));
    }

    /// <summary>Cells that match the filter are shown on a highlight colour.</summary>
    public class HighlightTextRenderer : IRenderer
    {
        public HighlightTextRenderer(TextMatchFilter filter) { Filter = filter; }
        public TextMatchFilter Filter { get; }
        public Pen FramePen { get; set; }
        public Brush FillBrush { get; set; } = Brushes.Khaki;
        public Brush TextBrush { get; set; }
    }

    public class TreeColumnRenderer : IRenderer { public Pen LinePen { get; set; } }

    public class CellBorderDecoration : IDecoration
    {
        public Pen BorderPen { get; set; }
        public Brush FillBrush { get; set; }
        public Size BoundsPadding { get; set; }
        public float CornerRounding { get; set; }
    }

    public class TextOverlay
    {
        public ContentAlignment Alignment { get; set; } = ContentAlignment.BottomRight;
        public Color BorderColor { get; set; }
        public float BorderWidth { get; set; }
        public Font Font { get; set; }
        public string Text { get; set; }
        public Color TextColor { get; set; } = Color.DarkBlue;
        public int Rotation { get; set; }
    }

    public class HeaderStateStyle
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
        public Color FrameColor { get; set; }
        public float FrameWidth { get; set; }
    }

    public class HeaderFormatStyle
    {
        public HeaderStateStyle Normal { get; set; } = new HeaderStateStyle();
        public HeaderStateStyle Hot { get; set; } = new HeaderStateStyle();
        public HeaderStateStyle Pressed { get; set; } = new HeaderStateStyle();
    }

    public class ToolTipControl
    {
        internal readonly ToolTip Tip = new ToolTip();
        public int AutoPopDelay { get => Tip.AutoPopDelay; set => Tip.AutoPopDelay = value; }
        public bool IsBalloon { get => Tip.IsBalloon; set => Tip.IsBalloon = value; }
    }

    public class HeaderControl
    {
        private readonly ObjectListView olv;
        internal HeaderControl(ObjectListView olv) { this.olv = olv; }
        public void Invalidate() { foreach (OLVColumn c in olv.Columns.OfType<OLVColumn>()) c.ShowHeader(); }
    }

    public class OLVColumn : ColumnHeader
    {
        private string text = "";
        private CheckState headerCheckState;
        private bool headerCheckBox;

        public OLVColumn() { }
        public OLVColumn(string title, string aspectName) { Text = title; AspectName = aspectName; }

        public string AspectName { get; set; }
        public AspectGetterDelegate AspectGetter { get; set; }
        public AspectToStringConverterDelegate AspectToStringConverter { get; set; }
        public string AspectToStringFormat { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsEditable { get; set; }
        public bool Groupable { get; set; }
        public bool FillsFreeSpace { get; set; }
        public int MinimumWidth { get; set; }
        public int MaximumWidth { get; set; } = -1;
        public bool ShowTextInHeader { get; set; } = true;
        public bool CellEditUseWholeCell { get; set; }
        public bool AutoCompleteEditor { get; set; }
        public AutoCompleteMode AutoCompleteEditorMode { get; set; }
        public HorizontalAlignment HeaderTextAlign { get; set; }
        public bool HeaderCheckBoxUpdatesRowCheckBoxes { get; set; } = true;
        public IRenderer Renderer { get; set; }

        public new string Text { get => text; set { text = value ?? ""; ShowHeader(); } }
        public bool HeaderCheckBox { get => headerCheckBox; set { headerCheckBox = value; ShowHeader(); } }
        public CheckState HeaderCheckState { get => headerCheckState; set { headerCheckState = value; ShowHeader(); } }

        internal void ShowHeader() =>
            base.Text = (headerCheckBox ? (headerCheckState == CheckState.Checked ? "\u2611 " : "\u2610 ") : "") + (ShowTextInHeader ? text : "");

        public object GetValue(object model)
        {
            if (AspectGetter != null) return AspectGetter(model);
            if (string.IsNullOrEmpty(AspectName) || model == null) return null;
            object v = model;
            foreach (string part in AspectName.Split('.'))
            {
                if (v == null) return null;
                if (v is DataRowView drv) { v = drv.Row.Table.Columns.Contains(part) ? drv[part] : null; continue; }
                var t = v.GetType();
                var p = t.GetProperty(part);
                var f = p == null ? t.GetField(part) : null;
                var m = p == null && f == null ? t.GetMethod(part, Type.EmptyTypes) : null;
                v = p != null ? p.GetValue(v, null) : f != null ? f.GetValue(v) : m?.Invoke(v, null);
            }
            return v;
        }

        public string GetStringValue(object model)
        {
            object v = GetValue(model);
            if (AspectToStringConverter != null) return AspectToStringConverter(v);
            if (v == null || v == DBNull.Value) return "";
            return !string.IsNullOrEmpty(AspectToStringFormat) ? string.Format(AspectToStringFormat, v) : v.ToString();
        }
    }

    public class OLVListItem : ListViewItem
    {
        public OLVListItem(object rowObject) { RowObject = rowObject; UseItemStyleForSubItems = false; }
        public object RowObject { get; }
    }

    public class OLVListSubItem : ListViewItem.ListViewSubItem
    {
        public IDecoration Decoration { get; set; }
    }

    public class OlvListViewHitTestInfo
    {
        public OlvListViewHitTestInfo(OLVListItem item, OLVColumn column, int columnIndex) { Item = item; Column = column; ColumnIndex = columnIndex; }
        public OLVListItem Item { get; }
        public OLVColumn Column { get; }
        public int ColumnIndex { get; }
        public int RowIndex => Item?.Index ?? -1;
        public object RowObject => Item?.RowObject;
    }

    public class CellClickEventArgs : EventArgs
    {
        internal CellClickEventArgs(OlvListViewHitTestInfo hit, int clickCount) { Item = hit.Item; Column = hit.Column; ColumnIndex = hit.ColumnIndex; ClickCount = clickCount; }
        public OLVListItem Item { get; }
        public object Model => Item?.RowObject;
        public int RowIndex => Item?.Index ?? -1;
        public OLVColumn Column { get; }
        public int ColumnIndex { get; }
        public int ClickCount { get; }
    }

    public class FormatCellEventArgs : EventArgs
    {
        internal FormatCellEventArgs(ObjectListView lv, OLVListItem item, OLVListSubItem sub, OLVColumn column, int columnIndex) { ListView = lv; Item = item; SubItem = sub; Column = column; ColumnIndex = columnIndex; }
        public ObjectListView ListView { get; }
        public OLVListItem Item { get; }
        public OLVListSubItem SubItem { get; }
        public object Model => Item.RowObject;
        public int RowIndex => Item.Index;
        public OLVColumn Column { get; }
        public int ColumnIndex { get; }
    }

    public class HeaderCheckBoxChangingEventArgs : CancelEventArgs
    {
        internal HeaderCheckBoxChangingEventArgs(OLVColumn column, CheckState newCheckState) { Column = column; NewCheckState = newCheckState; }
        public OLVColumn Column { get; }
        public CheckState NewCheckState { get; set; }
    }

    public class ToolTipShowingEventArgs : EventArgs
    {
        internal ToolTipShowingEventArgs(OlvListViewHitTestInfo hit, string text) { Item = hit.Item; Column = hit.Column; ColumnIndex = hit.ColumnIndex; Text = text; }
        public OLVListItem Item { get; }
        public object Model => Item?.RowObject;
        public int RowIndex => Item?.Index ?? -1;
        public OLVColumn Column { get; }
        public int ColumnIndex { get; }
        public string Text { get; set; }
        public int? AutoPopDelay { get; set; }
        public bool? IsBalloon { get; set; }
    }

    public class TreeBranchCollapsedEventArgs : EventArgs
    {
        internal TreeBranchCollapsedEventArgs(object model) { Model = model; }
        public object Model { get; }
    }

    public class ObjectListView : ListView, ISupportInitialize
    {
        public enum ColumnSelectBehaviour { None, InlineMenu, Submenu, ModelDialog }

        private List<object> objects = new List<object>();
        private readonly List<OLVColumn> allColumns = new List<OLVColumn>();
        private IModelFilter modelFilter;
        private IListFilter listFilter;
        private bool useFiltering;
        private TextOverlay overlayText = new TextOverlay();
        private string emptyListMsg;
        private OLVColumn sortColumn;
        private SortOrder sortOrder;
        private readonly Label overlay = new Label { AutoSize = true, Visible = false, BackColor = SystemColors.Window };
        private Point lastTipCell = new Point(-1, -1);

        public ObjectListView()
        {
            View = View.Details;
            FullRowSelect = true;
            HeaderControl = new HeaderControl(this);
            Controls.Add(overlay);
        }

        public event EventHandler<FormatCellEventArgs> FormatCell;
        public event EventHandler<CellClickEventArgs> CellClick;
        public event EventHandler<ToolTipShowingEventArgs> CellToolTipShowing;
        public event EventHandler<ToolTipShowingEventArgs> HeaderToolTipShowing;
        public event EventHandler<HeaderCheckBoxChangingEventArgs> HeaderCheckBoxChanging;
        public event EventHandler SelectionChanged;
        public event ColumnRightClickEventHandler ColumnRightClick;

        public new bool VirtualMode { get; set; }
        public new bool OwnerDraw { get; set; }
        public bool UseCellFormatEvents { get; set; }
        public bool UseAlternatingBackColors { get; set; }
        public Color AlternateRowBackColor { get; set; } = Color.Empty;
        public Color AlternateRowBackColorOrDefault => AlternateRowBackColor.IsEmpty ? Color.LemonChiffon : AlternateRowBackColor;
        public bool UseFilterIndicator { get; set; }
        public bool CopySelectionOnControlC { get; set; }
        public bool CopySelectionOnControlCUsesDragSource { get; set; }
        public bool SelectAllOnControlA { get; set; }
        public bool SelectColumnsOnRightClick { get; set; }
        public bool SelectColumnsMenuStaysOpen { get; set; }
        public ColumnSelectBehaviour SelectColumnsOnRightClickBehaviour { get; set; }
        public bool ShowImagesOnSubItems { get; set; }
        public bool HasCollapsibleGroups { get; set; }
        public bool PersistentCheckBoxes { get; set; }
        public bool CellEditUseWholeCell { get; set; }
        public Color HighlightBackgroundColor { get; set; }
        public Color HighlightForegroundColor { get; set; }
        public Color UnfocusedHighlightBackgroundColor { get; set; }
        public Color UnfocusedHighlightForegroundColor { get; set; }
        public Color UnfocusedSelectedBackColor { get; set; }
        public Color UnfocusedSelectedForeColor { get; set; }
        public HeaderFormatStyle HeaderFormatStyle { get; set; }
        public HeaderControl HeaderControl { get; }
        public ToolTipControl CellToolTip { get; } = new ToolTipControl();
        public BooleanCheckStateGetterDelegate BooleanCheckStateGetter { get; set; }
        public BooleanCheckStatePutterDelegate BooleanCheckStatePutter { get; set; }

        /// <summary>All the columns, shown or not; taken from Columns when the designer gave none.</summary>
        public List<OLVColumn> AllColumns
        {
            get { if (allColumns.Count == 0) allColumns.AddRange(Columns.OfType<OLVColumn>()); return allColumns; }
        }

        public string EmptyListMsg { get => emptyListMsg; set { emptyListMsg = value; ShowOverlay(); } }
        public TextOverlay OverlayText { get => overlayText; set { overlayText = value; ShowOverlay(); } }
        public IModelFilter ModelFilter { get => modelFilter; set { modelFilter = value; if (useFiltering) BuildList(); } }
        public IListFilter ListFilter { get => listFilter; set { listFilter = value; if (useFiltering) BuildList(); } }
        public bool UseFiltering { get => useFiltering; set { useFiltering = value; BuildList(); } }

        /// <summary>The models (unfiltered).</summary>
        public virtual IEnumerable Objects { get => objects; set => SetObjects(value); }

        public virtual void SetObjects(IEnumerable collection)
        {
            objects = collection?.Cast<object>().ToList() ?? new List<object>();
            BuildList();
        }

        public void ClearObjects() => SetObjects(null);

        /// <summary>The models to show, in order: filtered when UseFiltering, then sorted.</summary>
        protected virtual IEnumerable<object> ShownObjects()
        {
            IEnumerable<object> list = objects;
            if (useFiltering && listFilter != null) list = listFilter.Filter(list).Cast<object>();
            if (useFiltering && modelFilter != null) list = list.Where(modelFilter.Filter);
            if (sortColumn != null && sortOrder != SortOrder.None)
            {
                var keyed = list.Select(o => new { o, k = sortColumn.GetValue(o) }).ToList();
                Comparison<object> cmp = (a, b) => a is IComparable ca && b != null && a.GetType() == b.GetType() ? ca.CompareTo(b) : string.Compare(a?.ToString(), b?.ToString(), StringComparison.CurrentCulture);
                var sorted = keyed.OrderBy(x => x.k, Comparer<object>.Create(cmp));
                list = (sortOrder == SortOrder.Descending ? sorted.Reverse() : sorted).Select(x => x.o).ToList();
            }
            return list;
        }

        /// <summary>Refills the rows from the models.</summary>
        public virtual void BuildList() => BuildRows();

        /// <summary>Takes the models and fills the rows from them (for subclasses that make their own models).</summary>
        protected void ShowModels(IEnumerable collection)
        {
            objects = collection?.Cast<object>().ToList() ?? new List<object>();
            BuildRows();
        }

        private void BuildRows()
        {
            object[] selected = SelectedItems.OfType<OLVListItem>().Select(i => i.RowObject).ToArray();
            BeginUpdate();
            Items.Clear();
            var cols = Columns.OfType<OLVColumn>().ToList();
            var rows = new List<ListViewItem>();
            foreach (object model in ShownObjects()) rows.Add(MakeItem(model, cols, rows.Count));
            Items.AddRange(rows.ToArray());
            foreach (OLVListItem item in Items) if (selected.Contains(item.RowObject)) item.Selected = true;
            if (UseCellFormatEvents && FormatCell != null)
                foreach (OLVListItem item in Items)
                    for (int c = 0; c < cols.Count; c++)
                        FormatCell(this, new FormatCellEventArgs(this, item, (OLVListSubItem)item.SubItems[c], cols[c], c));
            EndUpdate();
            ShowOverlay();
        }

        private OLVListItem MakeItem(object model, List<OLVColumn> cols, int index)
        {
            var item = new OLVListItem(model);
            item.SubItems.Clear();
            Color back = UseAlternatingBackColors && index % 2 == 1 ? AlternateRowBackColorOrDefault : BackColor;
            for (int c = 0; c < cols.Count; c++)
            {
                string text = cols[c].GetStringValue(model);
                if (c == 0) text = Indent(model) + text;
                var sub = new OLVListSubItem { Text = text, BackColor = back, ForeColor = ForeColor };
                if (cols[c].Renderer is HighlightTextRenderer h && h.Filter.Matches(text)) { sub.BackColor = (h.FillBrush as SolidBrush)?.Color ?? Color.Khaki; if (h.TextBrush is SolidBrush tb) sub.ForeColor = tb.Color; }
                if (c == 0) item.SubItems[0] = sub; else item.SubItems.Add(sub);
            }
            if (cols.Count == 0) item.SubItems[0] = new OLVListSubItem { Text = model?.ToString() };
            if (BooleanCheckStateGetter != null) item.Checked = BooleanCheckStateGetter(model);
            return item;
        }

        /// <summary>Text put before the first cell (the tree's indentation).</summary>
        internal virtual string Indent(object model) => "";

        private void ShowOverlay()
        {
            string text = !string.IsNullOrEmpty(overlayText?.Text) ? overlayText.Text : Items.Count == 0 ? emptyListMsg : null;
            overlay.Visible = !string.IsNullOrEmpty(text);
            if (!overlay.Visible) return;
            overlay.Text = text;
            overlay.Font = overlayText?.Font ?? Font;
            overlay.ForeColor = !string.IsNullOrEmpty(overlayText?.Text) ? overlayText.TextColor : SystemColors.GrayText;
            overlay.Location = new Point(Math.Max(0, (ClientSize.Width - overlay.PreferredWidth) / 2), Math.Max(24, (ClientSize.Height - overlay.PreferredHeight) / 2));
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); ShowOverlay(); }

        public void RebuildColumns()
        {
            var all = AllColumns.ToList();
            BeginUpdate();
            Columns.Clear();
            Columns.AddRange(all.Where(c => c.IsVisible).Cast<ColumnHeader>().ToArray());
            EndUpdate();
            BuildList();
        }

        public void Sort(OLVColumn column, SortOrder order) { sortColumn = column; sortOrder = order; BuildList(); }

        public OLVColumn GetColumn(int index) => (OLVColumn)Columns[index];
        public int GetItemCount() => Items.Count;
        public OLVListItem GetItem(int index) => (OLVListItem)Items[index];

        public OlvListViewHitTestInfo OlvHitTest(int x, int y)
        {
            ListViewHitTestInfo hit = HitTest(x, y);
            int col = hit.Item == null || hit.SubItem == null ? -1 : hit.Item.SubItems.IndexOf(hit.SubItem);
            return new OlvListViewHitTestInfo(hit.Item as OLVListItem, col >= 0 && col < Columns.Count ? Columns[col] as OLVColumn : null, col);
        }

        public new OLVListItem SelectedItem
        {
            get => SelectedItems.Count > 0 ? SelectedItems[0] as OLVListItem : null;
            set { SelectedItems.Clear(); if (value != null) value.Selected = true; }
        }

        public int SelectedIndex
        {
            get => SelectedIndices.Count > 0 ? SelectedIndices[0] : -1;
            set { SelectedIndices.Clear(); if (value >= 0 && value < Items.Count) { Items[value].Selected = true; Items[value].EnsureVisible(); } }
        }

        public object SelectedObject { get => SelectedItem?.RowObject; set => SelectObject(value); }

        public IList SelectedObjects
        {
            get => SelectedItems.OfType<OLVListItem>().Select(i => i.RowObject).ToList();
            set { foreach (OLVListItem i in Items) i.Selected = value != null && value.Contains(i.RowObject); }
        }

        public void SelectObject(object modelObject)
        {
            SelectedItems.Clear();
            OLVListItem item = Items.OfType<OLVListItem>().FirstOrDefault(i => Equals(i.RowObject, modelObject));
            if (item == null) return;
            item.Selected = true;
            item.Focused = true;
            item.EnsureVisible();
        }

        /// <summary>The checked models: those the check state getter calls checked when there is one (with or without check boxes shown), else the checked rows.</summary>
        public IList CheckedObjects
        {
            get => BooleanCheckStateGetter != null ? Items.OfType<OLVListItem>().Select(i => i.RowObject).Where(m => BooleanCheckStateGetter(m)).ToList()
                : CheckedItems.OfType<OLVListItem>().Select(i => i.RowObject).ToList();
            set { foreach (OLVListItem i in Items) i.Checked = value != null && value.Contains(i.RowObject); }
        }

        public object CheckedObject => CheckedItems.Count > 0 ? ((OLVListItem)CheckedItems[0]).RowObject : null;

        /// <summary>Scrolls by dy pixels: far up reaches the first row, far down the last.</summary>
        public void LowLevelScroll(int dx, int dy)
        {
            if (Items.Count == 0 || dy == 0) return;
            int rowHeight = Math.Max(1, GetItemRect(0).Height);
            int target = (TopItem?.Index ?? 0) + dy / rowHeight;
            Items[Math.Max(0, Math.Min(Items.Count - 1, target))].EnsureVisible();
        }

        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            base.OnItemChecked(e);
            if (e.Item is OLVListItem item && BooleanCheckStatePutter != null) BooleanCheckStatePutter(item.RowObject, item.Checked);
        }

        protected override void OnSelectedIndexChanged(EventArgs e) { base.OnSelectedIndexChanged(e); SelectionChanged?.Invoke(this, e); }

        /// <summary>A click on a column with a header check box offers the new state (HeaderCheckBoxChanging may cancel); otherwise it sorts.</summary>
        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);
            var column = (OLVColumn)Columns[e.Column];
            if (column.HeaderCheckBox)
            {
                var args = new HeaderCheckBoxChangingEventArgs(column, column.HeaderCheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked);
                HeaderCheckBoxChanging?.Invoke(this, args);
                if (args.Cancel) return;
                column.HeaderCheckState = args.NewCheckState;
                if (column.HeaderCheckBoxUpdatesRowCheckBoxes && CheckBoxes)
                    foreach (ListViewItem i in Items) i.Checked = args.NewCheckState == CheckState.Checked;
                return;
            }
            Sort(column, sortColumn == column && sortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            OlvListViewHitTestInfo hit = OlvHitTest(e.X, e.Y);
            if (hit.Item != null) CellClick?.Invoke(this, new CellClickEventArgs(hit, e.Clicks));
        }

        /// <summary>Over a new cell, CellToolTipShowing may give that cell a tip.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (CellToolTipShowing == null) return;
            OlvListViewHitTestInfo hit = OlvHitTest(e.X, e.Y);
            var cell = new Point(hit.ColumnIndex, hit.RowIndex);
            if (cell == lastTipCell) return;
            lastTipCell = cell;
            CellToolTip.Tip.Hide(this);
            if (hit.Item == null) return;
            var args = new ToolTipShowingEventArgs(hit, null);
            CellToolTipShowing(this, args);
            if (string.IsNullOrEmpty(args.Text)) return;
            if (args.AutoPopDelay.HasValue) CellToolTip.AutoPopDelay = args.AutoPopDelay.Value;
            CellToolTip.Tip.Show(args.Text, this, e.X + 12, e.Y + 16, CellToolTip.AutoPopDelay);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>Rows come from a DataSource (a DataTable, DataView or list) or from SetObjects.</summary>
    public class FastDataListView : ObjectListView
    {
        private object dataSource;
        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                IEnumerable rows = value is DataTable t ? t.DefaultView : value as IEnumerable;
                if (rows != null || value == null) SetObjects(rows);
            }
        }
    }

    /// <summary>Rows come from its VirtualListDataSource.</summary>
    public class VirtualObjectListView : ObjectListView
    {
        private IVirtualListDataSource source;
        public IVirtualListDataSource VirtualListDataSource { get => source; set { source = value; BuildList(); } }

        public override IEnumerable Objects { get => FromSource() ?? base.Objects; set => base.Objects = value; }

        private List<object> FromSource()
        {
            if (source == null) return null;
            int n = source.GetObjectCount();
            var list = new List<object>(n);
            for (int i = 0; i < n; i++) list.Add(source.GetNthObject(i));
            return list;
        }

        public override void BuildList()
        {
            List<object> models = FromSource();
            if (models != null) ShowModels(models); else base.BuildList();
        }
    }

    /// <summary>A tree drawn as indented rows: a click on a branch's mark (or a double click) expands or collapses it.</summary>
    public class TreeListView : VirtualObjectListView
    {
        private IEnumerable roots = new object[0];
        private readonly HashSet<object> expanded = new HashSet<object>();
        private readonly Dictionary<object, int> depth = new Dictionary<object, int>();

        public event EventHandler<TreeBranchCollapsedEventArgs> Collapsed;
        public CanExpandGetterDelegate CanExpandGetter { get; set; }
        public ChildrenGetterDelegate ChildrenGetter { get; set; }
        public bool HierarchicalCheckboxes { get; set; }
        public TreeColumnRenderer TreeColumnRenderer { get; } = new TreeColumnRenderer();
        public IEnumerable Roots { get => roots; set { roots = value ?? new object[0]; BuildList(); } }

        private bool CanExpand(object m) => CanExpandGetter != null && CanExpandGetter(m);

        public override void BuildList()
        {
            depth.Clear();
            var rows = new List<object>();
            void Walk(IEnumerable level, int d)
            {
                foreach (object m in level)
                {
                    rows.Add(m);
                    depth[m] = d;
                    if (expanded.Contains(m) && CanExpand(m) && ChildrenGetter != null) Walk(ChildrenGetter(m), d + 1);
                }
            }
            Walk(roots, 0);
            ShowModels(rows);
        }

        internal override string Indent(object model) =>
            new string(' ', 4 * (depth.TryGetValue(model, out int d) ? d : 0)) + (CanExpand(model) ? (expanded.Contains(model) ? "\u25BE " : "\u25B8 ") : "   ");

        public void Expand(object model) { if (CanExpand(model) && expanded.Add(model)) BuildList(); }

        public void Collapse(object model)
        {
            if (!expanded.Remove(model)) return;
            BuildList();
            Collapsed?.Invoke(this, new TreeBranchCollapsedEventArgs(model));
        }

        private void Toggle(object model) { if (expanded.Contains(model)) Collapse(model); else Expand(model); SelectObject(model); }

        /// <summary>Expands the branches above the model, then selects and shows it.</summary>
        public void EnsureModelVisible(object model)
        {
            List<object> Path(IEnumerable level)
            {
                foreach (object m in level)
                {
                    if (Equals(m, model)) return new List<object>();
                    if (CanExpand(m) && ChildrenGetter != null && Path(ChildrenGetter(m)) is List<object> below) { below.Insert(0, m); return below; }
                }
                return null;
            }
            List<object> path = Path(roots);
            if (path == null) return;
            foreach (object m in path) expanded.Add(m);
            BuildList();
            SelectObject(model);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            OlvListViewHitTestInfo hit = OlvHitTest(e.X, e.Y);
            if (hit.Item != null && hit.ColumnIndex == 0 && e.X < hit.Item.GetBounds(ItemBoundsPortion.Label).Left + 8 * (depth[hit.Item.RowObject] + 1) + 12)
                Toggle(hit.Item.RowObject);
            base.OnMouseClick(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            OLVListItem item = OlvHitTest(e.X, e.Y).Item;
            if (item != null) Toggle(item.RowObject);
        }
    }
}
