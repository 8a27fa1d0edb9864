/*
 * Shows a dialog for picking documents. A lazily loaded folder tree sits on the left, the
 * documents of the selected folder appear in a grid tree, and the chosen documents are listed on
 * the right. Selecting a folder queries its documents through WebQueryMgr and rebuilds m_dtDoc row
 * by row. Double-click, the context menu, or dragging nodes onto the right grid copies documents
 * into m_dtSelected after dropping ids already listed. Files uploaded to or dropped on the
 * document view go through FormInputDoc, after which the current folder is queried again. The
 * constructor binds both tables, Load builds the root and can walk to a given object, and OK turns
 * the selected rows into ListResultObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win;
using Briteza.Base.FormsEx;
using Briteza.Base.SecDevControl;
using Briteza.Base.ObjectRef;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.Configuration;
using System.Drawing;
using Briteza.Base.Global;
using Briteza.Pdm.Assistant;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormDocumentSelect : BritezaFormInUltralTab
    {
        /// <summary>
        /// Entities collected from m_dtSelected when OK is pressed; it stays null if the dialog is
        /// cancelled or closed another way.
        /// </summary>
        List<BritezaObject> m_lstResultObject;
        /// <summary>
        /// Folder node whose documents are currently listed. It is the target for uploads, drops
        /// and refresh, and it prevents a re-query when the same node is selected again.
        /// </summary>
        UltraTreeNode m_curSelTreeNode;
        /// <summary>
        /// Object to locate in the folder tree on Load; null skips locating.
        /// </summary>
        BritezaObject m_localtionObjDoc;
        /// <summary>
        /// Synthetic top folder created in _InitTree; location paths must start with its key.
        /// </summary>
        UltraTreeNode m_rootTreeNode;
        /// <summary>
        /// Table bound to the selection grid; its rows are the dialog's result.
        /// </summary>
        DataTable m_dtSelected;
        /// <summary>
        /// Table behind ultraTreeDoc; rows added here appear as document nodes.
        /// </summary>
        DataTable m_dtDoc;
        /// <summary>
        /// Column configuration of ultraTreeDoc; each item fills the row column named by its
        /// display name from a graph node.
        /// </summary>
        IList<XmlConfigColumnItem> m_lstTreeXmlConfig;

        /// <summary>
        /// Column, in both tables, whose cell holds the graph node a row was built from; every
        /// lookup from a row or node back to its object goes through it.
        /// </summary>
        const string strTag = "绑定对象";

        /// <summary>
        /// Read only after the dialog returns OK, because btnEnter_Click is the only place that
        /// fills it.
        /// </summary>
        public IList<BritezaObject> ListResultObject
        {
            get { return m_lstResultObject; }
        }

        /// <summary>
        /// _isSupportUpload only hides the button panel (upload, OK, cancel); drag-and-drop upload
        /// on ultraTreeDoc remains wired.
        /// </summary>
        public FormDocumentSelect(BritezaObject _objDoc = null,bool _isSupportUpload = true)
        {
            // Must run first because every later step touches the designer-created controls.
            InitializeComponent();

            m_localtionObjDoc = _objDoc;
            panelBtns.Visible = _isSupportUpload;

            // BeforeExpand drives lazy loading: a node holding a single child with no Tag gets its
            // real children fetched on first expansion.
            ultraTreeFolder.BeforeExpand += ultraTreeFolder_BeforeExpand;
            ultraTreeFolder.AfterSelect += ultraTreeFolder_AfterSelect;

            // _InitControls creates m_dtSelected and _InitDataTable obtains m_dtDoc; both must
            // exist before Load or any user action fills them.
            _InitControls();
            _InitDataTable();
        }

        private void FormDocumentSelect_Load(object sender, EventArgs e)
        {
            // The tree is built here rather than in the constructor, so m_rootTreeNode exists only
            // from Load onward; _LocationOnTree depends on it.
            _InitTree();

            // The result of locating is ignored; failures have already shown their own message
            // box.
            if (m_localtionObjDoc != null)
            {
                //不加异常提示了
                _LocationOnTree(m_localtionObjDoc);
            }
        }

        private void _InitControls()
        {
            try
            {
                // The grid's columns come from configuration files; CreateDataTable then builds a
                // table matching those columns.
                ultraGridDocSelect.Initialize("PDM_文档选择工具.xml", "", "PDM_文档选择工具.layout");
                // If the table cannot be created the method returns early, leaving m_dtSelected
                // unset and skipping the document tree settings below.
                if (!ultraGridDocSelect.CreateDataTable(out m_dtSelected))
                {
                    return;
                }
                // Binding is wrapped in Begin/EndUpdate so the grid redraws once after columns and
                // styles are in place.
                ultraGridDocSelect.BeginUpdate();
                ultraGridDocSelect.DataSource = m_dtSelected;
                ultraGridDocSelect.CreateColumnStyle(true);
                ultraGridDocSelect.EndUpdate();

                //界面
                ultraTreeDoc.Dock = DockStyle.Fill;
                ultraTreeDoc.Visible = true;

                // These settings override some designer values, for example SelectionBehavior
                // becomes RowsAndCells instead of Rows.
                ultraTreeDoc.ViewStyle = ViewStyle.OutlookExpress;
                ultraTreeDoc.ColumnSettings.AutoFitColumns = AutoFitColumns.Default;
                ultraTreeDoc.ColumnSettings.AllowCellEdit = AllowCellEdit.Disabled;
                ultraTreeDoc.Override.CellClickAction = CellClickAction.SelectNodeOnly;

                ultraTreeDoc.HideSelection = false;
                ultraTreeDoc.Override.SelectionType = SelectType.Single;
                ultraTreeDoc.SelectionBehavior = SelectionBehavior.RowsAndCells;

                ultraTreeDoc.Appearance.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
                ultraTreeDoc.Override.NodeAppearance.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            }
            catch (Exception)
            {
                throw;
            }
        }
        private void _InitTree()
        {
            // Builds a local folder object, not fetched from the server, to act as the root; its
            // id "0" is what _WebQueryDocs treats as having no documents.
            BritezaGraphNode rootnode = new BritezaGraphNode();
            rootnode.entity = new BritezaObject();
            rootnode.entity.type = "PdmFolder";
            rootnode.entity.SetPropVal("name", "通用文档");
            rootnode.entity.SetPropVal("id", "0");

            //树赋值
            m_rootTreeNode = BritezaUltraTreeHelper.AddRootNode(rootnode, ultraTreeFolder);
            // Label editing is turned off so the root's text cannot be renamed in place.
            m_rootTreeNode.Override.LabelEdit = DefaultableBoolean.False;

            _RefreshRootTreeNode();

            // Dragging selected document nodes starts a drag carrying SelectedNodesCollection,
            // which ultraGridDocSelect_DragDrop accepts.
            ultraTreeDoc.SelectionDragStart += ultraTreeDoc_SelectionDragStart;
        }

        private void _InitDataTable()
        {
            // Initialize builds the tree's DataSource from configuration, so m_dtDoc is read back
            // from it afterwards instead of being created here.
            ultraTreeDoc.Initialize("PDM_Tree文档选择工具.xml");
            m_dtDoc = ultraTreeDoc.DataSource as DataTable;
            m_lstTreeXmlConfig = ultraTreeDoc.GetConfigReport().GetListConfigReport();
        }

        /// <summary>
        /// 加载树初始化级数
        /// </summary>
        private void _RefreshRootTreeNode()
        {
            // Clearing first makes this a full reload, so calling it again does not duplicate
            // folders.
            m_rootTreeNode.Nodes.Clear();
            //加载等级
            List<UltraTreeNode> lstNodes = new List<UltraTreeNode>();

            lstNodes.Add(m_rootTreeNode);
            // Loads folders breadth-first for nInitLevel levels. For example, with 2 the root's
            // children are fetched, then each child's children; with 0 the root stays empty after
            // the clear. Nodes whose Tag is null are skipped inside _RefreshTreeNode.
            int nLevel = SingleDocTreeCfg.GetInstance().nInitLevel;

            for (int i = 0; i < nLevel; i++)
            {
                // Stops early once a level yields no nodes, so a shallow tree ends before
                // nInitLevel.
                if (lstNodes.Count == 0)
                {
                    break;
                }
                List<UltraTreeNode> lstTemps = new List<UltraTreeNode>();
                foreach (UltraTreeNode node in lstNodes)
                {
                    _RefreshTreeNode(node);
                    //把孙子节点找出来
                    foreach (UltraTreeNode child in node.Nodes)
                    {
                        lstTemps.Add(child);
                    }
                }
                // The next pass works only on the nodes found in this pass, one tree level deeper.
                lstNodes = lstTemps;
            }
        }
        /// <summary>
        /// ultraTreeFolder的节点选择
        /// </summary>
        void ultraTreeFolder_AfterSelect(object sender, SelectEventArgs e)
        {
            try
            {
                // The wait cursor covers the server query; finally restores it even on the early
                // return or on an error.
                Cursor = Cursors.WaitCursor;

                if (ultraTreeFolder.SelectedNodes.Count == 0)
                {
                    return;
                }
                UltraTreeNode curselNode = ultraTreeFolder.SelectedNodes[0];
                // Re-selecting the current folder does nothing, which avoids a repeated server
                // round trip.
                if (curselNode != m_curSelTreeNode)
                {
                    m_curSelTreeNode = curselNode;
                    // Expanding runs BeforeExpand, which loads subfolders of a node that still
                    // holds only its placeholder.
                    m_curSelTreeNode.Expanded = true;

                    BritezaGraphNode objLocation = m_curSelTreeNode.Tag as BritezaGraphNode;
                    BritezaGraph graphDocs;
                    // A failed query yields a null graph; _RefreshShow then clears the list and
                    // stops.
                    _WebQueryDocs(objLocation.entity,out graphDocs);

                    _RefreshShow(objLocation,graphDocs);
                }
            }
            catch (ITMException itmEx)
            {
                BritezaFormMessage.Show(this,(Exception)itmEx);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this,ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        private void _RefreshTreeNode(UltraTreeNode _node)
        {
            try
            {
                // Nodes without a Tag, such as placeholders, cannot be queried and are left
                // unchanged.
                if (_node == null || _node.Tag == null)
                {
                    return;
                }
                //初始化节点
                _node.Nodes.Clear();
                BritezaGraphNode nodeFolder = _node.Tag as BritezaGraphNode;
                //添加排序参数
                WebQueryMgr webquery = new WebQueryMgr();
                // Subfolders are requested sorted ascending by name; the tree's own comparer also
                // sorts them for display.
                IList<BritezaOrderItem> lstItems = new List<BritezaOrderItem>();
                BritezaOrderItem item = new BritezaOrderItem();
                item.ascend = 1;
                item.className = "PdmFolder";
                item.propName = "name";
                lstItems.Add(item);
                // Children are fetched through the PdmParentFolder relation of the folder entity
                // held in the node's Tag.
                IList<BritezaGraphNode> lstNodeChildFolder = webquery.QueryRelatedGraphNode(null, nodeFolder.entity, "PdmParentFolder", null, lstItems, false);
                
                //添加孩子节点
                foreach (BritezaGraphNode node in lstNodeChildFolder)
                {
                    BritezaUltraTreeHelper.AddChildNode(node, _node, true, false);
                }
                // Errors are reported in a message box and not rethrown, so callers carry on with
                // whatever children were added.
                _node.Expanded = true;
            }
            catch (ITMException itmEx)
            {
                BritezaFormMessage.Show(this,(Exception)itmEx);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this,ex);
            }
        }
        void ultraTreeFolder_BeforeExpand(object sender, CancelableNodeEventArgs e)
        {
            try
            {
                // A single child without a Tag marks a node whose subfolders have not been fetched
                // yet; any other shape means it is already loaded.
                if (e.TreeNode.Nodes.Count == 1 && e.TreeNode.Nodes[0].Tag == null)
                {
                    _GetChildTreeItem(e.TreeNode);
                }
            }
            catch (ITMException itmEx)
            {
                BritezaFormMessage.Show(this,(Exception)itmEx);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this,ex);
            }
        }
        private IList<UltraTreeNode> _GetChildTreeItem(UltraTreeNode treenode)
        {
            // The same placeholder test is repeated so that calling this method directly on a
            // loaded node only returns its current children.
            if (treenode.Nodes.Count == 1 && treenode.Nodes[0].Tag == null)
            {
                // The placeholder is removed before loading, so it never appears next to the real
                // children.
                treenode.Nodes[0].Remove();
                //填充节点
                _RefreshTreeNode(treenode);
            }
            //得到返回值
            IList<UltraTreeNode> lstChildItem = new List<UltraTreeNode>();
            foreach (UltraTreeNode node in treenode.Nodes)
            {
                lstChildItem.Add(node);
            }
            return lstChildItem;
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        private void btnEnter_Click(object sender, EventArgs e)
        {
            // Rows whose tag cell holds no graph node are skipped, so ListResultObject can be
            // shorter than the visible list, and it is empty when nothing was chosen.
            m_lstResultObject = m_dtSelected.Rows.Cast<DataRow>()
                                                 .Where(row => row[strTag] is BritezaGraphNode)
                                                 .Select(row => (row[strTag] as BritezaGraphNode).entity)
                                                 .ToList();
            DialogResult = DialogResult.OK;
            Close();
        }
        private void btnUpload_Click(object sender, EventArgs e)
        {
            // Without a selected folder there is no upload target, so the click is ignored.
            if (m_curSelTreeNode == null)
            {
                return;
            }
            OpenFileDialog diaOpenFile = new OpenFileDialog();

            //此处的信息从各个文档类型的对象中获取
            diaOpenFile.Filter = SingleFileTypeCfg.GetInstance().GetAllFileFilterChoose();
            diaOpenFile.Multiselect = true;
            diaOpenFile.Title =string.Format("请选择要导入到[{0}]的文件:", new BritezaObjectRef((m_curSelTreeNode.Tag as BritezaGraphNode).entity).GetLabel());
            
            if (diaOpenFile.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            List<string> lstFilenames = new List<string>();
            foreach (string filename in diaOpenFile.FileNames)
            {
                lstFilenames.Add(filename);
            }

            // FormInputDoc does the actual import into the folder in the selected node's Tag; this
            // form only refreshes afterwards.
            FormInputDoc frminputDoc = new FormInputDoc(m_curSelTreeNode.Tag as BritezaGraphNode, lstFilenames);
            if (frminputDoc.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            BritezaGraphNode nodeModel = m_curSelTreeNode.Tag as BritezaGraphNode;
            BritezaGraph graphDocs;
            // The folder is queried again so newly imported documents show up in the list.
            _WebQueryDocs(nodeModel.entity, out graphDocs);
            _RefreshShow(nodeModel, graphDocs);
        }

        private void ultraTreeDoc_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                //双击节点，需要获取原始数据
                UltraTreeNode treenode = ultraTreeDoc.GetNodeFromPoint(e.Location);
                if (treenode != null && treenode.Cells[strTag].Value is BritezaGraphNode)
                {
                    BritezaGraphNode docnode = treenode.Cells[strTag].Value as BritezaGraphNode;
                    IList<BritezaGraphNode> lstAddNode = new List<BritezaGraphNode>() { docnode };
                    // _Validate drops the document if its id is already listed, so repeated
                    // double-clicks add it only once.
                    _Validate(ref lstAddNode);
                    _AddDoc2Result(lstAddNode);
                }
            }
            catch (ITMException itmEx)
            {
                BritezaFormMessage.Show(this,(Exception)itmEx);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this,ex);
            }
        }
        private void ultraGridDocSelect_DoubleClickRow(object sender, Infragistics.Win.UltraWinGrid.DoubleClickRowEventArgs e)
        {
            // The selection grid allows a single selected row, so double-clicking a row removes
            // just that row from the chosen documents.
            ultraGridDocSelect.DeleteSelectedRows(false);
        }

        private void ultraTreeDoc_InitializeDataNode(object sender, InitializeDataNodeEventArgs e)
        {
           UltraTreeNode node = e.Node;

            //设置第一个显示的节点为图标
            if (node.Cells[strTag].Value is BritezaGraphNode)
            {
                BritezaGraphNode docNode = node.Cells[strTag].Value as BritezaGraphNode;
                for (int i = 0; i < node.Cells.Count; i++)
                {
                    // Visibility is read from the first column set, on the assumption that node
                    // cells line up with its columns by index.
                    if (ultraTreeDoc.ColumnSettings.ColumnSets[0].Columns[i].Visible)
                    {
                        node.Cells[i].Appearance.Image = new BritezaObjectRef(docNode.entity).GetImage(emImageSize.LargeIcon);
                        break;
                    }
                }
            }
        }

        private void 刷新ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Refreshing needs a current folder; without one the menu click does nothing.
            if (m_curSelTreeNode == null)
            {
                return;
            }
            BritezaGraphNode nodeModel = m_curSelTreeNode.Tag as BritezaGraphNode;
            BritezaGraph graphDocs;
            _WebQueryDocs(nodeModel.entity, out graphDocs);
            _RefreshShow(nodeModel, graphDocs);
        }

        private void 添加ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Works on every selected node, although the tree's designer settings allow only
                // single selection.
                IList<BritezaGraphNode> lstNodeDoc = ultraTreeDoc.SelectedNodes.Cast<UltraTreeNode>()
                                                                     .Where(o => o.Cells[strTag] != null)
                                                                     .Select(o => o.Cells[strTag].Value as BritezaGraphNode)
                                                                     .ToList();
                // Nodes whose ids are already in the selection list are filtered out before
                // adding.
                _Validate(ref lstNodeDoc);
                _AddDoc2Result(lstNodeDoc);
            }
            catch (ITMException itmEx)
            {
                BritezaFormMessage.Show(this,(Exception)itmEx);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this,ex);
            }
        }

        /// <summary>
        /// 定位指定对象
        /// </summary>
        /// <param name="_objLocation"></param>
        private bool _LocationOnTree(BritezaObject _objLocation)
        {
            /*  定位思路：
             *  1. 反向查询获取文件夹树结构
             *  2. 检查返回对象 是否存在嵌套， 
             *    2.1 存在嵌套，则栈溢出
             *    2.2 不存在嵌套，则检查返回结果，是否全在通用文档下
             *  3. 在树中定位并展开获取所有对象
             *  4. 根据对象定位文档  
             */
            IList<BritezaGraphNode> lstPath;
            // Builds the path from the root down to the target; any failure has already shown a
            // message, and nothing is selected.
            if (!_GetLoactionPathAndVaild(_objLocation, out lstPath))
            {
                return false;
            }
            bool isFirst = true;
            UltraTreeNode nodeLoaction = null;
            BritezaGraphNode nodeDoc = null;
            foreach (BritezaGraphNode node in lstPath)
            {
                // The first path element is the root and was checked against m_rootTreeNode by
                // _GetLoactionPathAndVaild, so it maps to that node without searching.
                if (isFirst)
                {
                    isFirst = false;
                    nodeLoaction = m_rootTreeNode;
                }
                else
                {
                    bool isFind = false;
                    // Expanding loads this level through BeforeExpand if it still holds the
                    // placeholder, so the search below sees real folders.
                    nodeLoaction.Expanded = true;
                    foreach (UltraTreeNode childNode in nodeLoaction.Nodes)
                    {
                        // Children are matched to the path element by key string, ignoring case.
                        if ((childNode.Tag as BritezaGraphNode).entity.GetKeyString().Equals(node.entity.GetKeyString(), StringComparison.CurrentCultureIgnoreCase))
                        {
                            nodeLoaction = childNode;
                            isFind = true;
                            break;
                        }                        
                    }
                    if (!isFind)
                    {
                        // Documents are not nodes in the folder tree, so a miss is accepted only
                        // for a document revision that is the last element; it is then recorded
                        // instead of matched.
                        if (node.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)&&node==lstPath[lstPath.Count-1])
                        {
                            nodeDoc = node;
                        }
                        else
                        {
                            BritezaFormMessage.Show(this, "定位时获取数据不匹配!请联系技术开发人员!", emMessageType.Error);
                            return false;
                        }
                    }
                }
            }
            // Selecting the deepest matched folder runs AfterSelect, which loads that folder's
            // documents into ultraTreeDoc.
            nodeLoaction.Selected = true;
            // True only when the target was a document revision; locating a folder selects it but
            // still returns false.
            if (nodeDoc == null)
            {
                return false;
            }
            return true;
        }
        private bool _GetLoactionPathAndVaild(BritezaObject _objLocation, out IList<BritezaGraphNode> _lstPath)
        {
            _lstPath = new List<BritezaGraphNode>();
            if (_objLocation == null)
            {
                BritezaFormMessage.Show(this, "对象为空!不能定位!", emMessageType.Info);
                return false;
            }
            IList<string> lstRelNames = new List<string>();
            // Folders are traced up through folder hierarchy alone; document revisions also need
            // the folder-document relation to reach their folder.
            if (_objLocation.type.Equals("PdmFolder",StringComparison.CurrentCultureIgnoreCase))
            {
                lstRelNames.Add("PdmFolderHierarchy");
            }
            else if(_objLocation.type.Equals("PdmDocumentRev",StringComparison.CurrentCultureIgnoreCase))
            {
                lstRelNames.Add("PdmFolderHierarchy");
                lstRelNames.Add("PdmFolderDocument");
            }
            else
            {
                BritezaFormMessage.Show(this, "非文件夹、文档对象，不能定位!", emMessageType.Info);
                return false;
            }
            // The reverse query returns the target as roots[0], with its parent as the first
            // child, that parent's parent below it, and so on.
            BritezaGraph graphLocation = new WebQueryMgr().ReverseQueryObjectGraph(null, _objLocation, lstRelNames, null, false);

            int nLayerCountMax = 1;
            _lstPath.Add(graphLocation.roots[0]);
            // Walks up the first child at each step and inserts at the front. Example: document D
            // in folder B in folder A under root R gives roots[0]=D with children B, A, R, so the
            // path becomes [R, A, B, D] and nLayerCountMax ends at 4. When a node has several
            // parents, only the first is followed.
            BritezaGraphNode curNode = graphLocation.roots[0];
            while (true)
            {
                IList<BritezaGraphNode> tmpChilren = curNode.children;

                if (tmpChilren.Count <= 0)
                {
                    break;
                }
                curNode = tmpChilren[0];

                _lstPath.Insert(0,curNode);
                nLayerCountMax++;

                // The walk stops when the count reaches 56, and the check after the loop treats
                // that as a cyclic relationship.
                if (nLayerCountMax >= 56)
                {
                    break;
                }
            }
            if (nLayerCountMax >= 56)
            {
                BritezaFormMessage.Show(this, "树节点有嵌套循环关系，不能定位！", emMessageType.Info);
                return false;
            }
            BritezaGraphNode nodeStart = _lstPath[0];
            BritezaGraphNode nodeRoot = m_rootTreeNode.Tag as BritezaGraphNode;
            // Because the path is reversed, its first element must be the synthetic root;
            // otherwise the object is outside this tree and cannot be located.
            if (!nodeStart.entity.GetKeyString().Equals(nodeRoot.entity.GetKeyString(),StringComparison.CurrentCultureIgnoreCase))
            {
                BritezaFormMessage.Show(this, "非通用文档下对象，不能定位！", emMessageType.Info);
                return false;
            }
            return true;
        }

        private void _RefreshShow(BritezaGraphNode _nodeFolder, BritezaGraph _graphDocs = null)
        {
            // The list is cleared before the empty check, so a null or empty graph leaves the
            // document view blank.
            m_dtDoc.Rows.Clear();

            if (_graphDocs == null || _graphDocs.roots.Count == 0)
            {
                return;
            }
            try
            {
                //构建新的树
                ultraTreeDoc.BeginUpdate();

                foreach (BritezaGraphNode nodeRoot in _graphDocs.roots)
                {
                    // Only roots that are not document revisions, meaning the queried folder, are
                    // expanded; each child gets a parent link and becomes a top-level row.
                    if (nodeRoot.entity.type != "PdmDocumentRev")
                    {
                        foreach (BritezaGraphNode nodeChild in nodeRoot.children)
                        {
                            nodeChild.SetParentObjLink(nodeRoot);
                            _RecursiveTreeNode(nodeChild);
                        }
                    }
                }

                ultraTreeDoc.EndUpdate();
            }
            catch (ITMException itmEx)
            {
                BritezaFormMessage.Show(this,(Exception)itmEx);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this,ex);
            }
            finally
            {
                ultraTreeDoc.EndUpdate();
            }
        }
        /// <summary>
        /// Adds one row per graph node depth-first, with the parent row added before its children,
        /// so each child's parentkeyid refers to a row already in m_dtDoc.
        /// </summary>
        private void _RecursiveTreeNode(BritezaGraphNode _jnodeDoc, DataRow _parentRow = null)
        {
            DataRow rowChild = m_dtDoc.NewRow();
            foreach (XmlConfigColumnItem item in m_lstTreeXmlConfig)
            {
                // Each configured column reads its value from the graph node; the tag column is
                // filled this way too, and the other handlers read it back.
                rowChild[item.m_strDisplayName] = item.GetObjLinkVal(_jnodeDoc);
            }
            rowChild["keyid"] = _jnodeDoc.entity.GetKeyString();
            // Top-level rows have no parent key; nested rows take the parent's keyid, which forms
            // the hierarchy shown in ultraTreeDoc.
            rowChild["parentkeyid"] = _parentRow == null ? null : _parentRow["keyid"];
            m_dtDoc.Rows.Add(rowChild);

            foreach (BritezaGraphNode nodeChild in _jnodeDoc.children)
            {
                // The parent link is set before recursing, so column values that read through the
                // parent are available for the child.
                nodeChild.SetParentObjLink(_jnodeDoc);
                _RecursiveTreeNode(nodeChild, rowChild);
            }
        }
        /// <summary>
        /// 执行查询工作
        /// </summary>
        private void _WebQueryDocs(BritezaObject _objFolder, out BritezaGraph _graphResult)
        {
            try
            {
                // An id of 0, which the synthetic root is given, yields a null graph instead of a
                // query, so the root lists no documents.
                if (_objFolder.id == 0)
                {
                    _graphResult = null;
                    return;
                }
                IList<string> lstRelNameQuery = new List<string>();
                // Fetches the folder's documents and, through the revision hierarchy, their nested
                // documents in a single graph.
                lstRelNameQuery.Add("PdmFolderDocument");
                lstRelNameQuery.Add("PdmDocumentRevHierarchy");
                WebQueryMgr webquery = new WebQueryMgr();
                //获得结果图
                _graphResult = webquery.QueryObjectGraph(null, _objFolder, lstRelNameQuery, null, false);
            }
            catch (ITMException itmEx)
            {
                // On failure the out value is null and a message is shown; callers pass the null
                // on to _RefreshShow, which clears the list.
                _graphResult = null;
                BritezaFormMessage.Show(this,(Exception)itmEx);
            }
            catch (Exception ex)
            {
                _graphResult = null;
                BritezaFormMessage.Show(this,ex);
            }
        }
        /// <summary>
        /// 递归获取路径
        /// </summary>
        private static string _GetTreePath(UltraTreeNode _node)
        {
            // A null node gives an empty path, so documents added while no folder is selected get
            // "" as their path.
            if (_node == null)
            {
                return "";
            }
            return _RecursionGetTreeContentToRoot(_node);
        }
        private static string _RecursionGetTreeContentToRoot(UltraTreeNode _node)
        {
            if (_node.Parent != null)
            {
                // Joins node texts from the root down with "/", for example root "X", child "A"
                // and grandchild "B" give "X/A/B".
                return _RecursionGetTreeContentToRoot(_node.Parent) + "/" + _node.Text;
            }
            return _node.Text;
        }

        /// <summary>
        /// 检查当前添加的文档是否已经存在
        /// </summary>
        /// <param name="_lstNodeUnderAdd"></param>
        private void _Validate(ref IList<BritezaGraphNode> _lstNodeUnderAdd)
        {
            // Ids already in the selection list are gathered from rows whose tag cell holds a
            // graph node; this query runs again for each Contains test below.
            IEnumerable<long> lstGraphNodeExist = m_dtSelected.Rows.Cast<DataRow>()
                                                               .Where(row => row[strTag] is BritezaGraphNode)
                                                               .Select(row => (row[strTag] as BritezaGraphNode).entity.id);

            // Only ids already listed are removed; two nodes with the same id in one batch both
            // survive this filter.
            IList<BritezaGraphNode> lstNode = _lstNodeUnderAdd.Where(o => !lstGraphNodeExist.Contains(o.entity.id))
                                                          .ToList();
            // The caller's list is replaced through ref, so the caller then adds only the filtered
            // nodes.
            _lstNodeUnderAdd = lstNode;
        }
        /// <summary>
        /// 将节点添加至列表
        /// </summary>
        private void _AddDoc2Result(IList<BritezaGraphNode> _lstNodeDoc)
        {
            if (_lstNodeDoc == null)
            {
                return;
            }
            if (_lstNodeDoc.Count == 0)
            {
                return;
            }
            try
            {
                ultraGridDocSelect.BeginUpdate();

                // The selection grid's own column configuration is used here, not
                // m_lstTreeXmlConfig, since the two tables can have different columns.
                IList<XmlConfigColumnItem> lstTreeXmlConfig = ultraGridDocSelect.GetConfigReport().GetListConfigReport();

                foreach (BritezaGraphNode nodeDoc in _lstNodeDoc)
                {
                    DataRow rowSelect = m_dtSelected.NewRow();
                    //获得路径
                    string path = _GetTreePath(m_curSelTreeNode);
                    // The path is written onto the shared entity before the column values are
                    // read, so any configured column reading "*path" picks it up.
                    nodeDoc.entity.SetPropVal("*path", path);

                    foreach (XmlConfigColumnItem item in lstTreeXmlConfig)
                    {
                        rowSelect[item.m_strDisplayName] = item.GetObjLinkVal(nodeDoc);
                    }

                    m_dtSelected.Rows.Add(rowSelect);
                }
            }
            catch (ITMException itmex)
            {
                BritezaFormMessage.Show(this, (Exception)itmex);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                ultraGridDocSelect.EndUpdate();
            }
        }

        private void ultraTreeDoc_DragDrop(object sender, DragEventArgs e)
        {
            // Only files dragged in from outside are handled; they are imported into the selected
            // folder through FormInputDoc, as with the upload button.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])(e.Data.GetData(DataFormats.FileDrop));
                if (files == null)
                {
                    return;
                }
                if (files.Length == 0)
                {
                    return;
                }

                // A drop with no folder selected is ignored, because there is no import target.
                if (m_curSelTreeNode == null)
                {
                    return;
                }
                BritezaGraphNode nodeModel = m_curSelTreeNode.Tag as BritezaGraphNode;

                List<string> lstFilepath = files.ToList();
                FormInputDoc formInputDoc = new FormInputDoc(nodeModel, lstFilepath);
                if (formInputDoc.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                BritezaGraph graphDocs;
                // The folder is queried again after import so the new documents appear.
                _WebQueryDocs(nodeModel.entity, out graphDocs);
                _RefreshShow(nodeModel, graphDocs);
            }
        }

        private void ultraTreeDoc_DragEnter(object sender, DragEventArgs e)
        {
            // Setting Copy is what allows the file drop to proceed; for other data the effect
            // stays as it was and DragDrop ignores it.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void ultraGridDocSelect_DragDrop(object sender, DragEventArgs e)
        {
            // Accepts only the selected-node collection started by
            // ultraTreeDoc_SelectionDragStart, which adds documents as the context menu does.
            if (e.Data.GetDataPresent(typeof(SelectedNodesCollection)))
            {
                SelectedNodesCollection selNodes = (SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection));

                IList<BritezaGraphNode> lstNodeDoc = selNodes.Cast<UltraTreeNode>()
                                                         .Where(o => o.Cells[strTag] != null)
                                                         .Select(o => o.Cells[strTag].Value as BritezaGraphNode)
                                                         .ToList();

                _Validate(ref lstNodeDoc);
                _AddDoc2Result(lstNodeDoc);
            }
        }

        private void ultraGridDocSelect_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(SelectedNodesCollection)))
            {
                // Move matches the effect requested in ultraTreeDoc_SelectionDragStart, so the
                // drop is allowed.
                e.Effect = DragDropEffects.Move;
            }
        }

        private void ultraTreeDoc_MouseDown(object sender, MouseEventArgs e)
        {
            UltraTreeNode treenode = ultraTreeDoc.GetNodeFromPoint(e.Location);
            // Clicking a node outside the current selection makes it the only selection, so a
            // right-click menu or a drag acts on the node under the mouse.
            if (treenode != null)
            {
                if (!ultraTreeDoc.SelectedNodes.Contains(treenode))
                {
                    ultraTreeDoc.SelectedNodes.Clear();
                    treenode.Selected = true;
                }
            }
            else
            {
                // Clicking empty space clears the selection, so "add" has nothing to act on.
                ultraTreeDoc.SelectedNodes.Clear();
            }
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // On right-click the add item is shown only when a node is under the cursor.
                添加ToolStripMenuItem.Visible = treenode != null;
            }
        }

        private void ultraTreeDoc_SelectionDragStart(object sender, EventArgs e)
        {
            // Passes the live SelectedNodes collection as drag data; ultraGridDocSelect_DragDrop
            // looks it up by its type.
            ultraTreeDoc.DoDragDrop(ultraTreeDoc.SelectedNodes, DragDropEffects.Move);
        }
    }
}
