/*
 * Shows documents to be checked out as a tree and returns the ones the user keeps, plus whether to
 * open them afterwards. A constructor stores the root nodes and binds the tree to its report
 * config. Load expands each root with the documents from DocumentGet_DrawingModel and their
 * children, then _FillData validates the list and writes rows linked by keyid and parentkeyid.
 * Clicks toggle 选择, and a double-click on a root edits it through FormCheckOutInReason. On OK,
 * btnEnter_Click builds LstDocCheckOut and WillOpen for the caller to read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.Configuration;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.CommonUI
{
    public partial class FormCheckOut3D : BritezaForm
    {
        #region 构造函数

        /// <summary>
        /// Leaves m_bOpen null, so Load shows the radio buttons and takes the default from the
        /// local cache.
        /// </summary>
        public FormCheckOut3D(IList<BritezaGraphNode> _lstJnode)
        {
            this.InitializeComponent();
            m_lstDoc = _lstJnode;
            _InitControl();
        }

        /// <summary>
        /// Fixes the open choice from _bOpen. Because m_bOpen then has a value, Load neither resets
        /// the radio buttons nor reads the cache.
        /// </summary>
        public FormCheckOut3D(IList<BritezaGraphNode> _lstJnode, Boolean _bOpen)
        {
            this.InitializeComponent();
            m_lstDoc = _lstJnode;

            m_bOpen = _bOpen;

            //外部调用时，不要求配置默认选项
            rbDefaultOpen.Checked = _bOpen;
            rbDoNothing.Checked = !_bOpen;
            // The hidden buttons stay checked, so btnEnter_Click still reads the passed value into
            // WillOpen.
            rbDefaultOpen.Visible = false;
            rbDoNothing.Visible = false;
            _InitControl();
        }
        
        #endregion

        #region 控件初始化
        /// <summary>
        /// 控件初始化
        /// </summary>
        private void _InitControl()
        {
            // Must run before the next two lines, since the DataSource and column list only exist
            // after Initialize. Every fill method depends on both fields.
            ultraTree.Initialize("PDM_文档出库.xml", "", true);
            m_dataTable = this.ultraTree.DataSource as DataTable;
            m_lstColumnCfg = ultraTree.GetConfigReport().GetListConfigReport();
        }
        #endregion

        #region 全局变量

        #region 成员变量

        /// <summary>
        /// Null means the user picks the open choice; a value means the caller fixed it.
        /// </summary>
        private Boolean? m_bOpen;
        private IList<BritezaGraphNode> m_lstDoc;            //要出库的文档
        private DataTable m_dataTable;
        private IList<XmlConfigColumnItem> m_lstColumnCfg;
        /// <summary>
        /// Created on first use by LstDocCheckOut and appended to on each OK click.
        /// </summary>
        private IList<BritezaGraphNode> m_lstDocCheckout;                       //检出文档信息

        #endregion

        #region 属性


        public IList<BritezaGraphNode> LstDocCheckOut { get { if (m_lstDocCheckout == null) m_lstDocCheckout = new List<BritezaGraphNode>(); return m_lstDocCheckout; } }
        /// <summary>
        /// Stays true unless OK is pressed, so after Cancel it still reads true.
        /// </summary>
        private Boolean m_willOpen = true;
        public Boolean WillOpen 
        {
            get { return m_willOpen; }
        }

        #endregion
        #endregion

        #region Form事件

        private void FormCheckOut3D_Load(object sender, EventArgs e)
        {
            try
            {
                //默认选择出库后打开
                if (!m_bOpen.HasValue)
                {
                    rbDefaultOpen.Checked = true;
                }
                if (m_lstDoc == null)
                {
                    return;
                }
                // Only a cached "False" (any case) switches to not opening; any other cached text
                // keeps 出库后打开 checked.
                if (!m_bOpen.HasValue && LocalCacheHelper.GetLocalCache("FormCheckOut_Open").Equals("False", StringComparison.CurrentCultureIgnoreCase))
                {
                    rbDoNothing.Checked = true;
                }

                //获得翻图的图纸
                IList<BritezaGraphNode> lstDoc_new = new List<BritezaGraphNode>();
                // Example: root A for which DocumentGet_DrawingModel returns B and C. B and C each
                // receive their own DocumentGet children, and A is replaced by a new node built
                // from A with B and C appended. A root with no related documents is kept as is.
                foreach (BritezaGraphNode jnode in m_lstDoc)
                {
                    IList<BritezaGraphNode> lstRelDoc = PdmWebDRDocumentMgr.DocumentGet_DrawingModel(jnode.entity, true);
                    if (lstRelDoc.Count > 0)
                    {
                        foreach (BritezaGraphNode jnodeRel in lstRelDoc)
                        {
                            IList<BritezaGraphNode> lstChild = PdmWebDRDocumentMgr.DocumentGet(jnodeRel.entity.id, jnodeRel.entity.type, true);
                            jnodeRel.children.AddRange(lstChild);
                        }
                        //插入到一个新的节点中
                        BritezaGraphNode _newJnode = new BritezaGraphNode(jnode);
                        _newJnode.children.AddRange(lstRelDoc);
                        lstDoc_new.Add(_newJnode);
                    }
                    else
                    {
                        lstDoc_new.Add(jnode);
                    }
                }
                // The expanded list replaces the one passed to the constructor.
                m_lstDoc = lstDoc_new;

                _FillData(m_lstDoc);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
        #endregion

        #region 自定义函数
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="_lstDoc"></param>
        private void _FillData(IList<BritezaGraphNode> _lstDoc)
        {
            // The validated list becomes m_lstDoc. Rows are built from it, so the *NotAllowed
            // values read below come from this result.
            m_lstDoc = PdmWebDRDocumentLifeStateMgr.DocumentValidateCheckout(_lstDoc);
            // Clearing first means a repeated fill does not duplicate rows.
            m_dataTable.Clear();
            foreach (BritezaGraphNode jnode in m_lstDoc)
            {
                //设置默认检出路径
                var pdmRef = new PdmDocumentRevRef(jnode.entity);
                // Set before the row is built, so any column reading this property sees the
                // default path.
                jnode.entity.SetPropVal("*CheckoutPathFile*", pdmRef.GetDefaultCheckOutPath());

                DataRow row = m_dataTable.NewRow();
                foreach (XmlConfigColumnItem item in m_lstColumnCfg)
                {
                    // 选择 starts checked unless the node is flagged *NotAllowed.
                    if (item.m_strDisplayName.Equals("选择"))
                    {
                        row[item.m_strDisplayName] = !CommonFunction.ConvertToBool(jnode.entity.GetPropVal("*NotAllowed"));
                    }
                    else
                    {
                        row[item.m_strDisplayName] = item.GetObjLinkVal(jnode);
                    }
                }

                // A root's key is just its entity key. The null parentkeyid makes it a top-level
                // row.
                String strObjKeyId = jnode.entity.GetKeyString();
                row["keyid"] = strObjKeyId;
                row["parentkeyid"] = null;
                m_dataTable.Rows.Add(row);

                foreach (BritezaGraphNode jnodeChild in jnode.children)
                {
                    _RecurseFillData(jnodeChild, strObjKeyId);
                }

            }

            //层级结构展开
            ultraTree.ExpandAll();
        }


        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="_jnode">当前导航节点</param>
        private void _RecurseFillData(BritezaGraphNode _jnode, String _parentKey)
        {
            DataRow row = m_dataTable.NewRow();
            foreach (XmlConfigColumnItem item in m_lstColumnCfg)
            {
                if (item.m_strDisplayName.Equals("选择"))
                {
                    row[item.m_strDisplayName] = !CommonFunction.ConvertToBool(_jnode.entity.GetPropVal("*NotAllowed"));
                }
                else
                {
                    row[item.m_strDisplayName] = item.GetObjLinkVal(_jnode);
                }
            }
            // Keys carry the whole path. For example, root "K1" gives child "K1|K2" and grandchild
            // "K1|K2|K3", so the same document under two parents gets two distinct keys.
            String strObjKeyId = _parentKey + "|" + _jnode.entity.GetKeyString();
            row["keyid"] = strObjKeyId;
            row["parentkeyid"] = _parentKey;
            m_dataTable.Rows.Add(row);

            foreach (BritezaGraphNode jnodeChild in _jnode.children)
            {
                _RecurseFillData(jnodeChild, strObjKeyId);
            }
        }
        #endregion

        #region Control事件

        private void btnEnter_Click(object sender, EventArgs e)
        {

            IList<DataRow> lstDocRow = new List<DataRow>();
            foreach (DataRow row in m_dataTable.Rows)
            {
                // A root row has no parent key. A null stored in a DataRow reads back as DBNull,
                // so "as string" yields null and IsNullOrEmpty matches it. Roots are returned
                // whatever their 选择 cell holds, unless validation flagged them *NotAllowed.
                if (row["parentkeyid"] == null || String.IsNullOrEmpty(row["parentkeyid"] as string))
                {
                    lstDocRow.Add(row);

                    // GetChildRows needs a "PartPartLink" relation on this table's DataSet;
                    // without one, ADO.NET throws ArgumentException.
                    BritezaGraphNode jnodeRow = row["绑定对象"] as BritezaGraphNode;
                    if (jnodeRow != null && !CommonFunction.ConvertToBool(jnodeRow.entity.GetPropVal("*NotAllowed")))
                    {
                        // Copies, not the table's nodes, go into LstDocCheckOut. Selected
                        // descendants are attached to this copy.
                        BritezaGraphNode jnodeCopy = new BritezaGraphNode(jnodeRow);
                        LstDocCheckOut.Add(jnodeCopy);
                        foreach (DataRow row1 in row.GetChildRows("PartPartLink"))
                        {
                            _RecurseCheckoutInfo(row1, jnodeCopy);
                        }
                    }
                }
            }

            // When the form was built with a fixed _bOpen, the hidden radio button still holds
            // that value. The cache below is written in that case too.
            m_willOpen = rbDefaultOpen.Checked;
            // Saved so that the next dialog opened without a fixed choice starts from the same
            // option.
            LocalCacheHelper.AddLocalCache("FormCheckOut_Open", rbDefaultOpen.Checked.ToString(), true);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Leaves LstDocCheckOut and WillOpen untouched.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        
        /// <summary>
        /// 递归获得检出的文档数据
        /// </summary>
        /// <param name="_row"></param>
        /// <param name="_jnodeParent"></param>
        private void _RecurseCheckoutInfo(DataRow _row, BritezaGraphNode _jnodeParent)
        {
            BritezaGraphNode nodeRow = _row["绑定对象"] as BritezaGraphNode;
            // An unchecked row prunes its whole subtree. For example, if B is unchecked, B's child
            // C is skipped even when C is checked, because recursion never reaches it.
            if (nodeRow != null && (Boolean)_row["选择"])
            {
                BritezaGraphNode jnodeCopy = new BritezaGraphNode(nodeRow);
                _jnodeParent.AddChildNode(jnodeCopy);
                foreach (DataRow row1 in _row.GetChildRows("PartPartLink"))
                {
                    _RecurseCheckoutInfo(row1, jnodeCopy);
                }
            }
        }

        #endregion

        #region 示图事件
        private void ultraTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTreeNode node = ultraTree.GetNodeFromPoint(e.Location);
                // Only top-level rows can be edited this way; child rows ignore double-clicks.
                if (node != null && node.Level == 0)
                {
                    if (node.Cells["绑定对象"].Value == null ||
                        !(node.Cells["绑定对象"].Value is BritezaGraphNode))
                    {
                        throw new ITMException(emErrorCodeLevel.DeveloperDefineCodeMsg, "绑定数据异常！");
                    }
                    FormCheckOutInReason form = new FormCheckOutInReason(node.Cells["绑定对象"].Value as BritezaGraphNode);
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // On OK, every configured column of the row is rewritten from
                        // form.JnodeResult, so the row then shows the returned node's values.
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

        private void ultraTree_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                UltraTreeNode node = ultraTree.GetNodeFromPoint(e.Location);
                // A click anywhere on a row toggles its 选择 cell, unless the bound node is flagged
                // *NotAllowed. In that case the cell keeps the false value _FillData gave it.
                if (node != null
                    && node.Cells["选择"] != null
                    && node.Cells["绑定对象"] != null
                    && node.Cells["绑定对象"].Value is BritezaGraphNode
                    && !CommonFunction.ConvertToBool((node.Cells["绑定对象"].Value as BritezaGraphNode).entity.GetPropVal("*NotAllowed")))
                {
                    // Flips the current value. For a root the result has no effect on OK, because
                    // btnEnter_Click takes roots by the *NotAllowed flag alone.
                    node.Cells["选择"].Value = !(Boolean)node.Cells["选择"].Value;
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        #endregion

    }
}
