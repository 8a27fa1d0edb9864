/*
 * Shows the objects linked to a workflow task and lets the user act on the documents among them.
 * On load, _InitTreeDocs binds the grid tree's DataTable and column list, then RefreshUI fetches
 * the task's associated objects and picks one of two modes from the first object's type. In folder
 * mode the folder hierarchy fills ultraTreeFolder, and selecting a folder rebuilds m_dataTableDoc
 * from that folder's documents and revisions. In flat mode the objects are listed under the "Docs"
 * node of ultraTreeDocs. Mouse-down handlers record the clicked document in
 * m_objectCurrentDocument and set which menu items are visible. The context-menu handlers then act
 * on that document or on m_objSelctFolder, and the locate and hyperlink actions build paths by
 * reverse-querying the object graph.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Briteza.Base.CommonUI;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Assistant;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.ObjectRef;
using Briteza.Workflow.FormEx;
using Briteza.Workflow.WebServiceMgr;
using System.Drawing;
using Briteza.Base.FunctionAssistant;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormAssociatedDocument : BritezaFormWFTask
    {
        #region ================初始化 &刷新UI==================
        /// <summary>
        /// Set by ultraTreeDoc_MouseDown from the Tag of the node under the pointer. The check-out,
        /// check-in, hyperlink, locate, annotation and print handlers read it and stop with a
        /// warning when it is null.
        /// </summary>
        private BritezaObject m_objectCurrentDocument;
        /// <summary>
        /// Entity of the folder last selected in ultraTreeFolder. It stays null until a folder is
        /// selected, and _ReLoadDocs (after adding documents) and the folder locate and hyperlink
        /// handlers read it.
        /// </summary>
        private BritezaObject m_objSelctFolder;
        /// <summary>
        /// DataTable behind ultraTreeFolderDocs. _ReLoadDocs clears and refills it, and its keyid
        /// and parentkeyid columns link each row to the row above it.
        /// </summary>
        private DataTable m_dataTableDoc;
        /// <summary>
        /// Column settings from the grid tree's report. Each item's m_strDisplayName must name a
        /// column of m_dataTableDoc, because _RecursiveTreeNode writes that column from
        /// GetObjLinkVal.
        /// </summary>
        private List<XmlConfigColumnItem> m_lstTreeXmlConfig;
        public FormAssociatedDocument()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The tree is initialised before RefreshUI so that m_dataTableDoc and the column list are
        /// already set when a folder is selected later. An exception from either step is shown in a
        /// message box and does not abort the load.
        /// </summary>
        private void FormAssociatedDocument_Load(object sender, EventArgs e)
        {
            try
            {
                _InitTreeDocs();
                RefreshUI();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        private void _InitTreeDocs()
        {
            // Reading DataSource with "as" leaves m_dataTableDoc null if the initialised source is
            // not a DataTable.
            ultraTreeFolderDocs.Initialize("PDM_启动关联文档.xml", "", true);
            m_dataTableDoc = ultraTreeFolderDocs.DataSource as DataTable;
            m_lstTreeXmlConfig = ultraTreeFolderDocs.GetConfigReport().GetListConfigReport();
        }
        /// <summary>
        /// With a task, the mode depends only on the type of the first associated object. Without a
        /// task, the document list and the preview are cleared and nothing is queried.
        /// </summary>
        public override void RefreshUI()
        {
            if (m_objTask != null)
            {
                WebWorkflowMgr m_webWorkflowMgr = new WebWorkflowMgr();
                // wfinstanceid is parsed as the workflow instance number. An empty value raises
                // the explicit exception, and a non-numeric value makes int.Parse throw a
                // FormatException.
                if (string.IsNullOrEmpty(m_objTask.GetPropVal("wfinstanceid")))
                {
                    throw new Exception("当前任务的wfinstanceid不存在，请查看ccflow数据库WF_EmpWorks视图是否包含wfinstanceid字段！");
                }
                IList<BritezaObject> _listRelatedDocView = m_webWorkflowMgr.GetTaskAssociatedObject(
                                    int.Parse(m_objTask.GetPropVal("wfinstanceid")), null);
                // When there are no associated objects, the method warns and returns, leaving both
                // trees as they were.
                if (_listRelatedDocView.Count == 0)
                {
                    BritezaFormMessage.Show(this, "当前任务没有关联对象或者关联对象已经删除！", emMessageType.Warning);
                    return;
                }
                // Only element 0 decides the mode. For example, with [PdmFolder, X] the folder
                // branch runs, and every object in the list, X included, is passed to
                // _QueryFolder.
                if (_listRelatedDocView[0].type == "PdmFolder")
                {
                    // Hiding ultraTreeDocs marks folder mode. 添加文档AToolStripMenuItem_Click later
                    // uses ultraTreeDocs.Visible to tell which mode is active.
                    ultraTreeDocs.Visible = false;
                    ultraTreeFolder.Nodes.Clear();
                    foreach (BritezaObject obj in _listRelatedDocView)
                    {
                        BritezaGraphNode _graphNode = _QueryFolder(obj);
                        _LoadFolder(_graphNode);
                    }
                }
                else
                {
                    // Hides the folder and document split so that ultraTreeDocs is the only list
                    // left in the upper panel.
                    splitContainerFolder.Visible = false;
                    _LoadTreeDocs(_listRelatedDocView);
                    return;
                }
            }
            else
            {
                ultraTreeDocs.Nodes["Docs"].Nodes.Clear();
                groupBoxDocView.Controls.Clear();
            }
        }
        /// <summary>
        /// The children of the "Docs" node are cleared first, so calling RefreshUI again does not
        /// duplicate nodes. The list is kept in Tag so that the add-document handler can append to
        /// it.
        /// </summary>
        private void _LoadTreeDocs(IList<BritezaObject> _listRelatedDocs)
        {
            ultraTreeDocs.Nodes["Docs"].Nodes.Clear();
            ultraTreeDocs.Tag = _listRelatedDocs;
            foreach (BritezaObject objDoc in _listRelatedDocs)
            {
                ultraTreeDocs.Nodes["Docs"].Nodes.Add(_CreateDocumentNode(objDoc));
            }
            ultraTreeDocs.ExpandAll();
        }
        /// <summary>
        /// Follows only PdmFolderHierarchy relations from the given object and returns the first
        /// root of the result, the node from which _LoadFolder builds the subtree.
        /// </summary>
        private BritezaGraphNode _QueryFolder(BritezaObject _jobject)
        {
            IList<string> relListRelease = new List<string>();
            relListRelease.Add("PdmFolderHierarchy");
            WebQueryMgr webQuery = new WebQueryMgr();
            BritezaGraph jGraph = webQuery.QueryObjectGraph(null, _jobject, relListRelease, null, false);
            return jGraph.roots[0];
        }
        /// <summary>
        /// Each tree node keeps its graph node in Tag, which ultraTreeFolder_AfterSelect reads back
        /// to get the folder entity.
        /// </summary>
        private void _LoadFolder(BritezaGraphNode _graphNode)
        {
            // Each call adds one root node; the caller clears the tree before the first.
            UltraTreeNode node = new UltraTreeNode() { Tag = _graphNode, Text = new BritezaObjectRef(_graphNode.entity).GetLabel() };
            node.LeftImages.Add(new BritezaObjectRef(_graphNode.entity).GetImage(emImageSize.Normal));
            ultraTreeFolder.Nodes.Add(node);
            _IterateLoadFolder(_graphNode, node);
        }
        /// <summary>
        /// Depth-first copy of the graph's children into tree nodes. The recursion is as deep as
        /// the folder graph and ends at nodes with no children.
        /// </summary>
        private void _IterateLoadFolder(BritezaGraphNode _graphNode, UltraTreeNode _treeNode)
        {
            foreach (BritezaGraphNode o in _graphNode.children)
            {
                UltraTreeNode _treeNodeImple = new UltraTreeNode() { Tag = o, Text = new BritezaObjectRef(o.entity).GetLabel() };
                _treeNodeImple.LeftImages.Add(new BritezaObjectRef(o.entity).GetImage(emImageSize.Normal));
                _treeNode.Nodes.Add(_treeNodeImple);
                _IterateLoadFolder(o, _treeNodeImple);
            }
        }
        /// <summary>
        /// Only the first new selection is used. A selection that becomes empty keeps the previous
        /// folder and its document rows. The finally block restores the cursor even when the query
        /// throws.
        /// </summary>
        private void ultraTreeFolder_AfterSelect(object sender, SelectEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (e.NewSelections.Count > 0)
                {
                    BritezaGraphNode _graphNode = e.NewSelections[0].Tag as BritezaGraphNode;
                    m_objSelctFolder = _graphNode.entity;
                    _ReLoadDocs(m_objSelctFolder);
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
        /// <summary>
        /// Queries the folder's documents and their revision hierarchy. The rows are cleared before
        /// the empty-result check, so an empty folder leaves the grid empty rather than showing the
        /// previous folder's rows.
        /// </summary>
        private void _ReLoadDocs(BritezaObject _objFolder)
        {
            WebQueryMgr webQuery = new WebQueryMgr();
            BritezaGraph _jg = webQuery.QueryObjectGraph(null, _objFolder, new List<string>(new string[] { "PdmFolderDocument", "PdmDocumentRevHierarchy" }), null, false);
            m_dataTableDoc.Rows.Clear();
            if (_jg == null || _jg.roots.Count == 0)
            {
                return;
            }
            try
            {
                // Suspends redraw of the grid tree while rows are added one by one.
                ultraTreeFolderDocs.BeginUpdate();
                foreach (BritezaGraphNode _jnodeDoc in _jg.roots)
                {
                    // Roots of type PdmDocumentRev are skipped. For every other root, each child
                    // becomes a top-level row (parent null), and Tag ends up holding the last such
                    // root.
                    if (_jnodeDoc.entity.type != "PdmDocumentRev")
                    {
                        ultraTreeFolderDocs.Tag = _jnodeDoc;
                        foreach (BritezaGraphNode nodeRev in _jnodeDoc.children)
                        {
                            // The parent link is set before _RecursiveTreeNode reads this node's
                            // column values, so it is already in place when the row is built.
                            nodeRev.SetParentObjLink(_jnodeDoc);
                            _RecursiveTreeNode(nodeRev, null);
                        }
                    }
                }
                ultraTreeFolderDocs.EndUpdate();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                ultraTreeFolderDocs.EndUpdate();
            }
        }
        /// <summary>
        /// Adds one row for the node and then recurses into its children. A node that fails
        /// CheckView returns at once, so none of its descendants get rows. For example, revision A
        /// with child B gives row A (keyid kA, no parent) and row B (keyid kB, parentkeyid kA).
        /// </summary>
        private void _RecursiveTreeNode(BritezaGraphNode _jnodeDoc, DataRow _parentRow)
        {
            if (!RightObjDocumentHelper.Base.CheckView(_jnodeDoc.entity, null))
            {
                return;
            }

            DataRow dRow = m_dataTableDoc.NewRow();
            foreach (XmlConfigColumnItem m_item in m_lstTreeXmlConfig)
            {
                // The DataRow indexer throws an ArgumentException if a configured display name is
                // not a column of the table.
                dRow[m_item.m_strDisplayName] = m_item.GetObjLinkVal(_jnodeDoc);
            }
            dRow["keyid"] = _jnodeDoc.entity.GetKeyString();
            // Top-level rows get no parent key. A child takes its parent row's keyid, and this
            // keyid and parentkeyid pair is what forms the hierarchy in the grid tree.
            dRow["parentkeyid"] = _parentRow == null ? null : _parentRow["keyid"];
            m_dataTableDoc.Rows.Add(dRow);
            foreach (BritezaGraphNode o in _jnodeDoc.children)
            {
                if (RightObjDocumentHelper.Base.CheckView(_jnodeDoc.entity, null))
                {
                    o.SetParentObjLink(_jnodeDoc);
                    _RecursiveTreeNode(o, dRow);
                }
            }
        }
        /// <summary>
        /// Tag holds the object itself. ultraTreeDoc_MouseDown and ultraTreeDoc_AfterSelect read it
        /// back as a BritezaObject.
        /// </summary>
        private UltraTreeNode _CreateDocumentNode(BritezaObject _objectDocumet)
        {
            UltraTreeNode nodeTreeDoc = new UltraTreeNode();
            nodeTreeDoc.Tag = _objectDocumet;
            nodeTreeDoc.LeftImages.Add(new BritezaObjectRef(_objectDocumet).GetImage(emImageSize.Normal));
            nodeTreeDoc.Text = new BritezaObjectRef(_objectDocumet).GetLabel();
            return nodeTreeDoc;
        }
        #endregion
        #region ================右键菜单==================
        /// <summary>
        /// The menu item's text decides the action. _SetToolStripMenuItem sets it from the
        /// document's lifestate: "出库(&amp;O)" runs the permission check and the FormCheckOut
        /// dialog, and any other text cancels the check-out. The literal here and the one in
        /// _SetToolStripMenuItem must stay identical.
        /// </summary>
        private void 出库ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_objectCurrentDocument == null)
                {
                    BritezaFormMessage.Show(this, "请选择文档！", emMessageType.Warning);
                    return;
                }
                if (出库ToolStripMenuItem.Text == "出库(&O)")
                {
                    if (RightObjDocumentHelper.Documentation.CheckCheckOutIn(m_objectCurrentDocument, null))
                    {
                        List<BritezaObject> jobjectArr = new List<BritezaObject>() { m_objectCurrentDocument };

                        FormCheckOut formCheckOut = new FormCheckOut(jobjectArr, true);
                        if (formCheckOut.ShowDialog() == DialogResult.OK)
                        {
                            foreach (BritezaObject obj in formCheckOut.ResultInfo)
                            {
                                string strNewFilePath = obj.GetPropVal("*CheckoutPathFile*");
                                string strCheckOutReason = obj.GetPropVal("*CheckoutReason*");
                                // The target folder from the dialog is created if it is missing,
                                // before CheckOutItr runs. The value CheckOutItr returns is passed
                                // to Process.Start, which opens it with its associated program.
                                if (!System.IO.Directory.Exists(strNewFilePath))
                                {
                                    System.IO.Directory.CreateDirectory(strNewFilePath);
                                }
                                System.Diagnostics.Process.Start(new PdmDocumentRevRef(obj).CheckOutItr(strCheckOutReason, null));

                            }
                            // The success message is shown once after every checked-out object has
                            // been processed. A cancelled dialog shows nothing.
                            BritezaFormMessage.Show(this, "出库成功!", emMessageType.Success);
                        }
                    }
                    else
                    {
                        BritezaFormMessage.Show(this, "没有权限!", emMessageType.Warning);
                    }
                }
                else
                {
                    new PdmDocumentRevRef(m_objectCurrentDocument).CancelCheckOutItr();
                }


            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// Any answer other than Yes to the confirmation leaves the document untouched.
        /// </summary>
        private void 入库ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_objectCurrentDocument == null)
                {
                    BritezaFormMessage.Show(this, "请选择文档！", emMessageType.Warning);
                    return;
                }
                if (BritezaFormMessage.Show(this, "是否确定入库?", emMessageType.Question) != DialogResult.Yes)
                {
                    return;
                }

                new PdmDocumentRevRef(m_objectCurrentDocument).CheckInItr();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }


        }
        /// <summary>
        /// Walks the document's revision, folder-document and folder-hierarchy relations in reverse
        /// to reach the folders above it. The chosen path is reversed before the link text is
        /// built. Passing true to SetDataObject keeps the text on the clipboard after the
        /// application exits. An empty path, such as after a cancelled choice dialog, copies
        /// nothing.
        /// </summary>
        private void 文档超链接ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_objectCurrentDocument == null)
                {
                    BritezaFormMessage.Show(this, "请选择文档！", emMessageType.Warning);
                    return;
                }
                WebQueryMgr webQuery = new WebQueryMgr();
                BritezaGraph jGraph = webQuery.ReverseQueryObjectGraph(null, m_objectCurrentDocument, new List<string>(new string[] { "PdmDocumentRevHierarchy", "PdmFolderDocument", "PdmFolderHierarchy" }), null, false);
                IList<BritezaGraphNode> m_ilistJnode = _GetDocLocation(jGraph);
                if (m_ilistJnode.Count > 0)
                {
                    Clipboard.SetDataObject(BritezaIEProtocolHelper.GeneralProtocolInfo_HyperLink(emProtocolApp.ThickClient, m_ilistJnode.Reverse().ToList()), true);
                    BritezaFormMessage.Show(this, "生成成功！", emMessageType.Success);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Stores the reversed path in the static PdmBaseParamInfo.m_lstNodeLocationPath and then
        /// clicks the ribbon button by its caption. If the ribbon manager is not a MainRibbonMgr,
        /// the cast gives null, and the exception from the call is shown by the catch.
        /// </summary>
        private void 文档定位ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_objectCurrentDocument == null)
                {
                    BritezaFormMessage.Show(this, "请选择文档！", emMessageType.Warning);
                    return;
                }
                WebQueryMgr webQuery = new WebQueryMgr();
                BritezaGraph jGraph = webQuery.ReverseQueryObjectGraph(null, m_objectCurrentDocument, new List<string>(new string[] { "PdmDocumentRevHierarchy", "PdmFolderDocument", "PdmFolderHierarchy" }), null, false);
                PdmBaseParamInfo.m_lstNodeLocationPath = _GetDocLocation(jGraph).Reverse().ToList();
                (BritezaBaseAppInfo.m_mainRibbonMgr as MainRibbonMgr).ClickRibbonBtn("文档结构树");
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// Turns a reverse graph into a single chain. After RecurseSetParent, every leaf is
        /// followed back through GetParentObjLink by _SetParent, which gives one inverted chain per
        /// leaf. For example, if leaf L links to A and A links to root R, the chain is L→A→R, the
        /// result is [L, A, R], and the callers' Reverse turns it into [R, A, L].
        /// </summary>
        private IList<BritezaGraphNode> _GetDocLocation(BritezaGraph _graph)
        {
            foreach (BritezaGraphNode gnode in _graph.roots)
            {
                gnode.RecurseSetParent();
            }
            List<BritezaGraphNode> lstgn = _graph.GetAllNodes().Where(o => o.children.Count == 0).ToList();
            BritezaGraph graph = new BritezaGraph();
            foreach (BritezaGraphNode gnode in lstgn)
            {
                BritezaGraphNode gn = _SetParent(gnode);
                graph.roots.Add(gn);
            }
            IList<BritezaGraphNode> result = new List<BritezaGraphNode>();
            // With more than one chain, the user picks a path in FormHyperLinkView, and cancelling
            // returns an empty list. Otherwise the single chain is walked by always taking the
            // first child.
            if (_CheckMultiLink(graph))
            {
                FormHyperLinkView form = new FormHyperLinkView(graph);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    result = form.ListgnodeHyperLink;
                }
            }
            else
            {
                BritezaGraphNode gnode = graph.roots.First();
                result.Add(gnode);
                while (gnode.children.Count > 0)
                {
                    result.Add(gnode.children.First());
                    gnode = gnode.children.First();
                }
            }
            return result;
        }


        /// <summary>
        /// Builds new nodes that carry only entity and relation, so the inverted chains leave the
        /// queried graph's children untouched. Each leaf gets its own copies, so an ancestor shared
        /// by two leaves appears once in each chain. The recursion stops at a node with no parent
        /// link.
        /// </summary>
        private BritezaGraphNode _SetParent(BritezaGraphNode _gnode)
        {
            BritezaGraphNode gnode = new BritezaGraphNode { entity = _gnode.entity, relation = _gnode.relation };
            if (_gnode.GetParentObjLink() != null)
            {
                BritezaGraphNode gn = _SetParent(_gnode.GetParentObjLink());
                gnode.children.Add(gn);
            }
            return gnode;
        }
        /// <summary>
        /// A node built by _SetParent never has more than one child, so for graphs from
        /// _GetDocLocation the result depends only on whether there are several roots. First()
        /// throws if there are no roots at all.
        /// </summary>
        private bool _CheckMultiLink(BritezaGraph _graph)
        {
            if (_graph.roots.Count > 1)
            {
                return true;
            }
            BritezaGraphNode gnode = _graph.roots.First();
            while (gnode.children.Count == 1)
            {
                gnode = gnode.children.First();
            }
            if (gnode.children.Count > 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// An empty selection only warns. In flat mode the selected documents are registered with
        /// the workflow under the task's instance number, node number and node name, then appended
        /// both as nodes and to the list in Tag, which starts as a new list if Tag is null. In
        /// folder mode the method only re-queries the selected folder.
        /// </summary>
        private void 添加文档AToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FormPdmDocumentSelect formSelect = new FormPdmDocumentSelect();
                if (formSelect.ShowDialog() == DialogResult.OK)
                {
                    if (formSelect.m_lstSelDoc.Count == 0)
                    {
                        BritezaFormMessage.Show(this, "请选择要添加的文档！", emMessageType.Warning);
                        return;
                    }

                    if (ultraTreeDocs.Visible)
                    {
                        new WebWorkflowMgr().AddTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), int.Parse(m_objTask.GetPropVal("fk_node")), m_objTask.GetPropVal("nodename"), formSelect.m_lstSelDoc);
                        IList<BritezaObject> _theListDoc = ultraTreeDocs.Tag as IList<BritezaObject> ?? new List<BritezaObject>();
                        foreach (BritezaObject doc in formSelect.m_lstSelDoc)
                        {
                            ultraTreeDocs.Nodes["Docs"].Nodes.Add(_CreateDocumentNode(doc));
                            _theListDoc.Add(doc);
                        }
                        ultraTreeDocs.Tag = _theListDoc;
                    }
                    else
                    {
                        _ReLoadDocs(m_objSelctFolder);
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion


        /// <summary>
        /// The node under the pointer is always looked up in ultraTreeDocs, and
        /// m_objectCurrentDocument is updated for any mouse button. The menu is adjusted only on a
        /// right click over a node, or when the pointer is over empty space, in which case only the
        /// add item stays visible among the items this method controls.
        /// </summary>
        private void ultraTreeDoc_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTreeNode _nodeTree = ultraTreeDocs.GetNodeFromPoint(e.Location);
                if (_nodeTree != null)
                {
                    m_objectCurrentDocument = _nodeTree.Tag as BritezaObject;
                    if (m_objectCurrentDocument != null && e.Button == MouseButtons.Right)
                    {
                        _nodeTree.Selected = true;
                        // When wfstate is "3", only locate and hyperlink are offered. In every
                        // other state the visible items depend on the document's lifestate.
                        if (!m_objTask.GetPropVal("wfstate").Equals("3"))
                        {
                            string m_strLifeState = m_objectCurrentDocument.GetPropVal("lifestate");
                            _SetToolStripMenuItem(m_strLifeState);
                        }
                        else
                        {
                            SetToolStripMenuVisible(false, false, true, false);
                        }
                    }
                }
                else
                {
                    SetToolStripMenuVisible(false, false, false, true);

                }
            }
            catch (Exception ex)
            {

                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// For lifestate "0" the item shows the check-out text, check-out is visible and check-in
        /// is hidden. For "1" the text becomes the cancel label and both items show. Any other
        /// value hides both. The text set here is what 出库ToolStripMenuItem_Click compares.
        /// </summary>
        private void _SetToolStripMenuItem(string _strLifeState)
        {
            switch (_strLifeState)
            {
                case "0":
                    出库ToolStripMenuItem.Text = "出库(&O)";
                    SetToolStripMenuVisible(true, false, true, true);
                    break;
                case "1":
                    出库ToolStripMenuItem.Text = "取消出库(&D)";
                    SetToolStripMenuVisible(true, true, true, true);
                    break;
                default:
                    SetToolStripMenuVisible(false, false, true, true);
                    break;
            }
        }


        #region ============关联对象预览 start ================
        /// <summary>
        /// The "Docs" root node has no Tag, so selecting it keeps the previous preview. Selecting a
        /// document replaces the preview with an auto view built for this form.
        /// </summary>
        private void ultraTreeDoc_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                if (e.NewSelections.Count != 0)
                {
                    UltraTreeNode _nodeTree = e.NewSelections[0];
                    if (_nodeTree.Tag != null)
                    {
                        groupBoxDocView.Controls.Clear();
                        groupBoxDocView.Controls.Add(AutoViewHelper.GetInstance().GetFormAutoView(_nodeTree.Tag as BritezaObject, "FormAssociatedDocument"));
                    }
                }
                else
                {
                    groupBoxDocView.Controls.Clear();
                }

            }
            catch (Exception ex)
            {

                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Rows in the grid tree carry their graph node in the "绑定对象" cell. The preview is built
        /// from that node's entity, and a row without one keeps the current preview.
        /// </summary>
        private void ultraTreeFolderDocs_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                if (e.NewSelections.Count != 0)
                {
                    BritezaGraphNode _nodeTree = e.NewSelections[0].Cells["绑定对象"].Value as BritezaGraphNode;
                    if (_nodeTree != null)
                    {
                        groupBoxDocView.Controls.Clear();
                        groupBoxDocView.Controls.Add(AutoViewHelper.GetInstance().GetFormAutoView(_nodeTree.entity, "FormAssociatedDocument"));
                    }
                }
                else
                {
                    groupBoxDocView.Controls.Clear();
                }
            }
            catch (Exception ex)
            {

                BritezaFormMessage.Show(this, ex);
            }

        }

        /// <summary>
        /// Puts the entity's image in the cell of the first visible column only, and the break
        /// stops the loop there. This assumes cell index i matches column index i in the first
        /// column set.
        /// </summary>
        private void ultraTreeFolderDocs_InitializeDataNode(object sender, InitializeDataNodeEventArgs e)
        {
            try
            {
                UltraTreeNode _treeNode = e.Node;
                if (_treeNode.Cells["绑定对象"].Value is BritezaGraphNode)
                {
                    BritezaGraphNode _graphNode = _treeNode.Cells["绑定对象"].Value as BritezaGraphNode;
                    for (int i = 0; i < _treeNode.Cells.Count; i++)
                    {
                        if (ultraTreeFolderDocs.ColumnSettings.ColumnSets[0].Columns[i].Visible)
                        {
                            _treeNode.Cells[i].Appearance.Image = new BritezaObjectRef(_graphNode.entity).GetImage(emImageSize.Normal);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                BritezaFormMessage.Show(this, ex);
            }

        }
        #endregion ============关联对象预览 end ================

        #region==========DocUltraTree设置菜单可见性
        /// <summary>
        /// When m_bReadOnly is set, check-out, check-in and add stay hidden whatever is passed.
        /// Locate and hyperlink share one flag, and the annotation and print items are never
        /// changed here.
        /// </summary>
        private void SetToolStripMenuVisible(bool _bCheckout, bool _bCheckIn, bool _bHyperLink, bool _bAdd)
        {
            出库ToolStripMenuItem.Visible = this.m_bReadOnly ? false : _bCheckout;
            入库ToolStripMenuItem.Visible = this.m_bReadOnly ? false : _bCheckIn;
            定位LToolStripMenuItem.Visible = _bHyperLink;
            超链接ToolStripMenuItem.Visible = _bHyperLink;
            添加文档AToolStripMenuItem.Visible = this.m_bReadOnly ? false : _bAdd;
        }
        #endregion

        /// <summary>
        /// Reverse-queries only the folder hierarchy from the selected folder, so the path contains
        /// folders only. With no folder selected yet, m_objSelctFolder is null when it is passed to
        /// the query.
        /// </summary>
        private void 文件夹定位ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                WebQueryMgr webQuery = new WebQueryMgr();
                BritezaGraph jGraph = webQuery.ReverseQueryObjectGraph(null, m_objSelctFolder, new List<string>(new string[] { "PdmFolderHierarchy" }), null, false);
                PdmBaseParamInfo.m_lstNodeLocationPath = _GetFolderLocation(jGraph).Reverse().ToList();
                (BritezaBaseAppInfo.m_mainRibbonMgr as MainRibbonMgr).ClickRibbonBtn("文档结构树");
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void 文件夹超链接ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                WebQueryMgr webQuery = new WebQueryMgr();
                BritezaGraph jGraph = webQuery.ReverseQueryObjectGraph(null, m_objSelctFolder, new List<string>(new string[] { "PdmFolderHierarchy" }), null, false);
                IList<BritezaGraphNode> m_ilistJnode = _GetFolderLocation(jGraph);
                if (m_ilistJnode.Count > 0)
                {
                    Clipboard.SetDataObject(BritezaIEProtocolHelper.GeneralProtocolInfo_HyperLink(emProtocolApp.ThickClient, m_ilistJnode.Reverse().ToList()), true);
                    BritezaFormMessage.Show(this, "生成成功！", emMessageType.Success);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// Same inversion as _GetDocLocation but without the choice dialog. When there are several
        /// chains, the first root is taken, and an empty graph makes First() throw into the
        /// caller's catch.
        /// </summary>
        private IList<BritezaGraphNode> _GetFolderLocation(BritezaGraph _graph)
        {
            foreach (BritezaGraphNode gnode in _graph.roots)
            {
                gnode.RecurseSetParent();
            }
            List<BritezaGraphNode> lstgn = _graph.GetAllNodes().Where(o => o.children.Count == 0).ToList();
            BritezaGraph graph = new BritezaGraph();
            foreach (BritezaGraphNode gnode in lstgn)
            {
                BritezaGraphNode gn = _SetParent(gnode);
                graph.roots.Add(gn);
            }
            IList<BritezaGraphNode> result = new List<BritezaGraphNode>();
            BritezaGraphNode gnode1 = graph.roots.First();
            result.Add(gnode1);
            while (gnode1.children.Count > 0)
            {
                result.Add(gnode1.children.First());
                gnode1 = gnode1.children.First();
            }
            return result;
        }

        /// <summary>
        /// Over a node, the node is selected before the context menu opens and both folder items
        /// are shown. Over empty space, both items are hidden.
        /// </summary>
        private void ultraTreeFolder_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTreeNode _nodeTree = ultraTreeFolder.GetNodeFromPoint(e.Location);
                if (_nodeTree == null)
                {
                    定位ToolStripMenuItem.Visible = false;
                    超链接ToolStripMenuItem1.Visible = false;
                }
                else
                {
                    _nodeTree.Selected = true;
                    定位ToolStripMenuItem.Visible = true;
                    超链接ToolStripMenuItem1.Visible = true;

                }
            }
            catch (Exception ex)
            {

                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// DocContextHelper receives this form and adds an annotation to the document that was
        /// right-clicked last.
        /// </summary>
        private void 添加批注ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_objectCurrentDocument == null)
                {
                    BritezaFormMessage.Show(this, "请选择文档！", emMessageType.Warning);
                    return;
                }
                DocContextHelper helper = new DocContextHelper(this);
                helper.AddPostil(m_objectCurrentDocument);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }



        /// <summary>
        /// Shows the annotations of m_objectCurrentDocument through a DocContextHelper that
        /// receives this form.
        /// </summary>
        private void 查看批注ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_objectCurrentDocument == null)
                {
                    BritezaFormMessage.Show(this, "请选择文档！", emMessageType.Warning);
                    return;
                }
                DocContextHelper helper = new DocContextHelper(this);
                helper.ViewPostil(m_objectCurrentDocument);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void 打印PToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_objectCurrentDocument == null)
                {
                    BritezaFormMessage.Show(this, "请选择文档！", emMessageType.Warning);
                    return;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
