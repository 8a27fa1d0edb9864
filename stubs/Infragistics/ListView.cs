// Stand-in for Infragistics.Win.UltraWinListView (UltraListView, items, sub-item columns), built on a Windows Forms ListView; not the real library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
    public enum UltraListViewStyle { Details, List, Tile, Icons, Thumbnails }
    public enum CheckBoxStyle { None, CheckBox }
    public enum AutoFitColumns { Default, None, ResizeAllColumns }
    public enum SelectionType { Default, None, Single, Extended }

    public class ItemSelectionChangingEventArgs : CancelEventArgs
    {
        public ItemSelectionChangingEventArgs(UltraListViewItem[] _newSelection) { NewSelection = _newSelection; }
        public UltraListViewItem[] NewSelection { get; private set; }
    }
    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(SelectedItemsCollection _selectedItems) { SelectedItems = _selectedItems; }
        public SelectedItemsCollection SelectedItems { get; private set; }
    }
    public delegate void ItemSelectionChangingEventHandler(object sender, ItemSelectionChangingEventArgs e);
    public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);

    /// <summary>列（主列或子项列）</summary>
    public class UltraListViewColumnBase
    {
        private string m_text = "";
        private int m_width = 100;
        private int m_visiblePos = -1;
        internal UltraListView m_owner;
        public string Key { get; set; }
        public string Text { get { return m_text; } set { m_text = value ?? ""; m_owner?.BuildColumns(); } }
        public int Width { get { return m_width; } set { m_width = value; m_owner?.BuildColumns(); } }
        public int VisiblePositionInDetailsView { get { return m_visiblePos; } set { m_visiblePos = value; m_owner?.BuildColumns(); } }
        /// <summary>
        /// The header appearance is stored but never read, so headers keep the default ListView
        /// look; Infragistics draws column headers with this appearance.
        /// </summary>
        public Appearance HeaderAppearance { get; set; }
    }
    public class UltraListViewMainColumn : UltraListViewColumnBase { }
    public class UltraListViewSubItemColumn : UltraListViewColumnBase
    {
        public UltraListViewSubItemColumn() { }
        public UltraListViewSubItemColumn(string _key) { Key = _key; Text = _key; }
        /// <summary>
        /// DataType is stored but never used: sub-item values are always shown through ToString,
        /// with no type-based formatting or sorting as in Infragistics.
        /// </summary>
        public Type DataType { get; set; }
    }

    public class UltraListViewSubItemColumnsCollection : IEnumerable<UltraListViewSubItemColumn>, IEnumerable
    {
        private readonly UltraListView m_owner;
        private readonly List<UltraListViewSubItemColumn> m_list = new List<UltraListViewSubItemColumn>();
        internal UltraListViewSubItemColumnsCollection(UltraListView _owner) { m_owner = _owner; }
        public int Count { get { return m_list.Count; } }
        public UltraListViewSubItemColumn this[int _index] { get { return m_list[_index]; } }
        public UltraListViewSubItemColumn this[string _key] { get { return m_list.FirstOrDefault(c => c.Key == _key); } }
        public bool Exists(string _key) { return this[_key] != null; }
        public int IndexOf(UltraListViewSubItemColumn _col) { return m_list.IndexOf(_col); }
        public UltraListViewSubItemColumn Add(string _key) { UltraListViewSubItemColumn c = new UltraListViewSubItemColumn(_key); Add(c); return c; }
        public void Add(UltraListViewSubItemColumn _col) { _col.m_owner = m_owner; m_list.Add(_col); m_owner.OnColumnsChanged(); }
        public void AddRange(UltraListViewSubItemColumn[] _cols) { foreach (UltraListViewSubItemColumn c in _cols) { c.m_owner = m_owner; m_list.Add(c); } m_owner.OnColumnsChanged(); }
        public void Remove(UltraListViewSubItemColumn _col) { if (m_list.Remove(_col)) m_owner.OnColumnsChanged(); }
        public void Clear() { m_list.Clear(); m_owner.OnColumnsChanged(); }
        public IEnumerator<UltraListViewSubItemColumn> GetEnumerator() { return m_list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
    }

    /// <summary>子项：某一子项列上的值</summary>
    public class UltraListViewSubItem
    {
        private object m_value;
        private readonly UltraListViewItem m_item;
        internal UltraListViewSubItem(UltraListViewItem _item, UltraListViewSubItemColumn _col, object _value) { m_item = _item; Column = _col; m_value = _value; }
        public UltraListViewSubItemColumn Column { get; private set; }
        public object Value { get { return m_value; } set { m_value = value; m_item.Refresh(); } }
        public string Text { get { return m_value == null ? "" : m_value.ToString(); } }
    }

    public class UltraListViewSubItemsCollection : IEnumerable<UltraListViewSubItem>, IEnumerable
    {
        private readonly UltraListViewItem m_item;
        private readonly List<UltraListViewSubItem> m_list = new List<UltraListViewSubItem>();
        internal UltraListViewSubItemsCollection(UltraListViewItem _item) { m_item = _item; }
        /// <summary>按列键取子项；项还不属于列表或没有这一列时为 null</summary>
        public UltraListViewSubItem this[string _key] { get { Sync(); return m_list.FirstOrDefault(s => s.Column.Key == _key); } }
        public UltraListViewSubItem this[int _index] { get { Sync(); return m_list[_index]; } }
        public UltraListViewSubItem this[UltraListViewSubItemColumn _col] { get { Sync(); return m_list.FirstOrDefault(s => s.Column == _col); } }
        public int Count { get { Sync(); return m_list.Count; } }

        /// <summary>与所属列表的子项列对齐；初值取构造时给的值（按位置）</summary>
        internal void Sync()
        {
            UltraListView lv = m_item.Control;
            if (lv == null) return;
            List<UltraListViewSubItem> lst = new List<UltraListViewSubItem>();
            for (int i = 0; i < lv.SubItemColumns.Count; i++)
            {
                UltraListViewSubItemColumn col = lv.SubItemColumns[i];
                UltraListViewSubItem sub = m_list.FirstOrDefault(s => s.Column == col)
                    ?? new UltraListViewSubItem(m_item, col, m_item.m_initValues != null && i < m_item.m_initValues.Length ? m_item.m_initValues[i] : null);
                lst.Add(sub);
            }
            if (lst.SequenceEqual(m_list)) return;
            m_list.Clear();
            m_list.AddRange(lst);
        }
        public IEnumerator<UltraListViewSubItem> GetEnumerator() { Sync(); return m_list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>列表项；内部对应一个 ListViewItem</summary>
    public class UltraListViewItem
    {
        internal readonly ListViewItem m_lvi;
        internal UltraListView m_owner;
        internal object[] m_initValues;
        private object m_value;
        private bool m_bVisible = true;
        private Appearance m_appearance;
        private CheckState m_checkState;

        public UltraListViewItem() { m_lvi = new ListViewItem { Tag = this }; SubItems = new UltraListViewSubItemsCollection(this); }
        public UltraListViewItem(object _value, object[] _subItemValues) : this() { m_value = _value; m_initValues = _subItemValues; m_lvi.Text = Text; }

        public string Key { get; set; }
        public object Tag { get; set; }
        public object Value { get { return m_value; } set { m_value = value; Refresh(); } }
        public string Text { get { return m_value == null ? "" : m_value.ToString(); } }
        public UltraListView Control { get { return m_owner; } }
        public UltraListViewSubItemsCollection SubItems { get; private set; }
        public int Index { get { return m_owner == null ? -1 : m_owner.Items.IndexOf(this); } }

        public Appearance Appearance
        {
            get { return Appearance.GetOrCreate(ref m_appearance, Refresh); }
            set { Appearance.Set(ref m_appearance, value, Refresh); }
        }

        public bool Visible
        {
            get { return m_bVisible; }
            set { if (m_bVisible == value) return; m_bVisible = value; m_owner?.SyncVisible(this); }
        }

        public bool IsSelected { get { return m_lvi.ListView != null && m_lvi.Selected; } }

        public CheckState CheckState
        {
            get { return m_lvi.ListView != null && m_lvi.ListView.CheckBoxes ? (m_lvi.Checked ? CheckState.Checked : CheckState.Unchecked) : m_checkState; }
            set { m_checkState = value; m_lvi.Checked = value == CheckState.Checked; }
        }

        /// <summary>把值、子项、图片写到 ListViewItem</summary>
        internal void Refresh()
        {
            m_lvi.Text = Text;
            if (m_owner == null) return;
            List<string> texts = m_owner.DetailsSubColumns.Select(c => SubItems[c] == null ? "" : SubItems[c].Text).ToList();
            while (m_lvi.SubItems.Count > texts.Count + 1) m_lvi.SubItems.RemoveAt(m_lvi.SubItems.Count - 1);
            for (int i = 0; i < texts.Count; i++)
            {
                if (m_lvi.SubItems.Count <= i + 1) m_lvi.SubItems.Add(texts[i]);
                else m_lvi.SubItems[i + 1].Text = texts[i];
            }
            m_lvi.ImageIndex = m_owner.ImageIndexOf(m_appearance?.GetImage());
        }
        public override string ToString() { return Text; }
    }

    public class UltraListViewItemsCollection : IEnumerable<UltraListViewItem>, IEnumerable
    {
        private readonly UltraListView m_owner;
        private readonly List<UltraListViewItem> m_list = new List<UltraListViewItem>();
        internal UltraListViewItemsCollection(UltraListView _owner) { m_owner = _owner; }
        public int Count { get { return m_list.Count; } }
        public UltraListViewItem this[int _index] { get { return m_list[_index]; } }
        public UltraListViewItem this[string _key] { get { return m_list.FirstOrDefault(i => i.Key == _key); } }
        public bool Exists(string _key) { return this[_key] != null; }
        public int IndexOf(UltraListViewItem _item) { return m_list.IndexOf(_item); }
        public bool Contains(UltraListViewItem _item) { return m_list.Contains(_item); }
        public UltraListViewItem Add(string _key, object _value) { UltraListViewItem item = new UltraListViewItem(_value, null) { Key = _key }; Add(item); return item; }
        public void Add(UltraListViewItem _item)
        {
            m_list.Add(_item);
            _item.m_owner = m_owner;
            _item.Refresh();
            if (_item.Visible) m_owner.Inner.Items.Insert(VisibleIndexOf(_item), _item.m_lvi);
        }
        public void AddRange(UltraListViewItem[] _items) { m_owner.BeginUpdate(); try { foreach (UltraListViewItem i in _items) Add(i); } finally { m_owner.EndUpdate(); } }
        public void Remove(UltraListViewItem _item)
        {
            if (!m_list.Remove(_item)) return;
            if (_item.m_lvi.ListView != null) _item.m_lvi.Remove();
            _item.m_owner = null;
        }
        public void RemoveAt(int _index) { Remove(m_list[_index]); }
        public void Clear() { foreach (UltraListViewItem i in m_list) i.m_owner = null; m_list.Clear(); m_owner.Inner.Items.Clear(); }
        internal int VisibleIndexOf(UltraListViewItem _item)
        {
            int idx = 0;
            foreach (UltraListViewItem i in m_list) { if (i == _item) break; if (i.Visible) idx++; }
            return idx;
        }
        public IEnumerator<UltraListViewItem> GetEnumerator() { return m_list.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>选中项集合（按显示顺序）</summary>
    public class SelectedItemsCollection : IEnumerable<UltraListViewItem>, IEnumerable
    {
        private readonly UltraListView m_owner;
        internal SelectedItemsCollection(UltraListView _owner) { m_owner = _owner; }
        private List<UltraListViewItem> List { get { return m_owner.Inner.SelectedItems.Cast<ListViewItem>().OrderBy(i => i.Index).Select(i => (UltraListViewItem)i.Tag).ToList(); } }
        public int Count { get { return m_owner.Inner.SelectedItems.Count; } }
        public UltraListViewItem this[int _index] { get { return List[_index]; } }
        public bool Contains(UltraListViewItem _item) { return _item.IsSelected; }
        public void Add(UltraListViewItem _item) { if (_item.m_lvi.ListView != null) _item.m_lvi.Selected = true; }
        public void Remove(UltraListViewItem _item) { if (_item.m_lvi.ListView != null) _item.m_lvi.Selected = false; }
        public void Clear() { m_owner.Inner.SelectedItems.Clear(); }
        public IEnumerator<UltraListViewItem> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>勾选项集合</summary>
    public class CheckedItemsCollection : IEnumerable<UltraListViewItem>, IEnumerable
    {
        private readonly UltraListView m_owner;
        internal CheckedItemsCollection(UltraListView _owner) { m_owner = _owner; }
        private List<UltraListViewItem> List { get { return m_owner.Items.Where(i => i.CheckState == CheckState.Checked).ToList(); } }
        public int Count { get { return List.Count; } }
        public UltraListViewItem this[int _index] { get { return List[_index]; } }
        public IEnumerator<UltraListViewItem> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class UltraListViewItemSettings
    {
        private readonly UltraListView m_owner;
        private SelectionType m_selType;
        internal UltraListViewItemSettings(UltraListView _owner) { m_owner = _owner; }
        public bool HideSelection { get { return m_owner.Inner.HideSelection; } set { m_owner.Inner.HideSelection = value; } }
        /// <summary>
        /// None and Single both just turn MultiSelect off, so one item can still be selected under
        /// None; in Infragistics, SelectionType.None allows no selection at all.
        /// </summary>
        public SelectionType SelectionType { get { return m_selType; } set { m_selType = value; m_owner.Inner.MultiSelect = value != SelectionType.Single && value != SelectionType.None; } }
    }

    public class UltraListViewDetailsSettings
    {
        private readonly UltraListView m_owner;
        private CheckBoxStyle m_checkBoxStyle;
        private AutoFitColumns m_autoFit;
        internal UltraListViewDetailsSettings(UltraListView _owner) { m_owner = _owner; }
        public bool FullRowSelect { get { return m_owner.Inner.FullRowSelect; } set { m_owner.Inner.FullRowSelect = value; } }
        public CheckBoxStyle CheckBoxStyle { get { return m_checkBoxStyle; } set { m_checkBoxStyle = value; m_owner.Inner.CheckBoxes = value == CheckBoxStyle.CheckBox; } }
        public AutoFitColumns AutoFitColumns { get { return m_autoFit; } set { m_autoFit = value; m_owner.FitColumns(); } }
        public Size ImageSize { get { return m_owner.SmallImageSize; } set { m_owner.SmallImageSize = value; } }
        /// <summary>
        /// The header appearance is stored but never applied to the ListView headers, unlike
        /// Infragistics, where it sets how all column headers look.
        /// </summary>
        public Appearance ColumnHeaderAppearance { get; set; }
    }

    public class UltraListViewListSettings
    {
        /// <summary>
        /// MultiColumn is stored but ignored: the List view always arranges items in the wrapping
        /// layout of a Windows Forms ListView, while in Infragistics false gives a single column.
        /// </summary>
        public bool MultiColumn { get; set; } = true;
    }

    /// <summary>列表控件：内部是 ListView；Details 视图显示主列与子项列</summary>
    public class UltraListView : UltraControlBase
    {
        private readonly ListView m_lv;
        private readonly ImageList m_small = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
        private readonly ImageList m_large = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(32, 32) };
        private readonly List<Image> m_images = new List<Image>();
        private UltraListViewStyle m_view = UltraListViewStyle.Details;
        private List<UltraListViewItem> m_lastSelection = new List<UltraListViewItem>();
        private UltraListViewItem m_active;
        private bool m_bSelPosted, m_bSync;

        public event ItemSelectionChangingEventHandler ItemSelectionChanging;
        public event ItemSelectionChangedEventHandler ItemSelectionChanged;

        public UltraListView()
        {
            m_lv = new ListView { View = System.Windows.Forms.View.Details, HideSelection = true, MultiSelect = true };
            MainColumn = new UltraListViewMainColumn { m_owner = this };
            SubItemColumns = new UltraListViewSubItemColumnsCollection(this);
            Items = new UltraListViewItemsCollection(this);
            SelectedItems = new SelectedItemsCollection(this);
            CheckedItems = new CheckedItemsCollection(this);
            ItemSettings = new UltraListViewItemSettings(this);
            ViewSettingsDetails = new UltraListViewDetailsSettings(this);
            ViewSettingsList = new UltraListViewListSettings();
            Host(m_lv);
            m_lv.SelectedIndexChanged += (s, e) => OnNativeSelection();
            m_lv.Resize += (s, e) => FitColumns();
            BuildColumns();
        }

        internal ListView Inner { get { return m_lv; } }
        public UltraListViewMainColumn MainColumn { get; private set; }
        public UltraListViewSubItemColumnsCollection SubItemColumns { get; private set; }
        public UltraListViewItemsCollection Items { get; private set; }
        public SelectedItemsCollection SelectedItems { get; private set; }
        public CheckedItemsCollection CheckedItems { get; private set; }
        public UltraListViewItemSettings ItemSettings { get; private set; }
        public UltraListViewDetailsSettings ViewSettingsDetails { get; private set; }
        public UltraListViewListSettings ViewSettingsList { get; private set; }
        public override Color BackColor { get { return base.BackColor; } set { base.BackColor = value; m_lv.BackColor = value; } }

        public UltraListViewStyle View
        {
            get { return m_view; }
            set
            {
                m_view = value;
                switch (value)
                {
                    case UltraListViewStyle.Details: m_lv.View = System.Windows.Forms.View.Details; break;
                    case UltraListViewStyle.List: m_lv.View = System.Windows.Forms.View.List; break;
                    case UltraListViewStyle.Tile: m_lv.View = System.Windows.Forms.View.Tile; m_lv.TileSize = new Size(Math.Max(120, ClientSize.Width - 24), 40); break;
                    // Icons and Thumbnails both become LargeIcon with the 32-pixel image list, so
                    // there is no separate thumbnail view as Infragistics has.
                    default: m_lv.View = System.Windows.Forms.View.LargeIcon; break;
                }
            }
        }

        /// <summary>当前（焦点）项</summary>
        public UltraListViewItem ActiveItem
        {
            get { return m_lv.FocusedItem?.Tag as UltraListViewItem ?? (m_active != null && m_active.m_owner == this ? m_active : null); }
            set { m_active = value; if (value != null && value.m_lvi.ListView == m_lv) { m_lv.FocusedItem = value.m_lvi; value.m_lvi.EnsureVisible(); } }
        }

        public void BeginUpdate() { m_lv.BeginUpdate(); }
        public void EndUpdate() { m_lv.EndUpdate(); }

        /// <summary>点（本控件坐标）下的项</summary>
        public UltraListViewItem ItemFromPoint(Point _pt) { return m_lv.GetItemAt(ToInner(m_lv, _pt).X, ToInner(m_lv, _pt).Y)?.Tag as UltraListViewItem; }

        internal Size SmallImageSize
        {
            get { return m_small.ImageSize; }
            set { m_small.Images.Clear(); m_small.ImageSize = value; foreach (Image img in m_images) m_small.Images.Add(img); }
        }

        internal int ImageIndexOf(Image _img)
        {
            if (_img == null) return -1;
            int idx = m_images.IndexOf(_img);
            if (idx >= 0) return idx;
            m_images.Add(_img); m_small.Images.Add(_img); m_large.Images.Add(_img);
            // 有图片后才挂图片列表（没有图片时不留图标位置）
            if (m_lv.SmallImageList == null) { m_lv.SmallImageList = m_small; m_lv.LargeImageList = m_large; }
            return m_images.Count - 1;
        }

        internal void SyncVisible(UltraListViewItem _item)
        {
            if (_item.Visible) { if (_item.m_lvi.ListView == null) m_lv.Items.Insert(Items.VisibleIndexOf(_item), _item.m_lvi); }
            else if (_item.m_lvi.ListView != null) _item.m_lvi.Remove();
        }

        #region 列

        /// <summary>Details 视图中子项列的显示顺序</summary>
        internal List<UltraListViewSubItemColumn> DetailsSubColumns
        {
            get { return SubItemColumns.Select((c, i) => new { c, i }).OrderBy(x => x.c.VisiblePositionInDetailsView < 0 ? int.MaxValue : x.c.VisiblePositionInDetailsView).ThenBy(x => x.i).Select(x => x.c).ToList(); }
        }

        internal void OnColumnsChanged() { BuildColumns(); foreach (UltraListViewItem i in Items) i.Refresh(); }

        internal void BuildColumns()
        {
            if (m_lv == null) return;
            List<UltraListViewColumnBase> cols = new List<UltraListViewColumnBase> { MainColumn };
            cols.AddRange(DetailsSubColumns);
            while (m_lv.Columns.Count > cols.Count) m_lv.Columns.RemoveAt(m_lv.Columns.Count - 1);
            for (int i = 0; i < cols.Count; i++)
            {
                if (m_lv.Columns.Count <= i) m_lv.Columns.Add(new ColumnHeader());
                if (m_lv.Columns[i].Text != cols[i].Text) m_lv.Columns[i].Text = cols[i].Text;
                if (m_lv.Columns[i].Width != cols[i].Width) m_lv.Columns[i].Width = cols[i].Width;
            }
            FitColumns();
        }

        /// <summary>ResizeAllColumns：按比例撑满宽度</summary>
        internal void FitColumns()
        {
            if (ViewSettingsDetails == null || ViewSettingsDetails.AutoFitColumns != AutoFitColumns.ResizeAllColumns || m_lv.Columns.Count == 0) return;
            int avail = m_lv.ClientSize.Width - 4, total = m_lv.Columns.Cast<ColumnHeader>().Sum(c => Math.Max(1, c.Width));
            if (avail < 50 || total == avail) return;
            foreach (ColumnHeader c in m_lv.Columns) c.Width = Math.Max(20, Math.Max(1, c.Width) * avail / total);
        }

        #endregion

        #region 选择

        /// <summary>原生选择变化：合并为一次，先问 ItemSelectionChanging（可取消并恢复），再发 ItemSelectionChanged</summary>
        private void OnNativeSelection()
        {
            if (m_bSync) return;
            if (!IsHandleCreated) { ProcessSelection(); return; }
            if (m_bSelPosted) return;
            m_bSelPosted = true;
            // The selection events are deferred to a later message and raised only after the
            // native ListView has already changed its selection, so a cancelled
            // ItemSelectionChanging restores the old selection afterwards; Infragistics raises
            // ItemSelectionChanging before the selection changes.
            BeginInvoke((Action)(() => { m_bSelPosted = false; ProcessSelection(); }));
        }

        private void ProcessSelection()
        {
            List<UltraListViewItem> now = SelectedItems.ToList();
            if (now.SequenceEqual(m_lastSelection)) return;
            if (ItemSelectionChanging != null)
            {
                ItemSelectionChangingEventArgs args = new ItemSelectionChangingEventArgs(now.ToArray());
                ItemSelectionChanging(this, args);
                if (args.Cancel)
                {
                    m_bSync = true;
                    try
                    {
                        m_lv.SelectedItems.Clear();
                        foreach (UltraListViewItem i in m_lastSelection) if (i.m_lvi.ListView == m_lv) i.m_lvi.Selected = true;
                        UltraListViewItem first = m_lastSelection.FirstOrDefault(i => i.m_lvi.ListView == m_lv);
                        if (first != null) m_lv.FocusedItem = first.m_lvi;
                    }
                    finally { m_bSync = false; }
                    return;
                }
            }
            m_lastSelection = now;
            ItemSelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(SelectedItems));
        }

        #endregion
    }
}
