/*
 * Lists the logged-in user's pending workflow tasks in a ListView and opens a chosen one in a task
 * information dialog. RibbonClick reloads the list when the form loads and again after each opened
 * task closes. OpenTask adds Submit and Transfer buttons to the information dialog, and _Handle
 * closes that dialog when the submit or transfer form returns OK. Each list item's Tag holds its
 * task row so the double-click handler can pass it on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Base.WebServiceMgr;
using Briteza.Workflow.FormEx;

namespace Briteza.Workflow.CommonUI
{
    /// <summary>
    /// 我的待办任务：列出登录人未处理的任务；双击打开任务（FormTaskInformation），可提交（FormSubmitTask）或移交（FormTransferTask）。
    /// </summary>
    public class FormTaskTodo : BritezaFormInUltralTab
    {
        public ListView m_listTask = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false };

        public FormTaskTodo()
        {
            Text = "待办任务";
            m_listTask.Columns.Add("标题", 300);
            m_listTask.Columns.Add("节点", 120);
            m_listTask.Columns.Add("发起人", 100);
            m_listTask.Columns.Add("到达时间", 150);
            Controls.Add(m_listTask);
            // The query runs when the form first loads; RibbonClick can be called again to
            // refresh.
            Load += (s, e) => RibbonClick();
            m_listTask.DoubleClick += (s, e) =>
            {
                if (m_listTask.SelectedItems.Count > 0)
                {
                    OpenTask(m_listTask.SelectedItems[0].Tag as BritezaObject);
                }
            };
        }

        /// <summary>
        /// 重新读取待办：任务表与待办表的全部行中，登录人的、未完成的任务
        /// </summary>
        public override void RibbonClick()
        {
            try
            {
                string strMe = BritezaBaseLoginInfo.m_objLoginUser.GetPropVal("staffno");
                // The SQL returns every joined row for all users, newest ADT first; the user
                // filter below runs on the client, so the list keeps that order.
                IList<BritezaObject> lstTodo = new WebExecuteSqlMgr(null).ExecuteSql("PDM", "SELECT * FROM WF_EmpWorks join SYS_TASK on WF_EmpWorks.WorkID = SYS_TASK.WF_WORKID ORDER BY ADT DESC");
                m_listTask.Items.Clear();
                foreach (BritezaObject task in lstTodo.Where(o => o.GetPropVal("fk_emp") == strMe && o.GetIntPropVal("TaskSta") == (int)TaskStaEntry.Todo
                    && o.GetIntPropVal("WFState") != (int)FormTaskWFState.Draft && o.GetIntPropVal("WFState") != (int)FormTaskWFState.Complete))
                {
                    m_listTask.Items.Add(new ListViewItem(new[] { task.GetPropVal("title"), task.GetPropVal("nodename"), task.GetPropVal("startername"), task.GetPropVal("adt") }) { Tag = task });
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown as a message, and the list is left as far as it got.
                BritezaFormMessage.Show(this, ex);
            }
        }

        /// <summary>
        /// 打开任务：任务窗口下方的“提交”“移交”处理任务，处理后刷新待办
        /// </summary>
        public void OpenTask(BritezaObject _task)
        {
            using (FormTaskInformation frmInfo = new FormTaskInformation(_task, false))
            {
                // With right-to-left flow, Transfer is added first and sits at the right edge,
                // with Submit to its left.
                FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
                Button btnTransfer = new Button { Text = "移交" };
                Button btnSubmit = new Button { Text = "提交" };
                // A new submit or transfer form is built on each click and shares the information
                // dialog's m_formTab.
                btnSubmit.Click += (s, e) => _Handle(frmInfo, new FormSubmitTask(_task, false, frmInfo.m_formTab));
                btnTransfer.Click += (s, e) => _Handle(frmInfo, new FormTransferTask(_task, frmInfo.m_formTab));
                panel.Controls.AddRange(new Control[] { btnTransfer, btnSubmit });
                frmInfo.Controls.Add(panel);
                frmInfo.ShowDialog(this);
            }
            // The list is refreshed after the dialog closes, whether or not the task was handled.
            RibbonClick();
        }

        void _Handle(Form _frmInfo, Form _frmDo)
        {
            using (_frmDo)
            {
                // The information dialog closes only on OK, which ends its ShowDialog in OpenTask;
                // a cancel leaves it open, and the using block disposes the form either way.
                if (_frmDo.ShowDialog(_frmInfo) == DialogResult.OK)
                {
                    _frmInfo.Close();
                }
            }
        }
    }
}
