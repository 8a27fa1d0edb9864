/*
 * Keeps a most-recently-used cache of per-object page sets and shows at most one of them.
 * ShowObjectUI finds or builds the set for a node, moves it to the end of m_lstSet, disposes sets
 * from the front while the count is over the limit, and hides all the others. Sets are matched by
 * the node's key string, ignoring case, and a cached set is rebuilt when its config key differs.
 * The active tab name is carried from set to set, so switching objects tries to reopen the same
 * tab. As the page host, it turns page callbacks into its own events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;

namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// 对象树主界面右边的对象页区：每个对象一组对象页（按配置行反射创建，页签显示），
    /// 最近显示过的若干组留着（切回时不重建、不重新加载），超出数目时丢掉最早的一组。
    /// </summary>
    public class FormObjectAssociationTab : BritezaForm, IObjectUIPageHost
    {
        #region 事件
        public delegate void DelegateSelectChanged(FormObjectAssociationTab _frmTab, BritezaGraphNode _nodeOwner, IList<BritezaGraphNode> _lstNode);
        public delegate void DelegateNode(FormObjectAssociationTab _frmTab, BritezaGraphNode _node);
        public delegate void DelegateNodes(FormObjectAssociationTab _frmTab, IList<BritezaGraphNode> _lstNode);

        /// <summary>对象页中选中的对象变了（_nodeOwner 为这组页的对象）</summary>
        public event DelegateSelectChanged Briteza_EventSelectChanged;
        /// <summary>对象页中的对象被删除或移走</summary>
        public event DelegateNode Briteza_EventObjectDeleted;
        /// <summary>对象页改了对象的内存数据</summary>
        public event DelegateNode Briteza_EventObjectRefreshMemory;
        /// <summary>对象页要求刷新这些对象</summary>
        public event DelegateNodes Briteza_EventRefreshNodes;
        /// <summary>对象页要求定位（当前对象到根）</summary>
        public event DelegateNodes Briteza_EventDocLocation;
        /// <summary>对象页要求整体刷新父对象</summary>
        public event DelegateNode Briteza_EventRefreshAll;
        #endregion

        /// <summary>
        /// The constructor clamps this to at least 1, so the set just shown at the end of the list
        /// is never evicted by the limit.
        /// </summary>
        private int m_nMaxCacheNum;
        /// <summary>缓存的对象页组，最近显示的在最后</summary>
        private List<ObjectUIPageSet> m_lstSet = new List<ObjectUIPageSet>();
        private ObjectUIPageSet m_setCur;
        /// <summary>
        /// Updated whenever a set stops being current, and used to select the same tab in a newly
        /// built set. The ?? keeps the old name when a set has no active tab.
        /// </summary>
        private string m_strLastTabName;

        public FormObjectAssociationTab(int _nMaxCacheNum)
        {
            m_nMaxCacheNum = Math.Max(1, _nMaxCacheNum);
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            Text = "对象界面";
        }

        #region 接口
        /// <summary>对象的页组是否已建好（在缓存里）</summary>
        public bool HasObjectUI(BritezaGraphNode _node)
        {
            return _FindSet(_node) != null;
        }

        /// <summary>
        /// 显示对象的页组：缓存里有且配置没变就直接切过去，否则按配置新建。配置为空时什么也不显示。
        /// </summary>
        public void ShowObjectUI(BritezaGraphNode _node, BritezaGraphNode _nodeParent, IList<BritezaObject> _lstCfg)
        {
            // Only enabled config rows count. If none remain, or the node has no entity, the area
            // is hidden instead of showing an empty tab control.
            IList<BritezaObject> lstCfg = ObjectUIPage.FilterEnable(_lstCfg);
            if (_node == null || _node.entity == null || lstCfg.Count == 0)
            {
                HideObjectUI();
                return;
            }
            if (m_setCur != null)
            {
                // The outgoing set's tab name is saved before switching, so a newly built set can
                // open the same tab.
                m_strLastTabName = m_setCur.GetActiveTabName() ?? m_strLastTabName;
            }
            ObjectUIPageSet set = _FindSet(_node);
            // If the config changed since the set was built, the stale set is disposed and
            // rebuilt.
            if (set != null && set.m_strCfgKey != ObjectUIPageSet.GetCfgKey(lstCfg))
            {
                _RemoveSet(set);
                set = null;
            }
            if (set == null)
            {
                set = new ObjectUIPageSet(lstCfg, this);
                set.SetData(_node, null, _nodeParent, null);
                // 先放进界面再选页签：选中时显示的对象页要先经过它的 Load（如建树的列）再加载
                Controls.Add(set.m_tabControl);
                set.SelectTabByCfgName(m_strLastTabName);
            }
            // Remove then Add moves the set to the end, marking it most recently used; for a new
            // set the Remove does nothing.
            m_lstSet.Remove(set);
            m_lstSet.Add(set);
            // Example with a limit of 3 and sets A, B, C cached: showing D gives A, B, C, D, then
            // A is disposed.
            while (m_lstSet.Count > m_nMaxCacheNum)
            {
                _RemoveSet(m_lstSet[0]);
            }
            // Only the shown set stays visible. The others keep their controls and loaded data, so
            // switching back needs no reload.
            foreach (ObjectUIPageSet other in m_lstSet)
            {
                other.m_tabControl.Visible = other == set;
            }
            m_setCur = set;
            set.m_tabControl.BringToFront();
            set.ShowActive();
        }

        /// <summary>不显示任何页组（缓存保留）</summary>
        public void HideObjectUI()
        {
            if (m_setCur != null)
            {
                m_strLastTabName = m_setCur.GetActiveTabName() ?? m_strLastTabName;
                m_setCur.m_tabControl.Visible = false;
            }
            m_setCur = null;
        }

        /// <summary>当前显示的对象</summary>
        public BritezaGraphNode GetCurNodeData()
        {
            return m_setCur == null ? null : m_setCur.m_nodeData;
        }

        /// <summary>
        /// 执行对象当前页签的右键菜单项。_strMenuItemName 为菜单项名称，或 "菜单名:菜单项;菜单名:菜单项" 形式（由对象页挑出自己的菜单）。
        /// </summary>
        public void InvokeContextMenuItem(BritezaGraphNode _node, string _strMenuItemName, IList<string> _lstParam)
        {
            // A null node means the set currently shown; otherwise the node's cached set is used,
            // even if it is not on screen.
            ObjectUIPageSet set = _node == null ? m_setCur : _FindSet(_node);
            if (set == null)
            {
                throw new ITMException(emErrorCodeLevel.Warning, "请先选中对象，打开它的界面后再操作！");
            }
            ObjectUIPage page = set.GetActivePage();
            if (page == null || page.m_frmBase == null)
            {
                throw new ITMException(emErrorCodeLevel.Warning, "当前界面不支持该操作！");
            }
            IList<string> lstMenuNameAndItemName = null;
            // Only text containing ':' is split on ';'. For example, "A:x;B:y" gives ["A:x",
            // "B:y"], while a plain item name leaves the list null.
            if (_strMenuItemName != null && _strMenuItemName.Contains(":"))
            {
                lstMenuNameAndItemName = _strMenuItemName.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            // A null parameter list is passed on as an empty one.
            page.m_frmBase.InvokeContextMenuItem(_strMenuItemName, _lstParam ?? new List<string>(), lstMenuNameAndItemName);
        }

        /// <summary>让当前页组的对象页依次定位路径（根到叶）的叶子对象；找到时切到那一页并返回 true</summary>
        public bool DoLocation(IList<BritezaGraphNode> _lstPathRoot2Leaf)
        {
            if (m_setCur == null || _lstPathRoot2Leaf == null || _lstPathRoot2Leaf.Count == 0)
            {
                return false;
            }
            ObjectUIPage pageActive = m_setCur.GetActivePage();
            // OrderBy is stable, so the active page is asked first and the other pages keep their
            // order.
            List<ObjectUIPage> lstPage = m_setCur.m_lstPage.OrderBy(p => p == pageActive ? 0 : 1).ToList();
            foreach (ObjectUIPage page in lstPage)
            {
                if (page.DoLocation(_lstPathRoot2Leaf))
                {
                    // Tabs are tied to their pages through Tag.
                    m_setCur.m_tabControl.SelectedTab = m_setCur.m_tabControl.Tabs.First(t => t.Tag == page);
                    m_setCur.ShowActive();
                    return true;
                }
            }
            return false;
        }

        /// <summary>当前页组重新加载</summary>
        public void RefreshCurObjectUI()
        {
            m_setCur?.ReloadAll();
        }

        /// <summary>缓存里显示这个对象的页组丢掉（对象被删除等）</summary>
        public void CloseObjectUI(BritezaGraphNode _node)
        {
            ObjectUIPageSet set = _FindSet(_node);
            if (set != null)
            {
                _RemoveSet(set);
            }
        }

        /// <summary>关闭全部页组</summary>
        public void CloseAll()
        {
            // ToList copies the list because _RemoveSet removes entries from m_lstSet during the
            // loop.
            foreach (ObjectUIPageSet set in m_lstSet.ToList())
            {
                _RemoveSet(set);
            }
        }

        /// <summary>所有页组中显示这个对象的页随内存数据刷新（_frmExcept 除外）</summary>
        public void SyncMemory(BritezaGraphNode _node, Form _frmExcept = null)
        {
            foreach (ObjectUIPage page in m_lstSet.SelectMany(s => s.m_lstPage))
            {
                // Pages showing the node, and every page with an m_frmBase, are synced, except the
                // page whose form raised the change. Each page's error is shown on its own form
                // and does not stop the remaining pages.
                if (page.m_form != _frmExcept && (page.IsShowing(_node) || page.m_frmBase != null))
                {
                    try
                    {
                        page.SyncMemory(_node);
                    }
                    catch (Exception ex)
                    {
                        BritezaFormMessage.Show(page.m_form, ex);
                    }
                }
            }
        }
        #endregion

        private ObjectUIPageSet _FindSet(BritezaGraphNode _node)
        {
            if (_node == null)
            {
                return null;
            }
            string strKey = _node.GetKeyString();
            // Keys are compared ignoring case, so "P-1" and "p-1" map to the same set.
            return m_lstSet.FirstOrDefault(s => string.Equals(s.m_nodeData.GetKeyString(), strKey, StringComparison.OrdinalIgnoreCase));
        }

        private void _RemoveSet(ObjectUIPageSet _set)
        {
            // Removing the current set first saves its tab name and clears m_setCur, so nothing
            // keeps pointing at a disposed set.
            if (_set == m_setCur)
            {
                m_strLastTabName = m_setCur.GetActiveTabName() ?? m_strLastTabName;
                m_setCur = null;
            }
            m_lstSet.Remove(_set);
            _set.Dispose();
        }

        private ObjectUIPageSet _SetOf(ObjectUIPage _page)
        {
            // Pages are found by reference. The result is null when no cached set holds the page,
            // for example after its set was removed.
            return m_lstSet.FirstOrDefault(s => s.m_lstPage.Contains(_page));
        }

        #region 对象页事件
        void IObjectUIPageHost.OnPageSelectChanged(ObjectUIPage _page, IList<BritezaGraphNode> _lstNode, IList<object> _lstParam)
        {
            // The owner node is null if the page's set is no longer cached, and a null selection
            // list is passed as an empty one.
            Briteza_EventSelectChanged?.Invoke(this, _SetOf(_page)?.m_nodeData, _lstNode ?? new List<BritezaGraphNode>());
        }

        void IObjectUIPageHost.OnPageObjectDeleted(ObjectUIPage _page, BritezaGraphNode _node)
        {
            Briteza_EventObjectDeleted?.Invoke(this, _node);
        }

        void IObjectUIPageHost.OnPageObjectRefreshMemory(ObjectUIPage _page, BritezaGraphNode _node)
        {
            // The other pages are synced first, skipping the page that changed the data, and then
            // listeners are told.
            SyncMemory(_node, _page.m_form);
            Briteza_EventObjectRefreshMemory?.Invoke(this, _node);
        }

        void IObjectUIPageHost.OnPageRefreshNodes(ObjectUIPage _page, IList<BritezaGraphNode> _lstNode)
        {
            Briteza_EventRefreshNodes?.Invoke(this, _lstNode);
        }

        void IObjectUIPageHost.OnPageDocLocation(ObjectUIPage _page, IList<BritezaGraphNode> _lstNodeCur2Root)
        {
            Briteza_EventDocLocation?.Invoke(this, _lstNodeCur2Root);
        }

        void IObjectUIPageHost.OnPageRefreshAll(ObjectUIPage _page, BritezaGraphNode _nodeParent)
        {
            Briteza_EventRefreshAll?.Invoke(this, _nodeParent);
        }

        /// <summary>
        /// This host ignores these two callbacks.
        /// </summary>
        void IObjectUIPageHost.OnPageIgnoreContextMenu(ObjectUIPage _page)
        {
        }

        void IObjectUIPageHost.OnPageReturnBack(ObjectUIPage _page)
        {
        }

        /// <summary>
        /// Pages use this form as their parent form.
        /// </summary>
        Form IObjectUIPageHost.GetFatherForm()
        {
            return this;
        }
        #endregion
    }
}
