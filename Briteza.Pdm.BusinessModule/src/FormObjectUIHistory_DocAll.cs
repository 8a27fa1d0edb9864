/*
 * Shows the revision history of a document, drawing, process document or 3D document as a
 * two-level tree, with revisions as parent rows and their iterations as child rows. On load,
 * _InitControl picks a report XML by entity type and initializes the grid tree. The refresh
 * overrides then call _InitData, which asks the type's web manager for the current, previous and
 * next revisions and each revision's iterations, and caches them in m_lstNodeRevWithItr. _FillData
 * turns that cache into rows of the tree's bound DataTable, so it needs _InitControl to have run
 * first. Grid events set row icons and load a right-click menu.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Infragistics.Win.UltraWinTree;

using Briteza.Base.DataHandler;
using Briteza.Base.Object;
using Briteza.Base.Global;
using Briteza.Base.SecDevControl;
using Briteza.Base.FormsEx;
using Briteza.Base.ObjectRef;
using Briteza.Base.CommonUI;
using Briteza.Base.WebServiceMgr;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.BusinessModule
{
    public partial class FormObjectUIHistory_DocAll : FormObjectUIBase
    {
        //节点排序
        private class BritezaUltraTreeSort : IComparer<BritezaGraphNode>
        {
            /// <summary>
            /// Name of the entity property whose values are compared, such as "itrno" when sorting
            /// iterations.
            /// </summary>
            private string m_strKey;

            public BritezaUltraTreeSort(string _strKey)
            {
                m_strKey = _strKey;
            }

            #region IComparer<BritezaGraphNode> 成员

            /// <summary>
            /// Orders two nodes by the configured property of their entities, leaving the
            /// comparison of the two values to SortHelper.Compare.
            /// </summary>
            public int Compare(BritezaGraphNode jnode1, BritezaGraphNode jnode2)
            {
                return SortHelper.Compare(jnode1.entity.GetPropVal(m_strKey), jnode2.entity.GetPropVal(m_strKey));
            }

            #endregion
        }

        /// <summary>
        /// Column configuration loaded in _InitControl; _FillData reads each column's display name
        /// and value getter from it.
        /// </summary>
        private XmlConfigReport m_gridXmlCfg;
        /// <summary>
        /// Revision nodes in the order previous, current, next, each carrying its sorted iterations
        /// in children; replaced as a whole on every _InitData.
        /// </summary>
        private IList<BritezaGraphNode> m_lstNodeRevWithItr = new List<BritezaGraphNode>();

        public FormObjectUIHistory_DocAll()
        {
            InitializeComponent();
        }

        #region 虚方法
        /// <summary>
        /// Data-only refresh: fetches from the server but leaves the grid rows untouched until
        /// Virtual_RefreshOnlyUI runs.
        /// </summary>
        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper,System.Threading.CancellationToken _tokenCancel)
        {
            this._InitData();
        }
        /// <summary>
        /// UI-only refresh: rebuilds the rows from the cached list without calling the server.
        /// </summary>
        protected override void Virtual_RefreshOnlyUI()
        {
            this._FillData();
        }
        protected override void Virtual_RefreshShow_Memory()
        {

        }
        /// <summary>
        /// The passed node is not used; the history is always fetched again for m_nodeData and the
        /// rows are rebuilt.
        /// </summary>
        protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
        {
            this._InitData();
            this._FillData();
        }
        /// <summary>
        /// Same as the reload path: refetches and refills, ignoring _nodeData.
        /// </summary>
        protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
        {
            this._InitData();
            this._FillData();
        }
        /// <summary>
        /// Asks the base form to show a wait indicator while loading, and that indicator cannot be
        /// cancelled.
        /// </summary>
        protected override void Virtual_SetConfigBeforeShow(out bool _bUseWaiter, out bool _bCanCancelWaiter)
        {
            _bUseWaiter = true;
            _bCanCancelWaiter = false;
        }

        #endregion

        /// <summary>
        /// Errors from choosing the report are shown in a message box instead of escaping the Load
        /// event.
        /// </summary>
        private void FormObjectUIHistory_DocAll_Load(object sender, EventArgs e)
        {
            try
            {
                this._InitControl();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// Maps the entity type, compared case-insensitively, to the report file that defines the
        /// columns; any other type throws, so the grid is never initialized for it.
        /// </summary>
        private void _InitControl()
        {
            string strReportFileName = "";
            if (this.m_nodeData.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                strReportFileName = "PDM_历史版本_文档.xml";
            }
            else if (this.m_nodeData.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                strReportFileName = "PDM_历史版本_图纸.xml";
            }
            else if (this.m_nodeData.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                strReportFileName = "PDM_历史版本_工艺文档.xml";
            }
            else if (this.m_nodeData.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                strReportFileName = "PDM_历史版本_3D文档.xml";
            }
            else
            {
                throw new Exception(string.Format("不支持的对象查历史版本:[" + this.m_nodeData.entity.type + "]"));
            }

            // _FillData later requires the grid's DataSource to be a DataTable and throws
            // otherwise.
            this.ultraGridTree.Initialize(strReportFileName, "", true);
            // The same report file is read again as a column list, giving each display name a
            // getter that reads the value from an entity.
            this.m_gridXmlCfg = new XmlConfigReport(strReportFileName, true, false);
        }
        private void _InitData()
        {
            // Starts as an empty object and empty lists, so an unmatched type gives nothing to
            // fetch, though _InitControl has already rejected such types.
            BritezaObject objCurRev = new BritezaObject();
            IList<BritezaGraphNode> lstPrevRev = new List<BritezaGraphNode>();
            IList<BritezaGraphNode> lstPostRev = new List<BritezaGraphNode>();
            if (this.m_nodeData.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                // The current revision is resolved from the opened node's id, and previous and
                // next revisions are looked up from that current revision's id, so the history is
                // built around the current revision whichever revision was opened.
                objCurRev = PdmWebDRDocumentMgr.DocumentGetCurRev(this.m_nodeData.entity.id);
                lstPrevRev = PdmWebDRDocumentMgr.DocumentGetPrevRev(objCurRev.id);
                lstPostRev = PdmWebDRDocumentMgr.DocumentGetPostRev(objCurRev.id);
            }
            else if (this.m_nodeData.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
            {
                objCurRev = PdmWebDRDrawingMgr.DrawingGetCurRev(this.m_nodeData.entity.id);
                lstPrevRev = PdmWebDRDrawingMgr.DrawingGetPrevRev(objCurRev.id);
                lstPostRev = PdmWebDRDrawingMgr.DrawingGetPostRev(objCurRev.id);
            }
            else if (this.m_nodeData.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                objCurRev = PdmWebDRDocument3DMgr.Document3DGetCurRev(this.m_nodeData.entity.id);
                lstPrevRev = PdmWebDRDocument3DMgr.Document3DGetPrevRev(objCurRev.id);
                lstPostRev = PdmWebDRDocument3DMgr.Document3DGetPostRev(objCurRev.id);
            }
            else if (this.m_nodeData.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
            {
                objCurRev = PdmWebDRDocumentCappMgr.DocumentCappGetCurRev(this.m_nodeData.entity.id);
                lstPrevRev = PdmWebDRDocumentCappMgr.DocumentCappGetPrevRev(objCurRev.id);
                lstPostRev = PdmWebDRDocumentCappMgr.DocumentCappGetPostRev(objCurRev.id);
            }

            // Wraps all revisions, attaches their iterations and replaces the cache in one
            // assignment.
            this.m_lstNodeRevWithItr = this._GetAllDocRev(objCurRev, lstPrevRev, lstPostRev);
        }
        private void _FillData()
        {
            // Rows are rebuilt from scratch on each call, so earlier rows never remain.
            DataTable dtb = this.ultraGridTree.DataSource as DataTable;
            if (dtb == null)
            {
                throw new ITMException("树结构绑定数据异常，请联系开发人员！");
            }

            dtb.Rows.Clear();
            foreach (BritezaGraphNode nodeData in this.m_lstNodeRevWithItr)
            {
                DataRow rowNew = dtb.NewRow();
                // Without a column configuration the method returns before adding any row, and the
                // tree is not expanded.
                if (this.m_gridXmlCfg == null)
                {
                    return;
                }
                IList<XmlConfigColumnItem> lstXmlItem = this.m_gridXmlCfg.GetListConfigReport();
                foreach (XmlConfigColumnItem xmlItem in lstXmlItem)
                {
                    // The DataTable needs a column named after every configured display name, or
                    // this assignment throws.
                    rowNew[xmlItem.m_strDisplayName] = xmlItem.GetObjVal(nodeData.entity);
                }
                // Prefixes keep revision and iteration keys apart: a revision with id 12 becomes
                // "ParentRev:12" and an iteration with id 12 becomes "ChildItr:12", whose
                // parentkeyid "ParentRev:12" places it under that revision.
                rowNew["keyid"] = "ParentRev:" + nodeData.entity.id.ToString();
                // The binding column holds the graph node itself, which _GetContextMenuParam reads
                // back from the selected tree node.
                rowNew["绑定对象"] = nodeData;
                dtb.Rows.Add(rowNew);

                // Iterations attached by _GetAllDocRev; each becomes a child row of the revision
                // row just added.
                foreach (BritezaGraphNode itrNodeData in nodeData.children)
                {
                    DataRow rowNew2 = dtb.NewRow();
                    foreach (XmlConfigColumnItem xmlItem in lstXmlItem)
                    {
                        rowNew2[xmlItem.m_strDisplayName] = xmlItem.GetObjVal(itrNodeData.entity);
                    }
                    rowNew2["绑定对象"] = itrNodeData;
                    rowNew2["keyid"] = "ChildItr:" + itrNodeData.entity.id.ToString();
                    rowNew2["parentkeyid"] = rowNew["keyid"];
                    dtb.Rows.Add(rowNew2);
                }
            }

            // Expands every revision so all iterations are visible after a fill.
            this.ultraGridTree.ExpandAll();//展开所有节点
        }
        /// <summary>
		/// 获取所有数据对象-包括当前版本，前驱版本，后继版本以及其迭代
		/// </summary>
		/// <param name="_objCur"></param>
		/// <param name="_lstPrevRev"></param>
		/// <param name="_lstPostRev"></param>
		/// <returns></returns>
		private IList<BritezaGraphNode> _GetAllDocRev(BritezaObject _objCur, IList<BritezaGraphNode> _lstPrevRev, IList<BritezaGraphNode> _lstPostRev)
		{
			// Builds the revision order previous, current, next; a null or empty list is skipped
			// rather than causing an error.
			List<BritezaGraphNode> lstReturn = new List<BritezaGraphNode>();
			if (_lstPrevRev != null && _lstPrevRev.Count > 0) lstReturn.AddRange(_lstPrevRev);
			//更改当前对象字段给图标使用
            BritezaGraphNode nodeCurRev = new BritezaGraphNode() { entity = _objCur };
			// Marks the current revision with "*CURRENTREV" = "1" for its icon; this must happen
			// before the iteration loop, because _GetDocItr reads the flag to choose its iteration
			// marker.
			nodeCurRev.entity.SetPropVal("*CURRENTREV", "1");
			lstReturn.Add(nodeCurRev);
			if (_lstPostRev != null && _lstPostRev.Count > 0) lstReturn.AddRange(_lstPostRev);

            IList<BritezaGraphNode> lstNodeReturn = new List<BritezaGraphNode>();
            foreach (BritezaGraphNode nodeData in lstReturn)
            {
                // Fetches the iterations of each revision, already sorted by itrno.
                IList<BritezaGraphNode> lstItrRev = this._GetDocItr(nodeData.entity).ToList();
                foreach (BritezaGraphNode nodeItrData in lstItrRev)
                {
                    // Builds a reference from the revision to this iteration only to read the
                    // iteration's file size.
                    BritezaDocumentRevRef refRev = new BritezaDocumentRevRef(nodeData.entity, nodeItrData.entity, null);
                    // Copies itrno into revno and oumigeitr into oumigerev, so columns configured
                    // on the revision fields show iteration values in the child rows.
                    nodeItrData.entity.SetPropVal("revno", nodeItrData.entity.GetPropVal("itrno"));
                    nodeItrData.entity.SetPropVal("oumigerev", nodeItrData.entity.GetPropVal("oumigeitr"));
                    nodeItrData.entity.SetPropVal("*size", refRev.fileSize.ToString());
                }
                // The sorted iterations become this revision's children, which _FillData turns
                // into child rows.
                nodeData.children = lstItrRev.ToList();
                lstNodeReturn.Add(nodeData);
            }
            return lstNodeReturn;
		}
		/// <summary>
		/// Builds a flat list of entities with the previous revisions, the current revision
		/// reloaded through WebPersistenceMgr, then the next revisions, using the document manager
		/// whatever the object's type; the casts succeed because lstReturn is created as a List.
		/// </summary>
		private IList<BritezaObject> _GetDocRev(BritezaObject _objCurRev)
		{
			IList<BritezaObject> lstReturn = new List<BritezaObject>();
			//获取前驱版本
			IList<BritezaGraphNode> lstPrevRel = PdmWebDRDocumentMgr.DocumentGetPrevRev(_objCurRev.id);
			if (lstPrevRel != null) (lstReturn as List<BritezaObject>).AddRange(lstPrevRel.Select(o => o.entity));
			//添加当前版本
            lstReturn.Add(new WebPersistenceMgr(null).Load<BritezaObject>(_objCurRev));
			//获取后继版本
			IList<BritezaGraphNode> lstPostRel = PdmWebDRDocumentMgr.DocumentGetPostRev(_objCurRev.id);
			if (lstPostRel != null) (lstReturn as List<BritezaObject>).AddRange(lstPostRel.Select(o => o.entity));

			return lstReturn;
		}
		/// <summary>
		/// Fetches a revision's iterations through the manager for its type; an unmatched type
		/// yields an empty list.
		/// </summary>
		private IList<BritezaGraphNode> _GetDocItr(BritezaObject _jrjobject)		//获取所有迭代版本
		{
			try
			{
				IList<BritezaGraphNode> lstItrRel = new List<BritezaGraphNode>();//修订关系迭代；原始序列
				if (_jrjobject.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
				{
					lstItrRel = PdmWebDRDocumentMgr.DocumentGetAllItr(_jrjobject.id);

				}
				else if (_jrjobject.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
				{
					lstItrRel = PdmWebDRDrawingMgr.DrawingGetAllItr(_jrjobject.id);


				}
				else if (_jrjobject.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
				{
					lstItrRel = PdmWebDRDocument3DMgr.Document3DGetAllItr(_jrjobject.id);
				}
				else if (_jrjobject.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
				{
                    lstItrRel = PdmWebDRDocumentCappMgr.DocumentCappGetAllItr(_jrjobject.id);
				}

				//修改当前迭代的显示

				foreach (BritezaGraphNode node in lstItrRel)
				{
					// An iteration whose relation flags CURRENTITR gets "*CURRENTITR" = "1" under
					// the current revision and "2" under any other revision, so the two cases can
					// be told apart when drawn.
					if (_jrjobject.GetPropVal("*CURRENTREV")=="1")
					{
						if (CommonFunction.ConvertToBool(node.relation.GetPropVal("CURRENTITR")))
						{
							node.entity.SetPropVal("*CURRENTITR", "1");
						}
					}
 
					else
					{
						if (CommonFunction.ConvertToBool(node.relation.GetPropVal("CURRENTITR")))
						{
							node.entity.SetPropVal("*CURRENTITR", "2");
						}
					}
	
				}

                // Sorts by itrno through BritezaUltraTreeSort; OrderBy is stable, so iterations
                // with equal numbers keep their server order.
                return lstItrRel.OrderBy(o => o, new BritezaUltraTreeSort("itrno")).ToList();       //根据迭代版本排序 
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
        /// <summary>
        /// Sets each row's icon on its first visible column when the tree creates the node for a
        /// data row.
        /// </summary>
        private void ultraGridTree_InitializeDataNode(object sender, InitializeDataNodeEventArgs e)
        {
            try
            {
                UltraTreeNode node = e.Node;

                //更改树节点图标
                if (node.Cells["绑定对象"].Value is BritezaObject)
                {
                    BritezaObject britezaObject = node.Cells["绑定对象"].Value as BritezaObject;
                    for (int intIndex = 0; intIndex < node.Cells.Count; intIndex++)
                    {
                        // Only the first visible column of the first column set gets the image;
                        // the loop stops there.
                        if (this.ultraGridTree.ColumnSettings.ColumnSets[0].Columns[intIndex].Visible == true)
                        {
                            //由于需要用到多线程。所以此处图片需要重新绘制
                            node.Cells[intIndex].Appearance.Image = new BritezaObjectRef(britezaObject).GetImage(emImageSize.size16);
                            break;
                        }
                    }
                }
                else if (node.Cells["绑定对象"].Value is BritezaGraphNode
                    && node.Parent != null
                    && node.Parent.Cells["绑定对象"].Value is BritezaObject)
                {
                    // For a graph-node row under a parent whose binding value is an object, the
                    // icon comes from the parent's object.
                    BritezaObject britezaObject = node.Parent.Cells["绑定对象"].Value as BritezaObject;
                    for (int intIndex = 0; intIndex < node.Cells.Count; intIndex++)
                    {
                        if (this.ultraGridTree.ColumnSettings.ColumnSets[0].Columns[intIndex].Visible == true)
                        {
                            node.Cells[intIndex].Appearance.Image = new BritezaObjectRef(britezaObject).GetImage(emImageSize.size16);
                            break;
                        }
                    }
                }

                // Leaf nodes are also marked expanded.
                if (node.Nodes.Count == 0)
                {
                    node.Expanded = true; //展开节点  
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        private void ultraGridTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Selects the node under the cursor on any mouse button, then builds a context menu on a
        /// single right-click.
        /// </summary>
        private void ultraGridTree_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                //首先判断已选择的项目是否处于树控件中
                Rectangle displayRect = (sender as BritezaUltraGridTree).DisplayRectangle;
                // Strict comparisons mean a press exactly on the control's edge is ignored.
                if (e.X > displayRect.X &&
                    e.X < (displayRect.X + displayRect.Width) &&
                    e.Y > displayRect.Y &&
                    e.Y < (displayRect.Y + displayRect.Height))
                {
                    UltraTreeNode treeNodeSel = this.ultraGridTree.GetNodeFromPoint(e.Location);
                    // Selection is cleared even when the press lands on empty space, so the menu
                    // there is the "not selected" variant.
                    this.ultraGridTree.SelectedNodes.Clear();
                    if (treeNodeSel != null)
                    {
                        this.ultraGridTree.SelectedNodes.AddRange(new List<UltraTreeNode>() { treeNodeSel }, true);
                    }

                    if (e.Button == MouseButtons.Right
                        && e.Clicks == 1)
                    {
                        // The grid's own menu is cleared and the loaded menu is assigned to the
                        // form instead.
                        this.ultraGridTree.ContextMenuStrip = null;
                        string strContextKey = "";
                        if (treeNodeSel != null)
                        {
                            strContextKey = "对象界面_全文档_历史版本_选中";
                        }
                        else
                        {
                            strContextKey = "对象界面_全文档_历史版本_未选中";
                        }

                        // Menu handlers receive the form first, then a list holding the selected
                        // node, which is null when nothing was hit.
                        IList<object> lstParam = new List<object>() { treeNodeSel };
                        IList<object> lstAssParam = new List<object>();
                        lstAssParam.Add(this);
                        lstAssParam.Add(lstParam);

                        BritezaContextMenuStrip contextMenuStrip = BritezaContextMenuStripHelper.GetInstance().LoadContextMenu(
                            "PDM",
                            strContextKey,
                            lstAssParam,
                            false);
                        this.ContextMenuStrip = contextMenuStrip;
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        private void ultraGridTree_AfterSelect(object sender, SelectEventArgs e)
        {
        }

        /// <summary>
        /// When the closing form carries another Form in its Tag, that form is closed as well.
        /// </summary>
        private void formView_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                Form sender1 = sender as Form;
                if (sender1 == null)
                {
                    return;
                }

                Form fromNew = (sender as Form).Tag as Form;
                if (fromNew != null)
                {
                    fromNew.Close();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        /// <summary>
        /// Builds the menu parameter graph: a PdmFolder root whose id is
        /// m_nodeData.relation.objIdA, and under it the selected revision, or the selected
        /// iteration's revision with the iteration beneath it.
        /// </summary>
        private BritezaGraph _GetContextMenuParam(UltraTreeNode _selectTreeNode)
        {
            BritezaGraph graphReturn = new BritezaGraph();

            //为对象关系右键菜单赋值，将当前绑定的关系id传入到卡片中
            BritezaGraphNode nodeData = new BritezaGraphNode();

            nodeData.entity = new BritezaObject()
            {
                id = this.m_nodeData.relation.objIdA,
                type = "PdmFolder"
            };
            graphReturn.roots.Add(nodeData);

            BritezaGraphNode itrData = null;

            // With no selection only the folder root is returned.
            if (_selectTreeNode == null)
            {
                return graphReturn;
            }
            if(_selectTreeNode.Parent != null)
            {
                // A node with a parent is an iteration row, so it is wrapped in a new node and
                // placed under a node holding its parent revision's entity.
                itrData = new BritezaGraphNode(_selectTreeNode.Cells["绑定对象"].Value as BritezaGraphNode);

                BritezaGraphNode itrParent = new BritezaGraphNode();
                itrParent.entity = (_selectTreeNode.Parent.Cells["绑定对象"].Value as BritezaGraphNode).entity;

                nodeData.AddChildNode(itrParent);
                itrParent.AddChildNode(itrData);
            }
            else
            {
                // A top-level node is a revision row and is added directly under the folder root.
                itrData = new BritezaGraphNode();
                itrData.entity = (_selectTreeNode.Cells["绑定对象"].Value as BritezaGraphNode).entity;

                nodeData.AddChildNode(itrData);
            }
            return graphReturn;
        }
    }
}
