/*
 * Base form for the window that edits the objects related to a workflow being started; it holds
 * that list and three string parameters that default to empty.
 */
using System.Collections.Generic;
using Briteza.Base.FormsEx;
using Briteza.Base.Object;

namespace Briteza.Workflow.FormEx
{
    /// <summary>
    /// 启动流程时的关联对象窗口的基类：启动界面按流程配置（SingleTaskUICfg）反射创建它的子类。
    /// m_listjobj 就是启动时提交的关联对象列表，子类可以就地增删。
    /// </summary>
    public class BritezaFormStartTask : BritezaForm
    {
        public IList<BritezaObject> m_listjobj;
        /// <summary>是否允许编辑关联对象</summary>
        public string m_strParam1 = "";
        /// <summary>关联数据（如对象类型列表）</summary>
        public string m_strParam2 = "";
        /// <summary>附加参数</summary>
        public string m_strParam3 = "";
    }
}
