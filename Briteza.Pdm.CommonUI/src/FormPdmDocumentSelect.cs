/*
 * Lets the user pick PDM document revisions from a lazily expanded object tree and collect them in
 * a grid. On load, a hosted tree control is wired to three callbacks in this form: one that builds
 * the root nodes, one that fetches a node's children from web services when it is expanded, and
 * one that adds a double-clicked document to the grid. Double-clicking a grid row removes it
 * again. OK copies the entity of every grid row into `m_lstSelDoc` and closes with
 * `DialogResult.OK`, but only if at least one row exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

using Briteza.Base.Object;
using Briteza.Base.CommonUI;
using Briteza.Base.Global;
using Briteza.Base.FormsEx;
using Briteza.Base.ObjectRef;
using Briteza.Base.WebServiceMgr;
using Briteza.Base.DataHandler;

using Briteza.Base.SecDevControl;
using Briteza.Base.FunctionAssistant;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.WebServiceMgr;


using Infragistics.Win;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormPdmDocumentSelect : BritezaForm
    {
        /// <summary>
        /// Created in `_InitControl` and hosted in `groupBoxTree`; it stays null until the form's
        /// Load event has run.
        /// </summary>
        private FormObjectTree m_frmTree;
        private BritezaObject m_objEntity = null;       // 流程对象

        /// <summary>
        /// Result for the caller. It stays null until OK is pressed and is rebuilt on each press.
        /// It should be read only after the dialog returns `DialogResult.OK`, when it holds one
        /// entity per grid row in grid order.
        /// </summary>
        public IList<BritezaObject> m_lstSelDoc;

        /// <summary>
        /// An optional entity that, when given, becomes the first root of the tree, ahead of the
        /// two virtual roots.
        /// </summary>
        public FormPdmDocumentSelect(BritezaObject _objEntity = null)
        {
            InitializeComponent();
            this.m_objEntity = _objEntity;
        }

        #region InitControl

        /// <summary>
        /// Any exception thrown while building the tree or grid is shown as an error, and the form
        /// closes instead of opening half-initialized.
        /// </summary>
        private void FormPdmDocumentSelect_Load(object sender, EventArgs e)
        {
            try
            {
               
                _InitControl();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(ex.Message, emMessageType.Error);
                this.Close();
            }
        }

        // 初始化控件
        private void _InitControl()
        {
            // 1. 初始化树
            IComparer britezaTreeSort = new BritezaUltraTreeSort_PdmDocumentSelect();
            m_frmTree = new FormObjectTree(britezaTreeSort, null, true);
            // The tree calls back into this form to build its roots, to load a node's children on
            // expansion, and to report double-clicks. The handlers must be attached before the
            // tree is shown, or it would have no data.
            m_frmTree.Briteza_EventInitData += new FormObjectTree.delegateInitData(ObjectTree_EvenInitData);
            m_frmTree.Briteza_EventQueryDataWithChildren += new FormObjectTree.delegateQueryDataWithChildren(ObjectTree_EventQueryDataWithChildren);
            m_frmTree.Briteza_EventNodeDoubleClick += new FormObjectTree.delegateAction(ObjectTree_EventNodeDoubleClick);

            this.groupBoxTree.Controls.Add(this.m_frmTree);
            this.m_frmTree.Visible = true;

            // 2. 初始化表格
            ultraGridDocSelect.Initialize("PDM_文档选择.xml", "", "PDM_文档选择.layout", true);
            DataTable dtGrid;
            ultraGridDocSelect.CreateDataTable(out dtGrid);
            ultraGridDocSelect.DataSource = dtGrid;
        }

        // 添加选择文档
        private void ObjectTree_EventNodeDoubleClick(UltraTreeNode _treeNode)
        {
            _AddSelectDoc(_treeNode);
        }
        /// <summary>
        /// Adds the node's graph data to the grid. Null nodes, nodes whose entity is not one of the
        /// four document revision types, and entities already present in the grid are ignored. The
        /// node's Tag is expected to be a `BritezaGraphNode`.
        /// </summary>
        private void _AddSelectDoc(UltraTreeNode __treeNode)
        {
            if (__treeNode == null)
            {
                return;
            }

            BritezaGraphNode graphNode = __treeNode.Tag as BritezaGraphNode;

            if (!(graphNode.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                || graphNode.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase)
                || graphNode.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                || graphNode.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase)
                ))
            {
                return;
            }

            // Duplicate check: each row's "绑定对象" cell is read back as the graph node stored by
            // `AddNewRow`, and its entity is compared by `Equals` with the new one.
            List<UltraGridRow> docRows = BritezaUltraGridHelper.GetAllRow(ultraGridDocSelect);
            foreach (UltraGridRow row in docRows)
            {
                if ((row.Cells["绑定对象"].Value as BritezaGraphNode).entity.Equals(graphNode.entity))
                {
                    return;
                }
            }

            // `EndUpdate` sits in a finally block, so grid painting resumes even if `AddNewRow`
            // throws.
            try
            {
                ultraGridDocSelect.BeginUpdate();
                ultraGridDocSelect.AddNewRow(graphNode);
            }
            finally
            {
                ultraGridDocSelect.EndUpdate();
            }
        }
        private void _RemoveSelectDoc()
        {
            // The grid is set to single-row selection, so this removes at most the one selected
            // row.
            ultraGridDocSelect.DeleteSelectedRows(false);
        }

        #endregion

        #region ObjectTree事件
        /// <summary>
        /// Orders sibling tree nodes. Nodes are ranked first by entity type: classification 1,
        /// product 2, folder 3, part 4, and every other type 5. For example, a product and a folder
        /// compare as 2 - 3 = -1, so the product comes first. Within a rank, nodes are ordered by a
        /// configured property or by their text, ascending or descending as configured.
        /// </summary>
        public class BritezaUltraTreeSort_PdmDocumentSelect : IComparer
        {
            private readonly Dictionary<string, int> dctTypeMap = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase) { 
                { "PlmProductClassification", 1 }, { "PlmProduct", 2 }, { "PdmFolder", 3 }, { "PlmPart", 4 } 
            };

            public int Compare(object obj1, object obj2)
            {
                UltraTreeNode tn1 = obj1 as UltraTreeNode;
                UltraTreeNode tn2 = obj2 as UltraTreeNode;

                // Nodes that are not tree nodes, and root nodes, compare as equal, so this
                // comparer never reorders them.
                if (tn1 == null || tn2 == null)
                {
                    return 0;
                }

                if (tn1.Parent == null || tn2.Parent == null)
                {
                    //ROOT节点永远排在最前面
                    return 0;
                }

                BritezaGraphNode gn1 = tn1.Tag as BritezaGraphNode;
                BritezaGraphNode gn2 = tn2.Tag as BritezaGraphNode;
                if (gn1 != null && gn2 != null)
                {
                    // Types missing from the map share rank 5. Two different unlisted types, such
                    // as a document and a drawing revision, therefore fall through to the value
                    // comparison below.
                    int nType1 = dctTypeMap.ContainsKey(gn1.entity.type) ? dctTypeMap[gn1.entity.type] : 5;
                    int nType2 = dctTypeMap.ContainsKey(gn2.entity.type) ? dctTypeMap[gn2.entity.type] : 5;
                    if (nType1 != nType2)
                    {
                        //先按图标顺序排
                        return nType1 - nType2;
                    }

                    //相同类型，按配置顺序排
                    string strVal1 = tn1.Text;
                    string strVal2 = tn2.Text;
                    bool bRelProp = false;
                    // The sort property and whether it lives on the relation or on the entity are
                    // looked up from gn1 only, and then applied to both nodes. When no property is
                    // configured, the node texts are compared.
                    string strProp = SingletonBase<SingleProductTreeCfg>.Instance.GetSortProp(gn1, ref bRelProp);
                    if (!string.IsNullOrEmpty(strProp))
                    {
                        if (bRelProp)
                        {
                            strVal1 = gn1.relation.GetPropVal(strProp);
                            strVal2 = gn2.relation.GetPropVal(strProp);
                        }
                        else
                        {
                            strVal1 = gn1.entity.GetPropVal(strProp);
                            strVal2 = gn2.entity.GetPropVal(strProp);
                        }
                    }

                    // The direction is looked up by the relation's type when the property came
                    // from the relation, and otherwise by gn1's entity type. Descending order is
                    // produced by swapping the arguments.
                    if (SingletonBase<SingleProductTreeCfg>.Instance.IsSortAsc(bRelProp ? gn1.relation.lType : gn1.entity.type))
                    {
                        return SortHelper.Compare(strVal1, strVal2);
                    }
                    else
                    {
                        return SortHelper.Compare(strVal2, strVal1);
                    }
                }

                // Nodes without graph data are compared by text, using the direction configured
                // for the empty type key.
                if (SingletonBase<SingleProductTreeCfg>.Instance.IsSortAsc(""))
                {
                    return SortHelper.Compare(tn1.Text, tn2.Text);
                }
                else
                {
                    return SortHelper.Compare(tn2.Text, tn1.Text);
                }
            }
        }

        // 初始化树
        private BritezaGraph ObjectTree_EvenInitData()
        {
            // Builds the initial roots in this order: the passed entity (if any), a virtual
            // product-classification root, and a virtual folder root. Both virtual roots are
            // unsaved objects with id 0 and display names taken from system parameters, with
            // built-in defaults used when a parameter is blank or whitespace.
            BritezaGraph graph = new BritezaGraph();
            // 1.初始化虚拟节点
            //  a. 产品结构根节点
            string strRootPrdClassificationName = SysSystemParameterHelper.GetAppStringParameter("PDM", "RootProductClassificationCustomName");
            strRootPrdClassificationName = string.IsNullOrWhiteSpace(strRootPrdClassificationName) ? "产品大类" : strRootPrdClassificationName;
            //  b. 文档根节点
            string strRootDocClassificationName = SysSystemParameterHelper.GetAppStringParameter("PDM", "RootFolderCustomName");
            strRootDocClassificationName = string.IsNullOrWhiteSpace(strRootDocClassificationName) ? "通用文档" : strRootDocClassificationName;

            // 2.构造树
            if (this.m_objEntity != null)
            {
                //点传过来的对象
                BritezaGraphNode gnNodeObject = new BritezaGraphNode();
                gnNodeObject.entity = this.m_objEntity;
                graph.roots.Add(gnNodeObject);
            }

            //产品结构
            BritezaGraphNode gnNodePrdClassify = new BritezaGraphNode();
            graph.roots.Add(gnNodePrdClassify);
            // When this root is expanded, its id 0 is passed to the sub-classification query as
            // the starting point.
            gnNodePrdClassify.entity = new BritezaObject(0, "PlmProductClassification");
            gnNodePrdClassify.entity.SetPropVal("name", strRootPrdClassificationName);
            gnNodePrdClassify.entity.SetPropVal("id", "0");

            //资料文件
            BritezaGraphNode gnNodeDocClassify = new BritezaGraphNode();
            graph.roots.Add(gnNodeDocClassify);
            gnNodeDocClassify.entity = new BritezaObject(0, "PdmFolder");
            gnNodeDocClassify.entity.SetPropVal("name", strRootDocClassificationName);
            gnNodeDocClassify.entity.SetPropVal("id", "0");

            //统一赋值
            foreach (BritezaGraphNode node in graph.roots)
            {
                // Every root is flagged as having children, so each can be expanded before any
                // query has been made.
                node.entity.SetBoolPropVal("*ExistSub", true);
            }

            return graph;
        }

        // 查询节点数据
        private BritezaGraphNode ObjectTree_EventQueryDataWithChildren(UltraTreeNode _nodeTree)
        {
            // The node's Tag must be a `BritezaGraphNode`; its data drives the per-type query
            // below.
            BritezaGraphNode data = _nodeTree.Tag as BritezaGraphNode;
            return QueryObjectTreeNodeDataWithChildren(data);
        }
        /// <summary>
        /// Returns a copy of the node with its children attached. The type decides the children: a
        /// classification yields sub-classifications and products, a product yields parts and
        /// folders, a part yields sub-parts plus the documents linked through four relation types,
        /// and a folder yields sub-folders plus documents linked through four folder relation
        /// types. Any other type, including document revisions, gets no children.
        /// </summary>
        private BritezaGraphNode QueryObjectTreeNodeDataWithChildren(BritezaGraphNode _nodeData)
        {
            BritezaGraphNode nodeData = new BritezaGraphNode(_nodeData);
            WebQueryMgr webQueryMgr = new WebQueryMgr(null);
            if (_nodeData.entity.type.Equals("PlmProductClassification", StringComparison.CurrentCultureIgnoreCase))
            {
                //1. 查询产品结构
                //a.查询子对象
                WebSnapshotMgr webSnapShotMgr = new WebSnapshotMgr(null);
                List<BritezaGraphNode> lstSubNode = PdmWebDRProductClsMgr.ProductClsGetSubProductClsAndProduct(_nodeData.entity.id);
                foreach (BritezaGraphNode node in lstSubNode)
                {
                    if (node.entity.type.Equals("PlmProductClassification", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A child classification is expandable when it has either
                        // sub-classifications or products. For example, counts of 0 and 3 give
                        // true, and 0 and 0 give false.
                        node.entity.SetBoolPropVal("*ExistSub", (node.entity.GetLongPropVal("*SubPrdClsCount") > 0L) || (node.entity.GetLongPropVal("*SubProductCount") > 0L));
                    }
                    else
                    { 
                        //只可能是产品
                        node.entity.SetBoolPropVal("*ExistSub", true);
                    }

                    nodeData.AddChildNode(node);

                }
            }
            else if (_nodeData.entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))   //Product
            {
                //查询产品的子零件或子文件夹
                //a.查询子对象
                WebSnapshotMgr webSnapShotMgr = new WebSnapshotMgr(null);
                List<BritezaGraphNode> lstSubNode = PdmWebDRProductMgr.ProductGetSubPartAndFolder(_nodeData.entity.id);
                foreach (BritezaGraphNode node in lstSubNode)
                {
                    if (node.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Under a product, anything that is not a part is treated as a folder and
                        // is always expandable, since it holds documents as well as sub-folders.
                        node.entity.SetBoolPropVal("*ExistSub", (node.entity.GetLongPropVal("*SubPartCount") > 0L));
                    }
                    else
                    {
                        node.entity.SetBoolPropVal("*ExistSub", true);
                    }
                    nodeData.AddChildNode(node);

                }
            }
            else if (_nodeData.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                long lSubNo = 0;
                // A missing or non-numeric "*currentSN" leaves `lSubNo` at 0, and that 0 is passed
                // to the sub-part query.
                long.TryParse(_nodeData.entity.GetPropVal("*currentSN"), out lSubNo);

                bool bInReference = false;//引用流程传递标志
                // The reference flag is pushed down as "*HasParentReference" on every sub-part.
                // Because this check also reads that flag, the marking keeps spreading to each
                // deeper level as the parts are expanded.
                if (_nodeData.entity.GetBoolPropVal("*HasReference") || _nodeData.entity.GetBoolPropVal("*HasParentReference"))
                {
                    bInReference = true;
                }

                List<BritezaGraphNode> lstSubPart = PdmWebDRPartMgr.PartGetSubPart(_nodeData.entity.id, lSubNo);
                foreach (BritezaGraphNode childGraphNode in lstSubPart)
                {
                    childGraphNode.entity.SetBoolPropVal("*ExistSub", (childGraphNode.entity.GetLongPropVal("*SubPartCount") > 0L));
                    if (bInReference)
                    {
                        childGraphNode.entity.SetBoolPropVal("*HasParentReference", true);
                    }
                    nodeData.AddChildNode(childGraphNode);
                }

                //绑定当前对象修订下的子结构
                nodeData.children.AddRange(webQueryMgr.QueryRelatedGraphNode(null, _nodeData.entity, "PdmPartWithDocument", null, null, false));
                nodeData.children.AddRange(webQueryMgr.QueryRelatedGraphNode(null, _nodeData.entity, "PdmPartWithDrawing", null, null, false));
                nodeData.children.AddRange(webQueryMgr.QueryRelatedGraphNode(null, _nodeData.entity, "PdmPartWithCappDocument", null, null, false));
                nodeData.children.AddRange(webQueryMgr.QueryRelatedGraphNode(null, _nodeData.entity, "PdmPartWith3DDocument", null, null, false));

            }
            else if (_nodeData.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                //查询文件夹的子文件夹和文档
                //a.查询子对象
                List<BritezaGraphNode> lstSubNode = PdmWebDRFolderMgr.FolderGetSubFolder(_nodeData.entity.id);
                foreach (BritezaGraphNode node in lstSubNode)
                {
                    // 文件夹下还有文档：没有子文件夹也能展开
                    node.entity.SetBoolPropVal("*ExistSub", true);
                    nodeData.AddChildNode(node);

                }

                //b.查询文档/图纸/工艺/3D卡片
                nodeData.children.AddRange(webQueryMgr.QueryRelatedGraphNode(null, _nodeData.entity, "PdmFolderWithDocuments", null, null, false));
                nodeData.children.AddRange(webQueryMgr.QueryRelatedGraphNode(null, _nodeData.entity, "PdmFolderWithDrawings", null, null, false));
                nodeData.children.AddRange(webQueryMgr.QueryRelatedGraphNode(null, _nodeData.entity, "PdmFolderWithCappDocuments", null, null, false));
                nodeData.children.AddRange(webQueryMgr.QueryRelatedGraphNode(null, _nodeData.entity, "PdmFolderWith3DDocuments", null, null, false));

            }

            //文档/图纸/工艺/3D卡片添加首字描述
            foreach (BritezaGraphNode node in nodeData.children)
            {
                if (node.entity.type.Equals("PdmDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    node.entity.SetPropVal("name", "[文档]" + node.entity.GetPropVal("name"));
                }
                else if (node.entity.type.Equals("PdmDrawingRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    node.entity.SetPropVal("name", "[图纸]" + node.entity.GetPropVal("name"));

                }
                else if (node.entity.type.Equals("PdmCappDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    node.entity.SetPropVal("name", "[工艺]" + node.entity.GetPropVal("name"));
                }
                else if (node.entity.type.Equals("Pdm3DDocumentRev", StringComparison.CurrentCultureIgnoreCase))
                {
                    node.entity.SetPropVal("name", "[3D]" + node.entity.GetPropVal("name"));
                }

            }
            return nodeData;        
        }

        #endregion 

        /// <summary>
        /// Removes the row that was selected; a cell click selects the whole row.
        /// </summary>
        private void ultraGridDocSelect_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            _RemoveSelectDoc();
        }

        /// <summary>
        /// Rebuilds `m_lstSelDoc` from every grid row on each press. With no rows, a message is
        /// shown and the form stays open, leaving an empty list. Exceptions are reported, and the
        /// form also stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                this.m_lstSelDoc = new List<BritezaObject>();
                List<UltraGridRow> docRows = BritezaUltraGridHelper.GetAllRow(ultraGridDocSelect);
                foreach (UltraGridRow row in docRows)
                {
                    BritezaGraphNode gnNode = (row.Cells["绑定对象"].Value as BritezaGraphNode);
                    m_lstSelDoc.Add(gnNode.entity);

                }
                     
                //判断是否选择
                if (m_lstSelDoc.Count == 0)
                {
                    MessageBox.Show("至少选择一个文档!");
                    return;
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(ex);
            }
        }

        /// <summary>
        /// Closes without touching `m_lstSelDoc`, which keeps whatever an earlier OK attempt left
        /// in it, or null.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

    }
}
