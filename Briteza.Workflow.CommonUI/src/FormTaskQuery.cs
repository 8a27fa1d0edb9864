/*
 * Searches workflow tasks by free text across user-chosen columns and shows to-do and completed
 * results in two paged grids. The searchable columns are read from the two grids' configuration,
 * and each one gets a checkbox whose text keys a QueryItem. A search turns the ticked items into
 * an OR-joined LIKE condition, builds ROW_NUMBER paged SQL for WF_EmpWorks and WF_GenerWorkFlow
 * joined to SYS_TASK, runs it through WebExecuteSqlMgr against "PDM", filters the rows in memory
 * and fills the grids. Each grid keeps its own page index and page count: a new search resets both
 * to page one and recounts, while the page buttons only change the stored index and query again.
 * Clicking a row places a FormTaskInformation for that row's bound object in the right-hand split
 * panel, replacing whatever was there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Briteza.Base.CommonDataInfo;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Briteza.Workflow.WebServiceMgr;
using Briteza.Workflow.FormEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base.FormsEx;
using Briteza.Base.WebServiceMgr;
using System.Linq;

namespace Briteza.Workflow.CommonUI
{
    public partial class FormTaskQuery : BritezaFormInUltralTab
    {
        /// <summary>
        /// One searchable column: the property name is placed directly in the SQL, the display name
        /// is the checkbox text and the dictionary key, and the value map, when present, turns a
        /// typed display value back into its stored value.
        /// </summary>
        private class QueryItem
        {
            /// <summary>
            /// 内部名称
            /// </summary>
            public string m_strInnerName;
            /// <summary>
            /// 显示名称
            /// </summary>
            public string m_strDisplayName;
            /// <summary>
            /// 可选项
            /// </summary>
            public Dictionary<string, string> m_dicItem;
        }

        /// <summary>
        /// Maps checkbox text to its QueryItem; it is rebuilt with the checkboxes in InitPropGrid,
        /// and GetSqlCdiByQueryItem ignores any ticked checkbox whose text is missing from it.
        /// </summary>
        private Dictionary<string, QueryItem> m_dicCbQi = null;
        /// <summary>
        /// Bound object of the row last clicked in either grid, passed to the detail form.
        /// </summary>
        private BritezaObject m_objectTask;
        // 记录当前待办页码
        private int m_nCurPageIndexTodo = 1;
        // 记录当前已办页码
        private int m_nCurPageIndexFinish = 1;
        // 待办总页数
        private int m_nPageSizeTodo;
        // 已办总页数
        private int m_nPageSizeFin;

        public FormTaskQuery()
        {
            InitializeComponent();

            InitControl();
        }

        /// <summary>
        /// InitPropGrid reads both grids' m_lstConfigReport, so it must run after the two
        /// InitialGrid calls that load each grid's XML column layout.
        /// </summary>
        private void InitControl()
        {
            this.ugTodoTask.InitialGrid("Workflow_FormTaskManageugToDoTask.xml", "", "", true, true);
            this.ugFinishTask.InitialGrid("Workflow_FormTaskManageugFinishTask.xml", "", "", true, true);
            this.InitPropGrid();
        }

        private void InitPropGrid()
        {
            this.m_dicCbQi = new Dictionary<string, QueryItem>();
            // Clearing first lets the method be called again without checkboxes piling up in the
            // flow-laid-out panel.
            this.panelProp.Controls.Clear();

            foreach (QueryItem qi in this._GetPropGrid())
            {
                CheckBox cb = new CheckBox() { Text = qi.m_strDisplayName };
                this.panelProp.Controls.Add(cb);
                // The add cannot hit a duplicate key, because _GetPropGrid already drops repeated
                // display names.
                this.m_dicCbQi.Add(qi.m_strDisplayName, qi);
            }
        }

        /// <summary>
        /// Returns the built-in or hidden columns from both grids' configs (completed grid first),
        /// each display name only once, in first-seen order.
        /// </summary>
        private IList<QueryItem> _GetPropGrid()
        {
            IList<QueryItem> lstRetVal = new List<QueryItem>();

            // 合并显示列和隐藏列
            foreach (Briteza.Base.SecDevControl.XmlConfigColumnItem item in this.ugFinishTask.m_lstConfigReport.Union(this.ugTodoTask.m_lstConfigReport))
            {
                // 既不是内置字段也不是隐藏字段，或者已经被添加过的字段(显示和隐藏中含有相同的属性)
                if (!item.m_strExtraFlag.Equals("内置") && !item.m_bHide || lstRetVal.Select(o => o.m_strDisplayName).Contains(item.m_strDisplayName))
                {
                    // An item is kept only if it is flagged 内置 or hidden and its display name is
                    // not already in the list; this means a column hidden in only one of the grids
                    // still appears once.
                    continue;
                }

                QueryItem qi = new QueryItem();
                qi.m_strInnerName = item.m_strPropName;
                qi.m_strDisplayName = item.m_strDisplayName;
                qi.m_dicItem = item.m_dicInternal2DisplayVal;
                lstRetVal.Add(qi);
            }

            return lstRetVal;
        }

        /// <summary>
        /// Exceptions from building or running the SQL surface to the user here instead of escaping
        /// the click handler.
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                this._Query();
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(ex);
            }
        }
        /// <summary>
        /// 查询私有方法
        /// </summary>
        /// <param name="_iPage">页码 _iPage=1 表示第一页 ，以此类推， _iPage = 0表示重新查询第一页并计算总页数 </param>
        private void _Query(int _iPage = 0)
        {
            #region 检查检索框文本框是否含有文本 
            // With no search text or no ticked column the call returns at once and leaves both
            // grids and both page indexes unchanged.
            if (string.IsNullOrEmpty(this.teText.Text))
            {
                return;
            }
            #endregion

            #region 检查是否已经勾选了检索条件
            bool bChecked = false;
            foreach (Object objItem in this.panelProp.Controls)
            {
                if (objItem is CheckBox && (objItem as CheckBox).Checked)
                {
                    bChecked = true;
                    break;
                }
            }

            if (!bChecked)
            {
                return;
            }
            #endregion

            WebExecuteSqlMgr mgr;

            string sqlTodoCurrentPage, sqlTodoCountOfAll;
            string sqlFinCurrentPage, sqlFinCountOfAll;

            // 获取查询语句（每个表格取它自己的当前页）
            if (_iPage == 0)
            {
                // Only a fresh search resets both grids to page one; a page-button call passes a
                // nonzero value, so the current indexes are kept.
                this.m_nCurPageIndexTodo = this.m_nCurPageIndexFinish = 1;
                this.labelTodo.Text = this.labelFinish.Text = "1";
            }
            // One call builds every statement from the to-do page index; the next call rebuilds
            // only the completed-page SQL from that grid's own index, so the two grids can be on
            // different pages.
            GetQuerySql(this.m_nCurPageIndexTodo, out sqlTodoCurrentPage, out sqlTodoCountOfAll, out sqlFinCurrentPage, out sqlFinCountOfAll);
            GetQuerySql(this.m_nCurPageIndexFinish, out _, out _, out sqlFinCurrentPage, out _);

            mgr = new WebExecuteSqlMgr(null);

            if (_iPage == 0)
            {
                // Ceiling division by the 100-row page size: 250 matching rows gives (250+99)/100
                // = 3 pages, 100 gives 1, and 0 gives 0.
                m_nPageSizeTodo = (mgr.ExecuteSql("PDM", sqlTodoCountOfAll).First().GetIntPropVal("") + 99) / 100;
                m_nPageSizeFin = (mgr.ExecuteSql("PDM", sqlFinCountOfAll).First().GetIntPropVal("") + 99) / 100;
            }

            // Both grids are refetched on every call, so paging one grid also re-runs the current
            // page of the other.
            IList<BritezaObject> lstObjTodo = mgr.ExecuteSql("PDM", sqlTodoCurrentPage);
            foreach (var item in lstObjTodo)
            {
                item.type = "SysTask";
            }
            IList<BritezaObject> lstObjectTodo = (from o in lstObjTodo
                                              where o.GetLongPropVal("TaskSta") == (long)TaskStaEntry.Todo
                                                && o.GetLongPropVal("WFState") != (long)FormTaskWFState.Draft
                                                && o.GetLongPropVal("WFState") != (long)FormTaskWFState.Complete
                                              select o).ToList();

            IList<BritezaObject> lstObjFin = mgr.ExecuteSql("PDM", sqlFinCurrentPage);
            foreach (var item in lstObjFin)
            {
                item.type = "SysTask";
            }
            // Keeps only completed workflows whose FID is 0; like the to-do filter, this runs on
            // the fetched page alone.
            IList<BritezaObject> lstObjectFin = (from o in lstObjFin
                                             where o.GetLongPropVal("FID") == 0
                                               && o.GetLongPropVal("WFState") == (long)FormTaskWFState.Complete
                                             select o).ToList();

            this.ugTodoTask.FillDataTable(lstObjectTodo, true);
            this.ugFinishTask.FillDataTable(lstObjectFin, true);
        }

        /// <summary>
        /// Hit-tests the click point to find the row, from a cell or from the row itself, and shows
        /// that row's task details.
        /// </summary>
        private void ugFinishTask_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                UIElement element = this.ugFinishTask.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));

                UltraGridRow row = null;

                UltraGridCell cell = element.SelectableItem as UltraGridCell;
                if (cell != null)
                    row = cell.Row;
                else
                    row = element.SelectableItem as UltraGridRow;

                if (row == null)
                    return;

                // Clicks on checkbox-editor cells are left to the grid, so toggling a checkbox
                // does not replace the detail view.
                if (cell != null && cell.Column != null && cell.Column.Editor != null &&
                    cell.Column.Editor is Infragistics.Win.CheckEditor)
                {
                    return;
                }

                //获取实体
                this.m_objectTask = row.Cells["绑定对象"].Value as BritezaObject;

                // The detail form is embedded as a borderless, non-top-level child filling the
                // panel, and the panel is cleared first so only one detail form is shown.
                Briteza.Workflow.CommonUI.FormTaskInformation formtaskInfo = new FormTaskInformation(this.m_objectTask, true);
                formtaskInfo.FormBorderStyle = FormBorderStyle.None;
                formtaskInfo.Dock = DockStyle.Fill;
                formtaskInfo.TopLevel = false;
                formtaskInfo.Visible = true;

                this.splitContainer1.Panel2.Controls.Clear();
                this.splitContainer1.Panel2.Controls.Add(formtaskInfo);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same as the completed-grid handler, but hit-tests the to-do grid.
        /// </summary>
        private void ugTodoTask_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                UIElement element = this.ugTodoTask.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));

                UltraGridRow row = null;

                UltraGridCell cell = element.SelectableItem as UltraGridCell;
                if (cell != null)
                    row = cell.Row;
                else
                    row = element.SelectableItem as UltraGridRow;

                if (row == null)
                    return;

                if (cell != null && cell.Column != null && cell.Column.Editor != null &&
                    cell.Column.Editor is Infragistics.Win.CheckEditor)
                {
                    return;
                }

                //获取实体
                this.m_objectTask = row.Cells["绑定对象"].Value as BritezaObject;

                Briteza.Workflow.CommonUI.FormTaskInformation formtaskInfo = new FormTaskInformation(this.m_objectTask, true);
                formtaskInfo.FormBorderStyle = FormBorderStyle.None;
                formtaskInfo.Dock = DockStyle.Fill;
                formtaskInfo.TopLevel = false;
                formtaskInfo.Visible = true;

                this.splitContainer1.Panel2.Controls.Clear();
                this.splitContainer1.Panel2.Controls.Add(formtaskInfo);
            }
            catch (Exception)
            {

            }
        }

        private void teText_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter starts a fresh search from page one, the same as the query button.
            if (e.KeyCode == Keys.Return)
            {
                this._Query();
            }

        }

        /// <summary>
        /// Builds the page and count SQL for both grids from one page number. Rows are numbered by
        /// ADT (to-do) or RDT (completed), newest first, and page p keeps row numbers (p-1)*100+1
        /// through p*100; for p=2 that is rows 101 to 200. strCdi goes after the join, so it is
        /// either empty or a full WHERE clause.
        /// </summary>
        private void GetQuerySql(int _iPage, out string _sqlTodo, out string _sqlTodoCount, out string _sqlFin, out string _sqlFinCount)
        {
            string strCdi = this.GetSqlCdiByQueryItem();
            _sqlTodo = @"SELECT *" +
                         " FROM ( SELECT *, ROW_NUMBER() OVER(ORDER BY ADT DESC) AS CCFlowRowIndex " +
                                    "FROM WF_EmpWorks join SYS_TASK on WF_EmpWorks.WorkID = SYS_TASK.WF_WORKID "+strCdi  + " ) AS Result " +
                         string.Format("WHERE Result.CCFlowRowIndex BETWEEN {0}*100+1 AND {1} * 100 ORDER BY ADT DESC", _iPage - 1, _iPage);
            _sqlTodoCount = @"select count(*) from WF_EmpWorks join Sys_Task on SYS_TASK.WF_WORKID = WF_EmpWorks.WorkID " + strCdi;

            _sqlFin = @"SELECT *" +
                        " FROM ( SELECT *, ROW_NUMBER() OVER(ORDER BY RDT DESC) AS CCFlowRowIndex " +
                                   "FROM WF_GenerWorkFlow join SYS_TASK on WF_GenerWorkFlow.WorkID = SYS_TASK.WF_WORKID " +strCdi + " ) AS Result " +
                        string.Format("WHERE Result.CCFlowRowIndex BETWEEN {0}*100+1 AND {1} * 100 ORDER BY RDT DESC", _iPage - 1, _iPage);
            _sqlFinCount = @"select count(*) from WF_GenerWorkFlow join Sys_Task on SYS_TASK.WF_WORKID = WF_GenerWorkFlow.WorkID " + strCdi;
        }

        /// <summary>
        /// Produces "where A like '%text%' or B like '%text%' " over the ticked columns in panel
        /// order, or an empty string when none is ticked.
        /// </summary>
        private string GetSqlCdiByQueryItem()
        {
            string strRetVal = "where ";
            IList<QueryItem> lstQi = new List<QueryItem>();

            #region 加入选中的检索条件
            foreach (Object objItem in this.panelProp.Controls)
            {
                if (objItem is CheckBox && (objItem as CheckBox).Checked && this.m_dicCbQi.ContainsKey((objItem as CheckBox).Text))
                {
                    lstQi.Add(this.m_dicCbQi[(objItem as CheckBox).Text]);
                }
            }
            #endregion

            #region 组装查询语句
            if (lstQi.Count == 0)
                return string.Empty;

            int _index = 0;
            foreach (QueryItem qi in lstQi)
            {
                // The post-increment adds "or " before every condition except the first.
                if (_index++ != 0)
                {
                    strRetVal += "or ";
                }

                string strCdi = this.teText.Text;
                // If the typed text equals one of the column's display values, the first key with
                // that value is searched instead, so a stored internal value can be found by its
                // shown label.
                if (qi.m_dicItem != null && qi.m_dicItem.ContainsValue(strCdi))
                {
                    strCdi = qi.m_dicItem.Where(o => o.Value.Equals(strCdi)).First().Key;
                }

                // Single quotes are doubled so the text stays inside the SQL string literal, for
                // example a'b becomes a''b; the property name itself is inserted unchanged.
                strRetVal += qi.m_strInnerName + " like '%" + (strCdi ?? string.Empty).Replace("'", "''") + "%' ";
            }
            #endregion

            return strRetVal;
        }


        /// <summary>
        /// The label is updated before the query, and _Query receives the new index only as a
        /// nonzero flag; the stored field is what selects the page.
        /// </summary>
        private void btnTodoPre_Click(object sender, EventArgs e)
        {
            if (this.m_nCurPageIndexTodo > 1)
            {
                this.m_nCurPageIndexTodo--;
                this.labelTodo.Text = m_nCurPageIndexTodo.ToString();
                this._Query(this.m_nCurPageIndexTodo);
            }
            else
            {
                MessageBox.Show(string.Format("已到第一页!"));
            }
        }

        private void btnTodoNext_Click(object sender, EventArgs e)
        {
            // m_nPageSizeTodo holds the page count from the last fresh search, so Next does
            // nothing beyond a message until a search has counted at least two pages.
            if (this.m_nCurPageIndexTodo < this.m_nPageSizeTodo)
            {
                this.m_nCurPageIndexTodo++;
                this.labelTodo.Text = m_nCurPageIndexTodo.ToString();
                // 接着查询下一页的数据
                this._Query(this.m_nCurPageIndexTodo);
            }
            else
            {
                MessageBox.Show(string.Format("已到最后一页，无更多数据!"));
            }
        }

        /// <summary>
        /// Mirrors the to-do Previous button for the completed grid, using its own index and label.
        /// </summary>
        private void btnFinishPre_Click(object sender, EventArgs e)
        {
            if (this.m_nCurPageIndexFinish > 1)
            {
                this.m_nCurPageIndexFinish--;
                this.labelFinish.Text = this.m_nCurPageIndexFinish.ToString();
                this._Query(this.m_nCurPageIndexFinish);
            }
            else
            {
                MessageBox.Show(string.Format("已到第一页!"));
            }
        }

        private void btnFinishNext_Click(object sender, EventArgs e)
        {
            // Bounded by the completed page count from the last fresh search, so Next only shows a
            // message when there is no later page.
            if (this.m_nCurPageIndexFinish < this.m_nPageSizeFin)
            {
                this.m_nCurPageIndexFinish++;
                this.labelFinish.Text = this.m_nCurPageIndexFinish.ToString();
                // 接着查询下一页的数据
                this._Query(this.m_nCurPageIndexFinish);
            }
            else
            {
                MessageBox.Show(string.Format("已到最后一页，无更多数据!"));
            }
        }
    }
}
