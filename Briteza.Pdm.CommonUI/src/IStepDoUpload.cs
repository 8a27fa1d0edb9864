using Briteza.Base.FormsEx;
using Briteza.Base.Object;

namespace Briteza.Pdm.CommonUI
{
    /// <summary>
    /// 上传/检入流水线中的一个步骤：接收上一步返回的图，加工后交给下一步
    /// </summary>
    public interface IStepDoUpload
    {
        /// <summary>执行本步骤；_waitHelper 为 null 时由步骤自己决定是否显示进度</summary>
        BritezaGraph DoExecute(BritezaGraph _jgraph, WaitHelper _waitHelper = null);
    }

    /// <summary>
    /// 旧导入对话框（FormInputDoc）的图构造步骤，由 BuildGraphForUploadMgr 依次执行
    /// </summary>
    public interface IStepExecuteUpload
    {
        BritezaGraph Execute(BritezaGraph _jgraph);
    }
}
