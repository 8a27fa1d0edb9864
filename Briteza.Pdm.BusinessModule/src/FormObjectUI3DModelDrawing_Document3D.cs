/*
 * Lists, in a grid, the 3D documents linked to the current one: a drawing's related models, or a
 * model's related drawings. The data-refresh override loads the list into m_lstJnodeRelated, and
 * the UI-refresh override binds that field to the grid, so the load has to run first or the grid
 * stays unfilled. The Load handler sets up the grid's columns from an XML layout file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Briteza.Base.CommonUI;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.ObjectRef;
using Briteza.Pdm.DataHandler;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.BusinessModule
{
    public class FormObjectUI3DModelDrawing_Document3D : FormObjectUIBase
    {
        /// <summary>
        /// Grid layout file passed to InitialGrid in _InitControl.
        /// </summary>
        private const string m_strXmlCfg = "PDM_对象界面_3D文档_模型文档关系.xml";

        #region 变量

        /// <summary>
        /// Written by _InitData and read by _FillData; while it is null, _FillData leaves the grid
        /// untouched.
        /// </summary>
        IList<BritezaGraphNode> m_lstJnodeRelated = null;

        #endregion

        public FormObjectUI3DModelDrawing_Document3D()
        {
            InitializeComponent();
        }

        #region 继承自基类FormObjectUIBase

        protected override void Virtual_RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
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
        /// Ask for a wait indicator during refresh but do not let the user cancel it.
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
            ultraGrid.InitialGrid(m_strXmlCfg, "", "", true, true);
        }

        private void _InitData()
        {
            #region 参数验证

            // Both checks throw the same error, so a missing node, a missing entity and an id of
            // zero or less all look the same to the caller.
            if (m_nodeData == null || m_nodeData.entity == null)
            { throw new ITMException(emErrorCodeLevel.Error, "窗口传入数据异常，请联系开发人员"); }
            if (m_nodeData.entity.id <= 0)
            { throw new ITMException(emErrorCodeLevel.Error, "窗口传入数据异常，请联系开发人员"); }

            #endregion
            // The lookup direction comes only from the entity's name: a name recognised as a 3D
            // drawing fetches related models by its id, and any other name is treated as a model
            // and fetches related drawings.
            if (PdmFileHelper.Is3DDrawing(m_nodeData.entity.GetPropVal("name")))
            {
                m_lstJnodeRelated = PdmWebDRDocument3DMgr.Document3DGetModelByDrw(m_nodeData.entity.id);

            }
            else
            {
                m_lstJnodeRelated = PdmWebDRDocument3DMgr.Document3DGetDrwByModel(m_nodeData.entity.id);
            }
        }

        private void _FillData()
        {
            // Nothing loaded, or the lookup returned null: keep whatever the grid already shows.
            if (m_lstJnodeRelated == null)
            { return; }

            ultraGrid.FillDataTable(m_lstJnodeRelated, true);
        }
        #endregion

        #region 事件

        /// <summary>
        /// Wired to this form's Load event in InitializeComponent; if the grid setup fails, the
        /// error is shown and the form closes.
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

        #endregion

        #region 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;
        private Briteza.Base.SecDevControl.BritezaUltraGrid ultraGrid;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid allows row filtering, multi-column sorting from the headers and cell updates,
        /// but not adding, deleting or grouping rows; a click selects one whole row.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.ultraGrid = new Briteza.Base.SecDevControl.BritezaUltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.SuspendLayout();
            this.ultraGrid.AllowDrop = true;
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(61, 149, 255);
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            this.ultraGrid.DisplayLayout.Appearance = appearance1;
            this.ultraGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this.ultraGrid.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.ExtendFirstCell;
            this.ultraGrid.DisplayLayout.GroupByBox.Hidden = true;
            this.ultraGrid.DisplayLayout.InterBandSpacing = 10;
            this.ultraGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ultraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this.ultraGrid.DisplayLayout.Override.CardAreaAppearance = appearance2;
            this.ultraGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            appearance3.BackColor = System.Drawing.Color.FromArgb(61, 149, 255);
            appearance3.BackColor2 = System.Drawing.Color.FromArgb(1, 68, 208);
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.ForeColor = System.Drawing.Color.White;
            appearance3.TextHAlignAsString = "Left";
            appearance3.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.ultraGrid.DisplayLayout.Override.HeaderAppearance = appearance3;
            this.ultraGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance4.BorderColor = System.Drawing.Color.FromArgb(1, 68, 208);
            this.ultraGrid.DisplayLayout.Override.RowAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(61, 149, 255);
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(1, 68, 208);
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraGrid.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            this.ultraGrid.DisplayLayout.Override.RowSelectorWidth = 12;
            this.ultraGrid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            this.ultraGrid.DisplayLayout.Override.RowSpacingBefore = 2;
            appearance6.BackColor = System.Drawing.Color.FromArgb(129, 169, 226);
            appearance6.BackColor2 = System.Drawing.Color.FromArgb(221, 235, 254);
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.ultraGrid.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.ultraGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.ultraGrid.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            this.ultraGrid.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.ultraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ultraGrid.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid.Margin = new System.Windows.Forms.Padding(6);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(601, 455);
            this.ultraGrid.TabIndex = 22;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(601, 455);
            this.Controls.Add(this.ultraGrid);
            this.Name = "FormObjectUI3DModelDrawing_Document3D";
            this.Text = "FormObjectUI3DStructure_Document3D";
            this.Load += new System.EventHandler(this.FormObjectUI3DStructure_Document3D_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
