/*
 * Shows and edits the object list m_listjobj that the base form holds. On load, the type of the
 * first object picks one of two modes. For PdmFolder, the document list is hidden, the folder
 * hierarchy is queried from the web service and loaded into the folder tree. Otherwise the folder
 * panel is hidden and the objects are listed as documents. In folder mode, selecting a folder
 * queries its documents and revision hierarchy and rebuilds m_dataTableDoc, the grid tree's data
 * source, as rows linked by keyid and parentkeyid. Context-menu handlers keep m_listjobj and the
 * visible tree or list in step when objects are added or removed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Briteza.Base.FormsEx;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.SecDevControl;
using Briteza.Workflow.FormEx;

namespace Briteza.Pdm.CommonUI
{
    public class FormStartTaskWithObject : BritezaFormStartTask
    {
        /// <summary>
        /// Data source of jrjutDoc, taken in _InitTree; it is only set in folder mode, so only the
        /// folder-mode paths write rows to it.
        /// </summary>
        private DataTable m_dataTableDoc;
        /// <summary>
        /// Column configuration of the grid tree; each item's display name is a column of
        /// m_dataTableDoc that _RecursiveTreeNode fills.
        /// </summary>
        private List<XmlConfigColumnItem> m_lstTreeXmlConfig;
        /// <summary>
        /// Parent built from the first document's "*parent_" properties and handed to the
        /// document-select dialog; it stays null when those properties are absent.
        /// </summary>
        private BritezaObject m_objParent;
        public FormStartTaskWithObject()
        {
            InitializeComponent();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                // Starts from the base class parameters and ORs one extra extended window style
                // bit onto them.
                CreateParams _cp = base.CreateParams;
                _cp.ExStyle |= 0x80;
                return _cp;
            }
        }

        private void FormStartTaskWithObject_Load(object sender, EventArgs e)
        {
            try
            {
                // An empty or null list is a user error; the catch below shows it and closes the
                // form.
                if (m_listjobj == null || m_listjobj.Count == 0)
                {
                    throw new ITMException(emErrorCodeLevel.User, "请选择操作对象！");
                }
                // Only the first object's type is checked, case-insensitively, so a mixed list is
                // handled entirely in the mode of its first element.
                if (m_listjobj[0].type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
                {
                    panelDocs.Visible = false;
                    // Must run before any folder is selected, because _ReLoadDocs and
                    // _RecursiveTreeNode use the fields it sets.
                    _InitTree();
                    BritezaGraph graphFolder = _QueryFolders(m_listjobj);
                    foreach (BritezaGraphNode node in graphFolder.roots)
                    {
                        _LoadFolder(node);
                    }
                }
                else
                {
                    panelFolders.Visible = false;
                    _LoadDocs(m_listjobj);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                this.Close();
            }
        }

        private void _LoadDocs(IList<BritezaObject> _listjobjDoc)
        {
            // The parent object is only built when the first document carries both a parent id and
            // a parent type.
            if (_listjobjDoc[0].IsPropDefine("*parent_id") && _listjobjDoc[0].IsPropDefine("*parent_type"))
            {
                m_objParent = new BritezaObject(_listjobjDoc[0].GetLongPropVal("*parent_id"), _listjobjDoc[0].GetPropVal("*parent_type"));
                foreach (KeyValuePair<string, string> pro in _listjobjDoc[0].properties)
                {
                    if (pro.Key.StartsWith("*parent_"))
                    {
                        // Strips the 8-character "*parent_" prefix, so "*parent_name" is stored on
                        // the parent as "name".
                        m_objParent.SetPropVal(pro.Key.Substring(8, pro.Key.Length - 8), pro.Value);
                    }
                }
            }
            foreach (BritezaObject objDoc in _listjobjDoc)
            {
                Briteza.Base.ObjectRef.BritezaObjectRef objref = new Briteza.Base.ObjectRef.BritezaObjectRef(objDoc);
                Infragistics.Win.UltraWinListView.UltraListViewItem item = new Infragistics.Win.UltraWinListView.UltraListViewItem();
                item.Tag = objDoc;
                item.Value = objDoc.GetPropVal("name");
                item.Appearance.Image = objref.GetImage(emImageSize.Normal);
                ultraListViewFile.Items.Add(item);
                // The sub-item keys must match the ColumnCreator and ColumnDate columns declared
                // in InitializeComponent.
                item.SubItems["ColumnCreator"].Value = objDoc.GetPropVal("creator");				
                item.SubItems["ColumnDate"].Value = objDoc.GetPropVal("creationdate");            
            }
        }

        private void _InitTree()
        {
            // Loads the grid tree from its XML configuration; the data source and column list are
            // read back only after this call.
            jrjutDoc.Initialize("PDM_启动关联文档.xml");
            m_dataTableDoc = jrjutDoc.DataSource as DataTable;
            m_lstTreeXmlConfig = jrjutDoc.GetConfigReport().GetListConfigReport();
        }

        private BritezaGraph _QueryFolders(IList<BritezaObject> _listobjFolder)
        {
            WebQueryMgr webMgr = new WebQueryMgr();
            IList<string> lstExpanderName = new List<string>(new string[1] { "PdmFolderHierarchy" });
            // Expands each folder through PdmFolderHierarchy; the caller loads every root of the
            // result as a top-level tree node with its subfolders nested under it.
            return webMgr.QueryObjectsGraph(null, _listobjFolder, lstExpanderName, null, false);
        }

        private void _LoadFolder(BritezaGraphNode _graphNode)
        {
            Infragistics.Win.UltraWinTree.UltraTreeNode node = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            node.Tag = _graphNode;
            node.Text = new Briteza.Base.ObjectRef.BritezaObjectRef(_graphNode.entity).GetLabel();
            node.LeftImages.Add(new Briteza.Base.ObjectRef.BritezaObjectRef(_graphNode.entity).GetImage(emImageSize.Normal));
            utFolders.Nodes.Add(node);
            // Each tree node's Tag holds its graph node, which later handlers read to get the
            // folder entity and its id.
            _IterateLoadFolder(_graphNode, node);
        }

        /// <summary>
        /// Depth-first: every child is added under its parent tree node and then has its own
        /// children added before the next sibling.
        /// </summary>
        private void _IterateLoadFolder(BritezaGraphNode _graphNode, Infragistics.Win.UltraWinTree.UltraTreeNode _treeNode)
        {
            foreach (BritezaGraphNode node in _graphNode.children)
            {
                Infragistics.Win.UltraWinTree.UltraTreeNode tn = new Infragistics.Win.UltraWinTree.UltraTreeNode();
                tn.Tag = node;
                tn.Text = new Briteza.Base.ObjectRef.BritezaObjectRef(node.entity).GetLabel();
                tn.LeftImages.Add(new Briteza.Base.ObjectRef.BritezaObjectRef(node.entity).GetImage(emImageSize.Normal));
                _treeNode.Nodes.Add(tn);
                _IterateLoadFolder(node, tn);
            }
        }

        private void _ReLoadDocs(BritezaGraph _graph)
        {
            // Cleared before the empty check, so a folder that returns nothing leaves the grid
            // empty rather than showing the previous folder's documents.
            m_dataTableDoc.Rows.Clear();
            if (_graph == null || _graph.roots.Count == 0) return;
            try
            {
                jrjutDoc.BeginUpdate();
                foreach (BritezaGraphNode graphroot in _graph.roots)
                {
                    // The root itself (the queried folder) gets no row; its children become the
                    // top-level rows, each linked to the root before its row is built.
                    foreach (BritezaGraphNode node in graphroot.children)
                    {
                        node.SetParentObjLink(graphroot);
                        _RecursiveTreeNode(node, null);
                    }
                }
                jrjutDoc.EndUpdate();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                jrjutDoc.EndUpdate();
            }
        }

        /// <summary>
        /// Writes one row per graph node, then recurses, so a parent row is always added before its
        /// children's rows.
        /// </summary>
        private void _RecursiveTreeNode(BritezaGraphNode _jnodeDoc, DataRow _parentRow)
        {
            DataRow drDoc = m_dataTableDoc.NewRow();
            foreach (XmlConfigColumnItem item in m_lstTreeXmlConfig)
            {
                // Every configured column is filled from the node through the column item's own
                // lookup.
                drDoc[item.m_strDisplayName] = item.GetObjLinkVal(_jnodeDoc);
            }
            drDoc["keyid"] = _jnodeDoc.entity.GetKeyString();
            // Top-level rows get a null parentkeyid; a child's parentkeyid is copied from its
            // parent row's keyid, e.g. a revision under document key A gets parentkeyid A.
            drDoc["parentkeyid"] = (_parentRow==null)?null:_parentRow["keyid"];
            m_dataTableDoc.Rows.Add(drDoc);
            foreach (BritezaGraphNode child in _jnodeDoc.children)
            {
                // Links the child to its parent node before its row is built, the same as
                // _ReLoadDocs does for the first level.
                child.SetParentObjLink(_jnodeDoc);
                _RecursiveTreeNode(child, drDoc);
            }
        }

        private void utFolders_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            try
            {
                if (e.NewSelections.Count > 0)
                {
                    // Only the first newly selected node is used. Its tag is always a
                    // BritezaGraphNode, because _LoadFolder and _IterateLoadFolder set it that
                    // way.
                    BritezaGraphNode graphNode = e.NewSelections[0].Tag as BritezaGraphNode;
                    WebQueryMgr webMgr = new WebQueryMgr();
                    IList<string> lstExpanderName = new List<string>(new string[2]{"PdmFolderDocument", "PdmDocumentRevHierarchy" });
                    // Queries the single selected folder with two expanders, its documents and
                    // their revision hierarchy, and rebuilds the grid from the result.
                    BritezaGraph graphDoc = webMgr.QueryObjectGraph(null, graphNode.entity, lstExpanderName, null, false);
                    _ReLoadDocs(graphDoc);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void jrjutDoc_InitializeDataNode(object sender, Infragistics.Win.UltraWinTree.InitializeDataNodeEventArgs e)
        {
            Infragistics.Win.UltraWinTree.UltraTreeNode node = e.Node;
            // Only rows whose 绑定对象 cell holds a graph node get an icon.
            if (node.Cells["绑定对象"].Value is BritezaGraphNode)
            {
                BritezaGraphNode jnode = node.Cells["绑定对象"].Value as BritezaGraphNode;
                // Walks the cells in column order and puts the entity's icon on the first visible
                // column only, then stops.
                for (int i = 0; i < node.Cells.Count; i++)
                {
                    if (jrjutDoc.ColumnSettings.ColumnSets[0].Columns[i].Visible)
                    {
                        node.Cells[i].Appearance.Image = new Briteza.Base.ObjectRef.BritezaObjectRef(jnode.entity).GetImage(emImageSize.Normal);
                        break;
                    }
                }
            }
        }

        private void 添加关联文件夹ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FormSelectFolder form = new FormSelectFolder();
                // The folder is handled by form_FolderNodeDoubleClick while the selection dialog
                // stays open, so several folders can be toggled in one session.
                form.FolderNodeDoubleClick += new EventHandler(form_FolderNodeDoubleClick);
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        void form_FolderNodeDoubleClick(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                FolderNodeEventArgs arg = e as FolderNodeEventArgs;
                BritezaGraphNode graphNode = arg.gnodeFolder;
                // Acts as a toggle: a folder already in m_listjobj that is also a top-level tree
                // node is removed from both and the method returns.
                for (int i = 0; i < m_listjobj.Count; i++)
                {
                    if (m_listjobj[i].id == graphNode.entity.id)
                    {
                        for (int j = 0; j < utFolders.Nodes.Count; j++)
                        {
                            if ((utFolders.Nodes[j].Tag as BritezaGraphNode).entity.id == graphNode.entity.id)
                            {
                                m_listjobj.RemoveAt(i);
                                utFolders.Nodes.RemoveAt(j);
                                return;
                            }
                        }
                    }
                }
                // Any folder not removed above is appended to m_listjobj and loaded as a new
                // top-level node with its subfolders.
                m_listjobj.Add(graphNode.entity);
                _LoadFolder(graphNode);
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

        private void 添加文档ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FormPdmDocumentSelect form = new FormPdmDocumentSelect(m_objParent);
                DialogResult dg = form.ShowDialog();
                if (dg == System.Windows.Forms.DialogResult.OK)
                {
                    foreach (BritezaObject objDoc in form.m_lstSelDoc)
                    {
                        // Documents are matched by id, so picking one already in the list adds
                        // neither a second list item nor a second entry in m_listjobj.
                        if (m_listjobj.FirstOrDefault(o => o.id == objDoc.id) == null)
                        {
                            Briteza.Base.ObjectRef.BritezaObjectRef objref = new Briteza.Base.ObjectRef.BritezaObjectRef(objDoc);
                            Infragistics.Win.UltraWinListView.UltraListViewItem item = new Infragistics.Win.UltraWinListView.UltraListViewItem();
                            item.Tag = objDoc;
                            item.Value = objDoc.GetPropVal("name");
                            item.Appearance.Image = objref.GetImage(emImageSize.Normal);
                            ultraListViewFile.Items.Add(item);
                            item.SubItems["ColumnCreator"].Value = objDoc.GetPropVal("creator");
                            item.SubItems["ColumnDate"].Value = objDoc.GetPropVal("creationdate");
                            m_listjobj.Add(objDoc);                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void 删除关联文件夹ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (utFolders.SelectedNodes.Count == 0)
                {
                    BritezaFormMessage.Show(this, "请选择文件夹！", emMessageType.Alert);
                    return;
                }
                Infragistics.Win.UltraWinTree.UltraTreeNode node = utFolders.SelectedNodes[0];
                // Only top-level nodes map to entries in m_listjobj; subfolders are part of a
                // loaded hierarchy and cannot be removed one by one.
                if (node.Parent != null)
                {
                    BritezaFormMessage.Show(this, "只能选择最上层的文件夹！", emMessageType.Alert);
                    return;
                }
                BritezaGraphNode graphNode = node.Tag as BritezaGraphNode;
                for (int i = 0; i < m_listjobj.Count; i++)
                {
                    if (m_listjobj[i].id == graphNode.entity.id)
                    {
                        m_listjobj.RemoveAt(i);
                        utFolders.Nodes.Remove(node);
                        break;
                    }
                }
                // The grid is emptied after removal because its rows may belong to the folder just
                // removed.
                m_dataTableDoc.Rows.Clear();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void 删除关联文档ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Confirmation is only asked when something is selected; with no selection the
                // loop below has nothing to do.
                if (ultraListViewFile.SelectedItems.Count > 0)
                {
                    DialogResult dg = MessageBox.Show("是否确定移除关联文档?", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (dg != DialogResult.OK)
                    {
                        return;
                    }
                }
                foreach (Infragistics.Win.UltraWinListView.UltraListViewItem item in ultraListViewFile.SelectedItems.Cast<Infragistics.Win.UltraWinListView.UltraListViewItem>().ToList())
                {
                    BritezaObject objDoc = item.Tag as BritezaObject;
                    // Removes the first m_listjobj entry with the same id and the matching list
                    // item together.
                    for (int i = 0; i < m_listjobj.Count; i++)
                    {
                        if (m_listjobj[i].id == objDoc.id)
                        {
                            m_listjobj.RemoveAt(i);
                            // The loop runs over a copy of SelectedItems, so removing the item
                            // here does not change the collection being enumerated.
                            ultraListViewFile.Items.Remove(item);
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

        /// <summary>
        /// Designer container for the context menus; it is disposed together with the form in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both panels are docked to fill the form; the Load handler hides one of them.
        /// menuStripDoc is attached to both the document list and the grid tree, menuStripFolder to
        /// the folder tree, and every event handler in this class is wired up here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn1 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("ColumnCreator");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn2 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("ColumnDate");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            this.panelDocs = new System.Windows.Forms.Panel();
            this.ultraListViewFile = new Infragistics.Win.UltraWinListView.UltraListView();
            this.menuStripDoc = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.添加文档ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除关联文档ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelFolders = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.utFolders = new Infragistics.Win.UltraWinTree.UltraTree();
            this.menuStripFolder = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.添加关联文件夹ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除关联文件夹ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jrjutDoc = new Briteza.Base.SecDevControl.BritezaUltraGridTree();
            this.panelDocs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraListViewFile)).BeginInit();
            this.menuStripDoc.SuspendLayout();
            this.panelFolders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.utFolders)).BeginInit();
            this.menuStripFolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.jrjutDoc)).BeginInit();
            this.SuspendLayout();
            // 
            // panelDocs
            // 
            this.panelDocs.Controls.Add(this.ultraListViewFile);
            this.panelDocs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDocs.Location = new System.Drawing.Point(0, 0);
            this.panelDocs.Name = "panelDocs";
            this.panelDocs.Size = new System.Drawing.Size(502, 218);
            this.panelDocs.TabIndex = 0;
            // 
            // ultraListViewFile
            // 
            appearance1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraListViewFile.Appearance = appearance1;
            this.ultraListViewFile.ContextMenuStrip = this.menuStripDoc;
            this.ultraListViewFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraListViewFile.Location = new System.Drawing.Point(0, 0);
            appearance2.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ultraListViewFile.MainColumn.HeaderAppearance = appearance2;
            this.ultraListViewFile.MainColumn.Key = "ColumnFileName";
            this.ultraListViewFile.MainColumn.Text = "文件名称";
            this.ultraListViewFile.Name = "ultraListViewFile";
            this.ultraListViewFile.Size = new System.Drawing.Size(502, 218);
            appearance3.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            ultraListViewSubItemColumn1.HeaderAppearance = appearance3;
            ultraListViewSubItemColumn1.Key = "ColumnCreator";
            ultraListViewSubItemColumn1.Text = "创建人";
            appearance4.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            ultraListViewSubItemColumn2.HeaderAppearance = appearance4;
            ultraListViewSubItemColumn2.Key = "ColumnDate";
            ultraListViewSubItemColumn2.Text = "创建时间";
            this.ultraListViewFile.SubItemColumns.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn[] {
            ultraListViewSubItemColumn1,
            ultraListViewSubItemColumn2});
            this.ultraListViewFile.TabIndex = 4;
            this.ultraListViewFile.Text = "ultraListViewFile";
            this.ultraListViewFile.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.ultraListViewFile.ViewSettingsDetails.AutoFitColumns = Infragistics.Win.UltraWinListView.AutoFitColumns.ResizeAllColumns;
            this.ultraListViewFile.ViewSettingsDetails.FullRowSelect = true;
            // 
            // menuStripDoc
            // 
            this.menuStripDoc.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.menuStripDoc.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.添加文档ToolStripMenuItem,
            this.删除关联文档ToolStripMenuItem});
            this.menuStripDoc.Name = "MenuStripFolder";
            this.menuStripDoc.Size = new System.Drawing.Size(149, 48);
            // 
            // 添加文档ToolStripMenuItem
            // 
            this.添加文档ToolStripMenuItem.Name = "添加文档ToolStripMenuItem";
            this.添加文档ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.添加文档ToolStripMenuItem.Text = "添加关联文档";
            this.添加文档ToolStripMenuItem.Click += new System.EventHandler(this.添加文档ToolStripMenuItem_Click);
            // 
            // 删除关联文档ToolStripMenuItem
            // 
            this.删除关联文档ToolStripMenuItem.Name = "删除关联文档ToolStripMenuItem";
            this.删除关联文档ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.删除关联文档ToolStripMenuItem.Text = "删除关联文档";
            this.删除关联文档ToolStripMenuItem.Click += new System.EventHandler(this.删除关联文档ToolStripMenuItem_Click);
            // 
            // panelFolders
            // 
            this.panelFolders.Controls.Add(this.splitContainer1);
            this.panelFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFolders.Location = new System.Drawing.Point(0, 0);
            this.panelFolders.Name = "panelFolders";
            this.panelFolders.Size = new System.Drawing.Size(502, 218);
            this.panelFolders.TabIndex = 1;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.utFolders);
            this.splitContainer1.Panel2.Controls.Add(this.jrjutDoc);
            this.splitContainer1.Size = new System.Drawing.Size(502, 218);
            this.splitContainer1.SplitterDistance = 167;
            this.splitContainer1.TabIndex = 7;
            // 
            // utFolders
            // 
            appearance5.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance5.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            this.utFolders.Appearance = appearance5;
            this.utFolders.ContextMenuStrip = this.menuStripFolder;
            this.utFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utFolders.Location = new System.Drawing.Point(0, 0);
            this.utFolders.Name = "utFolders";
            this.utFolders.Size = new System.Drawing.Size(167, 218);
            this.utFolders.TabIndex = 6;
            this.utFolders.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.utFolders_AfterSelect);
            // 
            // menuStripFolder
            // 
            this.menuStripFolder.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.menuStripFolder.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.添加关联文件夹ToolStripMenuItem,
            this.删除关联文件夹ToolStripMenuItem});
            this.menuStripFolder.Name = "menuStripFolder";
            this.menuStripFolder.Size = new System.Drawing.Size(161, 48);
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
            // jrjutDoc
            // 
            appearance6.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance6.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            this.jrjutDoc.Appearance = appearance6;
            this.jrjutDoc.ContextMenuStrip = this.menuStripDoc;
            this.jrjutDoc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jrjutDoc.Location = new System.Drawing.Point(0, 0);
            this.jrjutDoc.Name = "jrjutDoc";
            appearance7.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            appearance7.BackColor2 = System.Drawing.SystemColors.GradientActiveCaption;
            _override1.NodeAppearance = appearance7;
            this.jrjutDoc.Override = _override1;
            this.jrjutDoc.Size = new System.Drawing.Size(331, 218);
            this.jrjutDoc.TabIndex = 6;
            this.jrjutDoc.InitializeDataNode += new Infragistics.Win.UltraWinTree.InitializeDataNodeEventHandler(this.jrjutDoc_InitializeDataNode);
            // 
            // FormStartTaskWithObject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(502, 218);
            this.Controls.Add(this.panelDocs);
            this.Controls.Add(this.panelFolders);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStartTaskWithObject";
            this.ShowInTaskbar = false;
            this.Text = "关联对象";
            this.Load += new System.EventHandler(this.FormStartTaskWithObject_Load);
            this.panelDocs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraListViewFile)).EndInit();
            this.menuStripDoc.ResumeLayout(false);
            this.panelFolders.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.utFolders)).EndInit();
            this.menuStripFolder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.jrjutDoc)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelDocs;
        private System.Windows.Forms.Panel panelFolders;
        /// <summary>
        /// Grid tree shown beside the folder tree; its rows come from m_dataTableDoc and their
        /// icons are set in jrjutDoc_InitializeDataNode.
        /// </summary>
        private Briteza.Base.SecDevControl.BritezaUltraGridTree jrjutDoc;
        private Infragistics.Win.UltraWinListView.UltraListView ultraListViewFile;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Folder tree whose node tags are graph nodes; its AfterSelect event drives the document
        /// grid.
        /// </summary>
        private Infragistics.Win.UltraWinTree.UltraTree utFolders;
        private System.Windows.Forms.ContextMenuStrip menuStripFolder;
        private System.Windows.Forms.ToolStripMenuItem 添加关联文件夹ToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip menuStripDoc;
        private System.Windows.Forms.ToolStripMenuItem 添加文档ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除关联文件夹ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除关联文档ToolStripMenuItem;
    }
}
