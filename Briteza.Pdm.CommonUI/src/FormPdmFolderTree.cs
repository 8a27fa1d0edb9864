/*
 * Embeds a borderless tree of PDM folders in a host form (TopLevel is off, so it behaves as a
 * child control) and keeps its nodes in step with the folder service. On Load the tree is filled
 * from a cache file when one is configured and readable; otherwise a root folder is built in
 * memory and a configured number of levels is fetched breadth-first, with deeper folders loaded
 * the first time they expand. Every node's Tag carries a BritezaGraphNode whose entity key is used
 * for all matching. The selection is mirrored in m_nodeTreeSelect and reported through
 * Briteza_EventSelectChange. The locate, refresh and update methods read m_nodeTreeRoot, so they
 * need Load to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;

using Briteza.Pdm.Configuration;
using Briteza.Pdm.ObjectRef;
using Briteza.Base.ObjectRef;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Configuration;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.SecDevControl;
using Briteza.Base.DataHandler;
using Briteza.Base.CommonUI;

using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.DataHandler;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonDataInfo;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormPdmFolderTree : BritezaForm
    {
        private UltraTreeNode m_nodeTreeRoot;       //树根
        /// <summary>
        /// Kept apart from the control's own selection and changed only by the select helpers, so
        /// right-click selection can update it without raising Briteza_EventSelectChange.
        /// </summary>
        private UltraTreeNode m_nodeTreeSelect;     //当前选中节点

        /// <summary>
        /// Stays null unless the constructor receives a cache file name, and every cache step is
        /// skipped while it is null.
        /// </summary>
        private ObjectTreeCacheMgr m_treeCacheMgr = null;
        /// <summary>
        /// When null, Load falls back to BritezaUltraTreeSort, which orders nodes by their display
        /// text.
        /// </summary>
        private IComparer m_sortTree;               //树节点排序接口

        #region 外部回调代理和事件

        //委托函数入参说明：选中的树节点对象
        public delegate void delegateUltraTreeNode(UltraTreeNode _node);
        //委托函数入参说明：选中的树节点对象
        public event delegateUltraTreeNode Briteza_EventSelectChange;

        /// <summary>
        /// Raised only by CloseDeleteNode; the tree itself is not changed when it fires.
        /// </summary>
        public delegate void delegateAction();
        public event delegateAction Briteza_EventCloseDeleteFolder;
        
        #endregion
        #region 构造函数

        /// <summary>
        /// Both arguments are optional: a null comparer means text ordering, and a null or empty
        /// cache name turns caching off.
        /// </summary>
        public FormPdmFolderTree(IComparer _sortTree = null, string _strCacheFileNameWithoutExt = null)
        {
            // Must run first, because the cache manager below is bound to ultraTreeFolder, which
            // InitializeComponent creates.
            InitializeComponent();
            this.m_sortTree = _sortTree;

            if (!string.IsNullOrEmpty(_strCacheFileNameWithoutExt))
            {
                m_treeCacheMgr = new ObjectTreeCacheMgr(this.ultraTreeFolder, _strCacheFileNameWithoutExt);
            }
            
            //--设置组合控件样式
            this.TopLevel = false;
            // Fill docking lets the tree take up whatever container the host places this form in.
            this.Dock = DockStyle.Fill;
        }

        #endregion
        #region 外部接口

        #region 设置树图标和菜单

        //[改造原结构树获取自定义数据函数]获取当前选中节点绑定的自定义数据，无则返回null
        public BritezaGraphNode GetCurSelectData()
        {
            // The Tag is read with "as", so a node bound to some other type yields null, just as
            // having no selection does.
            if (m_nodeTreeSelect != null)
            {
                
                return m_nodeTreeSelect.Tag as BritezaGraphNode;
            }
            return null;
        }

        //[改造原结构树获取自定义数据函数]获取当前选中节点绑定的自定义父数据，无则返回null
        public BritezaGraphNode GetCurSelectParentData()
        {
            if (m_nodeTreeSelect == null)
            {
                return null;
            }

            // The root has no parent, so selecting the root also returns null.
            UltraTreeNode nodeParent = m_nodeTreeSelect.Parent;
            if (nodeParent != null)
            {
                return nodeParent.Tag as BritezaGraphNode;
            }

            return null;
        }

        //获取当前选中节点的父节点，不存在返回null
        public UltraTreeNode GetCurSelectParentNode()
        {
            // Returns null both when nothing is selected and when the root is selected.
            if (m_nodeTreeSelect == null)
            {
                return null;
            }

            if (m_nodeTreeSelect.Parent != null)
            {
                return m_nodeTreeSelect.Parent;                
            }

            return null;
        }

        //获取当前选中节点，不存在返回null
        public UltraTreeNode GetCurSelectNode()
        {
            return m_nodeTreeSelect;
        }

        //获取根节点，不存在返回null
        public UltraTreeNode GetRootNode()
        {
            return m_nodeTreeRoot;
        }

        //设置菜单
        public void SetTreeMenu(ContextMenuStrip _menu)
        {
            // This menu is only a fallback: a right-click that finds a registered menu sets the
            // form's ContextMenuStrip in ultraTreeFolder_MouseDown.
            ultraTreeFolder.ContextMenuStrip = _menu;
        }

        #endregion

        #region 刷新树

        //刷新树，入参bOnlyCurSelectNode是否只刷新当前选中的节点,真时如果当前选中节点为空则刷新树
        public void Refresh(bool bOnlyCurSelectNode = true)
        {
            //正常步伐
            if (bOnlyCurSelectNode && m_nodeTreeSelect != null)
            {
                //单个节点
                this._RefreshTreeNode(m_nodeTreeSelect);
            }
            else
            {
                //整个树
                _RefreshRootTreeNode();
            }
        }

        //排序树，默认升序
        public void Sort(bool bAscend = true)
        {
            // Only the direction changes; the comparer chosen on Load stays in place.
            if (bAscend)
            {
                ultraTreeFolder.Override.Sort = SortType.Ascending;
            }
            else
            {
                ultraTreeFolder.Override.Sort = SortType.Descending;
            }
        }

        //在树中定位，_jnodeLocation定位树自定义对象，输出实际定位的节点
        public void LocationOnTree(BritezaGraphNode _jnodeLocation, out UltraTreeNode _nodeTreeLeafLocation)
        {
            // Assigned up front because an out parameter must be set even when the validation
            // below throws.
            _nodeTreeLeafLocation = null;

            //-从定位对象获取回溯路径
            IList<BritezaGraphNode> lstNodePath;
            // Throws for null, unsupported types, a missing parent chain, a loop, or a chain that
            // does not start at this tree's root; it returns the path in root-to-target order.
            _GetLoactionPathAndVaild(_jnodeLocation, out lstNodePath);

            //-在树中进行定位
            _nodeTreeLeafLocation = _DoLocation(lstNodePath);

            return;
        }

        //在树中定位，定位路径数据列表从父节点->子节点
        public UltraTreeNode LocationOnTree(IList<BritezaGraphNode> _lstNodePathChild2Root)
        {
            //-处理获取回溯路径
            IList<BritezaGraphNode> lstNodePath = _VaildPathAndCorrect(_lstNodePathChild2Root);
            
            //-在树中进行定位
            return _DoLocation(lstNodePath);
        }

        /// <summary>
        /// Returns null when the form was built without a cache file name.
        /// </summary>
        public ObjectTreeCacheMgr GetCacheMgr()
        {
            return this.m_treeCacheMgr;
        }

        //保存树缓存(比如关闭窗口时)
        public void SaveTreeCache()
        {
            if (m_treeCacheMgr != null)
            {
                // Skipped silently when caching is off, so hosts can call this on every close.
                this.m_treeCacheMgr.SaveTreeCache();
            }
        }

        #endregion

        #endregion
        #region UltraTree相关操作
        
        //在树中进行定位，lstNodePath从根节点到子节点
        private UltraTreeNode _DoLocation(IList<BritezaGraphNode> lstNodePath)
        {
            // The first path element has already been checked against the root key, so it is
            // matched to m_nodeTreeRoot without a search.
            bool bSearchRoot = true;
            UltraTreeNode nodeLocationCache = null;         //缓存有效
            foreach (BritezaGraphNode jnodeItem in lstNodePath)
            {
                if (bSearchRoot)
                {
                    //树的根节点肯定匹配，返回根节点
                    bSearchRoot = false;
                    nodeLocationCache = m_nodeTreeRoot;
                }
                else
                {
                    bool bFindChildMatch = false;
                    // The matched node is expanded before its children are scanned, so that the
                    // BeforeExpand handler can load them if they have not been fetched yet.
                    nodeLocationCache.Expanded = true;
                    foreach (UltraTreeNode nodeChild in nodeLocationCache.Nodes)
                    {
                        // Matching compares entity key strings case-insensitively; a child whose
                        // Tag is not a BritezaGraphNode would throw here, so every child node
                        // must carry one.
                        if ((nodeChild.Tag as BritezaGraphNode).entity.GetKeyString().Equals(jnodeItem.entity.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                        {
                            nodeLocationCache = nodeChild;
                            bFindChildMatch = true;
                            break;
                        }
                    }

                    //遍历孩子节点没找到
                    if (!bFindChildMatch)
                    {
                        // A folder that cannot be matched means the tree is stale, so this throws.
                        // Any other type stops the walk and keeps the deepest matched folder: for
                        // the path root, F1, F2, Doc with Doc absent under F2, F2 is selected and
                        // returned.
                        if (jnodeItem.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                        {
                            //文件夹定位失败要抛出异常
                            throw new ITMException(emErrorCodeLevel.None, string.Format("定位数据[{0}:{1}]无法匹配上,请刷新树重试!", jnodeItem.entity.GetKeyString(), new BritezaObjectRef(jnodeItem.entity).GetLabel()));
                        }
                        else
                        {
                            //文档/零件定位失败要从嫌疑目录向上找(可能嫌疑目录上级被删除了)
                            break;
                        }
                    }
                }
            }

            //找到目标节点选中并滚动到可视范围
            this.SelectTreeNode(nodeLocationCache);
            
            // This is the deepest matched node, which is not always the requested object.
            return nodeLocationCache;
        }

        //选中树节点，选中节点改变时触发选中事件
        private bool SelectTreeNode(UltraTreeNode _treeNode)
        {
            // The node is selected and scrolled into view every time, even if it was already
            // selected.
            _treeNode.Selected = true;
            _treeNode.BringIntoView();

            // The event fires and true is returned only when the stored selection actually
            // changes.
            if (m_nodeTreeSelect != _treeNode)
            {
                m_nodeTreeSelect = _treeNode;
                if (this.Briteza_EventSelectChange != null)
                {
                    //外部回调
                    Briteza_EventSelectChange(_treeNode);
                }
                
                //选中节点改变
                return true;
            }
            
            return false;
        }

        //选中树节点
        public bool SelectTreeNode(BritezaGraphNode _jnodeData)
        {
            // Scans every node in the tree and selects the first whose key matches; returns false
            // when none matches. Every node Tag must be a BritezaGraphNode, otherwise the key
            // read throws.
            BritezaGraphNode jnodeData;
            // Linear over every node in the tree; the first match wins, so duplicate keys resolve
            // to the earliest node returned by GetAllNode.
            IList<UltraTreeNode> lstNodeTree = BritezaUltraTreeHelper.GetAllNode(this.ultraTreeFolder);
            foreach (UltraTreeNode nodeTree in lstNodeTree)
            {
                jnodeData = nodeTree.Tag as BritezaGraphNode;

                //数据相同:类型主键相同，选中，触发选中事件
                if (string.Equals(jnodeData.GetKeyString(), _jnodeData.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    // Returns false when the match is already the current selection, just as it
                    // does when nothing matches.
                    return this.SelectTreeNode(nodeTree);
                }
            }

            return false;
        }

        //更新树节点显示，比如更新名称
        public void UpdateTreeNode(IList<BritezaGraphNode> _lstJnodeUpdate)
        {
            //所有孩子节点
            IList<UltraTreeNode> lstNodeTreeChild = BritezaUltraTreeHelper.GetAllChildNode(this.m_nodeTreeRoot);
            //所有要更新的节点
            foreach (BritezaGraphNode jnodeItemUpdate in _lstJnodeUpdate)
            {
                //所有已存在的节点
                foreach (UltraTreeNode nodeTreeItem in lstNodeTreeChild)
                {
                    // The list is gathered once before the loop, so nodes added during the update
                    // are not seen; each update item changes at most one node because of the break
                    // below.
                    BritezaGraphNode jnodeTreeItem = nodeTreeItem.Tag as BritezaGraphNode;
                    if (string.Equals(jnodeTreeItem.entity.GetKeyString(), jnodeItemUpdate.entity.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        //更新对象属性
                        jnodeTreeItem.entity.AppendProp(jnodeItemUpdate.entity.properties, true);
                        //更新显示
                        nodeTreeItem.Text = new BritezaObjectRef(jnodeTreeItem.entity).GetLabel();
                        // Clearing first leaves a single left image, so the icon follows any
                        // change to the entity's properties.
                        nodeTreeItem.LeftImages.Clear();
                        nodeTreeItem.LeftImages.Add(new BritezaObjectRef(jnodeTreeItem.entity).GetImage(emImageSize.Normal16));
                        
                        break;
                    }
                }
            }
        }

        //删除指定结构树文件夹节点，通知外部
        public void CloseDeleteNode()
        {
            // Only notifies subscribers; removing the node is left to them.
            if (Briteza_EventCloseDeleteFolder!=null)
            {
                Briteza_EventCloseDeleteFolder();
            }
        }

        #endregion
        #region UltraTree事件
              
        private void FormPdmFolderTree_Load(object sender, EventArgs e)
        {
            try
            {
                // Replaces the comparer set up by the designer, so the constructor's comparer or
                // the text comparer is the one in use.
                if (m_sortTree != null)
                {
                    ultraTreeFolder.Override.SortComparer = m_sortTree;
                }
                else
                {
                    ultraTreeFolder.Override.SortComparer = new BritezaUltraTreeSort();
                }
                if (m_treeCacheMgr != null)
                {
                    // A null cache falls through to a full load from the service below.
                    BritezaTreeCache cache = this.m_treeCacheMgr.LoadCacheData();
                    if (cache!=null)
                    {
                        //从缓存树缓存文件加载
                        this.m_treeCacheMgr.FillTree_ByCache(cache);
                        // A tree filled from cache is taken to have a single top node, and it
                        // becomes the root.
                        this.m_nodeTreeRoot = ultraTreeFolder.Nodes[0];
                        //禁止编辑结构树根目录名称
                        this.m_nodeTreeRoot.Override.LabelEdit = DefaultableBoolean.False;
                        // Returning here skips _InitTreeUI, so the cached tree is shown without
                        // asking the service.
                        return;
                    }
                }

                //初始化
                _InitTreeUI();
            }
            catch (System.Exception ex)
            {
                // Load errors are shown to the user instead of propagating, which can leave the
                // tree empty and m_nodeTreeRoot null.
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Rebuilds the tree from nothing: the root is made locally with id "0" and a default name,
        /// then its subfolders are fetched.
        /// </summary>
        private void _InitTreeUI()
        {
            ultraTreeFolder.Nodes.Clear();
            //添加根节点，PDM数据库和前台通过Code区分唯一性
            BritezaGraphNode jnode = new BritezaGraphNode();
            jnode.entity = new BritezaObject();
            jnode.entity.type = "PdmFolder";
            jnode.entity.SetPropVal("name", "通用文档");
            jnode.entity.SetPropVal("id", "0");

            // The root's name is replaced with the configured one in _RefreshRootTreeNode.
            this.m_nodeTreeRoot = BritezaUltraTreeHelper.AddRootNode(jnode, this.ultraTreeFolder, true);
            //禁止编辑结构树根目录名称
            this.m_nodeTreeRoot.Override.LabelEdit = DefaultableBoolean.False;

            // Loads the first levels of folders under the new root.
            _RefreshRootTreeNode();
        }

        private void _RecAddNodeByXml(IList<UltraTreeNode> _lstToJudgeNode, IList<BritezaGraphNode> _lstXmlInfoNode)
        {
            for (int i = 0; i < _lstToJudgeNode.Count; i++)
            {
                for (int j = 0; j < _lstXmlInfoNode.Count; j++)
                {
                    //判断键值唯一码是否相同
                    bool bEqualEntityMainKey = false;
                    if (string.Equals(_lstXmlInfoNode[j].entity.GetPropVal("KeyString"), (_lstToJudgeNode[i].Tag as BritezaGraphNode).GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        bEqualEntityMainKey = true;
                    }

                    if (bEqualEntityMainKey)
                    {
                        IList<UltraTreeNode> lstNodeTreeChild = _RefreshTreeNode(_lstToJudgeNode[i]);
                        _RecAddNodeByXml(lstNodeTreeChild, _lstXmlInfoNode[j].children);
                    }
                }
            }
        }

        private void _ReselectTreeNode(UltraTreeNode _nodeTreeRoot, BritezaGraphNode _xmlSelectInfo)
        {
            foreach (UltraTreeNode _node in _nodeTreeRoot.Nodes)
            {
                if (_node.Tag != null)
                {
                    bool bEqualEntityMainKey = false;
                    if (string.Equals((_node.Tag as BritezaGraphNode).GetKeyString(), _xmlSelectInfo.entity.GetPropVal("KeyString"), StringComparison.CurrentCultureIgnoreCase))
                    {
                        bEqualEntityMainKey = true;
                    }

                    if (bEqualEntityMainKey)
                    {
                        _node.BringIntoView();
                    }

                    _ReselectTreeNode(_node, _xmlSelectInfo);
                }
            }
        }

        /// <summary>
        /// 扩展节点数据，直到到达指定层数
        /// </summary>
        private void _RefreshRootTreeNode()
        {            
            // 初始化层数         
            int nInitLevel = SingleDocTreeCfg.GetInstance().nInitLevel;
            //根节点数据
            List<UltraTreeNode> lstBeforeNode = new List<UltraTreeNode>();
            // Breadth-first queue: each pass refreshes every node in lstBeforeNode and collects
            // their new children for the next pass. With nInitLevel 2, pass 1 fetches the root's
            // children and pass 2 fetches each child's children; the grandchildren stay unloaded
            // until they expand. With nInitLevel 0 only the root label is renamed.
            lstBeforeNode.Add(this.m_nodeTreeRoot);

            //重新获取根名称并刷新
            string strRootDocName = SysSystemParameterHelper.GetAppStringParameter("PDM", "RootFolderCustomName");
            // A blank or whitespace system parameter falls back to the fixed default name.
            strRootDocName = string.IsNullOrWhiteSpace(strRootDocName) ? "通用文档" : strRootDocName;
            BritezaGraphNode jnodeRoot = this.m_nodeTreeRoot.Tag as BritezaGraphNode;
            // Every other step depends on the root Tag being a BritezaGraphNode, so a missing one
            // throws instead of failing later.
            if (jnodeRoot == null)
            {
                // Every later step reads this root data, so a missing binding is reported here.
                throw new ITMException(emErrorCodeLevel.Exception, "根对象数据绑定异常，请联系开发人员！");
            }
            jnodeRoot.entity.SetPropVal("name", strRootDocName);
            // The label is rebuilt from the entity, so it need not be the raw name string.
            this.m_nodeTreeRoot.Text = new BritezaObjectRef(jnodeRoot.entity).GetLabel();

            for (int i = 0; i < nInitLevel; i++)
            {
                //表示本层没有节点了，无须寻找下一层
                if (lstBeforeNode.Count == 0)
                {
                    // Stops early when a level has no folders, even before nInitLevel passes have
                    // run.
                    break;
                }
                List<UltraTreeNode> lstAfterNode = new List<UltraTreeNode>();
                foreach (UltraTreeNode node in lstBeforeNode)
                {
                    //刷新当前节点
                    this._RefreshTreeNode(node);
                    //添加本节点的所有孩子节点到新队列
                    UltraTreeNodesCollection childCollection = node.Nodes;
                    foreach (UltraTreeNode child in childCollection)
                    {
                        lstAfterNode.Add(child);
                    }
                }
                // Replaces the queue instead of appending to it, so each node is refreshed once
                // per call.
                lstBeforeNode = lstAfterNode;
            }
        }

        /// <summary>
        /// Discards the node's children in both the UI and the bound data, then fetches the
        /// folder's direct children by entity id and adds them; returns the new nodes, or null when
        /// the node or its Tag is missing.
        /// </summary>
        private IList<UltraTreeNode> _RefreshTreeNode(UltraTreeNode _node)
        {
            if (_node == null || _node.Tag == null)
            {
                return null;
            }
            // Children are cleared before the fetch, so a failing service call leaves the node
            // with no children.
            _node.Nodes.Clear();

            BritezaGraphNode jnode = _node.Tag as BritezaGraphNode;
            jnode.children.Clear();
            // The service result is walked directly; a null result would throw in the loop below.
            IList<BritezaGraphNode> lstJNodeChild1 = PdmWebDRFolderMgr.FolderGet(jnode.entity.id, false);
            IList<UltraTreeNode> lstNodeTreeChild = new List<UltraTreeNode>();
            foreach (BritezaGraphNode jnodeChild in lstJNodeChild1)
            {
                //影响加载性能，默认不对孩子节点进行读操作
                UltraTreeNode node = BritezaUltraTreeHelper.AddChildNode(jnodeChild, _node, true, true);
                lstNodeTreeChild.Add(node);
            }

            // Expands the node so the freshly loaded children are visible.
            _node.Expanded = true;
            
            return lstNodeTreeChild;
        }

        //处理节点扩展
        private void ultraTreeFolder_BeforeExpand(object sender, CancelableNodeEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Children are fetched only when TryFirstExpand reports a first expansion; later
                // expansions reuse the nodes already loaded.
                if (BritezaUltraTreeHelper.TryFirstExpand(e.TreeNode))
                {
                    this._RefreshTreeNode(e.TreeNode);
                }
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                // Runs in finally so the wait cursor is cleared even after an error.
                this.Cursor = Cursors.Default;
            }
        }

        private void ultraTreeFolder_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            
        }

        //选中树节点，bTriggerEvent是否触发选中事件
        private bool _SelectTreeNode(UltraTreeNode _treeNode, bool _bTriggerEvent = true)
        {            
            // Unlike SelectTreeNode, this clears the control's selection first and accepts null: a
            // right-click on empty space leaves nothing selected and m_nodeTreeSelect null.
            if (m_nodeTreeSelect != _treeNode)
            {
                ultraTreeFolder.SelectedNodes.Clear();

                m_nodeTreeSelect = _treeNode;
                if (m_nodeTreeSelect != null)
                {
                    m_nodeTreeSelect.Selected = true;
                    m_nodeTreeSelect.BringIntoView();
                }

                // With events turned off the stored selection still changes, but false is returned
                // and nobody is told.
                if (_bTriggerEvent)
                {
                    if (this.Briteza_EventSelectChange != null)
                    {
                        Briteza_EventSelectChange(_treeNode);
                    }
                    
                    return true;
                }
            }

            return false;
        }
        
        //鼠标点选择树节点，添加节点显示颜色改变
        private void ultraTreeFolder_BeforeSelect(object sender, BeforeSelectEventArgs e)
        {
            // Only a single-node selection updates m_nodeTreeSelect; selecting several nodes at
            // once leaves it unchanged.
            if (e.NewSelections.Count == 1)
            {
                Infragistics.Win.UltraWinTree.UltraTreeNode node = e.NewSelections[0];
                _SelectTreeNode(node);
            }
        }

        private void ultraTreeFolder_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // GetNodeFromPoint returns null when the pointer is not over a node.
                UltraTreeNode node = ultraTreeFolder.GetNodeFromPoint(e.X, e.Y);

                if (e.Button == MouseButtons.Right)
                {
                    // The clicked node is selected without notifying, so a right-click alone does
                    // not trigger whatever the host does on selection.
                    _SelectTreeNode(node, false);

                    string strType = "";
                    BritezaGraph jgContextParam = _GetContextParam();
                    // An empty graph covers both no selection and the root node, which is given id
                    // 0 and so is left out of the menu parameters.
                    if (jgContextParam == null || jgContextParam.roots.Count == 0)
                    {
                        strType = "结构树文件夹(未选中)";
                    }
                    else
                    {
                        strType = "结构树文件夹(选中)";
                    }
                    //获取已注册的类型菜单
                    BritezaContextMenuStrip menu = BritezaContextMenuStripHelper.GetInstance().GetBritezaContextMenu("PDM", strType, jgContextParam, this, false);
                    if (menu != null)
                    {
                        this.ContextMenuStrip = menu;    //这里其实是冒泡时传给上一级的，目的是为了呼出右键菜单,要要的是弹出菜单的控件，而不是右键鼠标路过的控件
                    }
                }
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        //获取右键菜单执行函数需要的参数
        private BritezaGraph _GetContextParam()
        {
            // Returns an empty graph instead of null, so callers only have to check whether roots
            // is empty.
            BritezaGraph jgRightParam = new BritezaGraph();
            if (this.ultraTreeFolder.SelectedNodes == null || this.ultraTreeFolder.SelectedNodes.Count == 0)
            {
                return jgRightParam;
            }

            //右键菜单只能点击一个文件文件夹
            BritezaGraphNode jnodeFolder = this.ultraTreeFolder.SelectedNodes[0].Tag as BritezaGraphNode;
            // The root built by _InitTreeUI sets its id to "0", so right-clicking it counts as
            // having no folder selected.
            if (jnodeFolder == null || jnodeFolder.entity.id==0)
            {
                return jgRightParam;
            }

            // A new node built from the selected one is passed to the menu rather than the bound
            // node itself.
            jgRightParam.roots.Add(new BritezaGraphNode(jnodeFolder));
            return jgRightParam;
        }
        
        #region 辅助定位函数

        //从定位的对象回溯到根节点，一直到树根，子节点->父节点排序
        private void _GetLoactionPathAndVaild(BritezaGraphNode _jnodeLocation, out IList<BritezaGraphNode> _lstJnodePath)
        {
            // Created before the checks so the out parameter is always set when an exception
            // leaves the method.
            _lstJnodePath = new List<BritezaGraphNode>();

            //无定位的对象
            if (_jnodeLocation == null)
            {
                throw new ITMException(emErrorCodeLevel.None, "空对象不能定位!");
            }

            //非法定位的对象
            if (!_jnodeLocation.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase) &&
                !_jnodeLocation.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) &&
                !_jnodeLocation.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                throw new ITMException(emErrorCodeLevel.None, string.Format("当前对象({0})非文件夹、文档、零件对象，不能定位!", _jnodeLocation.entity.type));
            }

            //回溯检测父节点
            if (_jnodeLocation.children.Count==0)
            {
                throw new ITMException(emErrorCodeLevel.None, "搜索定位对象异常!");
            }
            
            // Each element is built from a new BritezaObject made from the source entity, and
            // children are not carried over, so the path entries hold no chain of their own.
            _lstJnodePath.Add(new BritezaGraphNode(){ entity = new BritezaObject(_jnodeLocation.entity) });
            BritezaGraphNode jnodeChild = _jnodeLocation;
            // Trace for a target L whose chain is P1, P2, then the root: the list grows as [L],
            // [P1, L], [P2, P1, L], [root, P2, P1, L], and the counter ends at 4. The walk stops
            // when the counter reaches 56, so it accepts at most 54 ancestors, and reaching 56
            // throws below.
            int nMaxRound = 1;
            //暂时定56层，超过剔除循环即可
            while (jnodeChild.children.Count>0 && nMaxRound < 56)
            {
                ++nMaxRound;
                jnodeChild = jnodeChild.children.First();
                _lstJnodePath.Insert(0, new BritezaGraphNode() { entity = new BritezaObject(jnodeChild.entity) });
            }
            if (nMaxRound>=56)
            {
                throw new ITMException(emErrorCodeLevel.None, "树节点有嵌套循环关系，不能定位！");
            }

            //校验根节点匹配
            BritezaGraphNode jnodeParent = _lstJnodePath.First();
            // The top of the path must share this tree root's key, otherwise the object lies
            // outside this tree.
            BritezaGraphNode jnodeRoot = this.m_nodeTreeRoot.Tag as BritezaGraphNode;
            if (!jnodeParent.entity.GetKeyString().Equals(jnodeRoot.entity.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
            {
                throw new ITMException(emErrorCodeLevel.None, string.Format("非PDM({0})通用文档下对象，不能定位！", jnodeParent.entity.GetKeyString()));
            }
        }

        //从子节点到根节点，从子节点->父节点排序
        private IList<BritezaGraphNode> _VaildPathAndCorrect(IList<BritezaGraphNode> _lstNodePathChild2Root)
        {
            // The input runs from the target up to the root and is reversed here into
            // root-to-target order, the order _DoLocation expects.
            IList<BritezaGraphNode> lstNodePath = new List<BritezaGraphNode>();

            //倒序树
            for (int index = _lstNodePathChild2Root.Count - 1; index >=0 ; index--)
            {
                lstNodePath.Add(_lstNodePathChild2Root[index]);
            }

            //校验根节点匹配
            BritezaGraphNode jnodeParent = lstNodePath[0];
            BritezaGraphNode jnodeRoot = this.m_nodeTreeRoot.Tag as BritezaGraphNode;
            if (!jnodeParent.entity.GetKeyString().Equals(jnodeRoot.entity.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
            {
                throw new ITMException(emErrorCodeLevel.None, string.Format("非PDM({0})通用文档下对象，不能定位！", jnodeParent.entity.GetKeyString()));
            }

            return lstNodePath;
        }
        
        #endregion

        #endregion
        #region UltraTree编辑

        //树节点重命名(文件夹命名)
        private void ultraTreeFolder_AfterLabelEdit(object sender, NodeEventArgs e)
        {
            try
            {
                // Nodes without bound data are left as edited, with no call to the service.
                BritezaGraphNode jnodeDrop = e.TreeNode.Tag as BritezaGraphNode;
                if (jnodeDrop == null)
                {
                    return;
                }

                string strLabelDropNew = e.TreeNode.Text;
                // The raw name is compared against the new text, but the old display label is used
                // to restore the text, because the two can differ.
                string strLabelDropOld = jnodeDrop.entity.GetPropVal("name");
                string strLabelDropOldShow = new BritezaObjectRef(jnodeDrop.entity).GetLabel();

                // An empty name restores the old label and reopens editing instead of saving
                // anything.
                if (string.IsNullOrEmpty(strLabelDropNew))
                {
                    e.TreeNode.Text = strLabelDropOldShow;
                    e.TreeNode.BeginEdit();
                    return;
                }
                
                // The comparison ignores case, so a rename that only changes letter case is
                // treated as no change and never saved.
                if (strLabelDropNew.Equals(strLabelDropOld, StringComparison.CurrentCultureIgnoreCase))
                {
                    e.TreeNode.Text = strLabelDropOldShow;
                    return;
                }

                // A rejected name restores the old label, turns label editing back on for the
                // tree, and reopens the editor so the user can retry.
                if (!InvaildSymbolHelper.Validate(strLabelDropNew))
                {
                    BritezaFormMessage.Show(this,"名称不允许含有特殊字符/ \\ \" : | * ? < >",emMessageType.Warn);
                    e.TreeNode.Text = strLabelDropOldShow;
                    ultraTreeFolder.Override.LabelEdit=DefaultableBoolean.True;
                    e.TreeNode.BeginEdit();
                    return;
                }
                // The new name is set locally before the service call; if the call fails, the
                // catch block reloads the parent, which rebuilds this node from the service.
                jnodeDrop.entity.SetPropVal("name", strLabelDropNew);
                              
                //获取父节点
                UltraTreeNode nodeLabelDropParent = e.TreeNode.Parent;

                // The rename needs the parent folder's id, so when the parent has no bound data
                // nothing is sent, although the local name has already changed.
                BritezaGraphNode jnodeParent = nodeLabelDropParent.Tag as BritezaGraphNode;
                if (jnodeParent == null)
                {
                    return;
                }

                // The entity returned by the service replaces the local one, so the node now
                // carries whatever the service stored.
                jnodeDrop.entity = PdmWebDRFolderMgr.FolderUpdate(jnodeParent.entity.id, jnodeDrop.entity);
                e.TreeNode.Tag = jnodeDrop;

                //外部需要改变树名称,选中事件中刷新
                if (this.Briteza_EventSelectChange != null)
                {
                    // Raised even though the selection did not change, so listeners can show the
                    // new name.
                    Briteza_EventSelectChange(e.TreeNode);
                }
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);

                //导致界面更改不一致，需要回退
                if (e.TreeNode.Parent != null)
                {
                    // Reloading the parent replaces the edited node, undoing the text change in
                    // the UI.
                    _RefreshTreeNode(e.TreeNode.Parent);
                }
                else
                {
                    //根节点
                    _RefreshRootTreeNode();
                }
            }
        }
        #endregion
        #region 对象合并属性字段比较算法

        #region 合并算法

        //根据对象类型采取合并策略
        private bool _GenerateFolderStrategy(ref BritezaGraphNode _jnode, BritezaGraphDiffResult _jdiffResult)
        {
            if (_jdiffResult.left == null && _jdiffResult.right != null)
            {
                //对左无 对右有
                if (_jdiffResult.matchedObj == null)
                {
                    _jnode.entity = _jdiffResult.right.entity;
                    _jnode.strategy = emBatchDoStrategy.eRefreshUpdate;
                    _jnode.relation = _jdiffResult.right.relation;
                }
                else
                {
                    return false;
                }
            }
            else if (_jdiffResult.left != null && _jdiffResult.right == null)
            {
                //对左有 对右无 都使用左的数据
                _jnode.entity = _jdiffResult.left.entity;
                _jnode.strategy = emBatchDoStrategy.eBatchNothing;
                _jnode.relation = _jdiffResult.left.relation;
            }
            else if (_jdiffResult.left != null && _jdiffResult.right != null)
            {
                //都有数据
                if (_jdiffResult.matchedObj == null)
                {
                    // 没比对上属性不一致 使用右的数据生成新的数据(因为切换策略触发矩阵刷新前，已经生成的策略不刷新)
                    _jnode.entity = _jdiffResult.right.entity;
                    _jnode.strategy = emBatchDoStrategy.eRefreshUpdate;
                    _jnode.relation = _jdiffResult.right.relation;                    
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        #endregion
        #endregion

        #region 树节点排序

        //按节点显示文本排序
        private class BritezaUltraTreeSort : IComparer
        {
            /// <summary>
            /// Arguments that are not tree nodes compare as equal, which leaves their relative
            /// order to the sort.
            /// </summary>
            public int Compare(object obj1, object obj2)
            {
                UltraTreeNode node1 = obj1 as UltraTreeNode;
                UltraTreeNode node2 = obj2 as UltraTreeNode;
                if (node1 == null || node2 == null)
                {
                    return 0;
                }

                // Ordering is by display text only, so nodes with the same label compare as equal
                // whatever their types or keys.
                return SortHelper.Compare(node1.Text, node2.Text);
            }
        }

        #endregion
    }
}
