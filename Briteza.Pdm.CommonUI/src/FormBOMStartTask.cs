/*
 * Loads a bill-of-materials graph for the first selected object and shows it as a tree in a
 * start-task form. On load, the first object's type chooses a part query or a product query. Both
 * queries build a relation list, add the document relations named in m_strParam2, and ask the
 * query service for an object graph under a snapshot view. Each graph root becomes a top-level
 * tree node, its children are added recursively, and every tree node keeps its graph node in Tag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Workflow.FormEx;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Configuration;
using Briteza.Base.CommonUI;
using Infragistics.Win;
using Briteza.Base.Global;
using Briteza.Base.ObjectRef;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormBOMStartTask : BritezaFormStartTask
    {
        public FormBOMStartTask()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Adds the 0x80 extended window style by OR-ing it into the base form's value, so the
        /// base's other style bits are kept.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle = cp.ExStyle | 0x80;
                return cp;
            }
        }

        private void FormBOMStartTask_Load(object sender, EventArgs e)
        {
            try
            {
                // A missing or empty selection throws here, so the catch below shows the error and
                // closes the form.
                if (m_listjobj == null || m_listjobj.Count == 0)
                {
                    throw new ITMException(emErrorCodeLevel.User, "请选择操作对象！");
                }
                // Type names are compared without regard to case, so "plmpart" also takes the part
                // branch.
                if (m_listjobj[0].type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
                {
                    BritezaGraph graph = _QueryPartBom(m_listjobj);
                    utreeBom.Nodes.Clear();
                    foreach (BritezaGraphNode _node in graph.roots)
                    {
                        _initTree(_node);
                    }
                    // Only the first root is expanded; any other roots stay collapsed.
                    utreeBom.Nodes[0].Expanded = true;
                }
                else if (m_listjobj[0].type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase))
                {
                    BritezaGraph graph = _QueryProductBom(m_listjobj);
                    utreeBom.Nodes.Clear();
                    foreach (BritezaGraphNode _node in graph.roots)
                    {
                        _initTree(_node);
                    }
                    utreeBom.Nodes[0].Expanded = true;
                }
                else
                {
                    // Any other type only gets a notice, and the form stays open with an empty
                    // tree.
                    BritezaFormMessage.Show(this, "当前对象不是产品或零件BOM", emMessageType.Information);
                }
            }
            catch (Exception ex)
            {
                // Every failure in loading, including exceptions from the query services, is
                // reported and then closes the form.
                BritezaFormMessage.Show(this, ex);
                this.Close();
            }
        }
        private BritezaGraph _QueryPartBom(IList<BritezaObject> _listobjPart)
        {
            BritezaObject part = _listobjPart[0];
            // The view is built from the part's *currentSN value as a SysSnapshot object, not
            // fetched from the snapshot service as the product branch does.
            BritezaObject view = new BritezaObject(part.GetLongPropVal("*currentSN"), "SysSnapshot");
            WebQueryMgr queryMgr = new WebQueryMgr(null);
            List<string> relation = new List<string> { "PdmPartPartLink" };
            _AddDocRelation(relation);
            return queryMgr.QueryObjectGraph(view, part, relation, null, true);
        }

        private BritezaGraph _QueryProductBom(IList<BritezaObject> _listobjProduct)
        {
            BritezaObject product = _listobjProduct[0];
            WebSnapshotMgr snapshotMgr = new WebSnapshotMgr(null);
            BritezaObject view = snapshotMgr.GetCurrentSnapshot((short)11, product);
            WebQueryMgr queryMgr = new WebQueryMgr(null);
            // Unlike the part query, this request includes PdmProductPartLink as well as
            // PdmPartPartLink.
            List<string> relation = new List<string> { "PdmProductPartLink", "PdmPartPartLink" };
            _AddDocRelation(relation);
            return queryMgr.QueryObjectGraph(view, product, relation, null, true);
        }
        private void _AddDocRelation(List<string> relation)
        {
            // Each check is a case-insensitive substring test on m_strParam2, and relations are
            // appended in this fixed order. For example, "PdmDrawingRev;Pdm3DDocumentRev" adds
            // PdmPart3DDocument first and then PdmPartDrawing.
            if (m_strParam2.ToLower().Contains("Pdm3DDocumentRev".ToLower()))
            {
                relation.Add("PdmPart3DDocument");
            }
            if (m_strParam2.ToLower().Contains("PdmCappDocumentRev".ToLower()))
            {
                relation.Add("PdmPartCappDocument");
            }
            if (m_strParam2.ToLower().Contains("PdmDocumentRev".ToLower()))
            {
                relation.Add("PdmPartDocument");
            }
            if (m_strParam2.ToLower().Contains("PdmDrawingRev".ToLower()))
            {
                relation.Add("PdmPartDrawing");
            }
        }
        /// <summary>
        /// Creates one top-level node for a graph root, with its label and icon taken from the
        /// entity. It then passes the node to _initTreeNode, which adds the whole subtree.
        /// </summary>
        private void _initTree(BritezaGraphNode _graphNode)
        {
            UltraTreeNode node = new UltraTreeNode() { Tag = _graphNode, Text = new BritezaObjectRef(_graphNode.entity).GetLabel() };
            node.LeftImages.Add(new BritezaObjectRef(_graphNode.entity).GetImage(emImageSize.Middle));
            this.utreeBom.Nodes.Add(node);
            _initTreeNode(_graphNode, node);
        }
        /// <summary>
        /// Works depth-first: each child is added under _treeNode before its own children are
        /// added, so sibling order follows the children list. The recursion stops at graph nodes
        /// that have no children.
        /// </summary>
        private void _initTreeNode(BritezaGraphNode _graphNode, UltraTreeNode _treeNode)
        {
            foreach (BritezaGraphNode _node in _graphNode.children)
            {
                UltraTreeNode node = new UltraTreeNode() { Tag = _node, Text = new BritezaObjectRef(_node.entity).GetLabel() };
                node.LeftImages.Add(new BritezaObjectRef(_node.entity).GetImage(emImageSize.Middle));
                _treeNode.Nodes.Add(node);
                _initTreeNode(_node, node);
            }
        }
    }
}
