namespace Briteza.Workflow.FormEx
{
    /// <summary>流程状态（WF_GenerWorkFlow、WF_EmpWorks 的 WFState，SYS_TASK 的 wfstate）</summary>
    public enum FormTaskWFState
    {
        Draft = 1,
        Running = 2,
        Complete = 3,
        Deleted = 4,
    }

    /// <summary>待办状态（WF_EmpWorks 的 TaskSta）</summary>
    public enum TaskStaEntry
    {
        /// <summary>待办</summary>
        Todo = 0,
        /// <summary>已处理</summary>
        Done = 1,
        /// <summary>已移交给他人</summary>
        Transferred = 2,
        /// <summary>他人已处理或流程已结束而取消</summary>
        Cancelled = 3,
    }
}
