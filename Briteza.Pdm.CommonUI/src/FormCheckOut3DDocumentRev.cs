/*
 * Shows, for checkout, the server-side relation graphs of the given 3D documents as a checkbox
 * tree, lets the user pick nodes and an open mode, and hands the picks back through LstDocCheckOut
 * and CheckOperate. The constructor stores the parent node, the documents and a validation
 * delegate, then loads the column layout. The Load handler builds the set of ids that may be
 * checked out from the parent, removes the ids the delegate rejects, stamps *NotAllowed on the
 * fetched nodes and fills the tree recursively. Click handlers toggle selections, keeping
 * SolidWorks-style models (Sw_1) and drawings (Sw_2) in step. Confirming copies the checked rows
 * and saves the open preference.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;


namespace Briteza.Pdm.CommonUI
{
    public partial class FormCheckOut3DDocumentRev : BritezaForm
    {
        #region 变量

        /// <summary>
        /// The three checkout modes, in the same order as the three radio buttons that
        /// btnEnter_Click maps onto them; the first member is the default value of CheckOperate.
        /// </summary>
        public enum emCheckOperate
        {
            出库打开,
            出库不打开_下载,
            出库不打开_不下载
        }

        /// <summary>
        /// Documents passed by the caller; their entity ids drive the server fetch in Load, and a
        /// null list makes Load return before the tree is filled.
        /// </summary>
        private IList<BritezaGraphNode> m_lstDoc;
        /// <summary>
        /// Parent of the documents; its type must be PdmFolder or PlmPart, otherwise
        /// _GetAllOriginalDoc throws.
        /// </summary>
        private BritezaGraphNode m_jnodeParent;
        private IList<BritezaGraphNode> m_lstDocCheckout;
        /// <summary>
        /// Created on first access and filled only by btnEnter_Click with copies of the checked
        /// nodes, so the caller should read it after the dialog returns OK.
        /// </summary>
        public IList<BritezaGraphNode> LstDocCheckOut
        {
            get
            {
                if (m_lstDocCheckout == null)
                {
                    m_lstDocCheckout = new List<BritezaGraphNode>();
                }
                return m_lstDocCheckout;
            }
        }
        /// <summary>
        /// Set only in btnEnter_Click; before that it holds the enum's first member.
        /// </summary>
        public emCheckOperate CheckOperate { get; private set; }

        /// <summary>
        /// Entity of the last node whose checkbox was clicked; the context menu opens its
        /// *CheckoutPathFile* location.
        /// </summary>
        private BritezaObject m_jobjSelect;
        #endregion

        /// <summary>
        /// Invoked once during Load by _Validate with every node of the fetched graphs, so it must
        /// be non-null by the time the form loads.
        /// </summary>
        private DelegateValidateChickout m_validate;

        public FormCheckOut3DDocumentRev(BritezaGraphNode _jnodeParent, IList<BritezaGraphNode> _lstJnode, DelegateValidateChickout _validateCheckout)
        {
            // Must run before _InitControl, which uses ultraTree.
            InitializeComponent();

            m_jnodeParent = _jnodeParent;
            m_lstDoc = _lstJnode;
            _InitControl();

            m_validate = _validateCheckout;
        }

        private void _InitControl()
        {
            // Loads the columns from the XML layout; _FillData casts the tree's DataSource to
            // DataTable and clears its rows, so this call must leave a table there.
            ultraTree.Initialize("PDM_3D文档出库.xml", "", true);
        }

        private void FormCheckOut3D_Load(object sender, EventArgs e)
        {
            try
            {
                // Set before the null check so a radio button is always checked, even when Load
                // returns early.
                rbDefaultOpen.Checked = true;

                if (m_lstDoc == null)
                {
                    return;
                }

                // btnEnter_Click stores rbDefaultOpen.Checked as text, so "False" only says the
                // last confirm did not pick the open mode; the download-without-open option is
                // preselected even if no-download was chosen last time.
                if (LocalCacheHelper.GetLocalCache("FormCheckOut_Open").Equals("False", StringComparison.CurrentCultureIgnoreCase))     //出库后是否打开
                {
                    rbDownloadNoOpen.Checked = true;
                }

                // Only non-reference documents directly under the parent count as allowed; the
                // server call throws if the parent yields none.
                HashSet<long> hsAllowCheckOut = _GetAllOriginalDoc();  //获取所有直接绑定的原始文件（工程图   3d文档），所有子集节点都是可以进行出库操作的

                #region 根据右侧敏感属性和上述hash，构建出符合规则的节点，防止3D文档左侧节点只判断右侧关系明细造成规则混乱
                // Fetches the relation graphs of the selected documents, one root per returned
                // node, with their child and reference nodes.
                IList<BritezaGraphNode> lstJnode = PdmWebDRDocument3DMgr.Document3DBatchGetDocForDownload(m_lstDoc.Select(o => o.entity.id).ToList()); //记载3d文档的关联关系
                // Runs before the marking loop so that ids rejected by the delegate become
                // disallowed wherever they appear in the graphs.
                _Validate(lstJnode, hsAllowCheckOut);
                foreach (BritezaGraphNode jnode in lstJnode)
                {
                    IList<BritezaGraphNode> lstAll = jnode.GetAllChildNodes(); //获取所有子集节点（包含引用节点）
                    // Only under this configuration is the root itself stamped below; otherwise
                    // the root keeps whatever *NotAllowed value the server returned.
                    if (SysSystemParameterHelper.GetAppStringParameter("SYS", "CUSTOM_MODEL").Equals("draneza"))
                    {
                        lstAll.Add(jnode);
                    }
                    foreach (BritezaGraphNode o in lstAll)//节点均为样机设置3d变量，初始化判断样机是否出库时为可选择
                    {
                        // A node is disallowed unless its id is in the set; for example, id 42 in
                        // the set gives *NotAllowed false, so its 选择 cell starts checked.
                        o.entity.SetBoolPropVal("*NotAllowed", !hsAllowCheckOut.Any(p => p == o.entity.id)); //hashset中含有该对象则可以判断
                    }
                }
                #endregion

                _FillData(lstJnode);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }


        /// <summary>
        /// Clears the existing rows first, so an empty or null list leaves an empty tree; the
        /// finally block ends the update if filling throws after BeginUpdate.
        /// </summary>
        private void _FillData(IList<BritezaGraphNode> _lstJnode)
        {
            DataTable dt = ultraTree.DataSource as DataTable;
            dt.Rows.Clear();
            if (_lstJnode == null || _lstJnode.Count == 0)
            {
                return;
            }
            IList<XmlConfigColumnItem> lstConfig;
            lstConfig = ultraTree.GetConfigReport().GetListConfigReport();
            try
            {
                ultraTree.BeginUpdate();
                foreach (BritezaGraphNode jnode in _lstJnode)
                {
                    _RecursiveFillData(jnode, null, dt, lstConfig);
                }
                ultraTree.DataSource = dt;
                ultraTree.EndUpdate();
            }
            catch
            {
                throw;
            }
            finally
            {
                if (ultraTree.IsUpdating)
                {
                    ultraTree.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Adds one row for the node and then recurses depth-first, so a parent row is always in
        /// the table before its children.
        /// </summary>
        private void _RecursiveFillData(BritezaGraphNode _jnode, DataRow _parentRow, DataTable _dt, IList<XmlConfigColumnItem> _lstConfig)
        {
            DataRow dr = _dt.NewRow();
            // Child rows inherit the parent node's checkout path, so every node in a tree shares
            // the path computed for its root.
            if (_parentRow != null && _parentRow["绑定对象"] is BritezaGraphNode)
            {
                BritezaGraphNode jnodeT = _parentRow["绑定对象"] as BritezaGraphNode;
                _jnode.entity.SetPropVal("*CheckoutPathFile*", jnodeT.entity.GetPropVal("*CheckoutPathFile*"));
            }
            else
            {
                PdmDocumentRevRef objRef = new PdmDocumentRevRef(_jnode.entity, null, null);
                // Root rows take the document revision's default checkout path.
                _jnode.entity.SetPropVal("*CheckoutPathFile*", objRef.GetDefaultCheckOutPath());
            }
            foreach (XmlConfigColumnItem item in _lstConfig)
            {
                dr[item.m_strDisplayName] = item.GetObjLinkVal(_jnode);
            }
            // Rows start checked exactly when the node is not marked *NotAllowed.
            dr["选择"] = !CommonFunction.ConvertToBool(_jnode.entity.GetPropVal("*NotAllowed"));
            dr["keyid"] = _jnode.entity.GetKeyString();
            // Rows are linked through keyid and parentkeyid; root rows carry null as parent key.
            dr["parentkeyid"] = _parentRow == null ? null : _parentRow["keyid"];
            _dt.Rows.Add(dr);

            foreach (BritezaGraphNode child in _jnode.children)
            {
                _RecursiveFillData(child, dr, _dt, _lstConfig);
            }
        }

        /// <summary>
        /// Returns the ids of the documents directly bound to the parent folder or part; an unknown
        /// parent type or an empty result throws rather than returning an empty set.
        /// </summary>
        private HashSet<long> _GetAllOriginalDoc()
        {
            if (m_jnodeParent == null)
            {
                throw new ITMException(emErrorCodeLevel.Debug, "数据异常，缺少父对象，请联系开发人员！");
            }

            IList<BritezaGraphNode> lstJnode = null;

            if (m_jnodeParent.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                lstJnode = PdmWebDRFolderMgr.FolderGetDocument3D(m_jnodeParent.entity.id, "");
            }
            else if (m_jnodeParent.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                lstJnode = PdmWebDRPartMgr.PartGet3DDocument(m_jnodeParent.entity.id, 0L, "");
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.Debug, "父对象类型[" + m_jnodeParent.entity.type + "]异常，不是支持的数据类型，请联系开发人员！");
            }
            if (lstJnode == null || lstJnode.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.User, "数据异常，请刷新后重试！");
            }

            // Nodes whose relation is flagged as reference are excluded, so only original
            // documents are allowed.
            return new HashSet<long>(lstJnode.Where(o => !o.relation.GetBoolPropVal("reference")).Select(o => o.entity.id).Distinct());
        }

        /// <summary>
        /// Rows without a graph node in 绑定对象 are skipped; each checked row adds a new node built
        /// from the bound one.
        /// </summary>
        private void btnEnter_Click(object sender, EventArgs e)
        {
            foreach (DataRow dr in ((ultraTree.DataSource as DataTable).Rows))
            {
                BritezaGraphNode jnode = dr["绑定对象"] as BritezaGraphNode;
                if (jnode != null)
                {
                    if (CommonFunction.ConvertToBool(dr["选择"].ToString()))
                    {
                        LstDocCheckOut.Add(new BritezaGraphNode(jnode));
                    }
                }
            }

            // If no radio button is checked, CheckOperate keeps its previous value.
            if (rbDefaultOpen.Checked)
            {
                CheckOperate = emCheckOperate.出库打开;
            }
            else if (rbDownloadNoOpen.Checked)
            {
                CheckOperate = emCheckOperate.出库不打开_下载;
            }
            else if (rbNoDownloadNoOpen.Checked)
            {
                CheckOperate = emCheckOperate.出库不打开_不下载;
            }
            // Only whether the open mode was chosen is remembered; Load reads it back on the next
            // opening.
            LocalCacheHelper.AddLocalCache("FormCheckOut_Open", rbDefaultOpen.Checked.ToString(), true);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Only top-level rows react; on OK from the reason dialog, every configured cell of the
        /// row is refilled from the node that dialog returns.
        /// </summary>
        private void ultraTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTreeNode node = ultraTree.GetNodeFromPoint(e.Location);
                if (node == null)
                {
                    return;
                }

                if (node.Level == 0)//3D文档
                {
                    if (node.Cells["绑定对象"].Value == null || !(node.Cells["绑定对象"].Value is BritezaGraphNode))
                    {
                        throw new ITMException(emErrorCodeLevel.Debug, "绑定数据异常！");
                    }
                    BritezaGraphNode jnodeT = node.Cells["绑定对象"].Value as BritezaGraphNode;
                    FormCheckOutInReason form = new FormCheckOutInReason(jnodeT);
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        foreach (XmlConfigColumnItem item in ultraTree.GetConfigReport().GetListConfigReport())
                        {
                            node.Cells[item.m_strDisplayName].Value = item.GetObjLinkVal(form.JnodeResult);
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
        /// Reacts only to clicks on a checkbox element of a row that carries a graph node.
        /// </summary>
        private void ultraTree_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                UIElement uiele = ultraTree.UIElement.ElementFromPoint(e.Location);

                if (uiele == null || (!(uiele is CheckEditorCheckBoxUIElement) && !(uiele is CheckIndicatorUIElement)))
                {
                    return;
                }

                UltraTreeNode node3;
                node3 = ultraTree.GetNodeFromPoint(e.Location);
                if (node3 == null || node3.Cells["选择"] == null || node3.Cells["绑定对象"] == null || !(node3.Cells["绑定对象"].Value is BritezaGraphNode))
                {
                    return;
                }
                BritezaGraphNode jnodeTag3 = node3.Cells["绑定对象"].Value as BritezaGraphNode;
                m_jobjSelect = jnodeTag3.entity;
                // The context menu is assigned only here, so it is available after a checkbox has
                // been clicked.
                this.ultraTree.ContextMenuStrip = this.contextMenuStrip1;

                // A disallowed node is still remembered for the context menu, but its checkbox is
                // not toggled.
                if (CommonFunction.ConvertToBool(jnodeTag3.entity.GetPropVal("*NotAllowed")))
                {
                    return;
                }
                // Toggled by hand; the cast expects the 选择 cell to hold a bool.
                node3.Cells["选择"].Value = !(bool)node3.Cells["选择"].Value;
                _ModelAndDrwCheck(node3, jnodeTag3);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// A Sw_1 node copies its state to its direct Sw_2 children that are allowed, skipping
        /// deeper levels; for a model with two drawings, one disallowed, checking the model checks
        /// only the allowed drawing.
        /// </summary>
        private void _ModelAndDrwCheck(UltraTreeNode node, BritezaGraphNode _jnodeTag)
        {
            if (_jnodeTag.entity.GetPropVal("filetype_3d").Equals("Sw_1", StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (UltraTreeNode nd in node.Nodes)
                {
                    BritezaGraphNode jnodeT = nd.Cells["绑定对象"].Value as BritezaGraphNode;
                    if (CommonFunction.ConvertToBool(jnodeT.entity.GetPropVal("*NotAllowed")))
                    {
                        continue;
                    }
                    if (jnodeT.entity.GetPropVal("filetype_3d").Equals("Sw_2", StringComparison.CurrentCultureIgnoreCase))
                    {
                        nd.Cells["选择"].Value = node.Cells["选择"].Value;
                    }
                }
            }
            // A Sw_2 node pushes its state up to its parent, so checking or unchecking a drawing
            // does the same to its model, unless the model is disallowed.
            if (_jnodeTag.entity.GetPropVal("filetype_3d").Equals("Sw_2", StringComparison.CurrentCultureIgnoreCase))
            {
                if (CommonFunction.ConvertToBool(_jnodeTag.entity.GetPropVal("*NotAllowed")))
                {
                    return;
                }
                // A drawing at the top level has no parent to update.
                if (node.Parent == null || CommonFunction.ConvertToBool((node.Parent.Cells["绑定对象"].Value as BritezaGraphNode).entity.GetPropVal("*NotAllowed")))
                {
                    return;
                }
                node.Parent.Cells["选择"].Value = (bool)node.Cells["选择"].Value;
            }
        }

        /// <summary>
        /// Puts the entity icon in the first visible column other than 选择; the loop assumes cell
        /// indexes match the columns of the first column set.
        /// </summary>
        private void ultraTree_InitializeDataNode(object sender, InitializeDataNodeEventArgs e)
        {
            try
            {
                UltraTreeNode node = e.Node;
                if (node.Cells["绑定对象"].Value is BritezaGraphNode)
                {
                    BritezaGraphNode jnodeT = node.Cells["绑定对象"].Value as BritezaGraphNode;
                    for (int i = 0; i < node.Cells.Count; i++)
                    {
                        if (ultraTree.ColumnSettings.ColumnSets[0].Columns[i].Visible && !(ultraTree.ColumnSettings.ColumnSets[0].Columns[i].Key.Equals("选择")))
                        {
                            node.Cells[i].Appearance.Image = new BritezaObjectRef(jnodeT.entity).GetImage(emImageSize.emImageMid);
                            break;
                        }
                    }
                }
                // Expanded is set only on nodes that have no child nodes at the moment they are
                // initialized.
                if (node.Nodes.Count == 0)
                {
                    node.Expanded = true;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Flattens every node of every graph, passes them to the validation delegate, and removes
        /// from the allowed set the ids of returned nodes that carry *NotAllowed.
        /// </summary>
        private void _Validate(IList<BritezaGraphNode> _lstTemp, HashSet<long> _hsAllowID)
        {
            List<BritezaGraphNode> lstAll = new List<BritezaGraphNode>();
            foreach (BritezaGraphNode jnode in _lstTemp)
            {
                lstAll.AddRange(jnode.GetAllNodes());
            }

            m_validate(lstAll).Where(o => o.entity.GetBoolPropVal("*NotAllowed")).Select(o => o.entity.id).ToList().ForEach(o =>
            {
                _hsAllowID.Remove(o);
            });
        }

        /// <summary>
        /// Does nothing until a checkbox has been clicked, because m_jobjSelect is set only in the
        /// click handler.
        /// </summary>
        private void 打开出库路径ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_jobjSelect == null)
                {
                    return;
                }
                FileHelper.OpenFolderAndSelectFile(m_jobjSelect.GetPropVal("*CheckoutPathFile*"));
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
