/*
 * Shows the workflow tasks linked to one document in a grid, and opens a detail dialog for a task
 * when a row is double-clicked. SetValue stores the document node. RefreshOnlyData then fetches
 * that document's related tasks and the grid's column configuration. RefreshOnlyUI rebuilds the
 * grid's rows from those two lists. SetValue must run before RefreshOnlyData, because the fetch
 * dereferences the stored node.
 */
using Briteza.Base.SecDevControl;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Base.Object;
using System.Windows.Forms;
using System.Threading;
using Briteza.Base.FormsEx;
using Briteza.Base.CommonUI;
using System;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using System.Collections.Generic;
using System.Linq;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 文档所在流程信息
    /// </summary>
    public class FormObjectDocFlow : FormObjectUIBaseEx
    {
        /// <summary>
        /// Set only by SetValue. It stays null if SetValue was never given exactly one node.
        /// </summary>
        private BritezaGraphNode m_jnodeDoc = null;

        /// <summary>
        /// Filled by RefreshOnlyData and read by RefreshOnlyUI; each task becomes one grid row.
        /// </summary>
        private IList<BritezaObject> m_lstAsscoTask;

        /// <summary>
        /// Captured together with the tasks so that RefreshOnlyUI knows which columns to fill and
        /// how to extract each value from a task.
        /// </summary>
        private IList<XmlConfigColumnItem> m_gridXmlCfg;

        private System.ComponentModel.IContainer components = null;

        private BritezaUltraGrid m_ultraGrid;

        public FormObjectDocFlow()
            : base()
        {
            InitializeComponent();
            try
            {
                // A failure while loading the grid configuration is shown to the user rather than
                // thrown, so the constructor still completes.
                m_ultraGrid.InitialGrid("PDM_文档流程查看.xml", "", "",true,true);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// Get data from server and don't update UI. 
        /// </summary>
        /// <param name="_waitHelper"></param>
        /// <param name="_tokenCancel"></param>
        protected override void RefreshOnlyData(BritezaWaitHelper _waitHelper, CancellationToken _tokenCancel)
        {
            WebWorkflowMgr mgr = new WebWorkflowMgr(null);
            m_lstAsscoTask = mgr.GetDocReleatedTask(m_jnodeDoc.entity);
            m_gridXmlCfg = m_ultraGrid.GetConfigReport().GetListConfigReport();
        }

        /// <summary>
        /// Only Refresh UI
        /// </summary>
        protected override void RefreshOnlyUI()
        {
            // After a failed fetch the existing rows are cleared instead of rebuilt, so an earlier
            // document's tasks do not remain on screen.
            if (m_bRefreshDataError)
            {
                _InitUI();
                return;
            }
            try
            {
                // EndUpdate sits in finally, so grid painting resumes even if filling a row throws
                // partway.
                m_ultraGrid.BeginUpdate();
                DataTable dt = m_ultraGrid.DataSource as DataTable;
                dt.Rows.Clear();
                foreach (BritezaObject objItem in m_lstAsscoTask)
                {
                    DataRow row = dt.NewRow();
                    foreach (XmlConfigColumnItem item in m_gridXmlCfg)
                    {
                        // DataTable columns are addressed by the config's display name. For
                        // example, an item named "状态" stores GetObjVal(task) in row["状态"]; a name
                        // with no matching column makes the indexer throw.
                        string strCol = item.m_strDisplayName;
                        row[strCol] = item.GetObjVal(objItem);
                    }
                    dt.Rows.Add(row);
                }
            }
            finally
            {
                m_ultraGrid.EndUpdate();
            }
        }

        /// <summary>
        /// Set value 
        /// </summary>
        /// <param name="_lstJnode"></param>
        /// <param name="_jnodeParent"></param>
        public override void SetValue(IList<BritezaGraphNode> _lstJnode, BritezaGraphNode _jnodeParent)
        {
            // Empty or multi-node selections are ignored and the previously stored document is
            // kept; for example, two selected nodes leave m_jnodeDoc unchanged.
            if (_lstJnode == null || _lstJnode.Count != 1)
                return;
            m_jnodeDoc = _lstJnode.First();
            m_jnodeParent = _jnodeParent;

            m_bBtnCancelVisible = false;
        }

        private void _InitUI()
        {
            DataTable dt = m_ultraGrid.DataSource as DataTable;
            dt.Rows.Clear();
        }

        private void m_ultraGrid_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            // The finally block restores the cursor even when building or showing the detail form
            // throws.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                UltraGridRow row = BritezaUltraGridHelper.GetSelectedRow(sender as UltraGrid);
                if (row != null)
                {
                    // Relies on the grid having a column "绑定对象" that holds the task object; if the
                    // cell is not a BritezaObject, null is passed to the detail form.
                    FormObjectFlowDetail form = new FormObjectFlowDetail(row.Cells["绑定对象"].Value as BritezaObject);
                    form.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.m_ultraGrid = new BritezaUltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.m_ultraGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ultraGrid
            // 
            this.m_ultraGrid.AllowDrop = true;
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(61, 149, 255);
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            this.m_ultraGrid.DisplayLayout.Appearance = appearance1;
            this.m_ultraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            this.m_ultraGrid.DisplayLayout.EmptyRowSettings.Style = EmptyRowStyle.HideRowSelector;
            this.m_ultraGrid.DisplayLayout.GroupByBox.Hidden = true;
            this.m_ultraGrid.DisplayLayout.InterBandSpacing = 10;
            this.m_ultraGrid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            this.m_ultraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.m_ultraGrid.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.m_ultraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.m_ultraGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this.m_ultraGrid.DisplayLayout.Override.CardAreaAppearance = appearance2;
            this.m_ultraGrid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            appearance3.BackColor = System.Drawing.Color.FromArgb(61, 149, 255);
            appearance3.BackColor2 = System.Drawing.Color.FromArgb(1, 68, 208);
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.ForeColor = System.Drawing.Color.White;
            appearance3.TextHAlignAsString = "Left";
            appearance3.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.m_ultraGrid.DisplayLayout.Override.HeaderAppearance = appearance3;
            this.m_ultraGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            appearance4.BorderColor = System.Drawing.Color.FromArgb(1, 68, 208);
            this.m_ultraGrid.DisplayLayout.Override.RowAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(61, 149, 255);
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(1, 68, 208);
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.m_ultraGrid.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            this.m_ultraGrid.DisplayLayout.Override.RowSelectorWidth = 12;
            this.m_ultraGrid.DisplayLayout.Override.RowSizing = RowSizing.Fixed;
            this.m_ultraGrid.DisplayLayout.Override.RowSpacingBefore = 2;
            appearance6.BackColor = System.Drawing.Color.FromArgb(129, 169, 226);
            appearance6.BackColor2 = System.Drawing.Color.FromArgb(221, 235, 254);
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.m_ultraGrid.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.m_ultraGrid.DisplayLayout.Override.SelectTypeRow = SelectType.Single;
            this.m_ultraGrid.DisplayLayout.RowConnectorStyle = RowConnectorStyle.Solid;
            this.m_ultraGrid.DisplayLayout.TabNavigation = TabNavigation.NextControlOnLastCell;
            this.m_ultraGrid.Dock = DockStyle.Fill;
            this.m_ultraGrid.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_ultraGrid.Location = new System.Drawing.Point(0, 0);
            this.m_ultraGrid.Margin = new Padding(6);
            this.m_ultraGrid.Name = "m_ultraGrid";
            this.m_ultraGrid.Size = new System.Drawing.Size(284, 261);
            this.m_ultraGrid.TabIndex = 19;
            this.m_ultraGrid.DoubleClickCell += new DoubleClickCellEventHandler(this.m_ultraGrid_DoubleClickCell);
            // 
            // FormObjectDocFlow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Controls.Add(this.m_ultraGrid);
            this.Name = "FormObjectDocFlow";
            this.Text = "文档所在流程信息";
            ((System.ComponentModel.ISupportInitialize)(this.m_ultraGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
