/*
 * Shows a white form whose only control is a label reading "3D". The refresh hooks send a data
 * refresh to _InitData and a UI refresh to _FillData, and both of those have empty bodies. Before
 * showing, the form asks for a waiter that cannot be cancelled and keeps its existing tab name.
 * The remaining overrides, the Load handler and _InitControl do nothing, so nothing is fetched or
 * filled when the form opens.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinListView;

using Briteza.Base.CommonDataInfo;
using Briteza.Base.DataHandler;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Base.ReportPrint;
using Briteza.Base.SecDevControl;
using Briteza.Base.CommonUI;

using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.CommonUI.PDM_FormsEx;
using Briteza.Pdm.CommonUI.PDM_CommonUI;
using Briteza.Pdm.Global;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.ObjectRef;
using Briteza.Pdm.WebServiceMgr;
using Briteza.Pdm.CommonUI.PDM_FormsEx.CheckOutMgr;

using Briteza.Workflow.WebServiceMgr;

using System.Threading;
using Briteza.Base.Configuration;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.FormsEx;
using Briteza.Pdm.FormsEx.CheckOutMgr;
using Briteza.Pdm.FormsEx.CheckOutMgr.DocPercent;
using Briteza.Integration.Office;
using Briteza.Integration.Office_NPOI;
using Briteza.Pdm.CommonUI.BOM与任务.分发2015.CopyFile;

namespace Briteza.Pdm.BusinessModule
{
    public class FormObjectUI3DDocTree : FormObjectUIBase
    {
        #region 窗口方法
        /// <summary>
        /// Runs the data half of a refresh; with _InitData empty, no data is loaded.
        /// </summary>
        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, System.Threading.CancellationToken _tokenCancel)
        {
            _InitData();
        }
        /// <summary>
        /// Runs the UI half of a refresh; with _FillData empty, no control changes.
        /// </summary>
        protected override void Virtual_RefreshOnlyUI()
        {
            _FillData();
        }
        protected override void Virtual_RefreshShow_Memory()
        {

        }
        protected override void Virtual_RefreshData_Reload(BritezaGraphNode _nodeData)
        {
        }
        protected override void Virtual_RefreshData_Memory(BritezaGraphNode _nodeData)
        {

        }
        /// <summary>
        /// Both out parameters must be assigned before returning; this form turns the waiter on and
        /// turns cancelling off.
        /// </summary>
        protected override void Virtual_SetConfigBeforeShow(out bool _bUseWaiter, out bool _bCanCancelWaiter)
        {
            _bUseWaiter = true;
            _bCanCancelWaiter = false;
        }
        /// <summary>
        /// Returns the incoming name as it is, so the tab title stays whatever it already was.
        /// </summary>
        protected override string Virtual_InitTabNameBeforeShow(string _strOldTabName)
        {
            return _strOldTabName;
        }
        #endregion

        #region 初始化
        public FormObjectUI3DDocTree()
        {
            InitializeComponent();
        }

        private void FormObjectUI3DDocTree_Load(object sender, EventArgs e)
        {
        }
        private void _InitControl()
        {

        }
        #endregion

        #region 数据
        private void _InitData()
        {

        }
        private void _FillData()
        {

        }
        #endregion

        #region 设计器

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// The components container is disposed only on an explicit Dispose (disposing true).
        /// base.Dispose is called in every case, so the base form can release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the single auto-sized label at (59, 51) on an 800 by 450 client area and hooks
        /// the empty Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(59, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "3D";
            // 
            // FormObjectUI3DDocTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.label1);
            this.Name = "FormObjectUI3DDocTree";
            this.Text = "FormObjectUI3DDocTree";
            this.Load += new System.EventHandler(this.FormObjectUI3DDocTree_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
