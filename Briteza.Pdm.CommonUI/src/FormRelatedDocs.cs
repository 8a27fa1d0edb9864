/*
 * Shows the objects linked to a workflow task's instance in a tree grid, with a document preview
 * pane under it, and offers document actions through a right-click menu. RefreshUI reads the
 * task's wfinstanceid and asks the workflow web service for the linked objects. It then builds
 * either a hierarchy graph (when m_strParam1 is "1") through _LoadDocGraph and _RecursiveTreeNode,
 * or a flat list through _LoadDocList, and finally fills in annotation counts. AfterSelect and
 * MouseDown keep the single current object (m_objCurDoc) and the multi-selection (m_lstCurSelDoc)
 * up to date, and the menu handlers act on these through DocContextHelper and the web services,
 * then patch the matching DataTable rows in place. One CancellationTokenSource is shared by the
 * synchronous annotation walk and the background count refresh, and disposing the tree cancels it.
 * m_objTask must be set before RefreshUI runs, and _InitialGrid must run before any rows are
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Base.DataHandler;
using Briteza.Workflow.FormEx;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 关联文档
    /// </summary>
    public partial class FormRelatedDocs : BritezaFormWFTask
    {
        /// <summary>
        /// The tree's DataSource, taken from the grid in _InitialGrid. Each row becomes a node, and
        /// its keyid and parentkeyid columns link a row under its parent. It is null until the
        /// first refresh with a task.
        /// </summary>
        private DataTable m_dataTableDoc;                                               //业务数据集
        /// <summary>
        /// Filled only when AfterSelect reports more than one selected node. It is emptied on every
        /// selection change and on a right-click in a blank area. Print, download and send prefer
        /// it over m_objCurDoc.
        /// </summary>
        private IList<BritezaObject> m_lstCurSelDoc = new List<BritezaObject>();                //当前选择文档
        /// <summary>
        /// The objects linked to the workflow instance, as returned by the web service. It also
        /// decides which tree nodes are greyed out. The add handlers cast it to
        /// List&lt;BritezaObject&gt; to append to it, so it must hold a List.
        /// </summary>
        private IList<BritezaObject> m_listRelatedObject;                                   //关联对象
        private List<XmlConfigColumnItem> m_lstTreeXmlConfig;                           //树配置文件列表
        /// <summary>
        /// Rebuilt in graph mode from the hierarchy query, plus extra roots for linked objects that
        /// are not documents. Print and send read its roots.
        /// </summary>
        private BritezaGraph m_graphRelated;                                                //关联对象图形
        /// <summary>
        /// The single object that the menu actions work on. It is set by a single selection, by a
        /// right-click on a node, or by the first document in list mode, and it is null when
        /// nothing is selected.
        /// </summary>
        private BritezaObject m_objCurDoc;                                                  //当前选择的文档
        /// <summary>
        /// Becomes false when any of the three parameters contains the no-print marker. No code
        /// sets it back to true.
        /// </summary>
        private bool m_bHasPrintMenuItem = true;
        /// <summary>
        /// The object currently shown in the preview pane. A double-click compares it with
        /// m_objCurDoc by reference so it does not rebuild the same preview.
        /// </summary>
        private BritezaObject m_objCurDocView;                                              //当前预览的文档
        private IContainer components;
        private SplitContainer splitContainer2;
        private GroupBox gbDocView;
        private BritezaUltraGridTree utRelatedDocs;
        /// <summary>
        /// Cancelled once, in UtRelatedDocs_Disposed, and never replaced. After that, both
        /// annotation paths stop doing any work for the rest of this form's life.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();  //写自动取消任务的原因是任务的执行过程中，界面被关闭后依然执行，导致界面未释放

        private ContextMenuStrip menuStripDoc;
        private ToolStripMenuItem 出库ToolStripMenuItem;
        private ToolStripMenuItem 入库ToolStripMenuItem;
        private ToolStripMenuItem 定位ToolStripMenuItem;
        private ToolStripMenuItem 超链接ToolStripMenuItem;
        private ToolStripMenuItem 添加批注ToolStripMenuItem;
        private ToolStripMenuItem 查看批注ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem 打印PToolStripMenuItem;
        private ToolStripMenuItem 下载PToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem 下发至发图ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem 添加文档ToolStripMenuItem;
        private ToolStripMenuItem 删除文档ToolStripMenuItem;
        private ToolStripMenuItem AddDocToolStripMenuItem1;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormRelatedDocs()
        {
            // Only builds the controls. Data is loaded later, in the Load handler, through
            // RefreshUI.
            InitializeComponent();
        }

        #region 事件处理

        /// <summary>
        /// 窗体加载事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormRelatedDocs_Load(object sender, EventArgs e)
        {
            // Subscribed at load, so the hotkey watch is set up again with the current window
            // handle every time the form's visibility changes.
            this.VisibleChanged += FormRelatedDocs_VisibleChanged;
            try
            {
                //分离传入参数
                if (m_strParam1 != null && m_strParam1.Contains("-去掉打印按钮")) m_bHasPrintMenuItem = false;
                // Each parameter is checked on its own. Any one of them holding the marker is
                // enough to turn printing off.
                if (m_strParam2 != null && m_strParam2.Contains("-去掉打印按钮")) m_bHasPrintMenuItem = false;
                if (m_strParam3 != null && m_strParam3.Contains("-去掉打印按钮")) m_bHasPrintMenuItem = false;

                // Hidden at load time, and _SetToolStripMenuVisible keeps Print hidden on later
                // right clicks.
                if (!m_bHasPrintMenuItem) this.打印PToolStripMenuItem.Visible = false;

                //刷新
                this.RefreshUI();
                // Attaches the menu again after the refresh. MouseDown and the Disposed handler
                // also reattach it.
                utRelatedDocs.ContextMenuStrip = this.menuStripDoc;
                // Disposing the tree cancels the shared token. This stops the annotation walk at
                // its next node and stops any pending background count from writing to a cell.
                this.utRelatedDocs.Disposed += UtRelatedDocs_Disposed;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void FormRelatedDocs_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // Gives WatchHotKeyMgr the current handle. Any error is shown in a message box
                // rather than thrown out of the event.
                WatchHotKeyMgr.Instance.SetWatch(this.Handle);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Only a WM_HOTKEY message carrying id 102 triggers the quick annotation. Every
            // message, including that one, is still passed on to base.WndProc.
            if (m.Msg == 0x0312)//WM_HOTKEY
            {
                if (m.WParam.ToInt32() == 102)
                {
                    this.QuickHotKey();
                }
            }

            base.WndProc(ref m);
        }
        /// <summary>
        /// Does the same work as the add-annotation menu item, for the hotkey. It returns silently
        /// while the form is hidden, and warns when no document is current.
        /// </summary>
        private void QuickHotKey()
        {
            try
            {
                if (!this.Visible) return;
                if (!this._CheckSelectDoc()) return;
                DocContextHelper ch = new DocContextHelper(this);

                // The node and the document are captured before AddPostil runs, so the count
                // refresh afterwards targets the same node and document.
                var nodeSelect = this.utRelatedDocs.SelectedNodes[0];
                var jobjDoc = this.m_objCurDoc;
                ch.AddPostil(this.m_objCurDoc);

                this._UpdatePostilInfo(nodeSelect, jobjDoc);

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Cancels the token that the annotation lookups check. If Cancel throws, the error is
        /// shown and the menu is not reattached.
        /// </summary>
        private void UtRelatedDocs_Disposed(object sender, EventArgs e)
        {
            try
            {
                cancellationTokenSource.Cancel();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return;
            }
            this.utRelatedDocs.ContextMenuStrip = this.menuStripDoc;
        }

        #endregion

        #region 数据处理

        /// <summary>
        /// 刷新窗体
        /// </summary>
        public override void RefreshUI()
        {
            try
            {
                // Without a task there is nothing to query, so the tree is left as it is.
                if (this.m_objTask == null) return;

                //初始化网格
                if (m_dataTableDoc == null) this._InitialGrid();

                //获取任务关联对象
                if (string.IsNullOrEmpty(m_objTask.GetPropVal("wfinstanceid")))
                {
                    throw new Exception("当前任务的wfinstanceid不存在，请查看ccflow数据库WF_EmpWorks视图是否包含wfinstanceid字段！");
                }
                // The instance id is read with int.Parse. A non-numeric value throws, and the
                // catch at the end of this method reports it.
                m_listRelatedObject = new Briteza.Workflow.WebServiceMgr.WebWorkflowMgr().GetTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), null);
                // An empty result shows a warning and returns before any loading. Rows from an
                // earlier refresh therefore stay in the tree.
                if (m_listRelatedObject.Count == 0)
                {
                    BritezaFormMessage.Show(this, "当前任务没有关联对象或者关联对象已经删除！", Briteza.Base.Global.emMessageType.MESSAGETYPE_Warning);
                    return;
                }

                //显示数据
                if (m_strParam1.Equals("1"))//显示图形
                {
                    //分离文档和其他类型
                    IList<BritezaObject> lstRelatedDoc = new List<BritezaObject>();
                    // Only the type PdmDocumentRev, compared case-insensitively, counts as a
                    // document here. This is narrower than _IsDoc, which accepts five types.
                    IList<BritezaObject> lstRelatedNodoc = new List<BritezaObject>();
                    foreach (var item in m_listRelatedObject)
                    {
                        if (item.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                        {
                            lstRelatedDoc.Add(item);
                        }
                        else
                        {
                            lstRelatedNodoc.Add(item);
                        }
                    }

                    //获取关联图
                    if (lstRelatedDoc.Count > 0)
                    {
                        // The hierarchy query is sent the whole linked list, documents and other
                        // objects alike, and follows the PdmDocumentRevHierarchy relation.
                        m_graphRelated = new Briteza.Base.WebServiceMgr.WebQueryMgr().QueryObjectsGraph(
                            null,
                            m_listRelatedObject,
                            new List<string>() { "PdmDocumentRevHierarchy" },
                            null,
                            false);
                    }
                    if (lstRelatedNodoc.Count > 0)
                    {
                        // Objects that are not documents become extra roots with no children. The
                        // ?? keeps whatever graph is already in m_graphRelated and creates one
                        // only if the field is null.
                        m_graphRelated = m_graphRelated ?? new BritezaGraph();
                        m_graphRelated.roots.AddRange(lstRelatedNodoc.Select(o => new BritezaGraphNode() { entity = o }));
                    }

                    // _LoadDocGraph clears the rows and rebuilds them from m_graphRelated. It also
                    // removes duplicate roots first.
                    this._LoadDocGraph();
                }
                else
                {
                    // List mode shows every linked object as a top-level row with no hierarchy.
                    this._LoadDocList(m_listRelatedObject);
                }
                // Runs the annotation count lookup on the UI thread, so the counts are filled in
                // before the refresh returns. Once the token is cancelled, the walk stops at the
                // next node.
                //获取批注数据
                this._ReGetPostView(this.utRelatedDocs.Nodes);

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 初始化网格
        /// </summary>
        private void _InitialGrid()
        {
            // Loads the column layout from the named XML configuration. The DataTable and the
            // column list are then read back from the grid, and later loads fill cells by each
            // column's m_strDisplayName.
            utRelatedDocs.Initialize("PDM_FormFileGraph.xml", "", true);
            m_dataTableDoc = this.utRelatedDocs.DataSource as DataTable;
            m_lstTreeXmlConfig = utRelatedDocs.GetConfigReport().GetListConfigReport();
        }

        /// <summary>
        /// 加载关联图形数据
        /// </summary>
        private void _LoadDocGraph()
        {
            // Old rows are cleared first, so a reload never adds to the previous content.
            m_dataTableDoc.Rows.Clear();

            try
            {
                // Drops a root when the same id also appears somewhere else in the graph, so a
                // document shown as a child is not repeated at the top. Each root is removed, and
                // it is added back at the end only if no remaining node has its id. Walking
                // backwards keeps lower indices stable while this happens. For example, roots A,
                // B, C with B also a child of A become C, A: C is kept and moved to the end, B is
                // dropped, A is kept and moved to the end.
                for (int i = m_graphRelated.roots.Count - 1; i >= 0; i--)
                {
                    var graphRe = m_graphRelated.roots[i];
                    var node = m_graphRelated.roots[i].entity;
                    m_graphRelated.roots.RemoveAt(i);
                    if (!m_graphRelated.GetAllNodes().Any(o => o.entity.id == node.id))
                    {
                        m_graphRelated.roots.Add(graphRe);
                    }
                }
                
                // Suspends tree updates while rows are added. The finally block always calls
                // EndUpdate, even if building a row throws.
                utRelatedDocs.BeginUpdate();
                //递归建立图
                foreach (var jnodeDoc in m_graphRelated.roots)
                {
                    _RecursiveTreeNode(jnodeDoc, null); //递归添加行
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return;
            }
            finally
            {
                utRelatedDocs.EndUpdate();
            }
        }

        /// <summary>
        /// 递归添加树表
        /// </summary>
        /// <param name="_jnodeDoc">主数据对象</param>
        /// <param name="_parentRow">父节点表格</param>
        private void _RecursiveTreeNode(BritezaGraphNode _jnodeDoc, DataRow _parentRow)
        {
            // Adds the parent row before recursing, so a child's parentkeyid always points to a
            // keyid that already exists. Each configured column is filled by GetObjLinkVal on the
            // graph node.
            DataRow row = m_dataTableDoc.NewRow();
            foreach (XmlConfigColumnItem item in m_lstTreeXmlConfig)
            {
                row[item.m_strDisplayName] = item.GetObjLinkVal(_jnodeDoc);
            }
            row["keyid"] = _jnodeDoc.entity.GetKeyString();
            // Root rows get a null parentkeyid, which makes them top-level nodes.
            row["parentkeyid"] = _parentRow == null ? null : _parentRow["keyid"];


            m_dataTableDoc.Rows.Add(row);

            //添加子节点
            foreach (var item in _jnodeDoc.children)
            {
                // Runs before the child's row is built, so whatever GetObjLinkVal reads through
                // the parent link is already set when the child is filled.
                item.SetParentObjLink(_jnodeDoc);
                _RecursiveTreeNode(item, row);
            }
        }

        /// <summary>
        /// 加载批量文档数据
        /// </summary>
        /// <param name="_listobjDoc">文档列表</param>
        private void _LoadDocList(IList<BritezaObject> _listobjDoc)
        {
            // Wraps each object in a parentless graph node and fills the same columns as the graph
            // path. Here keyid comes from the graph node's own GetKeyString.
            m_dataTableDoc.Rows.Clear();
            var lstJNode = _listobjDoc.Select(o => new BritezaGraphNode() { entity = o }).ToList();
            try
            {
                utRelatedDocs.BeginUpdate();
                for (int i = 0; i < lstJNode.Count; i++)
                {
                    //创建节点
                    DataRow row = m_dataTableDoc.NewRow();
                    foreach (XmlConfigColumnItem item in m_lstTreeXmlConfig)
                    {
                        row[item.m_strDisplayName] = item.GetObjLinkVal(lstJNode[i]);
                    }
                    row["keyid"] = lstJNode[i].GetKeyString();
                    row["parentkeyid"] = null;
                    m_dataTableDoc.Rows.Add(row);

                    // In list order, the first object that _IsDoc accepts becomes current, but
                    // only if no object was current already.
                    if (null == m_objCurDoc)
                    {
                        if (_IsDoc(lstJNode[i].entity)) m_objCurDoc = lstJNode[i].entity;
                    }
                }

                utRelatedDocs.EndUpdate();


                if (null != m_objCurDoc)
                {
                    // Only a second parameter containing 默认预览 turns the chosen document into a
                    // preview. Otherwise m_objCurDoc is reset to null, even if an earlier
                    // selection had set it.
                    if (m_strParam2.Contains("默认预览"))
                    {
                        this._ViewDoc();
                    }
                    else
                    {
                        m_objCurDoc = null;
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return;
            }
            finally
            {
                utRelatedDocs.EndUpdate();
            }
        }

        private void utRelatedDocs_InitializeDataNode(object sender, Infragistics.Win.UltraWinTree.InitializeDataNodeEventArgs e)
        {
            try
            {
                Infragistics.Win.UltraWinTree.UltraTreeNode node = e.Node;
                // The 绑定对象 cell holds the row's BritezaGraphNode. Any other value leaves the node
                // without an icon and unexpanded.
                BritezaObject jobjDoc = node.Cells["绑定对象"].Value is BritezaGraphNode ? (node.Cells["绑定对象"].Value as BritezaGraphNode).entity : null;
                if (null != jobjDoc)
                {
                    // The object's 16-pixel image goes on the first visible column of column set 0
                    // only, and then the loop stops.
                    for (int i = 0; i < node.Cells.Count; i++)
                    {
                        if (utRelatedDocs.ColumnSettings.ColumnSets[0].Columns[i].Visible)
                        {
                            node.Cells[i].Appearance.Image = new Briteza.Base.ObjectRef.BritezaObjectRef(jobjDoc).GetImage(Briteza.Base.Global.emImageSize.EM_IMAGESIZE_16);
                            break;
                        }
                    }

                    // Nodes with no children are marked expanded.
                    if (node.Nodes.Count == 0)
                    {
                        node.Expanded = true;
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void utRelatedDocs_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            try
            {
                // Starts every selection change with an empty multi-selection. One selected node
                // sets m_objCurDoc. Several nodes fill the list and leave m_objCurDoc as it was.
                // No selection clears m_objCurDoc.
                this.m_lstCurSelDoc.Clear();
                this.Cursor = Cursors.WaitCursor;


                if (null != e && e.NewSelections.Count > 0)
                {
                    if (e.NewSelections.Count == 1)
                    {
                        BritezaGraphNode jnode = e.NewSelections[0].Cells["绑定对象"].Value as BritezaGraphNode;
                        if (null != jnode)
                        {
                            // This is a reference comparison. The same object reached through a
                            // different graph node still replaces m_objCurDoc.
                            if (jnode.entity != m_objCurDoc)
                            {
                                m_objCurDoc = jnode.entity;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0, iLen = e.NewSelections.Count; i < iLen; i++)
                        {
                            BritezaGraphNode jnode = e.NewSelections[i].Cells["绑定对象"].Value as BritezaGraphNode;
                            this.m_lstCurSelDoc.Add(jnode.entity);
                        }
                    }
                }
                else
                {
                    m_objCurDoc = null;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                return;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void utRelatedDocs_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Clicks outside the tree's display rectangle are ignored. The bounds are strict,
                // so a click exactly on the edge is ignored too.
                System.Drawing.Rectangle r = (sender as BritezaUltraGridTree).DisplayRectangle;
                if (!((e.X > r.X) && (e.X < r.X + r.Width) && (e.Y > r.Y) && (e.Y < r.Y + r.Height))) return;

                utRelatedDocs.ContextMenuStrip = this.menuStripDoc;
                bool bClickBlank = false;
                var node = this.utRelatedDocs.GetNodeFromPoint(e.Location);
                if (null == node)
                {
                    bClickBlank = true;
                }



                // Only a right-click changes the selection state or the menu. A left-click has
                // already reattached the menu and then ends here.
                if (MouseButtons.Right == e.Button)
                {
                    // With the blank flag set, every item is hidden except the AddDoc entry, and
                    // that one is hidden too in read-only mode. The current object and all
                    // selections are cleared.
                    if (bClickBlank)//空选择空的时候
                    {

                        m_objCurDoc = null;
                        this.m_lstCurSelDoc.Clear();
                        this.utRelatedDocs.SelectedNodes.Clear();
                        _SetToolStripMenuVisible(false, false, false, true);
                        return;
                    }
                    else if (this.m_lstCurSelDoc.Count == 0)
                    {

                        // If the clicked node holds the current object, matched by key string
                        // ignoring case, the menu is rebuilt from its lifestate and the selection
                        // is left alone.
                        BritezaObject jobjDoc = (node.Cells["绑定对象"].Value as BritezaGraphNode).entity;
                        if (null != m_objCurDoc && m_objCurDoc.GetKeyString().Equals(jobjDoc.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                        {
                            string lifeState = m_objCurDoc.GetPropVal("lifestate");
                            _SetToolStripMenuItem(lifeState);
                            utRelatedDocs.ContextMenuStrip = this.menuStripDoc;
                            return;
                        }
                        // Otherwise the clicked node becomes the only selected node and the
                        // current object. The menu then follows its lifestate.
                        m_objCurDoc = jobjDoc;
                        this.utRelatedDocs.SelectedNodes.Clear();
                        node.Selected = true;
                        string lifeState1 = m_objCurDoc.GetPropVal("lifestate");
                        _SetToolStripMenuItem(lifeState1);
                        utRelatedDocs.ContextMenuStrip = this.menuStripDoc;
                    }
                    else
                    {
                        // With several nodes selected, all per-document flags are off. Print (if
                        // allowed), download, remove, add and send stay visible, while check-out,
                        // check-in, locate, hyperlink and annotation items are hidden.
                        _SetToolStripMenuVisible(false, false, false, false);
                        utRelatedDocs.ContextMenuStrip = this.menuStripDoc;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }


        /// <summary>
        /// Walks the tree depth first. A node whose object id is not in the linked list, such as a
        /// child pulled in through the hierarchy, is greyed out. Each node's annotation count comes
        /// from the current iteration of its document, and three annotations give the text
        /// 批注数量:(3).
        /// </summary>
        private void _ReGetPostView(Infragistics.Win.UltraWinTree.TreeNodesCollection _treenodes)
        {
            try
            {
                foreach (var nodeSelect in _treenodes)
                {
                    // Checked before each node, so cancelling stops the walk at the next node at
                    // any depth.
                    if (cancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }
                    else
                    {
                        var nodeDoc = nodeSelect.Cells["绑定对象"].Value as BritezaGraphNode;
                        if (!this.m_listRelatedObject.Any(o => o.id == nodeDoc.entity.id))
                        {
                            nodeSelect.Override.NodeAppearance.ForeColor = Color.Gray;
                            nodeSelect.Override.ActiveNodeAppearance.ForeColor = Color.Gray;
                        }

                        //批注数量查询
                        BritezaObject jobj = new Briteza.Pdm.ObjectRef.PdmDocumentRevRef(nodeDoc.entity).currentItr;
                        if (jobj != null)
                        {
                            IList<BritezaObject> lstpost = new Briteza.Pdm.Assistant.ScreenShotHelper().GetPostilObjects(jobj);
                            nodeSelect.Cells["批注"].Value = string.Format("批注数量:({0})", lstpost.Count);
                        }

                        // Each recursive call has its own empty catch. A failure at one depth
                        // stops only the remaining siblings at that depth, and the caller carries
                        // on with its own next sibling.
                        this._ReGetPostView(nodeSelect.Nodes);
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region 右键菜单事件

        /// <summary>
        /// 判断是否是文档
        /// </summary>
        /// <param name="_jobj">判断是否是文档</param>
        /// <returns>是文档返回true</returns>
        private bool _IsDoc(BritezaObject _jobj)
        {
            // Five revision types count as documents, compared ignoring case. Only these can be
            // previewed or become current by default in list mode.
            return _jobj.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
             _jobj.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
             _jobj.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase) ||
             _jobj.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase) ||
             _jobj.type.Equals("SysDocumentRev", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// 文档类型控件切换
        /// </summary>
        private void _ViewDoc()
        {
            // A current object that is not a document leaves the existing preview unchanged.
            if (!_IsDoc(m_objCurDoc)) return;
            m_objCurDocView = m_objCurDoc;

            // Disposes the previous preview controls from last to first before clearing the
            // collection, so the old embedded form does not stay alive.
            for (int i = this.gbDocView.Controls.Count - 1; i >= 0; i--) this.gbDocView.Controls[i].Dispose();
            this.gbDocView.Controls.Clear();
            // Embeds a borderless, non-top-level view form that fills the group box. It is given a
            // one-node list and refreshed only after it has been added.
            FormObjectDocView sf = new FormObjectDocView(1) { TopLevel = false, FormBorderStyle = FormBorderStyle.None, Dock = DockStyle.Fill, Visible = true };
            var ld = new List<BritezaGraphNode>() { new BritezaGraphNode() { entity = m_objCurDocView } };
            sf.SetValue(ld);
            this.gbDocView.Controls.Add(sf);
            sf.RefreshShow();
        }

        private void utRelatedDocs_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Rebuilds the preview only when the current object differs, by reference, from
                // the one already shown.
                if (null != this.m_objCurDoc && this.m_objCurDocView != m_objCurDoc)
                {
                    this.Cursor = Cursors.WaitCursor;
                    this._ViewDoc();
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 菜单栏状态切换
        /// </summary>
        /// <param name="_strLifeState">生命周期状态</param>
        private void _SetToolStripMenuItem(string _strLifeState)
        {
            // Lifestate 0 shows check-out with the 出库(&O) text. Lifestate 1 switches that text to
            // 取消出库(&D) and also shows check-in. Any other value, null included, hides both. The 出库
            // click handler compares its own text with 出库(&O) to choose between CheckOut and
            // CancelCheckOut, so the two strings must match.
            switch (_strLifeState)
            {
                case "0":
                    出库ToolStripMenuItem.Text = "出库(&O)";
                    _SetToolStripMenuVisible(true, false, true);
                    break;
                case "1":
                    出库ToolStripMenuItem.Text = "取消出库(&D)";
                    _SetToolStripMenuVisible(true, true, true);
                    break;
                default:
                    _SetToolStripMenuVisible(false, false, true);
                    break;
            }
        }

        /// <summary>
        /// 菜单栏选项可见性切换
        /// </summary>
        /// <param name="_bCheckout">出库</param>
        /// <param name="_bCheckIn">入库</param>
        /// <param name="_bHyperLink">超链接</param>
        private void _SetToolStripMenuVisible(bool _bCheckout, bool _bCheckIn, bool _bHyperLink, bool _bClickBlank = false)
        {

            // Read-only mode hides check-out, check-in, add-annotation and remove, whatever flags
            // are passed.
            出库ToolStripMenuItem.Visible = !_bClickBlank && (this.m_bReadOnly ? false : _bCheckout);
            入库ToolStripMenuItem.Visible = !_bClickBlank && (this.m_bReadOnly ? false : _bCheckIn);
            // In C#, | binds tighter than &&. The separator therefore shows when the form is not
            // read-only and either check-out or check-in is shown.
            toolStripSeparator1.Visible = !_bClickBlank && (!this.m_bReadOnly && _bCheckout | _bCheckIn);

            定位ToolStripMenuItem.Visible = !_bClickBlank && _bHyperLink;
            超链接ToolStripMenuItem.Visible = !_bClickBlank && _bHyperLink;

            // Print and Download ignore the per-document flags and hide on a blank-area click.
            // Print also stays hidden when the form was opened without the print item.
            打印PToolStripMenuItem.Visible = !_bClickBlank && m_bHasPrintMenuItem;
            下载PToolStripMenuItem.Visible = !_bClickBlank;
            toolStripSeparator2.Visible = !_bClickBlank && _bHyperLink;

            添加批注ToolStripMenuItem.Visible = !_bClickBlank && (this.m_bReadOnly ? false : _bHyperLink);
            查看批注ToolStripMenuItem.Visible = !_bClickBlank && _bHyperLink;
            toolStripSeparator4.Visible = !_bClickBlank;

            // The 添加文档 item is always hidden here. AddDocToolStripMenuItem1 ignores the blank
            // flag, which makes it the only item that can appear on a blank-area click.
            添加文档ToolStripMenuItem.Visible = false;
            AddDocToolStripMenuItem1.Visible = !this.m_bReadOnly;
            删除文档ToolStripMenuItem.Visible = !_bClickBlank && !this.m_bReadOnly;
            toolStripSeparator3.Visible = !_bClickBlank;
            下发至发图ToolStripMenuItem.Visible = !_bClickBlank;
        }

        /// <summary>
        /// 检测是否选中了对象
        /// </summary>
        /// <returns>检测通过返回true</returns>
        private bool _CheckSelectDoc()
        {
            // A null current object gives a warning and false. All the single-document handlers
            // stop on false.
            if (null == m_objCurDoc)
            {
                BritezaFormMessage.Show(this, "没有选择文档！", Briteza.Base.Global.emMessageType.MESSAGETYPE_Warning);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 添加文档
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 添加文档ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Only an OK result from the picker continues. Picked documents already linked,
                // matched by id, are skipped.
                FormPdmDocumentSelect fpds = new FormPdmDocumentSelect(null);
                if (fpds.ShowDialog() != DialogResult.OK) return;

                //增加流程关联附件
                IList<BritezaObject> lstAdd = new List<BritezaObject>();
                foreach (var item in fpds.m_lstSelDoc)
                {
                    if ((m_listRelatedObject.FirstOrDefault(o => o.id == item.id)) == null)
                    {
                        lstAdd.Add(item);
                    }
                }
                // Nothing is sent to the server when every picked document is already linked.
                if (lstAdd.Count == 0) return;

                //增加关联对象
                new Briteza.Workflow.WebServiceMgr.WebWorkflowMgr().AddTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), int.Parse(m_objTask.GetPropVal("fk_node")), m_objTask.GetPropVal("nodename"), lstAdd);
                ((List<BritezaObject>)this.m_listRelatedObject).AddRange(lstAdd);

                // Links the new documents on the server with the instance id, node id and node
                // name, appends them to the local list, and reloads the tree the same way
                // RefreshUI does. Annotation counts are not read again on this path.
                if (m_strParam1.Equals("1"))//显示图形
                {
                    //分离文档和其他类型
                    IList<BritezaObject> lstRelatedDoc = new List<BritezaObject>();
                    IList<BritezaObject> lstRelatedNodoc = new List<BritezaObject>();
                    foreach (var item in m_listRelatedObject)
                    {
                        if (item.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                        {
                            lstRelatedDoc.Add(item);
                        }
                        else
                        {
                            lstRelatedNodoc.Add(item);
                        }
                    }

                    //获取关联图
                    if (lstRelatedDoc.Count > 0)
                    {
                        m_graphRelated = new Briteza.Base.WebServiceMgr.WebQueryMgr().QueryObjectsGraph(
                            null,
                            m_listRelatedObject,
                            new List<string>() { "PdmDocumentRevHierarchy" },
                            null,
                            false);
                    }
                    if (lstRelatedNodoc.Count > 0)
                    {
                        m_graphRelated = m_graphRelated ?? new BritezaGraph();
                        m_graphRelated.roots.AddRange(lstRelatedNodoc.Select(o => new BritezaGraphNode() { entity = o }));
                    }

                    this._LoadDocGraph();
                }
                else
                {
                    this._LoadDocList(m_listRelatedObject);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 从流程中移除子文档
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 去除文档ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_CheckSelectDoc())
                {
                    // Only objects directly linked to the instance can be removed. A child that
                    // appears only through the hierarchy falls through to the warning at the end.
                    for (int i = 0; i < this.m_listRelatedObject.Count; i++)
                    {
                        if (m_listRelatedObject[i].id == m_objCurDoc.id)
                        {
                            // Cancelling the confirmation returns with nothing changed.
                            if (DialogResult.OK != MessageBox.Show("是否确定移除关联文档?", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question)) return;
                            new Briteza.Workflow.WebServiceMgr.WebWorkflowMgr().DeleteTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")),
                                int.Parse(m_objTask.GetPropVal("fk_node")),
                                "",
                                new List<BritezaObject>() { this.m_objCurDoc });
                            // After the server call, the local list entry goes first. Then only
                            // the first DataTable row bound to the same id is removed, and the
                            // search stops.
                            this.m_listRelatedObject.RemoveAt(i);
                            //移出表格
                            for (int j = 0; j < this.m_dataTableDoc.Rows.Count; j++)
                            {
                                if ((this.m_dataTableDoc.Rows[j]["绑定对象"] as BritezaGraphNode).entity.id == this.m_objCurDoc.id)
                                {
                                    this.m_dataTableDoc.Rows.RemoveAt(j);
                                    break;
                                }
                            }
                            return;
                        }
                    }
                    // Reached only when no linked object has the current object's id.
                    BritezaFormMessage.Show(this, "子文档不是流程关联的文档，无法从流程中删除！", Briteza.Base.Global.emMessageType.MESSAGETYPE_Warning);
                }

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 关联文档出库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 出库ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor is set after the selection check. The finally block restores it
                // on every path, errors included.
                if (!_CheckSelectDoc()) return;
                this.Cursor = Cursors.WaitCursor;
                DocContextHelper dch = new DocContextHelper(this);

                // The menu text set by _SetToolStripMenuItem chooses the call. 出库(&O) checks out,
                // and any other text cancels the check-out.
                if (出库ToolStripMenuItem.Text == "出库(&O)")
                {
                    dch.CheckOut(m_objCurDoc);
                }
                else
                {
                    dch.CancelCheckOut(m_objCurDoc);
                }
                //修改网格显示
                foreach (DataRow row in this.m_dataTableDoc.Rows)
                {
                    var jnode = row["绑定对象"] as BritezaGraphNode;
                    if (jnode.entity.id == this.m_objCurDoc.id)
                    {
                        foreach (XmlConfigColumnItem item in m_lstTreeXmlConfig)
                        {
                            row[item.m_strDisplayName] = item.GetObjLinkVal(jnode);
                        }
                        row["keyid"] = jnode.entity.GetKeyString();
                        break;
                    }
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
        /// 关联文档入库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 入库ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Same flow as the check-out handler, with CheckIn and without the wait cursor.
                if (!_CheckSelectDoc()) return;
                DocContextHelper dch = new DocContextHelper(this);
                dch.CheckIn(m_objCurDoc);
                //修改网格显示
                foreach (DataRow row in this.m_dataTableDoc.Rows)
                {
                    var jnode = row["绑定对象"] as BritezaGraphNode;
                    if (jnode.entity.id == this.m_objCurDoc.id)
                    {
                        foreach (XmlConfigColumnItem item in m_lstTreeXmlConfig)
                        {
                            row[item.m_strDisplayName] = item.GetObjLinkVal(jnode);
                        }
                        row["keyid"] = jnode.entity.GetKeyString();
                        break;
                    }
                }



            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 定位文档
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 定位ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes the current object to the helper's location call, which skips the
                // document hierarchy.
                if (!_CheckSelectDoc()) return;
                DocContextHelper dch = new DocContextHelper(this);
                dch.Location_WithoutDocHierachy(m_objCurDoc);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 复制文档超链接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 超链接ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes the current object to the helper's HyperLink call.
                if (!_CheckSelectDoc()) return;
                DocContextHelper dch = new DocContextHelper(this);
                dch.HyperLink(m_objCurDoc);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 添加标注信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 添加批注ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Warns and stops when no document is current. Otherwise the count refresh is
                // queued for the first selected node.
                if (!_CheckSelectDoc()) return;

                DocContextHelper dch = new DocContextHelper(this);
                var nodeSelect = this.utRelatedDocs.SelectedNodes[0];
                var jobjDoc = this.m_objCurDoc;
                dch.AddPostil(this.m_objCurDoc);

                this._UpdatePostilInfo(nodeSelect, jobjDoc);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _UpdatePostilInfo(Infragistics.Win.UltraWinTree.UltraTreeNode nodeSelect, BritezaObject jobj)
        {
            // Fire-and-forget: the caller does not wait. Cancellation is checked before the
            // lookup and again before the cell is written on the UI thread.
            Task.Factory.StartNew(() =>
            {
                // Returns -1 when the token is already cancelled. The continuation treats -1 as
                // "leave the cell alone".
                if (!cancellationTokenSource.IsCancellationRequested)
                {
                    BritezaObject post = new Briteza.Pdm.ObjectRef.PdmDocumentRevRef(jobj).currentItr;
                    IList<BritezaObject> lstpost = new Briteza.Pdm.Assistant.ScreenShotHelper().GetPostilObjects(post);
                    return lstpost.Count;
                }
                return -1;
            }, cancellationTokenSource.Token).ContinueWith(t =>
            {
                // The continuation runs on the synchronization context captured when this method
                // is called, so callers must be on the UI thread. A count of 2 writes 有批注(2), a
                // count of 0 clears the cell, and a fault is shown in a message box.
                if (t.IsCanceled || cancellationTokenSource.IsCancellationRequested) return;
                if (t.IsFaulted)
                {
                    BritezaFormMessage.Show(this, t.Exception.GetBaseException());
                    return;
                }
                if (t.Result < 0) return;
                if (t.Result > 0)
                {
                    nodeSelect.Cells["批注"].Value = string.Format("有批注({0})", t.Result);
                }
                else
                {
                    nodeSelect.Cells["批注"].Value = null;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        /// <summary>
        /// Raised by the helper created in the view-annotation handler. It refreshes the count of
        /// the first selected node for m_objCurDoc and does nothing when no node is selected.
        /// </summary>
        private void DocContextHelper_EventUpdateInfo()
        {
            try
            {
                if (null == this.utRelatedDocs.SelectedNodes || this.utRelatedDocs.SelectedNodes.Count == 0) return;
                var nodeSelect = this.utRelatedDocs.SelectedNodes[0];
                this._UpdatePostilInfo(nodeSelect, this.m_objCurDoc);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 查看批注信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 查看批注ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_CheckSelectDoc()) return;

                DocContextHelper dch = new DocContextHelper(this);
                // Each click creates a new helper and subscribes this form to it, so annotation
                // changes made while viewing refresh the count.
                dch.EventUpdateInfo += new DocContextHelper.DelegateUpdateInfo(this.DocContextHelper_EventUpdateInfo);

                dch.ViewPostil(this.m_objCurDoc);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 打印PToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The documents come from the multi-selection first. Failing that, graph mode
                // flattens the whole graph through _ReGetDocs, and otherwise the current object is
                // used alone.
                this.Cursor = Cursors.WaitCursor;
                IList<BritezaObject> lstSourceDocs = new List<BritezaObject>();
                if (m_lstCurSelDoc.Count > 0) lstSourceDocs = m_lstCurSelDoc;
                else if (m_strParam1 == "1" && null != m_graphRelated) //是图形状态则获取所有的数据
                {
                    this._ReGetDocs(m_graphRelated.roots, ref lstSourceDocs);
                }
                else
                {
                    lstSourceDocs.Add(m_objCurDoc);
                }
                // An empty source list throws, and the catch shows the message. CheckPrint may
                // then narrow the list, and an empty result ends without a dialog.
                if (null == lstSourceDocs || lstSourceDocs.Count == 0) throw new Exception("当前没有可打印的文档!");
                DocContextHelper dch = new DocContextHelper(this);
                IList<BritezaObject> lstCanPrintDoc = dch.CheckPrint(lstSourceDocs);
                if (lstCanPrintDoc.Count == 0) return;
                // The print form receives each printable object wrapped in its own parentless
                // graph node.
                Briteza.Pdm.Print.FormPrint fp = new Briteza.Pdm.Print.FormPrint(lstCanPrintDoc.Select(o => new BritezaGraphNode() { entity = o }).ToList(), true);
                fp.ShowDialog();
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 获取所有子节点
        /// </summary>
        /// <param name="_listgnode">起始节点</param>
        /// <param name="_listDocs">获取的列表</param>
        private void _ReGetDocs(List<BritezaGraphNode> _listgnode, ref IList<BritezaObject> _listDocs)
        {
            // Depth first, adding each object the first time its id is seen. A document that is
            // both a root and a child of another root is listed once.
            foreach (var item in _listgnode)
            {
                if (_listDocs.FirstOrDefault(o => o.id == item.entity.id) == null)
                {
                    _listDocs.Add(item.entity);
                }
                this._ReGetDocs(item.children, ref _listDocs);
            }
        }

        /// <summary>
        /// 下载文档
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 下载PToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                IList<BritezaObject> lstSourceDocs = new List<BritezaObject>();
                // The documents come from the multi-selection, then the current object, then every
                // linked object.
                if (m_lstCurSelDoc.Count > 0) lstSourceDocs = m_lstCurSelDoc;
                else if (null != m_objCurDoc) lstSourceDocs.Add(m_objCurDoc);
                else lstSourceDocs = m_listRelatedObject;
                if (null == lstSourceDocs || lstSourceDocs.Count == 0) throw new Exception("当前没有可下载的文档!");
                DocContextHelper dch = new DocContextHelper(this);
                IList<BritezaObject> lstCanDownDoc = dch.CheckDownload(lstSourceDocs);
                if (lstCanDownDoc.Count == 0) return;

                FolderBrowserDialog fb = new FolderBrowserDialog();
                // The folder dialog starts at the path cached under DownloadPath. A path that is
                // chosen is saved back, and cancelling the dialog downloads nothing.
                fb.SelectedPath = Briteza.Base.Configuration.LocalCacheHelper.GetLocalCache("DownloadPath");
                fb.Description = "请选择存放文件的文件夹";
                string strPath = "";
                if (fb.ShowDialog() == DialogResult.OK)
                {
                    strPath = fb.SelectedPath;
                    Briteza.Base.Configuration.LocalCacheHelper.AddLocalCache("DownloadPath", fb.SelectedPath, true);

                    WaitHelper wh = null;
                    try
                    {
                        wh = new WaitHelper();
                        wh.ResetMsg("请稍候，正在下载文档...");
                        wh.SetFormAssign(this);
                        wh.SetMax(lstCanDownDoc.Count);
                        // The counter is increased before the message, so the second of five
                        // documents shows 进度[2/5] with its label. StepIt advances the bar after
                        // each file.
                        int i = 0;
                        foreach (var item in lstCanDownDoc)
                        {
                            i++;
                            wh.ResetMsg(string.Format("正在下载文档[{2}].进度[{0}/{1}]", i, lstCanDownDoc.Count, new Briteza.Base.ObjectRef.BritezaObjectRef(item).GetLabel()));
                            new Briteza.Pdm.ObjectRef.PdmDocumentRevRef(item).DownLoadFileForDownload(strPath, wh);
                            wh.StepIt();
                        }
                    }
                    finally
                    {
                        // The finally block closes the wait dialog even when a download throws,
                        // unless it has already finished.
                        if (null != wh && !wh.IsFinish)
                        {
                            wh.Finish();
                        }
                    }
                    // Opens the folder only when the message box returns Yes.
                    if (DialogResult.Yes == BritezaFormMessage.Show(this, "文件下载完成！点击确定打开下载位置", Briteza.Base.Global.emMessageType.MESSAGETYPE_Information))
                    {
                        FileHelper.OpenFolder(strPath);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 查看相关文档
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 查看相关文档WToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes the current object's associated documents to a list view shown as a
                // dialog.
                DocContextHelper dch = new DocContextHelper(this);
                Briteza.Base.CommonUI.FormListAutoView flaw = new Briteza.Base.CommonUI.FormListAutoView(dch.GetAssociatedDoc(m_objCurDoc));
                flaw.ShowDialog();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 发送至发图系统
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 发放至发图系统ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Stops with a warning when DrsSendRightCheck returns false.
                if (!Briteza.Pdm.WebServiceMgr.PdmWebIntegrationDrsCfg.DrsSendRightCheck())
                {
                    BritezaFormMessage.Show(this, "您没有下发到发图系统的权限!", Briteza.Base.Global.emMessageType.MESSAGETYPE_Warning);
                    return;//退出
                }

                // The objects to send come from the multi-selection, then the current object, then
                // every root of m_graphRelated.
                IList<BritezaObject> lstObjects = m_lstCurSelDoc;
                if (m_lstCurSelDoc == null || m_lstCurSelDoc.Count == 0)//如果list集合为空
                {
                    if (null == m_objCurDoc)
                        lstObjects = m_graphRelated.roots.Select(o => o.entity).ToList();
                    else
                        lstObjects = new List<BritezaObject>() { m_objCurDoc };
                }

                // A placeholder root named 通用文档 collects one location chain per document. Only its
                // children are passed on as the roots of the graph.
                BritezaGraphNode newAbstractRoot = new BritezaGraphNode() { entity = new BritezaObject() };
                newAbstractRoot.entity.SetPropVal("name", "通用文档");
                foreach (var doc in lstObjects)
                {
                    // a.	找出当前所选文档的定位节点
                    BritezaGraphNode stepOne = Briteza.Pdm.DataHandler.PdmLocationHelper.GetLocation(doc);
                    // A location with no children is looked up again with the wider set of flags.
                    // Only a null result after that retry throws. A retry that finds a node
                    // without children goes on.
                    if (stepOne == null || stepOne.children == null || stepOne.children.Count == 0)
                    {
                        // 如果没找到，就扩大范围重新定位
                        stepOne = Briteza.Pdm.DataHandler.PdmLocationHelper.GetLocation(doc, null, true, true, false, true);
                        //如果还没找到  那就报错提示
                        if (stepOne == null)
                            throw new Briteza.Base.Global.ITMException(Briteza.Base.Global.emErrorCodeLevel.EM_ERROR_CODE_NORMAL, "定位信息异常，文档为孤立对象或者是在流程外被升版本过");
                    }

                    // 存储要包含的【参考信息】
                    if (stepOne.children != null && stepOne.children.Count != 1)
                    {
                        // With zero or several children, each child whose *reference value equals
                        // 否 replaces stepOne, so the last such child wins. With exactly one child,
                        // stepOne stays as it is.
                        foreach (var item in stepOne.children)
                        {
                            if ("否".Equals(item.entity.GetPropVal("*reference"),StringComparison.CurrentCultureIgnoreCase)
                                
                                )
                            #region 通过循环查询出最优子【参考】节点
                            {
                                stepOne = item;
                            }
                            #endregion
                        }
                    }

                    // b.	倒序转换，将倒序转换为TreeView可注入的数据结构
                    stepOne = _ReverseJnode(stepOne);

                    // 查询当前newAbstractRoot中是否已经存在包含这个节点的树，如果包含，则合并，否则新建
                    BritezaGraphNode first = null;
                    BritezaGraphNode second = null;
                    // Looks for a node already under the placeholder root whose id and type match
                    // a node in the new chain, and the last matching pair found wins. If the tree
                    // holds X→F→D1, the new chain is X→F→D2, and F is the last match found, then
                    // D2 is appended under the existing F. With no match, the whole chain becomes
                    // a new child.
                    foreach (var item1 in newAbstractRoot.GetAllChildNodes())//所有子节点，一级一级往下
                    {
                        foreach (var item2 in stepOne.GetAllNodes())
                        {
                            if (item1.entity.id == item2.entity.id && item1.entity.type == item2.entity.type)
                            {
                                first = item1;
                                second = item2;
                            }
                        }
                    }
                    if (first != null && second != null)
                    {
                        if (second.children != null)
                        {
                            if (first.children == null) first.children = new List<BritezaGraphNode>();
                            first.children.AddRange(second.children);
                        }
                    }
                    else { newAbstractRoot.children.Add(stepOne); }
                }

                // c.	调用下发图档的控件，传入参数TreeView对象，Doc对象，获取当前文档的定位信息
                FormDocToDRS formDoc = new FormDocToDRS(new BritezaGraph() { roots = newAbstractRoot.children }, this);
                formDoc.ShowDialog();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 给图纸属性关联件号信息
        /// </summary>
        /// <param name="_jobjDoc"></param>
        private void _SetMendalePartInDoc(ref BritezaObject _jobjDoc)
        {
            // Looks up the location with the first set of flags, then retries with the second set
            // when nothing comes back. It throws only when both lookups return nothing.
            string listPath, strProject, strExtra;
            IList<BritezaGraphNode> j = Briteza.Pdm.DataHandler.PdmLocationHelper.GetLocationForShow(new List<BritezaObject>() { _jobjDoc }, false, false, out listPath, out strProject, out strExtra, null, true, true, false);
            if (null == j || j.Count == 0)
            {
                j = Briteza.Pdm.DataHandler.PdmLocationHelper.GetLocationForShow(new List<BritezaObject>() { _jobjDoc }, false, false, out listPath, out strProject, out strExtra, null, false, false, false);
            }
            if (null == j || j.Count == 0)
            {
                throw new Briteza.Base.Global.ITMException(Briteza.Base.Global.emErrorCodeLevel.EM_ERROR_CODE_NORMAL, "文档定位数据异常，文档可能被升版或者是孤立对象！");
            }

            var allNodes = j[0].GetAllNodes();
            // Needs at least three nodes in the path. Node 1 must be a PdmFolder whose FolderType
            // is 1, and node 2 must be a PlmProduct. Otherwise the document is left unchanged.
            if (allNodes.Count < 3) return;

            var jnode = allNodes[1];
            if (!jnode.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase) || jnode.entity.GetPropVal("FolderType") != "1") return;

            var product = allNodes[2];
            if (!product.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase)) return;

            var p_graph = Briteza.Pdm.WebServiceMgr.PdmWebDRProductMgr.ProductGetBom(product.entity.id, 0);
            if (null == p_graph || null == p_graph.roots || p_graph.roots.Count == 0) return;

            // Collects the non-empty materialNo values of the PlmPart children of the product
            // BOM's first root. Values M1 and M2 become M1;M2 in Description, and no values give
            // an empty string.
            var partNodes = p_graph.roots[0].GetChildByType("PlmPart");
            string strMateles = "";
            foreach (var item in partNodes)
            {
                string strMatele = item.entity.GetPropVal("materialNo");
                if (!string.IsNullOrEmpty(strMatele))
                {
                    strMateles += strMatele + ";";
                }
            }
            if (strMateles.EndsWith(";"))
            {
                strMateles = strMateles.Substring(0, strMateles.Length - 1);
            }
            _jobjDoc.SetPropVal("Description", strMateles);

        }
        /// <summary>
        /// 剥离分支节点
        /// </summary>
        /// <param name="_Jnode"></param>
        /// <returns></returns>
        private BritezaGraphNode _ReverseJnode(BritezaGraphNode _Jnode)
        {
            // Reverses the GetAllNodes order and links the nodes into one chain, dropping every
            // other branch. The nodes are changed in place. Nodes A, B, C become C→B→A, with A
            // left without children. A single node is returned with its children untouched.
            var all = _Jnode.GetAllNodes().ToList();
            all.Reverse();
            for (int i = 0; i < all.Count - 1; i++)
            {
                all[i + 1].children = null;
                all[i].children = new List<BritezaGraphNode>() { all[i + 1] };
            }
            return all[0];
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddDocToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes every graph node currently bound in the tree to the picker. Picked
                // documents that are already linked are skipped, as in the other add handler.
                var lstUltraNode = BritezaUltraGridTreeHelper.GetAllNode(this.utRelatedDocs);
                IList<BritezaGraphNode> lstJNode = new List<BritezaGraphNode>();
                foreach (var item in lstUltraNode)
                {
                    var jnode = item.Cells["绑定对象"].Value as BritezaGraphNode;
                    lstJNode.Add(jnode);
                }


                FormAddDoc fpds = new FormAddDoc(lstJNode);
                if (fpds.ShowDialog() != DialogResult.OK) return;
                //增加流程关联附件
                IList<BritezaObject> lstAdd = new List<BritezaObject>();
                foreach (var item in fpds.m_lstSelectDoc)
                {
                    if ((m_listRelatedObject.FirstOrDefault(o => o.id == item.id)) == null)
                    {
                        lstAdd.Add(item);
                    }
                }
                if (lstAdd.Count == 0) return;

                //增加关联对象
                new Briteza.Workflow.WebServiceMgr.WebWorkflowMgr().AddTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), int.Parse(m_objTask.GetPropVal("fk_node")), m_objTask.GetPropVal("nodename"), lstAdd);
                ((List<BritezaObject>)this.m_listRelatedObject).AddRange(lstAdd);

                // Linking and reloading work as in the 添加文档 handler. Errors here show only the
                // exception's message text.
                if (m_strParam1.Equals("1"))//显示图形
                {
                    //分离文档和其他类型
                    IList<BritezaObject> lstRelatedDoc = new List<BritezaObject>();
                    IList<BritezaObject> lstRelatedNodoc = new List<BritezaObject>();
                    foreach (var item in m_listRelatedObject)
                    {
                        if (item.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                        {
                            lstRelatedDoc.Add(item);
                        }
                        else
                        {
                            lstRelatedNodoc.Add(item);
                        }
                    }

                    //获取关联图
                    if (lstRelatedDoc.Count > 0)
                    {
                        m_graphRelated = new Briteza.Base.WebServiceMgr.WebQueryMgr().QueryObjectsGraph(
                            null,
                            m_listRelatedObject,
                            new List<string>() { "PdmDocumentRevHierarchy" },
                            null,
                            false);
                    }
                    if (lstRelatedNodoc.Count > 0)
                    {
                        m_graphRelated = m_graphRelated ?? new BritezaGraph();
                        m_graphRelated.roots.AddRange(lstRelatedNodoc.Select(o => new BritezaGraphNode() { entity = o }));
                    }

                    this._LoadDocGraph();
                }
                else
                {
                    this._LoadDocList(m_listRelatedObject);
                }

            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex.Message);
            }
        }

        #endregion

    }
}
