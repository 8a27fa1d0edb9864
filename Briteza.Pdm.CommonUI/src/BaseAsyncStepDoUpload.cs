/*
 * Base for steps that run after saving: subclasses pick nodes from the saved graph and queue tasks
 * built from CreateTaskAction, while DoExecute only screens out a graph without roots. Null
 * constructor arguments become empty values.
 */
using System.Collections.Generic;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 保存之后的后台步骤（导入配置 AsyncSteps 中按类名反射创建，构造参数：参数表、ExtendFlag、Param）：
    /// 对保存后的图中的节点创建后台任务，排入 AsyncTaskWatcher，不阻塞上传。
    /// </summary>
    public abstract class BaseAsyncStepDoUpload
    {
        protected Dictionary<string, object> m_dctParam;
        protected string m_strExtendFlag;
        protected string m_strParam;

        public BaseAsyncStepDoUpload(Dictionary<string, object> _dctParam, string _strExtendFlag, string _strParam)
        {
            m_dctParam = _dctParam ?? new Dictionary<string, object>();
            m_strExtendFlag = _strExtendFlag ?? "";
            m_strParam = _strParam ?? "";
        }

        /// <summary>为一个节点创建任务动作</summary>
        protected abstract IAsyncTaskAction CreateTaskAction();

        /// <summary>挑出需要的节点并排入任务</summary>
        protected abstract void _DoExecute(BritezaGraph _jgraph);

        public void DoExecute(BritezaGraph _jgraph)
        {
            // A null graph or null root list ends the step quietly; an empty root list still
            // reaches _DoExecute.
            if (_jgraph == null || _jgraph.roots == null)
            {
                return;
            }
            _DoExecute(_jgraph);
        }
    }
}
