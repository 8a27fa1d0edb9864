// Stand-in for Infragistics.Win.UltraWinGrid (UltraGrid, rows, cells, columns, layout), built on a Windows Forms DataGridView; not the real library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win
{
    /// <summary>单元格编辑器的基类：勾选（CheckEditor）或文本（EditorWithText）</summary>
    public abstract class EmbeddableEditorBase { }
    public class CheckEditor : EmbeddableEditorBase { }
    public class EditorWithText : EmbeddableEditorBase { }
}

namespace Infragistics.Win.UltraWinGrid
{
    public enum AllowAddNew { Default, No, Yes }
    public enum AutoFitStyle { Default, None, ResizeAllColumns, ExtendLastColumn }
    public enum CellClickAction { Default, Edit, EditAndSelectText, RowSelect, CellSelect, ActivateOnly }
    public enum EmptyRowStyle { AlignWithDataRows, AlwaysShowAllColumns, ExtendFirstCell, HideRowSelector, PrefixWithEmptyCell }
    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti }
    public enum RowConnectorStyle { Default, None, Solid, Dotted, Dashed }
    public enum RowSelectorNumberStyle { Default, None, RowIndex, VisibleIndex, ListIndex }
    public enum RowSizing { Default, Fixed, Free, AutoFixed, AutoFree }
    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
    public enum ScrollStyle { Default, Deferred, Immediate }
    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
    public enum TabNavigation { NextCell, NextControl, NextControlOnLastCell }
    public enum ViewStyleBand { Horizontal, Vertical, OutlookGroupBy }
    /// <summary>
    /// This enum has only four styles. Infragistics' ColumnStyle has many more, such as drop-down
    /// and date styles.
    /// </summary>
    public enum ColumnStyle { Default, Edit, Button, CheckBox }
    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }

    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(UltraGridCell _cell) { Cell = _cell; }
        public UltraGridCell Cell { get; private set; }
    }
    public class ClickCellEventArgs : CellEventArgs { public ClickCellEventArgs(UltraGridCell _cell) : base(_cell) { } }
    public class DoubleClickCellEventArgs : CellEventArgs { public DoubleClickCellEventArgs(UltraGridCell _cell) : base(_cell) { } }
    public class DoubleClickRowEventArgs : EventArgs
    {
        public DoubleClickRowEventArgs(UltraGridRow _row) { Row = _row; }
        public UltraGridRow Row { get; private set; }
    }
    public class InitializeRowEventArgs : EventArgs
    {
        public InitializeRowEventArgs(UltraGridRow _row, bool _bReInitialize) { Row = _row; ReInitialize = _bReInitialize; }
        public UltraGridRow Row { get; private set; }
        public bool ReInitialize { get; private set; }
    }
    public class AfterSelectChangeEventArgs : EventArgs
    {
        public AfterSelectChangeEventArgs(Type _type) { Type = _type; }
        public Type Type { get; private set; }
    }
    public delegate void CellEventHandler(object sender, CellEventArgs e);
    public delegate void ClickCellEventHandler(object sender, ClickCellEventArgs e);
    public delegate void DoubleClickCellEventHandler(object sender, DoubleClickCellEventArgs e);
    public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);
    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);

    /// <summary>行/单元格等的默认设置；影响表格行为的项改变时让表格重新应用</summary>
    public class UltraGridOverride
    {
        internal Action m_touch;
        private AllowAddNew m_allowAddNew;
        private DefaultableBoolean m_allowDelete, m_allowUpdate, m_rowSelectors;
        private CellClickAction m_cellClick;
        private HeaderClickAction m_headerClick;
        private SelectType m_selectTypeRow;
        private RowSizing m_rowSizing;
        private int m_rowSelectorWidth;
        private RowSelectorNumberStyle m_numberStyle;
        private Appearance m_rowApp, m_selRowApp, m_headerApp, m_cellApp;
        private void Touch() { m_touch?.Invoke(); }
        private Appearance Hook(Appearance _app) { if (_app != null) _app.Changed += (s, e) => Touch(); Touch(); return _app; }

        public AllowAddNew AllowAddNew { get { return m_allowAddNew; } set { m_allowAddNew = value; Touch(); } }
        public DefaultableBoolean AllowDelete { get { return m_allowDelete; } set { m_allowDelete = value; Touch(); } }
        public DefaultableBoolean AllowUpdate { get { return m_allowUpdate; } set { m_allowUpdate = value; Touch(); } }
        public DefaultableBoolean RowSelectors { get { return m_rowSelectors; } set { m_rowSelectors = value; Touch(); } }
        public CellClickAction CellClickAction { get { return m_cellClick; } set { m_cellClick = value; Touch(); } }
        public HeaderClickAction HeaderClickAction { get { return m_headerClick; } set { m_headerClick = value; Touch(); } }
        public SelectType SelectTypeRow { get { return m_selectTypeRow; } set { m_selectTypeRow = value; Touch(); } }
        public RowSizing RowSizing { get { return m_rowSizing; } set { m_rowSizing = value; Touch(); } }
        public int RowSelectorWidth { get { return m_rowSelectorWidth; } set { m_rowSelectorWidth = value; Touch(); } }
        public RowSelectorNumberStyle RowSelectorNumberStyle { get { return m_numberStyle; } set { m_numberStyle = value; Touch(); } }
        public Appearance RowAppearance { get { return m_rowApp ?? (m_rowApp = Hook(new Appearance())); } set { m_rowApp = Hook(value); } }
        public Appearance SelectedRowAppearance { get { return m_selRowApp ?? (m_selRowApp = Hook(new Appearance())); } set { m_selRowApp = Hook(value); } }
        public Appearance HeaderAppearance { get { return m_headerApp ?? (m_headerApp = Hook(new Appearance())); } set { m_headerApp = Hook(value); } }
        public Appearance CellAppearance { get { return m_cellApp ?? (m_cellApp = Hook(new Appearance())); } set { m_cellApp = Hook(value); } }
        internal Appearance RowAppearanceOrNull { get { return m_rowApp; } }
        internal Appearance SelectedRowAppearanceOrNull { get { return m_selRowApp; } }
        internal Appearance HeaderAppearanceOrNull { get { return m_headerApp; } }
        internal Appearance CellAppearanceOrNull { get { return m_cellApp; } }

        /// <summary>
        /// In this stub these override settings are only stored, and nothing reads them. In
        /// Infragistics they change the grid's grouping, filtering, borders, padding and header
        /// styles.
        /// </summary>
        public DefaultableBoolean AllowGroupBy { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public Appearance ActiveCellAppearance { get; set; }
        public Appearance ActiveRowAppearance { get; set; }
        public Appearance CardAreaAppearance { get; set; }
        public Appearance GroupByRowAppearance { get; set; }
        public Appearance RowSelectorAppearance { get; set; }
        public Appearance TemplateAddRowAppearance { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public int CellPadding { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public HeaderStyle RowSelectorStyle { get; set; }
        public int RowSpacingBefore { get; set; }
    }

    /// <summary>
    /// Style is stored but has no effect here. In Infragistics it controls how the empty rows below
    /// the data are drawn.
    /// </summary>
    public class EmptyRowSettings { public EmptyRowStyle Style { get; set; } }

    public class GroupByBox
    {
        public bool Hidden { get; set; }
        public Appearance Appearance { get; set; }
        public Appearance BandLabelAppearance { get; set; }
        public Appearance PromptAppearance { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
    }

    /// <summary>表格整体布局</summary>
    public class UltraGridLayout
    {
        private readonly UltraGrid m_grid;
        private Appearance m_appearance;
        private AutoFitStyle m_autoFit;
        internal UltraGridLayout(UltraGrid _grid)
        {
            m_grid = _grid;
            Override = new UltraGridOverride { m_touch = _grid.TouchLayout };
            Bands = new BandsCollection(new UltraGridBand(_grid));
            EmptyRowSettings = new EmptyRowSettings();
            GroupByBox = new GroupByBox { Hidden = true };
        }
        public UltraGridOverride Override { get; private set; }
        public BandsCollection Bands { get; private set; }
        public Appearance Appearance
        {
            get { return m_appearance ?? (Appearance = new Appearance()); }
            set { Appearance.Set(ref m_appearance, value, m_grid.TouchLayout); }
        }
        internal Appearance AppearanceOrNull { get { return m_appearance; } }
        public AutoFitStyle AutoFitStyle { get { return m_autoFit; } set { m_autoFit = value; m_grid.TouchLayout(); } }
        public EmptyRowSettings EmptyRowSettings { get; private set; }
        public GroupByBox GroupByBox { get; private set; }
        /// <summary>
        /// Like the stored-only override settings, these layout properties change nothing in this
        /// stub. In Infragistics they set the borders, caption, scrolling, tab navigation and band
        /// view style.
        /// </summary>
        public UIElementBorderStyle BorderStyle { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public int InterBandSpacing { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public RowConnectorStyle RowConnectorStyle { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public TabNavigation TabNavigation { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }

        /// <summary>整个表格的区域；ElementFromPoint 给出单元格（SelectableItem 为 UltraGridCell）或行（UltraGridRow）</summary>
        public UIElement UIElement { get { return new UIElement(m_grid, m_grid.ClientRectangle, null, m_grid.HitTest, null); } }
    }

    public class BandsCollection : IEnumerable<UltraGridBand>, IEnumerable
    {
        private readonly List<UltraGridBand> m_list = new List<UltraGridBand>();
        /// <summary>
        /// The collection always holds just the one band made with the layout, so hierarchical data
        /// shows no child bands here. In Infragistics each child relation of the data source
        /// becomes its own band.
        /// </summary>
        internal BandsCollection(UltraGridBand _band) { m_list.Add(_band); }
        public int Count { get { return m_list.Count; } }
        public UltraGridBand this[int _index] { get { return m_list[_index]; } }
        public IEnumerator<UltraGridBand> GetEnumerator() { return m_list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
    }

    /// <summary>数据层（这里只有一层），持有列</summary>
    public class UltraGridBand
    {
        internal readonly UltraGrid m_grid;
        internal UltraGridBand(UltraGrid _grid) { m_grid = _grid; Columns = new ColumnsCollection(this); }
        public ColumnsCollection Columns { get; private set; }
        public int Index { get { return 0; } }
    }

    public class ColumnHeader
    {
        private readonly UltraGridColumn m_col;
        private string m_caption;
        internal ColumnHeader(UltraGridColumn _col) { m_col = _col; }
        public string Caption { get { return m_caption ?? m_col.DgvColumn?.HeaderText ?? m_col.Key; } set { m_caption = value; m_col.Apply(); } }
        internal string CaptionOrNull { get { return m_caption; } }
    }

    /// <summary>列；设置保存在这里，数据重新绑定后再用到 DataGridView 的列上</summary>
    public class UltraGridColumn
    {
        private readonly UltraGridBand m_band;
        private bool m_bHidden;
        private int m_width;
        private ColumnStyle m_style;
        private Activation m_activation;
        internal UltraGridColumn(UltraGridBand _band, string _key) { m_band = _band; Key = _key; Header = new ColumnHeader(this); }
        public string Key { get; private set; }
        public ColumnHeader Header { get; private set; }
        public UltraGridBand Band { get { return m_band; } }
        public bool Hidden { get { return m_bHidden; } set { m_bHidden = value; Apply(); } }
        public int Width { get { return DgvColumn?.Width ?? m_width; } set { m_width = value; Apply(); } }
        /// <summary>
        /// Only a change to or from Button replaces the DataGridView column; setting CheckBox or
        /// Edit on a text column leaves it unchanged, because SetColumnStyle returns early.
        /// Infragistics draws the column in the chosen style.
        /// </summary>
        public ColumnStyle Style { get { return m_style; } set { m_style = value; m_band.m_grid.SetColumnStyle(this); } }
        public Activation CellActivation { get { return m_activation; } set { m_activation = value; Apply(); } }
        public int Index { get { return m_band.Columns.IndexOf(this); } }
        public Type DataType { get { return DgvColumn?.ValueType ?? typeof(object); } }
        /// <summary>
        /// This appearance is stored but never applied to the DataGridView column here, whereas
        /// Infragistics uses it for every cell of the column.
        /// </summary>
        public Appearance CellAppearance { get; set; } = new Appearance();

        /// <summary>勾选列为 CheckEditor，其余为文本编辑器</summary>
        public EmbeddableEditorBase Editor
        {
            get { return DgvColumn is DataGridViewCheckBoxColumn || DataType == typeof(bool) ? (EmbeddableEditorBase)new CheckEditor() : new EditorWithText(); }
        }
        internal DataGridViewColumn DgvColumn { get { return m_band.m_grid.InnerGrid.Columns.Contains(Key) ? m_band.m_grid.InnerGrid.Columns[Key] : null; } }

        internal void Apply()
        {
            DataGridViewColumn c = DgvColumn;
            if (c == null) return;
            c.Visible = !m_bHidden;
            if (m_width > 0) c.Width = m_width;
            if (Header.CaptionOrNull != null) c.HeaderText = Header.CaptionOrNull;
            // Apply only ever sets ReadOnly to true, so setting CellActivation back to AllowEdit
            // leaves the column read-only in this stub. In Infragistics, AllowEdit makes the cells
            // editable again.
            if (m_activation == Activation.NoEdit || m_activation == Activation.Disabled || m_activation == Activation.ActivateOnly) c.ReadOnly = true;
        }
    }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>, IEnumerable
    {
        private readonly UltraGridBand m_band;
        private readonly List<UltraGridColumn> m_list = new List<UltraGridColumn>();
        internal ColumnsCollection(UltraGridBand _band) { m_band = _band; }
        public int Count { get { return m_list.Count; } }
        public UltraGridColumn this[int _index] { get { return m_list[_index]; } }
        /// <summary>
        /// An unknown key gives null here, and Exists here and in CellsCollection depends on that.
        /// Infragistics' keyed collections throw for a key that is not in the collection.
        /// </summary>
        public UltraGridColumn this[string _key] { get { return m_list.FirstOrDefault(c => c.Key == _key); } }
        public bool Exists(string _key) { return this[_key] != null; }
        public int IndexOf(UltraGridColumn _col) { return m_list.IndexOf(_col); }

        /// <summary>与 DataGridView 的列对齐；已有列的设置保留</summary>
        internal void Sync(DataGridView _dgv)
        {
            List<UltraGridColumn> cols = new List<UltraGridColumn>();
            foreach (DataGridViewColumn dc in _dgv.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.Index))
                cols.Add(m_list.FirstOrDefault(c => c.Key == dc.Name) ?? new UltraGridColumn(m_band, dc.Name));
            m_list.Clear();
            m_list.AddRange(cols);
        }
        public IEnumerator<UltraGridColumn> GetEnumerator() { return m_list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
    }

    /// <summary>单元格</summary>
    public class UltraGridCell
    {
        private Appearance m_appearance;
        internal UltraGridCell(UltraGridRow _row, UltraGridColumn _col) { Row = _row; Column = _col; }
        public UltraGridRow Row { get; private set; }
        public UltraGridColumn Column { get; private set; }
        internal DataGridViewCell DgvCell { get { DataGridViewColumn c = Column.DgvColumn; return c == null || Row.DgvRow.DataGridView == null ? null : Row.DgvRow.Cells[c.Index]; } }
        public object Value
        {
            get { DataGridViewCell c = DgvCell; return c == null ? null : c.Value; }
            set { DataGridViewCell c = DgvCell; if (c != null) c.Value = value; }
        }
        /// <summary>显示的文字；正在编辑的单元格（如刚点过的勾选框）取编辑中的值</summary>
        public string Text { get { DataGridViewCell c = DgvCell; object v = c == null ? null : c.EditedFormattedValue; return v == null ? "" : v.ToString(); } }
        public bool Hidden { get { return Column.Hidden; } }
        public bool Selected
        {
            get { DataGridViewCell c = DgvCell; return c != null && c.Selected; }
            set { DataGridViewCell c = DgvCell; if (c != null) c.Selected = value; }
        }
        /// <summary>
        /// A cell's Activation is only stored. Editing follows the column's CellActivation and the
        /// grid's AllowUpdate, whereas in Infragistics a cell's Activation can lock that one cell.
        /// </summary>
        public Activation Activation { get; set; }
        public Appearance Appearance { get { return Appearance.GetOrCreate(ref m_appearance, ApplyAppearance); } }
        internal Appearance AppearanceOrNull { get { return m_appearance; } }
        internal void ApplyAppearance()
        {
            DataGridViewCell c = DgvCell;
            if (c == null || m_appearance == null) return;
            // Only the back and fore colors reach the cell style, together with the image drawn in
            // Dgv_CellPainting. Other settings of the appearance are not applied here, unlike
            // Infragistics.
            if (!m_appearance.BackColor.IsEmpty) c.Style.BackColor = m_appearance.BackColor;
            if (!m_appearance.ForeColor.IsEmpty) c.Style.ForeColor = m_appearance.ForeColor;
            Row.DgvRow.DataGridView?.InvalidateCell(c);
        }
    }

    public class CellsCollection : IEnumerable<UltraGridCell>, IEnumerable
    {
        private readonly UltraGridRow m_row;
        private readonly Dictionary<UltraGridColumn, UltraGridCell> m_cells = new Dictionary<UltraGridColumn, UltraGridCell>();
        internal CellsCollection(UltraGridRow _row) { m_row = _row; }
        private ColumnsCollection Columns { get { return m_row.Band.Columns; } }
        public int Count { get { return Columns.Count; } }
        public UltraGridCell this[int _index] { get { return GetItem(_index); } }
        /// <summary>按列键取单元格；没有这一列返回 null</summary>
        public UltraGridCell this[string _key] { get { UltraGridColumn c = Columns[_key]; return c == null ? null : Get(c); } }
        public UltraGridCell this[UltraGridColumn _col] { get { return Get(_col); } }
        public UltraGridCell GetItem(int _index) { return Get(Columns[_index]); }
        public bool Exists(string _key) { return Columns[_key] != null; }
        private UltraGridCell Get(UltraGridColumn _col)
        {
            UltraGridCell cell;
            if (!m_cells.TryGetValue(_col, out cell)) m_cells[_col] = cell = new UltraGridCell(m_row, _col);
            return cell;
        }
        internal IEnumerable<UltraGridCell> Created { get { return m_cells.Values; } }
        public IEnumerator<UltraGridCell> GetEnumerator() { return Columns.Select(Get).ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>表格行；对应一个 DataGridViewRow</summary>
    public class UltraGridRow
    {
        private readonly UltraGrid m_grid;
        internal readonly DataGridViewRow DgvRow;
        internal UltraGridRow(UltraGrid _grid, DataGridViewRow _row) { m_grid = _grid; DgvRow = _row; Cells = new CellsCollection(this); }
        public CellsCollection Cells { get; private set; }
        public UltraGridBand Band { get { return m_grid.DisplayLayout.Bands[0]; } }
        public int Index { get { return DgvRow.Index; } }
        public int VisibleIndex { get { return DgvRow.DataGridView == null || !DgvRow.Visible ? -1 : DgvRow.DataGridView.Rows.Cast<DataGridViewRow>().Take(DgvRow.Index).Count(r => r.Visible); } }
        /// <summary>
        /// This is the DataGridView index, which after sorting is the display position. In
        /// Infragistics ListIndex is the row's position in the bound list.
        /// </summary>
        public int ListIndex { get { return DgvRow.Index; } }
        /// <summary>绑定的数据对象（DataTable 时为 DataRowView）</summary>
        public object ListObject { get { return DgvRow.DataBoundItem; } }
        public object Tag { get; set; }
        public bool Hidden { get { return !DgvRow.Visible; } set { DgvRow.Visible = !value; } }
        /// <summary>是否选中；设置时触发 AfterSelectChange</summary>
        public bool Selected { get { return m_grid.IsRowSelected(DgvRow); } set { m_grid.SetRowsSelected(new[] { DgvRow }, value, false); } }
        public UltraGrid Grid { get { return m_grid; } }

        /// <summary>是否为当前行；设为 true 时成为 ActiveRow</summary>
        public bool Activated
        {
            get { return m_grid.ActiveRow == this; }
            set { if (value) m_grid.ActiveRow = this; }
        }

        /// <summary>删除本行（绑定时从数据源删除）；_bDisplayPrompt 时先确认</summary>
        public bool Delete(bool _bDisplayPrompt)
        {
            if (_bDisplayPrompt && MessageBox.Show(m_grid.FindForm(), "确定删除选中的 1 行吗？", "删除", MessageBoxButtons.OKCancel) != DialogResult.OK) return false;
            m_grid.DeleteDgvRow(DgvRow);
            return true;
        }
        public bool Delete() { return Delete(true); }
        public void Refresh() { m_grid.InnerGrid.InvalidateRow(DgvRow.Index); }
    }

    public class RowsCollection : IEnumerable<UltraGridRow>, IEnumerable
    {
        private readonly UltraGrid m_grid;
        internal RowsCollection(UltraGrid _grid) { m_grid = _grid; }
        private IEnumerable<DataGridViewRow> DataRows { get { return m_grid.InnerGrid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow); } }
        public int Count { get { return DataRows.Count(); } }
        public UltraGridRow this[int _index] { get { return m_grid.RowOf(m_grid.InnerGrid.Rows[_index]); } }
        public UltraGridRow GetRowAtVisibleIndex(int _index) { return DataRows.Where(r => r.Visible).Skip(_index).Select(m_grid.RowOf).FirstOrDefault(); }
        public UltraGridRow[] All { get { return DataRows.Select(m_grid.RowOf).ToArray(); } }
        public IEnumerator<UltraGridRow> GetEnumerator() { return DataRows.Select(m_grid.RowOf).ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>选中行集合（按显示顺序）</summary>
    public class SelectedRowsCollection : IEnumerable<UltraGridRow>, IEnumerable
    {
        private readonly UltraGrid m_grid;
        internal SelectedRowsCollection(UltraGrid _grid) { m_grid = _grid; }
        private List<UltraGridRow> List { get { return m_grid.SelectedDgvRows().Select(m_grid.RowOf).ToList(); } }
        public int Count { get { return List.Count; } }
        public UltraGridRow this[int _index] { get { return List[_index]; } }
        public bool Contains(UltraGridRow _row) { return _row.Selected; }
        public void Add(UltraGridRow _row) { m_grid.SetRowsSelected(new[] { _row.DgvRow }, true, false); }
        public void AddRange(UltraGridRow[] _rows) { m_grid.SetRowsSelected(_rows.Select(r => r.DgvRow), true, false); }
        public void Remove(UltraGridRow _row) { m_grid.SetRowsSelected(new[] { _row.DgvRow }, false, false); }
        public void Clear() { m_grid.SetRowsSelected(new DataGridViewRow[0], true, true); }
        public UltraGridRow[] All { get { return List.ToArray(); } }
        public IEnumerator<UltraGridRow> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class SelectedCellsCollection : IEnumerable<UltraGridCell>, IEnumerable
    {
        private readonly UltraGrid m_grid;
        internal SelectedCellsCollection(UltraGrid _grid) { m_grid = _grid; }
        private List<UltraGridCell> List { get { return m_grid.InnerGrid.SelectedCells.Cast<DataGridViewCell>().Where(c => c.RowIndex >= 0 && c.ColumnIndex >= 0).Select(m_grid.CellOf).Where(c => c != null).ToList(); } }
        public int Count { get { return List.Count; } }
        public UltraGridCell this[int _index] { get { return List[_index]; } }
        /// <summary>取消单元格选择（整行选中的行不受影响）</summary>
        public void Clear()
        {
            foreach (DataGridViewCell c in m_grid.InnerGrid.SelectedCells.Cast<DataGridViewCell>().ToList())
                if (c.OwningRow == null || !c.OwningRow.Selected) c.Selected = false;
        }
        public IEnumerator<UltraGridCell> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Selected
    {
        internal Selected(UltraGrid _grid) { Rows = new SelectedRowsCollection(_grid); Cells = new SelectedCellsCollection(_grid); }
        public SelectedRowsCollection Rows { get; private set; }
        public SelectedCellsCollection Cells { get; private set; }
    }

    /// <summary>表格控件：内部是 DataGridView，绑定 DataSource（DataTable 等）显示行和列</summary>
    public class UltraGrid : UltraControlBase
    {
        private readonly GridView m_dgv;
        private readonly HashSet<object> m_selected = new HashSet<object>();
        private bool m_bLayoutPosted, m_bSelSync, m_bUserSel;
        private HashSet<object> m_userSelBefore, m_userSelKeep;
        private IBindingList m_list;
        private int m_updating;

        public event InitializeRowEventHandler InitializeRow;
        public event AfterSelectChangeEventHandler AfterSelectChange;
        public event ClickCellEventHandler ClickCell;
        public event CellEventHandler ClickCellButton;
        public event DoubleClickCellEventHandler DoubleClickCell;
        public event DoubleClickRowEventHandler DoubleClickRow;
        public event CellEventHandler AfterCellUpdate;
        public event EventHandler InitializeLayout;

        public UltraGrid()
        {
            m_dgv = new GridView
            {
                AllowUserToAddRows = false, AllowUserToResizeRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                BackgroundColor = SystemColors.Window, RowHeadersWidth = 24, BindingContext = new BindingContext(),
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells, BorderStyle = BorderStyle.FixedSingle
            };
            DisplayLayout = new UltraGridLayout(this);
            Rows = new RowsCollection(this);
            Selected = new Selected(this);
            Host(m_dgv);
            m_dgv.DataBindingComplete += Dgv_DataBindingComplete;
            m_dgv.RowsAdded += Dgv_RowsAdded;
            m_dgv.CellValueChanged += Dgv_CellValueChanged;
            m_dgv.SelectionChanged += Dgv_SelectionChanged;
            m_dgv.UserDone = UserSelectionDone;
            m_dgv.MouseDown += Dgv_MouseDownKeepSelection;   // 在 Host 转发的 MouseDown（使用者的处理）之后
            m_dgv.CellClick += (s, e) => { UltraGridCell c = CellAt(e.RowIndex, e.ColumnIndex); if (c != null) ClickCell?.Invoke(this, new ClickCellEventArgs(c)); };
            m_dgv.CellContentClick += Dgv_CellContentClick;
            m_dgv.CellDoubleClick += Dgv_CellDoubleClick;
            m_dgv.RowPostPaint += Dgv_RowPostPaint;
            m_dgv.CellPainting += Dgv_CellPainting;
            m_dgv.DataError += (s, e) => e.ThrowException = false;
        }

        internal DataGridView InnerGrid { get { return m_dgv; } }
        public UltraGridLayout DisplayLayout { get; private set; }
        public RowsCollection Rows { get; private set; }
        public Selected Selected { get; private set; }

        /// <summary>数据源（DataTable、DataView、BindingSource、IList …）</summary>
        public object DataSource
        {
            get { return m_dgv.DataSource; }
            set
            {
                if (m_list != null) m_list.ListChanged -= List_ListChanged;
                m_dgv.DataSource = null;
                m_dgv.DataSource = value;
                m_list = (value as IListSource)?.GetList() as IBindingList ?? value as IBindingList;
                if (m_list != null) m_list.ListChanged += List_ListChanged;
                SyncColumns(); ApplyLayout(); InitNewRows(0, m_dgv.Rows.Count);
            }
        }
        public string DataMember { get { return m_dgv.DataMember; } set { m_dgv.DataMember = value; } }

        /// <summary>当前行</summary>
        public UltraGridRow ActiveRow
        {
            get { return m_dgv.CurrentRow == null || m_dgv.CurrentRow.IsNewRow ? null : RowOf(m_dgv.CurrentRow); }
            set
            {
                if (value == null) { m_dgv.CurrentCell = null; return; }
                // A row with no visible cell cannot become the active row here, and the set does
                // nothing. Infragistics activates the row itself.
                DataGridViewCell cell = value.DgvRow.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                if (cell != null) m_dgv.CurrentCell = cell;
            }
        }
        public UltraGridCell ActiveCell
        {
            get { return m_dgv.CurrentCell == null ? null : CellOf(m_dgv.CurrentCell); }
            set { if (value?.DgvCell != null) m_dgv.CurrentCell = value.DgvCell; }
        }

        public override Color BackColor { get { return base.BackColor; } set { base.BackColor = value; m_dgv.BackgroundColor = value; } }
        public bool IsUpdating { get { return m_updating > 0; } }
        public void BeginUpdate() { if (m_updating++ == 0) m_dgv.SuspendLayout(); }
        public void EndUpdate() { if (m_updating > 0 && --m_updating == 0) { m_dgv.ResumeLayout(); SyncColumns(); ApplyLayout(); m_dgv.Invalidate(); } }

        /// <summary>删除选中行；_bDisplayPrompt 时先确认</summary>
        public bool DeleteSelectedRows(bool _bDisplayPrompt)
        {
            List<DataGridViewRow> rows = m_dgv.SelectedRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList();
            if (rows.Count == 0) return false;
            if (_bDisplayPrompt && MessageBox.Show(FindForm(), "确定删除选中的 " + rows.Count + " 行吗？", "删除", MessageBoxButtons.OKCancel) != DialogResult.OK) return false;
            foreach (DataGridViewRow r in rows) DeleteDgvRow(r);
            return true;
        }
        public bool DeleteSelectedRows() { return DeleteSelectedRows(true); }

        public override void EndInit() { base.EndInit(); ApplyLayout(); }

        #region 行/单元格对应

        internal UltraGridRow RowOf(DataGridViewRow _row)
        {
            UltraGridRow row = _row.Tag as UltraGridRow;
            if (row == null || row.DgvRow != _row) { row = new UltraGridRow(this, _row); _row.Tag = row; }
            return row;
        }

        internal UltraGridCell CellOf(DataGridViewCell _cell)
        {
            if (_cell == null || _cell.RowIndex < 0 || _cell.OwningRow == null) return null;
            return RowOf(_cell.OwningRow).Cells[_cell.OwningColumn.Name];
        }

        private UltraGridCell CellAt(int _row, int _col)
        {
            if (_row < 0 || _col < 0 || _row >= m_dgv.Rows.Count || m_dgv.Rows[_row].IsNewRow) return null;
            return CellOf(m_dgv.Rows[_row].Cells[_col]);
        }

        internal void DeleteDgvRow(DataGridViewRow _row)
        {
            if (_row.DataGridView != m_dgv || _row.IsNewRow) return;
            DataRowView drv = _row.DataBoundItem as DataRowView;
            if (drv != null) drv.Delete();
            else if (m_dgv.DataSource == null) m_dgv.Rows.Remove(_row);
            else
            {
                IList lst = (m_dgv.DataSource as BindingSource) as IList ?? m_dgv.DataSource as IList;
                if (lst != null && !lst.IsReadOnly && !lst.IsFixedSize) lst.Remove(_row.DataBoundItem);
            }
        }

        /// <summary>命中测试（本控件坐标）</summary>
        internal UIElement HitTest(Point _pt)
        {
            Point pt = ToInner(m_dgv, _pt);
            DataGridView.HitTestInfo hit = m_dgv.HitTest(pt.X, pt.Y);
            Point off = PointToClient(m_dgv.PointToScreen(Point.Empty));
            // Only data cells and row selectors are found, and column headers or empty space give
            // null. Infragistics returns an element for every part of the grid.
            if (hit.RowIndex < 0 || hit.RowIndex >= m_dgv.Rows.Count || m_dgv.Rows[hit.RowIndex].IsNewRow) return null;
            if (hit.Type == DataGridViewHitTestType.Cell)
            {
                Rectangle rc = m_dgv.GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false);
                return new UIElement(this, new Rectangle(rc.X + off.X, rc.Y + off.Y, rc.Width, rc.Height), CellAt(hit.RowIndex, hit.ColumnIndex));
            }
            if (hit.Type == DataGridViewHitTestType.RowHeader)
            {
                Rectangle rc = m_dgv.GetRowDisplayRectangle(hit.RowIndex, false);
                return new UIElement(this, new Rectangle(rc.X + off.X, rc.Y + off.Y, rc.Width, rc.Height), RowOf(m_dgv.Rows[hit.RowIndex]));
            }
            return null;
        }

        #endregion

        #region 行选择
        // 选中行以 m_selected（行的数据对象）为准：DataGridView 绑定或显示时自己选中的行会被撤回，
        // 只有用户操作（鼠标、键盘）和代码设置才改变选择

        private static object Identity(DataGridViewRow _row) { return (_row.DataBoundItem as DataRowView)?.Row ?? _row.DataBoundItem ?? _row; }

        internal bool IsRowSelected(DataGridViewRow _row) { return _row.DataGridView == m_dgv && m_selected.Contains(Identity(_row)); }

        internal IEnumerable<DataGridViewRow> SelectedDgvRows()
        {
            if (m_selected.Count == 0) return Enumerable.Empty<DataGridViewRow>();
            return m_dgv.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && m_selected.Contains(Identity(r)));
        }

        /// <summary>代码改变选择：_bReplace 时先清空；有变化则触发 AfterSelectChange</summary>
        internal void SetRowsSelected(IEnumerable<DataGridViewRow> _rows, bool _bSelect, bool _bReplace)
        {
            HashSet<object> before = new HashSet<object>(m_selected);
            if (_bReplace) m_selected.Clear();
            foreach (DataGridViewRow r in _rows)
            {
                if (r.DataGridView != m_dgv || r.IsNewRow) continue;
                if (_bSelect) { if (!m_dgv.MultiSelect) m_selected.Clear(); m_selected.Add(Identity(r)); }
                else m_selected.Remove(Identity(r));
            }
            ApplySelection();
            if (!before.SetEquals(m_selected)) AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs(typeof(UltraGridRow)));
        }

        /// <summary>把 m_selected 用到 DataGridView（去掉已不存在的行）</summary>
        private void ApplySelection()
        {
            m_bSelSync = true;
            try
            {
                HashSet<object> alive = new HashSet<object>();
                foreach (DataGridViewRow r in m_dgv.Rows)
                {
                    if (r.IsNewRow) continue;
                    object id = Identity(r);
                    bool sel = m_selected.Contains(id);
                    if (sel) alive.Add(id);
                    if (m_dgv.SelectionMode == DataGridViewSelectionMode.FullRowSelect || m_dgv.SelectionMode == DataGridViewSelectionMode.RowHeaderSelect)
                    { if (r.Selected != sel) r.Selected = sel; }
                    else if (sel) foreach (DataGridViewCell c in r.Cells) c.Selected = true;
                }
                m_selected.IntersectWith(alive);
            }
            finally { m_bSelSync = false; }
        }

        private void Dgv_SelectionChanged(object sender, EventArgs e)
        {
            if (m_bSelSync || Disposing || IsDisposed || m_dgv.Disposing) return;
            if (!m_dgv.UserActing) { ApplySelection(); return; }
            // 用户操作中：记下选择，操作结束后（UserSelectionDone）只发一次 AfterSelectChange
            if (!m_bUserSel) { m_bUserSel = true; m_userSelBefore = new HashSet<object>(m_selected); }
            m_selected.Clear();
            m_selected.UnionWith(m_dgv.SelectedRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(Identity));
        }

        /// <summary>
        /// 右键不改变选择，Ctrl+左键只加上或去掉点中的行（Infragistics 如此）；Mono 的 DataGridView 按下时先把选择换成点中的行，
        /// 这里记下应有的选择，按下处理完（UserSelectionDone）再用回
        /// </summary>
        private void Dgv_MouseDownKeepSelection(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit = m_dgv.HitTest(e.X, e.Y);
            bool bCtrl = e.Button == MouseButtons.Left && (ModifierKeys & Keys.Control) != 0 && m_dgv.MultiSelect
                && m_dgv.SelectionMode == DataGridViewSelectionMode.FullRowSelect && hit.RowIndex >= 0 && !m_dgv.Rows[hit.RowIndex].IsNewRow;
            if (e.Button != MouseButtons.Right && !bCtrl) return;
            m_userSelKeep = new HashSet<object>(m_selected);
            if (bCtrl && !m_userSelKeep.Remove(Identity(m_dgv.Rows[hit.RowIndex]))) m_userSelKeep.Add(Identity(m_dgv.Rows[hit.RowIndex]));
        }

        private void UserSelectionDone()
        {
            if (m_userSelKeep != null)
            {
                if (!m_bUserSel) { m_bUserSel = true; m_userSelBefore = new HashSet<object>(m_selected); }
                m_selected.Clear();
                m_selected.UnionWith(m_userSelKeep);
                m_userSelKeep = null;
                ApplySelection();
            }
            if (!m_bUserSel) return;
            m_bUserSel = false;
            // In cell-selection mode the event fires after every user action, even when the rows
            // did not change, and its Type is always UltraGridRow. Infragistics reports a cell
            // selection with UltraGridCell.
            if (!m_userSelBefore.SetEquals(m_selected) || m_dgv.SelectionMode != DataGridViewSelectionMode.FullRowSelect)
                AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs(typeof(UltraGridRow)));
        }

        #endregion

        #region 列、布局

        private void SyncColumns()
        {
            DisplayLayout.Bands[0].Columns.Sync(m_dgv);
            foreach (UltraGridColumn c in DisplayLayout.Bands[0].Columns)
            {
                if (c.Style == ColumnStyle.Button && !(c.DgvColumn is DataGridViewButtonColumn)) SetColumnStyle(c);
                c.Apply();
            }
        }

        /// <summary>按钮样式的列换成 DataGridViewButtonColumn（点击触发 ClickCellButton）</summary>
        internal void SetColumnStyle(UltraGridColumn _col)
        {
            DataGridViewColumn old = _col.DgvColumn;
            if (old == null || (_col.Style == ColumnStyle.Button) == (old is DataGridViewButtonColumn)) return;
            DataGridViewColumn col = _col.Style == ColumnStyle.Button ? new DataGridViewButtonColumn { UseColumnTextForButtonValue = false }
                : (old.ValueType == typeof(bool) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn());
            col.Name = old.Name; col.DataPropertyName = old.DataPropertyName; col.HeaderText = old.HeaderText;
            col.Width = old.Width; col.Visible = old.Visible; col.ValueType = old.ValueType;
            int idx = old.Index;
            m_dgv.Columns.Remove(old);
            m_dgv.Columns.Insert(idx, col);
            _col.Apply();
        }

        /// <summary>布局设置改变：稍后统一应用</summary>
        internal void TouchLayout()
        {
            if (IsInitializing || m_dgv == null) return;
            if (!IsHandleCreated) { ApplyLayout(); return; }
            if (m_bLayoutPosted) return;
            m_bLayoutPosted = true;
            BeginInvoke((Action)(() => { m_bLayoutPosted = false; ApplyLayout(); }));
        }

        /// <summary>把 DisplayLayout 用到 DataGridView</summary>
        internal void ApplyLayout()
        {
            if (m_dgv == null) return;
            UltraGridOverride ov = DisplayLayout.Override;
            m_dgv.ReadOnly = ov.AllowUpdate == DefaultableBoolean.False;
            // AllowAddNew.Yes 只许代码添加行，不显示新增模板行；Mono 的新增行在换列、数据源加行时缺单元格、吞掉行
            m_dgv.AllowUserToDeleteRows = ov.AllowDelete != DefaultableBoolean.False;
            m_dgv.RowHeadersVisible = ov.RowSelectors != DefaultableBoolean.False;
            // A RowSelectorWidth below 4 leaves the header width as it is, and numbered selectors
            // are widened to at least 36. For example, width 20 with RowIndex numbers gives 36,
            // and width 20 without numbers gives 20. Infragistics uses the width as it is set.
            if (ov.RowSelectorWidth >= 4) m_dgv.RowHeadersWidth = Math.Max(ov.RowSelectorWidth, ov.RowSelectorNumberStyle == RowSelectorNumberStyle.RowIndex || ov.RowSelectorNumberStyle == RowSelectorNumberStyle.VisibleIndex || ov.RowSelectorNumberStyle == RowSelectorNumberStyle.ListIndex ? 36 : 4);
            DataGridViewSelectionMode mode = ov.CellClickAction == CellClickAction.Edit || ov.CellClickAction == CellClickAction.EditAndSelectText || ov.CellClickAction == CellClickAction.CellSelect
                ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
            if (m_dgv.SelectionMode != mode) m_dgv.SelectionMode = mode;
            // SelectType.None here only turns off multiple selection, so a single row can still be
            // selected. In Infragistics, None allows no row selection.
            m_dgv.MultiSelect = ov.SelectTypeRow != SelectType.Single && ov.SelectTypeRow != SelectType.SingleAutoDrag && ov.SelectTypeRow != SelectType.None;
            m_dgv.AllowUserToResizeRows = ov.RowSizing == RowSizing.Free || ov.RowSizing == RowSizing.AutoFree;
            m_dgv.AutoSizeRowsMode = ov.RowSizing == RowSizing.AutoFixed || ov.RowSizing == RowSizing.AutoFree ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
            // SortMulti sorts by one column at a time here, as DataGridView's automatic sort does.
            // Infragistics' SortMulti can sort by several columns.
            DataGridViewColumnSortMode sort = ov.HeaderClickAction == HeaderClickAction.Select ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic;
            foreach (DataGridViewColumn c in m_dgv.Columns) if (!(c is DataGridViewButtonColumn)) c.SortMode = sort;
            AutoFitStyle fit = DisplayLayout.AutoFitStyle;
            // None and Default still size columns to the displayed cells in this stub. In
            // Infragistics they leave the column widths as they are.
            m_dgv.AutoSizeColumnsMode = fit == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.DisplayedCells;
            DataGridViewColumn last = m_dgv.Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None);
            foreach (DataGridViewColumn c in m_dgv.Columns) c.AutoSizeMode = fit == AutoFitStyle.ExtendLastColumn && c == last ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.NotSet;
            Appearance app = DisplayLayout.AppearanceOrNull;
            if (app != null && !app.BackColor.IsEmpty && app.BackColor.A == 255) m_dgv.BackgroundColor = app.BackColor;
            Appearance row = ov.RowAppearanceOrNull, cell = ov.CellAppearanceOrNull, selRow = ov.SelectedRowAppearanceOrNull, header = ov.HeaderAppearanceOrNull;
            foreach (Appearance a in new[] { row, cell })
            {
                if (a == null) continue;
                if (!a.BackColor.IsEmpty && a.BackColor.A == 255) m_dgv.DefaultCellStyle.BackColor = a.BackColor;
                if (!a.ForeColor.IsEmpty) m_dgv.DefaultCellStyle.ForeColor = a.ForeColor;
            }
            if (selRow != null && !selRow.BackColor.IsEmpty && selRow.BackColor.A == 255) m_dgv.DefaultCellStyle.SelectionBackColor = selRow.BackColor;
            if (selRow != null && !selRow.ForeColor.IsEmpty) m_dgv.DefaultCellStyle.SelectionForeColor = selRow.ForeColor;
            if (header != null && !header.BackColor.IsEmpty && header.BackColor.A == 255) { m_dgv.EnableHeadersVisualStyles = false; m_dgv.ColumnHeadersDefaultCellStyle.BackColor = header.BackColor; }
            if (header != null && !header.ForeColor.IsEmpty) { m_dgv.EnableHeadersVisualStyles = false; m_dgv.ColumnHeadersDefaultCellStyle.ForeColor = header.ForeColor; }
            // Only Center is applied to the header alignment; other HAlign values leave it
            // unchanged, unlike Infragistics.
            if (header != null && header.HAlign == HorizontalAlignment.Center) m_dgv.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        #endregion

        #region DataGridView 事件

        // InitializeRow：每个新行一次（行的 Tag 还没有 UltraGridRow 即为新行）；数据源中一行的值变了再发一次（ReInitialize）

        private void Dgv_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.Reset)
            {
                ApplySelection();
                SyncColumns();
                ApplyLayout();
                InitializeLayout?.Invoke(this, EventArgs.Empty);
            }
            InitNewRows(0, m_dgv.Rows.Count);
        }

        private void Dgv_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (m_dgv.Columns.Count != DisplayLayout.Bands[0].Columns.Count) SyncColumns();
            InitNewRows(e.RowIndex, e.RowCount);
        }

        private void InitNewRows(int _start, int _count)
        {
            for (int i = _start; i < _start + _count && i < m_dgv.Rows.Count; i++)
            {
                DataGridViewRow r = m_dgv.Rows[i];
                if (!r.IsNewRow && !(r.Tag is UltraGridRow)) FireInitializeRow(r, false);
            }
        }

        /// <summary>绑定列表中加了行：初始化新行；行被改：重新初始化该行</summary>
        private void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded) { InitNewRows(0, m_dgv.Rows.Count); return; }
            if (e.ListChangedType != ListChangedType.ItemChanged || e.NewIndex < 0 || e.NewIndex >= m_dgv.Rows.Count) return;
            DataGridViewRow r = m_dgv.Rows[e.NewIndex];
            if (!r.IsNewRow && r.Tag is UltraGridRow) FireInitializeRow(r, true);
        }

        private void FireInitializeRow(DataGridViewRow _row, bool _bRe)
        {
            UltraGridRow row = RowOf(_row);
            InitializeRow?.Invoke(this, new InitializeRowEventArgs(row, _bRe));
            foreach (UltraGridCell c in row.Cells.Created)
            {
                c.ApplyAppearance();
                DataGridViewColumn col = c.Column.DgvColumn;
                // 有图片的列留出图片位置（自动列宽也算上）
                if (col != null && c.AppearanceOrNull?.GetImage() != null && col.DefaultCellStyle.Padding.Left < 20) col.DefaultCellStyle.Padding = new Padding(20, 0, 0, 0);
            }
        }

        private void Dgv_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null) return;
            AfterCellUpdate?.Invoke(this, new CellEventArgs(cell));
            if (m_list == null) FireInitializeRow(cell.Row.DgvRow, true);
        }

        private void Dgv_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell != null && m_dgv.Columns[e.ColumnIndex] is DataGridViewButtonColumn) ClickCellButton?.Invoke(this, new CellEventArgs(cell));
        }

        private void Dgv_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= m_dgv.Rows.Count || m_dgv.Rows[e.RowIndex].IsNewRow) return;
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell != null) DoubleClickCell?.Invoke(this, new DoubleClickCellEventArgs(cell));
            DoubleClickRow?.Invoke(this, new DoubleClickRowEventArgs(RowOf(m_dgv.Rows[e.RowIndex])));
        }

        /// <summary>行号</summary>
        private void Dgv_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            RowSelectorNumberStyle st = DisplayLayout.Override.RowSelectorNumberStyle;
            if (!m_dgv.RowHeadersVisible || (st != RowSelectorNumberStyle.RowIndex && st != RowSelectorNumberStyle.VisibleIndex && st != RowSelectorNumberStyle.ListIndex)) return;
            int num = st == RowSelectorNumberStyle.VisibleIndex ? m_dgv.Rows.Cast<DataGridViewRow>().Take(e.RowIndex).Count(r => r.Visible) : e.RowIndex;
            Rectangle rc = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, m_dgv.RowHeadersWidth, e.RowBounds.Height);
            TextRenderer.DrawText(e.Graphics, (num + 1).ToString(), m_dgv.RowHeadersDefaultCellStyle.Font ?? Font, rc, SystemColors.ControlText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
        }

        /// <summary>单元格图片画在文字左边</summary>
        private void Dgv_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= m_dgv.Rows.Count) return;
            UltraGridRow row = m_dgv.Rows[e.RowIndex].Tag as UltraGridRow;
            UltraGridCell cell = row == null ? null : row.Cells.Created.FirstOrDefault(c => c.Column.Key == m_dgv.Columns[e.ColumnIndex].Name);
            Image img = cell?.AppearanceOrNull?.GetImage();
            if (img == null) return;
            int s = Math.Min(16, e.CellBounds.Height - 2);
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            e.Graphics.DrawImage(img, new Rectangle(e.CellBounds.X + 2, e.CellBounds.Y + (e.CellBounds.Height - s) / 2, s, s));
            e.Handled = true;
        }

        #endregion

        /// <summary>内部表格：记下是否正在处理用户的鼠标/键盘操作；操作结束时回调</summary>
        private class GridView : DataGridView
        {
            private int m_user;
            internal Action UserDone;
            public GridView() { DoubleBuffered = true; }
            public bool UserActing { get { return m_user > 0; } }
            private void Enter() { m_user++; }
            private void Leave() { if (--m_user == 0) UserDone?.Invoke(); }
            protected override void OnMouseDown(MouseEventArgs e) { Enter(); try { base.OnMouseDown(e); } finally { Leave(); } }
            protected override void OnMouseMove(MouseEventArgs e) { if (e.Button == MouseButtons.None) { base.OnMouseMove(e); return; } Enter(); try { base.OnMouseMove(e); } finally { Leave(); } }
            protected override void OnMouseUp(MouseEventArgs e) { Enter(); try { base.OnMouseUp(e); } finally { Leave(); } }
            protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e) { Enter(); try { base.OnCellMouseDown(e); } finally { Leave(); } }
            protected override void OnKeyDown(KeyEventArgs e) { Enter(); try { base.OnKeyDown(e); } finally { Leave(); } }
            protected override bool ProcessDataGridViewKey(KeyEventArgs e) { Enter(); try { return base.ProcessDataGridViewKey(e); } finally { Leave(); } }
            protected override bool ProcessDialogKey(Keys keyData) { Enter(); try { return base.ProcessDialogKey(keyData); } finally { Leave(); } }
        }
    }
}
