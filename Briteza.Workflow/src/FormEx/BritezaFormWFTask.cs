/*
 * Base form for a workflow node's window. It carries the task object, three string parameters that
 * start empty and a read-only flag, and it offers virtual hooks for the moments around submit and
 * transfer, where an override can veto by returning false.
 */
using System.Collections.Generic;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;

namespace Briteza.Workflow.FormEx
{
    /// <summary>
    /// 流程节点窗口的基类：任务窗口按节点配置（SingleTaskUICfg）反射创建它的子类，放进页签，
    /// 提交与移交前后调用其钩子。默认的钩子放行且不做事。
    /// </summary>
    public class BritezaFormWFTask : BritezaForm
    {
        /// <summary>任务：wfinstanceid、workid、fk_flow、fk_node、nodename、title ...</summary>
        public BritezaObject m_objTask;
        public string m_strParam1 = "";
        public string m_strParam2 = "";
        public string m_strParam3 = "";
        public bool m_bReadOnly;

        /// <summary>节点窗口的数据是否允许提交（由子类维护）</summary>
        public bool CanSubmitTask { get; set; }

        /// <summary>页签再次激活时刷新</summary>
        public virtual void RefreshUI()
        {
        }

        /// <summary>提交前：返回 false 取消提交</summary>
        /// <param name="_dictNodeAccepters">目标节点号 -> 接收人工号串；结束时为 null</param>
        public virtual bool BeforeSubmit(BritezaObject _jobjTask, IDictionary<string, string> _dictNodeAccepters, string _strComment)
        {
            return true;
        }

        /// <summary>
        /// Receives the same accepter map and comment as BeforeSubmit, but no task object and no
        /// return value, so it cannot stop the submit.
        /// </summary>
        public virtual void AfterSubmit(IDictionary<string, string> _dictNodeAccepters, string _strComment)
        {
        }

        /// <summary>移交前：返回 false 取消移交</summary>
        public virtual bool BeforeTransfer(BritezaObject _jobjTask, BritezaObject _objToPerson, string _strComment)
        {
            return true;
        }

        /// <summary>
        /// Counterpart of BeforeTransfer without the task argument; the base does nothing.
        /// </summary>
        public virtual void AfterTransfer(BritezaObject _objToPerson, string _strComment)
        {
        }
    }
}
