/*
 * Hosts a set of closable outer tabs, one per folder node, each holding a child tab control whose
 * pages are detail-area forms created by reflection from configuration. ShowUI finds or creates a
 * folder's tab through a dictionary keyed by the node's lowercased entity key, and the current
 * outer tab and its active child tab are cached in fields that the tab-change handlers reset. The
 * refresh, locate and selection queries all reach the forms through the current outer tab's child
 * tab control. Events from the child forms, and outer tab switches and closes, are raised again as
 * this form's own events. The dictionary is created in the Load handler, so tabs can be opened
 * only after the form has loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using System.Reflection;
using System.IO;
using System.Linq;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Shared;

using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.FormsEx;
using Briteza.Base.CommonUI;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.CommonDataInfo;

using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.Global;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Pdm.CommonDataInfo;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// 对象文件夹关联界面
    /// </summary>
    public class FormFolderAssociation : BritezaFormInUltralTab
    {
        /// <summary>
        /// 节点文件夹的tab，根据文件夹的_key键值进行存储
        /// </summary>
        IDictionary<string, UltraTab> m_dicKeyFolderTabPage;
        /// <summary>
        /// Outer tab control with one closable tab per folder node, keyed "tab_" plus the
        /// lowercased entity key, with the node stored in the tab's Tag.
        /// </summary>
        UltraTabControl m_tabFolder;
        /// <summary>
        /// 当前选择对象的子节点,大类
        /// </summary>
        UltraTab m_curTabPageFolder;
        /// <summary>
        /// 当前选择对象的子节点,小类
        /// </summary>
        UltraTab m_curTabPageFolderDetail;
        /// <summary>
        /// Folder node of the outer tab under the last right click, or null when the click was on
        /// the header strip but not on a tab; read by the "close all but this" menu item.
        /// </summary>
        BritezaGraphNode m_jnodeFolderOfSelectTab;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuTab;
        private System.Windows.Forms.ToolStripMenuItem 关闭所有标签ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 关闭除ToolStripMenuItem;

        /// <summary>
        /// 选择改变触发
        /// </summary>
        public delegate void DeleagateSelectChanged(IList<BritezaGraphNode> _lstJnode, BritezaGraphNode _jnodeParent);
        /// <summary>
        /// Relayed unchanged from any detail form's selection-changed event.
        /// </summary>
        public event DeleagateSelectChanged Briteza_EventSelectChanged;

        /// <summary>
        /// 大类选择改变 触发
        /// </summary>
        public delegate void DelegateFolderTabChanged(BritezaGraphNode _nodeFolderData);
        /// <summary>
        /// Raised on a user switch of outer tab, on any child tab switch, and when a detail form
        /// reports it became active; the argument is a folder node.
        /// </summary>
        public event DelegateFolderTabChanged Briteza_EventFolderTabChanged;

        /// <summary>
        /// tab关闭触发(文件夹)
        /// </summary>
        public delegate void DelegateTabClosed(BritezaGraphNode _nodeData);
        /// <summary>
        /// Raised after an outer tab is closed, with its node, or with null when the tab's Tag held
        /// no node.
        /// </summary>
        public event DelegateTabClosed Briteza_EventTabClosed;
        
        /// <summary>
        /// 触发刷新文件夹
        /// </summary>
        public delegate void DelegateRefreshFolder(BritezaGraphNode _jnode);
        /// <summary>
        /// Raised by the two context-menu commands after they close tabs: with null after closing
        /// all, with the kept folder after closing the others.
        /// </summary>
        public event DelegateRefreshFolder Briteza_EventRefreshFolder;

        /// <summary>
        /// Relayed unchanged from a detail form's refresh-other-folder event.
        /// </summary>
        public delegate void DelegateRefreshOtherFolder(BritezaGraphNode _jnode);
        public event DelegateRefreshOtherFolder Briteza_EventRefreshOtherFolder;

        #region 对外接口
        /// <summary>
        /// Builds a borderless, non-top-level form that fills its host, then adds the outer tab
        /// control; the tab dictionary is still null until Load runs.
        /// </summary>
        public FormFolderAssociation()
        {
            InitializeComponent();

            // A Form must have TopLevel false before it can be added as a child control of another
            // container.
            this.TopLevel = false;
            this.Dock = DockStyle.Fill;
            this.Visible = true;

            _InitTabControl();
        }

        #region 重写从基类继承过来的方法
        /// <summary>
        /// 刷新,在进入UI的时候显示
        /// </summary>
        public override void Refresh()
        {
            // Errors from the refresh are shown in a message box rather than passed to the caller.
            try
            {
                _RefreshCurTabData();//初始化tab
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion

             
        /// <summary>
        /// 展示界面
        /// </summary>
        /// <param name="_nodeFolder">节点文件夹</param>
        public UltraTab ShowUI(BritezaGraphNode _nodeFolder)
        {
            // A null node opens nothing and the caller gets null.
            if (_nodeFolder == null)
            {
                return null;
            }

            // m_nodeTag supplies the title that _RefreshCurTabData writes on the current tab.
            m_nodeTag = _nodeFolder;

            // Reference comparison: only the very node object stored on the current tab counts as
            // "already shown"; another object for the same entity goes through _ActiveTab, which
            // still finds the existing tab by key.
            if (m_curTabPageFolder != null &&
                m_curTabPageFolder.Tag as BritezaGraphNode == _nodeFolder)
            {
                _RefreshCurTabData();

                return m_curTabPageFolder;
            }

            return _ActiveTab(_nodeFolder);
        }

        /// <summary>
        /// 定位到文档
        /// </summary>
        /// <param name="_nodeFolder">节点界面</param>
        /// <param name="_lstNodePathChild2Parent">节点的父子路径</param>
        public void LocationDoc(BritezaGraphNode _nodeFolder, IList<BritezaGraphNode> _lstNodePathChild2Parent)
        {
            // Opens or refreshes the folder's tab first, so the child tab control searched by
            // _LocationDoc is the one for this folder.
            ShowUI(_nodeFolder);

            if (m_curTabPageFolder == null)
            {
                throw new Exception("定位失败！创建tab失败!");
            }

            _LocationDoc(_lstNodePathChild2Parent);
        }

        /// <summary>
        /// 定位到零件
        /// </summary>
        /// <param name="_nodeFolder">节点界面</param>
        /// <param name="_lstNodePathChild2Parent">节点的父子路径</param>
        public void LocationPart(BritezaGraphNode _nodeFolder, IList<BritezaGraphNode> _lstNodePathChild2Parent)
        {
            // Same order as LocationDoc: the folder tab must be current before its BOM page can be
            // found.
            ShowUI(_nodeFolder);

            if (m_curTabPageFolder == null)
            {
                throw new Exception("定位失败！创建tab失败!");
            }

            _LocationPart(_lstNodePathChild2Parent);
        }

        /// <summary>
        /// 获取当前选择的节点
        /// </summary>
        public IList<BritezaGraphNode> GetSelectItem()
        {


            // _GetActiveChildTab also marks the current outer tab as selected, so this query
            // brings that tab to the front.
            UltraTab childtab = _GetActiveChildTab(m_curTabPageFolder);

            if (childtab == null)
            {
                return null;
            }

            FormFolderDetailArea childform = childtab.Tag as FormFolderDetailArea;

            if (childform != null)
            {
                // The selection comes from the active child page only; other pages' selections are
                // not collected.
                return childform.LstSelectedItem;
            }

            return null;
        }

        /// <summary>
        /// 获取当前的节点文件夹
        /// </summary>
        public BritezaGraphNode GetCurFolderData()
        {
            // Needs a folder tab to have been shown; it reads the node from the current outer
            // tab's Tag.
            return m_curTabPageFolder.Tag as BritezaGraphNode;
        }

        /// <summary>
        /// 获取当前的快照
        /// </summary>
        public BritezaObject GetSnapshot()
        {
            UltraTab childtab = _GetActiveChildTab(m_curTabPageFolder);

            if (childtab == null)
            {
                return null;
            }

            // A snapshot is returned only when the active child page is a FormBomTree; any other
            // page type gives null.
            FormBomTree childForm = childtab.Tag as FormBomTree;


            if (childForm != null)
            {
                return childForm.m_jobjSelectSnapshot;
            }

            return null;
        }

        /// <summary>
        /// 关闭所有标签
        /// </summary>
        public void CloseAll()
        {
            if (m_tabFolder.Tabs.Count ==0)
            {
                return;
            }

            // Runs from the end because each Close raises TabClosed, whose handler removes the tab
            // from Tabs, which would shift the later indexes of a forward loop.
            for (int i =( m_tabFolder.Tabs.Count -1); i >=0; i--)
            {
                m_tabFolder.Tabs[i].Close();
            }
        }

        /// <summary>
        /// 关闭除了当前标签的所有标签
        /// </summary>
        public void CloseExceptClicked(BritezaGraphNode _jnode)
        {
            if (m_tabFolder.Tabs.Count == 0)
            {
                return;
            }

            for (int i = (m_tabFolder.Tabs.Count - 1); i >= 0; i--)
            {
                // Rebuilds the outer tab key from the node and compares it ignoring case, so the
                // clicked tab stays open whatever the case of its entity key.
                if (!string.Equals(m_tabFolder.Tabs[i].Key, string.Format("tab_{0}", _jnode.entity.GetKeyString()),StringComparison.CurrentCultureIgnoreCase))
                {
                    m_tabFolder.Tabs[i].Close();
                }
            }
        }
        
        /// <summary>
        /// 关闭指定的标签
        /// </summary>
        public void CloseTab(IList<BritezaGraphNode> _lstJnode)
        {
            if (_lstJnode == null || _lstJnode.Count ==0)
            {
                return;
            }

            if (m_tabFolder.Tabs.Count == 0)
            {
                return;
            }

            // Keys are lowercased on both sides, so matching ignores case; a key is removed from
            // the list once its tab is closed, so each requested key closes at most one tab.
            IList<string> lstKey = _lstJnode.Select(o => string.Format("tab_{0}", o.entity.GetKeyString()).ToLower()).ToList<string>();

            for (int i = (m_tabFolder.Tabs.Count - 1); i >= 0; i--)
            {
                string key = m_tabFolder.Tabs[i].Key.ToLower();
                if (lstKey.Contains(key))
                {
                    m_tabFolder.Tabs[i].Close();
                    lstKey.Remove(key);
                }
            }
        }

        /// <summary>
        /// 刷新当前对象下的所有界面(对象改变时调用)
        /// </summary>
        /// <param name="_jnodeFolder">对象文件夹节点</param>
        /// <param name="_lstJnode">指定的节点</param>
        /// <param name="_strType">对象的类型</param>
        /// <param name="_bReload">是否重新加载数据</param>
        public void RefreshItems(BritezaGraphNode _jnodeFolder, IList<BritezaGraphNode> _lstJnode, string _strType = "", bool _bReload = false)
        {
            // _strType is not used; the folder tab is activated, created if needed, before its
            // forms are refreshed.
            _RefreshItemChanged(_jnodeFolder, _lstJnode, _bReload);
        }

        /// <summary>
        /// 刷新当前的节点
        /// </summary>
        public void RefreshCurNode(BritezaGraphNode _gnode)
        {
            UltraTab tabpageFolder;
            // Falls back to the current outer tab when the node has no tab of its own, for example
            // when the node is an item inside the shown folder rather than a folder.
            if (m_dicKeyFolderTabPage.ContainsKey(_gnode.entity.GetKeyString().ToLower()))
            {
                tabpageFolder = m_dicKeyFolderTabPage[_gnode.entity.GetKeyString().ToLower()];
            }
            else
            {
                tabpageFolder = m_curTabPageFolder;
            }

            foreach (Control con in tabpageFolder.TabPage.Controls)
            {
                if (con is UltraTabControl)
                {
                    foreach (UltraTab tabCon in (con as UltraTabControl).Tabs)
                    {
                        foreach (Control contab  in tabCon.TabPage.Controls)
                        {
                            // The break leaves only the current child page's control loop; every
                            // child page of the folder still gets its own detail form refreshed
                            // with the node.
                            if (contab is FormFolderDetailArea)
                            {
                                (contab as FormFolderDetailArea).RefreshShow(_gnode);
                                break;
                            }    
                        }
                        
                    }
                }
            }
        }


        /// <summary>
        /// 刷新指定的节点
        /// </summary>
        public void RefreshSpecifiedNode(BritezaGraphNode _jnode)
        {
            UltraTab tabpageFolder;
            // Unlike RefreshCurNode, this does nothing when the node has no open tab of its own.
            if (m_dicKeyFolderTabPage.ContainsKey(_jnode.entity.GetKeyString().ToLower()))
            {
                tabpageFolder = m_dicKeyFolderTabPage[_jnode.entity.GetKeyString().ToLower()];
            }
            else
            {
                return;
            }

            foreach (Control con in tabpageFolder.TabPage.Controls)
            {
                if (con is UltraTabControl)
                {
                    foreach (UltraTab tabCon in (con as UltraTabControl).Tabs)
                    {
                        foreach (Control contab in tabCon.TabPage.Controls)
                        {
                            // Only flags each form, rather than reloading it here.
                            if (contab is FormFolderDetailArea)
                            {
                                (contab as FormFolderDetailArea).SetNeedRefresh();
                            }
                        }

                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// 获取当前窗口 
        /// </summary>
        public FormFolderDetailArea GetCurForm()
        {
            // Returns the active child page's form, or null when there is no child tab control or
            // the page is not a detail form; selects the current outer tab as a side effect.
            UltraTab childtab = _GetActiveChildTab(m_curTabPageFolder);

            if (childtab == null)
            {
                return null;
            }

            return childtab.Tag as FormFolderDetailArea;
        }

        /// <summary>
        /// 刷新大标签
        /// </summary>
        void _RefreshCurTabData()
        {
            // Nothing is shown yet, so there is no tab to refresh.
            if (m_curTabPageFolder == null)
            {
                return;
            }

            // The title comes from m_nodeTag, while the page below is refreshed with the node
            // stored on the tab.
            m_curTabPageFolder.Text = new BritezaObjectRef(m_nodeTag.entity).GetLabel();


            // The cache is cleared on every outer tab switch and on programmatic activation, so it
            // is refilled from the child control's active tab here.
            if (m_curTabPageFolderDetail == null)
            {
                m_curTabPageFolderDetail = _GetActiveChildTab(m_curTabPageFolder);
                if (m_curTabPageFolderDetail == null)
                {
                    return;
                }
            }

            (m_curTabPageFolderDetail.Tag as FormFolderDetailArea).RefreshShow(m_curTabPageFolder.Tag as BritezaGraphNode);
        }

        /// <summary>
        /// Activates or creates the folder's tab, then passes the changed items to every detail
        /// form of that folder, not only the visible one.
        /// </summary>
        void _RefreshItemChanged(BritezaGraphNode _jnodeFolder, IList<BritezaGraphNode> _lstJnode, bool _bReload = false)
        {


            _ActiveTab(_jnodeFolder);
            foreach (Control con in m_curTabPageFolder.TabPage.Controls)
            {
                if (con is UltraTabControl)
                {
                    foreach (UltraTab tabCon in (con as UltraTabControl).Tabs)
                    {
                        if (tabCon.Tag is FormFolderDetailArea)
                        {
                            (tabCon.Tag as FormFolderDetailArea).RefreshShowItemChanged(_lstJnode, _bReload);
                        }
                    }

                    // Only the first child tab control on the page is used.
                    return;
                }
            }
        }


        /// <summary>
        /// 获取当前选择的tab
        /// </summary>
        UltraTab _GetActiveChildTab(UltraTab _fatherTab)
        {

            // Selecting the father tab here raises the outer ActiveTabChanged handler when it was
            // not already active.
            _fatherTab.Selected = true;

            UltraTabControl fatherTabctrl = null;

            foreach (Control con in _fatherTab.TabPage.Controls)
            {
                if (con is UltraTabControl)
                {

                    fatherTabctrl = con as UltraTabControl;
                    break;
                }
            }

            if (fatherTabctrl == null)
            {
                return null;
            }

            // May be null when the child control has no active tab.
            return fatherTabctrl.ActiveTab;
        }

        private void FormFolderAssociation_Load(object sender, EventArgs e)
        {
            try
            {
                // The folder tab dictionary exists only from here on; ShowUI, RefreshCurNode and
                // the close handler all read it.
                m_dicKeyFolderTabPage = new Dictionary<string, UltraTab>();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }


        /// <summary>
        /// 初始化tab控件
        /// </summary>
        private void _InitTabControl()
        {
            // Outer tabs can be moved and closed from their own close buttons; closing is handled
            // in tabFolder_TabClosed.
            m_tabFolder = new UltraTabControl();
            m_tabFolder.Dock = DockStyle.Fill;
            m_tabFolder.TabCloseButtonVisibility = TabCloseButtonVisibility.Always;
            m_tabFolder.ViewStyle = ViewStyle.Office2003;
            m_tabFolder.AllowTabMoving = true;
            m_tabFolder.AllowTabClosing = true;
            m_tabFolder.CloseButtonLocation = TabCloseButtonLocation.Tab;
            m_tabFolder.Appearance.BackColor = SystemColors.GradientActiveCaption;
            m_tabFolder.Appearance.BackColor2 = SystemColors.GradientActiveCaption;
           
            this.m_tabFolder.TabClosed += new TabClosedEventHandler(tabFolder_TabClosed);
            m_tabFolder.ActiveTabChanged += new ActiveTabChangedEventHandler(tabFolder_ActiveTabChanged);
            this.m_tabFolder.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_FatcherTabControl_MouseDown);
            this.Controls.Add(m_tabFolder);
        }

        /// <summary>
        /// 鼠标按下事件==右键
        /// </summary>
        private void m_FatcherTabControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // Only a single right click arms the tab context menu; other buttons and double
                // clicks leave the form's ContextMenuStrip as it was.
                if (e.Button == MouseButtons.Right && e.Clicks == 1)   // 判断点击的鼠标是否是右键
                {
                    // Finds the header strip element so clicks on the tab page body do not show
                    // the tab menu.
                    UIElement rectTabHeader = ((Infragistics.Win.UIElement)(this.m_tabFolder.UIElement)).GetDescendant(typeof(Infragistics.Win.UltraWinTabControl.TabHeaderAreaUIElement));

                    UltraTab selectedTab = m_tabFolder.TabFromPoint(e.Location);

                    if (rectTabHeader != null)
                    {
                        if (rectTabHeader.Rect.Contains(e.Location))
                        {
                            this.ContextMenuStrip = contextMenuTab;

                            // Remembers which folder was clicked for the "close all but this"
                            // command; the item is hidden when the click hit the strip but no tab.
                            m_jnodeFolderOfSelectTab = selectedTab == null ? null : selectedTab.Tag as BritezaGraphNode;
                            关闭除ToolStripMenuItem.Visible = selectedTab != null;
                        }
                    }
                }
            }
            catch (System.Exception ax)
            {
                BritezaFormMessage.Show(this, ax);
            }
        }

        /// <summary>
        /// Right clicks on a child tab control clear the form's context menu, so the tab menu armed
        /// by an outer click is dropped.
        /// </summary>
        private void tabFolderChild_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right && e.Clicks == 1)   // 判断点击的鼠标是否是右键
                {
                    UIElement rectTabHeader = ((Infragistics.Win.UIElement)(this.m_tabFolder.UIElement)).GetDescendant(typeof(Infragistics.Win.UltraWinTabControl.TabHeaderAreaUIElement));

                    if (rectTabHeader != null)
                    {
                        if (rectTabHeader.Rect.Contains(e.Location))
                        {
                            this.ContextMenuStrip = null;
                        }
                    }
                }
            }
            catch (System.Exception ax)
            {
                BritezaFormMessage.Show(this, ax);
            }
        }
        /// <summary>
        /// Handles outer tab switches made by the user: clears the cached child page, makes the new
        /// tab current and tells listeners which folder is now shown.
        /// </summary>
        void tabFolder_ActiveTabChanged(object sender, ActiveTabChangedEventArgs e)
        {
            try
            {
                // _ActiveTab assigns m_curTabPageFolder before selecting the tab. Programmatic
                // activation therefore lands here, clears the detail cache and returns without
                // raising Briteza_EventFolderTabChanged.
                if (e.Tab == m_curTabPageFolder)
                {
                    m_curTabPageFolderDetail = null;
                    return;
                }

                // The cached child page belongs to the previous folder and must not be reused for
                // the new one.
                m_curTabPageFolderDetail = null;
                m_curTabPageFolder = e.Tab;

                if (Briteza_EventFolderTabChanged != null)
                {
                    BritezaGraphNode gnode = m_curTabPageFolder.Tag as BritezaGraphNode;

                    // A tab without a node raises no event, but it still becomes the current tab.
                    if (gnode == null)
                    {
                        return;
                    }

                    Briteza_EventFolderTabChanged(gnode);
                }
            }
            catch (System.Exception ax)
            {
                BritezaFormMessage.Show(this, ax);
            }
        }
        /// <summary>
        /// Keeps the dictionary in step with the visible outer tabs and tells listeners which
        /// folder closed.
        /// </summary>
        void tabFolder_TabClosed(object sender, TabClosedEventArgs e)
        {
            try
            {
                // The closed tab is removed from Tabs, disposed and dropped from the dictionary. A
                // later ShowUI for the same folder then builds a fresh tab.
                // Briteza_EventTabClosed is raised even when Tag is not a node, with null.
                BritezaGraphNode gnode = e.Tab.Tag as BritezaGraphNode;

                if (gnode != null)
                {
                    string strKey = gnode.entity.GetKeyString().ToLower();

                    if (m_dicKeyFolderTabPage.ContainsKey(strKey))
                    {
                        m_tabFolder.Tabs.Remove(m_dicKeyFolderTabPage[strKey]);
                        m_dicKeyFolderTabPage[strKey].Dispose();
                        m_dicKeyFolderTabPage.Remove(strKey);
                    }
                }

                if (Briteza_EventTabClosed != null)
                {
                    Briteza_EventTabClosed(gnode);
                }
            }
            catch (Exception ex)
            {

                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 激活tab
        /// </summary>
        /// <param name="_nodeFolder"></param>
        UltraTab _ActiveTab(BritezaGraphNode _nodeFolder)
        {
            // The dictionary key is the lowercased entity key, while the outer tab key adds a
            // "tab_" prefix; for an entity key "Abc" they are "abc" and "tab_abc".
            string strkey = _nodeFolder.entity.GetKeyString().ToLower();
            if (m_dicKeyFolderTabPage.ContainsKey(strkey))
            {
                m_curTabPageFolder = m_dicKeyFolderTabPage[strkey];
                // An existing tab is only selected; its forms keep what they last showed.
                _SetCurTabControl(false);
            }
            else
            {
                // m_curTabPageFolder is set before the tab is selected, so the outer
                // ActiveTabChanged handler treats the switch as programmatic and raises no event.
                m_curTabPageFolder = m_tabFolder.Tabs.Add("tab_" + strkey, new BritezaObjectRef(_nodeFolder.entity).GetLabel());
                m_curTabPageFolder.Appearance.Image = new BritezaObjectRef(_nodeFolder.entity).GetImage(emImageSize.IamgeSmallSize);
                m_curTabPageFolder.Tag = _nodeFolder;
                m_dicKeyFolderTabPage.Add(strkey, m_curTabPageFolder);
                // The child control and its forms are built once per folder tab and live until the
                // tab is closed.
                UltraTabControl subTabControl = _GenerateChildTabControl(strkey);
                m_curTabPageFolder.TabPage.Controls.Add(subTabControl);
                // A new tab also loads its first child page with the folder node.
                _SetCurTabControl(true);
            }

            
            return m_curTabPageFolder;
        }
        /// <summary>
        /// 生成子类的tab控件
        /// </summary>
        UltraTabControl _GenerateChildTabControl(string _strKey)
        {
            // Child pages cannot be closed; they all come from the same area configuration, so
            // each folder gets the same set of pages.
            UltraTabControl tabCtrl = new UltraTabControl();
            tabCtrl.Dock = DockStyle.Fill;
            tabCtrl.TabCloseButtonVisibility = TabCloseButtonVisibility.Never;
            tabCtrl.ViewStyle = ViewStyle.VisualStudio2005;
            tabCtrl.AllowTabMoving = true;
            tabCtrl.AllowTabClosing = false;
            tabCtrl.CloseButtonLocation = TabCloseButtonLocation.Tab;
            tabCtrl.Appearance.BackColor = SystemColors.GradientActiveCaption;
            tabCtrl.Appearance.BackColor2 = SystemColors.GradientActiveCaption;

            List<FormFolderDetailArea> forms = _GenerateForms(SingleFormUICfg.GetInstance().GetAreaFrmDefaultCfg()) as List<FormFolderDetailArea>;

            // One object is reused for every page, with its name changed to each form's title, to
            // look up the page icon.
            BritezaObject o = new BritezaObject();
            o.type = "*pdm通用图标*";

            foreach (FormFolderDetailArea form in forms)
            {
                // Child page key is "tab_" + form inner name + "_" + folder key;
                // _OpenDocAreaTreeTab relies on this pattern to find the "DocTree" page.
                UltraTab subTab = tabCtrl.Tabs.Add(string.Format("tab_{0}_{1}", form.GetFormInnerName(), _strKey), form.Text);
                o.SetPropVal("name", form.Text);
                subTab.Appearance.Image = new BritezaObjectRef(o).GetImage(emImageSize.IamgeSmallSize);
                subTab.TabPage.Controls.Add(form);
                // The Tag holds the form itself; the lookups elsewhere read the page's form from
                // the Tag.
                subTab.Tag = form;

            }

            tabCtrl.ActiveTabChanged += new ActiveTabChangedEventHandler(tabFolderChild_ActiveTabChanged);
            tabCtrl.MouseDown += new System.Windows.Forms.MouseEventHandler(tabFolderChild_MouseDown);
            return tabCtrl;
        }
        /// <summary>
        /// With false, only selects the current outer tab; with true, also loads the first child
        /// page of a newly built tab.
        /// </summary>
        void _SetCurTabControl(bool _bFrist = true)
        {
            m_curTabPageFolder.Selected = true;

            if (!_bFrist)
            {
                return;
            }

            UltraTabControl tabChildCtrl = null;
            //得到当前的小分页
            foreach (Control con in m_curTabPageFolder.TabPage.Controls)
            {
                if (con is UltraTabControl)
                {
                    tabChildCtrl = con as UltraTabControl;
                    break;
                }
            }

            if (tabChildCtrl == null)
            {
                return;
            }

            // The loop body runs at most once; it only reaches the first child page, if there is
            // one.
            foreach (UltraTab tabCon in tabChildCtrl.Tabs)
            {
                _ShowTabDoc(tabCon);
                break;
            }
        }

        void _ShowTabDoc(UltraTab tab)
        {
            // Every child page built by _GenerateChildTabControl gets a form in its Tag, so a null
            // Tag means the page was not bound to a form.
            if (tab.Tag == null)
            {
                throw new Exception("窗口未正确绑定，请联系开发人员！");
            }

            if (tab.Tag is FormFolderDetailArea)
            {
                (tab.Tag as FormFolderDetailArea).ShowDetail(m_curTabPageFolder.Tag as BritezaGraphNode);
            }
        }

        /// <summary>
        /// Loads the newly chosen child page with the current folder and tells listeners;
        /// reselecting the cached page does nothing.
        /// </summary>
        void tabFolderChild_ActiveTabChanged(object sender, ActiveTabChangedEventArgs e)
        {
            try
            {
                if (e.Tab == m_curTabPageFolderDetail)
                {
                    return;
                }

                m_curTabPageFolderDetail = e.Tab;

                if (m_curTabPageFolderDetail.Tag is FormFolderDetailArea)
                {
                    (m_curTabPageFolderDetail.Tag as FormFolderDetailArea).ShowDetail(m_curTabPageFolder.Tag as BritezaGraphNode);

                    // The event carries the folder node, not anything from the chosen page.
                    if (Briteza_EventFolderTabChanged != null)
                    {
                        Briteza_EventFolderTabChanged(m_curTabPageFolder.Tag as BritezaGraphNode);
                    }
                }
            }
            catch (System.Exception ax)
            {
                BritezaFormMessage.Show(this, ax);
            }
        }

        /// <summary>
        /// Relays a detail form's selection change; listener errors are shown in a message box
        /// rather than reaching the form.
        /// </summary>
        void form_EventSelectChanged(IList<BritezaGraphNode> _lstJnode, BritezaGraphNode _jnodeParent)
        {
            try
            {
                if (Briteza_EventSelectChanged != null)
                {
                    Briteza_EventSelectChanged(_lstJnode, _jnodeParent);
                }
            }
            catch (System.Exception ax)
            {
                BritezaFormMessage.Show(this, ax);
            }
        }

        /// <summary>
        /// Relays a detail form's activation as a folder-tab change with the node the form passed.
        /// </summary>
        void form_Briteza_EventFormActiveChange(BritezaGraphNode _jnode)
        {
            try
            {
                if (Briteza_EventFolderTabChanged != null)
                {
                    Briteza_EventFolderTabChanged(_jnode);
                }
            }
            catch (System.Exception ax)
            {
                BritezaFormMessage.Show(this, ax);
            }
        }

        /// <summary>
        /// Relays a detail form's request to refresh another folder.
        /// </summary>
        void form_Briteza_EventRefreshOtherFolder(BritezaGraphNode _jnode)
        {
            try
            {
                if (Briteza_EventRefreshOtherFolder != null)
                {
                    Briteza_EventRefreshOtherFolder(_jnode);
                }
            }
            catch (System.Exception ax)
            {
                BritezaFormMessage.Show(this, ax);
            }
        }

        /// <summary>
        /// Finds the "DocTree" page of the current folder by its key, selects it and returns its
        /// form, or null when there is no such page or its form is not a FormDocAreaTree.
        /// </summary>
        FormDocAreaTree  _OpenDocAreaTreeTab()
        {
            UltraTabControl subTabControl = null;
            UltraTab tab = null;

            foreach (Control con in m_curTabPageFolder.TabPage.Controls)
            {
                if (con is UltraTabControl)
                {
                    subTabControl = con as UltraTabControl;
                    break;
                }
            }

            if (subTabControl == null)
            {
                return null;
            }

            tab = null;
            // The key is built from the unlowered entity key, but the comparison below ignores
            // case, so it still matches the page key built from the lowercased key.
            string strkey = string.Format("tab_{0}_{1}","DocTree",(m_curTabPageFolder.Tag as BritezaGraphNode).entity.GetKeyString() );
            foreach (UltraTab tabCon in subTabControl.Tabs)
            {
                if (tabCon.Key.Equals(strkey, StringComparison.CurrentCultureIgnoreCase))
                {
                    tab = tabCon;
                    break;
                }
            }

            if (tab == null || tab.Tag == null ||  !(tab.Tag is FormDocAreaTree) )
            {
                return null;
            }

            tab.Selected = true;

            return tab.Tag as FormDocAreaTree;
        }

        /// <summary>
        /// The path runs from child to parent with the folder somewhere in it; the nodes on the
        /// child side of the folder are collected in order from parent to child. For [doc, sub,
        /// folder, root], k = 3 skips root, k = 2 matches folder, and k = 1 and k = 0 add sub then
        /// doc.
        /// </summary>
        void _LocationDoc(IList<BritezaGraphNode> _lstNodePathChild2Parent)
        {
            //最后一个是文件夹

            int i = _lstNodePathChild2Parent.Count;

            IList<BritezaGraphNode> lstdoc = new List<BritezaGraphNode>();
            BritezaGraphNode  fodler = m_curTabPageFolder.Tag as BritezaGraphNode;

            bool bFinder = false;

            for (int k = i - 1; k >= 0; k--)
            {
                // Checked before the match test, so the folder node itself is not added.
                if (bFinder)
                {
                    lstdoc.Add(_lstNodePathChild2Parent[k]);
                }

                if ( fodler.entity.GetKeyString().Equals(_lstNodePathChild2Parent[k].entity.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    bFinder = true;
                }
            }

            // An empty path, or one that does not contain the current folder, ends here.
            if (!bFinder)
            {
                throw new Exception("定位失败!数据异常找不到对应的文件夹!");
            }

            FormDocAreaTree formDoc = _OpenDocAreaTreeTab();

            if (formDoc == null)
            {
                throw new Exception("文档界面没有配置!无法定位!");
            }

            formDoc.SetItemSelected(lstdoc);
        }

        /// <summary>
        /// Selects the BOM page of the current folder and hands it the PlmPart nodes of the path,
        /// still in child-to-parent order.
        /// </summary>
        void _LocationPart(IList<BritezaGraphNode> _lstNodePathChild2Parent)
        {
            FormBomTree tabPart = null;

            foreach (Control con in m_curTabPageFolder.TabPage.Controls)
            {
                if (con is UltraTabControl)
                {
                    foreach (UltraTab tabCon in (con as UltraTabControl).Tabs)
                    {
                        // The page is found by its title "BOM", ignoring case; if several pages
                        // match, the last one stays selected and is used.
                        if (tabCon.Text.ToUpper().Equals("BOM", StringComparison.CurrentCultureIgnoreCase))
                        {
                            tabCon.Selected = true;
                            tabPart = tabCon.Tag as FormBomTree;
                        }
                    }
                }
            }

            if (tabPart == null)
            {
                throw new Exception("BOM界面没有配置!无法定位!");
            }

            // The type comparison is exact and case-sensitive.
            IList<BritezaGraphNode> lstPart = _lstNodePathChild2Parent.Where(o => o.entity.type.Equals("PlmPart")).ToList<BritezaGraphNode>();

            tabPart.SetItemSelected(lstPart);
        }

        #region 生成界面

        /// <summary>
        /// 创建多个form
        /// </summary>
        IList<FormFolderDetailArea> _GenerateForms(IList<BritezaObject> _lstPropFormCfg)
        {
            // Skips every entry whose form could not be created or chose not to show, and any form
            // named "UnKnow".
            IList<FormFolderDetailArea> lstForm = new List<FormFolderDetailArea>();

            foreach (BritezaObject jobj in _lstPropFormCfg)
            {
                FormFolderDetailArea newForm = _GenerateAreaForm(jobj);

                if (newForm != null && !newForm.GetFormInnerName().Equals("UnKnow", StringComparison.CurrentCultureIgnoreCase))
                {
                    lstForm.Add(newForm);
                }
            }

            return lstForm;
        }

        /// <summary>
        /// 创建app的form
        /// </summary>
        FormFolderDetailArea _GenerateAreaForm(BritezaObject _jobjCfg)
        {
            // The configured assembly name is resolved next to the assembly that holds this class.
            string strPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            strPath = Path.Combine(strPath, _jobjCfg.GetPropVal("assemblyname"));
            object obj = null;
            try
            {
                // Any failure to load or create the class drops this page without an error.
                obj = ReflectHelper.CreateCoClass(strPath, _jobjCfg.GetPropVal("assemblyclass"));
            }
            catch
            {
                return null;
            }

            FormFolderDetailArea form = obj as FormFolderDetailArea;

            //判断form是否符合规则
            if (form == null)
            {
                // A class that loads but is not a FormFolderDetailArea is reported as a
                // configuration error instead of being skipped.
                throw new Exception(string.Format("触发程序不符合规则:触发的窗口(【{0}】--【{1}】)必须继承于FormAreaUIPage!)", strPath, _jobjCfg.GetPropVal("assemblyclass")));
            }

            // The form itself decides whether its page is shown.
            if (!form.IsShow())
            {
                return null;
            }

            // The page title comes from the configured "name", and the child tab uses the same
            // text.
            form.Text = _jobjCfg.GetPropVal("name");
            form.TopLevel = false;
            form.Dock = DockStyle.Fill;
            form.Visible = true;

            //绑定form的事件
            form.Briteza_EventSelectChanged += new FormFolderDetailArea.DelegateSelectChangeHandler(form_EventSelectChanged);
            // All three form events are relayed through this form, so listeners subscribe once
            // here rather than to each page.
            form.Briteza_EventFormActiveChange += new FormFolderDetailArea.DelegateFormActiveChange(form_Briteza_EventFormActiveChange);
            form.Briteza_EventRefreshOtherFolder += new FormFolderDetailArea.DelegateRefreshOtherFolder(form_Briteza_EventRefreshOtherFolder);
            return form;
        }
        #endregion

        /// <summary>
        /// Closes every folder tab, then asks listeners to refresh with no folder.
        /// </summary>
        private void 关闭所有标签ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                CloseAll();

                if (Briteza_EventRefreshFolder != null)
                {
                    Briteza_EventRefreshFolder(null);
                }
            }
            catch (System.Exception ax)
            {
                BritezaFormMessage.Show(this, ax);
            }

        }

        /// <summary>
        /// Keeps only the right-clicked folder's tab and asks listeners to refresh that folder.
        /// </summary>
        private void 关闭除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Guards the case where the last right click hit the header strip but no tab.
                if (m_jnodeFolderOfSelectTab == null)
                {
                    return;
                }

                CloseExceptClicked(m_jnodeFolderOfSelectTab);

                if (Briteza_EventRefreshFolder != null)
                {
                    Briteza_EventRefreshFolder(m_jnodeFolderOfSelectTab);
                }
            }
            catch (System.Exception ax)
            {
                BritezaFormMessage.Show(this, ax);
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup for the tab context menu and its two commands; it also hooks the Load
        /// handler that creates the folder tab dictionary.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuTab = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.关闭所有标签ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关闭除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuTab
            // 
            this.contextMenuTab.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.contextMenuTab.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.关闭所有标签ToolStripMenuItem,
            this.关闭除ToolStripMenuItem});
            this.contextMenuTab.Name = "contextMenuTab";
            this.contextMenuTab.Size = new System.Drawing.Size(189, 70);
            // 
            // 关闭所有标签ToolStripMenuItem
            // 
            this.关闭所有标签ToolStripMenuItem.Name = "关闭所有标签ToolStripMenuItem";
            this.关闭所有标签ToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.关闭所有标签ToolStripMenuItem.Text = "关闭所有标签(&L)";
            this.关闭所有标签ToolStripMenuItem.Click += new System.EventHandler(this.关闭所有标签ToolStripMenuItem_Click);
            // 
            // 关闭除ToolStripMenuItem
            // 
            this.关闭除ToolStripMenuItem.Name = "关闭除ToolStripMenuItem";
            this.关闭除ToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.关闭除ToolStripMenuItem.Text = "除此以外全部关闭(&A)";
            this.关闭除ToolStripMenuItem.Click += new System.EventHandler(this.关闭除ToolStripMenuItem_Click);
            // 
            // FormFolderAssociation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 236);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormFolderAssociation";
            this.ShowInTaskbar = false;
            this.Text = "FormFolderAssociation";
            this.Load += new System.EventHandler(this.FormFolderAssociation_Load);
            this.contextMenuTab.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
