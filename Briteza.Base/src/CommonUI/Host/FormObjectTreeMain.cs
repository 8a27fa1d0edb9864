/*
 * Hosts a three-pane view: an object tree on the left, an association tab area at the top right
 * and a property tab area at the bottom right. Each pane is driven by hooks that subclasses
 * override. OnLoad builds everything once: it reads the tree settings and cache counts from hooks,
 * creates the tree and both tabs, and wires their events. It then fills the tree from its cache or
 * the backend and shows pages for the selected node. Tree selection flows through _ShowObjectUI
 * into both tabs, and selection inside the area tab drives the property tab. The public methods
 * require OnLoad to have run, and Dispose saves the tree cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Infragistics.Win.UltraWinTree;

namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// 对象树主界面（Ribbon 内嵌页签）：左边对象树，右上为选中树节点的关联区对象页（Virtual_GetObjectUICfg_Area），
    /// 右下为属性区对象页（Virtual_GetObjectUICfg_Prop；关联区中选中了一个对象时显示该对象的属性页）。
    /// 子类提供树数据、子节点查询、右键菜单和对象页配置。
    /// </summary>
    public class FormObjectTreeMain : BritezaFormInUltralTab
    {
        #region 成员
        /// <summary>Ribbon 按钮配置的参数（由打开界面的一方在显示前设置）</summary>
        public IList<string> m_lstParam = new List<string>();
        /// <summary>右键菜单名的扩展后缀（客户端额外扩展的菜单；空为不扩展）</summary>
        public string m_strMenuExtendName = "";

        /// <summary>
        /// Stays null until OnLoad builds it, and _CheckLoaded uses that null to reject calls made
        /// before the form is loaded.
        /// </summary>
        protected FormObjectTree m_frmObjectTree;
        /// <summary>
        /// Created with the first count from VirtualDefault_InitCacheUINum, the one for tree nodes;
        /// m_frmPropTab gets the second.
        /// </summary>
        private FormObjectAssociationTab m_frmAreaTab;
        private FormObjectAssociationTab m_frmPropTab;
        private SplitContainer m_splitMain;
        private SplitContainer m_splitRight;
        /// <summary>
        /// Makes OnLoad build the tree and tabs once per instance, even if OnLoad runs again.
        /// </summary>
        private bool m_bLoaded;
        #endregion

        /// <summary>
        /// Only the two nested split containers are built here: the tree goes into
        /// m_splitMain.Panel1 and the tabs into both m_splitRight panels later, in OnLoad.
        /// </summary>
        public FormObjectTreeMain()
        {
            m_splitMain = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Vertical };
            m_splitRight = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            m_splitMain.Panel2.Controls.Add(m_splitRight);
            Controls.Add(m_splitMain);
        }

        #region 子类重载
        /// <summary>树的初始数据（根节点及预读的子节点）</summary>
        protected virtual BritezaGraph Virtual_InitObjectTreeData()
        {
            return new BritezaGraph();
        }

        /// <summary>查询节点的子节点：返回带子节点的节点</summary>
        protected virtual BritezaGraphNode Virtual_QueryObjectTreeNodeDataWithChildren(BritezaGraphNode _nodeData)
        {
            return new BritezaGraphNode(_nodeData);
        }

        /// <summary>树节点的右键菜单（空表表示点在空白处）；返回 null 不显示菜单</summary>
        protected virtual BritezaContextMenuStrip Virtual_LoadTreeMenu(IList<UltraTreeNode> _lstTreeNode)
        {
            return null;
        }

        /// <summary>关联区对象页配置（SysObjectUICfg 行）；null 为不显示</summary>
        protected virtual IList<BritezaObject> Virtual_GetObjectUICfg_Area(BritezaGraphNode _nodeData)
        {
            return null;
        }

        /// <summary>属性区对象页配置（SysObjectUICfg 行）；null 为不显示</summary>
        protected virtual IList<BritezaObject> Virtual_GetObjectUICfg_Prop(BritezaGraphNode _nodeData)
        {
            return null;
        }

        /// <summary>关联区、属性区各自最多留着的对象页组数</summary>
        protected virtual void VirtualDefault_InitCacheUINum(out int _nMaxTreeNodeUICacheNum, out int _nMaxObjectAreaUICacheNum)
        {
            // Each tab keeps at most 10 page groups unless a subclass overrides this.
            _nMaxTreeNodeUICacheNum = 10;
            _nMaxObjectAreaUICacheNum = 10;
        }

        /// <summary>树节点排序和树缓存文件名（null 为不用缓存）</summary>
        protected virtual void VirtualDefault_InitTreeEnvironment(out IComparer _sortTree, out string _strCacheFileNameWithoutExt)
        {
            _sortTree = null;
            _strCacheFileNameWithoutExt = null;
        }

        /// <summary>用缓存建树前刷新缓存中的数据；返回 null 时不用缓存</summary>
        protected virtual BritezaTreeCache VirtualDefault_TreeCacheReload(BritezaTreeCache _tcCurrent)
        {
            return _tcCurrent;
        }

        /// <summary>为树节点新建对象页组前重新读节点数据；返回 false 时不显示</summary>
        protected virtual bool VirtualDefault_ReloadTreeDataWhenTriggerNewTabPage(BritezaGraphNode _nodeData)
        {
            return true;
        }

        /// <summary>选中树节点时的查看权限；没有权限返回 false 并给出提示</summary>
        protected virtual bool VirtualDefault_CheckObjViewRight(UltraTreeNode _treeNodeCurSelect, out string _strNoRightMsg)
        {
            _strNoRightMsg = "";
            return true;
        }

        /// <summary>双击树节点：执行该节点右键菜单的双击项</summary>
        protected virtual void Virtual_ObjectTreeDoubleClick(UltraTreeNode _treeNode)
        {
            // The menu comes from raising the tree's load-menu event, which OnLoad routes to
            // Virtual_LoadTreeMenu, so a subclass that builds no menu or no double-click item
            // makes double-clicking do nothing.
            BritezaContextMenuStrip menu = m_frmObjectTree.On_Briteza_EventLoadMenu(new List<UltraTreeNode> { _treeNode });
            if (menu != null && menu.DoubleItem != null)
            {
                menu.DoubleItem.DoClickAction();
            }
        }
        #endregion

        #region 接口
        /// <summary>对象树（右键菜单的第一个参数）</summary>
        public FormObjectTree GetTreeControl()
        {
            _CheckLoaded();
            return m_frmObjectTree;
        }

        /// <summary>关联区</summary>
        public FormObjectAssociationTab GetTabControl()
        {
            _CheckLoaded();
            return m_frmAreaTab;
        }

        /// <summary>重新读树；丢掉已建的对象页，原选中的对象仍在树上时重新显示它</summary>
        public void TreeRefresh()
        {
            _CheckLoaded();
            // Pages are closed first, so both tabs rebuild from the freshly read tree when
            // _ShowObjectUI runs for whatever node is selected afterwards; a null selection hides
            // both tabs.
            CloseAllTabPage();
            m_frmObjectTree.RefreshTree();
            _ShowObjectUI(m_frmObjectTree.GetCurSelectNode());
        }

        /// <summary>关闭全部对象页</summary>
        public void CloseAllTabPage()
        {
            _CheckLoaded();
            m_frmAreaTab.CloseAll();
            m_frmPropTab.CloseAll();
        }

        /// <summary>
        /// 定位：按树路径（根到叶）逐层展开选中，再让关联区对象页定位对象路径（根到叶，可为空）。
        /// 树路径中的文件夹在树上找不到时报错。
        /// </summary>
        public void LocationObject(IList<BritezaGraphNode> _lstNodeTreePath, IList<BritezaGraphNode> _lstNodeObjPath)
        {
            _CheckLoaded();
            IList<BritezaGraphNode> lstNotFound;
            UltraTreeNode node = m_frmObjectTree.LocationOnTree(_lstNodeTreePath, out lstNotFound, false);
            // The call fails when nothing matched or any path element went unmatched; the message
            // names the first unmatched node by key and "name" property.
            if (node == null || lstNotFound.Count > 0)
            {
                // When no node matched but lstNotFound is empty, the brackets in the message stay
                // empty.
                BritezaGraphNode nodeMiss = lstNotFound.Count > 0 ? lstNotFound[0] : null;
                throw new ITMException(emErrorCodeLevel.Warning, string.Format("定位数据[{0}]在树上无法匹配,请刷新树重试!",
                    nodeMiss == null ? "" : nodeMiss.entity.GetKeyString() + ":" + nodeMiss.entity.GetPropVal("name")));
            }
            m_frmObjectTree.GetTree().Focus();
            // The object path is searched only when it has elements; a failed search names the
            // reached tree node's text and the name of the path's last element.
            if (_lstNodeObjPath != null && _lstNodeObjPath.Count > 0 && !m_frmAreaTab.DoLocation(_lstNodeObjPath))
            {
                throw new ITMException(emErrorCodeLevel.Warning, string.Format("已定位到[{0}]，但在其界面中没有找到[{1}]！",
                    node.Text, _lstNodeObjPath.Last().entity.GetPropVal("name")));
            }
        }
        #endregion

        #region 建界面
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // In the designer nothing is built, so m_frmObjectTree stays null and every public
            // method throws.
            if (m_bLoaded || DesignMode)
            {
                return;
            }
            // The flag is set before the try, so a failure partway through is not retried on a
            // later OnLoad.
            m_bLoaded = true;
            try
            {
                IComparer sort;
                string strCacheName;
                int nTreeCache, nAreaCache;
                VirtualDefault_InitTreeEnvironment(out sort, out strCacheName);
                VirtualDefault_InitCacheUINum(out nTreeCache, out nAreaCache);

                m_frmObjectTree = new FormObjectTree(sort, strCacheName, true);
                m_frmObjectTree.Briteza_EventInitData += () => Virtual_InitObjectTreeData();
                // A tree node whose Tag is not a BritezaGraphNode reaches the hook as null.
                m_frmObjectTree.Briteza_EventQueryDataWithChildren += tn => Virtual_QueryObjectTreeNodeDataWithChildren(tn.Tag as BritezaGraphNode);
                m_frmObjectTree.Briteza_EventLoadMenu += lst => Virtual_LoadTreeMenu(lst);
                m_frmObjectTree.Briteza_EventNodeDoubleClick += tn => Virtual_ObjectTreeDoubleClick(tn);
                // Only the newly selected node is used; the previous one is ignored.
                m_frmObjectTree.Briteza_EventSelectChange += (o, n) => _ShowObjectUI(n);
                m_splitMain.Panel1.Controls.Add(m_frmObjectTree);

                m_frmAreaTab = new FormObjectAssociationTab(nTreeCache);
                m_frmPropTab = new FormObjectAssociationTab(nAreaCache);
                foreach (FormObjectAssociationTab tab in new[] { m_frmAreaTab, m_frmPropTab })
                {
                    tab.Briteza_EventSelectChanged += _Tab_SelectChanged;
                    // A deletion reported by either tab closes that object's page in the property
                    // tab only.
                    tab.Briteza_EventObjectDeleted += (t, n) => m_frmPropTab.CloseObjectUI(n);
                    tab.Briteza_EventObjectRefreshMemory += _Tab_ObjectRefreshMemory;
                    // A null list counts as empty, and each node is handled like a single
                    // refresh-memory event.
                    tab.Briteza_EventRefreshNodes += (t, l) => { foreach (BritezaGraphNode n in l ?? new List<BritezaGraphNode>()) _Tab_ObjectRefreshMemory(t, n); };
                    tab.Briteza_EventDocLocation += _Tab_DocLocation;
                    tab.Briteza_EventRefreshAll += _Tab_RefreshAll;
                }
                m_splitRight.Panel1.Controls.Add(m_frmAreaTab);
                m_splitRight.Panel2.Controls.Add(m_frmPropTab);
                m_frmAreaTab.Visible = true;
                m_frmPropTab.Visible = true;
                // The tree gets a quarter of the width and the area tab three fifths of the right
                // side's height; for example, a width of 800 puts the splitter at 200, if that is
                // within range.
                SetSplitterDistance(m_splitMain, m_splitMain.Width / 4);
                SetSplitterDistance(m_splitRight, m_splitRight.Height * 3 / 5);

                // The tree is filled before it is made visible, so its own Load finds the data
                // already there.
                _LoadTree();
                // 建好树再显示：树的 Load 不再另取数据
                m_frmObjectTree.Visible = true;
                _ShowObjectUI(m_frmObjectTree.GetCurSelectNode());
            }
            catch (Exception ex)
            {
                // The error is only shown, so the form may stay partly built with m_bLoaded
                // already true.
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>有树缓存时先按缓存建树，否则从后台读</summary>
        private void _LoadTree()
        {
            // Without a cache manager, cache stays null and the tree is read from the backend.
            ObjectTreeCacheMgr cacheMgr = m_frmObjectTree.GetCacheMgr();
            BritezaTreeCache cache = cacheMgr == null ? null : cacheMgr.LoadCacheData();
            if (cache != null)
            {
                // 虚拟节点（id 为 0）后台重读不到，重读后补回它们缓存的属性（如根节点名称）
                Dictionary<string, Dictionary<string, string>> dctVirtual = cache.GetAllNodes()
                    .Where(n => n.data != null && n.data.entity != null && n.data.entity.id == 0)
                    .GroupBy(n => n.data.GetKeyString(), StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => new Dictionary<string, string>(g.First().data.entity.properties), StringComparer.OrdinalIgnoreCase);
                try
                {
                    // The hook may return null, which skips the cache and falls back to
                    // RefreshTree.
                    cache = VirtualDefault_TreeCacheReload(cache);
                    foreach (BritezaTreeCacheNode node in cache == null ? new List<BritezaTreeCacheNode>() : cache.GetAllNodes())
                    {
                        Dictionary<string, string> props;
                        // Only id-0 nodes whose key was captured before the reload get their saved
                        // properties back.
                        if (node.data != null && node.data.entity != null && node.data.entity.id == 0 && dctVirtual.TryGetValue(node.data.GetKeyString(), out props))
                        {
                            node.data.entity.AppendProp(props, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed reload is reported and then treated like having no cache.
                    BritezaFormMessage.Show(this, ex);
                    cache = null;
                }
            }
            // A cache with no roots also falls back to a backend read.
            if (cache != null && cache.roots.Count > 0)
            {
                cacheMgr.FillTree_ByCache(cache);
                // The first node that the cache left selected is re-selected, so its pages can be
                // shown after OnLoad makes the tree visible.
                UltraTreeNode nodeSelect = m_frmObjectTree.GetTree().SelectedNodes.Cast<UltraTreeNode>().FirstOrDefault();
                m_frmObjectTree.SelectTreeNode(nodeSelect, false);
            }
            else
            {
                m_frmObjectTree.RefreshTree();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The cache is saved only during a real dispose and only when OnLoad built the tree
            // and it is not yet disposed.
            if (disposing && m_frmObjectTree != null && !m_frmObjectTree.IsDisposed)
            {
                try
                {
                    m_frmObjectTree.SaveTreeCache();
                }
                catch (Exception)
                {
                    // 关闭时写不了缓存不影响关闭，下次从后台读树
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>分隔条位置（超出当前大小允许的范围时不改）</summary>
        internal static void SetSplitterDistance(SplitContainer _split, int _nDistance)
        {
            // The allowed range is Panel1MinSize up to the size minus Panel2MinSize and
            // SplitterWidth; for example, width 800 with minimums 25 and a 4-pixel splitter
            // accepts 25 to 771, and values outside it are skipped.
            int nSize = _split.Orientation == Orientation.Vertical ? _split.Width : _split.Height;
            if (_nDistance >= _split.Panel1MinSize && _nDistance <= nSize - _split.Panel2MinSize - _split.SplitterWidth)
            {
                _split.SplitterDistance = _nDistance;
            }
        }

        private void _CheckLoaded()
        {
            if (m_frmObjectTree == null)
            {
                throw new ITMException(emErrorCodeLevel.Warning, "界面尚未打开！");
            }
        }
        #endregion

        #region 显示对象页
        private void _ShowObjectUI(UltraTreeNode _nodeTree)
        {
            try
            {
                // The wait cursor is reset in the finally block on every path, including the early
                // returns.
                Cursor = Cursors.WaitCursor;
                BritezaGraphNode node = _nodeTree == null ? null : _nodeTree.Tag as BritezaGraphNode;
                // Both tabs are hidden when nothing is selected or the node carries no graph data.
                if (node == null)
                {
                    m_frmAreaTab.HideObjectUI();
                    m_frmPropTab.HideObjectUI();
                    return;
                }
                string strMsg;
                // A denied view hides both tabs and shows the subclass's message as a warning.
                if (!VirtualDefault_CheckObjViewRight(_nodeTree, out strMsg))
                {
                    m_frmAreaTab.HideObjectUI();
                    m_frmPropTab.HideObjectUI();
                    BritezaFormMessage.Show(this, strMsg, emMessageType.Warning);
                    return;
                }
                // The reload hook runs only when the area tab has no page group for this node yet;
                // if it returns false, the method returns and both tabs stay as they were.
                if (!m_frmAreaTab.HasObjectUI(node))
                {
                    if (!VirtualDefault_ReloadTreeDataWhenTriggerNewTabPage(node))
                    {
                        return;
                    }
                    // After the reload, the node's label is rebuilt from the entity, so the tree
                    // shows the reloaded data.
                    _nodeTree.Text = new Briteza.Base.ObjectRef.BritezaObjectRef(node.entity).GetLabel();
                }
                // A root tree node has no parent, so its pages get a null parent.
                BritezaGraphNode nodeParent = _nodeTree.Parent == null ? null : _nodeTree.Parent.Tag as BritezaGraphNode;
                m_frmAreaTab.ShowObjectUI(node, nodeParent, Virtual_GetObjectUICfg_Area(node));
                m_frmPropTab.ShowObjectUI(node, nodeParent, Virtual_GetObjectUICfg_Prop(node));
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

        /// <summary>关联区选中一个对象时属性区显示它，否则显示树节点的属性页</summary>
        private void _Tab_SelectChanged(FormObjectAssociationTab _frmTab, BritezaGraphNode _nodeOwner, IList<BritezaGraphNode> _lstNode)
        {
            // Only the area tab drives the property tab; selection changes inside the property tab
            // are ignored.
            if (_frmTab != m_frmAreaTab)
            {
                return;
            }
            try
            {
                // Exactly one selected object with an entity is shown, with the area's owner as
                // its parent; an empty or multiple selection falls back to the tree node's own
                // property pages.
                if (_lstNode.Count == 1 && _lstNode[0] != null && _lstNode[0].entity != null)
                {
                    m_frmPropTab.ShowObjectUI(_lstNode[0], _nodeOwner, Virtual_GetObjectUICfg_Prop(_lstNode[0]));
                }
                else
                {
                    UltraTreeNode nodeTree = m_frmObjectTree.GetCurSelectNode();
                    BritezaGraphNode node = nodeTree == null ? null : nodeTree.Tag as BritezaGraphNode;
                    m_frmPropTab.ShowObjectUI(node, nodeTree?.Parent?.Tag as BritezaGraphNode, node == null ? null : Virtual_GetObjectUICfg_Prop(node));
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>对象页改了对象：另一区的同一对象和树节点随之更新</summary>
        private void _Tab_ObjectRefreshMemory(FormObjectAssociationTab _frmTab, BritezaGraphNode _node)
        {
            if (_node == null)
            {
                return;
            }
            (_frmTab == m_frmAreaTab ? m_frmPropTab : m_frmAreaTab).SyncMemory(_node);
            m_frmObjectTree.UpdateTreeNodeData(_node);
        }

        /// <summary>对象页要求定位（当前对象到根）：树上能走到哪里走到哪里，其余交给关联区对象页</summary>
        private void _Tab_DocLocation(FormObjectAssociationTab _frmTab, IList<BritezaGraphNode> _lstNodeCur2Root)
        {
            try
            {
                if (_lstNodeCur2Root == null || _lstNodeCur2Root.Count == 0)
                {
                    return;
                }
                IList<BritezaGraphNode> lstNotFound;
                // The path arrives current-to-root and is reversed to root-to-leaf for the tree;
                // the part the tree could not reach is returned in lstNotFound.
                if (m_frmObjectTree.LocationOnTree(_lstNodeCur2Root.Reverse().ToList(), out lstNotFound) == null)
                {
                    throw new ITMException(emErrorCodeLevel.Warning, "对象不在当前树上，无法定位！");
                }
                // Only the unreached remainder is handed to the area tab, and the error names its
                // last element.
                if (lstNotFound.Count > 0 && !m_frmAreaTab.DoLocation(lstNotFound))
                {
                    throw new ITMException(emErrorCodeLevel.Warning, string.Format("没有找到[{0}]！", lstNotFound.Last().entity.GetPropVal("name")));
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>对象页要求整体刷新：重读父对象在树上的子节点，当前对象页重新加载</summary>
        private void _Tab_RefreshAll(FormObjectAssociationTab _frmTab, BritezaGraphNode _nodeParent)
        {
            try
            {
                if (_nodeParent != null)
                {
                    // The parent is found by a linear scan of all tree nodes, matching keys
                    // case-insensitively and taking the first match; a parent not on the tree
                    // skips the node refresh.
                    UltraTreeNode nodeTree = BritezaUltraTreeHelper.GetAllNode(m_frmObjectTree.GetTree()).FirstOrDefault(n =>
                        string.Equals((n.Tag as BritezaGraphNode)?.GetKeyString(), _nodeParent.GetKeyString(), StringComparison.OrdinalIgnoreCase));
                    if (nodeTree != null)
                    {
                        m_frmObjectTree.RefreshTreeNode(nodeTree);
                    }
                }
                // The requesting tab reloads its current page even when the parent was null or not
                // found.
                _frmTab.RefreshCurObjectUI();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion
    }
}
