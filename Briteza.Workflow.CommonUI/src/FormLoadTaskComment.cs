/*
 * Loads the comment records of the workflow instance that the given task belongs to and shows them
 * in a grid while the form is being constructed.
 */
using Briteza.Base.FormsEx;
using Briteza.Base.Object;
using Briteza.Workflow.WebServiceMgr;
using System.Windows.Forms;
using System.Collections.Generic;
using Briteza.Base.SecDevControl;

namespace Briteza.Workflow.CommonUI
{
    public partial class FormLoadTaskComment : BritezaForm
    {
        private BritezaObject m_currentTask;

        public FormLoadTaskComment(BritezaObject _jobjTask)
        {
            // Must be set before _InitTaskComment runs, because that method reads this task's
            // wfinstanceid.
            m_currentTask = _jobjTask;
            InitializeComponent();
            _InitTaskComment();
        }

        #region 窗体初始化

        private void _InitTaskComment()
        { 
            this.britezaUltraGridMessage.InitialGrid("Workflow_流程处理信息.xml","","",true,true);
            WebWorkflowMgr britezaWorkflowMgr = new WebWorkflowMgr();
            // int.Parse throws if wfinstanceid is missing or not numeric, and nothing here catches
            // it, so the constructor itself fails.
            IList<BritezaObject> listTaskComment = britezaWorkflowMgr.GetTaskComment(int.Parse(m_currentTask.GetPropVal("wfinstanceid")));
            foreach(BritezaObject obj in listTaskComment)
            {
                obj.type = "";
            }
            this.britezaUltraGridMessage.FillDataTable(listTaskComment, true);
        }
        #endregion
    }
}
