/*
 * Shows the structure of the current 3D document as a tree. The data-refresh override fetches the
 * whole hierarchy by entity id as a single root node into m_jnodeStructure. The UI-refresh
 * override wraps that root in a one-item list and fills the tree with it, and the Load handler
 * sets up the tree's columns from an XML layout file. As each tree node is initialised, the node's
 * entity icon goes into its first visible column, and nodes without children are marked expanded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.BusinessModule
{
    public class FormObjectUI3DStructure_Document3D : FormObjectUIBase
    {
        /// <summary>
        /// Tree column layout file passed to Initialize in _InitControl.
        /// </summary>
        private const string m_strXmlCfg = "PDM_对象界面_3D文档_文档结构.xml";

        #region 变量

        /// <summary>
        /// Root of the fetched hierarchy; it stays null until _InitData succeeds, and while it is
        /// null _FillData does nothing.
        /// </summary>
        BritezaGraphNode m_jnodeStructure = null;

        #endregion

        public FormObjectUI3DStructure_Document3D()
        {
            InitializeComponent();
        }

        #region 继承自基类FormObjectUIBase

        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, System.Threading.CancellationToken _tokenCancel)
        {
            _InitData();
        }
        protected override void Virtual_RefreshOnlyUI()
        {
            _FillData();
        }
        protected override void Virtual_RefreshShow_Memory() { }
        protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData) { }
        protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData) { }
        /// <summary>
        /// Show a wait indicator during refresh without allowing cancellation.
        /// </summary>
        protected override void Virtual_SetConfigBeforeShow(out bool _bUseWaiter, out bool _bCanCancelWaiter)
        {
            _bUseWaiter = true;
            _bCanCancelWaiter = false;
        }

        #endregion

        #region 方法

        private void _InitControl()
        {
            ultraTree.Initialize(m_strXmlCfg, "", true);
        }

        private void _InitData()
        {
            #region 参数验证

            // A missing node, a missing entity and an id of zero or less all raise the same error.
            if (m_nodeData == null || m_nodeData.entity == null)
            { throw new ITMException(emErrorCodeLevel.Error, "窗口传入数据异常，请联系开发人员"); }
            if (m_nodeData.entity.id <= 0)
            { throw new ITMException(emErrorCodeLevel.Error, "窗口传入数据异常，请联系开发人员"); }

            #endregion

            // The service returns the hierarchy as one root node, so the tree gets exactly one
            // top-level entry.
            m_jnodeStructure = PdmWebDRDocument3DMgr.Document3DGetHierarchy(m_nodeData.entity.id);
        }

        private void _FillData()
        {
            if (m_jnodeStructure == null)
            { return; }

            // FillData takes a list of roots, hence the single-element wrapper around the one root
            // node.
            ultraTree.FillData(new List<BritezaGraphNode> { m_jnodeStructure }, false, true);
        }
        #endregion

        #region 事件

        /// <summary>
        /// If the tree setup fails, the error is shown and the form closes.
        /// </summary>
        private void FormObjectUI3DStructure_Document3D_Load(object sender, EventArgs e)
        {
            try
            {
                _InitControl();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
                Close();
            }
        }

        /// <summary>
        /// Called for each node as the tree binds data; errors are shown but the form stays open.
        /// </summary>
        private void ultraTree_InitializeDataNode(object sender, Infragistics.Win.UltraWinTree.InitializeDataNodeEventArgs e)
        {
            try
            {
                UltraTreeNode node = e.Node;
                // Only a cell holding a BritezaGraphNode gets an icon; any other value skips to
                // the expand step.
                if (node.Cells["绑定对象"].Value is BritezaGraphNode)
                {
                    BritezaGraphNode dataNode = node.Cells["绑定对象"].Value as BritezaGraphNode;

                    // Cells are matched to the first column set's columns by position, and only
                    // the first visible one gets the icon: with column 0 hidden and column 1
                    // visible, cell 1 gets the 12-pixel image and the loop stops.
                    for (int i = 0; i < node.Cells.Count; i++)
                    {
                        if (ultraTree.ColumnSettings.ColumnSets[0].Columns[i].Visible)
                        {
                            node.Cells[i].Appearance.Image = new BritezaObjectRef(dataNode.entity).GetImage(emImageSize.S12);
                            break;
                        }
                    }
                }
                // Nodes without child nodes are expanded; nodes that have children keep the tree's
                // default state.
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

        #endregion

        #region 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;
        private Briteza.Base.SecDevControl.BritezaUltraGridTree ultraTree;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sibling nodes are ordered by BritezaUltraTreeSortCommon, set as the comparer on the
        /// tree's Override; HideSelection is false, so the selection stays highlighted when the
        /// tree loses focus.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon britezaUltraTreeSortCommon1 = new Briteza.Base.SecDevControl.BritezaUltraTreeSortCommon();
            this.ultraTree = new Briteza.Base.SecDevControl.BritezaUltraGridTree();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).BeginInit();
            this.SuspendLayout();
            this.ultraTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTree.HideSelection = false;
            this.ultraTree.Location = new System.Drawing.Point(0, 0);
            this.ultraTree.Name = "ultraTree";
            override1.SortComparer = britezaUltraTreeSortCommon1;
            this.ultraTree.Override = override1;
            this.ultraTree.Size = new System.Drawing.Size(601, 455);
            this.ultraTree.TabIndex = 1;
            this.ultraTree.InitializeDataNode += new Infragistics.Win.UltraWinTree.InitializeDataNodeEventHandler(this.ultraTree_InitializeDataNode);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(601, 455);
            this.Controls.Add(this.ultraTree);
            this.Name = "FormObjectUI3DStructure_Document3D";
            this.Text = "FormObjectUI3DStructure_Document3D";
            this.Load += new System.EventHandler(this.FormObjectUI3DStructure_Document3D_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
