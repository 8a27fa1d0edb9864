/*
 * Shows a folder's BOM as a grid tree, with a combo box listing the folder's BOM snapshots, and
 * lets the user refresh, compare, delete, upgrade or make current a snapshot through
 * PdmWebDRFolderMgr calls. RefreshShow and _Refresh clear the chosen snapshot, reload the combo
 * through _InitBomVersions, set m_bFirstLoad and call ShowDetail. On its first pass ShowDetail
 * builds the tree, then fetches parts with _GetBom and binds them through _FillData. Picking
 * another combo item reloads the tree for that snapshot unless m_bFirstLoad is set, and each
 * server action ends in _Refresh. Tree selection and right-clicks are raised as selection-change
 * and context-menu events, and RefreshShowItemChanged rewrites rows of already loaded parts in
 * place.
 */
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.FormsEx;
using Infragistics.Win;
using Briteza.Base.DataHandler;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using System.Net;
using Briteza.Base.CommonDataInfo;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Base.Global;
using Briteza.Pdm.Assistant;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.FunctionAssistant;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// BOM详细信息
    /// </summary>
    public partial class FormBomTree : FormFolderDetailArea
    {
        /// <summary>
        /// Only builds the designer controls; the grid tree itself is created later, on the first
        /// ShowDetail pass.
        /// </summary>
        public FormBomTree()
        {
            // Wires the button and combo handlers; btnBOMDelete and btnSetAsCurVer start disabled
            // until a snapshot is chosen.
            InitializeComponent();
        }
        #region 成员变量
        /// <summary>
        /// Bom树对象
        /// </summary>
        private BritezaUltraGridTree m_ultraTree = null;
        /// <summary>
        /// Bom树的数据对象
        /// </summary>
        private DataTable m_dataTable;
        /// <summary>
        /// Column definitions read from the tree's report config in _InitDataTable;
        /// RefreshShowItemChanged uses each item's display name as the DataTable column to
        /// overwrite.
        /// </summary>
        private IList<XmlConfigColumnItem> m_lstXmlConfig = null;
        /// <summary>
        /// 选中的单个BOM快照
        /// </summary>
        public BritezaObject m_jobjSelectSnapshot = null;
        /// <summary>
        /// 选中零件的父节点零件对象
        /// </summary>
        private BritezaGraphNode m_jnodeParentPart = null;
        #endregion
        #region 继承重写

        /// <summary>
        /// 判断窗体是否显示
        /// </summary>
        /// <returns></returns>
        public override bool IsShow()
        {
            // Adds nothing to the base check; kept as an override point.
            return base.IsShow();
        }

        /// <summary>
        /// 获取窗体内部名
        /// </summary>
        /// <returns></returns>
        public override string GetFormInnerName()
        {
            // Fixed inner name for this detail page, independent of the folder shown.
            return "BOM";
        }

        /// <summary>
        /// 强制重新刷新
        /// </summary>
        public override void RefreshShow(BritezaGraphNode _jnodeFolder)
        {
            try
            {
                // Clearing the selection first makes _InitBomVersions fall back to the folder's
                // current snapshot instead of keeping the previous folder's one.
                m_jobjSelectSnapshot = null;
                _InitBomVersions(_jnodeFolder.entity);
                // ShowDetail returns at once unless this flag is set, so it must be raised before
                // the call to force a reload.
                m_bFirstLoad = true;
                // Errors from the version lookup or the load are shown to the user here rather
                // than thrown to the caller.
                ShowDetail(_jnodeFolder);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 显示详细
        /// </summary>
        /// <param name="_jnodeFolder"></param>
        public override void ShowDetail(BritezaGraphNode _jnodeFolder)
        {
            //记录当前文件夹
            m_nodeParentFolder = _jnodeFolder;
            //如果不是强制刷新,并且第一次从无数据
            if (!m_bFirstLoad)
            {
                // Later calls without a forced refresh only record the folder and keep the tree as
                // it is.
                return;
            }
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // The tree control, its DataTable and the config list are created once; the
                // DataTable must exist before _FillData, which clears its rows.
                if (!m_bInitialed)
                {
                    _InitGridTree();
                    _InitDataTable();
                    // On this first pass m_jobjSelectSnapshot is usually already set by
                    // RefreshShow, so the ?? in _InitBomVersions keeps it and only the combo is
                    // rebuilt.
                    _InitBomVersions(_jnodeFolder.entity);
                    m_bInitialed = true;
                }
                if (m_jobjSelectSnapshot != null)
                {
                    // When the view check fails, the tree is emptied.
                    if (RightObjSnapshotHelper.Base.CheckView(m_jobjSelectSnapshot, null))
                    {
                        // Loads the parts of the chosen snapshot under a root node for the folder,
                        // then reports the folder as the selection context with no parts selected.
                        BritezaGraph graphDocs = _GetBom(m_jobjSelectSnapshot, m_nodeParentFolder.entity);
                        _FillData(graphDocs);
                        OnBriteza_EventSelectChanged(null, m_nodeParentFolder);
                    }
                    else
                    {
                        _FillData(null);
                    }
                }
                else
                {
                    // No snapshot: the combo loses its highlight, deletion is blocked and the tree
                    // is left empty.
                    cbBomVersion.Appearance.BackColor = Color.White;
                    btnBOMDelete.Enabled = false;
                    _FillData(null);
                }
                // Reset so that further ShowDetail calls, and combo changes, are not treated as
                // the forced first load.
                m_bFirstLoad = false;
            }
            finally
            {
                // The cursor is restored even when loading throws; the exception still goes to the
                // caller.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 属性修改或者零件处理修改
        /// </summary>
        /// <param name="_lstJnodeUpdate">需要更新的零件</param>
        /// <param name="_bReload">是否重新加载（新建、删除、导入）</param>
        public override void RefreshShowItemChanged(IList<BritezaGraphNode> _lstJnodeUpdate, bool _bReload = false)
        {
            // Nothing to apply for a null or empty list.
            if (_lstJnodeUpdate == null || _lstJnodeUpdate.Count == 0)
            {
                return;
            }
            // Before the first ShowDetail there is no tree or DataTable to update.
            if (!m_bInitialed)
            {
                return;
            }
            // Only the first node's type is checked; a list that starts with a PlmPart is treated
            // as a list of parts.
            if (!_lstJnodeUpdate[0].entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }
            try
            {
                // BeginUpdate holds repainting while rows change; the finally block ends it only
                // if it is still open.
                m_ultraTree.BeginUpdate();
                // Maps object id to its row so each updated part is found without scanning the
                // table; for duplicate ids the first row wins, so only that row is updated.
                Dictionary<long, DataRow> dicDataTableRow = new Dictionary<long, DataRow>();
                foreach (DataRow row in m_dataTable.Rows)
                {
                    if (row["绑定对象"] != null)
                    {
                        // The as-cast yields null for a cell holding anything other than a
                        // BritezaGraphNode, so rows are expected to carry one here.
                        long objid = (row["绑定对象"] as BritezaGraphNode).entity.id;
                        if (!dicDataTableRow.Keys.Contains(objid))
                        {
                            dicDataTableRow.Add(objid, row);
                        }
                    }
                }
                foreach (BritezaGraphNode jnodeUpdate in _lstJnodeUpdate)
                {
                    long lngId = jnodeUpdate.entity.id;
                    if (dicDataTableRow.Keys.Contains(lngId))
                    {
                        DataRow drUpdate = dicDataTableRow[lngId];
                        // Every configured column is recomputed from the new node, so a row is
                        // fully rewritten rather than patched column by column.
                        foreach (XmlConfigColumnItem config in m_lstXmlConfig)
                        {
                            drUpdate[config.m_strDisplayName] = config.GetObjLinkVal(jnodeUpdate);
                        }
                    }
                }
                // Re-raises the selection event so listeners see the changed parts; the parent is
                // the selected part's parent, or the folder when none was recorded.
                OnBriteza_EventSelectChanged(_lstJnodeUpdate, m_jnodeParentPart == null ? m_nodeParentFolder : m_jnodeParentPart);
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
        #endregion
        #region 事件

        /// <summary>
        /// 初始化每个节点所要显示的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_ultraTree_InitializeDataNode(object sender, Infragistics.Win.UltraWinTree.InitializeDataNodeEventArgs e)
        {
            // Marks each childless node as expanded when it is initialized, the same rule
            // BeforeExpand and _FillData apply.
            UltraTreeNode n = e.Node;
            if (n.Nodes.Count == 0)
            {
                n.Expanded = true;
            }
        }

        private void m_ultraTree_BeforeExpand(object sender, CancelableNodeEventArgs e)
        {
            // Children get their icons lazily, only when their parent is first opened; top-level
            // nodes are not handled here.
            UltraTreeNode node = e.TreeNode as UltraTreeNode;
            if (node.Nodes.Count != 0)
            {
                UltraTreeNode.NodesCollection childNodes = node.Nodes;
                foreach (UltraTreeNode n in childNodes)
                {
                    object obj = n.Cells["绑定对象"].Value;
                    if (obj is BritezaGraphNode)
                    {
                        // Finds the first visible column of column set 0 and puts the bound
                        // object's small image on that cell only; hidden leading columns are
                        // skipped.
                        for (int i = 0; i < node.Cells.Count; i++)
                        {
                            if (m_ultraTree.ColumnSettings.ColumnSets[0].Columns[i].Visible)
                            {
                                n.Cells[i].Appearance.Image = new BritezaObjectRef((obj as BritezaGraphNode).entity).GetImage(emImageSize.Small);
                                break;
                            }
                        }
                    }
                    // Childless children are marked expanded as they become visible.
                    if (n.Nodes.Count == 0)
                    {
                        n.Expanded = true;
                    }
                }
            }
        }

        private void m_ultraTree_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                // The selection list is rebuilt from scratch each time, so it always mirrors the
                // tree's current selection.
                m_lstSelectedItem = new List<BritezaGraphNode>();
                foreach (UltraTreeNode node in m_ultraTree.SelectedNodes)
                {
                    m_lstSelectedItem.Add(node.Cells["绑定对象"].Value as BritezaGraphNode);
                }
                // The parent part comes from the first selected node's parent Tag; for a top-level
                // node, or no selection, it is null and the folder is used as the parent instead.
                m_jnodeParentPart = m_ultraTree.SelectedNodes.Count > 0 ? m_ultraTree.SelectedNodes[0].Parent == null ? null : m_ultraTree.SelectedNodes[0].Parent.Tag as BritezaGraphNode : null;
                OnBriteza_EventSelectChanged(m_lstSelectedItem, m_jnodeParentPart == null ? m_nodeParentFolder : m_jnodeParentPart);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void m_ultraTree_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                Rectangle rectTree = (sender as BritezaUltraGridTree).DisplayRectangle;
                // Clicks on or beyond the edge of the display rectangle are ignored; the
                // comparisons are strict, so a point exactly on the border counts as outside.
                if (e.X <= rectTree.X || e.X >= rectTree.X + rectTree.Width || e.Y <= rectTree.Y || e.Y >= rectTree.Y + rectTree.Height)
                {
                    return;
                }
                // Tells listeners this detail page became active before any selection change.
                OnBriteza_EventFormActiveChange(m_nodeParentFolder);
                UltraTreeNode nodeTree = m_ultraTree.GetNodeFromPoint(e.Location);
                //鼠标指针下的节点
                if (nodeTree != null)
                {
                    //对鼠标在向下或向上运动时鼠标指针下的节点不属于以前的选定节点，则在右键点击处选取下一节点 
                    if (!m_ultraTree.SelectedNodes.Contains(nodeTree))
                    {
                        // Right-clicking a node already in a multi-selection keeps the whole
                        // selection; clicking any other node replaces it with that node alone.
                        m_ultraTree.SelectedNodes.Clear();
                        nodeTree.Selected = true;
                    }
                }
                else
                {
                    // Clicking empty space drops the selection, which leads to the unselected menu
                    // below.
                    m_ultraTree.SelectedNodes.Clear();
                }

                //处理右击事件，弹出菜单
                if (e.Button == MouseButtons.Right && e.Clicks == 1)
                {
                    // The menu is built fresh on each single right-click and attached to the form,
                    // not to the tree.
                    m_ultraTree.ContextMenuStrip = null;
                    BritezaGraph graphParam = GetContextMenuParam();
                    string strContextMenuType = "";
                    // The menu type chosen depends on m_lstSelectedItem, the list kept by the
                    // AfterSelect handler.
                    if (m_lstSelectedItem != null && m_lstSelectedItem.Count > 0)
                    {
                        strContextMenuType = "BOM零件(选中)";
                    }
                    else
                    {
                        strContextMenuType = "BOM零件(未选中)";
                    }
                    BritezaContextMenuStrip jmsContext = BritezaContextMenuStripHelper.GetInstance().GetBritezaContextMenu("PDM", strContextMenuType, graphParam, this, false);
                    this.ContextMenuStrip = jmsContext;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// Bom快照切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbBomVersion_ValueChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // While m_bFirstLoad is set the tree is not reloaded here; ShowDetail does the
                // load, and only the button states below are updated.
                if (!m_bFirstLoad)
                {
                    // The combo takes the item's own back color, so choosing the current snapshot
                    // shows green and any other shows the default.
                    cbBomVersion.Appearance.BackColor = cbBomVersion.SelectedItem.Appearance.BackColor;
                    m_jobjSelectSnapshot = cbBomVersion.SelectedItem.DataValue as BritezaObject;
                    BritezaGraph graphDocs = _GetBom(m_jobjSelectSnapshot, m_nodeParentFolder.entity);
                    _FillData(graphDocs);
                }
                // 当选中的为最新版时，无法进行"置为当前版"的操作
                if (CommonFunction.ConvertToBool((cbBomVersion.SelectedItem.DataValue as BritezaObject).GetPropVal("currentSN")))
                {
                    //版本只有1个的时候，才允许删除
                    btnBOMDelete.Enabled = cbBomVersion.Items.Count == 1;
                    btnSetAsCurVer.Enabled = false;
                }
                else
                {
                    btnBOMDelete.Enabled = true;
                    btnSetAsCurVer.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // _Refresh catches its own errors, so this handler only catches what escapes that
                // call.
                _Refresh();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 版本对比
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnVerCompare_Click(object sender, EventArgs e)
        {
            try
            {
                // The compare dialog is given only the folder entity and is shown modally.
                FormBomVerCompare form = new FormBomVerCompare(m_nodeParentFolder.entity);
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBOMDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (BritezaFormMessage.Show(this, "是否确定删除？", emMessageType.Question) != DialogResult.Yes)
                {
                    return;
                }
                // The delete, audit and refresh run only with a folder and a chosen snapshot;
                // otherwise the confirmed click does nothing.
                if (m_nodeParentFolder != null && m_nodeParentFolder.entity != null && m_jobjSelectSnapshot != null)
                {
                    // If the server delete throws, no success message, audit record or refresh
                    // follows.
                    PdmWebDRFolderMgr.FolderDeleteBOM(m_nodeParentFolder.entity.id, m_jobjSelectSnapshot.id);
                    BritezaFormMessage.Show(this, "删除成功！", emMessageType.Information);
                    //插入删除操作日志
                    string conputer = Dns.GetHostName();
                    string objType = m_nodeParentFolder.entity.type;
                    string objKey = m_nodeParentFolder.entity.GetKeyString();
                    string objName = m_nodeParentFolder.entity.GetPropVal("name"); ;
                    string eper = BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("name") + "(" + BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("staffno") + ")";
                    string oper = "BOM删除";
                    string appInnerName = BritezaBaseAppInfo.m_strAppInnerName;
                    BritezaObject jobj = new BritezaObject(0, "SysAudit");
                    jobj.SetPropVal("Computer", conputer);
                    jobj.SetPropVal("Objtype", objType);
                    jobj.SetPropVal("Objkey", objKey);
                    jobj.SetPropVal("Objname", objName);
                    jobj.SetPropVal("Operator", eper);
                    jobj.SetPropVal("Operation", oper);
                    jobj.SetPropVal("Appname", appInnerName);
                    // The description records the deleted snapshot as its key string and its label
                    // joined by a semicolon.
                    jobj.SetPropVal("Description", m_jobjSelectSnapshot.GetKeyString() + ";" + new BritezaObjectRef(m_jobjSelectSnapshot).GetLabel());
                    new WebPersistenceMgr(null).Store<BritezaObject>(jobj);
                    // Reloads versions from the server, since the deleted snapshot must drop out
                    // of the combo.
                    _Refresh();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 置为当前升版本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetAsCurRev_Click(object sender, EventArgs e)
        {
            try
            {
                //执行设置当前版本
                if (m_nodeParentFolder != null && m_nodeParentFolder.entity != null && m_jobjSelectSnapshot != null)
                {
                    // Makes the chosen snapshot the folder's current one on the server; the
                    // refresh then selects and highlights it as current.
                    PdmWebDRFolderMgr.FolderSetCurrentSnapshot(m_nodeParentFolder.entity.id, m_jobjSelectSnapshot.id);
                    BritezaFormMessage.Show(this, "设置成功！", emMessageType.Information);
                    _Refresh();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        private void btnUpgradeBOM_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_nodeParentFolder != null && m_nodeParentFolder.entity != null)
                {
                    // With a saved snapshot the upgrade starts from it; otherwise id 0 is passed
                    // and the message reports a newly created BOM version.
                    if (m_jobjSelectSnapshot != null && m_jobjSelectSnapshot.id != 0)
                    {
                        PdmWebDRFolderMgr.FolderUpgradeBOM(m_nodeParentFolder.entity.id, m_jobjSelectSnapshot.id);
                        BritezaFormMessage.Show(this, "BOM版本升级成功！", emMessageType.Information);
                    }
                    else
                    {
                        PdmWebDRFolderMgr.FolderUpgradeBOM(m_nodeParentFolder.entity.id, 0);
                        BritezaFormMessage.Show(this, "BOM版本新建成功！", emMessageType.Information);
                    }
                    _Refresh();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion
        #region 功能函数
        private void _InitGridTree()
        {
            // The tree is added to panelBom, which fills the form below the button bar;
            // _InitDataTable depends on this instance existing.
            m_ultraTree = new BritezaUltraGridTree();
            panelBom.Controls.Add(m_ultraTree);
            m_ultraTree.BeforeExpand += new BeforeNodeChangedEventHandler(m_ultraTree_BeforeExpand);
            m_ultraTree.AfterSelect += new AfterNodeSelectEventHandler(m_ultraTree_AfterSelect);
            m_ultraTree.MouseDown += new MouseEventHandler(m_ultraTree_MouseDown);
        }

        /// <summary>
        /// 初始化BOM树显示需要的数据对象
        /// </summary>
        private void _InitDataTable()
        {
            // Loads the column layout from the named XML config; the DataTable bound as DataSource
            // then holds the rows _FillData and RefreshShowItemChanged write to.
            m_ultraTree.Initialize("PDM_主窗口BOM.xml", "", true);
            m_dataTable = m_ultraTree.DataSource as DataTable;
            m_lstXmlConfig = m_ultraTree.GetConfigReport().GetListConfigReport();
        }
        private void _FillData(BritezaGraph _graphDocs)
        {
            // Rows are cleared first, so a null graph or one without roots leaves an empty tree.
            m_dataTable.Rows.Clear();
            if (_graphDocs == null || _graphDocs.roots.Count == 0)
            {
                return;
            }

            // Sorting by object id applies only when the PDM parameter equals 1; otherwise the
            // server's order is kept.
            if (SysSystemParameterHelper.GetAppIntParameter("PDM", "FolderTreeBomTreeOrderByObjid").Equals(1))
            {
                _SortBritezaGraphNodeListByObjid(_graphDocs.roots);
            }

            try
            {
                // When the root is the folder node built by _GetBom, its children become the top
                // level, so the folder itself is not shown as a row.
                if (_graphDocs.roots[0].entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                {
                    m_ultraTree.FillData(_graphDocs.roots[0].children, false, false);
                }
                else
                {
                    m_ultraTree.FillData(_graphDocs.roots, false, false);
                }
                foreach (UltraTreeNode treeNode in m_ultraTree.Nodes)
                {
                    if (treeNode.Nodes.Count == 0)
                    {
                        treeNode.Expanded = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 对零件根据ObjID排序
        /// </summary>
        /// <param name="_lstJnode"></param>
        private void _SortBritezaGraphNodeListByObjid(List<BritezaGraphNode> _lstJnode)
        {
            // Children are sorted before their own list, so the whole subtree ends up ordered.
            // Example: sibling ids 30, 10, 20 become 10, 20, 30.
            foreach (BritezaGraphNode jnode in _lstJnode)
            {
                _SortBritezaGraphNodeListByObjid(jnode.children);
            }
            _lstJnode.Sort(new Comparison<BritezaGraphNode>((BritezaGraphNode a, BritezaGraphNode b) =>
            {
                return a.entity.id.CompareTo(b.entity.id);
            }));
        }
        #region 公用
        /// <summary>
        /// 获取BOM树
        /// </summary>
        /// <param name="_jobjSnapshot"></param>
        /// <returns></returns>
        private BritezaGraph _GetBom(BritezaObject _jobjSnapshot, BritezaObject _jobjFolder)
        {
            // Wraps the parts returned for the folder and snapshot under one synthetic root
            // holding the folder entity, the shape _FillData checks for.
            BritezaGraph jgraphBom = new BritezaGraph();
            BritezaGraphNode jnodeRootParent = new BritezaGraphNode { entity = _jobjFolder };
            jgraphBom.roots.Add(jnodeRootParent);
            IList<BritezaGraphNode> lstJnodeTop = PdmWebDRPartMgr.PartGet(_jobjFolder, _jobjSnapshot, true, false);
            jnodeRootParent.children = lstJnodeTop.ToList();
            return jgraphBom;
        }

        /// <summary>
        /// 初始化BOM快照下拉列表
        /// </summary>
        private void _InitBomVersions(BritezaObject _jobjFolder)
        {
            // Keeps an already chosen snapshot; only when none is set is the folder's current
            // snapshot fetched from the server.
            m_jobjSelectSnapshot = m_jobjSelectSnapshot ?? PdmWebDRFolderMgr.FolderGetCurSnapshot(_jobjFolder);
            cbBomVersion.Items.Clear();
            // With no snapshot, or one with id 0, the combo stays empty and shows its null text.
            if (m_jobjSelectSnapshot == null || m_jobjSelectSnapshot.id == 0)
            {
                return;
            }
            IList<BritezaObject> listSnapshot = PdmWebDRFolderMgr.FolderGetAllSnapshot(_jobjFolder);
            if (listSnapshot.Count > 0)
            {
                // Items appear in the order from _SortSnapShotRev, each labelled by its object
                // label and carrying the snapshot as DataValue.
                IList<BritezaObject> listSortSnapshot = _SortSnapShotRev(listSnapshot);
                cbBomVersion.Items.AddRange(listSortSnapshot.Select(o => new ValueListItem(o)
                {
                    DisplayText = new BritezaObjectRef(o).GetLabel(),
                    DataValue = o
                }).ToArray());
                // Marks the item matching the chosen snapshot in green on both the item and the
                // combo; if none matches, no item is selected.
                foreach (ValueListItem vlistItem in cbBomVersion.Items)
                {
                    if ((vlistItem.DataValue as BritezaObject).Equals(m_jobjSelectSnapshot))
                    {
                        cbBomVersion.SelectedItem = vlistItem;
                        cbBomVersion.Appearance.BackColor = Color.GreenYellow;
                        vlistItem.Appearance.BackColor = Color.GreenYellow;
                        break;
                    }
                }
                //只有一个版本时，才允许删除
                btnBOMDelete.Enabled = listSnapshot.Count == 1;
            }
            else
            {
                // An empty list disables the combo and both snapshot action buttons.
                cbBomVersion.Enabled = false;
                btnBOMDelete.Enabled = false;
                btnSetAsCurVer.Enabled = false;
            }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        private void _Refresh()
        {
            try
            {
                // Same reset sequence as RefreshShow, but for the folder already shown and with
                // errors reported to the user here.
                m_jobjSelectSnapshot = null;
                _InitBomVersions(m_nodeParentFolder.entity);
                m_bFirstLoad = true;
                ShowDetail(m_nodeParentFolder);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// 快照排序
        /// </summary>
        /// <param name="listSnap"></param>
        /// <returns></returns>
        private IList<BritezaObject> _SortSnapShotRev(IList<BritezaObject> listSnap)
        {
            IList<BritezaObject> listSortSnap = new List<BritezaObject>();
            foreach (BritezaObject jobj in listSnap)
            {
                BritezaObject jobjSort = new BritezaObject();
                // The sort key is written onto the original snapshot objects, not onto copies.
                jobjSort = jobj;
                int indexName = -1;
                try
                {
                    // The sort key is the snapshot name run through CommonFunction.ExcelColToNum;
                    // names that make it throw get -2.
                    indexName = CommonFunction.ExcelColToNum(jobjSort.GetPropVal("name"));
                }
                catch
                {
                    indexName = -2;
                }
                jobjSort.SetPropVal("*index", indexName.ToString());
                listSortSnap.Add(jobjSort);
            }
            // Sorted ascending by the stored key; OrderBy is stable, so snapshots with equal keys
            // keep the server's order.
            listSortSnap = listSortSnap.OrderBy(o => int.Parse(o.GetPropVal("*index"))).ToList();
            return listSortSnap;
        }
        /// <summary>
        /// 设置选中的零件
        /// </summary>
        /// <param name="_lstNodePathPart">从根零件到该零件的路径JrjGraphNode</param>
        public void SetItemSelected(IList<BritezaGraphNode> _lstNodePathPart)
        {
            foreach (BritezaGraphNode jnodePart in _lstNodePathPart)
            {
                // 设置快照
                foreach (ValueListItem vlistItem in cbBomVersion.Items)
                {
                    // Chooses the combo item whose snapshot id equals the part's *snapshotid*
                    // value; assigning a different item raises ValueChanged, which reloads the
                    // tree for that snapshot.
                    if (vlistItem.DataValue is BritezaObject && (vlistItem.DataValue as BritezaObject).id == jnodePart.entity.GetLongPropVal("*snapshotid*"))
                    {
                        if (cbBomVersion.SelectedItem.Equals(vlistItem))
                        {
                            break;
                        }
                        else
                        {
                            cbBomVersion.SelectedItem = vlistItem;
                            break;
                        }
                    }
                }
                // 从根开始选中零件节点
                IList<BritezaGraphNode> lstNodeValidNode = jnodePart.GetAllNodes().Where(o => o.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase)).Reverse().ToList();
                _RecSelect(lstNodeValidNode, m_ultraTree.Nodes);
            }
        }
        /// <summary>
        /// 递归选中
        /// </summary>
        /// <param name="_lstJnode"></param>
        /// <param name="_treeNodes"></param>
        private void _RecSelect(IList<BritezaGraphNode> _lstJnode, TreeNodesCollection _treeNodes)
        {
            // Stops when there is no entry left to match.
            if (_lstJnode == null || _lstJnode.Count == 0)
            {
                return;
            }
            foreach (UltraTreeNode uNode in _treeNodes)
            {
                if (uNode.Visible)
                {
                    // Rows without a bound node are compared through an empty object's key.
                    BritezaGraphNode jnodeCur = uNode.Cells["绑定对象"].Value as BritezaGraphNode;
                    if (jnodeCur == null)
                    {
                        jnodeCur = new BritezaGraphNode();
                        jnodeCur.entity = new BritezaObject();
                    }
                    // Keys are compared case-insensitively; hidden nodes are skipped.
                    if (jnodeCur.entity.GetKeyString().Equals(_lstJnode.First().entity.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        uNode.Expanded = true;
                        // Each match replaces the selection and the active node, so the deepest
                        // match found ends up selected. Example: for path A, B, C, A is matched at
                        // the top, then B among A's children, then C among B's children.
                        m_ultraTree.SelectedNodes.Clear();
                        uNode.Selected = true;
                        m_ultraTree.ActiveNode = uNode;
                        if (uNode.Nodes.Count != 0)
                        {
                            // Removing the head changes the caller's list, and the next level
                            // searches for the following entry; a matched node without children
                            // ends the walk.
                            _lstJnode.RemoveAt(0);
                            _RecSelect(_lstJnode, uNode.Nodes);
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
