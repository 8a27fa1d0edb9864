/*
 * Embeds a tabbed set of object pages that are built from configuration rows, and shows the
 * selected object or objects in them. ShowUIPage filters the incoming nodes and gathers the
 * default group's rows. For a single node it also gathers the specific group's rows. It then
 * reuses the current ObjectUIPageSet when its config key still matches, or disposes it and builds
 * a new one. Data is handed to the set before the previously active tab is reselected and shown.
 * Events raised by the pages come back through the IObjectUIPageHost members and are forwarded as
 * this form's public events, with the remembered inner name or parent node added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;

namespace Briteza.Base.CommonUI
{
    /// <summary>
    /// 对象属性页区：按内部名称（SysObjectUICfg.InnerName，如 "PDM_ObjProp_文档"）取配置行，
    /// 反射建出对象页，放在页签里显示选中的对象。同一组配置换对象时复用已建的页，只换数据。
    /// 同前缀的 "_Default" 组（如 "PDM_ObjProp_Default"）总排在前面。
    /// </summary>
    public class FormObjectUIMgr : BritezaForm, IObjectUIPageHost
    {
        #region 事件
        public delegate void DelegateRefreshJnodes(IList<BritezaGraphNode> _lstJnode, string _strObjUIInnerName);
        public delegate void DelegateReturnBackLocation(Form _form);
        public delegate void DelegateIgnoreFormContextMenuStrip();
        public delegate void DelegateDocLocation(IList<BritezaGraphNode> _lstJnodeCur2Root);
        public delegate void DelegateRefreshAll(BritezaGraphNode _jnodeParent);

        /// <summary>对象页改了对象：宿主刷新树或列表中的这些对象（附带对象页组的内部名称）</summary>
        public event DelegateRefreshJnodes Briteza_EventRefreshJnodes;
        /// <summary>弹出为独立窗口的属性区要回到原位置</summary>
        public event DelegateReturnBackLocation Briteza_EventReturnBackLocation;
        /// <summary>属性区成为独立窗口，宿主不要再给它显示自己的右键菜单</summary>
        public event DelegateIgnoreFormContextMenuStrip Briteza_EventIgnoreFormContextMenuStrip;
        /// <summary>对象页要求在宿主的树上定位（当前对象到根）</summary>
        public event DelegateDocLocation Briteza_EventDocLocation;
        /// <summary>对象页要求宿主整体刷新父对象</summary>
        public event DelegateRefreshAll Briteza_EventRefreshAll;
        #endregion

        /// <summary>
        /// Current page set; null before the first call, after an empty ShowUIPage, or after
        /// CloseUI matched a shown object.
        /// </summary>
        private ObjectUIPageSet m_pageSet;
        private string m_strInnerName = "";
        /// <summary>
        /// Derived only when the incoming name has an underscore after index 0, so a name without
        /// one keeps the default group from the previous call.
        /// </summary>
        private string m_strDefaultInnerName = "";
        private IList<BritezaGraphNode> m_lstNode;
        private BritezaGraphNode m_nodeParent;

        public FormObjectUIMgr()
        {
            // Starts as an embedded child that fills its container; OnPageReturnBack restores
            // these same settings.
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            Text = "对象属性";
            Visible = true;
        }

        #region 接口
        public void ShowUIPage(BritezaGraphNode _nodeData, BritezaGraphNode _nodeParent, string _strInnerName)
        {
            // A null node becomes a null list, which the main overload treats as a request to
            // clear.
            ShowUIPage(_nodeData == null ? null : new List<BritezaGraphNode> { _nodeData }, _nodeParent, _strInnerName);
        }

        /// <summary>
        /// 显示对象的属性页；对象为空时清空。多个对象时只显示 "_Default" 组，页拿到第一个对象和整个列表。
        /// </summary>
        public void ShowUIPage(IList<BritezaGraphNode> _lstNode, BritezaGraphNode _nodeParent, string _strInnerName = "", BritezaObject _objSnapshot = null)
        {
            // Nodes without an entity are dropped first, so a list holding only such nodes clears
            // the pages just like an empty one.
            _lstNode = _lstNode?.Where(o => o != null && o.entity != null).ToList();
            if (_lstNode == null || _lstNode.Count == 0)
            {
                _ClearPages();
                return;
            }
            _strInnerName = _strInnerName ?? "";
            if (_strInnerName.Length > 0 && _strInnerName.LastIndexOf('_') > 0)
            {
                // Everything after the last underscore is replaced, e.g. "A_B_C" gives
                // "A_B_Default". LastIndexOf must be above 0, so "_X" leaves the default name
                // unchanged.
                m_strDefaultInnerName = _strInnerName.Substring(0, _strInnerName.LastIndexOf('_')) + "_Default";
            }

            // Default rows go first so their tabs come before the specific group's tabs.
            List<BritezaObject> lstCfg = new List<BritezaObject>(ObjectUIPage.QueryCfg(m_strDefaultInnerName));
            // With several nodes, or when the caller asks for the default group itself, only the
            // default rows are used; this also keeps the same rows from being added twice.
            if (_lstNode.Count == 1 && !string.Equals(_strInnerName, m_strDefaultInnerName, StringComparison.OrdinalIgnoreCase))
            {
                lstCfg.AddRange(ObjectUIPage.QueryCfg(_strInnerName));
            }

            // Read before any rebuild so the tab the user had open can be selected again on the
            // new or reused set.
            string strActiveName = m_pageSet == null ? null : m_pageSet.GetActiveTabName();
            // The same key means the same rows, so the existing pages are kept and only get new
            // data. Otherwise the old set is disposed before its replacement's tab control is
            // added.
            if (m_pageSet == null || m_pageSet.m_strCfgKey != ObjectUIPageSet.GetCfgKey(lstCfg))
            {
                _ClearPages();
                m_pageSet = new ObjectUIPageSet(lstCfg, this);
                Controls.Add(m_pageSet.m_tabControl);
            }
            m_strInnerName = _strInnerName;
            m_lstNode = _lstNode;
            m_nodeParent = _nodeParent;
            // Data is set before the tab is selected and shown; the first node is the page's main
            // object and the full list goes along.
            m_pageSet.SetData(_lstNode[0], _lstNode, _nodeParent, _objSnapshot);
            m_pageSet.SelectTabByCfgName(strActiveName);
            m_pageSet.ShowActive();
        }

        /// <summary>正在显示的对象被关闭（删除、页签关闭）时清空属性页</summary>
        public void CloseUI(BritezaGraphNode _nodeData)
        {
            if (_nodeData != null)
            {
                CloseUI(new List<BritezaGraphNode> { _nodeData });
            }
        }

        public void CloseUI(IList<BritezaGraphNode> _lstNode)
        {
            if (m_lstNode == null || _lstNode == null)
            {
                return;
            }
            // Keys compare case-insensitively. If any shown node matches any closed node, the
            // whole area is cleared, e.g. showing A and B and closing B clears both.
            HashSet<string> setKey = new HashSet<string>(_lstNode.Where(o => o != null).Select(o => o.GetKeyString()), StringComparer.OrdinalIgnoreCase);
            if (m_lstNode.Any(o => setKey.Contains(o.GetKeyString())))
            {
                _ClearPages();
            }
        }

        /// <summary>当前页立即重新加载，其余页下次选中时加载</summary>
        public void RefreshAllPage()
        {
            m_pageSet?.ReloadAll();
        }
        #endregion

        private void _ClearPages()
        {
            if (m_pageSet != null)
            {
                m_pageSet.Dispose();
                m_pageSet = null;
            }
            m_lstNode = null;
            m_nodeParent = null;
        }

        #region 对象页事件
        void IObjectUIPageHost.OnPageSelectChanged(ObjectUIPage _page, IList<BritezaGraphNode> _lstNode, IList<object> _lstParam)
        {
        }

        void IObjectUIPageHost.OnPageObjectDeleted(ObjectUIPage _page, BritezaGraphNode _node)
        {
            // A deletion refreshes the parent passed with the shown objects, not the deleted node.
            Briteza_EventRefreshAll?.Invoke(m_nodeParent);
        }

        void IObjectUIPageHost.OnPageObjectRefreshMemory(ObjectUIPage _page, BritezaGraphNode _node)
        {
            // The page that changed the object already shows the new state, so only the other
            // pages are synced. Then the host is told, with the current inner name.
            foreach (ObjectUIPage page in m_pageSet == null ? new List<ObjectUIPage>() : m_pageSet.m_lstPage)
            {
                if (page != _page)
                {
                    page.SyncMemory(_node);
                }
            }
            Briteza_EventRefreshJnodes?.Invoke(new List<BritezaGraphNode> { _node }, m_strInnerName);
        }

        void IObjectUIPageHost.OnPageRefreshNodes(ObjectUIPage _page, IList<BritezaGraphNode> _lstNode)
        {
            Briteza_EventRefreshJnodes?.Invoke(_lstNode, m_strInnerName);
        }

        void IObjectUIPageHost.OnPageDocLocation(ObjectUIPage _page, IList<BritezaGraphNode> _lstNodeCur2Root)
        {
            Briteza_EventDocLocation?.Invoke(_lstNodeCur2Root);
        }

        void IObjectUIPageHost.OnPageRefreshAll(ObjectUIPage _page, BritezaGraphNode _nodeParent)
        {
            // A page that gives no parent falls back to the parent remembered from ShowUIPage.
            Briteza_EventRefreshAll?.Invoke(_nodeParent ?? m_nodeParent);
        }

        void IObjectUIPageHost.OnPageIgnoreContextMenu(ObjectUIPage _page)
        {
            Briteza_EventIgnoreFormContextMenuStrip?.Invoke();
        }

        void IObjectUIPageHost.OnPageReturnBack(ObjectUIPage _page)
        {
            // 弹出为独立窗口的属性区回到宿主里
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            // The host handler runs while the form is still hidden; the form becomes visible only
            // after that.
            Briteza_EventReturnBackLocation?.Invoke(this);
            Visible = true;
        }

        Form IObjectUIPageHost.GetFatherForm()
        {
            return this;
        }
        #endregion
    }
}
