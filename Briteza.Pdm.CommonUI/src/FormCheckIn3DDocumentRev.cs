/*
 * Runs a modal check-in dialog for 3D documents under a folder or part. The constructor receives
 * the parent node, the documents to check in and a validation delegate. Load builds an allowed set
 * from the parent's non-reference 3D documents, fetches each document's tree for download, flags
 * every node with *NotAllowed and fills the tree grid with allowed rows preselected. Clicks toggle
 * rows, and toggling an Sw_1 row or an Sw_2 row carries the state between parent and child. On
 * confirm, copies of the selected rows' nodes are appended to LstDocCheckin along with the reason
 * and options, and the dialog returns Yes for the caller to read them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Briteza.Base.DataHandler;
using Briteza.Base.Global;
using Briteza.Base.SecDevControl;
using System.Windows.Forms;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.Configuration;
using Briteza.Base.Object;
using Briteza.Pdm.Assistant;
using Briteza.Base.FormsEx;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormCheckIn3DDocumentRev : BritezaForm
    {
        /// <summary>
        /// Documents passed in by the caller; only their entity ids are used, to fetch fresh trees
        /// in Load.
        /// </summary>
        private IList<BritezaGraphNode> m_lstDoc;

        /// <summary>
        /// Folder or part whose 3D documents decide which ids may be checked in; any other entity
        /// type makes Load report an error.
        /// </summary>
        private BritezaGraphNode m_jnodeParent;

        private IList<BritezaGraphNode> m_lstDocCheckin;

        /// <summary>
        /// Caller-supplied check that returns nodes, some flagged *NotAllowed; a null delegate
        /// makes Load report an error and leave the grid empty.
        /// </summary>
        private Delegate_ValidateChickin m_validate;

        /// <summary>
        /// 待入库的3D文件
        /// </summary>
        public IList<BritezaGraphNode> LstDocCheckin
        {
            get
            {
                // Created on first read, so callers never get null, even after a cancel;
                // btnSure_Click appends to this same list.
                if (m_lstDocCheckin == null)
                {
                    m_lstDocCheckin = new List<BritezaGraphNode>();
                }
                return m_lstDocCheckin;
            }
        }
        /// <summary>
        /// Trimmed text of the reason box, set only when the dialog is confirmed.
        /// </summary>
        public string CheckInReason { get; set; }

        /// <summary>
        /// 重新提取属性
        /// </summary>
        public bool ReExtract { get; private set; } = true;

        /// <summary>
        /// 相容升版
        /// </summary>
        public bool IsSameUpdate { get; private set; } = true;

        public FormCheckIn3DDocumentRev(BritezaGraphNode _jnodeParent, IList<BritezaGraphNode> _lstJnode, Delegate_ValidateChickin _validateChickin)
        {
            InitializeComponent();
            m_jnodeParent = _jnodeParent;
            m_lstDoc = _lstJnode;

            // Nothing is loaded here; the grid is filled in Load from the ids of _lstJnode.
            _InitControl();
            m_validate = _validateChickin;
            // The user cannot toggle this box; Load forces it on, and confirm always reports
            // ReExtract as true.
            cbExtract.AutoCheck = false;
        }

        private void _InitControl()
        {
            ultraTree.Initialize("PDM_3D文档入库.xml", "", true);
        }

        private void FormCheckIn3D_Load(object sender, EventArgs e)
        {
            try
            {
                if (m_lstDoc == null)
                {
                    return;
                }

                cbExtract.Checked = true;
                // Restores the last choice that btnSure_Click saved under this cache key.
                cbIsSameUpdate.Checked = CommonFunction.ConvertToBool(LocalCacheHelper.GetLocalCache("FormCheckIn_IsSameUpdate"));

                // The allowed set must exist before validation, because _Validate removes rejected
                // ids from it and then flags each fetched node against it.
                HashSet<long> hsAllowDocID = _GetAllOriginalDoc();
                // Fresh trees are fetched by id instead of using the passed nodes; these trees are
                // what gets validated and shown.
                IList<BritezaGraphNode> lstTemp = PdmWebDRDocument3DMgr.Document3DBatchGetDocForDownload(m_lstDoc.Select(o => o.entity.id).ToList());
                _Validate(lstTemp, hsAllowDocID);

                _FillData(lstTemp);
                ultraTree.ExpandAll();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 获取父对象下的3D原始文件
        /// </summary>
        /// <returns></returns>
        private HashSet<long> _GetAllOriginalDoc()
        {
            // This check and the type check both throw, so Load shows the error and fills nothing.
            if (m_jnodeParent == null)
            {
                throw new ITMException(emErrorCodeLevel.SystemError, "数据异常，缺少父对象，请联系开发人员！");
            }

            IList<BritezaGraphNode> lstTemp = null;
            if (m_jnodeParent.entity.type.Equals("PdmFolder", StringComparison.CurrentCultureIgnoreCase))
            {
                lstTemp = PdmWebDRFolderMgr.FolderGetDocument3D(m_jnodeParent.entity.id);
            }
            else if (m_jnodeParent.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                lstTemp = PdmWebDRPartMgr.PartGet3DDocument(m_jnodeParent.entity.id);
            }
            else
            {
                throw new ITMException(emErrorCodeLevel.SystemError, "父对象类型[" + m_jnodeParent.entity.type + "]异常，不是支持的数据类型，请联系开发人员！");
            }

            // An empty result is treated as an error, not as an empty allowed set.
            if (lstTemp == null || lstTemp.Count == 0)
            {
                throw new ITMException(emErrorCodeLevel.Error, "数据异常，请刷新后重试！");
            }
            // Documents linked by a reference relation are left out, so they end up flagged not
            // allowed. Example: a parent holding 1 and 2 directly and 3 as a reference gives {1,
            // 2}.
            return new HashSet<long>(lstTemp.Where(o => !o.relation.GetBoolPropVal("reference")).Select(o => o.entity.id));
        }

        private void _FillData(IList<BritezaGraphNode> _lstJnode)
        {
            // Relies on ultraTree.Initialize having given the grid a DataTable; rows are cleared
            // first, so a null or empty list leaves an empty tree.
            DataTable dt = ultraTree.DataSource as DataTable;
            dt.Rows.Clear();
            if (_lstJnode == null || _lstJnode.Count == 0)
            {
                return;
            }

            List<XmlConfigColumnItem> lstConfig = ultraTree.GetConfigReport().GetListConfigReport();
            try
            {
                // Updates are suspended while rows are added; the finally block ends them if
                // filling throws before the normal EndUpdate.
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

        private void _RecursiveFillData(BritezaGraphNode _jnode, DataRow _parentRow, DataTable _dt, IList<XmlConfigColumnItem> _lstConfig)
        {
            // Rows are added depth first, parent before children, and parentkeyid holds the parent
            // row's keyid, which is how the flat table nests. Example: root A with children B and
            // C gives rows A (parent null), then B and C (parent A's key).
            DataRow row = _dt.NewRow();
            foreach (var config in _lstConfig)
            {
                row[config.m_strDisplayName] = config.GetObjLinkVal(_jnode);
            }
            row["选择"] = !_jnode.entity.GetPropVal("*NotAllowed").ConvertToBool();//许可状态下默认全选
            row["keyid"] = _jnode.entity.GetKeyString();
            row["parentkeyid"] = _parentRow == null ? null : _parentRow["keyid"];
            _dt.Rows.Add(row);
            foreach (BritezaGraphNode jnodeChild in _jnode.children)
            {
                _RecursiveFillData(jnodeChild, row, _dt, _lstConfig);
            }
        }

        private void btnSure_Click(object sender, EventArgs e)
        {
            try
            {
                // Answering No turns the option off before it is saved and returned.
                if (cbIsSameUpdate.Checked)
                {
                    if (MessageBox.Show("是否继续对未修改文件进行强制升版处理", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        cbIsSameUpdate.Checked = false;
                    }
                }

                // The table is flat, so selected rows at every level are collected whether or not
                // their ancestors are selected; rows without a bound node are skipped.
                foreach (DataRow rowChild in (ultraTree.DataSource as DataTable).Rows)
                {
                    BritezaGraphNode _jnodeTagTemp = rowChild["绑定对象"] as BritezaGraphNode;
                    if (_jnodeTagTemp != null && rowChild["选择"].ToString().ConvertToBool())
                    {
                        LstDocCheckin.Add(new BritezaGraphNode(_jnodeTagTemp));
                    }
                }

                // The value saved here, possibly cleared by the prompt, is what the next dialog
                // opens with.
                LocalCacheHelper.AddLocalCache("FormCheckIn_IsSameUpdate", cbIsSameUpdate.Checked.ToString(), true);
                this.ReExtract = true;//允许再提取
                this.IsSameUpdate = cbIsSameUpdate.Checked;
                this.CheckInReason = this.tbReason.Text.Trim();
                // Yes, not OK, is what signals confirmation to the caller.
                this.DialogResult = DialogResult.Yes;
                this.Close();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _RecurseCheckinInfo(DataRow _row, BritezaGraphNode _jnodeParent)
        {
            // Walks child rows through the PartPartLink relation and attaches a copy of each
            // selected row's node under the new parent; an unselected row stops the descent, so
            // its whole subtree is left out.
            var _jnodeTagTemp = _row["绑定对象"] as BritezaGraphNode;
            if (_jnodeTagTemp != null && (bool)_row["选择"])
            {
                //复制
                BritezaGraphNode jnodeNew = new BritezaGraphNode(_jnodeTagTemp);
                _jnodeParent.AddChildNode(jnodeNew);
                foreach (var rowChild in _row.GetChildRows("PartPartLink"))
                {
                    _RecurseCheckinInfo(rowChild, jnodeNew);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void ultraTree_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Only clicks on the check box element act; clicks elsewhere on the row leave the
                // selection as it is.
                UIElement eleTemp = ultraTree.UIElement.ElementFromPoint(e.Location);
                if (eleTemp == null || !(eleTemp is CheckEditorCheckBoxUIElement || eleTemp is CheckIndicatorUIElement))
                {
                    return;
                }

                UltraTreeNode node = ultraTree.GetNodeFromPoint(e.Location);
                if (node != null && node.Cells["选择"] != null && node.Cells["绑定对象"] != null && node.Cells["绑定对象"].Value is BritezaGraphNode)
                {
                    BritezaGraphNode jnode = node.Cells["绑定对象"].Value as BritezaGraphNode;
                    // Rows flagged not allowed keep their value, which was set to false when the
                    // table was filled.
                    if (!jnode.entity.GetPropVal("*NotAllowed").ConvertToBool())
                    {
                        node.Cells["选择"].Value = !(bool)node.Cells["选择"].Value;
                        _ModelAndDrwCheck(node, jnode);
                    }
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void _ModelAndDrwCheck(UltraTreeNode node, BritezaGraphNode _jnodeTag)
        {
            // Example: unchecking an allowed Sw_1 row unchecks each allowed Sw_2 child below it,
            // while not allowed children keep their value.
            if (_jnodeTag.entity.GetPropVal("filetype_3d").Equals("Sw_1", StringComparison.CurrentCultureIgnoreCase))
            {
                foreach (var childT in node.Nodes)
                {
                    var jchild = childT.Cells["绑定对象"].Value as BritezaGraphNode;
                    if (!jchild.entity.GetPropVal("*NotAllowed").ConvertToBool() && jchild.entity.GetPropVal("filetype_3d").Equals("Sw_2", StringComparison.CurrentCultureIgnoreCase))
                    {
                        childT.Cells["选择"].Value = node.Cells["选择"].Value;
                    }
                }
            }
            // When an allowed drawing is toggled, its parent row takes the drawing's state,
            // unless the parent is flagged not allowed.
            if (_jnodeTag.entity.GetPropVal("filetype_3d").Equals("Sw_2", StringComparison.CurrentCultureIgnoreCase) && !_jnodeTag.entity.GetPropVal("*NotAllowed").ConvertToBool())
            {
                // A parent row with no bound node counts as allowed here.
                if (node.Parent != null && !((node.Parent.Cells["绑定对象"].Value as BritezaGraphNode)?.entity.GetPropVal("*NotAllowed").ConvertToBool() ?? false))
                {
                    node.Parent.Cells["选择"].Value = (bool)node.Cells["选择"].Value;
                }
            }
        }

        private void ultraTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTreeNode node = ultraTree.GetNodeFromPoint(e.Location);
                // Only top-level rows open the reason dialog.
                if (node != null && node.Level == 0)//双击
                {
                    if (node.Cells["绑定对象"].Value == null || !(node.Cells["绑定对象"].Value is BritezaGraphNode))
                    {
                        throw new ITMException(emErrorCodeLevel.SystemError, "绑定数据异常！");
                    }
                    else
                    {
                        FormCheckOutInReason frm = new FormCheckOutInReason(node.Cells["绑定对象"].Value as BritezaGraphNode);
                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            // After OK, every configured column of the row is rewritten from the
                            // node the dialog returns.
                            foreach (var config in ultraTree.GetConfigReport().GetListConfigReport())
                            {
                                node.Cells[config.m_strDisplayName].Value = config.GetObjLinkVal(frm.JnodeResult);
                            }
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
        /// _hsAllowID  本身是允许签入的对象
        /// </summary>
        /// <param name="_lstTemp"></param>
        /// <param name="_hsAllowID"></param>
        private void _Validate(IList<BritezaGraphNode> _lstTemp, HashSet<long> _hsAllowID)
        {
            // Without the delegate no node is flagged, and Load stops before filling the grid.
            if (m_validate == null)
            {
                throw new ITMException(emErrorCodeLevel.SystemError, "未配置检验方法，请联系开发人员！");
            }

            List<BritezaGraphNode> lstNode = new List<BritezaGraphNode>();
            foreach (var item in _lstTemp)
            {
                // The delegate sees every node of every fetched tree, not only the roots.
                lstNode.AddRange(item.GetAllNodes());
            }

            // Ids of nodes the delegate flagged are removed from the caller's set, so the loop
            // below marks them too. Example: allowed {1, 2} with 2 flagged becomes {1}.
            m_validate(lstNode).Where(o => o.entity.GetBoolPropVal("*NotAllowed")).Select(o => o.entity.id).ToList().ForEach(o => _hsAllowID.Remove(o));

            // Every node, roots included, gets its flag written here. If an
            // id is in the set, the node may be checked in; any id outside it, including one that
            // was never a direct document of the parent, is marked not allowed.
            foreach (var item in _lstTemp)
            {
                foreach (var jnode in item.GetAllNodes())
                {
                    jnode.entity.SetBoolPropVal("*NotAllowed", !_hsAllowID.Contains(jnode.entity.id));
                }
            }
        }
    }
}
