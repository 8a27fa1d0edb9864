// Stand-in for Infragistics.Win.UltraWinTree (UltraTree and its nodes), built on a Windows Forms TreeView; not the real library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// Imitates the UltraTree control and its node, column, cell and selection types on top of a
    /// Windows Forms TreeView. Each UltraTreeNode wraps one TreeNode. The node collections keep
    /// their own full list and mirror only visible nodes into the TreeView. UltraTree rebuilds
    /// nodes from a bound DataTable and owner-draws its columns, and it turns TreeView events into
    /// its own select, check, expand and scroll events. The control follows the TreeView's
    /// abilities and leaves out parts of the real library, as the comments below note.
    /// </summary>
    public enum UltraTreeDisplayStyle { Standard, WindowsVista }
    public enum Scrollbar { Default, ShowIfNeeded, Show, Hide, Both }
    public enum SortType { Default, Ascending, Descending, None }
    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
    public enum NodeStyle { Default, Standard, CheckBox, OptionButton }
    public enum ViewStyle { Default, Standard, Grid, OutlookExpress }
    public enum SelectionBehavior { Default, Rows, RowsAndCells, OwnerDraw }
    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
    public enum ColumnAutoSizeMode { Default, None, VisibleNodes, AllNodes, AllNodesWithDescendants }
    public enum AutoFitColumns { Default, None, ResizeAllColumns }
    public enum AllowCellEdit { Default, Disabled, ReadOnly, Full }
    public enum CellClickAction { Default, ActivateCell, EditCell, SelectNodeOnly }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(UltraTreeNode _node) { TreeNode = _node; }
        public UltraTreeNode TreeNode { get; private set; }
    }
    public class CancelableNodeEventArgs : CancelEventArgs
    {
        public CancelableNodeEventArgs(UltraTreeNode _node) { TreeNode = _node; }
        public UltraTreeNode TreeNode { get; private set; }
    }
    public class SelectEventArgs : EventArgs
    {
        public SelectEventArgs(SelectedNodesCollection _newSelections) { NewSelections = _newSelections; }
        public SelectedNodesCollection NewSelections { get; private set; }
    }
    public class BeforeSelectEventArgs : CancelEventArgs
    {
        public BeforeSelectEventArgs(SelectedNodesCollection _newSelections) { NewSelections = _newSelections; }
        public SelectedNodesCollection NewSelections { get; private set; }
    }
    public class InitializeDataNodeEventArgs : EventArgs
    {
        public InitializeDataNodeEventArgs(UltraTreeNode _node, bool _bReinitialize) { Node = _node; Reinitialize = _bReinitialize; }
        public UltraTreeNode Node { get; private set; }
        public bool Reinitialize { get; private set; }
    }
    public class TreeScrollEventArgs : EventArgs
    {
        public TreeScrollEventArgs(UltraTreeNode _topNode) { TopNode = _topNode; }
        public UltraTreeNode TopNode { get; private set; }
    }
    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);
    public delegate void BeforeNodeSelectEventHandler(object sender, BeforeSelectEventArgs e);
    public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);
    public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);
    public delegate void InitializeDataNodeEventHandler(object sender, InitializeDataNodeEventArgs e);
    public delegate void TreeScrollEventHandler(object sender, TreeScrollEventArgs e);

    /// <summary>节点显示/行为设置（树级或节点级，节点级优先）</summary>
    public class Override
    {
        private SelectType m_selType;
        private SortType m_sort;
        private IComparer m_comparer;
        private NodeStyle m_nodeStyle;
        private DefaultableBoolean m_labelEdit;
        private Appearance m_nodeAppearance, m_activeAppearance;
        internal event EventHandler Changed;
        public SelectType SelectionType { get { return m_selType; } set { m_selType = value; Fire(); } }
        public SortType Sort { get { return m_sort; } set { m_sort = value; Fire(); } }
        public IComparer SortComparer { get { return m_comparer; } set { m_comparer = value; Fire(); } }
        public NodeStyle NodeStyle { get { return m_nodeStyle; } set { m_nodeStyle = value; Fire(); } }
        public DefaultableBoolean LabelEdit { get { return m_labelEdit; } set { m_labelEdit = value; Fire(); } }
        /// <summary>
        /// Stored only, and never read in this stub, so a click on a cell never does anything
        /// beyond selecting the node. In Infragistics this setting decides what a click on a cell
        /// does.
        /// </summary>
        public CellClickAction CellClickAction { get; set; }
        public Appearance NodeAppearance
        {
            get { if (m_nodeAppearance == null) NodeAppearance = new Appearance(); return m_nodeAppearance; }
            set
            {
                if (m_nodeAppearance != null) m_nodeAppearance.Changed -= Appearance_Changed;
                m_nodeAppearance = value;
                if (value != null) value.Changed += Appearance_Changed;
                Fire();
            }
        }
        internal Appearance NodeAppearanceOrNull { get { return m_nodeAppearance; } }
        /// <summary>节点为当前节点（未选中）时的外观</summary>
        public Appearance ActiveNodeAppearance { get { return Appearance.GetOrCreate(ref m_activeAppearance, Fire); } }
        internal Appearance ActiveNodeAppearanceOrNull { get { return m_activeAppearance; } }
        private void Appearance_Changed(object sender, EventArgs e) { Fire(); }
        private void Fire() { Changed?.Invoke(this, EventArgs.Empty); }
    }

    /// <summary>绑定数据时的一列</summary>
    public class UltraTreeNodeColumn
    {
        private bool m_bVisible = true;
        private string m_text;
        internal UltraTreeNodeColumnSet m_set;
        internal UltraTreeNodeColumn(string _key) { Key = _key; }
        public string Key { get; private set; }
        public string Text { get { return m_text ?? Key; } set { m_text = value; m_set?.Changed(); } }
        public bool Visible { get { return m_bVisible; } set { m_bVisible = value; m_set?.Changed(); } }
        public int Width { get; set; }
        public Type DataType { get; internal set; }
        public int Index { get { return m_set.Columns.IndexOf(this); } }
    }

    public class UltraTreeNodeColumnsCollection : IEnumerable<UltraTreeNodeColumn>, IEnumerable
    {
        private readonly List<UltraTreeNodeColumn> m_list = new List<UltraTreeNodeColumn>();
        public int Count { get { return m_list.Count; } }
        public UltraTreeNodeColumn this[int _index] { get { return m_list[_index]; } }
        public UltraTreeNodeColumn this[string _key] { get { return m_list.FirstOrDefault(c => c.Key == _key); } }
        public bool Exists(string _key) { return this[_key] != null; }
        public int IndexOf(UltraTreeNodeColumn _col) { return m_list.IndexOf(_col); }
        internal void Set(IEnumerable<UltraTreeNodeColumn> _cols) { m_list.Clear(); m_list.AddRange(_cols); }
        public IEnumerator<UltraTreeNodeColumn> GetEnumerator() { return m_list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
    }

    public class UltraTreeNodeColumnSet
    {
        internal UltraTree m_tree;
        public UltraTreeNodeColumnSet() { Columns = new UltraTreeNodeColumnsCollection(); }
        public string Key { get; set; }
        public UltraTreeNodeColumnsCollection Columns { get; private set; }
        internal void Changed() { m_tree?.LayoutColumns(); }
    }

    public class UltraTreeColumnSetsCollection : IEnumerable<UltraTreeNodeColumnSet>, IEnumerable
    {
        private readonly List<UltraTreeNodeColumnSet> m_list = new List<UltraTreeNodeColumnSet>();
        public int Count { get { return m_list.Count; } }
        public UltraTreeNodeColumnSet this[int _index] { get { return m_list[_index]; } }
        internal void Add(UltraTreeNodeColumnSet _set) { m_list.Add(_set); }
        public IEnumerator<UltraTreeNodeColumnSet> GetEnumerator() { return m_list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
    }

    public class UltraTreeColumnSettings
    {
        private AutoFitColumns m_autoFit;
        internal UltraTree m_tree;
        public UltraTreeColumnSettings() { ColumnSets = new UltraTreeColumnSetsCollection(); }
        /// <summary>
        /// Only ColumnSets[0] is ever used for binding, drawing and hit testing, and the collection
        /// has no public Add. In Infragistics, a tree can hold and use several column sets.
        /// </summary>
        public UltraTreeColumnSetsCollection ColumnSets { get; private set; }
        /// <summary>
        /// Stored only; LayoutColumns always measures every node, whatever this says, and caps each
        /// cell's measured width at 400. In Infragistics the mode chooses which nodes are measured.
        /// </summary>
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
        public AutoFitColumns AutoFitColumns { get { return m_autoFit; } set { m_autoFit = value; m_tree?.LayoutColumns(); } }
        /// <summary>
        /// Stored only; this stub has no cell editor, so a cell's value changes only through
        /// UltraTreeNodeCell.Value in code. In Infragistics this setting lets the user edit cells
        /// in place.
        /// </summary>
        public AllowCellEdit AllowCellEdit { get; set; }
    }

    /// <summary>绑定节点的一个单元格：值来自数据行</summary>
    public class UltraTreeNodeCell
    {
        private readonly UltraTreeNode m_node;
        private Appearance m_appearance;
        internal UltraTreeNodeCell(UltraTreeNode _node, UltraTreeNodeColumn _col) { m_node = _node; Column = _col; }
        public UltraTreeNodeColumn Column { get; private set; }
        public UltraTreeNode Node { get { return m_node; } }
        public object Value
        {
            get { DataRow row = m_node.m_row; return row == null || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached ? null : row[Column.Key]; }
            set { if (m_node.m_row != null) m_node.m_row[Column.Key] = value ?? DBNull.Value; }
        }
        public string Text { get { object val = Value; return val == null || val == DBNull.Value ? "" : val.ToString(); } }
        public Appearance Appearance { get { return Appearance.GetOrCreate(ref m_appearance, () => m_node.Tree?.InvalidateNode(m_node)); } }
        internal Appearance AppearanceOrNull { get { return m_appearance; } }
    }

    public class UltraTreeNodeCellsCollection : IEnumerable<UltraTreeNodeCell>, IEnumerable
    {
        private readonly List<UltraTreeNodeCell> m_list = new List<UltraTreeNodeCell>();
        internal void Add(UltraTreeNodeCell _cell) { m_list.Add(_cell); }
        public int Count { get { return m_list.Count; } }
        public UltraTreeNodeCell this[int _index] { get { return m_list[_index]; } }
        /// <summary>按列键取单元格；没有这一列返回 null</summary>
        public UltraTreeNodeCell this[string _key] { get { return m_list.FirstOrDefault(c => c.Column.Key == _key); } }
        public UltraTreeNodeCell this[UltraTreeNodeColumn _col] { get { return m_list.FirstOrDefault(c => c.Column == _col); } }
        public UltraTreeNodeCell GetItem(int _index) { return m_list[_index]; }
        public IEnumerator<UltraTreeNodeCell> GetEnumerator() { return m_list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_list.GetEnumerator(); }
    }

    /// <summary>节点左侧图标</summary>
    public class LeftImagesCollection : IEnumerable
    {
        private readonly List<object> m_list = new List<object>();
        private readonly UltraTreeNode m_node;
        internal LeftImagesCollection(UltraTreeNode _node) { m_node = _node; }
        public int Count { get { return m_list.Count; } }
        public object this[int _index] { get { return m_list[_index]; } }
        public int Add(object _image) { m_list.Add(_image); m_node.ApplyImage(); return m_list.Count - 1; }
        public void Clear() { m_list.Clear(); m_node.ApplyImage(); }
        public void Remove(object _image) { m_list.Remove(_image); m_node.ApplyImage(); }
        /// <summary>
        /// Only this first entry is ever drawn: ApplyNodeLook and Tv_DrawNode both read First, so
        /// any later images in the collection are kept but never shown. In Infragistics, every
        /// image in LeftImages is drawn next to the node.
        /// </summary>
        internal Image First { get { return m_list.Count == 0 ? null : (m_list[0] as Image ?? (m_list[0] as Icon)?.ToBitmap()); } }
        public IEnumerator GetEnumerator() { return m_list.GetEnumerator(); }
    }

    /// <summary>树节点；内部对应一个 WinForms TreeNode</summary>
    public class UltraTreeNode
    {
        internal readonly TreeNode m_tn;
        internal UltraTreeNodesCollection m_parentColl;
        internal DataRow m_row;
        private TreeNodesCollection m_nodes;
        private Override m_override;
        private LeftImagesCollection m_leftImages;
        private UltraTreeNodeCellsCollection m_cells;
        private CheckState m_checkState;
        private bool m_bVisible = true, m_bExpanded;
        private string m_text;

        public UltraTreeNode() { m_tn = new TreeNode { Tag = this }; }
        public UltraTreeNode(string _key) : this(_key, _key) { }
        public UltraTreeNode(string _key, string _text) : this() { Key = _key; Text = _text; }

        public string Key { get; set; }
        public object Tag { get; set; }
        public string Text
        {
            get { return m_text ?? ""; }
            set { m_text = value; m_tn.Text = value ?? ""; }
        }
        public UltraTree Control { get { return Tree; } }
        internal UltraTree Tree { get { return m_parentColl == null ? null : m_parentColl.Tree; } }
        public UltraTreeNode Parent { get { return m_parentColl == null ? null : m_parentColl.OwnerNode; } }
        public UltraTreeNodesCollection ParentNodesCollection { get { return m_parentColl; } }
        public TreeNodesCollection Nodes { get { Tree?.EnsureData(); return m_nodes ?? (m_nodes = new TreeNodesCollection(null, this)); } }
        internal TreeNodesCollection NodesOrNull { get { return m_nodes; } }
        public bool HasNodes { get { return m_nodes != null && m_nodes.Count > 0; } }
        public bool HasVisibleNodes { get { return m_nodes != null && m_nodes.Any(n => n.Visible); } }
        public int Level { get { int lvl = 0; for (UltraTreeNode p = Parent; p != null; p = p.Parent) lvl++; return lvl; } }
        public int Index { get { return m_parentColl == null ? -1 : m_parentColl.IndexOf(this); } }
        public string FullPath { get { return Parent == null ? Text : Parent.FullPath + "\\" + Text; } }
        public UltraTreeNodeCellsCollection Cells { get { return m_cells ?? (m_cells = new UltraTreeNodeCellsCollection()); } }
        internal UltraTreeNodeCellsCollection CellsOrNull { get { return m_cells; } }
        public LeftImagesCollection LeftImages { get { return m_leftImages ?? (m_leftImages = new LeftImagesCollection(this)); } }
        internal LeftImagesCollection LeftImagesOrNull { get { return m_leftImages; } }

        /// <summary>节点级设置</summary>
        public Override Override
        {
            get
            {
                if (m_override == null)
                {
                    m_override = new Override();
                    m_override.Changed += (s, e) => Tree?.OnNodeOverrideChanged(this);
                }
                return m_override;
            }
        }
        internal Override OverrideOrNull { get { return m_override; } }

        public bool Expanded
        {
            get { return m_tn.TreeView != null ? m_tn.IsExpanded : m_bExpanded; }
            set { m_bExpanded = value; ApplyExpanded(); }
        }
        /// <summary>TreeView 展开/折叠后记下状态</summary>
        internal void ExpandedState(bool _bExpanded) { m_bExpanded = _bExpanded; }
        internal void ApplyExpanded()
        {
            if (m_tn.TreeView == null) return;
            if (m_bExpanded && !m_tn.IsExpanded) m_tn.Expand();
            else if (!m_bExpanded && m_tn.IsExpanded) m_tn.Collapse();
        }

        public bool Visible
        {
            get { return m_bVisible; }
            set { if (m_bVisible == value) return; m_bVisible = value; m_parentColl?.SyncVisible(this); }
        }

        /// <summary>是否在树的选中集合中</summary>
        public bool Selected
        {
            get { UltraTree tree = Tree; return tree != null && tree.SelectedNodes.Contains(this); }
            set { Tree?.SetNodeSelected(this, value); }
        }

        /// <summary>勾选状态；改变时触发树的 AfterCheck</summary>
        public CheckState CheckedState
        {
            get { return m_checkState; }
            set
            {
                if (m_checkState == value) return;
                UltraTree tree = Tree;
                if (tree != null && !tree.RaiseBeforeCheck(this)) return;
                m_checkState = value;
                tree?.SyncChecked(this);
                tree?.RaiseAfterCheck(this);
            }
        }
        internal void SetCheckStateFromUser(CheckState _state) { m_checkState = _state; }

        public bool IsInView { get { return m_tn.IsVisible; } }
        public void BringIntoView() { if (m_tn.TreeView != null) m_tn.EnsureVisible(); }
        public void ExpandAll() { m_bExpanded = true; foreach (UltraTreeNode n in Descendants()) n.m_bExpanded = true; if (m_tn.TreeView != null) m_tn.ExpandAll(); }
        public void CollapseAll() { m_bExpanded = false; foreach (UltraTreeNode n in Descendants()) n.m_bExpanded = false; if (m_tn.TreeView != null) m_tn.Collapse(false); }
        public void BeginEdit() { Tree?.BeginEditNode(this); }
        public void Remove() { m_parentColl?.Remove(this); }

        /// <summary>所有后代（先序）</summary>
        internal IEnumerable<UltraTreeNode> Descendants()
        {
            if (m_nodes == null) yield break;
            foreach (UltraTreeNode n in m_nodes.ToList())
            {
                yield return n;
                foreach (UltraTreeNode d in n.Descendants()) yield return d;
            }
        }

        internal void ApplyImage() { Tree?.ApplyNodeLook(this); }

        /// <summary>子节点集合类型（node.Nodes 即此类型）</summary>
        public class NodesCollection : UltraTreeNodesCollection
        {
            internal NodesCollection(UltraTree _tree, UltraTreeNode _owner) : base(_tree, _owner) { }
        }
        public override string ToString() { return Text; }
    }

    /// <summary>节点集合（树的根或节点的子节点）；与内部 TreeNodeCollection 同步，隐藏的节点不放进去</summary>
    public class UltraTreeNodesCollection : IEnumerable<UltraTreeNode>, IEnumerable
    {
        private readonly List<UltraTreeNode> m_list = new List<UltraTreeNode>();
        private readonly UltraTree m_tree;
        private readonly UltraTreeNode m_owner;

        internal UltraTreeNodesCollection(UltraTree _tree, UltraTreeNode _owner) { m_tree = _tree; m_owner = _owner; }
        internal UltraTree Tree { get { return m_tree ?? (m_owner == null ? null : m_owner.Tree); } }
        internal UltraTreeNode OwnerNode { get { return m_owner; } }
        private TreeNodeCollection Inner { get { return m_tree != null ? m_tree.InnerTree.Nodes : m_owner.m_tn.Nodes; } }

        public int Count { get { return m_list.Count; } }
        public UltraTreeNode this[int _index] { get { return m_list[_index]; } }
        public UltraTreeNode this[string _key] { get { return m_list.FirstOrDefault(n => n.Key == _key); } }
        /// <summary>本集合中的全部节点</summary>
        public object[] All { get { return m_list.Cast<object>().ToArray(); } }
        public bool Exists(string _key) { return this[_key] != null; }
        public bool Contains(UltraTreeNode _node) { return m_list.Contains(_node); }
        public int IndexOf(UltraTreeNode _node) { return m_list.IndexOf(_node); }

        public UltraTreeNode Add() { return Add(new UltraTreeNode()); }
        public UltraTreeNode Add(string _key) { return Add(new UltraTreeNode(_key)); }
        public UltraTreeNode Add(string _key, string _text) { return Add(new UltraTreeNode(_key, _text)); }
        public UltraTreeNode Add(UltraTreeNode _node) { Insert(-1, _node); return _node; }
        public void AddRange(UltraTreeNode[] _nodes) { Tree?.InnerTree.BeginUpdate(); try { foreach (UltraTreeNode n in _nodes) Add(n); } finally { Tree?.InnerTree.EndUpdate(); } }
        public UltraTreeNode Insert(int _index, UltraTreeNode _node)
        {
            if (_node.m_parentColl != null) _node.m_parentColl.Remove(_node);
            IComparer cmp = SortComparerOf();
            if (cmp != null)
            {
                _index = m_list.Count;
                while (_index > 0 && cmp.Compare(m_list[_index - 1], _node) > 0) _index--;
            }
            else if (_index < 0 || _index > m_list.Count) _index = m_list.Count;
            m_list.Insert(_index, _node);
            _node.m_parentColl = this;
            if (_node.Visible) Inner.Insert(VisibleIndexOf(_node), _node.m_tn);
            Tree?.AttachNode(_node);
            return _node;
        }

        public void Remove(UltraTreeNode _node)
        {
            if (!m_list.Remove(_node)) return;
            UltraTree tree = Tree;
            tree?.DetachNode(_node);
            if (_node.m_tn.Parent != null || _node.m_tn.TreeView != null) _node.m_tn.Remove();
            _node.m_parentColl = null;
        }
        public void RemoveAt(int _index) { Remove(m_list[_index]); }
        public void Clear()
        {
            UltraTree tree = Tree;
            foreach (UltraTreeNode n in m_list) { tree?.DetachNode(n); n.m_parentColl = null; }
            m_list.Clear();
            Inner.Clear();
        }

        /// <summary>节点 Visible 变化：放入或拿出内部集合</summary>
        internal void SyncVisible(UltraTreeNode _node)
        {
            if (_node.Visible) { if (_node.m_tn.Parent == null && _node.m_tn.TreeView == null) { Inner.Insert(VisibleIndexOf(_node), _node.m_tn); Tree?.AttachNode(_node); } }
            else if (_node.m_tn.Parent != null || _node.m_tn.TreeView != null) _node.m_tn.Remove();
        }

        private int VisibleIndexOf(UltraTreeNode _node)
        {
            int idx = 0;
            foreach (UltraTreeNode n in m_list) { if (n == _node) break; if (n.Visible) idx++; }
            return idx;
        }

        /// <summary>有效的排序比较器（节点级 Override 优先，其次树级）；不排序时为 null</summary>
        private IComparer SortComparerOf()
        {
            Override ovNode = m_owner == null ? null : m_owner.OverrideOrNull;
            UltraTree tree = Tree;
            Override ovTree = tree == null ? null : tree.Override;
            SortType sort = ovNode != null && ovNode.Sort != SortType.Default ? ovNode.Sort : (ovTree == null ? SortType.Default : ovTree.Sort);
            if (sort != SortType.Ascending && sort != SortType.Descending) return null;
            IComparer cmp = ovNode != null && ovNode.SortComparer != null ? ovNode.SortComparer : ovTree?.SortComparer;
            if (cmp == null) cmp = Comparer<object>.Create((a, b) => string.Compare(((UltraTreeNode)a).Text, ((UltraTreeNode)b).Text, StringComparison.CurrentCulture));
            return sort == SortType.Descending ? Comparer<object>.Create((a, b) => cmp.Compare(b, a)) : cmp;
        }

        /// <summary>按当前排序设置重排（排序设置改变时）</summary>
        internal void Resort()
        {
            IComparer cmp = SortComparerOf();
            if (cmp != null && m_list.Count > 1)
            {
                List<UltraTreeNode> sorted = m_list.OrderBy(n => n, Comparer<UltraTreeNode>.Create((a, b) => cmp.Compare(a, b))).ToList();
                if (!sorted.SequenceEqual(m_list))
                {
                    m_list.Clear(); m_list.AddRange(sorted);
                    foreach (UltraTreeNode n in m_list) if (n.m_tn.Parent != null || n.m_tn.TreeView != null) n.m_tn.Remove();
                    foreach (UltraTreeNode n in m_list) if (n.Visible) { Inner.Add(n.m_tn); n.ApplyExpanded(); }
                }
            }
            foreach (UltraTreeNode n in m_list) n.NodesOrNull?.Resort();
        }

        public IEnumerator<UltraTreeNode> GetEnumerator() { return m_list.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class TreeNodesCollection : UltraTreeNode.NodesCollection
    {
        internal TreeNodesCollection(UltraTree _tree, UltraTreeNode _owner) : base(_tree, _owner) { }
    }

    public class NodeEnumerator : IEnumerator<UltraTreeNode>
    {
        private readonly IList<UltraTreeNode> m_list;
        private int m_index = -1;
        internal NodeEnumerator(IList<UltraTreeNode> _list) { m_list = _list; }
        public UltraTreeNode Current { get { return m_list[m_index]; } }
        object IEnumerator.Current { get { return Current; } }
        public bool MoveNext() { return ++m_index < m_list.Count; }
        public void Reset() { m_index = -1; }
        public void Dispose() { }
    }

    /// <summary>选中节点集合</summary>
    public class SelectedNodesCollection : IEnumerable<UltraTreeNode>, IEnumerable
    {
        private readonly List<UltraTreeNode> m_list = new List<UltraTreeNode>();
        private readonly UltraTree m_tree;
        internal SelectedNodesCollection(UltraTree _tree, IEnumerable<UltraTreeNode> _nodes)
        {
            m_tree = _tree;
            if (_nodes != null) m_list.AddRange(_nodes);
        }
        internal List<UltraTreeNode> List { get { return m_list; } }
        public int Count { get { return m_list.Count; } }
        public UltraTreeNode this[int _index] { get { return m_list[_index]; } }
        public bool Contains(UltraTreeNode _node) { return m_list.Contains(_node); }
        public UltraTreeNode[] All { get { return m_list.ToArray(); } }

        /// <summary>清空选择（树的集合才生效，不触发事件）</summary>
        public void Clear() { if (m_tree != null) m_tree.ChangeSelection(new List<UltraTreeNode>(), false); else m_list.Clear(); }
        public void Add(UltraTreeNode _node) { AddRange(new[] { _node }, false); }
        public void AddRange(IEnumerable<UltraTreeNode> _nodes, bool _bClearExisting)
        {
            List<UltraTreeNode> lst = _bClearExisting ? new List<UltraTreeNode>() : new List<UltraTreeNode>(m_list);
            foreach (UltraTreeNode n in _nodes) if (!lst.Contains(n)) lst.Add(n);
            if (m_tree != null) m_tree.ChangeSelection(lst, false); else { m_list.Clear(); m_list.AddRange(lst); }
        }
        public void Remove(UltraTreeNode _node) { if (m_tree != null) m_tree.ChangeSelection(m_list.Where(n => n != _node).ToList(), false); else m_list.Remove(_node); }
        public NodeEnumerator GetEnumerator() { return new NodeEnumerator(m_list.ToList()); }
        IEnumerator<UltraTreeNode> IEnumerable<UltraTreeNode>.GetEnumerator() { return GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// 树控件：内部是 TreeView。未绑定时显示 Nodes；设置 DataSource（DataTable，带自关联 DataRelation 时成层次）后
    /// 按数据行生成节点，列显示在表头下（自绘），单元格值读写数据行
    /// </summary>
    public class UltraTree : UltraControlBase
    {
        private readonly InnerTreeView m_tv;
        private readonly HeaderPanel m_header;
        private readonly TreeNodesCollection m_nodes;
        private readonly SelectedNodesCollection m_selected;
        private readonly ImageList m_images = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
        private readonly Dictionary<Image, int> m_imageIndex = new Dictionary<Image, int>();
        private readonly Dictionary<DataRow, UltraTreeNode> m_rowNodes = new Dictionary<DataRow, UltraTreeNode>();
        private Override m_override;
        private UltraTreeNode m_active, m_pivot, m_lastTop;
        private object m_dataSource;
        private DataView m_view;
        private DataRelation m_relation;
        private int m_updating;
        private bool m_bDataDirty, m_bRebuilding, m_bSync, m_bRebuildPosted;
        private Size m_leftImagesSize = new Size(16, 16);

        public event AfterNodeSelectEventHandler AfterSelect;
        public event BeforeNodeSelectEventHandler BeforeSelect;
        public event AfterNodeChangedEventHandler AfterCheck;
        public event BeforeNodeChangedEventHandler BeforeCheck;
        public event AfterNodeChangedEventHandler AfterExpand;
        public event AfterNodeChangedEventHandler AfterCollapse;
        public event BeforeNodeChangedEventHandler BeforeExpand;
        public event BeforeNodeChangedEventHandler BeforeCollapse;
        public event AfterNodeChangedEventHandler AfterLabelEdit;
        public event InitializeDataNodeEventHandler InitializeDataNode;
        public event TreeScrollEventHandler Scroll;
        public event EventHandler SelectionDragStart;

        public UltraTree()
        {
            m_tv = new InnerTreeView(this) { HideSelection = false };
            m_images.Images.Add(new Bitmap(16, 16));
            m_header = new HeaderPanel(this) { Dock = DockStyle.Top, Visible = false };
            m_nodes = new TreeNodesCollection(this, null);
            m_selected = new SelectedNodesCollection(this, null);
            ColumnSettings = new UltraTreeColumnSettings { m_tree = this };
            ColumnSettings.ColumnSets.Add(new UltraTreeNodeColumnSet { m_tree = this });
            Override = new Override();
            m_tv.MouseDown += Tv_MouseDown;   // 先选择，再转发 MouseDown
            Host(m_tv);
            Controls.Add(m_header);
            m_tv.BeforeSelect += Tv_BeforeSelect;
            m_tv.AfterSelect += Tv_AfterSelect;
            m_tv.BeforeCheck += Tv_BeforeCheck;
            m_tv.AfterCheck += Tv_AfterCheck;
            m_tv.BeforeExpand += (s, e) => { UltraTreeNode n = NodeOf(e.Node); if (n != null && BeforeExpand != null) { var a = new CancelableNodeEventArgs(n); BeforeExpand(this, a); e.Cancel = a.Cancel; } };
            m_tv.AfterExpand += (s, e) => { UltraTreeNode n = NodeOf(e.Node); if (n == null) return; n.ExpandedState(true); AfterExpand?.Invoke(this, new NodeEventArgs(n)); CheckScroll(); };
            m_tv.BeforeCollapse += (s, e) => { UltraTreeNode n = NodeOf(e.Node); if (n != null && BeforeCollapse != null) { var a = new CancelableNodeEventArgs(n); BeforeCollapse(this, a); e.Cancel = a.Cancel; } };
            m_tv.AfterCollapse += (s, e) => { UltraTreeNode n = NodeOf(e.Node); if (n == null) return; n.ExpandedState(false); AfterCollapse?.Invoke(this, new NodeEventArgs(n)); CheckScroll(); };
            m_tv.AfterLabelEdit += Tv_AfterLabelEdit;
            // F2 改当前节点名；按列显示的树编辑单元格而不是节点名
            m_tv.KeyDown += (s, e) => { if (e.KeyCode == Keys.F2 && m_tv.LabelEdit && m_active != null) m_active.BeginEdit(); };
            m_tv.BeforeLabelEdit += (s, e) => { UltraTreeNode n = NodeOf(e.Node); e.CancelEdit = n == null || ColumnMode || n.OverrideOrNull?.LabelEdit == DefaultableBoolean.False; };
            m_tv.ItemDrag += Tv_ItemDrag;
            m_tv.DrawNode += Tv_DrawNode;
            m_tv.MouseWheel += (s, e) => CheckScroll();
            m_tv.KeyUp += (s, e) => CheckScroll();
            m_tv.Resize += (s, e) => { if (ColumnSettings.AutoFitColumns == AutoFitColumns.ResizeAllColumns) LayoutColumns(); };
            m_tv.HandleCreated += (s, e) => { foreach (Control c in m_tv.Controls) if (c is ScrollBar) ((ScrollBar)c).ValueChanged += (s2, e2) => CheckScroll(); };
        }

        internal TreeView InnerTree { get { return m_tv; } }

        #region 属性

        public TreeNodesCollection Nodes { get { EnsureData(); return m_nodes; } }
        public SelectedNodesCollection SelectedNodes { get { EnsureData(); return m_selected; } }
        public UltraTreeColumnSettings ColumnSettings { get; private set; }

        public Override Override
        {
            get { return m_override; }
            set
            {
                if (m_override != null) m_override.Changed -= Override_Changed;
                m_override = value ?? new Override();
                m_override.Changed += Override_Changed;
                Override_Changed(null, EventArgs.Empty);
            }
        }

        /// <summary>当前（焦点）节点</summary>
        public UltraTreeNode ActiveNode
        {
            get { return m_active; }
            set { SetActive(value); m_pivot = value; SyncNative(); }
        }

        /// <summary>可视区域最上面的节点</summary>
        public UltraTreeNode TopNode
        {
            get { EnsureData(); return NodeOf(m_tv.TopNode); }
            set { if (value != null && value.m_tn.TreeView == m_tv) { m_tv.TopNode = value.m_tn; m_lastTop = value; } }
        }

        public bool HideSelection { get { return m_tv.HideSelection; } set { m_tv.HideSelection = value; } }
        public bool FullRowSelect { get { return m_tv.FullRowSelect; } set { m_tv.FullRowSelect = value; } }
        public Color NodeConnectorColor { get { return m_tv.LineColor; } set { m_tv.LineColor = value; } }
        /// <summary>
        /// This property and the six below it are plain stored values that nothing in this stub
        /// reads, so setting them changes nothing on screen or in behaviour. In Infragistics they
        /// affect drawing, scrolling or range selection.
        /// </summary>
        public Color ImageTransparentColor { get; set; }
        public UltraTreeDisplayStyle DisplayStyle { get; set; }
        public ViewStyle ViewStyle { get; set; }
        public SelectionBehavior SelectionBehavior { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public DefaultableBoolean AutoScrollHorizontal { get; set; }
        public DefaultableBoolean IncludeCollapsedDescendantsOnRangeSelection { get; set; }
        /// <summary>
        /// Reads back only ShowIfNeeded or Hide. Setting Show, Both or Default turns TreeView
        /// scrolling on, so reading the property afterwards gives ShowIfNeeded. The real property
        /// returns the value that was set.
        /// </summary>
        public Scrollbar Scrollable { get { return m_tv.Scrollable ? Scrollbar.ShowIfNeeded : Scrollbar.Hide; } set { m_tv.Scrollable = value != Scrollbar.Hide; } }

        /// <summary>左侧图标大小</summary>
        public Size LeftImagesSize
        {
            get { return m_leftImagesSize; }
            set
            {
                m_leftImagesSize = value;
                m_images.Images.Clear(); m_imageIndex.Clear();
                m_images.ImageSize = value;
                m_images.Images.Add(new Bitmap(value.Width, value.Height));
                foreach (UltraTreeNode n in AllNodes()) ApplyNodeLook(n);
            }
        }

        public override Color BackColor { get { return base.BackColor; } set { base.BackColor = value; m_tv.BackColor = value; } }

        /// <summary>整个控件的区域；ElementFromPoint 给出单元格、勾选框等</summary>
        public UIElement UIElement { get { return new UIElement(this, ClientRectangle, null, HitTest, null); } }

        public bool IsUpdating { get { return m_updating > 0; } }

        #endregion

        #region 公共方法

        public void BeginUpdate() { if (m_updating++ == 0) m_tv.BeginUpdate(); }
        public void EndUpdate()
        {
            if (m_updating == 0) return;
            if (--m_updating == 0) { m_tv.EndUpdate(); EnsureData(); m_tv.Invalidate(); }
        }

        public void ExpandAll() { EnsureData(); foreach (UltraTreeNode n in m_nodes) n.ExpandAll(); }
        public void CollapseAll() { EnsureData(); foreach (UltraTreeNode n in m_nodes) n.CollapseAll(); }

        /// <summary>点（本控件坐标）所在行的节点</summary>
        public UltraTreeNode GetNodeFromPoint(Point _pt)
        {
            EnsureData();
            Point pt = ToInner(m_tv, _pt);
            if (pt.Y < 0 || pt.Y >= m_tv.ClientSize.Height || pt.X < 0) return null;
            TreeNode tn = m_tv.GetNodeAt(pt);
            if (tn == null)
            {
                for (tn = m_tv.TopNode; tn != null; tn = tn.NextVisibleNode)
                {
                    if (tn.Bounds.Top > pt.Y) { tn = null; break; }
                    if (pt.Y >= tn.Bounds.Top && pt.Y < tn.Bounds.Bottom) break;
                }
            }
            return NodeOf(tn);
        }
        public UltraTreeNode GetNodeFromPoint(int _x, int _y) { return GetNodeFromPoint(new Point(_x, _y)); }

        /// <summary>按键找节点（全部层级）</summary>
        public UltraTreeNode GetNodeByKey(string _key) { return AllNodes().FirstOrDefault(n => n.Key == _key); }

        #endregion

        #region 数据绑定

        /// <summary>数据源：DataTable、DataView 或 DataSet（取第一张表）</summary>
        public object DataSource
        {
            get { return m_dataSource; }
            // Any other kind of source, such as a plain list, leaves m_view null, so the rebuild
            // clears every node and the tree stays empty. In Infragistics, UltraTree can also bind
            // to other list sources. Relations to other tables in a DataSet are ignored here; only
            // a relation from the table to itself builds levels.
            set { m_dataSource = value; Bind(); }
        }

        private void Bind()
        {
            if (m_view != null) m_view.ListChanged -= View_ListChanged;
            DataTable table = m_dataSource as DataTable ?? (m_dataSource as DataView)?.Table ?? ((m_dataSource as DataSet)?.Tables.Count > 0 ? ((DataSet)m_dataSource).Tables[0] : null);
            m_view = m_dataSource as DataView ?? table?.DefaultView;
            m_relation = table?.ChildRelations.Cast<DataRelation>().FirstOrDefault(r => r.ChildTable == table);
            if (m_view != null) m_view.ListChanged += View_ListChanged;
            UltraTreeNodeColumnSet set = ColumnSettings.ColumnSets[0];
            if (table != null)
            {
                List<UltraTreeNodeColumn> cols = new List<UltraTreeNodeColumn>();
                foreach (DataColumn dc in table.Columns)
                {
                    UltraTreeNodeColumn col = set.Columns[dc.ColumnName] ?? new UltraTreeNodeColumn(dc.ColumnName) { m_set = set };
                    col.DataType = dc.DataType;
                    if (!string.IsNullOrEmpty(dc.Caption) && dc.Caption != dc.ColumnName) col.Text = dc.Caption;
                    cols.Add(col);
                }
                set.Columns.Set(cols);
            }
            else set.Columns.Set(new UltraTreeNodeColumn[0]);
            m_header.Visible = table != null;
            m_bDataDirty = true;
            EnsureData();
        }

        private void View_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (m_bRebuilding) return;
            if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0 && e.NewIndex < m_view.Count
                && (m_relation == null || e.PropertyDescriptor == null || !m_relation.ChildColumns.Any(c => c.ColumnName == e.PropertyDescriptor.Name)))
            {
                UltraTreeNode node;
                if (m_rowNodes.TryGetValue(m_view[e.NewIndex].Row, out node)) { UpdateBoundText(node); InvalidateNode(node); }
                return;
            }
            if (e.ListChangedType == ListChangedType.PropertyDescriptorChanged || e.ListChangedType == ListChangedType.PropertyDescriptorAdded
                || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted) { Bind(); return; }
            m_bDataDirty = true;
            if (IsUpdating) return;
            if (IsHandleCreated && !m_bRebuildPosted) { m_bRebuildPosted = true; BeginInvoke((Action)(() => { m_bRebuildPosted = false; EnsureData(); })); }
        }

        /// <summary>数据变化后重建节点（更新中推迟到 EndUpdate）</summary>
        internal void EnsureData()
        {
            if (!m_bDataDirty || m_bRebuilding || IsUpdating) return;
            m_bDataDirty = false;
            m_bRebuilding = true;
            try { RebuildFromData(); }
            finally { m_bRebuilding = false; }
        }

        private void RebuildFromData()
        {
            HashSet<DataRow> expanded = new HashSet<DataRow>(m_rowNodes.Where(kv => kv.Value.Expanded).Select(kv => kv.Key));
            HashSet<DataRow> selected = new HashSet<DataRow>(m_selected.List.Where(n => n.m_row != null).Select(n => n.m_row));
            DataRow activeRow = m_active?.m_row;
            m_tv.BeginUpdate();
            try
            {
                m_selected.List.Clear();
                m_active = m_pivot = null;
                m_nodes.Clear();
                m_rowNodes.Clear();
                if (m_view == null) return;
                HashSet<DataRow> done = new HashSet<DataRow>();
                foreach (DataRowView drv in m_view)
                {
                    DataRow row = drv.Row;
                    if (m_relation != null && row.GetParentRow(m_relation) != null) continue;
                    AddDataNode(m_nodes, row, done);
                }
                List<UltraTreeNode> all = AllNodes().ToList();
                foreach (UltraTreeNode n in all) if (expanded.Contains(n.m_row)) n.Expanded = true;
                foreach (UltraTreeNode n in all) InitializeDataNode?.Invoke(this, new InitializeDataNodeEventArgs(n, false));
                foreach (UltraTreeNode n in all) ApplyNodeLook(n);
                m_selected.List.AddRange(all.Where(n => selected.Contains(n.m_row)));
                m_active = all.FirstOrDefault(n => n.m_row == activeRow && activeRow != null);
            }
            finally { m_tv.EndUpdate(); }
            LayoutColumns();
            SyncNative();
        }

        private void AddDataNode(UltraTreeNodesCollection _coll, DataRow _row, HashSet<DataRow> _done)
        {
            if (!_done.Add(_row)) return;
            UltraTreeNode node = new UltraTreeNode();
            node.m_row = _row;
            foreach (UltraTreeNodeColumn col in ColumnSettings.ColumnSets[0].Columns) node.Cells.Add(new UltraTreeNodeCell(node, col));
            UpdateBoundText(node);
            m_rowNodes[_row] = node;
            _coll.Add(node);
            if (m_relation == null) return;
            foreach (DataRow child in _row.GetChildRows(m_relation))
                if (child.RowState != DataRowState.Deleted && child.RowState != DataRowState.Detached) AddDataNode(node.Nodes, child, _done);
        }

        private void UpdateBoundText(UltraTreeNode _node)
        {
            UltraTreeNodeColumn col = VisibleColumns.FirstOrDefault(c => c.DataType != typeof(bool)) ?? VisibleColumns.FirstOrDefault();
            if (col != null) _node.Text = _node.Cells[col].Text;
        }

        private IEnumerable<UltraTreeNodeColumn> VisibleColumns
        {
            get { return ColumnSettings.ColumnSets[0].Columns.Where(c => c.Visible); }
        }

        private bool ColumnMode { get { return m_view != null && VisibleColumns.Any(); } }

        /// <summary>按内容计算各可见列宽度，并刷新表头</summary>
        internal void LayoutColumns()
        {
            // 列模式自绘（图片也自己画），否则用 TreeView 的默认绘制和 ImageList
            TreeViewDrawMode mode = ColumnMode ? TreeViewDrawMode.OwnerDrawText : TreeViewDrawMode.Normal;
            if (m_tv.DrawMode != mode) m_tv.DrawMode = mode;
            ImageList il = ColumnMode || m_imageIndex.Count == 0 ? null : m_images;
            if (m_tv.ImageList != il) m_tv.ImageList = il;
            if (!ColumnMode) { m_header.Visible = false; m_tv.Invalidate(); return; }
            List<UltraTreeNodeColumn> cols = VisibleColumns.ToList();
            List<UltraTreeNode> all = AllNodes().ToList();
            foreach (UltraTreeNode n in all) UpdateBoundText(n);
            {
                Font font = m_tv.Font;
                for (int i = 0; i < cols.Count; i++)
                {
                    int w = TextRenderer.MeasureText(cols[i].Text, font).Width + 12;
                    foreach (UltraTreeNode n in all)
                    {
                        UltraTreeNodeCell cell = n.Cells[cols[i]];
                        int cw = cell.Value is bool ? 20 : TextRenderer.MeasureText(cell.Text, font).Width + 10;
                        if (cell.AppearanceOrNull?.GetImage() != null || (i == 0 && n.LeftImagesOrNull?.First != null)) cw += m_leftImagesSize.Width + 4;
                        if (i == 0) cw += m_tv.Indent * (n.Level + 1) + (m_tv.CheckBoxes ? 16 : 0) + 8;
                        w = Math.Max(w, Math.Min(cw, 400));
                    }
                    cols[i].Width = w;
                }
            }
            int total = cols.Sum(c => c.Width);
            if (ColumnSettings.AutoFitColumns == AutoFitColumns.ResizeAllColumns && total > 0 && total != m_tv.ClientSize.Width && m_tv.ClientSize.Width > 50)
            {
                double k = (double)m_tv.ClientSize.Width / total;
                foreach (UltraTreeNodeColumn c in cols) c.Width = Math.Max(20, (int)(c.Width * k));
            }
            m_header.Visible = true;
            m_header.Height = Font.Height + 8;
            m_header.Invalidate();
            m_tv.Invalidate();
        }

        /// <summary>可见列的起止横坐标（TreeView 坐标）</summary>
        private List<KeyValuePair<UltraTreeNodeColumn, Rectangle>> ColumnBounds(int _top, int _height)
        {
            List<KeyValuePair<UltraTreeNodeColumn, Rectangle>> lst = new List<KeyValuePair<UltraTreeNodeColumn, Rectangle>>();
            int x = 0;
            foreach (UltraTreeNodeColumn c in VisibleColumns) { lst.Add(new KeyValuePair<UltraTreeNodeColumn, Rectangle>(c, new Rectangle(x, _top, c.Width, _height))); x += c.Width; }
            return lst;
        }

        #endregion

        #region 节点挂接、外观

        internal IEnumerable<UltraTreeNode> AllNodes()
        {
            foreach (UltraTreeNode n in m_nodes.ToList())
            {
                yield return n;
                foreach (UltraTreeNode d in n.Descendants()) yield return d;
            }
        }

        internal static UltraTreeNode NodeOf(TreeNode _tn) { return _tn == null ? null : _tn.Tag as UltraTreeNode; }

        /// <summary>节点（及其子树）挂到树上：图标、勾选、颜色、展开</summary>
        internal void AttachNode(UltraTreeNode _node)
        {
            ApplyNodeLook(_node);
            _node.ApplyExpanded();
            if (_node.NodesOrNull != null) foreach (UltraTreeNode n in _node.NodesOrNull) AttachNode(n);
        }

        internal void DetachNode(UltraTreeNode _node)
        {
            List<UltraTreeNode> sub = new List<UltraTreeNode> { _node };
            sub.AddRange(_node.Descendants());
            if (m_selected.List.RemoveAll(sub.Contains) > 0) SyncNative();
            if (sub.Contains(m_active)) m_active = null;
            if (sub.Contains(m_pivot)) m_pivot = null;
        }

        private int ImageIndexOf(Image _img)
        {
            if (_img == null) return 0;
            int idx;
            if (!m_imageIndex.TryGetValue(_img, out idx))
            {
                m_images.Images.Add(_img); idx = m_images.Images.Count - 1; m_imageIndex[_img] = idx;
                if (m_tv.ImageList == null && !ColumnMode) m_tv.ImageList = m_images;
            }
            return idx;
        }

        /// <summary>把节点的图标、勾选框、颜色、字体用到 TreeNode</summary>
        internal void ApplyNodeLook(UltraTreeNode _node)
        {
            TreeNode tn = _node.m_tn;
            int img = ColumnMode ? 0 : ImageIndexOf(_node.LeftImagesOrNull?.First);
            if (tn.ImageIndex != img) { tn.ImageIndex = img; tn.SelectedImageIndex = img; }
            // Both CheckBox and OptionButton switch on TreeView.CheckBoxes. That property puts a
            // square check box on every node in the tree, not just this one, and nothing here ever
            // turns it off again. In Infragistics the style applies per node, and OptionButton
            // draws round option buttons.
            if (StyleOf(_node) == NodeStyle.CheckBox || StyleOf(_node) == NodeStyle.OptionButton) m_tv.CheckBoxes = true;
            SyncChecked(_node);
            bool sel = m_selected.List.Contains(_node) && m_tv.SelectedNode != tn;
            Appearance app = _node.OverrideOrNull?.NodeAppearanceOrNull ?? m_override?.NodeAppearanceOrNull;
            if (_node == m_active) app = _node.OverrideOrNull?.ActiveNodeAppearanceOrNull ?? m_override?.ActiveNodeAppearanceOrNull ?? app;
            tn.BackColor = sel ? SystemColors.Highlight : (app == null ? Color.Empty : app.BackColor);
            tn.ForeColor = sel ? SystemColors.HighlightText : (app == null ? Color.Empty : app.ForeColor);
            Font font = app?.FontData.CreateFont(m_tv.Font);
            if (font != null || tn.NodeFont != null) tn.NodeFont = font;
        }

        private NodeStyle StyleOf(UltraTreeNode _node)
        {
            if (_node.OverrideOrNull != null && _node.OverrideOrNull.NodeStyle != NodeStyle.Default) return _node.OverrideOrNull.NodeStyle;
            return m_override == null ? NodeStyle.Default : m_override.NodeStyle;
        }

        internal void SyncChecked(UltraTreeNode _node)
        {
            // Only Checked maps to a ticked TreeView box, so Indeterminate is shown the same as
            // Unchecked. In Infragistics an indeterminate node is drawn with its own tri-state
            // look.
            bool chk = _node.CheckedState == CheckState.Checked;
            if (_node.m_tn.Checked == chk) return;
            m_bSync = true;
            try { _node.m_tn.Checked = chk; } finally { m_bSync = false; }
        }

        internal void InvalidateNode(UltraTreeNode _node)
        {
            if (_node.m_tn.TreeView == m_tv && IsHandleCreated) m_tv.Invalidate(new Rectangle(0, _node.m_tn.Bounds.Y, m_tv.ClientSize.Width, _node.m_tn.Bounds.Height));
        }

        private void Override_Changed(object sender, EventArgs e)
        {
            if (m_override == null) return;
            if (m_override.NodeStyle == NodeStyle.CheckBox || m_override.NodeStyle == NodeStyle.OptionButton) m_tv.CheckBoxes = true;
            // 与 Infragistics 一样默认可改节点名（LabelEdit 为 Default 即可改）；节点自己设为 False 的在 BeforeLabelEdit 中拒绝
            m_tv.LabelEdit = m_override.LabelEdit != DefaultableBoolean.False;
            m_nodes.Resort();
            foreach (UltraTreeNode n in AllNodes()) ApplyNodeLook(n);
        }

        internal void OnNodeOverrideChanged(UltraTreeNode _node)
        {
            _node.NodesOrNull?.Resort();
            ApplyNodeLook(_node);
        }

        #endregion

        #region 选择

        private SelectType SelectTypeOf(UltraTreeNode _node)
        {
            SelectType t = _node?.OverrideOrNull?.SelectionType ?? SelectType.Default;
            if (t == SelectType.Default && m_override != null) t = m_override.SelectionType;
            // 不设选择方式的树可以多选（Ctrl/Shift）：只许单选的树都设了 Single
            return t == SelectType.Default ? SelectType.Extended : t;
        }

        private void SetActive(UltraTreeNode _node)
        {
            UltraTreeNode old = m_active;
            m_active = _node;
            if (old != null && old != _node) ApplyNodeLook(old);
            if (_node != null) ApplyNodeLook(_node);
        }

        private static bool IsExtended(SelectType _t) { return _t == SelectType.Extended || _t == SelectType.ExtendedAutoDrag; }

        /// <summary>node.Selected = … ：单选时替换选择，多选时加入/移出（不同 Nodes 集合的节点不同时选中，选别处的节点即替换）；触发 BeforeSelect/AfterSelect（SelectType.None 只挡用户点击，代码仍可选中）</summary>
        internal void SetNodeSelected(UltraTreeNode _node, bool _bSelect)
        {
            SelectType t = SelectTypeOf(_node);
            List<UltraTreeNode> lst;
            if (_bSelect) lst = IsExtended(t) ? m_selected.List.Where(n => n.m_parentColl == _node.m_parentColl).Concat(new[] { _node }).Distinct().ToList() : new List<UltraTreeNode> { _node };
            else lst = m_selected.List.Where(n => n != _node).ToList();
            if (_bSelect) { SetActive(_node); m_pivot = _node; }
            ChangeSelection(lst, true);
        }

        /// <summary>改变选择集合；_bFire 时先问 BeforeSelect（可取消）再发 AfterSelect</summary>
        internal bool ChangeSelection(List<UltraTreeNode> _new, bool _bFire)
        {
            if (_new.SequenceEqual(m_selected.List)) { SyncNative(); return true; }
            if (_bFire && BeforeSelect != null)
            {
                BeforeSelectEventArgs args = new BeforeSelectEventArgs(new SelectedNodesCollection(null, _new));
                BeforeSelect(this, args);
                if (args.Cancel) { SyncNative(); return false; }
            }
            List<UltraTreeNode> old = m_selected.List.ToList();
            m_selected.List.Clear();
            m_selected.List.AddRange(_new);
            SyncNative();
            foreach (UltraTreeNode n in old.Union(_new)) ApplyNodeLook(n);
            if (ColumnMode) m_tv.Invalidate();
            if (_bFire) AfterSelect?.Invoke(this, new SelectEventArgs(new SelectedNodesCollection(null, _new)));
            return true;
        }

        /// <summary>让 TreeView 的当前节点跟随选择</summary>
        private void SyncNative()
        {
            UltraTreeNode target = m_active != null && m_selected.List.Contains(m_active) ? m_active : m_selected.List.LastOrDefault();
            TreeNode tn = target != null && target.m_tn.TreeView == m_tv ? target.m_tn : null;
            if (m_tv.SelectedNode == tn) return;
            m_bSync = true;
            try { m_tv.SelectedNode = tn; } finally { m_bSync = false; }
            foreach (UltraTreeNode n in m_selected.List) ApplyNodeLook(n);
        }

        /// <summary>用户点击节点：Ctrl 切换、Shift 连选（多选时，只留与点击节点同一 Nodes 集合的），否则单选</summary>
        private void SelectByUser(UltraTreeNode _node, Keys _modifiers)
        {
            SelectType t = SelectTypeOf(_node);
            if (t == SelectType.None) { SyncNative(); return; }
            List<UltraTreeNode> lst;
            if (IsExtended(t) && (_modifiers & Keys.Control) != 0)
            {
                lst = m_selected.List.ToList();
                if (!lst.Remove(_node)) lst.Add(_node);
                m_pivot = _node;
            }
            else if (IsExtended(t) && (_modifiers & Keys.Shift) != 0 && m_pivot != null && m_pivot.m_tn.TreeView == m_tv)
            {
                List<UltraTreeNode> visible = new List<UltraTreeNode>();
                // The range is built only from nodes the TreeView currently shows, so descendants
                // of collapsed nodes are never included.
                // IncludeCollapsedDescendantsOnRangeSelection therefore has no effect here, unlike
                // in Infragistics.
                for (TreeNode tn = m_tv.Nodes.Count > 0 ? m_tv.Nodes[0] : null; tn != null; tn = tn.NextVisibleNode) visible.Add(NodeOf(tn));
                int a = visible.IndexOf(m_pivot), b = visible.IndexOf(_node);
                lst = a < 0 || b < 0 ? new List<UltraTreeNode> { _node } : visible.GetRange(Math.Min(a, b), Math.Abs(a - b) + 1);
            }
            else { lst = new List<UltraTreeNode> { _node }; m_pivot = _node; }
            lst = lst.Where(n => n.m_parentColl == _node.m_parentColl).ToList();
            SetActive(_node);
            ChangeSelection(lst, true);
        }

        private void Tv_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (m_bSync) return;
            if (SelectTypeOf(NodeOf(e.Node)) == SelectType.None) e.Cancel = true;
        }

        private void Tv_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // 鼠标点击的选择在 Tv_MouseDown 中处理；键盘移动在这里；TreeView 自己的选择（如获得焦点时）撤回
            if (m_bSync || e.Action == TreeViewAction.ByMouse || m_tv.MouseActing) return;
            UltraTreeNode node = NodeOf(e.Node);
            if (node != null && (e.Action == TreeViewAction.ByKeyboard || m_tv.KeyActing)) SelectByUser(node, ModifierKeys & Keys.Shift);
            else SyncNative();
        }

        private void Tv_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            TreeNode tn = m_tv.GetNodeAt(e.Location);
            UltraTreeNode node = NodeOf(tn);
            if (node == null)
            {
                node = GetNodeFromPoint(PointToClient(m_tv.PointToScreen(e.Location)));
                if (node == null || !ColumnMode) return;
                tn = node.m_tn;
            }
            int glyph = (m_tv.ImageList != null ? m_images.ImageSize.Width + 3 : 0) + (m_tv.CheckBoxes ? 16 : 0);
            if (e.X < tn.Bounds.Left - glyph) return;
            if (m_tv.CheckBoxes && e.X < tn.Bounds.Left - glyph + 16) return;
            if (ColumnMode && HitTest(PointToClient(m_tv.PointToScreen(e.Location))) is CheckEditorCheckBoxUIElement) return;
            SelectByUser(node, ModifierKeys);
        }

        private void Tv_ItemDrag(object sender, ItemDragEventArgs e)
        {
            SelectType t = SelectTypeOf(NodeOf(e.Item as TreeNode));
            if (t == SelectType.SingleAutoDrag || t == SelectType.ExtendedAutoDrag) SelectionDragStart?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region 勾选、编辑、滚动

        internal bool RaiseBeforeCheck(UltraTreeNode _node)
        {
            if (BeforeCheck == null) return true;
            CancelableNodeEventArgs args = new CancelableNodeEventArgs(_node);
            BeforeCheck(this, args);
            return !args.Cancel;
        }
        internal void RaiseAfterCheck(UltraTreeNode _node) { AfterCheck?.Invoke(this, new NodeEventArgs(_node)); }

        private void Tv_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (m_bSync) return;
            UltraTreeNode node = NodeOf(e.Node);
            if (node != null && !RaiseBeforeCheck(node)) e.Cancel = true;
        }

        private void Tv_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (m_bSync) return;
            UltraTreeNode node = NodeOf(e.Node);
            if (node == null) return;
            node.SetCheckStateFromUser(e.Node.Checked ? CheckState.Checked : CheckState.Unchecked);
            RaiseAfterCheck(node);
        }

        internal void BeginEditNode(UltraTreeNode _node)
        {
            if (_node.m_tn.TreeView != m_tv) return;
            m_tv.LabelEdit = true;
            if (IsHandleCreated) BeginInvoke((Action)(() => { if (_node.m_tn.TreeView == m_tv) _node.m_tn.BeginEdit(); }));
            else _node.m_tn.BeginEdit();
        }

        private void Tv_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            UltraTreeNode node = NodeOf(e.Node);
            if (node == null) return;
            if (e.Label != null) { e.CancelEdit = true; node.Text = e.Label; }
            m_tv.LabelEdit = m_override != null && m_override.LabelEdit != DefaultableBoolean.False;
            AfterLabelEdit?.Invoke(this, new NodeEventArgs(node));
        }

        /// <summary>顶端节点变了就发 Scroll</summary>
        internal void CheckScroll()
        {
            UltraTreeNode top = NodeOf(m_tv.TopNode);
            if (top == m_lastTop) return;
            bool first = m_lastTop == null;
            m_lastTop = top;
            if (!first) Scroll?.Invoke(this, new TreeScrollEventArgs(top));
        }

        #endregion

        #region 绘制与命中

        private void Tv_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            UltraTreeNode node = NodeOf(e.Node);
            if (!ColumnMode || node == null || e.Bounds.IsEmpty) { e.DrawDefault = true; return; }
            bool sel = m_selected.List.Contains(node);
            Appearance app = node.OverrideOrNull?.NodeAppearanceOrNull ?? m_override?.NodeAppearanceOrNull;
            Color back = sel ? SystemColors.Highlight : (app != null && !app.BackColor.IsEmpty ? app.BackColor : m_tv.BackColor);
            Color fore = sel ? SystemColors.HighlightText : (app != null && !app.ForeColor.IsEmpty ? app.ForeColor : m_tv.ForeColor);
            Font font = e.Node.NodeFont ?? m_tv.Font;
            Graphics g = e.Graphics;
            using (SolidBrush b = new SolidBrush(back)) g.FillRectangle(b, new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Max(1, m_tv.ClientSize.Width - e.Bounds.X), e.Bounds.Height));
            List<KeyValuePair<UltraTreeNodeColumn, Rectangle>> cols = ColumnBounds(e.Bounds.Y, e.Bounds.Height);
            for (int i = 0; i < cols.Count; i++)
            {
                Rectangle rc = cols[i].Value;
                if (i == 0) rc = new Rectangle(e.Bounds.X, rc.Y, Math.Max(0, rc.Right - e.Bounds.X), rc.Height);
                UltraTreeNodeCell cell = node.Cells[cols[i].Key];
                if (cell == null || rc.Width <= 0) continue;
                // Save/Restore instead of g.Clip: a Region left to the finalizer thread corrupts libgdiplus's heap under Mono
                System.Drawing.Drawing2D.GraphicsState state = g.Save();
                g.SetClip(rc);
                Appearance ca = cell.AppearanceOrNull;
                if (!sel && ca != null && !ca.BackColor.IsEmpty) using (SolidBrush b = new SolidBrush(ca.BackColor)) g.FillRectangle(b, rc);
                if (cell.Value is bool)
                    ControlPaint.DrawCheckBox(g, CheckBoxRect(rc), (bool)cell.Value ? ButtonState.Checked | ButtonState.Flat : ButtonState.Normal | ButtonState.Flat);
                else
                {
                    int x = rc.X + 2;
                    Image img = ca?.GetImage() ?? (i == 0 ? node.LeftImagesOrNull?.First : null);
                    if (img != null) { g.DrawImage(img, new Rectangle(x, rc.Y + (rc.Height - m_leftImagesSize.Height) / 2, m_leftImagesSize.Width, m_leftImagesSize.Height)); x += m_leftImagesSize.Width + 3; }
                    Color cf = !sel && ca != null && !ca.ForeColor.IsEmpty ? ca.ForeColor : fore;
                    TextRenderer.DrawText(g, cell.Text, font, new Rectangle(x, rc.Y, Math.Max(0, rc.Right - x - 2), rc.Height), cf,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
                }
                g.Restore(state);
            }
        }

        private static Rectangle CheckBoxRect(Rectangle _cell)
        {
            int s = Math.Min(13, _cell.Height - 2);
            return new Rectangle(_cell.X + (_cell.Width - s) / 2, _cell.Y + (_cell.Height - s) / 2, s, s);
        }

        /// <summary>坐标（本控件）→ 区域：勾选框、单元格或节点</summary>
        private UIElement HitTest(Point _pt)
        {
            UltraTreeNode node = GetNodeFromPoint(_pt);
            if (node == null) return null;
            Point pt = ToInner(m_tv, _pt);
            Rectangle b = node.m_tn.Bounds;
            Point off = PointToClient(m_tv.PointToScreen(Point.Empty));
            if (ColumnMode)
            {
                foreach (KeyValuePair<UltraTreeNodeColumn, Rectangle> kv in ColumnBounds(b.Y, b.Height))
                {
                    Rectangle rc = kv.Value;
                    if (kv.Key == VisibleColumns.First()) rc = new Rectangle(b.X, rc.Y, Math.Max(0, rc.Right - b.X), rc.Height);
                    if (!rc.Contains(pt)) continue;
                    UltraTreeNodeCell cell = node.Cells[kv.Key];
                    Rectangle rcOuter = new Rectangle(rc.X + off.X, rc.Y + off.Y, rc.Width, rc.Height);
                    if (cell.Value is bool && CheckBoxRect(rc).Contains(pt))
                    {
                        Rectangle cb = CheckBoxRect(rc);
                        return new CheckEditorCheckBoxUIElement(this, new Rectangle(cb.X + off.X, cb.Y + off.Y, cb.Width, cb.Height), cell);
                    }
                    return new UIElement(this, rcOuter, cell);
                }
            }
            if (m_tv.CheckBoxes)
            {
                int imgW = m_tv.ImageList == null ? 0 : m_images.ImageSize.Width + 3;
                Rectangle cb = new Rectangle(b.X - imgW - 16, b.Y, 16, b.Height);
                if (cb.Contains(pt)) return new CheckIndicatorUIElement(this, new Rectangle(cb.X + off.X, cb.Y + off.Y, cb.Width, cb.Height), node);
            }
            return new UIElement(this, new Rectangle(off.X, b.Y + off.Y, m_tv.ClientSize.Width, b.Height), node);
        }

        /// <summary>列标题条</summary>
        private class HeaderPanel : Control
        {
            private readonly UltraTree m_tree;
            public HeaderPanel(UltraTree _tree) { m_tree = _tree; SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true); }
            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(SystemColors.Control);
                foreach (KeyValuePair<UltraTreeNodeColumn, Rectangle> kv in m_tree.ColumnBounds(0, Height))
                {
                    Rectangle rc = kv.Value;
                    ControlPaint.DrawBorder3D(e.Graphics, rc, Border3DStyle.Etched, Border3DSide.Right | Border3DSide.Bottom);
                    TextRenderer.DrawText(e.Graphics, kv.Key.Text, Font, new Rectangle(rc.X + 4, rc.Y, rc.Width - 6, rc.Height), SystemColors.ControlText,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
                }
            }
        }

        /// <summary>内部 TreeView：双缓冲，滚动条消息后检查顶端节点，记下是否在处理鼠标按下</summary>
        private class InnerTreeView : TreeView
        {
            private readonly UltraTree m_owner;
            private int m_mouse;
            public InnerTreeView(UltraTree _owner) { m_owner = _owner; DoubleBuffered = true; }
            private int m_key;
            public bool MouseActing { get { return m_mouse > 0; } }
            public bool KeyActing { get { return m_key > 0; } }
            protected override void OnMouseDown(MouseEventArgs e) { m_mouse++; try { base.OnMouseDown(e); } finally { m_mouse--; } }
            protected override void OnKeyDown(KeyEventArgs e) { m_key++; try { base.OnKeyDown(e); } finally { m_key--; } }
            protected override void WndProc(ref Message m)
            {
                base.WndProc(ref m);
                if (m.Msg == 0x115 || m.Msg == 0x20A) m_owner.CheckScroll();
            }
        }

        #endregion
    }

}
