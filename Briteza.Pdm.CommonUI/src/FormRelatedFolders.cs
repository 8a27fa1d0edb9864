/*
 * A workflow task form that lists the folders linked to the current task's workflow instance in a
 * tree. It shows the files of the selected folder in an embedded FormFileGraph and a preview of
 * the chosen file below. RefreshUI fetches the linked objects by the task's wfinstanceid and
 * builds the tree: as a folder hierarchy when m_strParam1 is "1", flat otherwise. Selecting a node
 * loads that folder's documents into the file form, and picking a file there rebuilds the preview.
 * Context-menu handlers locate a folder, copy a hyperlink, or link and unlink folders. Each link
 * change goes to the server first, then m_listRelatedFolder and the tree are updated to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Workflow.FormEx;
using Briteza.Workflow.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    public class FormRelatedFolders : BritezaFormWFTask
    {
        /// <summary>
        /// Created anew by every RefreshUI call, so the select, toggle and delete handlers that
        /// call LoadFileGraph depend on RefreshUI having run with a task present.
        /// </summary>
        private FormFileGraph m_formFile;
        /// <summary>
        /// Objects linked to the workflow instance as returned by the server; the tree is built
        /// from it, and the link and unlink handlers search it by id.
        /// </summary>
        private IList<BritezaObject> m_listRelatedFolder;
        /// <summary>
        /// Entity now shown in gbDocView, compared by reference so that selecting the same file
        /// again does not rebuild the preview.
        /// </summary>
        private BritezaObject m_objCurDoc;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Infragistics.Win.UltraWinTree.UltraTree utFolderGraph;
        private System.Windows.Forms.GroupBox gbDocView;
        private System.Windows.Forms.ContextMenuStrip menuStripFolder;
        private System.Windows.Forms.ToolStripMenuItem 定位ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 超链接ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 添加关联文件夹ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除关联文件夹ToolStripMenuItem;
     
        public FormRelatedFolders()
        {
            InitializeComponent();
        }

        private void FormRelatedFolders_Load(object sender, EventArgs e)
        {
            RefreshUI();
        }

        /// <summary>
        /// Returns quietly when there is no task; any failure, including the missing-wfinstanceid
        /// exception, is caught and shown as a message box rather than propagated.
        /// </summary>
        public override void RefreshUI()
        {
        
            try
            {
                if (m_objTask == null)
                {
                    return;
                }
                // The id must be a parseable integer because int.Parse is applied to it here and
                // in every link and unlink call below.
                if (String.IsNullOrEmpty(m_objTask.GetPropVal("wfinstanceid")))
                {
                    throw new Exception("当前任务的wfinstanceid不存在，请查看ccflow数据库WF_EmpWorks视图是否包含wfinstanceid字段！");
                }

                m_listRelatedFolder = new WebWorkflowMgr(null).GetTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), null);
                _LoadFolderTree();

                m_formFile = new FormFileGraph(m_bReadOnly);
                // A Form can only be added to another control's Controls collection when TopLevel
                // is false; WinForms throws otherwise.
                m_formFile.TopLevel = false;
                m_formFile.Dock = DockStyle.Fill;
                m_formFile.Visible = true;
                m_formFile.AfterFileSelect += new EventHandler(m_formFile_AfterFileSelect);

                // Clearing first makes repeated RefreshUI calls replace the hosted file form
                // instead of stacking a second one in the panel.
                splitContainer1.Panel2.Controls.Clear();
                splitContainer1.Panel2.Controls.Add(m_formFile);

                // The unlink item's visibility is decided per click in utFolderGraph_MouseDown;
                // only the link item is fixed here.
                添加关联文件夹ToolStripMenuItem.Visible = !m_bReadOnly;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Clears the tree before anything else, so calling it again fully rebuilds from
        /// m_listRelatedFolder; a null or empty list leaves the tree empty and shows an information
        /// message.
        /// </summary>
        private void _LoadFolderTree()
        {
            utFolderGraph.Nodes.Clear();

            if (m_listRelatedFolder == null || m_listRelatedFolder.Count == 0)
            {
                BritezaFormMessage.Show(this, "当前任务没有关联对象或者关联对象已经删除！", emMessageType.mtInformation);
                return;
            }

            //构图
            if (m_strParam1.Equals("1"))
            {
                // The server returns a graph over the linked folders along PdmFolderHierarchy, so
                // a linked folder inside another linked folder may appear as a child rather than a
                // root node, which the toggle handler has to allow for.
                BritezaGraph graph = new WebQueryMgr(null).QueryObjectsGraph(null, m_listRelatedFolder, new List<string>() { "PdmFolderHierarchy" });

                IList<UltraTreeNode> listTreenode = _IterateLoadFolder(graph.roots);
                utFolderGraph.Nodes.AddRange(listTreenode.ToArray());
            }
            else
            {
                // Flat mode: one root node per linked object, in list order, with no children.
                foreach (BritezaObject objFolder in m_listRelatedFolder)
                {
                    UltraTreeNode objTreeNode = new UltraTreeNode();
                    objTreeNode.Tag = objFolder;
                    objTreeNode.Text = new BritezaObjectRef(objFolder).GetLabel();
                    objTreeNode.LeftImages.Add(new BritezaObjectRef(objFolder).GetImage(emImageSize.mis16x16));
                    utFolderGraph.Nodes.Add(objTreeNode);
                }
            }
        }

        /// <summary>
        /// Depth-first recursion that copies a graph into tree nodes; each node's Tag holds the
        /// entity, which the handlers read back as a BritezaObject. An empty list returns an empty
        /// list, ending recursion at leaves; for root A with children B and C the result is one
        /// node A holding B and C.
        /// </summary>
        private IList<UltraTreeNode> _IterateLoadFolder(IList<BritezaGraphNode> _listgnodeFolder)
        {
            IList<UltraTreeNode> listTreeNodes = new List<UltraTreeNode>();
            foreach (BritezaGraphNode gnodeFolder in _listgnodeFolder)
            {
                UltraTreeNode objTreeNode = new UltraTreeNode();
                objTreeNode.Tag = gnodeFolder.entity;
                objTreeNode.Text = new BritezaObjectRef(gnodeFolder.entity).GetLabel();
                objTreeNode.LeftImages.Add(new BritezaObjectRef(gnodeFolder.entity).GetImage(emImageSize.mis16x16));

                objTreeNode.Nodes.AddRange(_IterateLoadFolder(gnodeFolder.children).ToArray());
                listTreeNodes.Add(objTreeNode);
            }


            return listTreeNodes;
        }

        /// <summary>
        /// Reads the graph node bound to the first newly selected row through its 绑定对象 cell and
        /// rebuilds the preview only when the group box is empty or a different entity was picked.
        /// </summary>
        private void m_formFile_AfterFileSelect(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (e is SelectEventArgs && (e as SelectEventArgs).NewSelections.Count > 0)
                {
                    BritezaGraphNode gnodeObject = (e as SelectEventArgs).NewSelections[0].Cells["绑定对象"].Value as BritezaGraphNode;
                    // && binds tighter than ||, so this reads: box empty, or (node present and
                    // entity differs from m_objCurDoc).
                    if (gbDocView.Controls.Count == 0 || null != gnodeObject && gnodeObject.entity != m_objCurDoc)
                    {
                        m_objCurDoc = gnodeObject.entity;
                        // Iterates from the end because disposing a child control detaches it from
                        // its parent's collection, which would shift forward indices.
                        for (int i = gbDocView.Controls.Count - 1; i >= 0; i--) gbDocView.Controls[i].Dispose();
                        gbDocView.Controls.Clear();

                        FormObjectDocView formDocView = new FormObjectDocView(emViewMode.vmPreview);
                        formDocView.TopLevel = false;
                        formDocView.FormBorderStyle = FormBorderStyle.None;
                        formDocView.Dock = DockStyle.Fill;
                        formDocView.Visible = true;
                        // The preview form takes a list of graph nodes, so the single entity is
                        // wrapped in a one-element list.
                        List<BritezaGraphNode> listObj = new List<BritezaGraphNode>() { new BritezaGraphNode() { entity = m_objCurDoc } };
                        formDocView.SetValue(listObj, null);

                        gbDocView.Controls.Add(formDocView);

                        formDocView.RefreshShow();
                    }  
                }
                else
                {
                    // An empty selection, or arguments of another type, simply empties the preview
                    // area.
                    gbDocView.Controls.Clear();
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
        /// Reverse-queries the selected folder along PdmFolderHierarchy and turns the result into a
        /// location path with FolderLocationHelper, reversing the order it returns. The path is
        /// stored in the static PdmBaseParamInfo.m_lstNodeLocationPath before the 文档结构树 ribbon
        /// button is clicked.
        /// </summary>
        private void 定位ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (utFolderGraph.SelectedNodes.Count > 0)
                {
                    BritezaObject objNode = utFolderGraph.SelectedNodes[0].Tag as BritezaObject;
                    List<BritezaGraphNode> listgnodeFolder = FolderLocationHelper.GetFolderLocation(new WebQueryMgr(null).ReverseQueryObjectGraph(null, objNode, new List<string>() { "PdmFolderHierarchy" })).Reverse().ToList();

                    PdmBaseParamInfo.m_lstNodeLocationPath = listgnodeFolder;
                    (BritezaBaseAppInfo.m_mainRibbonMgr as Briteza.Base.FunctionAssistant.MainRibbonMgr).ClickRibbonBtn("文档结构树");

                }
                else
                {
                    BritezaFormMessage.Show(this, "请选择文件夹！", emMessageType.mtPrompt);
                }
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Builds the same reversed location path as the 定位 handler and turns it into hyperlink
        /// text. The text is placed on the clipboard with copy set to true, so it stays there after
        /// this application exits.
        /// </summary>
        private void 超链接ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (utFolderGraph.SelectedNodes.Count > 0)
                {
                    BritezaObject objNode = utFolderGraph.SelectedNodes[0].Tag as BritezaObject;
                    List<BritezaGraphNode> listgnodeFolder = FolderLocationHelper.GetFolderLocation(new WebQueryMgr(null).ReverseQueryObjectGraph(null, objNode, new List<string>() { "PdmFolderHierarchy" })).Reverse().ToList();
                    Clipboard.SetDataObject(Briteza.Base.FunctionAssistant.BritezaIEProtocolHelper.GeneralProtocolInfo_HyperLink(Briteza.Base.FunctionAssistant.emProtocolApp.paBaseCommonUI, listgnodeFolder), true);
                    BritezaFormMessage.Show(this, "生成成功！", emMessageType.mtPrompt);

                }
                else
                {
                    BritezaFormMessage.Show(this, "请选择文件夹！", emMessageType.mtPrompt);
                }
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
     

        /// <summary>
        /// Queries the selected folder along PdmFolderDocument and PdmDocumentRevHierarchy; the
        /// graph's first root is the folder itself.
        /// </summary>
        private void utFolderGraph_AfterSelect(object sender, SelectEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
              
            try
            {
                if (e.NewSelections.Count > 0)
                {

                    BritezaObject objNode = e.NewSelections[0].Tag as BritezaObject;
                    WebQueryMgr mgr = new WebQueryMgr(null);

                    BritezaGraph graph = mgr.QueryObjectGraph(null, objNode, new List<string>() { "PdmFolderDocument", "PdmDocumentRevHierarchy"});

                    // Only the children of that first root become the roots of the copy, so the
                    // file form lists documents without the folder; a graph with no roots makes
                    // First() throw, which is shown by the catch.
                    BritezaGraph graphCopy = new BritezaGraph();
                    graphCopy.roots.AddRange(graph.roots.First().children);
                    m_formFile.LoadFileGraph(graphCopy, objNode);
                }
     
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
      
        }

        /// <summary>
        /// Runs for every mouse button: item visibility depends on whether the pointer is over a
        /// node, and the unlink item also needs write access. Selecting the node under the pointer
        /// means the menu handlers, which read SelectedNodes[0], act on the clicked node.
        /// </summary>
        private void utFolderGraph_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTreeNode objTreeNode = utFolderGraph.GetNodeFromPoint(e.Location);
                定位ToolStripMenuItem.Visible = objTreeNode != null;
                超链接ToolStripMenuItem.Visible = objTreeNode != null;
                删除关联文件夹ToolStripMenuItem.Visible = !m_bReadOnly && objTreeNode != null;
                if (objTreeNode != null)
                {
                    objTreeNode.Selected = true;
                }
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }

        }

        /// <summary>
        /// The handler is attached before the modal ShowDialog call, so double-clicks raised while
        /// the dialog is open reach form_FolderNodeDoubleClick.
        /// </summary>
        private void 添加关联文件夹ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FormSelectFolder form = new FormSelectFolder();
                form.FolderNodeDoubleClick += new EventHandler(form_FolderNodeDoubleClick);
                form.ShowDialog();

         
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Toggles a folder: if it is already linked it is unlinked, otherwise it is linked.
        /// </summary>
        private void form_FolderNodeDoubleClick(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Assumes the dialog raises this event with FolderNodeEventArgs; the task's
                // wfinstanceid and fk_node are parsed for each server call.
                BritezaGraphNode gnodeFolder = (e as FolderNodeEventArgs).gnodeFolder;
                WebWorkflowMgr mgr = new WebWorkflowMgr(null);

                for (int index = 0; index < m_listRelatedFolder.Count; index++)
                {
                    if (m_listRelatedFolder[index].id == gnodeFolder.entity.id)
                    {
                        // Root nodes are searched first; a linked folder with no matching root node
                        // is shown under another linked folder and is handled after this loop.
                        for (int nodeindex = 0; nodeindex < utFolderGraph.Nodes.Count; nodeindex++)
                        {
                            if ((utFolderGraph.Nodes[nodeindex].Tag as BritezaObject).id == gnodeFolder.entity.id)
                            {
                                // The server call comes before any local change, so if it throws,
                                // the list and the tree stay as they were and the error is shown.
                                mgr.DeleteTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), int.Parse(m_objTask.GetPropVal("fk_node")), "", new List<BritezaObject>() { m_listRelatedFolder[index] });

                                // index and nodeindex refer to different collections: the list
                                // entry and the matching root node are removed separately.
                                m_listRelatedFolder.RemoveAt(index);
                                utFolderGraph.Nodes.RemoveAt(nodeindex);
                                return;
                            }
                        }

                        // The folder is linked but nested under another linked folder, so it is
                        // unlinked and the tree is rebuilt from the remaining list.
                        mgr.DeleteTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), int.Parse(m_objTask.GetPropVal("fk_node")), "", new List<BritezaObject>() { m_listRelatedFolder[index] });
                        m_listRelatedFolder.RemoveAt(index);
                        // Rebuilding the tree drops any nodes under the unlinked folder; the file
                        // form is emptied because the selection it showed may no longer exist.
                        _LoadFolderTree();
                        m_formFile.LoadFileGraph(new BritezaGraph(), null);
                        return;
                    }
                }

                // Reached only when no list entry has this id, so a double-click on an unlinked
                // folder links it on the server and appends it locally.
                mgr.AddTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), int.Parse(m_objTask.GetPropVal("fk_node")), "", new List<BritezaObject>() { gnodeFolder.entity });
          
                m_listRelatedFolder.Add(gnodeFolder.entity);
                _AddTreenode(gnodeFolder);
                m_formFile.LoadFileGraph(new BritezaGraph(), null);
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

        }

        /// <summary>
        /// Adds one folder the way _LoadFolderTree would, but always as a new root. In hierarchy
        /// mode its children come from the dialog's graph node, not from a fresh server query,
        /// until the next full rebuild.
        /// </summary>
        private void _AddTreenode(BritezaGraphNode _gnodeFolder)
        {
            if (m_strParam1.Equals("1"))
            {
                IList<UltraTreeNode> listTreenode = _IterateLoadFolder(new List<BritezaGraphNode>() { _gnodeFolder });
                utFolderGraph.Nodes.AddRange(listTreenode.ToArray());
            }
            else
            {
                UltraTreeNode objTreeNode = new UltraTreeNode();
                objTreeNode.Tag = _gnodeFolder.entity;
                objTreeNode.Text = new BritezaObjectRef(_gnodeFolder.entity).GetLabel();
                objTreeNode.LeftImages.Add(new BritezaObjectRef(_gnodeFolder.entity).GetImage(emImageSize.mis16x16));
                utFolderGraph.Nodes.Add(objTreeNode);
            }


        }

        /// <summary>
        /// Matches the selected node to the list by id; break stops after the first match, so at
        /// most one list entry is unlinked per click. The file form is emptied afterwards.
        /// </summary>
        private void 删除关联文件夹ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (utFolderGraph.SelectedNodes.Count > 0)
                {
                    UltraTreeNode objTreeNode = utFolderGraph.SelectedNodes[0];
                    BritezaObject objFolder = objTreeNode.Tag as BritezaObject;
                    for (int index = 0; index < m_listRelatedFolder.Count; index++)
                    {
                        if (m_listRelatedFolder[index].id == objFolder.id)
                        {

                            new WebWorkflowMgr(null).DeleteTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), int.Parse(m_objTask.GetPropVal("fk_node")), "", new List<BritezaObject>() { m_listRelatedFolder[index] });
                            m_listRelatedFolder.RemoveAt(index);
                            utFolderGraph.Nodes.Remove(objTreeNode);
                            m_formFile.LoadFileGraph(new BritezaGraph(), null);
                            break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Disposes the components container, which owns menuStripFolder, before the base form
        /// disposes its controls.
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
        /// Lays out splitContainer2 horizontally. Its top panel holds splitContainer1, with the
        /// tree on the left and the file form added to the right at runtime, and its bottom panel
        /// holds gbDocView for the preview. The tree uses single selection and menuStripFolder as
        /// its context menu, and Load, AfterSelect, MouseDown and the four menu Click handlers are
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            this.menuStripFolder = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.定位ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.超链接ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.添加关联文件夹ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除关联文件夹ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.utFolderGraph = new Infragistics.Win.UltraWinTree.UltraTree();
            this.gbDocView = new System.Windows.Forms.GroupBox();
            this.menuStripFolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utFolderGraph)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStripFolder
            // 
            this.menuStripFolder.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.menuStripFolder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.定位ToolStripMenuItem,
            this.超链接ToolStripMenuItem,
            this.添加关联文件夹ToolStripMenuItem,
            this.删除关联文件夹ToolStripMenuItem});
            this.menuStripFolder.Name = "menuStripFolder";
            this.menuStripFolder.Size = new System.Drawing.Size(161, 92);
            // 
            // 定位ToolStripMenuItem
            // 
            this.定位ToolStripMenuItem.Name = "定位ToolStripMenuItem";
            this.定位ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.定位ToolStripMenuItem.Text = "定位";
            this.定位ToolStripMenuItem.Click += new System.EventHandler(this.定位ToolStripMenuItem_Click);
            // 
            // 超链接ToolStripMenuItem
            // 
            this.超链接ToolStripMenuItem.Name = "超链接ToolStripMenuItem";
            this.超链接ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.超链接ToolStripMenuItem.Text = "超链接";
            this.超链接ToolStripMenuItem.Click += new System.EventHandler(this.超链接ToolStripMenuItem_Click);
            // 
            // 添加关联文件夹ToolStripMenuItem
            // 
            this.添加关联文件夹ToolStripMenuItem.Name = "添加关联文件夹ToolStripMenuItem";
            this.添加关联文件夹ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.添加关联文件夹ToolStripMenuItem.Text = "添加关联文件夹";
            this.添加关联文件夹ToolStripMenuItem.Click += new System.EventHandler(this.添加关联文件夹ToolStripMenuItem_Click);
            // 
            // 删除关联文件夹ToolStripMenuItem
            // 
            this.删除关联文件夹ToolStripMenuItem.Name = "删除关联文件夹ToolStripMenuItem";
            this.删除关联文件夹ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.删除关联文件夹ToolStripMenuItem.Text = "删除关联文件夹";
            this.删除关联文件夹ToolStripMenuItem.Click += new System.EventHandler(this.删除关联文件夹ToolStripMenuItem_Click);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer1);
            this.splitContainer2.Panel2.Controls.Add(this.gbDocView);
            this.splitContainer2.Size = new System.Drawing.Size(530, 464);
            this.splitContainer2.SplitterDistance = 186;
            this.splitContainer2.TabIndex = 4;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.utFolderGraph);
            this.splitContainer1.Size = new System.Drawing.Size(530, 186);
            this.splitContainer1.SplitterDistance = 190;
            this.splitContainer1.TabIndex = 1;
            // 
            // utFolderGraph
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.utFolderGraph.Appearance = appearance1;
            this.utFolderGraph.ContextMenuStrip = this.menuStripFolder;
            this.utFolderGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utFolderGraph.HideSelection = false;
            this.utFolderGraph.Location = new System.Drawing.Point(0, 0);
            this.utFolderGraph.Name = "utFolderGraph";
            _override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
            this.utFolderGraph.Override = _override1;
            this.utFolderGraph.Size = new System.Drawing.Size(190, 186);
            this.utFolderGraph.TabIndex = 0;
            this.utFolderGraph.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.utFolderGraph_AfterSelect);
            this.utFolderGraph.MouseDown += new System.Windows.Forms.MouseEventHandler(this.utFolderGraph_MouseDown);
            // 
            // gbDocView
            // 
            this.gbDocView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDocView.Location = new System.Drawing.Point(0, 0);
            this.gbDocView.Name = "gbDocView";
            this.gbDocView.Size = new System.Drawing.Size(530, 274);
            this.gbDocView.TabIndex = 1;
            this.gbDocView.TabStop = false;
            this.gbDocView.Text = "文档预览";
            // 
            // FormRelatedFolders
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 464);
            this.Controls.Add(this.splitContainer2);
            this.Name = "FormRelatedFolders";
            this.Text = "FormRelatedFolders";
            this.Load += new System.EventHandler(this.FormRelatedFolders_Load);
            this.menuStripFolder.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utFolderGraph)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
