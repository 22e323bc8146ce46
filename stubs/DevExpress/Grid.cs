// Stand-in for DevExpress XtraGrid: a GridControl shows its MainView (a GridView with its columns, focused row,
// events and layout) through a DataGridView bound to a DataView of the DataSource.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    /// <summary>A detail level; accepted, not shown (the program shows history in a grid of its own).</summary>
    public class GridLevelNode
    {
        public string RelationName { get; set; }
        public BaseView LevelTemplate { get; set; }
        public GridLevelNodeCollection Nodes { get; } = new GridLevelNodeCollection();
    }
    public class GridLevelNodeCollection : Collection<GridLevelNode> { public void AddRange(GridLevelNode[] nodes) { foreach (var n in nodes) Add(n); } }
    public class GridLevelTree : GridLevelNode { }
    public class ViewRepositoryCollection : Collection<BaseView> { public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); } }

    public class GridControl : UserControl, ISupportInitialize
    {
        internal const int InvalidRowHandle = int.MinValue;
        internal readonly DataGridView Dgv = new DataGridView
        {
            Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            AllowUserToOrderColumns = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
            BackgroundColor = SystemColors.Window, RowHeadersWidth = 30
        };
        BaseView mv; object ds;

        public GridControl()
        {
            Controls.Add(Dgv);
            Dgv.DataError += (s, e) => e.ThrowException = false;
            Dgv.CellFormatting += (s, e) => V?.Fmt(e);
            Dgv.CurrentCellChanged += (s, e) => V?.CurChanged();
            Dgv.CellMouseClick += (s, e) => V?.CellClick(e, 1);
            Dgv.CellMouseDoubleClick += (s, e) => V?.CellClick(e, 2);
            Dgv.ColumnHeaderMouseClick += (s, e) => { if (e.Button == MouseButtons.Right) V?.Menu(-1, e.ColumnIndex); };
            Dgv.CellBeginEdit += (s, e) => V?.BeginEdit(e);
            Dgv.CurrentCellDirtyStateChanged += (s, e) => V?.Dirty();
            Dgv.CellContentClick += (s, e) => { if (Dgv.CurrentCell is DataGridViewCheckBoxCell) { Dgv.EndEdit(); (Dgv.CurrentRow?.DataBoundItem as DataRowView)?.EndEdit(); } };
            Dgv.RowPostPaint += (s, e) => V?.PaintInd(e);
            Dgv.ColumnDisplayIndexChanged += (s, e) => V?.OrderFromGrid();
            MainView = new GridView();
        }
        GridView V => mv as GridView;

        public BaseView MainView
        {
            get { return mv; }
            set
            {
                mv = value;
                if (value == null) return;
                value.GridControl = this;
                if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                Dgv.Columns.Clear();
                V?.SetSource(ds);
            }
        }
        public object DataSource { get { return ds; } set { ds = value; V?.SetSource(value); } }
        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();
        public GridLevelTree LevelTree { get; } = new GridLevelTree();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        public GridControl GridControl { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public abstract class ColumnView : BaseView { }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
    public class FocusedRowChangedEventArgs : EventArgs
    {
        /// <summary>
        /// prevFocusedRowHandle is dropped, so these arguments have no PrevFocusedRowHandle.
        /// DevExpress's FocusedRowChangedEventArgs exposes it.
        /// </summary>
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { FocusedRowHandle = focusedRowHandle; }
        public int FocusedRowHandle { get; }
    }

    /// <summary>Options whose changes the view applies.</summary>
    public class ViewOptions
    {
        internal Action Changed;
        protected void Set<T>(ref T f, T v) { f = v; Changed?.Invoke(); }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, RowCell, Row, RowIndicator, Column, ColumnButton, ColumnPanel, EmptyRow, GroupPanel, Footer }
    public class GridHitInfo
    {
        public GridHitTest HitTest { get; set; }
        public int RowHandle { get; set; } = GridControl.InvalidRowHandle;
        public GridColumn Column { get; set; }
        public bool InRow => RowHandle >= 0 && (HitTest == GridHitTest.RowCell || HitTest == GridHitTest.Row || HitTest == GridHitTest.RowIndicator);
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn : ViewOptions
    {
        bool ae = true, ro;
        public bool AllowEdit { get { return ae; } set { Set(ref ae, value); } }
        public bool ReadOnly { get { return ro; } set { Set(ref ro, value); } }
        /// <summary>
        /// ShowInCustomizationForm and FixedWidth are only stored here: there is no customization
        /// form, and every column stays resizable. DevExpress hides such a column from that form
        /// and keeps a FixedWidth column from being resized by the user.
        /// </summary>
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool FixedWidth { get; set; }
    }

    public class GridColumn
    {
        internal GridView V;
        internal DataGridViewColumn D;
        internal int Pvi = -1;
        int w = 75; string cap = ""; RepositoryItem ce;
        public GridColumn() { OptionsColumn.Changed = Ch; AppearanceCell.Changed = Ch; }
        void Ch() { V?.ApplyCol(this); }
        public string FieldName { get; set; } = "";
        public string Name { get; set; } = "";
        public string Caption { get { return cap; } set { cap = value ?? ""; Ch(); } }
        internal string GetCaption() => string.IsNullOrEmpty(cap) ? FieldName : cap;
        public int Width { get { return D != null && D.DataGridView != null ? D.Width : w; } set { w = value; if (D != null) D.Width = Math.Max(value, 5); } }
        public bool Visible { get { return VisibleIndex >= 0; } set { if (value != Visible) VisibleIndex = value ? int.MaxValue : -1; } }
        /// <summary>Position among the visible columns, -1 when hidden.</summary>
        public int VisibleIndex { get { return V != null ? V.Vis.IndexOf(this) : Pvi; } set { if (V == null) Pvi = value; else V.SetVi(this, value); } }
        public RepositoryItem ColumnEdit { get { return ce; } set { ce = value; Ch(); } }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        internal Type ColumnType => V?.Dv?.Table.Columns[FieldName]?.DataType ?? typeof(object);
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly GridView v;
        internal GridColumnCollection(GridView view) { v = view; }
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);
        public GridColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);
        protected override void InsertItem(int i, GridColumn c) { base.InsertItem(i, c); v.Added(c); }
        protected override void RemoveItem(int i) { var c = this[i]; base.RemoveItem(i); v.Removed(c); }
        protected override void ClearItems() { var l = this.ToList(); base.ClearItems(); foreach (var c in l) v.Removed(c); }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);
    public class RowCellClickEventArgs : MouseEventArgs
    {
        public RowCellClickEventArgs(MouseButtons button, int clicks, int x, int y, int rowHandle, GridColumn column)
            : base(button, clicks, x, y, 0) { RowHandle = rowHandle; Column = column; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public DXPopupMenu Menu { get; set; }
        public GridHitInfo HitInfo { get; set; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);
    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item) { RowHandle = rowHandle; Column = column; RepositoryItem = item; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public class IndicatorObjectInfoArgs
    {
        public string DisplayText { get; set; }
    }
    public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);
    public class RowIndicatorCustomDrawEventArgs : EventArgs
    {
        public RowIndicatorCustomDrawEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
        public IndicatorObjectInfoArgs Info { get; } = new IndicatorObjectInfoArgs();
    }

    public class GridOptionsView : ViewOptions
    {
        bool even;
        public bool EnableAppearanceEvenRow { get { return even; } set { Set(ref even, value); } }
        public bool EnableAppearanceOddRow { get; set; }
        /// <summary>
        /// ShowGroupPanel and ShowFooter are only stored here, so no group panel or footer is ever
        /// drawn. DevExpress shows them when they are true.
        /// </summary>
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowFooter { get; set; }
    }

    public class GridOptionsBehavior : ViewOptions
    {
        bool ed = true;
        public bool Editable { get { return ed; } set { Set(ref ed, value); } }
    }

    public class GridOptionsSelection
    {
        /// <summary>
        /// This setting is only stored, and the whole focused row is highlighted. In DevExpress,
        /// when it is true the focused cell is highlighted apart from its row.
        /// </summary>
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    /// <summary>Rows are the rows of a DataView over the data source; a row handle is the index in that view
    /// (the same as the DataGridView row index, sorting included).</summary>
    public class GridView : ColumnView
    {
        internal DataView Dv;
        internal readonly List<GridColumn> Vis = new List<GridColumn>();
        int focus = -1, ind = -1, colh;
        bool busy, syncing;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            OptionsView.Changed = OptionsBehavior.Changed = SyncView;
        }

        internal DataGridView D => GridControl != null && GridControl.MainView == this ? GridControl.Dgv : null;

        public GridColumnCollection Columns { get; }
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public int ColumnPanelRowHeight { get { return colh; } set { colh = value; SyncView(); } }
        public int IndicatorWidth { get { return ind; } set { ind = value; SyncView(); } }

        public event RowCellClickEventHandler RowCellClick;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
        public event EventHandler RowCountChanged;

        #region data and rows
        internal void SetSource(object ds)
        {
            int prev = focus;
            busy = true;
            if (Dv != null) Dv.ListChanged -= ListCh;
            // Only a DataView or a DataTable gives this view rows. Any other source leaves Dv
            // null, so RowCount is 0 and the row methods return null, even though the DataGridView
            // is still bound to that source. DevExpress's GridView reads rows from any IList or
            // IListSource.
            Dv = ds as DataView ?? (ds is DataTable ? new DataView((DataTable)ds) : null);
            if (Dv != null) Dv.ListChanged += ListCh;
            if (Dv != null && Columns.Count == 0) PopulateColumns();
            var d = D;
            if (d != null)
            {
                d.DataSource = null;
                Sync();
                d.DataSource = (object)Dv ?? ds;
            }
            busy = false;
            focus = RowCount > 0 ? 0 : -1;
            SetCur(focus);
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, focus));
            RowCountChanged?.Invoke(this, EventArgs.Empty);
        }

        void ListCh(object s, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.Reset)
                RowCountChanged?.Invoke(this, EventArgs.Empty);
            // a changed row (its values or errors, DataRow.SetColumnError) is drawn again
            else if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0 && e.NewIndex < (D?.RowCount ?? 0) && !D.InvokeRequired) D.InvalidateRow(e.NewIndex);
        }

        public void PopulateColumns()
        {
            Columns.Clear();
            if (Dv == null) return;
            foreach (DataColumn c in Dv.Table.Columns)
                Columns.Add(new GridColumn { FieldName = c.ColumnName, Name = "col" + c.ColumnName, Pvi = int.MaxValue });
        }

        public int RowCount => Dv?.Count ?? 0;
        public DataRow GetDataRow(int rowHandle) => rowHandle >= 0 && rowHandle < RowCount ? Dv[rowHandle].Row : null;
        public DataRow GetFocusedDataRow() => GetDataRow(focus);

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            DataRow r = GetDataRow(rowHandle);
            return r == null || !r.Table.Columns.Contains(fieldName) ? null : r[fieldName];
        }
        public object GetRowCellValue(int rowHandle, GridColumn column) => GetRowCellValue(rowHandle, column?.FieldName);
        public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(focus, fieldName);
        public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(focus, column);

        string DisplayText(int rowHandle, GridColumn column)
        {
            object v = GetRowCellValue(rowHandle, column);
            if (column == null) return DxU.Str(v);
            RepositoryItem ri = EditorFor(rowHandle, column);
            return ri != null ? ri.DisplayText(v) : column.DisplayFormat.Format(v);
        }
        public string GetFocusedRowCellDisplayText(string fieldName) =>
            Columns[fieldName] != null ? DisplayText(focus, Columns[fieldName]) : DxU.Str(GetRowCellValue(focus, fieldName));

        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            DataRow r = GetDataRow(rowHandle);
            if (r != null) r[fieldName] = value ?? DBNull.Value;
        }
        public void SetRowCellValue(int rowHandle, GridColumn column, object value) => SetRowCellValue(rowHandle, column.FieldName, value);

        /// <summary>The handle of a row given by its index in the data source table.</summary>
        public int GetRowHandle(int dataSourceIndex)
        {
            DataTable t = Dv?.Table;
            if (t == null || dataSourceIndex < 0 || dataSourceIndex >= t.Rows.Count) return GridControl.InvalidRowHandle;
            DataRow r = t.Rows[dataSourceIndex];
            for (int i = 0; i < Dv.Count; i++) if (Dv[i].Row == r) return i;
            return GridControl.InvalidRowHandle;
        }

        public int FocusedRowHandle
        {
            get { return focus; }
            set { int v = value < 0 || RowCount == 0 ? -1 : Math.Min(value, RowCount - 1); SetCur(v); SetFocus(v); }
        }
        /// <summary>One row is selected at a time: the focused one.</summary>
        public int[] GetSelectedRows() => focus >= 0 ? new[] { focus } : new int[0];
        public int SelectedRowsCount => GetSelectedRows().Length;

        void SetFocus(int v)
        {
            if (v == focus) return;
            int p = focus; focus = v;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(p, v));
        }

        void SetCur(int v)
        {
            var d = D;
            if (d == null || v < 0 || v >= d.Rows.Count) return;
            busy = true;
            try
            {
                var c = d.Columns.Cast<DataGridViewColumn>().Where(x => x.Visible).OrderBy(x => x.DisplayIndex).FirstOrDefault();
                if (c != null) d.CurrentCell = d[c.Index, v];
            }
            catch (Exception) { }
            busy = false;
        }

        internal void CurChanged()
        {
            if (busy || D?.CurrentCell == null) return;
            SetFocus(D.CurrentCell.RowIndex);
        }

        public void BestFitColumns() { try { D?.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells); } catch (Exception) { } }

        #endregion

        #region columns on the DataGridView
        internal GridColumn ColOf(int index) => index < 0 ? null : Columns.FirstOrDefault(c => c.D != null && c.D.Index == index);

        internal RepositoryItem EditorFor(int row, GridColumn c)
        {
            RepositoryItem ri = c.ColumnEdit;
            if (CustomRowCellEdit != null && row >= 0)
            {
                var a = new CustomRowCellEditEventArgs(row, c, ri);
                CustomRowCellEdit(this, a);
                ri = a.RepositoryItem;
            }
            return ri;
        }

        bool IsCheck(GridColumn c) => c.ColumnEdit is RepositoryItemCheckEdit || c.ColumnEdit == null && c.ColumnType == typeof(bool);

        DataGridViewColumn MakeD(GridColumn c)
        {
            DataGridViewColumn x = IsCheck(c) ? new DataGridViewCheckBoxColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
            x.DataPropertyName = c.FieldName;
            x.Name = c.Name;
            x.Width = Math.Max(c.Width, 5);
            x.SortMode = DataGridViewColumnSortMode.Automatic;
            return x;
        }

        internal void Added(GridColumn c)
        {
            c.V = this;
            if (c.Pvi >= 0) Vis.Insert(Math.Min(c.Pvi, Vis.Count), c);
            c.Pvi = -1;
            var d = D;
            if (d == null) return;
            c.D = MakeD(c);
            d.Columns.Add(c.D);
            ApplyCol(c);
            SyncOrder();
        }

        internal void Removed(GridColumn c)
        {
            Vis.Remove(c);
            c.V = null;
            if (c.D?.DataGridView != null) c.D.DataGridView.Columns.Remove(c.D);
            c.D = null;
        }

        internal void SetVi(GridColumn c, int i)
        {
            Vis.Remove(c);
            if (i >= 0) Vis.Insert(Math.Min(i, Vis.Count), c);
            SyncOrder();
        }

        internal void ApplyCol(GridColumn c)
        {
            var d = D;
            if (d == null || c.D == null) return;
            if (c.D is DataGridViewCheckBoxColumn != IsCheck(c))
            {
                int i = c.D.Index, w = c.Width;
                d.Columns.RemoveAt(i);
                c.D = MakeD(c);
                c.D.Width = w;
                d.Columns.Insert(i, c.D);
                SyncOrder();
            }
            c.D.HeaderText = c.GetCaption();
            c.D.ReadOnly = !(OptionsBehavior.Editable && c.OptionsColumn.AllowEdit && !c.OptionsColumn.ReadOnly);
            Type t = c.ColumnType;
            bool num = t == typeof(decimal) || t == typeof(double) || t == typeof(float) || t == typeof(int) || t == typeof(long) || t == typeof(short);
            HorzAlignment h = c.AppearanceCell.TextOptions.HAlignment;
            c.D.DefaultCellStyle.Alignment = h == HorzAlignment.Near ? DataGridViewContentAlignment.MiddleLeft : h == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter
                : h == HorzAlignment.Far || h == HorzAlignment.Default && num && c.ColumnEdit == null ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
        }

        static readonly bool Mono = Type.GetType("Mono.Runtime") != null;

        /// <summary>Puts the grid's columns in the order of the view: each in turn is moved to the end
        /// (Mono renumbers display indexes after each change, so only "last" is a safe target).</summary>
        void SyncOrder()
        {
            var d = D;
            if (d == null || syncing) return;
            syncing = true;
            var order = Vis.Concat(Columns.Where(c => !Vis.Contains(c))).Where(c => c.D != null).ToList();
            foreach (var c in order) c.D.Visible = Vis.Contains(c);
            if (!order.Select(c => c.D.DisplayIndex).SequenceEqual(Enumerable.Range(0, order.Count)))
                foreach (var c in order) c.D.DisplayIndex = Mono ? int.MaxValue - 1 : d.Columns.Count - 1;
            syncing = false;
        }

        /// <summary>The user dragged a column: take the visible order from the grid.</summary>
        internal void OrderFromGrid()
        {
            if (syncing) return;
            var o = Vis.OrderBy(c => c.D?.DisplayIndex ?? 0).ToList();
            Vis.Clear(); Vis.AddRange(o);
        }

        /// <summary>Makes a DataGridView column for each column and applies the view's settings.</summary>
        void Sync()
        {
            var d = D;
            if (d == null) return;
            foreach (var c in Columns)
                if (c.D == null || c.D.DataGridView != d) { c.D = MakeD(c); d.Columns.Add(c.D); }
            foreach (var x in d.Columns.Cast<DataGridViewColumn>().Where(x => !Columns.Any(c => c.D == x)).ToList()) d.Columns.Remove(x);
            SyncView();
            SyncOrder();
        }

        void SyncView()
        {
            var d = D;
            if (d == null) return;
            if (ind > 0) d.RowHeadersWidth = Math.Max(ind, 20);
            if (colh > 0) d.ColumnHeadersHeight = colh;
            d.AlternatingRowsDefaultCellStyle.BackColor = OptionsView.EnableAppearanceEvenRow ? Color.FromArgb(240, 240, 248) : Color.Empty;
            foreach (var c in Columns) ApplyCol(c);
        }
        #endregion

        #region grid events
        internal void Fmt(DataGridViewCellFormattingEventArgs e)
        {
            GridColumn c = ColOf(e.ColumnIndex);
            if (c == null || e.RowIndex < 0 || c.D is DataGridViewCheckBoxColumn) return;
            // A column error of the row (DataRow.SetColumnError) shows as the cell's error mark.
            string er = GetDataRow(e.RowIndex)?.GetColumnError(c.FieldName) ?? "";
            DataGridViewCell cell = D[e.ColumnIndex, e.RowIndex];
            if (cell.ErrorText != er) cell.ErrorText = er;
            RepositoryItem ri = EditorFor(e.RowIndex, c);
            e.Value = ri != null ? ri.DisplayText(e.Value) : c.DisplayFormat.Format(e.Value);
            if (ri is RepositoryItemHyperLinkEdit) e.CellStyle.ForeColor = Color.Blue;
            e.FormattingApplied = true;
        }

        /// <summary>A list editor in a cell is picked from a menu instead of typed.</summary>
        internal void BeginEdit(DataGridViewCellCancelEventArgs e)
        {
            GridColumn c = ColOf(e.ColumnIndex);
            if (c == null || e.RowIndex < 0) return;
            RepositoryItem ri = EditorFor(e.RowIndex, c);
            if (ri == null || ri.Entries() == null) return;
            e.Cancel = true;
            if (Control.MouseButtons == MouseButtons.None) Pick(e.RowIndex, c, ri);
        }

        void Pick(int row, GridColumn c, RepositoryItem ri)
        {
            var m = new ContextMenuStrip();
            foreach (var en in ri.Entries())
            {
                object v = en.V;
                m.Items.Add(en.T, null, (s, a) => SetRowCellValue(row, c, v));
            }
            Rectangle r = D.GetCellDisplayRectangle(c.D.Index, row, false);
            m.Show(D, new Point(r.Left, r.Bottom));
        }

        internal void CellClick(DataGridViewCellMouseEventArgs e, int clicks)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            GridColumn c = ColOf(e.ColumnIndex);
            if (e.Button == MouseButtons.Right) { FocusedRowHandle = e.RowIndex; Menu(e.RowIndex, e.ColumnIndex); return; }
            if (clicks == 1 && c != null && !c.D.ReadOnly)
            {
                RepositoryItem ri = EditorFor(e.RowIndex, c);
                if (ri != null && ri.Entries() != null) Pick(e.RowIndex, c, ri);
            }
            RowCellClick?.Invoke(this, new RowCellClickEventArgs(e.Button, clicks, e.X, e.Y, e.RowIndex, c));
        }

        internal void Menu(int row, int col)
        {
            Point p = D.PointToClient(Control.MousePosition);
            // A column header's menu starts empty here, so only items a handler adds are shown.
            // DevExpress fills it with its built-in column menu, such as sorting and grouping,
            // before the event.
            var a = new PopupMenuShowingEventArgs
            {
                Menu = new DXPopupMenu(),
                HitInfo = new GridHitInfo { RowHandle = row >= 0 ? row : GridControl.InvalidRowHandle, Column = ColOf(col), HitTest = row >= 0 ? GridHitTest.RowCell : GridHitTest.Column }
            };
            PopupMenuShowing?.Invoke(this, a);
            if (a.Menu != null && a.Menu.Items.Count > 0) a.Menu.ShowPopup(D, p);
        }

        /// <summary>A ticked check box goes to the row at once, so the table sees it.</summary>
        internal void Dirty()
        {
            var d = D;
            if (d == null || !(d.CurrentCell is DataGridViewCheckBoxCell) || !d.IsCurrentCellDirty) return;
            d.CommitEdit(DataGridViewDataErrorContexts.Commit);
            (d.CurrentRow?.DataBoundItem as DataRowView)?.EndEdit();
        }

        internal void PaintInd(DataGridViewRowPostPaintEventArgs e)
        {
            var d = D;
            if (CustomDrawRowIndicator == null || !d.RowHeadersVisible) return;
            var a = new RowIndicatorCustomDrawEventArgs(e.RowIndex);
            CustomDrawRowIndicator(this, a);
            // Only the Info.DisplayText set by a handler is drawn, right-aligned in the row
            // header. The DevExpress arguments also carry Graphics, Bounds and Handled, so a
            // handler can paint the indicator itself; these arguments have none of them.
            if (!string.IsNullOrEmpty(a.Info.DisplayText))
                TextRenderer.DrawText(e.Graphics, a.Info.DisplayText, d.Font, new Rectangle(e.RowBounds.Left, e.RowBounds.Top, d.RowHeadersWidth - 2, e.RowBounds.Height),
                    SystemColors.ControlText, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }
        #endregion

        #region layout
        /// <summary>Writes each column's field name, visible position (-1 hidden) and width as XML.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            // The stream holds only each column's field, visible index and width, in a format of
            // this stub's own. This is not the layout XML that DevExpress saves, and
            // RestoreLayoutFromStream here reads only this format.
            new XElement("GridLayout", Columns.Select(c => new XElement("Column",
                new XAttribute("Field", c.FieldName ?? ""), new XAttribute("Index", c.VisibleIndex), new XAttribute("Width", c.Width)))).Save(stream);
        }

        /// <summary>Reads what SaveLayoutToStream wrote: width, order and visibility of the columns it names.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            var items = XElement.Load(stream).Elements("Column")
                .Select(e => new { C = Columns[(string)e.Attribute("Field")], I = (int)e.Attribute("Index"), W = (int)e.Attribute("Width") })
                .Where(a => a.C != null).ToList();
            foreach (var a in items) a.C.Width = a.W;
            var order = items.Where(a => a.I >= 0).OrderBy(a => a.I).Select(a => a.C).ToList();
            order.AddRange(Vis.Where(c => !items.Any(a => a.C == c)));
            Vis.Clear(); Vis.AddRange(order);
            SyncOrder();
        }
        #endregion
    }
}
