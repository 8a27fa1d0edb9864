using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.BusinessModule
{
    /// <summary>
    /// 零件定位：列出零件在各产品 BOM 版本中的位置（每条一行：路径 产品->零件->…->本零件、产品、BOM版本、数量）。
    /// 产品结构树查询定位到零件时以对话框打开（_bShowAsDialog 为 true，自己加载数据）；双击一行即在产品结构树
    /// （_frmOwner）中定位到该位置并关闭。行的数据与 FormObjectUIReference_DocAll 的“图纸所属零件定位”相同。
    /// 也是零件的对象页（SysObjectUICfg “零件定位”，无参构造）：在产品结构树中双击定位到所在的树。
    /// </summary>
    public class FormObjectUIReference_Part : FormObjectUIBase
    {
        private bool m_bShowAsDialog;
        private Form m_frmOwner;
        private BritezaUltraGrid ultraGrid;
        private Label lbTip;
        private IList<BritezaGraphNode> m_lstDataShow = new List<BritezaGraphNode>();

        /// <summary>对象页（由配置行反射创建）</summary>
        public FormObjectUIReference_Part() : this(false, null)
        {
        }

        /// <param name="_bShowAsDialog">单独作为对话框显示（加载时自己取数据，定位后关闭）</param>
        /// <param name="_frmOwner">打开它的窗口；为产品结构树时双击可定位</param>
        public FormObjectUIReference_Part(bool _bShowAsDialog, Form _frmOwner)
        {
            m_bShowAsDialog = _bShowAsDialog;
            m_frmOwner = _frmOwner;
            Text = "零件定位";
            ClientSize = new Size(760, 360);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            ultraGrid = new BritezaUltraGrid { Dock = DockStyle.Fill };
            ultraGrid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            ultraGrid.DisplayLayout.Override.SelectTypeRow = SelectType.Single;
            ultraGrid.DoubleClickRow += _UltraGrid_DoubleClickRow;
            lbTip = new Label { Dock = DockStyle.Bottom, Height = 24, TextAlign = ContentAlignment.MiddleLeft, ForeColor = Color.DimGray,
                Text = _frmOwner is FormProductMainTree ? "双击一行，在产品结构树中定位到该位置" : "" };
            Controls.Add(ultraGrid);
            Controls.Add(lbTip);

            SetSupportContextMenu(!_bShowAsDialog);
            Load += _FormLoad;
        }

        private void _FormLoad(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            try
            {
                ultraGrid.InitialGrid("PDM_对象界面_全文档_借用件查看_零件定位.xml", "", "", true, true);
                if (m_bShowAsDialog)
                {
                    RefreshShow();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        #region 重写基类方法
        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
            if (!m_nodeData.entity.type.Equals("PlmPart", StringComparison.CurrentCultureIgnoreCase))
            {
                throw new Exception("零件定位只能在零件上打开！");
            }
            m_lstDataShow = _GeneralPartRefInfo(m_nodeData.entity.id);
        }

        protected override void Virtual_RefreshOnlyUI()
        {
            ultraGrid.FillDataTable(m_lstDataShow, true);
            if (m_bShowAsDialog && m_lstDataShow.Count == 0)
            {
                lbTip.Text = "零件没有用在任何产品的BOM中";
            }
        }
        #endregion

        /// <summary>
        /// 零件的位置（服务器给出的每条路径：[0] BOM版本、[1] 产品、…、零件）→ 显示行：path、PathKeyString（从产品起）、
        /// *currentSN、SysSnapshot__*、Link__*（零件所在的 BOM 行）、PlmProduct__*，与 FormObjectUIReference_DocAll 相同
        /// </summary>
        private IList<BritezaGraphNode> _GeneralPartRefInfo(long _lPartID)
        {
            List<BritezaGraphNode> lstDataShow = new List<BritezaGraphNode>();
            foreach (IList<BritezaGraphNode> lst in PdmWebDRPartMgr.PartGetReferenceInfo(_lPartID))
            {
                if (lst.Count < 3)
                {
                    continue;
                }
                BritezaGraphNode nodeData = new BritezaGraphNode { entity = new BritezaObject(0, "*PdmPartReference") };
                List<string> lstLabel = new List<string>();
                List<string> lstKey = new List<string>();
                for (int i = 1; i < lst.Count; i++)
                {
                    bool bProduct = lst[i].entity.type.Equals("PlmProduct", StringComparison.CurrentCultureIgnoreCase);
                    lstLabel.Add((bProduct ? "【产品】" : "【零件】") + new BritezaObjectRef(lst[i].entity).GetLabel());
                    lstKey.Add(lst[i].entity.GetKeyString());
                }
                nodeData.entity.SetPropVal("path", string.Join("->", lstLabel));
                nodeData.entity.SetPropVal("PathKeyString", string.Join("^", lstKey));
                nodeData.entity.SetPropVal("*currentSN", lst[0].entity.id.ToString());
                foreach (KeyValuePair<string, string> kvp in lst[0].entity.properties)
                {
                    nodeData.entity.SetPropVal("SysSnapshot__" + kvp.Key, kvp.Value);
                }
                // 每个节点的 relation 是到下一个节点的关系：倒数第二个节点上的是本零件所在的 BOM 行
                if (lst[lst.Count - 2].relation != null)
                {
                    foreach (KeyValuePair<string, string> kvp in lst[lst.Count - 2].relation.properties)
                    {
                        nodeData.entity.SetPropVal("Link__" + kvp.Key, kvp.Value);
                    }
                }
                foreach (KeyValuePair<string, string> kvp in lst[1].entity.properties)
                {
                    nodeData.entity.SetPropVal("PlmProduct__" + kvp.Key, kvp.Value);
                }
                nodeData.entity.SetLongPropVal("Part_OBJID", _lPartID);
                lstDataShow.Add(nodeData);
            }
            return lstDataShow;
        }

        private void _UltraGrid_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            try
            {
                // 对象页没有传入窗口：取所在的产品结构树
                Control ctlOwner = m_frmOwner ?? Parent;
                while (ctlOwner != null && !(ctlOwner is FormProductMainTree))
                {
                    ctlOwner = ctlOwner.Parent;
                }
                FormProductMainTree frmPrdTree = ctlOwner as FormProductMainTree;
                BritezaGraphNode nodeData = e.Row == null ? null : e.Row.Cells["绑定对象"].Value as BritezaGraphNode;
                if (frmPrdTree == null || nodeData == null)
                {
                    return;
                }
                PdmPartLocationHelper.LocationPartInProductTree(nodeData.entity, frmPrdTree);
                if (m_bShowAsDialog)
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }
    }
}
