/*
 * Shows a workflow task's details in two tabs, a track view and an approval-comment view, each
 * built from the same task object. Both are Forms embedded into tab pages by _Page.
 */
using System.Drawing;
using System.Windows.Forms;
using Briteza.Base.FormsEx;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Workflow.CommonUI;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 文档所在流程的详情：流程轨迹（FormTaskTrack）与审批意见（FormLoadTaskComment）两页
    /// </summary>
    public class FormObjectFlowDetail : BritezaForm
    {
        public FormObjectFlowDetail(BritezaObject _objTask)
        {
            // A null task raises a warning-level exception from the constructor, so no form is
            // created.
            if (_objTask == null)
            {
                throw new ITMException(emErrorCodeLevel.Warning, "没有流程数据！");
            }
            // The window title appends the task's title property.
            Text = "流程详情：" + _objTask.GetPropVal("title");
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(900, 600);
            TabControl tab = new TabControl { Dock = DockStyle.Fill };
            tab.TabPages.Add(_Page("流程轨迹", new FormTaskTrack(_objTask)));
            tab.TabPages.Add(_Page("审批意见", new FormLoadTaskComment(_objTask)));
            Controls.Add(tab);
        }

        /// <summary>
        /// Turns a Form into a borderless child that fills a new tab page, which must happen before
        /// the form can be added to the page's controls.
        /// </summary>
        static TabPage _Page(string _strText, Form _frm)
        {
            _frm.TopLevel = false;
            _frm.FormBorderStyle = FormBorderStyle.None;
            _frm.Dock = DockStyle.Fill;
            _frm.Visible = true;
            TabPage page = new TabPage(_strText);
            page.Controls.Add(_frm);
            return page;
        }
    }
}
