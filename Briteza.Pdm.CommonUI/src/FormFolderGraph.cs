/*
 * Shows the folders associated with a workflow task as a tree, lists the documents of the selected
 * folder in an embedded file form, and previews the document picked there. RefreshUI reads the
 * task's wfinstanceid, fetches the associated objects from the workflow service, and expands their
 * folder hierarchy into top-level tree nodes, each holding its graph node in Tag. Selecting a tree
 * node queries that folder's documents into m_formFile, whose AfterFileSelect event drives the
 * preview pane. The context menu adds, removes, locates or links a folder, keeping
 * m_listRelatedObject, the server-side association and the tree in step. RefreshUI has to run
 * before the selection and menu handlers, because it creates m_formFile and fills
 * m_listRelatedObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Base.ObjectRef;
using Briteza.Base.FormsEx;
using Briteza.Workflow.FormEx;
using Briteza.Base.WebServiceMgr;
using Infragistics.Win.UltraWinTree;
using Briteza.Pdm.ObjectRef;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FunctionAssistant;
using Briteza.Pdm.CommonDataInfo;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormFolderGraph : BritezaFormWFTask
    {
        public FormFolderGraph()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Embedded file list in the right panel of splitContainer1. RefreshUI replaces it with a
        /// new instance on every refresh.
        /// </summary>
        FormFileGraph m_formFile;
        /// <summary>
        /// Document currently shown in the preview. It lets a repeated selection of the same
        /// document skip rebuilding the preview.
        /// </summary>
        BritezaObject m_objCurDoc;

        #region 加载数据及初始化
        /// <summary>
        /// Objects associated with the task, as returned by the workflow service. The add and
        /// delete handlers edit this list alongside the server call and the top-level tree nodes.
        /// </summary>
        IList<BritezaObject> m_listRelatedObject;
        private void FormFolderGraph_Load(object sender, EventArgs e)
        {
            RefreshUI();
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public override void RefreshUI()
        {
            try
            {
                // With no task there is nothing to query, so the tree and file form stay as they
                // are.
                if (m_objTask == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(m_objTask.GetPropVal("wfinstanceid")))
                {
                    throw new Exception("当前任务的wfinstanceid不存在，请查看ccflow数据库WF_EmpWorks视图是否包含wfinstanceid字段！");
                }

                //查询任务绑定的对象列表
                WebWorkflowMgr mgr = new WebWorkflowMgr(null);
                IList<BritezaFilterItem> listFilter = null;
                // A non-numeric wfinstanceid makes int.Parse throw, which the catch below reports.
                // A null filter list is passed, so no filter items are applied.
                m_listRelatedObject = mgr.GetTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), listFilter);
                // Cleared before the query result is checked, so an empty association list also
                // leaves the tree empty.
                utFolderGraph.Nodes.Clear();
                //文件夹图谱
                if (m_listRelatedObject != null && m_listRelatedObject.Count > 0)
                {
                    // All associated objects are expanded at once along the PdmFolderHierarchy
                    // relation, and each root of the returned graph becomes one top-level tree
                    // node.
                    BritezaGraph folderGraph = new WebQueryMgr(null).QueryObjectsGraph(null, m_listRelatedObject, new List<string>() { "PdmFolderHierarchy" }, null, false);
                    foreach (BritezaGraphNode gnodeFolder in folderGraph.roots)
                    {
                        UltraTreeNode tnometaFolder = new UltraTreeNode();
                        tnometaFolder.Tag = gnodeFolder;
                        tnometaFolder.Text = new BritezaObjectRef(gnodeFolder.entity).GetLabel();
                        tnometaFolder.LeftImages.Add(new BritezaObjectRef(gnodeFolder.entity).GetImage(emImageSize.mis16));
                        utFolderGraph.Nodes.Add(tnometaFolder);

                        // Builds the root's subtree, so the whole hierarchy exists before the form
                        // is shown.
                        _IterateLoadFolder(gnodeFolder, tnometaFolder);
                    }
                }
                else
                {
                    BritezaFormMessage.Show(this, "当前任务没有关联对象或者关联对象已经删除！", emMessageType.Information);
                }

                // The file form is created even when no objects are associated, so later selection
                // handlers always find it after a successful refresh.
                m_formFile = new FormFileGraph(false);
                // TopLevel must be false before a form can be added as a child control of a panel.
                m_formFile.TopLevel = false; m_formFile.Dock = DockStyle.Fill; m_formFile.Visible = true;
                m_formFile.AfterFileSelect += new EventHandler(m_formFile_AfterFileSelect);
                splitContainer1.Panel2.Controls.Clear();
                splitContainer1.Panel2.Controls.Add(m_formFile);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 遍历创建树形节点
        /// </summary>
        private void _IterateLoadFolder(BritezaGraphNode _graphNode, UltraTreeNode _treeNode)
        {
            // Depth-first recursion: each child gets a node under _treeNode with the same Tag,
            // label and 16-pixel image as a root, then its own children are added beneath it. Leaf
            // nodes end the recursion because their children list yields nothing.
            foreach (BritezaGraphNode child in _graphNode.children)
            {
                //文件夹
                UltraTreeNode tnodeFolder = new UltraTreeNode();
                tnodeFolder.Tag = child;
                tnodeFolder.Text = new BritezaObjectRef(child.entity).GetLabel();
                tnodeFolder.LeftImages.Add(new BritezaObjectRef(child.entity).GetImage(emImageSize.mis16));
                _treeNode.Nodes.Add(tnodeFolder);

                _IterateLoadFolder(child, tnodeFolder);
            }
        }
        #endregion

        /// <summary>
        /// 文件选中
        /// </summary>
        void m_formFile_AfterFileSelect(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Only the first new selection is used. When nothing is selected the preview is
                // cleared, but m_objCurDoc keeps its value.
                if (e is SelectEventArgs && (e as SelectEventArgs).NewSelections.Count > 0)
                {
                    // The selected item's "绑定对象" cell carries the graph node of the document; if
                    // it is not a graph node, gnode is null and the preview is left alone.
                    BritezaGraphNode gnode = (e as SelectEventArgs).NewSelections[0].Cells["绑定对象"].Value as BritezaGraphNode;
                    #region 预览

                    if (gnode != null && gnode.entity != m_objCurDoc)
                    {
                        m_objCurDoc = gnode.entity;

                        // Walks backwards because disposing a child control removes it from the
                        // collection, which would shift the indices of a forward loop.
                        for (int i = gbDocView.Controls.Count - 1; i >= 0; i--) gbDocView.Controls[i].Dispose();
                        gbDocView.Controls.Clear();
                        FormPreview frmPreview = new FormPreview(m_objCurDoc);
                        // The preview form is made borderless and non-top-level so it can fill the
                        // group box as an ordinary child control.
                        frmPreview.Visible = true; frmPreview.TopLevel = false; frmPreview.FormBorderStyle = FormBorderStyle.None; frmPreview.Dock = DockStyle.Fill;
                        gbDocView.Controls.Add(frmPreview);
                    }
                    #endregion
                }
                else
                {
                    gbDocView.Controls.Clear();
                }
            }
            catch (Exception msg)
            {
                BritezaFormMessage.Show(this, msg);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void 定位ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (utFolderGraph.SelectedNodes.Count > 0)
                {
                    BritezaGraphNode gnode = utFolderGraph.SelectedNodes[0].Tag as BritezaGraphNode;
                    // Reverse query from the selected folder along PdmFolderHierarchy;
                    // GetFolderLocation turns that graph into a list of nodes.
                    IList<BritezaGraphNode> listLocation = FolderLocationHelper.GetFolderLocation(new WebQueryMgr(null).ReverseQueryObjectGraph(null, gnode.entity, new List<string> { "PdmFolderHierarchy" }, null, false));

                    // Reverse here is the LINQ extension on IList, so listLocation itself is left
                    // unchanged and the copy holds the opposite order. The path is stored in the
                    // shared field before the ribbon button is triggered by its caption.
                    PdmBaseParamInfo.m_lstNodeLocationPath = listLocation.Reverse().ToList<BritezaGraphNode>();
                    //激活文件夹
                    (BritezaBaseAppInfo.m_mainRibbonMgr as MainRibbonMgr).ClickRibbonBtn("文档结构树");
                }
                else
                {
                    BritezaFormMessage.Show(this, "请选择文件夹！", emMessageType.Tips);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        private void 超链接ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (utFolderGraph.SelectedNodes.Count > 0)
                {
                    BritezaGraphNode gnode = utFolderGraph.SelectedNodes[0].Tag as BritezaGraphNode;
                    IList<BritezaGraphNode> listLocation = FolderLocationHelper.GetFolderLocation(new WebQueryMgr(null).ReverseQueryObjectGraph(null, gnode.entity, new List<string> { "PdmFolderHierarchy" }, null, false));

                    // Same path lookup as 定位ToolStripMenuItem_Click, turned into link text.
                    // Passing true keeps the data on the clipboard after the application exits.
                    Clipboard.SetDataObject(BritezaIEProtocolHelper.GeneralProtocolInfo_HyperLink(emProtocolApp.Software, listLocation.Reverse().ToList<BritezaGraphNode>()), true);
                    BritezaFormMessage.Show(this, "生成成功！", emMessageType.Tips);
                }
                else
                {
                    BritezaFormMessage.Show(this, "请选择文件夹！", emMessageType.Tips);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void utFolderGraph_AfterSelect(object sender, SelectEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                #region 展示图谱

                // With no new selection, the file form keeps showing the previous folder's
                // documents.
                if (e.NewSelections.Count > 0)
                {
                    BritezaGraphNode gnode = (e.NewSelections[0].Tag as BritezaGraphNode);
                    WebQueryMgr WebQuery = new WebQueryMgr(null);
                    // The query starts at the folder itself, so its single root is the folder and
                    // the documents hang below it along PdmFolderDocument and
                    // PdmDocumentRevHierarchy.
                    BritezaGraph graphQureyFolderFile = WebQuery.QueryObjectGraph(null, gnode.entity, new List<string> { "PdmFolderDocument", "PdmDocumentRevHierarchy" }, null, false);
                    BritezaGraph graphOpProc = new BritezaGraph();
                    // Promotes the folder's children to roots so the file form lists the documents
                    // without the folder node. First throws when the query returns no root, and
                    // the catch reports it.
                    graphOpProc.roots.AddRange(graphQureyFolderFile.roots.First().children);

                    m_formFile.LoadFileGraph(graphOpProc, gnode.entity);
                }
                #endregion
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

        private void utFolderGraph_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Hit test at the click point on any mouse button. On empty space the
                // node-specific items are hidden, while 添加关联文件夹ToolStripMenuItem stays visible
                // because it is never toggled here.
                var node = utFolderGraph.GetNodeFromPoint(e.Location);
                定位ToolStripMenuItem.Visible = node != null;
                超链接ToolStripMenuItem.Visible = node != null;
                toolStripSeparator1.Visible = node != null;
                删除关联文件夹ToolStripMenuItem.Visible = node != null;
                if (node != null)
                {
                    // Selecting the node under the pointer makes the menu handlers, which read
                    // SelectedNodes[0], act on the node that was clicked.
                    node.Selected = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void 添加关联文件夹ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FormSelectFolder frmSelectFolder = new FormSelectFolder();
                // Delegate.Combine keeps any handler already attached and accepts a null one, so
                // the dialog's double-click reaches form_FolderNodeDoubleClick.
                frmSelectFolder.FolderNodeDoubleClick = (EventHandler)Delegate.Combine(frmSelectFolder.FolderNodeDoubleClick, new EventHandler(form_FolderNodeDoubleClick));
                frmSelectFolder.ShowDialog();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Toggles the association of the double-clicked folder. For example, if folder id 42 is in
        /// m_listRelatedObject and a top-level node also has id 42, it is deleted on the server,
        /// removed from the list and the tree, and the method returns; otherwise it is added on the
        /// server and in the list, and appended to the tree.
        /// </summary>
        private void form_FolderNodeDoubleClick(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                var graphNodes = (e as FolderNodeEventArgs).gnodeFolder;
                WebWorkflowMgr mgr = new WebWorkflowMgr(null);
                for (int i = 0; i < m_listRelatedObject.Count; i++)
                {
                    if (m_listRelatedObject[i].id == graphNodes.entity.id)
                    {
                        // Only top-level nodes are searched, because associated folders are always
                        // added at the top of the tree.
                        for (int k = 0; k < utFolderGraph.Nodes.Count; k++)
                        {
                            var item = utFolderGraph.Nodes[k];
                            var obj = item.Tag as BritezaGraphNode;
                            if (obj.entity.id == graphNodes.entity.id)
                            {
                                mgr.DeleteTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), int.Parse(m_objTask.GetPropVal("fk_node")), "", new List<BritezaObject>() { m_listRelatedObject[i] });
                                m_listRelatedObject.RemoveAt(i);
                                utFolderGraph.Nodes.RemoveAt(k);
                                return;
                            }
                        }
                    }
                }
                mgr.AddTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), int.Parse(m_objTask.GetPropVal("fk_node")), "", new List<BritezaObject>() { graphNodes.entity });
                m_listRelatedObject.Add(graphNodes.entity);
                _LoadFolder(graphNodes);
                // An empty graph clears the file form, since the previous folder selection may no
                // longer match the tree.
                m_formFile.LoadFileGraph(new BritezaGraph(), null);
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
        /// Appends one associated folder as a new top-level node with its full subtree, using the
        /// same label and image rules as RefreshUI.
        /// </summary>
        private void _LoadFolder(BritezaGraphNode _graphNode)
        {
            UltraTreeNode tnodeFolder = new UltraTreeNode();
            tnodeFolder.Tag = _graphNode;
            tnodeFolder.Text = new BritezaObjectRef(_graphNode.entity).GetLabel();
            tnodeFolder.LeftImages.Add(new BritezaObjectRef(_graphNode.entity).GetImage(emImageSize.mis16));
            utFolderGraph.Nodes.Add(tnodeFolder);

            _IterateLoadFolder(_graphNode, tnodeFolder);
        }

        private void 删除关联文件夹ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (utFolderGraph.SelectedNodes.Count > 0)
                {
                    var node = utFolderGraph.SelectedNodes[0];
                    var gnode = node.Tag as BritezaGraphNode;
                    // Tag normally holds a graph node, but a plain object in Tag is also accepted
                    // and used directly.
                    var obj = gnode != null ? gnode.entity : node.Tag as BritezaObject;
                    // Matching is by id, and only the first match is deleted. If the selected
                    // node's object is not in m_listRelatedObject, for example a nested folder,
                    // nothing is deleted.
                    for (int i = 0; i < m_listRelatedObject.Count; i++)
                    {
                        if (m_listRelatedObject[i].id == obj.id)
                        {
                            new WebWorkflowMgr(null).DeleteTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), int.Parse(m_objTask.GetPropVal("fk_node")), "", new List<BritezaObject>() { m_listRelatedObject[i] });
                            m_listRelatedObject.RemoveAt(i);
                            utFolderGraph.Nodes.Remove(node);
                            // Clears the file form, which may still show documents of the removed
                            // folder.
                            m_formFile.LoadFileGraph(new BritezaGraph(), null);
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
    }
}
