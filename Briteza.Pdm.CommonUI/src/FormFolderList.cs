/*
 * Lists the objects associated with the current workflow task in a tree, shows a file graph for
 * the one selected, and previews the document picked in that graph. RefreshUI fetches the
 * associations from the workflow service by the task's wfinstanceid, fills utFolderList and hosts
 * a new FormFileGraph in the right panel. Selecting a tree node queries that object's graph and
 * hands it to the FormFileGraph, whose AfterFileSelect event then swaps a FormPreview into
 * gbDocView. Context-menu handlers add, remove, locate or copy a link for an associated folder,
 * changing the server first and then m_listRelatedObject and the tree's top-level nodes.
 */
using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Workflow.FormEx;
using Briteza.Workflow.WebServiceMgr;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormFolderList : BritezaFormWFTask
    {
        /// <summary>
        /// 文件结构树
        /// </summary>
        FormFileGraph m_formFile = null;
        /// <summary>
        /// 任务关联对象集合
        /// </summary>
        IList<BritezaObject> m_listRelatedObject = null;
        /// <summary>
        /// 文档查看
        /// </summary>
        BritezaObject m_objCurDoc = null;

        public FormFolderList()
        {
            // Builds only the designer layout; the tree and file graph stay empty until the Load
            // handler calls RefreshUI.
            InitializeComponent();
        }

        private void FormFolderList_Load(object sender, EventArgs e)
        {
            this.RefreshUI();
        }

        public override void RefreshUI()
        {
            try
            {
                // With no task it returns before touching the tree, so nodes and m_formFile from
                // an earlier refresh stay as they were.
                if (m_objTask == null) return;

                // wfinstanceid keys every later service call; an empty value becomes a message
                // through the catch below.
                if (string.IsNullOrEmpty(m_objTask.GetPropVal("wfinstanceid"))) throw new Exception("当前任务的wfinstanceid不存在，请查看ccflow数据库WF_EmpWorks视图是否包含wfinstanceid字段！");

                //获取任务关联对象
                WebWorkflowMgr webworkflowmgr = new WebWorkflowMgr(null);
                // The returned list becomes the cache that the add and delete handlers edit in
                // step with the tree.
                m_listRelatedObject = webworkflowmgr.GetTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), null);

                // Clearing happens before the empty check so nodes from a previous refresh vanish
                // even when nothing is associated now.
                utFolderList.Nodes.Clear();
                if (m_listRelatedObject == null || m_listRelatedObject.Count == 0)
                {
                    BritezaFormMessage.Show(this, "当前任务没有关联对象或者关联对象已经删除！", Briteza.Base.Global.emMessageType.Information);
                    // A null result is replaced by an empty list so the loop below and the add and
                    // delete handlers can index and add to it.
                    if (m_listRelatedObject == null) m_listRelatedObject = new List<BritezaObject>();
                }
                foreach (BritezaObject obj in m_listRelatedObject)
                {
                    // Tag holds the object itself; the select, locate, link and delete handlers
                    // read it back from Tag.
                    UltraTreeNode utNode = new UltraTreeNode()
                    {
                        Tag = obj,
                        Text = new BritezaObjectRef(obj).GetLabel(),
                    };
                    utNode.LeftImages.Add(new BritezaObjectRef(obj).GetImage(Briteza.Base.Global.emImageSize.Image16));
                    utFolderList.Nodes.Add(utNode);
                }

                // Each refresh builds a new file graph with the form's read-only flag; TopLevel
                // false lets a Form be hosted inside a panel.
                m_formFile = new FormFileGraph(this.m_bReadOnly)
                {
                    TopLevel = false,
                    Dock = DockStyle.Fill,
                    Visible = true
                };
                m_formFile.AfterFileSelect +=new EventHandler(m_formFile_AfterFileSelect);
                // Removing the previous graph form first keeps a single file graph in the panel.
                this.splitContainer1.Panel2.Controls.Clear();
                this.splitContainer1.Panel2.Controls.Add(m_formFile);
            }
            catch(Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Reads the bound graph node from the first newly selected row's "绑定对象" cell and rebuilds
        /// the preview only when its entity differs from m_objCurDoc, so reselecting the same
        /// document keeps the open preview; an empty selection clears it.
        /// </summary>
        void m_formFile_AfterFileSelect(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                if (e is SelectEventArgs && (e as SelectEventArgs).NewSelections.Count > 0)
                {
                    BritezaGraphNode node = (e as SelectEventArgs).NewSelections[0].Cells["绑定对象"].Value as BritezaGraphNode;
                    if (node != null)
                    {
                        if (node.entity != m_objCurDoc)
                        {
                            m_objCurDoc = node.entity;
                            // Disposing a control removes it from its parent's collection, so
                            // walking from the last index down keeps the remaining indexes valid.
                            for (int i = this.gbDocView.Controls.Count - 1; i >= 0; i--) this.gbDocView.Controls[i].Dispose();
                            this.gbDocView.Controls.Clear();
                            FormPreview formview = new FormPreview(m_objCurDoc);
                            formview.Visible = true;
                            // A Form must have TopLevel false before it can be added to another
                            // control's Controls collection.
                            formview.TopLevel = false;
                            formview.FormBorderStyle = FormBorderStyle.None;
                            formview.Dock = DockStyle.Fill;
                            this.gbDocView.Controls.Add(formview);
                        }
                    }
                }
                else
                {
                    // Resetting m_objCurDoc makes the next selection of the same document build a
                    // fresh preview.
                    m_objCurDoc = null;
                    this.gbDocView.Controls.Clear();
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
        /// Walks the PdmFolderHierarchy relations upward from the selected object to get its folder
        /// path, stores that path reversed in a shared parameter, then clicks the ribbon button
        /// "文档结构树", which picks the path up.
        /// </summary>
        private void 定位ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (utFolderList.SelectedNodes.Count > 0)
                {
                    BritezaObject obj = utFolderList.SelectedNodes[0].Tag as BritezaObject;
                    WebQueryMgr webquerymgr = new WebQueryMgr(null);
                    IList<BritezaGraphNode> nodes = FolderLocationHelper.GetFolderLocation(webquerymgr.ReverseQueryObjectGraph(null, obj, new List<string> { "PdmFolderHierarchy" }, null, false));

                    PdmBaseParamInfo.m_lstNodeLocationPath = nodes.Reverse().ToList();
                    (BritezaBaseAppInfo.m_mainRibbonMgr as MainRibbonMgr).ClickRibbonBtn("文档结构树");
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Builds the same folder path as the locate handler and turns it into a PDM protocol
        /// hyperlink; an empty path means the folder cannot be located and only a message is shown.
        /// </summary>
        private void 超链接ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (utFolderList.SelectedNodes.Count > 0)
                {
                    BritezaObject obj = utFolderList.SelectedNodes[0].Tag as BritezaObject;
                    WebQueryMgr webquerymgr = new WebQueryMgr(null);
                    IList<BritezaGraphNode> nodes = FolderLocationHelper.GetFolderLocation(webquerymgr.ReverseQueryObjectGraph(null, obj, new List<string> { "PdmFolderHierarchy" }, null, false));
                    if (nodes.Count > 0)
                    {
                        // Passing true asks the clipboard to keep the link after this application
                        // exits.
                        Clipboard.SetDataObject(BritezaIEProtocolHelper.GeneralProtocolInfo_HyperLink(emProtocolApp.PDM, nodes.Reverse().ToList()), true);
                        BritezaFormMessage.Show(this, "生成成功！", Briteza.Base.Global.emMessageType.Prompt);
                    }
                    else
                    {
                        BritezaFormMessage.Show(this, "当前文件夹无法定位!", Briteza.Base.Global.emMessageType.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Runs before the context menu opens: away from a node, only the add item stays visible;
        /// over a node, that node is selected so the menu handlers, which read SelectedNodes[0],
        /// act on it.
        /// </summary>
        private void utFolderList_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTreeNode node = utFolderList.GetNodeFromPoint(e.Location);
                定位ToolStripMenuItem.Visible = node != null;
                超链接ToolStripMenuItem.Visible = node != null;
                toolStripSeparator1.Visible = node != null;
                删除关联文件夹ToolStripMenuItem.Visible = node != null;
                if (node != null)
                {
                    node.Selected = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Queries the object's graph over the PdmFolderDocument and PdmDocumentRevHierarchy
        /// relations and promotes the first root's children to roots of a new graph. For example, a
        /// result with root F holding documents A and B loads A and B as top-level entries, with
        /// the object passed as context.
        /// </summary>
        private void utFolderList_AfterSelect(object sender, SelectEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (e.NewSelections.Count > 0)
                {
                    BritezaObject obj = e.NewSelections[0].Tag as BritezaObject;
                    WebQueryMgr webquerymgr = new WebQueryMgr(null);
                    BritezaGraph oldGraph = webquerymgr.QueryObjectGraph(null, obj, new List<string> { "PdmFolderDocument", "PdmDocumentRevHierarchy" }, null, false);
                    BritezaGraph newGraph = new BritezaGraph();
                    newGraph.roots.AddRange(oldGraph.roots.First().children);
                    m_formFile.LoadFileGraph(newGraph, obj);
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

        private void 添加文件夹ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FormSelectFolder form = new FormSelectFolder();
                form.FolderNodeDoubleClick += new EventHandler(form_FolderNodeDoubleClick);
                // The dialog is modal; each double-click in it raises FolderNodeDoubleClick, so
                // several folders can be toggled before it closes.
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Toggles association of the double-clicked folder, matching by id rather than by
        /// reference. If it is already in m_listRelatedObject and in the tree, it is removed on the
        /// server, from the list and from the tree; otherwise it is added to all three.
        /// Double-clicking the same folder twice therefore adds and then removes it.
        /// </summary>
        void form_FolderNodeDoubleClick(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                BritezaGraphNode node = (e as FolderNodeEventArgs).gnodeFolder;
                WebWorkflowMgr webworkflowmgr = new WebWorkflowMgr(null);
                for (int i = 0; i < m_listRelatedObject.Count; i++)
                {
                    if (m_listRelatedObject[i].id == node.entity.id)
                    {
                        for (int j = 0; j < utFolderList.Nodes.Count; j++)
                        {
                            if ((utFolderList.Nodes[j].Tag as BritezaObject).id == node.entity.id)
                            {
                                webworkflowmgr.DeleteTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), int.Parse(m_objTask.GetPropVal("fk_node")), "", new List<BritezaObject> { m_listRelatedObject[i] });
                                m_listRelatedObject.RemoveAt(i);
                                utFolderList.Nodes.RemoveAt(j);
                                // Returning skips the add path and the file-graph reset; the
                                // finally block still restores the cursor.
                                return;
                            }
                        }
                    }
                }

                // The server call comes first, so if it throws, the list and tree are left
                // unchanged.
                webworkflowmgr.AddTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), int.Parse(m_objTask.GetPropVal("fk_node")), "", new List<BritezaObject> { node.entity });
                m_listRelatedObject.Add(node.entity);
                UltraTreeNode utNode = new UltraTreeNode()
                {
                    Tag = node.entity,
                    Text = new BritezaObjectRef(node.entity).GetLabel(),
                };
                utNode.LeftImages.Add(new BritezaObjectRef(node.entity).GetImage(Briteza.Base.Global.emImageSize.Image16));
                utFolderList.Nodes.Add(utNode);

                // An empty graph with no context clears the file view, since the tree selection
                // may no longer match what it showed.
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
        /// Finds the cached entry whose id matches the selected node's object and deletes the
        /// association on the server before touching the list or tree, so a failed call changes
        /// neither.
        /// </summary>
        private void 删除文件夹ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (utFolderList.SelectedNodes.Count > 0)
                {
                    UltraTreeNode node = utFolderList.SelectedNodes[0];
                    BritezaObject obj = node.Tag as BritezaObject;
                    for (int i = 0; i < m_listRelatedObject.Count; i++)
                    {
                        if (m_listRelatedObject[i].id == obj.id)
                        {
                            WebWorkflowMgr webworkflowmgr = new WebWorkflowMgr(null);
                            webworkflowmgr.DeleteTaskAssociatedObject(int.Parse(m_objTask.GetPropVal("wfinstanceid")), int.Parse(m_objTask.GetPropVal("fk_node")), "", new List<BritezaObject> { m_listRelatedObject[i] });
                            m_listRelatedObject.RemoveAt(i);

                            utFolderList.Nodes.Remove(node);
                            // Clears the file view, which may have been showing the removed
                            // folder's documents.
                            m_formFile.LoadFileGraph(new BritezaGraph(), null);
                            // Stops after the first id match, so only one cached entry is removed.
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
