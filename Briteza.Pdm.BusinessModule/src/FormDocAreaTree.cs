/*
 * Shows the documents of one folder as a tree inside a borderless form. ShowDetail loads the
 * folder's document graph through PdmWebDRDocumentMgr and sorts the top-level nodes by name.
 * _FillData then flattens each graph, depth-first, into the tree's DataTable, linking rows by
 * keyid and parentkeyid and writing reference markers onto entities as it goes. Mouse and
 * selection events rebuild m_lstSelectedItem and raise the selection-changed event with the parent
 * document or folder, and the SetItemSelected overloads locate nodes by key string, expanding
 * nodes on the way down. The control and table are built only on the first loading ShowDetail, so
 * m_ultraTree is null until then.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonUI;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ReportPrint;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.ObjectRef;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.Global;
using Briteza.Pdm.CommonDataInfo;
using System.Data;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.CommonUI;
using System.Drawing;
using Infragistics.Shared;
using System.Linq;
using Briteza.Workflow.WebServiceMgr;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// 文档树
    /// </summary>
    public class FormDocAreaTree : FormFolderDetailArea
    {
        /// <summary>
        /// 文档树表格
        /// </summary>
        private BritezaUltraGridTree m_ultraTree;

        /// <summary>
        /// 文档树对应的数据表
        /// </summary>
        private DataTable m_dataTable;

        /// <summary>
        /// 缓存选择文档父节点
        /// </summary>
        private BritezaGraphNode m_jnodeParentDoc = null;

        /// <summary>
        /// 配置信息
        /// </summary>
        private IList<XmlConfigColumnItem> m_lstXmlConfig;

        /// <summary>
        /// 设计器组件容器
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// PDM主窗口文档数窗体构造方法
        /// </summary>
        public FormDocAreaTree()
        {
            // Only sets the form's size and border here; the tree control, its handlers and its
            // data table are created later by _InitControls and _InitDataTable on the first
            // ShowDetail that loads data.
            InitializeComponent();
        }

        /// <summary>
        /// 文档树窗体是否显示
        /// </summary>
        /// <returns>是否显示</returns>
        public override bool IsShow()
        {
            return base.IsShow();
        }

        /// <summary>
        /// 获取界面简称(用于获取相应的配置信息[应用说明:对应窗体右键打印中内置报表])
        /// </summary>
        /// <returns>界面简称</returns>
        public override string GetFormInnerName()
        {
            return "DocTree";
        }

        #region 界面初始化相关

        /// <summary>
        /// 初始化窗体控件
        /// </summary>
        private void _InitControls()
        {
            // Runs once, guarded by m_bInitialed in ShowDetail, so the three handlers are never
            // attached twice to the same control.
            m_ultraTree = new BritezaUltraGridTree();
            m_ultraTree.InitializeDataNode += new InitializeDataNodeEventHandler(m_ultraTreeDoc_InitializeDataNode);
            m_ultraTree.AfterSelect += new AfterNodeSelectEventHandler(ultraTreeDoc_AfterSelect);
            m_ultraTree.MouseDown += new MouseEventHandler(ultraTreeDoc_MouseDown);
            Controls.Add(m_ultraTree);
        }

        /// <summary>
        /// 初始化数据表
        /// </summary>
        private void _InitDataTable()
        {
            try
            {
                m_ultraTree.BeginUpdate();
                // After this call, m_dataTable and m_lstXmlConfig are read from the control;
                // _RecursiveTreeNode and RefreshShowItemChanged write rows into that table using
                // these column items.
                m_ultraTree.Initialize("PDM_主窗口文档树.xml", "", true);
                // If DataSource is not a DataTable, the cast yields null and the first NewRow in
                // _RecursiveTreeNode throws.
                m_dataTable = m_ultraTree.DataSource as DataTable;
                m_lstXmlConfig = m_ultraTree.GetConfigReport().GetListConfigReport();
                m_ultraTree.EndUpdate();
            }
            finally
            {
                // EndUpdate is called inside the try for the normal path; this check closes update
                // mode only when Initialize or a later line threw first, so EndUpdate is not
                // issued twice.
                if (m_ultraTree.IsUpdating)
                {
                    m_ultraTree.EndUpdate();
                }
            }
        }

        /// <summary>
        /// 递归操作树对应的数据表
        /// </summary>
        /// <param name="_jnodeDoc">文档节点</param>
        /// <param name="_parentRow">父节点</param>
        /// <param name="_bLoadReferenceInfo">是否加载文档的参照相关信息</param>
        private void _RecursiveTreeNode(BritezaGraphNode _jnodeDoc, DataRow _parentRow, bool _bLoadReferenceInfo)
        {
            // Builds rows depth-first in pre-order: the current node's row is added before its
            // children's, so every parent row already exists, with its keyid, when a child row
            // refers to it through parentkeyid.
            DataRow row = m_dataTable.NewRow();

            #region 文档参照处理

            // When the relation into this node is flagged as a reference, each node returned by
            // GetAllNodes is stamped with the reference flag and the relation's reference_objid.
            // The same objid is used for every node in the loop.
            if (_jnodeDoc.relation.GetPropVal("reference").ConvertToBool())
            {
                foreach (BritezaGraphNode node in _jnodeDoc.GetAllNodes())
                {
                    //参照文档
                    string objid = _jnodeDoc.relation.GetPropVal("reference_objid");

                    node.entity.SetPropVal("*reference", "是");
                    node.entity.SetPropVal("*reference_OBJID", objid);

                    //加载文档参照对象的相关属性
                    if (_bLoadReferenceInfo)
                    {
                        // Any failure while loading the referenced object is swallowed, so one
                        // missing target never stops the whole tree from filling.
                        try
                        {
                            long objidLong = 0;
                            // TryParse leaves 0 when the text is empty or not a number. For
                            // example, "abc" gives 0, which fails the > 0 test below, so nothing
                            // is loaded for that node.
                            long.TryParse(objid, out objidLong);

                            if (_bLoadReferenceInfo && objidLong > 0)
                            {
                                BritezaObject refObj = null;
                                // A reference to the node's own entity reuses the in-memory
                                // object. Any other id costs a server Load, using this entity's
                                // type together with the parsed id.
                                if (objidLong == _jnodeDoc.entity.id)
                                {
                                    refObj = _jnodeDoc.entity;
                                }
                                else
                                {
                                    refObj = new BritezaObject(objidLong, _jnodeDoc.entity.type);
                                    WebPersistenceMgr mgr = new WebPersistenceMgr(null);
                                    refObj = mgr.Load<BritezaObject>(refObj);
                                }

                                // Every property of the referenced object is copied onto each node
                                // under the "*refInfo_" prefix, so configured columns can show it
                                // without clashing with the node's own properties.
                                foreach (KeyValuePair<string, string> pair in refObj.properties)
                                {
                                    node.entity.SetPropVal("*refInfo_" + pair.Key, pair.Value);
                                }
                            }
                        }
                        catch
                        {
                            //目标参照关系缺失
                        }
                    }
                }
            }
            else
            {
                // Because ancestors are handled first, a node under a referenced relation already
                // carries the "*reference" flag when the recursion reaches it. Its children are
                // then marked as having a referenced parent. A node that no ancestor stamped is
                // explicitly set to the "not referenced" value instead.
                if (_jnodeDoc.entity.GetPropVal("*reference").ConvertToBool())
                {
                    foreach (BritezaGraphNode node in _jnodeDoc.GetAllChildNodes())
                    {
                        //设置父节点被参照
                        node.entity.SetPropVal("*parentRef", "是");
                    }
                }
                else
                {
                    //默认未被参照
                    _jnodeDoc.entity.SetPropVal("*reference", "否");
                }
            }

            #endregion

            #region 加载当前行

            // Each configured column's display name is used as the DataTable column name, so every
            // configured item must have a matching column in the table built by Initialize.
            foreach (XmlConfigColumnItem col in m_lstXmlConfig)
            {
                row[col.m_strDisplayName] = col.GetObjLinkVal(_jnodeDoc);
            }

            // keyid comes from the entity's key string, and root rows get a null parentkeyid.
            // These two columns are what nest the rows under one another.
            row["keyid"] = _jnodeDoc.entity.GetKeyString();
            row["parentkeyid"] = _parentRow == null ? null : _parentRow["keyid"];

            m_dataTable.Rows.Add(row);

            #endregion

            #region 递归加载子节点

            // Each child is linked to its parent before its row is built, just as _FillData links
            // top-level nodes to the folder.
            foreach (BritezaGraphNode nodeChild in _jnodeDoc.children)
            {
                nodeChild.SetParentObjLink(_jnodeDoc);
                _RecursiveTreeNode(nodeChild, row, _bLoadReferenceInfo);
            }

            #endregion
        }

        /// <summary>
        /// 数据填充
        /// </summary>
        /// <param name="_lstJnode">数据源</param>
        private void _FillData(IList<BritezaGraphNode> _lstJnode)
        {
            // Rows are cleared before the empty check, so a null or empty list leaves an empty
            // tree rather than the previous folder's rows.
            m_dataTable.Rows.Clear();
            if (_lstJnode == null || _lstJnode.Count == 0)
            {
                return;
            }

            try
            {
                m_ultraTree.BeginUpdate();

                //加载文档参照相关信息
                bool bLoadReferenceInfo = SysSystemParameterHelper.GetAppStringParameter("PDM", "IsLoadDocReferenceDetailInfo").ConvertToBool();
                foreach (BritezaGraphNode _jnodeDoc in _lstJnode)
                {
                    // Top-level documents are linked to the current folder node before recursion
                    // starts.
                    _jnodeDoc.SetParentObjLink(m_nodeParentFolder);
                    _RecursiveTreeNode(_jnodeDoc, null, bLoadReferenceInfo);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (m_ultraTree.IsUpdating)
                {
                    m_ultraTree.EndUpdate();
                }
            }
        }

        #endregion

        #region 定位相关

        /// <summary>
        /// 递归定位选中文档节点
        /// </summary>
        /// <param name="_lstTreeNode">节点列表</param>
        /// <param name="_jobjFindDoc">要查找的操作文档对象</param>
        private bool _RecursiveFindItemSelected(IList<UltraTreeNode> _lstTreeNode, BritezaObject _jobjFindDoc)
        {
            // Searches one level at a time: every sibling in the list is compared before any of
            // them is descended into. So a match at this level wins over a deeper match under an
            // earlier sibling. Only visible children are searched.
            if (_lstTreeNode.Count == 0)
            {
                return false;
            }

            //1.当前层节点查找
            foreach (UltraTreeNode node in _lstTreeNode)
            {
                // Every tree node's "绑定对象" cell must hold a BritezaGraphNode, or this dereference
                // throws.
                BritezaGraphNode _jnodeCur = node.Cells["绑定对象"].Value as BritezaGraphNode;
                // Keys are compared ignoring case. A match replaces the whole selection with this
                // single node and makes it the active node.
                if (_jnodeCur.entity.GetKeyString().Equals(_jobjFindDoc.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                {
                    m_ultraTree.SelectedNodes.Clear();
                    node.Selected = true;
                    m_ultraTree.ActiveNode = node;
                    return true;
                }
            }

            //2.递归查找
            foreach (UltraTreeNode node in _lstTreeNode)
            {
                //加载子节点(我们确保没有子节点的节点则直接展开)
                node.Expanded = true;

                //递归(X)
                IList<UltraTreeNode> lstNodeChildren = new List<UltraTreeNode>();
                // Every node visited on the way down is expanded, so a search leaves the nodes it
                // passed through expanded even when they held no match.
                foreach (UltraTreeNode nodeChild in node.Nodes)
                {
                    if (nodeChild.Visible)
                    {
                        lstNodeChildren.Add(nodeChild);
                    }
                }
                if (_RecursiveFindItemSelected(lstNodeChildren, _jobjFindDoc))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region 事件处理

        /// <summary>
        /// Puts the entity's 24x24 image on the first cell whose column in column set 0 is visible,
        /// then stops. Cell index i is used to index the columns as well. Exceptions are shown in a
        /// message box rather than propagated to the control.
        /// </summary>
        private void m_ultraTreeDoc_InitializeDataNode(object sender, InitializeDataNodeEventArgs e)
        {
            try
            {
                UltraTreeNode node = e.Node;

                #region 设置视图图标相关
                if (node.Cells["绑定对象"].Value is BritezaGraphNode)
                {
                    BritezaGraphNode jnodeCur = node.Cells["绑定对象"].Value as BritezaGraphNode;
                    for (int i = 0; i < node.Cells.Count; i++)
                    {
                        if (m_ultraTree.ColumnSettings.ColumnSets[0].Columns[i].Visible)
                        {
                            node.Cells[i].Appearance.Image = new BritezaObjectRef(jnodeCur.entity).GetImage(emImageSize.Image24_24);
                            break;
                        }
                    }
                }
                #endregion

                if (node.Nodes.Count == 0)
                {
                    //确认无子节点并展开(TreeView默认展开时会自动加载子节点)
                    node.Expanded = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 选择发生改变时触发
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void ultraTreeDoc_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                // Any change in the tree's selection rebuilds m_lstSelectedItem and notifies
                // listeners through _TrrigerSelectTreeNode.
                _TrrigerSelectTreeNode();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 鼠标按下事件
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void ultraTreeDoc_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                #region 非实际位置不触发
                // Both bounds are exclusive. For example, with X = 0 and Width = 200, clicks at
                // e.X = 0 or e.X = 200 are ignored and only 1 to 199 are handled; Y is treated the
                // same way.
                Rectangle displayRect = (sender as BritezaUltraGridTree).DisplayRectangle;
                if (e.X <= displayRect.X || e.X >= displayRect.X + displayRect.Width)
                {
                    return;
                }
                if (e.Y <= displayRect.Y || e.Y >= displayRect.Y + displayRect.Height)
                {
                    return;
                }
                #endregion

                // Activation is raised for the current folder before the selection is changed by
                // this click.
                OnBriteza_EventFormActiveChange(m_nodeParentFolder);

                UltraTreeNode node = m_ultraTree.GetNodeFromPoint(e.Location);
                if (node != null)
                {
                    // Clicking a node that is already part of a multi-selection keeps that
                    // selection. Clicking a node outside it replaces the selection with just that
                    // node.
                    if (!m_ultraTree.SelectedNodes.Contains(node))
                    {
                        m_ultraTree.SelectedNodes.Clear();
                        node.Selected = true;
                    }
                }
                else
                {
                    //点击空白区域则清空选择状态
                    m_ultraTree.SelectedNodes.Clear();
                }

                #region 鼠标右键操作
                // Only a single right-click builds a menu. Which menu definition is used depends
                // on m_lstSelectedItem, which holds whatever the last call to
                // _TrrigerSelectTreeNode collected.
                if (e.Button == MouseButtons.Right && e.Clicks == 1)
                {
                    // The tree's own menu is cleared and the built menu is attached to the form
                    // instead.
                    m_ultraTree.ContextMenuStrip = null;

                    #region 为造树节点菜单
                    BritezaGraph jgraphParam = GetContextMenuParam();
                    string _strMenu = "";
                    if (m_lstSelectedItem != null && m_lstSelectedItem.Count > 0)
                    {
                        _strMenu = "文档树文档(选中)";
                    }
                    else
                    {
                        _strMenu = "文档树文档(未选中)";
                    }
                    BritezaContextMenuStrip menuStripForControlDoc = BritezaContextMenuStripHelper.GetInstance().GetBritezaContextMenu("PDM", _strMenu, jgraphParam, this, false);

                    this.ContextMenuStrip = menuStripForControlDoc;
                    #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 触发选择节点
        /// </summary>
        private void _TrrigerSelectTreeNode()
        {
            // A new list is created on each call. An entry is null when a selected node's bound
            // cell does not hold a BritezaGraphNode.
            m_lstSelectedItem = new List<BritezaGraphNode>();
            foreach (UltraTreeNode node in m_ultraTree.SelectedNodes)
            {
                m_lstSelectedItem.Add(node.Cells["绑定对象"].Value as BritezaGraphNode);
            }
            // The parent document is taken from the Tag of the first selected node's parent and is
            // null for top-level nodes. In that case, the event below receives the folder instead.
            m_jnodeParentDoc = m_ultraTree.SelectedNodes.Count > 0 ? (m_ultraTree.SelectedNodes[0].Parent == null ? null : m_ultraTree.SelectedNodes[0].Parent.Tag as BritezaGraphNode) : null;
            OnBriteza_EventSelectChanged(m_lstSelectedItem, m_jnodeParentDoc == null ? m_nodeParentFolder : m_jnodeParentDoc);
        }

        #endregion

        #region 节点操作

        /// <summary>
        /// 全部展开节点
        /// </summary>
        public void ExpandAll()
        {
            m_ultraTree.ExpandAll();
        }

        /// <summary>
        /// 全部收缩节点
        /// </summary>
        public void CollapseAll()
        {
            m_ultraTree.CollapseAll();
        }

        /// <summary>
        /// 获得所有部项
        /// </summary>
        /// <returns>部项列表</returns>
        public IList<BritezaGraphNode> GetAllItems()
        {
            // Taken from the folder graph held in m_nodeParentFolder rather than from the tree's
            // rows, so it does not depend on which nodes are visible or expanded.
            return m_nodeParentFolder.GetAllChildNodesByType("PdmDocumentRev");
        }

        /// <summary>
        /// 设置选中节点(找到的第一个匹配节点)
        /// </summary>
        /// <param name="_jnodeDoc">文档节点</param>
        /// <returns>是否找到</returns>
        public bool SetItemSelected(BritezaGraphNode _jnodeDoc)
        {
            // A null argument returns false without touching the selection. Otherwise, the visible
            // top-level nodes seed _RecursiveFindItemSelected.
            if (_jnodeDoc == null)
            {
                return false;
            }

            IList<UltraTreeNode> _lstNode = new List<UltraTreeNode>();
            foreach (UltraTreeNode node in m_ultraTree.Nodes)
            {
                if (node.Visible)
                {
                    _lstNode.Add(node);
                }
            }
            return _RecursiveFindItemSelected(_lstNode, _jnodeDoc.entity);
        }

        /// <summary>
        /// 设置选中节点(找到的第一个匹配节点)
        /// </summary>
        /// <param name="_jobjDoc">文档对象</param>
        /// <returns>是否找到</returns>
        public bool SetItemSelected(BritezaObject _jobjDoc)
        {
            // Same search as the node overload, matching by the object's key string directly.
            if (_jobjDoc == null)
            {
                return false;
            }

            IList<UltraTreeNode> _lstNode = new List<UltraTreeNode>();
            foreach (UltraTreeNode node in m_ultraTree.Nodes)
            {
                if (node.Visible)
                {
                    _lstNode.Add(node);
                }
            }
            return _RecursiveFindItemSelected(_lstNode, _jobjDoc);
        }

        /// <summary>
        /// 定位到节点
        /// </summary>
        /// <param name="lstNodePathDoc">节点地址[从最外层到想要定位的节点之间的所有节点,后续可能需要扩展倒数第二个节点类型参数,进而明确唯一对应的节点.目前已经改为来源自guid的节点唯一标识id]</param>
        public void SetItemSelected(IList<BritezaGraphNode> lstNodePathDoc)
        {
            //1.遍历当前第一层节点
            IList<UltraTreeNode> lstNodeChildren = new List<UltraTreeNode>();
            // Unlike the recursive search, this walks the path strictly by level: path element i
            // must match a visible node among the children of the node matched for element i - 1.
            // An empty path changes nothing and does not throw.
            foreach (UltraTreeNode nodeChild in m_ultraTree.Nodes)
            {
                if (nodeChild.Visible)
                {
                    lstNodeChildren.Add(nodeChild);
                }
            }

            //2.根据层级遍历(无法通过递归方法查找了)
            int i = 1;
            foreach (BritezaGraphNode nodeFind in lstNodePathDoc)
            {
                UltraTreeNode nodeCur = null;
                foreach (UltraTreeNode nodeChild in lstNodeChildren)
                {
                    BritezaGraphNode jnodeCur = nodeChild.Cells["绑定对象"].Value as BritezaGraphNode;
                    if (jnodeCur.entity.GetKeyString().Equals(nodeFind.entity.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        nodeCur = nodeChild;
                        break;
                    }
                }

                // A path element with no match at its level stops the walk with an exception that
                // carries the level number and the key being searched for.
                if (nodeCur == null)
                {
                    throw new Exception(string.Format("文档无法被定位到!文档查找层级:{0}" + "提示:{1}", i, nodeFind.entity.GetKeyString()));
                }
                // Only the last path element is selected. For a three-element path, nodes 1 and 2
                // are expanded, so their children become the candidate list, and node 3 becomes
                // the single selected and active node.
                if (i == lstNodePathDoc.Count)
                {
                    m_ultraTree.SelectedNodes.Clear();
                    nodeCur.Selected = true;
                    m_ultraTree.ActiveNode = nodeCur;
                }
                else
                {
                    //为了保证定位成立,我们会展开未顶层的节点(扩展树相关方法此时将可能获得不了子节点信息)
                    nodeCur.Expanded = true;

                    //获得下一层的节点
                    lstNodeChildren = new List<UltraTreeNode>();
                    foreach (UltraTreeNode nodeChild in nodeCur.Nodes)
                    {
                        if (nodeChild.Visible)
                        {
                            lstNodeChildren.Add(nodeChild);
                        }
                    }
                }

                i++;
            }
        }

        #endregion

        #region 基本数据相关

        /// <summary>
        /// 刷新显示(窗体相关参数修改后或者文档改变后调用)
        /// </summary>
        /// <param name="_jnodeFolder">文件夹节点</param>
        public override void RefreshShow(BritezaGraphNode _jnodeFolder)
        {
            // Setting m_bFirstLoad forces ShowDetail to reload the documents even for the same
            // folder.
            m_bFirstLoad = true;
            ShowDetail(_jnodeFolder);
        }

        /// <summary>
        /// 详细显示模型(导航器该文件夹节点改变后调用)
        /// </summary>
        /// <param name="_jnodeFolder">文件夹节点</param>
        public override void ShowDetail(BritezaGraphNode _jnodeFolder)
        {
            // The folder is always stored, even when the reload is skipped, so later calls such as
            // GetAllItems and the events use the latest folder. Data is fetched only while
            // m_bFirstLoad is set.
            m_nodeParentFolder = _jnodeFolder;
            if (!m_bFirstLoad)
            {
                return;
            }

            try
            {
                #region 初始化
                // The control and table are created lazily, on the first call that actually loads
                // data.
                if (!m_bInitialed)
                {
                    _InitControls();
                    _InitDataTable();
                    m_bInitialed = true;
                }

                Cursor = Cursors.WaitCursor;
                #endregion

                // Only the top-level documents are sorted by their name property, using the
                // default string comparer. Children keep the order the server returned them in.
                IList<BritezaGraphNode> lstJnodeDoc = PdmWebDRDocumentMgr.DocumentGet(m_nodeParentFolder.entity.id, m_nodeParentFolder.entity.type, true);
                lstJnodeDoc = lstJnodeDoc.OrderBy(o => o.entity.GetPropVal("name")).ToList();
                _FillData(lstJnodeDoc);

                // The flag is cleared only after a successful fill. If the fetch or fill throws,
                // m_bFirstLoad stays set and the next ShowDetail tries again. Listeners then
                // receive an empty selection for the folder.
                m_bFirstLoad = false;
                //最后触发变更
                OnBriteza_EventSelectChanged(null, m_nodeParentFolder);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 刷新显示项发生变动
        /// </summary>
        /// <param name="_lstJnodeUpdate">部项节点列表</param>
        /// <param name="_bReload">是否需要重新加载节点属性(不需要,则懒人模式!注意:此时节点引用发生变化)</param>
        public override void RefreshShowItemChanged(IList<BritezaGraphNode> _lstJnodeUpdate, bool _bReload = false)
        {
            // Calls are ignored until the tree has been initialised, and when the first updated
            // node is not a document revision. Other types further down the list are dropped by
            // the Where filters below.
            if (_lstJnodeUpdate == null || _lstJnodeUpdate.Count == 0)
            {
                return;
            }
            if (!m_bInitialed)
            {
                return;
            }
            if (!_lstJnodeUpdate[0].entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }

            try
            {
                // ToDictionary throws if two document nodes share an entity id, so each id may
                // appear only once in the update list.
                Dictionary<long, BritezaGraphNode> dicJObjDoc = _lstJnodeUpdate.Where(o => o.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)).ToDictionary(o => o.entity.id, o => o);
                // When reload is requested, the dictionary is rebuilt from every node in each
                // updated subtree. Those ids are re-fetched, and the fresh properties are merged
                // into the existing entities through AppendProp, so existing references stay
                // valid.
                if (_bReload)
                {
                    List<BritezaGraphNode> lstJnodeAll = new List<BritezaGraphNode>();
                    foreach (BritezaGraphNode node in _lstJnodeUpdate)
                    {
                        lstJnodeAll.AddRange(node.GetAllNodes());
                    }
                    dicJObjDoc = lstJnodeAll.Where(o => o.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)).ToDictionary(o => o.entity.id, o => o);

                    IList<BritezaObject> lstJobjChange = PdmWebDRDocumentMgr.DocumentReload(dicJObjDoc.Keys.ToList());
                    foreach (BritezaObject jobj in lstJobjChange)
                    {
                        if (dicJObjDoc.ContainsKey(jobj.id))
                        {
                            dicJObjDoc[jobj.id].entity.AppendProp(jobj.properties, true);
                        }
                    }
                }

                m_ultraTree.BeginUpdate();

                //1.更新节点显示属性
                IList<DataRow> lstDataRowConflict = new List<DataRow>();
                // Matching rows are collected first and rewritten afterwards. Their values are
                // recomputed from the dictionary's node, not from the node the row is bound to, so
                // the updated object's values appear.
                foreach (DataRow row in m_dataTable.Rows)
                {
                    if (row["绑定对象"] != null)
                    {
                        long objid = (row["绑定对象"] as BritezaGraphNode).entity.id;
                        if (dicJObjDoc.ContainsKey(objid))
                        {
                            lstDataRowConflict.Add(row);
                        }
                    }
                }

                foreach (DataRow row in lstDataRowConflict)
                {
                    foreach (XmlConfigColumnItem col in m_lstXmlConfig)
                    {
                        row[col.m_strDisplayName] = col.GetObjLinkVal(dicJObjDoc[(row["绑定对象"] as BritezaGraphNode).entity.id]);
                    }
                }

                // Listeners receive the updated nodes, with the cached parent document or the
                // folder as context. The tree's selection is then cleared.
                OnBriteza_EventSelectChanged(dicJObjDoc.Values.ToList(), m_jnodeParentDoc == null ? m_nodeParentFolder : m_jnodeParentDoc);

                m_ultraTree.SelectedNodes.Clear();
            }
            catch
            {
                throw;
            }
            finally
            {
                if (m_ultraTree.IsUpdating)
                {
                    m_ultraTree.EndUpdate();
                }
            }
        }

        /// <summary>
        /// 刷新移除当前选择(移除成功必要时需要发送外界业务通知)
        /// </summary>
        public void RefreshRemoveCurSelect()
        {
            // The selected nodes are copied into a list first, so removal does not enumerate
            // SelectedNodes while changing the tree. A failure to remove one node is ignored, and
            // the rest are still removed.
            IList<UltraTreeNode> lstTreeNode = new List<UltraTreeNode>();
            foreach (UltraTreeNode node in m_ultraTree.SelectedNodes)
            {
                lstTreeNode.Add(node);
            }

            foreach (UltraTreeNode node in lstTreeNode)
            {
                try
                {
                    node.Remove();
                }
                catch { }
            }

            // After clearing, _TrrigerSelectTreeNode raises the selection-changed event with an
            // empty list and the folder as context.
            m_ultraTree.SelectedNodes.Clear();
            _TrrigerSelectTreeNode();
        }

        #endregion

        #region 窗体设计器生成的代码

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">是否释放托管资源</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when it exists, then lets the base form release its
            // own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormDocAreaTree";
            this.Text = "FormDocAreaList";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
