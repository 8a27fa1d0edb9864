/*
 * Wraps a BritezaUltraTree that shows a BritezaGraph, with each tree node's Tag holding its
 * BritezaGraphNode. Data comes in through Briteza_EventInitData, on RefreshTree or on the first
 * Load. In lazy mode it also comes through Briteza_EventQueryDataWithChildren when a node with a
 * placeholder child is first expanded. m_nodeSelect is the single selection this class tracks;
 * SelectTreeNode sets it while m_bInnerSelect is raised, so the AfterSelect handler does not
 * report the change a second time. LocationOnTree walks a key path by expanding nodes, which in
 * lazy mode pulls children on demand. An optional ObjectTreeCacheMgr saves tree state to a file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// 对象树：用 Briteza_EventInitData 取整棵树的数据（节点 Tag 为 BritezaGraphNode）。
    /// 按需加载时，没有读过子节点的节点第一次展开时用 Briteza_EventQueryDataWithChildren 取子节点；
    /// 对象属性 "*ExistSub" 为否的节点不能展开（没有这个属性的算能展开）。
    /// </summary>
    public class FormObjectTree : BritezaForm
    {
        #region 事件
        public delegate BritezaGraph delegateInitData();
        public delegate BritezaGraphNode delegateQueryDataWithChildren(UltraTreeNode _nodeTree);
        public delegate void delegateAction(UltraTreeNode _nodeTree);
        public delegate void delegateTree(UltraTreeNode _nodeTree);
        public delegate void delegateUltraTreeNode(UltraTreeNode _nodeTreeOld, UltraTreeNode _nodeTreeNew);
        public delegate BritezaContextMenuStrip delegateLoadMenu(IList<UltraTreeNode> _lstNodeTree);

        /// <summary>树的全部数据（根节点及已读的子节点）</summary>
        public event delegateInitData Briteza_EventInitData;
        /// <summary>按需加载：返回带子节点的节点数据</summary>
        public event delegateQueryDataWithChildren Briteza_EventQueryDataWithChildren;
        public event delegateAction Briteza_EventNodeDoubleClick;
        /// <summary>滚动后最上面的节点</summary>
        public event delegateTree Briteza_EventScroll;
        public event delegateTree Briteza_EventAfterExpand;
        public event delegateTree Briteza_EventAfterCollapse;
        /// <summary>选中的节点变了（旧节点，新节点）</summary>
        public event delegateUltraTreeNode Briteza_EventSelectChange;
        /// <summary>右键菜单：参数为选中的节点（空表示点在空白处）</summary>
        public event delegateLoadMenu Briteza_EventLoadMenu;
        #endregion

        private BritezaUltraTree m_tree;
        /// <summary>
        /// When false, no node gets a placeholder (because _IsExpandable requires lazy mode),
        /// BeforeExpand never loads, and FillTree expands everything.
        /// </summary>
        private bool m_bLazyLoad;
        /// <summary>
        /// This is the selection as this class sees it. It can differ from m_tree.SelectedNodes,
        /// because AfterSelect ignores multi-selections.
        /// </summary>
        private UltraTreeNode m_nodeSelect;
        /// <summary>
        /// True while code changes the selection, so _Tree_AfterSelect skips those changes.
        /// </summary>
        private bool m_bInnerSelect;
        private ObjectTreeCacheMgr m_cacheMgr;

        /// <param name="_sortTree">节点排序（null 按显示文本）</param>
        /// <param name="_strCacheFileNameWithoutExt">树缓存文件名（null 不用缓存）</param>
        /// <param name="_bLazyLoad">是否在展开时才读子节点</param>
        public FormObjectTree(IComparer _sortTree, string _strCacheFileNameWithoutExt, bool _bLazyLoad)
        {
            m_bLazyLoad = _bLazyLoad;
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            Text = "对象树";

            // HideSelection off keeps the selection visible when the tree loses focus. Extended
            // selection allows several nodes, and all of them are passed to the context menu.
            m_tree = new BritezaUltraTree { Dock = DockStyle.Fill, HideSelection = false };
            m_tree.Override.SelectionType = SelectType.Extended;
            // 对象树不在原处改名（没有改名的处理）
            m_tree.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.False;
            if (_sortTree != null)
            {
                m_tree.Override.SortComparer = _sortTree;
                m_tree.Override.Sort = SortType.Ascending;
            }
            m_tree.AfterSelect += _Tree_AfterSelect;
            m_tree.BeforeExpand += _Tree_BeforeExpand;
            m_tree.AfterExpand += (s, e) => Briteza_EventAfterExpand?.Invoke(e.TreeNode);
            m_tree.AfterCollapse += (s, e) => Briteza_EventAfterCollapse?.Invoke(e.TreeNode);
            m_tree.Scroll += (s, e) => Briteza_EventScroll?.Invoke(e.TopNode);
            m_tree.MouseDown += _Tree_MouseDown;
            m_tree.MouseDoubleClick += _Tree_MouseDoubleClick;
            Controls.Add(m_tree);
            // 显示（Load）时还没建树就取数据建树：文档选择等界面只订阅 Briteza_EventInitData，不另调 RefreshTree
            Load += (s, e) => { if (m_tree.Nodes.Count == 0) RefreshTree(); };

            // Without a cache file name, m_cacheMgr stays null and SaveTreeCache does nothing.
            if (!string.IsNullOrEmpty(_strCacheFileNameWithoutExt))
            {
                m_cacheMgr = new ObjectTreeCacheMgr(m_tree, _strCacheFileNameWithoutExt);
            }
        }

        #region 接口
        public BritezaUltraTree GetTree()
        {
            return m_tree;
        }

        public ObjectTreeCacheMgr GetCacheMgr()
        {
            return m_cacheMgr;
        }

        /// <summary>重新取数据建树；原选中的对象仍在树上时重新选中（不触发选中事件）</summary>
        public void RefreshTree()
        {
            // The selected object's key is read before FillTree clears the nodes, then used to
            // find the matching node in the new tree.
            string strSelectKey = GetCurSelectData()?.GetKeyString();
            // Without a subscriber the graph is null and the tree ends up empty.
            BritezaGraph graph = Briteza_EventInitData == null ? null : Briteza_EventInitData();
            FillTree(graph);
            if (strSelectKey != null)
            {
                UltraTreeNode node = BritezaUltraTreeHelper.GetAllNode(m_tree).FirstOrDefault(n =>
                    string.Equals((n.Tag as BritezaGraphNode)?.GetKeyString(), strSelectKey, StringComparison.OrdinalIgnoreCase));
                if (node != null)
                {
                    // Because the same object stays selected, no event is raised, but m_nodeSelect
                    // still moves to the new tree node.
                    SelectTreeNode(node, false);
                }
            }
        }

        /// <summary>用对象图建树：图里带了子节点的节点算已读过子节点</summary>
        public void FillTree(BritezaGraph _graph)
        {
            // BeginUpdate and EndUpdate in try/finally suspend painting during the rebuild and
            // restore it, including on the early return for a null graph.
            m_tree.BeginUpdate();
            try
            {
                m_tree.Nodes.Clear();
                // The old tree nodes are gone after Clear, so the tracked selection is dropped.
                m_nodeSelect = null;
                if (_graph == null)
                {
                    return;
                }
                foreach (BritezaGraphNode nodeRoot in _graph.roots.ToList())
                {
                    // Roots get no parent link; children get theirs in _AddGraphChildren.
                    nodeRoot.SetParentObjLink(null);
                    UltraTreeNode tn = BritezaUltraTreeHelper.AddRootNode(nodeRoot, m_tree, false);
                    // A root that came without children gets a placeholder only if it is
                    // expandable. A root with children is built out in full and expanded.
                    if (nodeRoot.children == null || nodeRoot.children.Count == 0)
                    {
                        if (_IsExpandable(nodeRoot))
                        {
                            AddLazyNode(tn);
                        }
                    }
                    else
                    {
                        _AddGraphChildren(tn, nodeRoot);
                        tn.Expanded = true;
                    }
                }
                if (!m_bLazyLoad)
                {
                    m_tree.ExpandAll();
                }
            }
            finally
            {
                m_tree.EndUpdate();
            }
        }

        public UltraTreeNode GetRootNode()
        {
            return m_tree.Nodes.Count > 0 ? m_tree.Nodes[0] : null;
        }

        public UltraTreeNode GetCurSelectNode()
        {
            return m_nodeSelect;
        }

        public BritezaGraphNode GetCurSelectData()
        {
            return m_nodeSelect == null ? null : m_nodeSelect.Tag as BritezaGraphNode;
        }

        /// <summary>选中节点（null 清空选择）；_bTriggerEvent 时选中的节点变了才发 Briteza_EventSelectChange</summary>
        public bool SelectTreeNode(UltraTreeNode _nodeTree, bool _bTriggerEvent)
        {
            m_bInnerSelect = true;
            try
            {
                m_tree.SelectedNodes.Clear();
                if (_nodeTree != null)
                {
                    _nodeTree.Selected = true;
                    _nodeTree.BringIntoView();
                }
            }
            finally
            {
                m_bInnerSelect = false;
            }
            // Returns false, with no event, when the node was already the tracked selection.
            if (m_nodeSelect == _nodeTree)
            {
                return false;
            }
            UltraTreeNode nodeOld = m_nodeSelect;
            m_nodeSelect = _nodeTree;
            if (_bTriggerEvent)
            {
                Briteza_EventSelectChange?.Invoke(nodeOld, _nodeTree);
            }
            return true;
        }

        /// <summary>滚动使节点成为最上面的节点</summary>
        public void ScrollTo(UltraTreeNode _nodeTree)
        {
            if (_nodeTree != null)
            {
                m_tree.TopNode = _nodeTree;
            }
        }

        /// <summary>为节点取右键菜单（没有订阅或不显示菜单时为 null）</summary>
        public BritezaContextMenuStrip On_Briteza_EventLoadMenu(IList<UltraTreeNode> _lstNodeTree)
        {
            // A null list becomes an empty one, which means the click was on blank space.
            return Briteza_EventLoadMenu == null ? null : Briteza_EventLoadMenu(_lstNodeTree ?? new List<UltraTreeNode>());
        }

        /// <summary>重新读节点的子节点（新建、删除、改名后刷新）</summary>
        public void RefreshTreeNode(UltraTreeNode _nodeTree)
        {
            // Placeholder nodes, and any node whose Tag is not a graph node, are skipped.
            if (_nodeTree == null || !(_nodeTree.Tag is BritezaGraphNode))
            {
                return;
            }
            BritezaUltraTreeHelper.TryFirstExpand(_nodeTree);
            // Children are re-queried even if the node was loaded before, then the node is
            // expanded.
            _LoadChildren(_nodeTree);
            _nodeTree.Expanded = true;
        }

        /// <summary>
        /// 按路径（根到叶，按对象键匹配）逐层展开定位，选中能走到的最深的节点（触发选中事件）并返回；
        /// 根都对不上时返回 null。_lstNotFound 为路径中没在树上找到的部分。
        /// </summary>
        public UltraTreeNode LocationOnTree(IList<BritezaGraphNode> _lstPathRoot2Leaf, out IList<BritezaGraphNode> _lstNotFound)
        {
            return LocationOnTree(_lstPathRoot2Leaf, out _lstNotFound, true);
        }

        /// <param name="_bSelectWhenPartial">路径没有全部找到时是否也选中走到的节点</param>
        public UltraTreeNode LocationOnTree(IList<BritezaGraphNode> _lstPathRoot2Leaf, out IList<BritezaGraphNode> _lstNotFound, bool _bSelectWhenPartial)
        {
            _lstNotFound = new List<BritezaGraphNode>();
            UltraTreeNode nodeFound = null;
            int i = 0;
            // i survives the loop: after a break it points at the first unmatched path element,
            // which the second loop collects. For example, path [A, B, C] with A and B found gives
            // nodeFound B and a not-found list of [C].
            for (; _lstPathRoot2Leaf != null && i < _lstPathRoot2Leaf.Count; i++)
            {
                IEnumerable<UltraTreeNode> nodes;
                if (nodeFound == null)
                {
                    nodes = m_tree.Nodes.Cast<UltraTreeNode>();
                }
                else
                {
                    // 展开时按需读取子节点
                    nodeFound.Expanded = true;
                    nodes = nodeFound.Nodes.Cast<UltraTreeNode>();
                }
                string strKey = _lstPathRoot2Leaf[i].GetKeyString();
                UltraTreeNode nodeChild = nodes.FirstOrDefault(n =>
                    string.Equals((n.Tag as BritezaGraphNode)?.GetKeyString(), strKey, StringComparison.OrdinalIgnoreCase));
                // The fallback through the roots with id 0 is tried only at the top level, when no
                // root matched directly.
                if (nodeChild == null && nodeFound == null)
                {
                    // 服务器给出的位置从顶层对象开始，树上的顶层对象挂在 id 为 0 的虚根（如“产品大类”“通用文档”）之下
                    foreach (UltraTreeNode nodeRoot in m_tree.Nodes.Cast<UltraTreeNode>().Where(n => (n.Tag as BritezaGraphNode)?.entity?.id == 0))
                    {
                        nodeRoot.Expanded = true;
                        nodeChild = nodeRoot.Nodes.Cast<UltraTreeNode>().FirstOrDefault(n =>
                            string.Equals((n.Tag as BritezaGraphNode)?.GetKeyString(), strKey, StringComparison.OrdinalIgnoreCase));
                        if (nodeChild != null)
                        {
                            break;
                        }
                    }
                }
                if (nodeChild == null)
                {
                    break;
                }
                nodeFound = nodeChild;
            }
            for (; _lstPathRoot2Leaf != null && i < _lstPathRoot2Leaf.Count; i++)
            {
                _lstNotFound.Add(_lstPathRoot2Leaf[i]);
            }
            // The deepest matched node is returned even when it is not selected.
            if (nodeFound != null && (_bSelectWhenPartial || _lstNotFound.Count == 0))
            {
                SelectTreeNode(nodeFound, true);
            }
            return nodeFound;
        }

        /// <summary>树上对象键相同的节点更新对象属性和显示</summary>
        public void UpdateTreeNodeData(BritezaGraphNode _node)
        {
            if (_node == null || _node.entity == null)
            {
                return;
            }
            foreach (UltraTreeNode tn in BritezaUltraTreeHelper.GetAllNode(m_tree))
            {
                BritezaGraphNode data = tn.Tag as BritezaGraphNode;
                // The passed node itself is skipped. Every other tree node with the same key,
                // ignoring case, has the properties merged by AppendProp and its label rebuilt.
                if (data != null && data.entity != null && data != _node &&
                    string.Equals(data.GetKeyString(), _node.GetKeyString(), StringComparison.OrdinalIgnoreCase))
                {
                    data.entity.AppendProp(_node.entity.properties, true);
                    tn.Text = new BritezaObjectRef(data.entity).GetLabel();
                }
            }
        }

        /// <summary>关闭时保存树缓存</summary>
        public void SaveTreeCache()
        {
            m_cacheMgr?.SaveTreeCache();
        }
        #endregion

        #region 建树
        private bool _IsExpandable(BritezaGraphNode _node)
        {
            return m_bLazyLoad && ObjectTreeCacheMgr.IsExpandable(_node);
        }

        /// <summary>图里已带子节点的：子节点直接建出，这个节点不再按需读取</summary>
        private void _AddGraphChildren(UltraTreeNode _nodeTree, BritezaGraphNode _node)
        {
            // Children are copied to a list before the loop. Each child is linked to its parent
            // and built recursively, and it gets a placeholder only if it came without children
            // and is expandable.
            foreach (BritezaGraphNode child in (_node.children ?? new List<BritezaGraphNode>()).ToList())
            {
                child.SetParentObjLink(_node);
                bool bHasChild = child.children != null && child.children.Count > 0;
                UltraTreeNode tnChild = BritezaUltraTreeHelper.AddChildNode(child, _nodeTree, !bHasChild && _IsExpandable(child), false);
                _AddGraphChildren(tnChild, child);
            }
        }

        /// <summary>用 Briteza_EventQueryDataWithChildren 重新读节点的子节点</summary>
        private void _LoadChildren(UltraTreeNode _nodeTree)
        {
            // Nothing happens without a graph node in Tag or without a subscriber. The query runs
            // before BeginUpdate, so painting is not suspended while the data is fetched.
            BritezaGraphNode node = _nodeTree.Tag as BritezaGraphNode;
            if (node == null || Briteza_EventQueryDataWithChildren == null)
            {
                return;
            }
            BritezaGraphNode nodeWithChildren = Briteza_EventQueryDataWithChildren(_nodeTree);
            m_tree.BeginUpdate();
            try
            {
                // A selection under this node would vanish when the old children are cleared, so
                // the selection first moves to this node and listeners are told.
                if (m_nodeSelect != null && _IsDescendant(m_nodeSelect, _nodeTree))
                {
                    SelectTreeNode(_nodeTree, true);
                }
                _nodeTree.Nodes.Clear();
                // The graph node's children are replaced by exactly the newly read ones. Each
                // child gets an empty children list, so only one level is loaded and deeper levels
                // wait for their own expansion.
                node.children = new List<BritezaGraphNode>();
                // A null query result gives no children.
                foreach (BritezaGraphNode child in (nodeWithChildren == null ? new List<BritezaGraphNode>() : nodeWithChildren.children.ToList()))
                {
                    child.children = new List<BritezaGraphNode>();
                    node.AddChildNode(child);
                    BritezaUltraTreeHelper.AddChildNode(child, _nodeTree, _IsExpandable(child), false);
                }
            }
            finally
            {
                m_tree.EndUpdate();
            }
        }

        /// <summary>给节点挂上按需加载的占位子节点（第一次展开时由 TryFirstExpand 去掉）</summary>
        internal static void AddLazyNode(UltraTreeNode _nodeTree)
        {
            _nodeTree.Nodes.Add(new UltraTreeNode(BritezaUltraTreeHelper.LazyNodeKey, ""));
        }

        private static bool _IsDescendant(UltraTreeNode _node, UltraTreeNode _nodeAncestor)
        {
            // The walk starts at the parent, so a node is not its own descendant.
            for (UltraTreeNode n = _node.Parent; n != null; n = n.Parent)
            {
                if (n == _nodeAncestor)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 树事件
        private void _Tree_BeforeExpand(object sender, CancelableNodeEventArgs e)
        {
            try
            {
                // Children load only in lazy mode and only when TryFirstExpand reports a first
                // expansion. Errors are shown, and the cursor is reset in finally.
                if (m_bLazyLoad && BritezaUltraTreeHelper.TryFirstExpand(e.TreeNode))
                {
                    Cursor = Cursors.WaitCursor;
                    _LoadChildren(e.TreeNode);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void _Tree_AfterSelect(object sender, SelectEventArgs e)
        {
            // Skips changes made by SelectTreeNode and any change that does not leave exactly one
            // newly selected node, so m_nodeSelect stays as it was.
            if (m_bInnerSelect || e.NewSelections.Count != 1)
            {
                return;
            }
            try
            {
                UltraTreeNode node = e.NewSelections[0];
                if (node != m_nodeSelect)
                {
                    UltraTreeNode nodeOld = m_nodeSelect;
                    m_nodeSelect = node;
                    Briteza_EventSelectChange?.Invoke(nodeOld, node);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _Tree_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            try
            {
                // Right-clicking an unselected node selects it alone first and raises the
                // selection event, so the menu acts on what was clicked. Right-clicking a node
                // that is already selected keeps the multi-selection.
                UltraTreeNode node = m_tree.GetNodeFromPoint(e.X, e.Y);
                if (node != null && !node.Selected)
                {
                    SelectTreeNode(node, true);
                }
                List<UltraTreeNode> lstNode = new List<UltraTreeNode>();
                // A click on blank space gives an empty list.
                if (node != null)
                {
                    lstNode.AddRange(m_tree.SelectedNodes.Cast<UltraTreeNode>());
                }
                // The menu is rebuilt on every right mouse press; null means no menu is shown.
                m_tree.ContextMenuStrip = On_Briteza_EventLoadMenu(lstNode);
            }
            catch (Exception ex)
            {
                // The menu is cleared on error so that a menu built for an earlier click does not
                // appear.
                m_tree.ContextMenuStrip = null;
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _Tree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTreeNode node = m_tree.GetNodeFromPoint(e.X, e.Y);
                // Nodes without a graph node in Tag, such as placeholders, raise no double-click
                // event.
                if (node != null && node.Tag is BritezaGraphNode)
                {
                    Briteza_EventNodeDoubleClick?.Invoke(node);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion
    }
}
